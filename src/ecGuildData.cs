/// <summary>
/// Second byte of an ecGuild.eGuildData reply: which guild field follows.
/// </summary>
public enum ecGuildData : byte
{
	eLV = 1,
	eGranary = 2,
	eContribution = 3,
	eMember = 4,
	eApply = 5,
	eDismissDay = 6,
	eLowMemDay = 7,
	eAllData = 8,
	eSceneData = 9,
	eChairMan = 10,
	eManifesto = 11,
	eBillboard = 12,
}
