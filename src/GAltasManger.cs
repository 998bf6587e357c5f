using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plugs the sprite atlases back into a screen built from a UI bundle. The UI bundles are made
/// without their atlases: each sprite keeps only an atlas named like the real one, which lives in
/// its own bundle "{atlas name}_High" (e.g. SharingAllPic_High). PlugBackAlta loads those bundles
/// (each load counts one use of the bundle) and points the sprites at the atlases in them;
/// FreeAltasBundle gives the uses back when the screen is freed.
/// </summary>
public static class GAltasManger
{
	/// <summary>
	/// Runs the bundle loads (set at start to the game system).
	/// </summary>
	public static MonoBehaviour sMono;

	const string cAtlasBundleSuffix = "_High";

	/// <summary>
	/// The atlas bundles each plugged screen holds a use of.
	/// </summary>
	static Dictionary<GameObject, List<string>> sPlugAy = new Dictionary<GameObject, List<string>>();

	/// <summary>
	/// Receives one atlas bundle.
	/// </summary>
	class TAtlasLoad
	{
		public string mAtlasName;
		public UIAtlas mAtlas;
		public bool mLoaded = false;

		public IEnumerator FinishData(Object[] iBundle)
		{
			mLoaded = true;
			GameObject aObj = Extension.Load(iBundle, mAtlasName, typeof(GameObject)) as GameObject;
			if (aObj == null)
			{
				// A bundle holding one atlas under another name still serves it.
				for (int i = 0; i < iBundle.Length && aObj == null; i++)
				{
					GameObject aOther = iBundle[i] as GameObject;
					if (aOther != null && aOther.GetComponents<UIAtlas>().Length > 0)
					{
						aObj = aOther;
					}
				}
			}
			if (aObj != null)
			{
				UIAtlas[] aAtlasAy = aObj.GetComponents<UIAtlas>();
				if (aAtlasAy.Length > 0)
				{
					mAtlas = aAtlasAy[0];
				}
			}
			yield break;
		}
	}

	/// <summary>
	/// Loads the atlases the sprites of iObj (inactive ones too) name and gives them to the
	/// sprites. Sprites without an atlas are left alone.
	/// </summary>
	public static IEnumerator PlugBackAlta(GameObject iObj)
	{
		if (iObj == null)
		{
			yield break;
		}
		UISprite[] aSpriteAy = iObj.GetComponentsInChildren<UISprite>(true);
		Dictionary<string, List<UISprite>> aNeedAy = new Dictionary<string, List<UISprite>>();
		for (int i = 0; i < aSpriteAy.Length; i++)
		{
			UIAtlas aAtlas = aSpriteAy[i].atlas;
			if (aAtlas == null)
			{
				continue;
			}
			List<UISprite> aList;
			if (!aNeedAy.TryGetValue(aAtlas.name, out aList))
			{
				aList = new List<UISprite>();
				aNeedAy.Add(aAtlas.name, aList);
			}
			aList.Add(aSpriteAy[i]);
		}

		List<string> aBundleAy;
		if (!sPlugAy.TryGetValue(iObj, out aBundleAy))
		{
			aBundleAy = new List<string>();
			sPlugAy.Add(iObj, aBundleAy);
		}

		foreach (KeyValuePair<string, List<UISprite>> aNeed in aNeedAy)
		{
			TAtlasLoad aLoad = new TAtlasLoad();
			aLoad.mAtlasName = aNeed.Key;
			string aBundleName = aNeed.Key + cAtlasBundleSuffix;
			yield return sMono.StartCoroutine(GAssetDLoad.LoadAsset(new BundleInfoType(aBundleName, 0), aLoad.FinishData));
			if (!aLoad.mLoaded)
			{
				continue;
			}
			aBundleAy.Add(aBundleName);
			if (aLoad.mAtlas == null)
			{
				continue;
			}
			for (int i = 0; i < aNeed.Value.Count; i++)
			{
				if (aNeed.Value[i] != null)
				{
					aNeed.Value[i].atlas = aLoad.mAtlas;
				}
			}
		}
	}

	/// <summary>
	/// Gives back the atlas bundle uses PlugBackAlta took for iObj.
	/// </summary>
	public static void FreeAltasBundle(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		List<string> aBundleAy;
		if (!sPlugAy.TryGetValue(iObj, out aBundleAy))
		{
			return;
		}
		sPlugAy.Remove(iObj);
		for (int i = 0; i < aBundleAy.Count; i++)
		{
			GAssetDLoad.FreeBundle(aBundleAy[i]);
		}
	}
}
