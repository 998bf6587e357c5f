/// <summary>
/// Second byte of an ecGuildBuild.eGetBuildingExp reply.
/// </summary>
public enum ecGetBuildingExpFail : byte
{
	eFail = 1,
	eNoGuildData = 2,
	eETCError = 3,
	eHasGuild = 4,
	eHasNoWeaponLv = 5,
	eHasError = 6,
	eMaxLv = 7,
	eNoCharData = 8,
	eRetMaxLv = 9,
	eNotEnoughLv = 10,
	eNotEnoughExp = 11,
	eNoMember = 12,
	eError = 13,
}
