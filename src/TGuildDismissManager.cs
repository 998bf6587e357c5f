/*
 * Loads CBundle.DissolveGroup into one static instance and builds "DissolveGroup" with an
 * MGuildDismissUI. The panel is parented inactive under Anchor2D with a recorded home position and
 * hide position. Free reverses these steps and clears Self, allowing a later Init.
 */
using System.Collections;
using UnityEngine;

public class TGuildDismissManager
{
	public static TGuildDismissManager Self;
	public MGuildDismissUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		Self = new TGuildDismissManager();

		// Init completes only after this load coroutine, including FinishData, has finished.
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.DissolveGroup, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.DissolveGroup );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("DissolveGroup", "DissolveGroup");
		mUI = aObj.AddComponent<MGuildDismissUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// Read after AddChild and scaling, so mOrinPos is the local position under Anchor2D;
		// HidePos also overrides y and z, not only x.
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f,-24.75494f,-24f);
		mUI.Init();

	}
}
