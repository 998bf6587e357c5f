/// <summary>
/// 遊戲中每個畫面的 Map
/// </summary>
public enum eMap
{
    /// <summary>
    /// Lobby is 0, so an unset map field points at the lobby.
    /// </summary>
    Lobby,
    Castle,
    Kacha,
    Boss,
    Guild,
    GuildBoss
}
