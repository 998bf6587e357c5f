/// <summary>
/// Scene states of MMapChanSys. Zero is the boot state before the first login, and each To*
/// value marks a transition in progress.
/// </summary>
public enum EScene
{
	Zero,
	ToLogin,
	Login,
	ToLobby,
	Lobby,
	ToGame,
	Game
}
