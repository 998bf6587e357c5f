/// <summary>
/// Third byte of eResult / eGetMemberDetial.
/// </summary>
public enum ecGetMemberDetialSuccess : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoPosition = 3,
}
