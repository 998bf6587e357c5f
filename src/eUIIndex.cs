/// <summary>
/// Offsets of screen titles in the guild button name block (added to eUIText.Guild_BtnName).
/// </summary>
public enum eUIIndex
{
	SearchGuild = 3
}
