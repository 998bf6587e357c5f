/// <summary>
/// One line of the downloaded server list: Num is the row number, or "S" for the recommended
/// server; State 1 is open and 2 is under maintenance.
/// </summary>
public struct TSeverInfoData
{
	public string Num;
	public string SeverName;
	public string SeverIP;
	public byte State;
}
