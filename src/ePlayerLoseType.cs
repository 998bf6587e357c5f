/// <summary>
/// Kind of player data refresh asked with Common.PlayerRefreshReq: StoreOnly refreshes what a
/// purchase changed (diamonds and store counts) without a notice.
/// </summary>
public enum ePlayerLoseType : byte
{
	StoreOnly = 2
}
