/// <summary>
/// GameMark bits of the new-user guide: the guide moves on only while the tutorial bit (bit 1) is
/// clear.
/// </summary>
public enum eGameMark
{
	NewUserGuide = 1,
}
