/*
 * Loads the CBundle.Group bundle into one static instance, builds its "Group" object with an
 * MGuildConpetenceUI, and parents it inactive under Anchor2D. Free undoes these steps in order
 * (detach, atlas, bundle, UI), then clears Self so Init can run again.
 */
using System.Collections;
using UnityEngine;

public class TGuildConpetenceManager
{
	public static TGuildConpetenceManager Self;
	public MGuildConpetenceUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		// Self is set before the load finishes, so a second Init during loading returns at once,
		// and mUI stays null until FinishData has run.
		Self = new TGuildConpetenceManager();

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
		mUI = aObj.AddComponent<MGuildConpetenceUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		// Cancels the 1000-unit shift made before the atlas step, so the object is back at its
		// built position before parenting.
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f,0f,0f);
		mUI.Init();

	}
}
