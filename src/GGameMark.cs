using UnityEngine;

/// <summary>
/// Marks kept on this device (GGameMark), not for the player.
/// </summary>
public enum EGameMark
{
	/// <summary>The first login cutscene has been played.</summary>
	FirstCutScene = 0,
}

/// <summary>
/// Marks kept on this device across runs (EGameMark), e.g. that the first login cutscene has been
/// seen. They live in GameMark.xml (EXMLKind.DATA), are read on first use and written by Save, which
/// the game calls when it ends.
/// </summary>
public static class GGameMark
{
	const string cFileName = "GameMark.xml";

	static bool sLoaded = false;
	static ulong sMark = 0;

	static void Load()
	{
		if (sLoaded)
		{
			return;
		}
		sLoaded = true;
		sMark = XmlSaveLoad<ulong>.LoadXml(EXMLKind.DATA, cFileName, 0);
	}

	public static bool Get(EGameMark iMark)
	{
		Load();
		return GMark.Is(sMark, (int)iMark);
	}

	public static void Set(EGameMark iMark, bool iOn)
	{
		Load();
		GMark.Is(ref sMark, (int)iMark, iOn);
	}

	/// <summary>
	/// Writes the marks, if they were ever read or set.
	/// </summary>
	public static void Save()
	{
		if (!sLoaded)
		{
			return;
		}
		XmlSaveLoad<ulong>.SaveXML(EXMLKind.DATA, cFileName, sMark, 0);
	}
}
