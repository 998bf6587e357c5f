using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the event points window (special gifts, point gifts and rewards with the points the web
/// reports), opened from a banner. Its Init runs as a coroutine since it builds the gift pictures.
/// </summary>
public class TPointWebManager
{
	public static TPointWebManager Self;
	public MPointWebUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the window as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TPointWebManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.PointWeb, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.PointWeb);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("PointWeb", "PointWeb");
		mUI = aMainObj.AddComponent<MPointWebUI>();
		// Moved aside while the atlases are plugged back; the window is filled while hidden and
		// shown by ToPointWeb.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.LocalPostion(Vector3.zero);
		yield return MGameSys.Self.StartCoroutine(mUI.Init());
		mUI.gameObject.SetActive(false);
	}
}
