/// <summary>
/// One file of the download list (UpdateAssetList30.xml): FileSize is the unpacked size,
/// FileSize2 the exact size of the download at DLoadPath, and the file is saved as
/// FileName + SecondName.
/// </summary>
public struct TAssetDataType
{
	public string FileName;
	public ulong FileSize;
	public ulong FileSize2;
	public string SecondName;
	public string DLoadPath;

	/// <summary>
	/// With iEmpty the names start as empty strings instead of null.
	/// </summary>
	public TAssetDataType(bool iEmpty)
	{
		string aName = iEmpty ? string.Empty : null;
		FileName = aName;
		FileSize = 0;
		FileSize2 = 0;
		SecondName = aName;
		DLoadPath = aName;
	}
}
