using UnityEngine;

/// <summary>
/// Secret store page of the store menu: the special draws (the two banner draws, kinds 4 and 5 of
/// the draw menu) sold apart from the draw menu. A row takes the player into the draw room with
/// the draw mode SecretStore, so leaving the room brings him back to this page of the store.
/// </summary>
public class MSecretStoreUI : MBaseUI
{
	private const int cTitleID = 200773;

	/// <summary>
	/// Draw kind of each row and the banner it shows.
	/// </summary>
	private static readonly int[] cKindAy = new int[] { 4, 5 };
	private static readonly string[] cBannerAy = new string[] { "Banner_1", "Banner_5" };

	public void Init()
	{
		for (int i = 0; i < cKindAy.Length; i++)
		{
			UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>("Frame/Frame_" + (i + 1) + "/OkBtn");
			aBtn.trigger = UIButtonMessage.Trigger.OnClick;
			aBtn.target = gameObject;
			aBtn.functionName = "GoKachaEvent";
			aBtn.gameObject.AddComponent<MItem>().mID = cKindAy[i];
			TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
			TDynamicTextManager.Self.AddFont(aWord);
			aWord.text = TUITextManager.Self.GetUIText(100001);
			this.GetComponent<UISlicedSprite>("Frame/Frame_" + (i + 1) + "/Banner").spriteName = cBannerAy[i];
		}
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens the page from the store menu (or when coming back from the draw room).
	/// </summary>
	void StoreToSecretStore()
	{
		MKachaUI.mKachaMode = eKachaMode.SecretStore;
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("SecretStoreToStore", gameObject, TUITextManager.Self.GetUIText(cTitleID));
	}

	void SecretStoreToStore()
	{
		// Leaving the page ends the secret store mode, so the store opens on its menu next time.
		MKachaUI.mKachaMode = eKachaMode.None;
		UnShow();
		TStoreManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TStoreManager.Self.mUI.gameObject, "ToStore");
	}

	void GoKachaEvent(GameObject iObj)
	{
		// A full soldier storage opens the storage box instead.
		if (!TMainUIManger.Self.mUI.CheckBoxNum())
		{
			return;
		}
		MKachaUI.mKind = (byte)iObj.GetComponent<MItem>().mID;
		MKachaUI.mKachaMode = eKachaMode.SecretStore;
		MGameSys.DoStartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Kacha));
		TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(false);
		TMainUIManger.sLobbyState = eLobby.None;
		UnShow();
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Kacha);
	}
}
