// Stand-in for Unity's Resources (UnityEngine), for running the game off-engine: reads
// {Application.dataPath}/Resources/<path>.<ext> (see AssetFiles for the kinds); no file gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// one object per file, as Unity gives the same asset each time
		static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		internal static Object LoadFile(string iFile)
		{
			Object aObj;
			if (sLoaded.TryGetValue(iFile, out aObj) && Object.IsAlive(aObj)) return aObj;
			aObj = AssetFiles.Load(iFile);
			if (aObj != null) sLoaded[iFile] = aObj;
			return aObj;
		}

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string aDir = AssetFiles.FindDir(Root, Path.GetDirectoryName(path) ?? "");
			if (aDir == null) return null;
			string aFile = AssetFiles.FindFile(aDir, Path.GetFileName(path), systemTypeInstance);
			return aFile == null ? null : LoadFile(aFile);
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> aList = new List<Object>();
			string aDir = AssetFiles.FindDir(Root, path ?? "");
			if (aDir == null) return aList.ToArray();
			foreach (string aFile in AssetFiles.AllFiles(aDir, systemTypeInstance))
			{
				Object aObj = LoadFile(aFile);
				if (aObj != null) aList.Add(aObj);
			}
			return aList.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> aList = new List<T>();
			foreach (Object aObj in LoadAll(path, typeof(T))) aList.Add((T)aObj);
			return aList.ToArray();
		}

		// Nothing is held that could be freed: done at once.
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
	}
}
