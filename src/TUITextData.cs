/// <summary>
/// One row of the UI text table: the text shown for an id.
/// </summary>
public struct TUITextData
{
	public int ID;
	public string Text;
}
