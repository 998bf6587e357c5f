/// <summary>
/// Sub kinds of a PCmd.ALL player-data request. Constants rather than an enum, because they are
/// passed straight as the byte argument of GMsgCommon.Send_GetPlayerData_Msg.
/// </summary>
public static class ALL_2
{
	/// <summary>
	/// Refresh and tell the player the purchase arrived.
	/// </summary>
	public const byte INFO = 1;

	/// <summary>
	/// Refresh the diamond count only.
	/// </summary>
	public const byte GOLD = 2;
}
