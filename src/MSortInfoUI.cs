using UnityEngine;

/// <summary>
/// Page of the chosen role in character creation: its name and the create and back buttons.
/// Create sends the new character (01_072) with the name of the name page and the role's player
/// kind; back rewinds the role's cutscene and reopens the role choice.
/// </summary>
public class MSortInfoUI : MBaseUI
{
	/// <summary>
	/// Set when the server has created the character; the cutscene end then plays the success
	/// animation and finishes the login.
	/// </summary>
	public bool bCreatePlayerSuccess = false;

	private MSelectBtnUI.TRoleData mRole;
	private TextMesh mRoleName;

	public void Init()
	{
		mRoleName = this.GetComponent<TextMesh>("Word_Name");
		TDynamicTextManager.Self.AddFont(mRoleName);
		mRoleName.text = string.Empty;

		SetButton("OkBtn", "CreateEvent", TUITextManager.Self.GetUIText(100001));
		SetButton("CancelBtn", "CancelEvent", TUITextManager.Self.GetUIText(100002));
	}

	void SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = iText;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	public void ToSortInfo(MSelectBtnUI.TRoleData iRole)
	{
		mRole = iRole;
		if (TFileMonster.Self != null && TFileMonster.Self.mMonster != null && TFileMonster.Self.mMonster.IsHave(iRole.NpcID))
		{
			mRoleName.text = TUITextManager.Self.GetUIText(TFileMonster.Self.mMonster.FindData(iRole.NpcID).NameID);
		}
		else
		{
			mRoleName.text = string.Empty;
		}
		TLoginManager.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
	}

	void CreateEvent()
	{
		// Once created, further presses send nothing.
		if (bCreatePlayerSuccess)
		{
			return;
		}
		TCreateRole aRole = new TCreateRole();
		aRole.Name = TCreatPlayerManager.Self.mPlayerNameUI.mInPutName.text;
		aRole.Sex = 1;
		aRole.Feature = 1;
		aRole.PlayerKind = mRole.PlayerKind;
		GMsgCreatePlayer.Send_CreatePlayer_Msg(aRole);
	}

	void CancelEvent()
	{
		UnShow();
		ClearChoice();
		TCreatPlayerManager.Self.mSelectBtnUI.ShowChoice();
	}

	/// <summary>
	/// The character exists: the page closes (the role's cutscene is rewound by the caller).
	/// </summary>
	public void CreatRoleSucess()
	{
		UnShow();
		TLoginManager.Self.mUI.ReturnTitle(null, null);
	}

	/// <summary>
	/// The server refused the name (taken or too long): back to the name page; the role is picked
	/// again after the new name.
	/// </summary>
	public void SortInfoToPlayerName()
	{
		UnShow();
		ClearChoice();
		TCreatPlayerManager.Self.mPlayerNameUI.SeverSelectToCreatPlayer();
	}

	/// <summary>
	/// Forgets the picked role and rewinds its cutscene, so the camera goes back to the table and
	/// the next pick's cutscene end opens this page again.
	/// </summary>
	void ClearChoice()
	{
		for (int i = 0; i < TLoginManager.Self.mUI.mLoginNpcList.Count; i++)
		{
			TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().bSelect = false;
		}
		if (TCutsceneMgr.Self.mCutsceneUI.GetStop())
		{
			TCutsceneMgr.Self.mCutsceneUI.RewindPlayCutscene();
		}
	}
}
