/*
 * Keeps one store manager that loads the JewelStore asset bundle and builds the hidden store UI
 * from it. Free detaches that UI, releases its atlas and bundle, destroys it and clears Self so
 * Init can load it again.
 */
using System;
using System.Collections;
using UnityEngine;

public class TJewelStoreManager
{
	public static TJewelStoreManager Self;

	public MJewelStoreUI mUI;

	/// <summary>
	/// Self is set before the bundle load starts, so a second call during loading returns early
	/// instead of loading twice.
	/// </summary>
	public static IEnumerator Init()
	{
		yield return true;
		if (TJewelStoreManager.Self != null)
		{
			yield break;
		}
		TJewelStoreManager.Self = new TJewelStoreManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.JewelStore, new GAssetDLoad.TOnAssetBundle(TJewelStoreManager.Self.JewelStoreFinishData)));
		yield break;
	}

	public static IEnumerator Free()
	{
		if (TJewelStoreManager.Self == null)
		{
			yield break;
		}
		yield return true;
		TJewelStoreManager.Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(TJewelStoreManager.Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.JewelStore);
		TJewelStoreManager.Self.mUI.Free();
		TJewelStoreManager.Self = null;
		yield break;
	}

	/// <summary>
	/// Builds the UI 1000 units to the side while atlases are plugged back in, then hides it and
	/// moves it back before parenting. With Google IAB, Init is left for later, once skus are
	/// known.
	/// </summary>
	private IEnumerator JewelStoreFinishData(UnityEngine.Object[] iBundle)
	{
		yield return true;
		GameObject aMainObj = iBundle.Build("JewelStore", "JewelStore");
		this.mUI = aMainObj.AddComponent<MJewelStoreUI>();
		this.mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		this.mUI.gameObject.SetActive(false);
		this.mUI.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
		this.mUI.LocalScale(Vector3.one);
		this.mUI.mOrinPos = this.mUI.transform.localPosition;
		this.mUI.HidePos = new Vector3(724.29f, 0f, 0f);
		if (!CSystem.cUseGoogleIAB)
		{
			this.mUI.Init();
		}
		yield break;
	}
}
