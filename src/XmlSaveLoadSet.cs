/// <summary>
/// Settings of XmlSaveLoad.
/// </summary>
public static class XmlSaveLoadSet
{
	/// <summary>
	/// Folder of the saved files under CSystem.cSavePath (set at start to CSystem.SaveLoadPath).
	/// </summary>
	public static string mPath = string.Empty;
}
