/// <summary>
/// Kind byte of a guild building reply (14-2).
/// </summary>
public enum ecGuildBuild : byte
{
	eUpgrade = 1,
	eGetBuildingExp = 2, // failure
}
