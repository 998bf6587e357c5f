/// <summary>
/// Sub kinds of eServerMain.Common.
/// </summary>
public enum eMsg_Common : byte
{
	ConnectReturn = 1, // S->C greeting after connect
	DisonnectKind = 2, // S->C the server is closing the link
	ResetMaster = 3, // account reset
	CheckName = 6,
	GetPlayerData = 10,
	ControlSwitch = 11,
	CloseFunction = 12, // S->C features turned off
	SetWeather = 13, // S->C lobby weather
	FinishPostFBFeed = 14, // C->S the feed offer was handled
	LoginResult = 71,
	CreatePlayer = 72,
	BindingAcount = 73, // S->C account bound
	CreateLookAnimaFin = 74, // creation cutscene done
	NewPlayerTeachFin = 75, // tutorial done
}
