/*
 * Loads CBundle.Group into one static instance, builds "Group" with an MGuildManageUI, and parents
 * it inactive under Anchor2D with home and hide positions. Free detaches it, releases the atlas
 * and the CBundle.Group key, frees the UI and clears Self. Other managers shown also load and free
 * that same key.
 */
using System.Collections;
using UnityEngine;

public class TGuildManageManager
{
	public static TGuildManageManager Self;
	public MGuildManageUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		Self = new TGuildManageManager();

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
		mUI = aObj.AddComponent<MGuildManageUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		// Reverses the earlier shift after the atlas coroutine completes.
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f,0f,0f);
		mUI.Init();
	}
}
