/// <summary>
/// Sub kinds of eServerMain.War.
/// </summary>
public enum eMsg_War : byte
{
	IntoNormalWar = 1,
	GetWarBonus = 2,
	IntoSiegeWar = 3,
	ResetWar = 4,
	IntoYYWar = 5,
	IntoSiegePVP = 6, // S->C PVP battle teams
	IntoBoss = 7, // S->C boss battle data
	ContinueStage = 8,
	IntoLubuWar = 9,
	IntoNormalWarAuto = 10, // C->S quick clear, answered by GetWarBonus
}
