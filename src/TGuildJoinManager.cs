/*
 * Loads CBundle.GroupJoin into one static instance and builds "GroupJoin" with an MGuildJoinUI.
 * The panel is parented inactive under Anchor2D with home and hide positions. Free detaches it,
 * frees the atlas, the bundle and the UI, then clears Self.
 */
using System.Collections;
using UnityEngine;

public class TGuildJoinManager
{
	public static TGuildJoinManager Self;
	public MGuildJoinUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		Self = new TGuildJoinManager();
		// Init finishes only after the load coroutine and FinishData complete.
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.GroupJoin, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.GroupJoin );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("GroupJoin", "GroupJoin");
		mUI = aObj.AddComponent<MGuildJoinUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// mOrinPos is read after AddChild, so it is relative to Anchor2D; hiding moves the panel
		// to x 724.29 at y and z zero.
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f,0f,0f);
		mUI.Init();

	}
}
