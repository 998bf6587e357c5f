using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the chat window and its unblock page. Both are built from the Chat bundle under the chat
/// root's own 2D anchor (MGameSys.mChatAnchor2D), which is shown over everything while chatting.
/// </summary>
public class TChatMgr
{
	public static TChatMgr Self;

	/// <summary>
	/// Lobby state the player was in when the chat button was pressed.
	/// </summary>
	public static eLobby mLastState;

	public MChatUI mChatUI;
	public MChatUnlockUI mChatUnlockUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the window as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TChatMgr();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Chat, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// Detached first, then the atlases and the bundle are released and the objects destroyed;
		// destroying the chat window saves the private talks and the block list.
		Self.mChatUnlockUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mChatUnlockUI.gameObject);
		Self.mChatUnlockUI.Free();

		Self.mChatUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mChatUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.Chat);
		Self.mChatUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aChatObj = iBundle.Build("Chat", "Chat");
		GameObject aUnlockObj = iBundle.Build("ChatUnlock", "ChatUnlock");
		// Moved aside while the atlases are plugged back, then hidden and moved back.
		aChatObj.transform.Translate(1000f, 0f, 0f);
		aUnlockObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aChatObj));
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aUnlockObj));
		aChatObj.transform.Translate(-1000f, 0f, 0f);
		aUnlockObj.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.mChatAnchor2D.AddChild(aChatObj);
		aChatObj.LocalScale(Vector3.one);
		aChatObj.LocalPostion(Vector3.zero);
		mChatUI = aChatObj.AddComponent<MChatUI>();
		mChatUI.Init();
		mChatUI.gameObject.SetActive(false);

		// The unblock page lies over the chat window, nearer the camera.
		MGameSys.Self.mChatAnchor2D.AddChild(aUnlockObj);
		aUnlockObj.LocalScale(Vector3.one);
		aUnlockObj.LocalPostion(new Vector3(0f, 0f, -300f));
		mChatUnlockUI = aUnlockObj.AddComponent<MChatUnlockUI>();
		mChatUnlockUI.Init();
		mChatUnlockUI.gameObject.SetActive(false);
	}
}
