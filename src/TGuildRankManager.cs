using System.Collections;
using UnityEngine;

/// <summary>
/// Loads CBundle.Group into one static instance and builds "Group" with an MGuildRankUI. The panel
/// is parented inactive under Anchor2D with home and hide positions. Free detaches it, frees the
/// atlas, the bundle and the UI, then clears Self, allowing Init again.
/// </summary>
public class TGuildRankManager
{
	public static TGuildRankManager Self;
	public MGuildRankUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		// Self is assigned before the load, so mUI remains null until FinishData runs.
		Self = new TGuildRankManager();
		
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
		mUI = aObj.AddComponent<MGuildRankUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		// Hidden position is x 724.29 with y and z zero.
		mUI.HidePos = new Vector3(724.29f,0f,0f);
		mUI.Init();
	}
}
