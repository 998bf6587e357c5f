/*
 * Loads CBundle.Group into one static instance and builds "Group" with an MGuildUI. The panel is
 * parented inactive under Anchor2D with recorded home and hide positions. Free detaches it, frees
 * the atlas, bundle and UI, then clears Self so Init can run again.
 */
using System.Collections;
using UnityEngine;

public class TGuildManager
{
	public static TGuildManager Self;
	public MGuildUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		// Set before loading, so a repeated Init returns early.
		Self = new TGuildManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.Group, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.Group );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("Group", "Group");
		mUI = aObj.AddComponent<MGuildUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// Home position is taken after parenting; HidePos is x 724.29 at y and z zero.
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f,0f,0f);
		mUI.Init();
	}

}
