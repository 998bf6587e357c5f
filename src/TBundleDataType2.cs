/// <summary>
/// Bundle name and use count, kept beside the bundle table for the debug listing.
/// </summary>
public struct TBundleDataType2
{
	public string Name;
	public int UseCount;
}
