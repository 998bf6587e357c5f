using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;

/// <summary>
/// Shortcuts the whole game calls on objects, bundles, strings and numbers. Paths are child paths
/// from the given object ("Frame/Word_1"), as Transform.Find takes them.
/// </summary>
public static class Extension
{
	#region 物件
	/// <summary>
	/// The child at iPath under the object, or null.
	/// </summary>
	public static Transform FindChild(this GameObject iObj, string iPath)
	{
		return iObj.transform.Find(iPath);
	}

	public static Transform FindChild(this Component iObj, string iPath)
	{
		return iObj.transform.Find(iPath);
	}

	/// <summary>
	/// The component T on the child at iPath. A missing child throws, as the screens expect every
	/// path they name to exist.
	/// </summary>
	public static T GetComponent<T>(this GameObject iObj, string iPath) where T : Component
	{
		return iObj.transform.Find(iPath).GetComponent<T>();
	}

	public static T GetComponent<T>(this Component iObj, string iPath) where T : Component
	{
		return iObj.transform.Find(iPath).GetComponent<T>();
	}

	/// <summary>
	/// Adds a component T to the object itself.
	/// </summary>
	public static T AddComponent<T>(this Component iObj) where T : Component
	{
		return iObj.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Adds a component T to the child at iPath.
	/// </summary>
	public static T AddComponent<T>(this GameObject iObj, string iPath) where T : Component
	{
		return iObj.transform.Find(iPath).gameObject.AddComponent<T>();
	}

	public static T AddComponent<T>(this Component iObj, string iPath) where T : Component
	{
		return iObj.transform.Find(iPath).gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Puts iChild under the object. The child keeps its world place, so callers set its local
	/// scale and position afterwards.
	/// </summary>
	public static void AddChild(this GameObject iObj, GameObject iChild)
	{
		iChild.transform.parent = iObj.transform;
	}

	public static void AddChild(this Component iObj, GameObject iChild)
	{
		iChild.transform.parent = iObj.transform;
	}

	/// <summary>
	/// Takes the object out of its parent, back to the top of the scene.
	/// </summary>
	public static void RemoveParent(this GameObject iObj)
	{
		iObj.transform.parent = null;
	}

	public static void RemoveParent(this Component iObj)
	{
		iObj.transform.parent = null;
	}

	public static void LocalPostion(this GameObject iObj, Vector3 iPos)
	{
		iObj.transform.localPosition = iPos;
	}

	public static void LocalPostion(this Component iObj, Vector3 iPos)
	{
		iObj.transform.localPosition = iPos;
	}

	/// <summary>
	/// The world rotation of the object in degrees.
	/// </summary>
	public static Vector3 EulerAngles(this GameObject iObj)
	{
		return iObj.transform.eulerAngles;
	}

	public static void EulerAngles(this GameObject iObj, Vector3 iAngles)
	{
		iObj.transform.eulerAngles = iAngles;
	}

	/// <summary>
	/// Turns the component's object and all its children on or off.
	/// </summary>
	public static void SetActiveRecursively(this Component iObj, bool iActive)
	{
		iObj.gameObject.SetActiveRecursively(iActive);
	}

	/// <summary>
	/// A copy of the object (GBuild.BuildGameObject).
	/// </summary>
	public static GameObject BuildGameObject(this GameObject iObj)
	{
		return GBuild.BuildGameObject(iObj);
	}

	public static void LocalScale(this GameObject iObj, Vector3 iScale)
	{
		iObj.transform.localScale = iScale;
	}

	public static void LocalScale(this Component iObj, Vector3 iScale)
	{
		iObj.transform.localScale = iScale;
	}
	#endregion

	#region Bundle
	/// <summary>
	/// The first asset named iName in the bundle whose type is iType (or derives from it), or null.
	/// </summary>
	public static UnityEngine.Object Load(this UnityEngine.Object[] iBundle, string iName, Type iType)
	{
		for (int i = 0; i < iBundle.Length; i++)
		{
			if (iBundle[i] != null && iBundle[i].name == iName && iType.IsAssignableFrom(iBundle[i].GetType()))
			{
				return iBundle[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Makes a copy of the prefab iPrefabName of the bundle and names it iNewName. The copy is a
	/// new top object; the prefab itself stays in the bundle.
	/// </summary>
	public static GameObject Build(this UnityEngine.Object[] iBundle, string iPrefabName, string iNewName)
	{
		GameObject aPrefab = Load(iBundle, iPrefabName, typeof(GameObject)) as GameObject;
		if (aPrefab == null)
		{
			Debug.Log("Build Lost Prefab : " + iPrefabName);
			return null;
		}
		GameObject aObj = UnityEngine.Object.Instantiate(aPrefab) as GameObject;
		aObj.name = iNewName;
		return aObj;
	}

	/// <summary>
	/// Reads the XML text asset iName of the bundle as T with XmlSerializer. iExtraTypes are the
	/// derived types the XML may name. A missing asset gives default(T).
	/// </summary>
	public static T XmlToData<T>(this UnityEngine.Object[] iBundle, string iName, params Type[] iExtraTypes)
	{
		TextAsset aText = Load(iBundle, iName, typeof(TextAsset)) as TextAsset;
		if (aText == null)
		{
			Debug.Log("XmlToData Lost TextAsset : " + iName);
			return default(T);
		}
		XmlSerializer aSerializer = new XmlSerializer(typeof(T), iExtraTypes);
		using (StringReader aReader = new StringReader(aText.text))
		{
			return (T)aSerializer.Deserialize(aReader);
		}
	}
	#endregion

	#region 字串
	/// <summary>
	/// Wraps the text in a rich-text colour tag, e.g. ("Lv", "#ff0000") gives
	/// "&lt;color=#ff0000&gt;Lv&lt;/color&gt;".
	/// </summary>
	public static string ToHtmlColor(this string iStr, string iColor)
	{
		return "<color=" + iColor + ">" + iStr + "</color>";
	}

	/// <summary>
	/// Breaks the text into lines of at most iLen Big5 widths (a CJK character counts 2, an ASCII
	/// one 1). Existing line breaks start a new count; colour tags take no width.
	/// </summary>
	public static string ToNewline(this string iStr, int iLen)
	{
		if (string.IsNullOrEmpty(iStr) || iLen <= 0)
		{
			return iStr;
		}
		StringBuilder aBuilder = new StringBuilder();
		int aCount = 0;
		int i = 0;
		while (i < iStr.Length)
		{
			char aChar = iStr[i];
			if (aChar == '<')
			{
				int aEnd = iStr.IndexOf('>', i);
				if (aEnd > i && (string.CompareOrdinal(iStr, i, "<color", 0, 6) == 0 || string.CompareOrdinal(iStr, i, "</color", 0, 7) == 0))
				{
					aBuilder.Append(iStr, i, aEnd - i + 1);
					i = aEnd + 1;
					continue;
				}
			}
			if (aChar == '\n')
			{
				aBuilder.Append(aChar);
				aCount = 0;
				i++;
				continue;
			}
			int aWidth = GBig5Fun.CharLen(aChar);
			if (aCount + aWidth > iLen)
			{
				aBuilder.Append('\n');
				aCount = 0;
			}
			aBuilder.Append(aChar);
			aCount += aWidth;
			i++;
		}
		return aBuilder.ToString();
	}

	/// <summary>
	/// Length of the text in Big5 bytes: 2 for each CJK character, 1 for each ASCII one.
	/// </summary>
	public static int GetBig5Len(this string iStr)
	{
		return GBig5Fun.GetLen(iStr);
	}

	/// <summary>
	/// The longest start of the text that is at most iBig5Len Big5 bytes long.
	/// </summary>
	public static string Copy(this string iStr, int iBig5Len)
	{
		int aCount = 0;
		for (int i = 0; i < iStr.Length; i++)
		{
			aCount += GBig5Fun.CharLen(iStr[i]);
			if (aCount > iBig5Len)
			{
				return iStr.Substring(0, i);
			}
		}
		return iStr;
	}

	/// <summary>
	/// The text as UTF-8 bytes.
	/// </summary>
	public static byte[] ToByteArray(this string iStr)
	{
		return Encoding.UTF8.GetBytes(iStr);
	}

	/// <summary>
	/// The text cut to at most iLen characters.
	/// </summary>
	public static string LimitStrLength(this string iStr, int iLen)
	{
		if (iStr == null || iStr.Length <= iLen)
		{
			return iStr;
		}
		return iStr.Substring(0, iLen);
	}

	/// <summary>
	/// The text with its characters in reverse order.
	/// </summary>
	public static string Reverse(this string iStr)
	{
		char[] aChars = iStr.ToCharArray();
		Array.Reverse(aChars);
		return new string(aChars);
	}

	/// <summary>
	/// The MD5 of the text's UTF-8 bytes as lower-case hex.
	/// </summary>
	public static string ToMD5(this string iStr)
	{
		byte[] aHash;
		using (MD5 aMD5 = MD5.Create())
		{
			aHash = aMD5.ComputeHash(Encoding.UTF8.GetBytes(iStr));
		}
		StringBuilder aBuilder = new StringBuilder(aHash.Length * 2);
		for (int i = 0; i < aHash.Length; i++)
		{
			aBuilder.Append(aHash[i].ToString("x2"));
		}
		return aBuilder.ToString();
	}

	/// <summary>
	/// The text without the characters that would break a name, a message or the server's SQL:
	/// quotes, back-slashes, angle brackets, the colour-tag brackets and control characters.
	/// </summary>
	public static string FilterIllegal(this string iStr)
	{
		if (iStr == null)
		{
			return string.Empty;
		}
		StringBuilder aBuilder = new StringBuilder(iStr.Length);
		for (int i = 0; i < iStr.Length; i++)
		{
			char aChar = iStr[i];
			if (char.IsControl(aChar) || cIllegalChars.IndexOf(aChar) >= 0)
			{
				continue;
			}
			aBuilder.Append(aChar);
		}
		return aBuilder.ToString();
	}

	const string cIllegalChars = "'\"\\<>[]`";
	#endregion

	#region 數字
	/// <summary>
	/// The text as an int; text that is not a number throws, as Convert.ToInt32 does.
	/// </summary>
	public static int ToInt(this string iStr)
	{
		return Convert.ToInt32(iStr);
	}

	/// <summary>
	/// The number cut to an int (1.5 gives 1).
	/// </summary>
	public static int ToInt(this float iValue)
	{
		return (int)iValue;
	}

	/// <summary>
	/// The text as a word (0 to 65535); other text throws.
	/// </summary>
	public static ushort ToWord(this string iStr)
	{
		return Convert.ToUInt16(iStr);
	}

	public static ulong ToUlong(this string iStr)
	{
		return Convert.ToUInt64(iStr);
	}

	public static byte ToByte(this string iStr)
	{
		return Convert.ToByte(iStr);
	}

	public static float ToFloat(this string iStr)
	{
		return Convert.ToSingle(iStr, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An amount with its thousands grouped (12345 gives "12,345").
	/// </summary>
	public static string GetMoneyStr(this int iValue)
	{
		return iValue.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}
	#endregion

	#region 曲線
	/// <summary>
	/// The values from the number to iDest over iTime seconds, one a frame (FunMono.Line).
	/// </summary>
	public static System.Collections.Generic.IEnumerable<int> Line(this int iSour, int iDest, float iTime)
	{
		return FunMono.Line(iSour, iDest, iTime);
	}

	public static System.Collections.Generic.IEnumerable<Vector3> Line(this Vector3 iSour, Vector3 iDest, float iTime)
	{
		return FunMono.Line(iSour, iDest, iTime);
	}

	/// <summary>
	/// The point at iRate (0 to 1) on the quadratic Bezier curve from iSour to iDest bent towards
	/// iCurve.
	/// </summary>
	public static Vector3 QuBezier(Vector3 iSour, Vector3 iDest, Vector3 iCurve, float iRate)
	{
		float aInv = 1f - iRate;
		return iSour * (aInv * aInv) + iCurve * (2f * aInv * iRate) + iDest * (iRate * iRate);
	}
	#endregion
}
