/// <summary>
/// Lobby states as the chat screen tests them: Normal is the lobby with no menu screen open.
/// </summary>
public static class eLobbyState
{
	public const eLobby Normal = eLobby.None;
}
