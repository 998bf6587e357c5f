/*
 * Loads CBundle.Group into one static instance, builds "Group" with an MGuildOrganizeUI, and
 * parents it inactive under Anchor2D with home and hide positions. Free releases the atlas, bundle
 * and UI and clears Self.
 */
using System.Collections;
using UnityEngine;

public class TGuildOrganizeManager
{
	public static TGuildOrganizeManager Self;
	public MGuildOrganizeUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}

		// Neither Init nor FinishData has the one-frame delay used in Free.
		Self = new TGuildOrganizeManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.Group, Self.FinishData ));
	}
	
	public static IEnumerator Free()
	{
		if(Self == null)
		{
			yield break;
		}
		yield return true;

		// Free makes no RemoveParent call before releasing.
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle( CBundle.Group );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		GameObject aObj = iBundle.Build("Group", "Group");
		mUI = aObj.AddComponent<MGuildOrganizeUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f,0f,0f);
		mUI.Init();
	}

}
