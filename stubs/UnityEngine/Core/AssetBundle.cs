// Stand-in for Unity's AssetBundle (UnityEngine), for running the game off-engine: a bundle is a folder named
// like the bundle file, one file per asset named after it (see AssetFiles for the kinds).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly string mFolder;
		readonly Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();
		bool mUnloaded;

		internal AssetBundle(string iFolder)
		{
			mFolder = iFolder;
			name = Path.GetFileName(iFolder);
		}

		Object LoadFile(string iFile)
		{
			Object aObj;
			if (mLoaded.TryGetValue(iFile, out aObj) && IsAlive(aObj)) return aObj;
			aObj = AssetFiles.Load(iFile);
			if (aObj != null) mLoaded[iFile] = aObj;
			return aObj;
		}

		public Object Load(string name) { return Load(name, null); }

		public Object Load(string name, Type type)
		{
			if (mUnloaded)
			{
				Debug.LogError("The AssetBundle " + this.name + " has been unloaded.");
				return null;
			}
			string aFile = AssetFiles.FindFile(mFolder, name, type);
			if (aFile == null)
				foreach (string f in AssetFiles.AllFiles(mFolder, type))
					if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) { aFile = f; break; }
			return aFile == null ? null : LoadFile(aFile);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest(Load(name, type));
		}

		public Object[] LoadAll()
		{
			List<Object> aList = new List<Object>();
			if (mUnloaded) return aList.ToArray();
			foreach (string aFile in AssetFiles.AllFiles(mFolder, null))
			{
				Object aObj = LoadFile(aFile);
				if (aObj != null) aList.Add(aObj);
			}
			return aList.ToArray();
		}

		// unloadAllLoadedObjects: the objects loaded from it are destroyed too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object aObj in mLoaded.Values) DestroyImmediate(aObj);
			mLoaded.Clear();
			mUnloaded = true;
		}
	}
}
