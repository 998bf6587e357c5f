/// <summary>
/// Names an asset bundle. GAssetDLoad finds its file from Name (Pad_/Other_ + Name, with or
/// without the country suffix, + .unity3d). Kind is 0 for screens and 1 for data tables.
/// </summary>
public struct BundleInfoType
{
	public string Name;
	public int Kind;

	public BundleInfoType(string iName, int iKind)
	{
		Name = iName;
		Kind = iKind;
	}
}
