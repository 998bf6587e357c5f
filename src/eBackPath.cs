/// <summary>
/// Screen the tool list returns to.
/// </summary>
public enum eBackPath
{
	SoldierList,
	ToolList
}
