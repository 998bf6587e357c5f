using System.Collections;
using UnityEngine;

/// <summary>
/// Screens of the asset update (FTPLoad bundle): the download info panel over the load screen
/// (LoadInfo) and the install size choice (InstallMode). Both start hidden; they exist from the
/// start of the update to its end.
/// </summary>
public class TFTPUIMgr
{
	public static TFTPUIMgr Self;

	public MLoadInfoUI mLoadInfoUI;
	public MInstallModeUI mInstallModeUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TFTPUIMgr();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.FTPLoad, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mLoadInfoUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mLoadInfoUI.gameObject);
		Self.mInstallModeUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mInstallModeUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.FTPLoad);
		Self.mLoadInfoUI.Free();
		Self.mInstallModeUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aInfoObj = iBundle.Build("LoadInfo", "LoadInfo");
		mLoadInfoUI = aInfoObj.AddComponent<MLoadInfoUI>();
		aInfoObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aInfoObj));
		aInfoObj.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(aInfoObj);
		aInfoObj.LocalScale(Vector3.one);
		// Just in front of the first load screen.
		aInfoObj.LocalPostion(new Vector3(0f, -330f, -560f));
		mLoadInfoUI.Init();

		GameObject aModeObj = iBundle.Build("InstallMode", "InstallMode");
		mInstallModeUI = aModeObj.AddComponent<MInstallModeUI>();
		aModeObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aModeObj));
		aModeObj.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(aModeObj);
		aModeObj.LocalScale(Vector3.one);
		aModeObj.LocalPostion(new Vector3(0f, 0f, -600f));
		mInstallModeUI.Init();
	}
}
