/// <summary>
/// What the player is doing, sent to the server (GMsgCommon.Send_PlayerAction_Msg) so other
/// players in the lobby see it over the player's head.
/// </summary>
public enum StatusIcon
{
	None = 0,
	PvE = 1,
	PVP = 2,
	Training = 3,
	Forging = 4,
	Chat = 5,
	Kacha = 6,
	FamousGeneral = 7,
	LimitAct = 8,
	SiegePvE = 9,
}
