using System.Collections;
using UnityEngine;

/// <summary>
/// Owns the server select screen of the login. The screen fills its server list when it is
/// added, from the downloaded list or the server table, so TFileSever must be loaded first.
/// </summary>
public class TServerManager
{
	public static TServerManager Self;
	public MServerSelectUI mUI;

	/// <summary>
	/// Built once; a second call keeps the screen until Free clears Self.
	/// </summary>
	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TServerManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SeverSelect, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// Detached first, then the atlases and the bundle are released and the object destroyed.
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.SeverSelect);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("SeverSelect", "SeverSelect");
		mUI = aMainObj.AddComponent<MServerSelectUI>();
		// Moved aside while the atlases are plugged back, then moved back.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// Init lays out the rows and leaves the screen hidden until it is shown.
		mUI.Init();
	}
}
