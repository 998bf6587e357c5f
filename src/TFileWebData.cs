/// <summary>
/// One web page of the web table, by ID: its address, whether it is offered (Open), whether it
/// opens inside the game (Inline), and whether its banner opens a game screen instead (GameUI);
/// 1 means yes. Url "0" means no web page (the local page is used).
/// </summary>
public struct TFileWebData
{
	public int ID;
	public string Url;
	public byte Open;
	public byte Inline;
	public byte GameUI;
}
