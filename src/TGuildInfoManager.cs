/*
 * Loads CBundle.GroupInfo into one static instance, builds "GroupInfo" with an MGuildInfoUI, and
 * parents it inactive under Anchor2D at a fixed local depth. Free detaches and releases
 * everything, then clears Self so Init can run again.
 */
using System.Collections;
using UnityEngine;

public class TGuildInfoManager
{
	public static TGuildInfoManager Self;
	public MGuildInfoUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		Self = new TGuildInfoManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.GroupInfo, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.GroupInfo );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("GroupInfo", "GroupInfo");
		mUI = aObj.AddComponent<MGuildInfoUI>();
		// Moves aObj rather than mUI, but both refer to the same transform, so the later reverse
		// shift on mUI cancels it.
		aObj.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// Placed at local z -400; no home or hide position is recorded for this panel.
		mUI.LocalPostion(new Vector3(0,0,-400f));
		mUI.Init();
	}

}
