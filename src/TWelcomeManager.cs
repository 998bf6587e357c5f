using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the welcome screen shown when the lobby opens after login: the server's bulletins, page by
/// page. Closing it (after the optional Facebook post) ends the welcome, which lets the lobby
/// finish opening (MMapChanSys.LoginToLobbyFinish).
/// </summary>
public class TWelcomeManager
{
	public static TWelcomeManager Self;
	public MWelcomeUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		// The lobby waits for this welcome from now on.
		MWelcomeUI.mIsWelcomeFinish = false;
		Self = new TWelcomeManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Welcome, Self.FinishData));

		// Without the screen nothing could close the welcome, so the lobby is not held up.
		if (Self.mUI == null)
		{
			MWelcomeUI.FinishWelcome();
			yield break;
		}
		Self.mUI.ToWelcome();
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		if (Self.mUI != null)
		{
			Self.mUI.RemoveParent();
			GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
			GAssetDLoad.FreeBundle(CBundle.Welcome);
			Self.mUI.Free();
		}
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("Welcome", "Welcome");
		mUI = aMainObj.AddComponent<MWelcomeUI>();
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);
		mUI.Init();
	}
}
