/// <summary>
/// Sub kinds of eServerMain.Lobby.
/// </summary>
public enum eMsg_Lobby : byte
{
	IntoLobby = 1,
	ExitLobby = 2,
	Move = 3,
	ChangePlayerSoldier = 4,
	ChangePlayerWeapon = 5,
	PlayerAction = 6,
	OtherPlayerEnterLobby = 7,
	OtherPlayerLeaveLobby = 8,
	InLobbyOtherPlayer = 9,
	InLobbyOtherPlayerLeaveLobby = 10,
	OtherPlayerEnterLobby_2 = 11,
	InLobbyOtherPlayer_2 = 12,
	SoldierChange = 13, // S->C text from the server
	PlayerActionSetting = 14, // C->S show or hide other players
	CanSendMessage = 15, // C->S the lobby map is built, pushes may start
}
