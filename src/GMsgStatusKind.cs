/// <summary>
/// Send-side names of eMsg_Status messages; the values must stay equal.
/// </summary>
public enum GMsgStatusKind : byte
{
	C_UpdatePowerValue = 1,
}
