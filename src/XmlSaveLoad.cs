using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Saves and loads T as XML (XmlSerializer, UTF-8). Files go to
/// {CSystem.cSavePath}/{XmlSaveLoadSet.mPath}/, by kind into a sub folder named after the kind
/// (InDataPath straight into CSystem.cSavePath). A file that is missing or cannot be read loads as
/// default(T): null for arrays, lists and classes, zeros for structs.
/// </summary>
public static class XmlSaveLoad<T>
{
	#region 路徑
	static string BasePath()
	{
		return Path.Combine(CSystem.cSavePath, XmlSaveLoadSet.mPath == null ? string.Empty : XmlSaveLoadSet.mPath);
	}

	/// <summary>
	/// The file of the kind. iSlot picks a numbered copy of the kind's folder (0 is the folder
	/// itself).
	/// </summary>
	static string KindPath(EXMLKind iKind, string iFileName, int iSlot)
	{
		if (iKind == EXMLKind.InDataPath)
		{
			return Path.Combine(CSystem.cSavePath, iFileName);
		}
		string aFolder = iKind.ToString();
		if (iSlot != 0)
		{
			aFolder += iSlot.ToString();
		}
		return Path.Combine(Path.Combine(BasePath(), aFolder), iFileName);
	}
	#endregion

	#region 檔案
	public static T LoadXml(string iFileName)
	{
		return LoadFile(Path.Combine(BasePath(), iFileName));
	}

	public static T LoadXml(EXMLKind iKind, string iFileName, int iSlot)
	{
		// A player's settings class not saved yet starts from its defaults (MMainUI.Init sets one
		// before loading it, MChatUI counts its list).
		string aPath = KindPath(iKind, iFileName, iSlot);
		if (!File.Exists(aPath) && typeof(T).IsClass && !typeof(T).IsArray && typeof(T).GetConstructor(Type.EmptyTypes) != null)
		{
			return (T)Activator.CreateInstance(typeof(T));
		}
		return LoadFile(aPath);
	}

	public static void SaveXML(string iFileName, T iData)
	{
		SaveFile(Path.Combine(BasePath(), iFileName), iData);
	}

	public static void SaveXML(EXMLKind iKind, string iFileName, T iData, int iSlot)
	{
		SaveFile(KindPath(iKind, iFileName, iSlot), iData);
	}

	public static void DeleteXML(string iFileName)
	{
		string aPath = Path.Combine(BasePath(), iFileName);
		if (File.Exists(aPath))
		{
			File.Delete(aPath);
		}
	}

	static T LoadFile(string iPath)
	{
		if (!File.Exists(iPath))
		{
			return default(T);
		}
		try
		{
			return FromXml(File.ReadAllText(iPath, Encoding.UTF8));
		}
		catch (Exception e)
		{
			Debug.Log("LoadXml Fail : " + iPath + " " + e.Message);
			return default(T);
		}
	}

	static void SaveFile(string iPath, T iData)
	{
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(iPath));
			File.WriteAllText(iPath, ToXml(iData), Encoding.UTF8);
		}
		catch (Exception e)
		{
			Debug.Log("SaveXML Fail : " + iPath + " " + e.Message);
		}
	}
	#endregion

	#region PlayerPrefs
	public static T LoadXmlFromPlayerPrefs(string iKey)
	{
		string aText = PlayerPrefs.GetString(iKey, string.Empty);
		if (aText == string.Empty)
		{
			return default(T);
		}
		try
		{
			return FromXml(aText);
		}
		catch (Exception e)
		{
			Debug.Log("LoadXmlFromPlayerPrefs Fail : " + iKey + " " + e.Message);
			return default(T);
		}
	}

	public static void SaveXMLToPlayerPrefs(T iData, string iKey)
	{
		PlayerPrefs.SetString(iKey, ToXml(iData));
	}
	#endregion

	#region XML
	static T FromXml(string iText)
	{
		XmlSerializer aSerializer = new XmlSerializer(typeof(T));
		using (StringReader aReader = new StringReader(iText))
		{
			return (T)aSerializer.Deserialize(aReader);
		}
	}

	static string ToXml(T iData)
	{
		XmlSerializer aSerializer = new XmlSerializer(typeof(T));
		using (StringWriter aWriter = new StringWriter())
		{
			aSerializer.Serialize(aWriter, iData);
			return aWriter.ToString();
		}
	}
	#endregion
}
