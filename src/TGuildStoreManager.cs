using System.Collections;
using UnityEngine;

/// <summary>
/// Loads CBundle.GroupStore into one static instance and builds "GroupStore" with an MGuildStoreUI.
/// The panel is parented inactive under Anchor2D with a home position and a hide position. Free
/// detaches it, releases the atlas, the bundle and the UI, then clears Self.
/// </summary>
public class TGuildStoreManager
{
	public static TGuildStoreManager Self;
	public MGuildStoreUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		// Assigned before the load finishes; mUI is null until FinishData runs.
		Self = new TGuildStoreManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.GroupStore, Self.FinishData ));
	}

	public static IEnumerator Free()
	{
		if(Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle( CBundle.GroupStore );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("GroupStore", "GroupStore");
		mUI = aObj.AddComponent<MGuildStoreUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		// Copies y and z from mOrinPos, so hiding moves the panel only along x to 724.29, e.g.
		// home (0, 50, 0) hides at (724.29, 50, 0).
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);
		mUI.Init();
	}
}
