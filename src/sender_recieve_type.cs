/// <summary>
/// Player-data request kinds of the friend list; the same kinds as ecCGetPlayerData.eFriendList and
/// eFriendData.
/// </summary>
public enum sender_recieve_type : ushort
{
	Return_GetFriendsList = 22,
	Return_GetFrindsFData = 23,
}
