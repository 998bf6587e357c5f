/*
 * Owns the single collection-menu UI. Init loads the ShowCode bundle and, in CollectionFinishData,
 * builds the object, restores its atlases, parents it under Anchor2D and calls
 * MCollectionMenuUI.Init. Free undoes this in reverse and clears Self, so a later Init rebuilds
 * everything.
 */
using System.Collections;
using UnityEngine;

public class TCollectionMenuMgr
{
	public static TCollectionMenuMgr Self;

	public MCollectionMenuUI mUI;

	public static IEnumerator Init()
	{
		// A second Init while Self is set returns without loading the bundle again.
		yield return true;
		if (TCollectionMenuMgr.Self != null)
		{
			yield break;
		}
		TCollectionMenuMgr.Self = new TCollectionMenuMgr();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.ShowCode, new GAssetDLoad.TOnAssetBundle(TCollectionMenuMgr.Self.CollectionFinishData)));
		yield break;
	}

	public static IEnumerator Free()
	{
		if (TCollectionMenuMgr.Self == null)
		{
			yield break;
		}
		yield return true;
		TCollectionMenuMgr.Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(TCollectionMenuMgr.Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.ShowCode);
		TCollectionMenuMgr.Self.mUI.Free();
		TCollectionMenuMgr.Self = null;
		yield break;
	}

	private IEnumerator CollectionFinishData(Object[] iBundle)
	{
		yield return true;
		GameObject aMainObj = iBundle.Build("ShowCode", "ShowCode");
		this.mUI = aMainObj.AddComponent<MCollectionMenuUI>();
		// The object is active only while PlugBackAlta runs, shifted 1000 units on x, and is moved
		// back and deactivated before parenting.
		this.mUI.transform.Translate(1000f, 0f, 0f);
		this.mUI.gameObject.SetActive(true);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		this.mUI.gameObject.SetActive(false);
		this.mUI.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
		this.mUI.LocalScale(Vector3.one);
		// Recorded after parenting and scaling, so mOrinPos is the position under Anchor2D; Init
		// runs last because it looks up child labels by path.
		this.mUI.mOrinPos = this.mUI.transform.localPosition;
		this.mUI.HidePos = new Vector3(724.29f, 0f, 0f);
		this.mUI.Init();
		yield break;
	}
}
