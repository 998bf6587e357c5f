// Stand-in for Unity's asset import (UnityEngine), for running the game off-engine: an asset is a file named after
// it whose extension gives its kind (.prefab a blank placeholder GameObject carrying the children and components
// its file lists, .mat a Material, .png/.jpg a Texture2D,
// .wav/.ogg/.mp3 an AudioClip, .txt/.xml/.bytes/.json/.csv a TextAsset, .asset a ScriptableObject whose class name
// is the file's first line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	internal static class AssetFiles
	{
		static readonly string[] sExtensions = { ".prefab", ".mat", ".png", ".jpg", ".wav", ".ogg", ".mp3", ".txt", ".xml", ".bytes", ".json", ".csv", ".asset" };

		static Type KindOf(string iExt)
		{
			switch (iExt.ToLowerInvariant())
			{
				case ".prefab": return typeof(GameObject);
				case ".mat": return typeof(Material);
				case ".png": case ".jpg": return typeof(Texture2D);
				case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
				case ".txt": case ".xml": case ".bytes": case ".json": case ".csv": return typeof(TextAsset);
				case ".asset": return typeof(ScriptableObject);
				default: return null;
			}
		}

		internal static bool IsAssetFile(string iPath) { return KindOf(Path.GetExtension(iPath)) != null; }

		// Whether a file of that extension can give an object of the wanted type (null: any).
		internal static bool Fits(string iPath, Type iWant)
		{
			Type aKind = KindOf(Path.GetExtension(iPath));
			if (aKind == null) return false;
			if (iWant == null || iWant == typeof(Object)) return true;
			return iWant.IsAssignableFrom(aKind) || (aKind == typeof(ScriptableObject) && aKind.IsAssignableFrom(iWant));
		}

		// The file of the asset named iName in iDir (case-insensitive, as asset names are), or null.
		internal static string FindFile(string iDir, string iName, Type iWant)
		{
			if (!Directory.Exists(iDir)) return null;
			foreach (string aExt in sExtensions)
			{
				string aPath = Path.Combine(iDir, iName + aExt);
				if (File.Exists(aPath) && Fits(aPath, iWant)) return aPath;
			}
			foreach (string aPath in Directory.GetFiles(iDir))
				if (string.Equals(Path.GetFileNameWithoutExtension(aPath), iName, StringComparison.OrdinalIgnoreCase) && Fits(aPath, iWant))
					return aPath;
			return null;
		}

		// iDir/iRelative where each part matches case-insensitively, or null.
		internal static string FindDir(string iDir, string iRelative)
		{
			string aDir = iDir;
			foreach (string aPart in iRelative.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(aDir)) return null;
				string aNext = Path.Combine(aDir, aPart);
				if (!Directory.Exists(aNext))
				{
					aNext = null;
					foreach (string d in Directory.GetDirectories(aDir))
						if (string.Equals(Path.GetFileName(d), aPart, StringComparison.OrdinalIgnoreCase)) { aNext = d; break; }
					if (aNext == null) return null;
				}
				aDir = aNext;
			}
			return Directory.Exists(aDir) ? aDir : null;
		}

		// Every asset file under iDir (subfolders too), in name order.
		internal static List<string> AllFiles(string iDir, Type iWant)
		{
			List<string> aList = new List<string>();
			if (!Directory.Exists(iDir)) return aList;
			foreach (string aPath in Directory.GetFiles(iDir, "*", SearchOption.AllDirectories))
				if (Fits(aPath, iWant)) aList.Add(aPath);
			aList.Sort(StringComparer.Ordinal);
			return aList;
		}

		internal static Object Load(string iPath)
		{
			string aName = Path.GetFileNameWithoutExtension(iPath);
			byte[] aBytes = File.ReadAllBytes(iPath);
			Type aKind = KindOf(Path.GetExtension(iPath));
			if (aKind == typeof(GameObject)) return MakePrefab(aName, DecodeText(aBytes));
			if (aKind == typeof(Material))
			{
				// The material file's bytes go unused: every .mat gives a Diffuse material with a
				// blank 0 by 0 texture named after the asset, whereas Unity loads the material's
				// own shader, properties and textures.
				Material aMat = new Material(Shader.Find("Diffuse"));
				aMat.name = aName;
				Texture2D aTex = new Texture2D(0, 0);
				aTex.name = aName;
				aMat.mainTexture = aTex;
				return aMat;
			}
			// Only the pixel size is read from the image header and no pixels are decoded, unlike
			// Unity, whose imported Texture2D holds the image itself.
			if (aKind == typeof(Texture2D)) return Texture2D.FromImage(aName, aBytes);
			// Only RIFF/WAVE data yields a length here, so an .ogg or .mp3 clip lasts 0 seconds,
			// while Unity reports the real length of a clip in any format it imports.
			if (aKind == typeof(AudioClip)) return new AudioClip(aName, WavLength(aBytes));
			if (aKind == typeof(TextAsset)) return new TextAsset(aName, aBytes);
			if (aKind == typeof(ScriptableObject)) return MakeScriptable(aName, DecodeText(aBytes));
			return null;
		}

		// A prefab asset: a blank placeholder, outside the scene, with what its file lists of the real prefab, a line
		// each: "PATH: Type Type.member=value ..." (PATH from the root, "." the root itself; "#" starts a comment).
		internal static GameObject MakePrefab(string iName, string iText = "")
		{
			GameObject aGO = new GameObject(iName);
			Engine.RemoveRoot(aGO.transform);
			aGO.mIsAsset = true;
			aGO.mPlaceholder = true;
			foreach (string aRaw in iText.Split('\n'))
			{
				string aLine = aRaw.Trim();
				int aColon = aLine.IndexOf(':');
				if (aLine.Length == 0 || aLine[0] == '#' || aColon < 0) continue;
				string aPath = aLine.Substring(0, aColon).Trim();
				GameObject aAt = aPath == "." ? aGO : aGO.transform.Find(aPath).gameObject;
				foreach (string aToken in aLine.Substring(aColon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int aDot = aToken.IndexOf('.'), aEq = aToken.IndexOf('=');
					Type aType = Engine.FindType(aDot > 0 && aEq > aDot ? aToken.Substring(0, aDot) : aToken);
					if (aType == null || !typeof(Component).IsAssignableFrom(aType)) { Debug.LogError("The prefab " + iName + " names no component: " + aToken); continue; }
					if (aDot < 0 || aEq < aDot) { aAt.AddComponent(aType); continue; }
					Component[] aAll = aAt.GetComponents(aType);
					if (aAll.Length > 0) SetMember(aAll[aAll.Length - 1], aToken.Substring(aDot + 1, aEq - aDot - 1), aToken.Substring(aEq + 1));
				}
			}
			return aGO;
		}

		// A field or property set from its text (numbers, bool, string, enum names, vectors as "x,y[,z]").
		static void SetMember(Component iOn, string iName, string iValue)
		{
			const BindingFlags cAny = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo aField = null;
			PropertyInfo aProp = null;
			for (Type t = iOn.GetType(); t != null && aField == null && aProp == null; t = t.BaseType)
			{
				aField = t.GetField(iName, cAny | BindingFlags.DeclaredOnly);
				if (aField == null) aProp = t.GetProperty(iName, cAny | BindingFlags.DeclaredOnly);
			}
			Type aType = aField != null ? aField.FieldType : aProp != null ? aProp.PropertyType : null;
			if (aType == null) { Debug.LogError(iOn.GetType().Name + " has no member " + iName); return; }
			System.Globalization.CultureInfo aInv = System.Globalization.CultureInfo.InvariantCulture;
			string[] aPart = iValue.Split(',');
			Func<int, float> aNum = i => i < aPart.Length ? float.Parse(aPart[i], aInv) : 0f;
			object aValue;
			if (aType == typeof(Vector3)) aValue = new Vector3(aNum(0), aNum(1), aNum(2));
			else if (aType == typeof(Vector2)) aValue = new Vector2(aNum(0), aNum(1));
			else if (aType.IsEnum) aValue = Enum.Parse(aType, iValue, true);
			else aValue = Convert.ChangeType(iValue, aType, aInv);
			if (aField != null) aField.SetValue(iOn, aValue);
			else aProp.SetValue(iOn, aValue);
		}

		static Object MakeScriptable(string iName, string iText)
		{
			// Only the class name on the first line is used and the rest of the file is ignored,
			// unlike Unity, which restores the asset's serialized field values.
			string aClass = iText.Split('\n')[0].Trim();
			Type aType = Engine.FindType(aClass);
			if (aType == null || !typeof(ScriptableObject).IsAssignableFrom(aType) || aType.IsAbstract)
			{
				Debug.LogError("The asset " + iName + " names no ScriptableObject class: '" + aClass + "'");
				return null;
			}
			Object aObj;
			ConstructorInfo aCtor = aType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (aCtor != null) aObj = (Object)aCtor.Invoke(null);
			else
			{
				aObj = (Object)RuntimeHelpers.GetUninitializedObject(aType);
				aObj.mInstanceID = Object.NextID();
			}
			aObj.name = iName;
			// the art it holds is missing: each asset field gets a blank one
			foreach (FieldInfo f in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.GetValue(aObj) != null || !typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract) continue;
				if (typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)) continue;
				ConstructorInfo c = f.FieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (c == null) continue;
				Object aPart = (Object)c.Invoke(null);
				aPart.name = iName;
				f.SetValue(aObj, aPart);
			}
			return aObj;
		}

		internal static string DecodeText(byte[] iBytes)
		{
			if (iBytes == null || iBytes.Length == 0) return "";
			if (iBytes.Length >= 2 && iBytes[0] == 0xFF && iBytes[1] == 0xFE) return Encoding.Unicode.GetString(iBytes, 2, iBytes.Length - 2);
			if (iBytes.Length >= 2 && iBytes[0] == 0xFE && iBytes[1] == 0xFF) return Encoding.BigEndianUnicode.GetString(iBytes, 2, iBytes.Length - 2);
			if (iBytes.Length >= 3 && iBytes[0] == 0xEF && iBytes[1] == 0xBB && iBytes[2] == 0xBF) return Encoding.UTF8.GetString(iBytes, 3, iBytes.Length - 3);
			return Encoding.UTF8.GetString(iBytes);
		}

		// The pixel size from a PNG or JPEG header.
		internal static bool ImageSize(byte[] b, out int w, out int h)
		{
			w = h = 0;
			if (b == null) return false;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return true;
			}
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < b.Length)
				{
					if (b[i] != 0xFF) { i++; continue; }
					byte aMarker = b[i + 1];
					int aLen = (b[i + 2] << 8) | b[i + 3];
					if (aMarker >= 0xC0 && aMarker <= 0xCF && aMarker != 0xC4 && aMarker != 0xC8 && aMarker != 0xCC)
					{
						h = (b[i + 5] << 8) | b[i + 6];
						w = (b[i + 7] << 8) | b[i + 8];
						return true;
					}
					i += 2 + aLen;
				}
			}
			return false;
		}

		// The length in seconds of a RIFF/WAVE file; 0 for anything else (a placeholder).
		internal static float WavLength(byte[] b)
		{
			if (b == null || b.Length < 44 || b[0] != 'R' || b[1] != 'I' || b[2] != 'F' || b[3] != 'F') return 0f;
			int aByteRate = 0;
			int i = 12;
			while (i + 8 <= b.Length)
			{
				string aId = Encoding.ASCII.GetString(b, i, 4);
				int aSize = BitConverter.ToInt32(b, i + 4);
				if (aId == "fmt " && i + 20 <= b.Length) aByteRate = BitConverter.ToInt32(b, i + 16);
				if (aId == "data") return aByteRate > 0 ? (float)aSize / aByteRate : 0f;
				if (aSize < 0) break;
				i += 8 + aSize + (aSize & 1);
			}
			return 0f;
		}
	}
}
