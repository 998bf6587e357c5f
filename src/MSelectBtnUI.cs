using UnityEngine;

/// <summary>
/// Role choice of character creation. It opens when the third login cutscene ends; a role is
/// picked with its button or by tapping its NPC on the login map (TNpcTouch). The pick plays the
/// role's cutscene, and its end (MCutsceneUI) hands the role to SelectBtnEvent, which opens the
/// role's page (MSortInfoUI). Roles follow the login NPC list: Cao Cao, Sun Quan, Liu Bei, and on
/// the Taiwan welcome map Lu Bu.
/// </summary>
public class MSelectBtnUI : MBaseUI
{
	private const int cMaxRole = 4;

	/// <summary>
	/// A role as the role page and the create message need it: its place in the NPC list, the
	/// player kind sent when creating (1 up; 0 means no pick) and the NPC shown for it.
	/// </summary>
	public struct TRoleData
	{
		public byte Index;
		public byte PlayerKind;
		public int NpcID;
	}

	/// <summary>
	/// The choice is open for a pick (buttons and NPC taps).
	/// </summary>
	public bool mCanSelect = false;

	private GameObject[] mRoleBtnAy;
	private TextMesh[] mRoleNameAy;

	static readonly TCutsceneType[] cRoleCutscene0 = new TCutsceneType[] { TCutsceneType.CY_CAOCAO, TCutsceneType.CY_SUNQUAN, TCutsceneType.CY_LIUBEI };
	static readonly TCutsceneType[] cRoleCutscene1 = new TCutsceneType[] { TCutsceneType.CY_CAOCAO2, TCutsceneType.CY_SUNQUAN2, TCutsceneType.CY_LIUBEI2 };
	static readonly TCutsceneType[] cRoleCutscene3 = new TCutsceneType[] { TCutsceneType.CY_CAOCAO3, TCutsceneType.CY_SUNQUAN3, TCutsceneType.CY_LIUBEI3, TCutsceneType.CY_LUIBU3 };

	public void Init()
	{
		mRoleBtnAy = new GameObject[cMaxRole];
		mRoleNameAy = new TextMesh[cMaxRole];
		for (int i = 0; i < cMaxRole; i++)
		{
			UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>("RoleBtn_" + (i + 1));
			aBtn.trigger = UIButtonMessage.Trigger.OnClick;
			aBtn.target = gameObject;
			aBtn.functionName = "SelectRoleEvent";
			aBtn.gameObject.AddComponent<MItem>().mIdx = i;
			mRoleBtnAy[i] = aBtn.gameObject;

			mRoleNameAy[i] = aBtn.GetComponent<TextMesh>("Word");
			TDynamicTextManager.Self.AddFont(mRoleNameAy[i]);
			mRoleNameAy[i].text = string.Empty;
		}
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens the choice when the third login cutscene ends, with the tutorial's role step.
	/// </summary>
	public void PlayerNameToSelectBtn()
	{
		ShowChoice();
		MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.SelectMainSoldier;
	}

	/// <summary>
	/// Shows one button per login NPC, named after the NPC's soldier, with no role chosen.
	/// </summary>
	public void ShowChoice()
	{
		int aCount = Mathf.Min(TLoginManager.Self.mUI.mLoginNpcList.Count, cMaxRole);
		for (int i = 0; i < cMaxRole; i++)
		{
			if (i < aCount)
			{
				SangoAvatar aNpc = TLoginManager.Self.mUI.mLoginNpcList[i];
				aNpc.GetComponent<TNpcTouch>().bSelect = false;
				mRoleNameAy[i].text = RoleName(aNpc.mNPCID);
				mRoleBtnAy[i].SetActive(true);
			}
			else
			{
				mRoleBtnAy[i].SetActive(false);
			}
		}

		TLoginManager.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		mCanSelect = true;
	}

	static string RoleName(int iNpcID)
	{
		if (TFileMonster.Self != null && TFileMonster.Self.mMonster != null && TFileMonster.Self.mMonster.IsHave(iNpcID))
		{
			return TUITextManager.Self.GetUIText(TFileMonster.Self.mMonster.FindData(iNpcID).NameID);
		}
		return string.Empty;
	}

	void SelectRoleEvent(GameObject iObj)
	{
		SelectNpc((byte)iObj.GetComponent<MItem>().mIdx);
	}

	/// <summary>
	/// Picks the role of NPC iIndex: the NPC is marked chosen and the role's cutscene plays. Picks
	/// are refused while a cutscene (or its rewind) is still running.
	/// </summary>
	public void SelectNpc(byte iIndex)
	{
		if (!mCanSelect)
		{
			return;
		}
		MCutsceneUI aCutsceneUI = TCutsceneMgr.Self.mCutsceneUI;
		if (aCutsceneUI.GetActive() || aCutsceneUI.GetStop())
		{
			return;
		}
		if (iIndex >= TLoginManager.Self.mUI.mLoginNpcList.Count)
		{
			return;
		}

		for (int i = 0; i < TLoginManager.Self.mUI.mLoginNpcList.Count; i++)
		{
			TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().bSelect = (i == iIndex);
		}
		mCanSelect = false;
		UnShow();
		TCutsceneMgr.Self.StartCutscene(RoleCutscene(iIndex));
	}

	static TCutsceneType RoleCutscene(byte iIndex)
	{
		switch (CSystem.cLoginMapType)
		{
			case 0:
				// The low quality level has its own Sun Quan cutscene.
				if (iIndex == 1 && QualitySettings.GetQualityLevel() == 0)
				{
					return TCutsceneType.CY_LOW_CY_SUNQUAN;
				}
				return cRoleCutscene0[Mathf.Min(iIndex, cRoleCutscene0.Length - 1)];
			case 1:
				return cRoleCutscene1[Mathf.Min(iIndex, cRoleCutscene1.Length - 1)];
			default:
				return cRoleCutscene3[Mathf.Min(iIndex, cRoleCutscene3.Length - 1)];
		}
	}

	public TRoleData GetRoleData(byte iIndex)
	{
		TRoleData aData = new TRoleData();
		aData.Index = iIndex;
		aData.PlayerKind = (byte)(iIndex + 1);
		if (iIndex < TLoginManager.Self.mUI.mLoginNpcList.Count)
		{
			aData.NpcID = TLoginManager.Self.mUI.mLoginNpcList[iIndex].mNPCID;
		}
		return aData;
	}

	/// <summary>
	/// The role's cutscene has ended: its page opens, and the tutorial's role step closes.
	/// </summary>
	public void SelectBtnEvent(TRoleData iRole)
	{
		TCreatPlayerManager.Self.mSortInfoUI.ToSortInfo(iRole);
		MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.SelectMainSoldier_2;
	}
}
