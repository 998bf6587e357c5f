/// <summary>
/// Kind byte of a guild building request (14-2).
/// </summary>
public enum ein_GuildBuild : byte
{
	BuildUpgrade = 1, // byte building
	GetBuildingExp = 2, // byte building
	GetWeaponShow = 3,
}
