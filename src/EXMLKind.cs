/// <summary>
/// Where an XmlSaveLoad file lives: a folder of the save path per kind, or the device's data path
/// itself (InDataPath).
/// </summary>
public enum EXMLKind
{
	/// <summary>Game settings and device marks.</summary>
	DATA,
	/// <summary>Records the game keeps for itself (scheduled notifications).</summary>
	Refer,
	/// <summary>Files of one player (their names start with the ManID).</summary>
	Player,
	/// <summary>Directly in the data path, outside the save folder.</summary>
	InDataPath,
}
