/// <summary>
/// One game server of the server table: its name (UI text id), address, and whether the TW, HK
/// and SC builds list it (1 listed).
/// </summary>
public struct TFileSeverData
{
	public int ID;
	public int NameID;
	public string IP;
	public byte TW;
	public byte HK;
	public byte SC;
}
