/// <summary>
/// Last server entered (RecentSeverList.xml).
/// </summary>
public struct TSeverListData
{
	public string RecentIP;
}
