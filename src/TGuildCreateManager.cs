/*
 * Loads CBundle.CreateGroup into one static instance. FinishData builds "CreateGroup" with an
 * MGuildCreateUI, waits for the atlas coroutine and parents the panel inactive under Anchor2D.
 * Free releases it and clears Self.
 */
using System.Collections;
using UnityEngine;

public class TGuildCreateManager
{
	public static TGuildCreateManager Self;
	public MGuildCreateUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		// Yielding a non-null value waits one frame before the instance is created.
		yield return true;

		Self = new TGuildCreateManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.CreateGroup, Self.FinishData ));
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
		GAssetDLoad.FreeBundle( CBundle.CreateGroup );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject tObj = iBundle.Build("CreateGroup", "CreateGroup");
		mUI = tObj.AddComponent<MGuildCreateUI>();
		mUI.transform.Translate(1000f, 0, 0);
	
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(tObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// No home or hide position is recorded here; the panel sits at local zero under the
		// anchor.
		mUI.LocalPostion(Vector3.zero);
		mUI.Init();

	}
}
