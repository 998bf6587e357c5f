using System.Collections;
using UnityEngine;

/// <summary>
/// Loads CBundle.GroupJoin, the bundle TGuildJoinManager also loads, into one static instance. It
/// builds "GroupJoin" with an MGuildSearchEndUI and parents it inactive under Anchor2D. Free
/// detaches it, releases the atlas, the bundle and the UI, then clears Self.
/// </summary>
public class TGuildSearchEndManager
{
	public static TGuildSearchEndManager Self;
	public MGuildSearchEndUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;
		
		Self = new TGuildSearchEndManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.GroupJoin, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.GroupJoin );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		// Delays one frame before building the object.
		yield return true;

		GameObject aMainObj = iBundle.Build("GroupJoin", "GroupJoin");
		mUI = aMainObj.AddComponent<MGuildSearchEndUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// Both the home and hide positions are forced to z 20; hiding moves to x 724.29 with y
		// zero, e.g. home (x, y, 20) becomes (724.29, 0, 20).
		mUI.mOrinPos = new Vector3(mUI.transform.localPosition.x, mUI.transform.localPosition.y, 20f);
		mUI.HidePos = new Vector3(724.29f,0f,20f);
		mUI.Init();
	}
	
}
