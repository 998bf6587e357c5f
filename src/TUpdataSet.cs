/// <summary>
/// Install size chosen on the first start (UpdateSet30.xml): "s" small, "f" big, "full" the
/// whole game. Empty until chosen.
/// </summary>
public struct TUpdataSet
{
	public string SizeKind;
}
