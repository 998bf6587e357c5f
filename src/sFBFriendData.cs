/// <summary>
/// A Facebook friend as the friend row shows it: the name, the Facebook user id and, when the
/// friend plays too, the game's player id (0 otherwise).
/// </summary>
public struct sFBFriendData
{
	public string Name;
	public string Uid;
	public uint PlayerID;
}
