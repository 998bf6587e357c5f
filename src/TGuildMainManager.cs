/*
 * Loads CBundle.MainGroup_1 into one static instance, builds "MainGroup_1" with an MGuildMainUI,
 * then initialises TGuildResourceDescriptionManager. The resource panel therefore loads only after
 * the main panel is ready. Free releases the resource manager first, then the main panel's atlas,
 * bundle and UI.
 */
using System.Collections;
using UnityEngine;

public class TGuildMainManager
{
	public static TGuildMainManager Self;
	public MGuildMainUI mUI;

	public static IEnumerator Init()
	{
		if (Self != null)
		{
			yield break;
		}

		// Unlike Free, Init has no one-frame delay before creating the instance.
		Self = new TGuildMainManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MainGroup_1, Self.FinishData));
		yield return MGameSys.Self.StartCoroutine(TGuildResourceDescriptionManager.Init());
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// An instance call that clears the resource manager's own Self.
		TGuildResourceDescriptionManager.Self.Free();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.MainGroup_1);
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		GameObject aObj = iBundle.Build("MainGroup_1", "MainGroup_1");
		mUI = aObj.AddComponent<MGuildMainUI>();
		aObj.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		// The main panel is not deactivated here and has no hide position.
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.Init();
	}

}
