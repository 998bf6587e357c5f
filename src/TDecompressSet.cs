/// <summary>
/// Shipped-pack unpack state (DecompressSet30.xml): the bundle version the packs were unpacked
/// for, and whether the first download has finished.
/// </summary>
public struct TDecompressSet
{
	public int DecompressVer;
	public bool IsFirstDownload;
}
