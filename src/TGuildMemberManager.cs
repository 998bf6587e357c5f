/*
 * Loads CBundle.Member into one static instance and builds "Member" with an MGuildMemberUI. The
 * panel is parented inactive under Anchor2D with home and hide positions. Free detaches it and
 * releases the atlas, bundle and UI, then clears Self so the manager can be rebuilt.
 */
using System.Collections;
using UnityEngine;

public class TGuildMemberManager
{
	public static TGuildMemberManager Self;
	public MGuildMemberUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		// Waits one frame before creating the instance.
		yield return true;

		Self = new TGuildMemberManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.Member, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.Member );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("Member", "Member");
		mUI = aObj.AddComponent<MGuildMemberUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// mOrinPos is local to Anchor2D because it is read after AddChild.
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f,0f,0f);
		mUI.Init();
	}


}
