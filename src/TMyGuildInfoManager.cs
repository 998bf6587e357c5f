using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the read-only page of the player's own guild (level, members, activity, granary), opened
/// from the guild name in the guild lobby. It uses the guild info layout of the GroupInfo bundle.
/// </summary>
public class TMyGuildInfoManager
{
	public static TMyGuildInfoManager Self;
	public MMyGuildInfoUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TMyGuildInfoManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.GroupInfo, Self.FinishData));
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
		GAssetDLoad.FreeBundle(CBundle.GroupInfo);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("GroupInfo", "GroupInfo");
		mUI = aMainObj.AddComponent<MMyGuildInfoUI>();
		// Moved aside while the atlases are plugged back, then hidden and moved back.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// A window over the black frame, in front of the guild lobby; it does not slide.
		mUI.LocalPostion(new Vector3(0f, 0f, -400f));
		mUI.Init();
	}
}
