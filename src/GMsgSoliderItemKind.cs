/// <summary>
/// Send-side names of eMsg_SoldierItem messages; the values must stay equal.
/// </summary>
public enum GMsgSoliderItemKind : byte
{
	C_TeamBuild = 2,
	C_ChangeTeam = 3,
	C_ChangePVPTeam = 4,
	C_ItemEquip = 5,
}
