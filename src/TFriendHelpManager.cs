/*
 * Loads the SoldierHelp asset bundle once and builds its UI, then tears it down again. Init
 * creates the singleton and hands the loaded bundle to FriendHelpFinishData; Free releases the UI,
 * atlas and bundle and clears Self so Init can run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TFriendHelpManager
{
	public static TFriendHelpManager Self;
	public MFriendHelpUI mUI;
	public static IEnumerator Init()
	{
		// Already initialised, so a repeated call does not load the bundle again.
		if (TFriendHelpManager.Self != null)
		{
			yield break;
		}
		TFriendHelpManager.Self = new TFriendHelpManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SoldierHelp, new GAssetDLoad.TOnAssetBundle(TFriendHelpManager.Self.FriendHelpFinishData)));
	}

	public static IEnumerator Free()
	{
		if (TFriendHelpManager.Self == null)
		{
			yield break;
		}
		TFriendHelpManager.Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(TFriendHelpManager.Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.SoldierHelp);
		TFriendHelpManager.Self.mUI.Free();
		TFriendHelpManager.Self = null;
	}

	private IEnumerator FriendHelpFinishData(UnityEngine.Object[] iBundle)
	{
		yield return true;
		GameObject aMainObj = iBundle.Build("SoldierHelp", "SoldierHelp");
		mUI = aMainObj.AddComponent<MFriendHelpUI>();
		// Offset by 1000 while atlases are plugged back, then shifted back before parenting.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// Taken after reparenting and scaling, so the position is in the anchor's local space.
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, 0f, 0f);
		mUI.Init();
	}
}
