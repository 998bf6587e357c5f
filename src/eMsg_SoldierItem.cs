/// <summary>
/// Sub kinds of eServerMain.SoldierItem. The numbers match the literal sends of GMsgSell, GMsgPowerMix
/// and SoldierSoulMix, and GMsgSoliderItemKind for the same messages.
/// </summary>
public enum eMsg_SoldierItem : byte
{
	SellSoldier = 1,
	TeamBuild = 2,
	ChangeTeam = 3,
	ChangePVPTeam = 4,
	ItemEquip = 5,
	PowerMixResult = 6,
	PowerMixProResult = 7,
	AddSTA = 8, // S->C stamina changed
	ToolPowerMixResult = 10,
	ToolDecomposeResult = 11,
	ToolMassDecomposeResult = 12,
	AskPowerMixChargeResult = 13,
	TypedPowerMixResult = 14,
	ToolUpgradeResult = 16,
	RebotnToolUpgradeResult = 18,
}
