/// <summary>
/// Protocol names used by the PVP friend screen.
/// </summary>
public static class UNPProtocal
{
	/// <summary>
	/// Player-data request kinds; the same kinds as ecCGetPlayerData.ePVPFriendTeam and ePVPFriendInfo.
	/// </summary>
	public enum GetPlayerData : ushort
	{
		GetPvPFriendRecommendTeamInfo = 25,
		GetPvPFriendInfo = 26,
	}
}
