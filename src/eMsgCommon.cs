/// <summary>
/// Player-data request kind used when returning from the web store; the same kind as
/// ecCGetPlayerData.eDiamond.
/// </summary>
public enum eMsgCommon : ushort
{
	PlayerRefreshReq = 15,
}
