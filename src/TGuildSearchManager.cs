using System.Collections;
using UnityEngine;

/// <summary>
/// Loads CBundle.SearchGroup into one static instance and builds "SearchGroup" with an
/// MGuildSearchUI. The panel is parented inactive under Anchor2D with home and hide positions. Free
/// detaches it, frees the atlas, bundle and UI, then clears Self so Init can run again.
/// </summary>
public class TGuildSearchManager
{
	public static TGuildSearchManager Self;
	public MGuildSearchUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		// Set before loading, so a concurrent Init exits early.
		Self = new TGuildSearchManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.SearchGroup, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.SearchGroup );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("SearchGroup", "SearchGroup");
		mUI = aObj.AddComponent<MGuildSearchUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		// HidePos replaces all three coordinates of the recorded home position.
		mUI.HidePos = new Vector3(724.29f,-24.75494f,-24f);
		mUI.Init();
	}
}
