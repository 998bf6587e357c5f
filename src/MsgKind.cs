/// <summary>
/// Send-side names of eServerMain kinds; the values must stay equal.
/// </summary>
public enum MsgKind : byte
{
	SoliderItem = 3,
	Status = 4,
}
