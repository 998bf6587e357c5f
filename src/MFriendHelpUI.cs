using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helper choice before a stage: up to three strangers of the player's rank (11_055) followed by
/// the friends, or on the YY stages the stage's own helpers. A row takes its helper into the
/// battle confirmation (GManData.mHelpFriendSoldier); its detail button shows the helper's
/// soldier. Stages that keep their clear teams offer a button to look at them (MPassStageUI).
/// </summary>
public class MFriendHelpUI : MBaseUI
{
	private const int cStrangerCount = 3;
	private const int cRowHeight = 155;
	private const int cTitleID = 200226;

	/// <summary>
	/// The helpers offered, in row order: three stranger places first (empty when fewer strangers
	/// came), then the friends.
	/// </summary>
	public static List<TFMonsterInfoData> sShowData;
	/// <summary>
	/// Row of the helper chosen for the stage.
	/// </summary>
	public static int sFriendSelectedIdx = 0;

	private UIDraggablePanel mDragPanel;
	private MItem[] mRowAy;
	private GameObject[] mSoldierAy;
	private GameObject mPassStageBtn;
	private TextMesh mNeedText;

	private bool mIsYY = false;
	private TFileMMonDataC[] mYYHelpAy;
	private int mYYNeed;
	private int mStrangerSign = -1;
	private bool mBuilding = false;

	public void Init()
	{
		if (sShowData == null)
		{
			sShowData = new List<TFMonsterInfoData>();
		}
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");

		mRowAy = new MItem[1];
		mSoldierAy = new GameObject[1];
		mRowAy[0] = this.AddComponent<MItem>("Frame/Frame");
		UIButtonMessage aRowBtn = mRowAy[0].gameObject.AddComponent<UIButtonMessage>();
		aRowBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aRowBtn.target = gameObject;
		aRowBtn.functionName = "SelectHelpEvent";
		UIButtonMessage aDetailBtn = mRowAy[0].AddComponent<UIButtonMessage>("DetailBtn");
		aDetailBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aDetailBtn.target = gameObject;
		aDetailBtn.functionName = "DetailEvent";
		mSoldierAy[0] = NewSoldierHolder(mRowAy[0]);
		mRowAy[0].gameObject.SetActive(false);

		UIButtonMessage aPassBtn = this.AddComponent<UIButtonMessage>("PassStageBtn");
		aPassBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aPassBtn.target = gameObject;
		aPassBtn.functionName = "PassStageEvent";
		mPassStageBtn = aPassBtn.gameObject;
		TextMesh aPassWord = aPassBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aPassWord);
		aPassWord.text = TUITextManager.Self.GetUIText(201048);

		mNeedText = this.GetComponent<TextMesh>("Word_Need");
		TDynamicTextManager.Self.AddFont(mNeedText);
		mNeedText.text = string.Empty;
	}

	GameObject NewSoldierHolder(MItem iRow)
	{
		Transform aOld = iRow.FindChild("Soldier");
		if (aOld != null)
		{
			return aOld.gameObject;
		}
		GameObject aObj = new GameObject("Soldier");
		iRow.AddChild(aObj);
		aObj.LocalScale(Vector3.one);
		aObj.LocalPostion(new Vector3(-228.217513f, -25.68539238f, 0f));
		return aObj;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Offers the rank strangers and the friends for a normal stage; the strangers are asked for
	/// anew and the list follows them when they arrive.
	/// </summary>
	public void SetFriendHelp()
	{
		mIsYY = false;
		mYYHelpAy = null;
		BuildShowData();
		GMsgFriend.Send_GetRankPlayers_Msg(cStrangerCount);
	}

	/// <summary>
	/// Offers the helpers of a YY stage (the first four of its list; the fifth is its boss) and
	/// shows the material the stage needs.
	/// </summary>
	public void SetYYHelp(TFileMMonDataC[] iHMT, int iNMN)
	{
		mIsYY = true;
		mYYHelpAy = iHMT;
		mYYNeed = iNMN;
		BuildShowData();
	}

	/// <summary>
	/// The rank strangers have arrived: the list is made again.
	/// </summary>
	public void SetPVEDataFinish()
	{
		BuildShowData();
		if (gameObject.activeSelf && !mBuilding)
		{
			MGameSys.DoStartCoroutine(SetContent());
		}
	}

	void BuildShowData()
	{
		sShowData = new List<TFMonsterInfoData>();
		if (mIsYY)
		{
			for (int i = 0; mYYHelpAy != null && i < mYYHelpAy.Length && i < 4; i++)
			{
				if (mYYHelpAy[i].MID == 0)
				{
					continue;
				}
				TFMonsterInfoData aData = new TFMonsterInfoData();
				aData.FMonster = new TFMonsterData(mYYHelpAy[i].MID, 1);
				aData.Friend.Name = (WideChar16)MonsterName(mYYHelpAy[i].MID);
				aData.Friend.LV = 1;
				sShowData.Add(aData);
			}
		}
		else
		{
			GManData.CheckStrangerData();
			// The stranger part always takes cStrangerCount places (empty ones have no player),
			// so a helper's place tells a stranger from a friend (MClearRewardUI).
			for (int i = 0; i < cStrangerCount; i++)
			{
				sShowData.Add(i < GManData.mStrangerData.Count ? GManData.mStrangerData[i] : new TFMonsterInfoData());
			}
			for (int i = 0; i < GManData.mFriendData.Count; i++)
			{
				sShowData.Add(GManData.mFriendData[i]);
			}
		}
		mStrangerSign = StrangerSign();
		if (sFriendSelectedIdx >= sShowData.Count)
		{
			sFriendSelectedIdx = 0;
		}
	}

	static int StrangerSign()
	{
		int aSign = GManData.mStrangerData.Count;
		for (int i = 0; i < GManData.mStrangerData.Count; i++)
		{
			aSign = aSign * 31 + (int)GManData.mStrangerData[i].Friend.ManID;
		}
		return aSign;
	}

	static string MonsterName(int iID)
	{
		if (TFileMonster.Self != null && TFileMonster.Self.mMonster.IsHave(iID))
		{
			return TUITextManager.Self.GetUIText(TFileMonster.Self.mMonster.FindData(iID).NameID);
		}
		return string.Empty;
	}

	/// <summary>
	/// The strangers' reply only fills GManData.mStrangerData, so the open page watches it and
	/// follows it when it changes.
	/// </summary>
	void Update()
	{
		if (mIsYY || mBuilding || mRowAy == null)
		{
			return;
		}
		if (StrangerSign() != mStrangerSign)
		{
			SetPVEDataFinish();
		}
	}

	/// <summary>
	/// Fills one row per helper (cloned from the first row) with its name, level, kind and
	/// soldier.
	/// </summary>
	IEnumerator SetContent()
	{
		mBuilding = true;
		int aCount = sShowData.Count;
		if (aCount > mRowAy.Length)
		{
			int aOld = mRowAy.Length;
			System.Array.Resize(ref mRowAy, aCount);
			System.Array.Resize(ref mSoldierAy, aCount);
			for (int i = aOld; i < aCount; i++)
			{
				mRowAy[i] = GBuild.BuildGameObject(mRowAy[0].gameObject).GetComponent<MItem>();
				mDragPanel.AddChild(mRowAy[i].gameObject);
				mRowAy[i].LocalScale(Vector3.one);
				mSoldierAy[i] = NewSoldierHolder(mRowAy[i]);
			}
		}

		for (int i = 0; i < mRowAy.Length; i++)
		{
			mRowAy[i].gameObject.SetActive(false);
		}
		int aShown = 0;
		for (int i = 0; i < aCount; i++)
		{
			TFMonsterInfoData aData = sShowData[i];
			if (IsEmpty(aData))
			{
				continue;
			}
			mRowAy[i].mIdx = i;
			mRowAy[i].LocalPostion(new Vector3(0f, -cRowHeight * aShown, 0f));
			aShown++;

			TextMesh aName = mRowAy[i].GetComponent<TextMesh>("Word_PlayerName");
			TDynamicTextManager.Self.AddFont(aName);
			aName.text = ((string)aData.Friend.Name).ToHtmlColor("#FFFF99");
			TextMesh aLv = mRowAy[i].GetComponent<TextMesh>("Word_Rank");
			TDynamicTextManager.Self.AddFont(aLv);
			aLv.text = (TUITextManager.Self.GetUIText(200162) + ":" + aData.Friend.LV).ToHtmlColor("#66ffFF");
			// Friends are marked as such; the rank strangers and stage helpers are not.
			TextMesh aKind = mRowAy[i].GetComponent<TextMesh>("Word_PlayerTitle");
			TDynamicTextManager.Self.AddFont(aKind);
			aKind.text = IsFriend(aData.Friend.ManID) ? TUITextManager.Self.GetUIText(10056).ToHtmlColor("#66ff00") : string.Empty;

			if (aData.FMonster.ID != 0 && TFileMonster.Self != null && TFileMonster.Self.mMonster.IsHave(aData.FMonster.ID))
			{
				UISprite aMark = mRowAy[i].GetComponent<UISprite>("Mark");
				aMark.spriteName = CSystem.mMarkEMEAy[TFileMonster.Self.mMonster.FindData(aData.FMonster.ID).EME];
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierAy[i], aData.FMonster.ID, true, true, aData.FMonster.LV));
			}
			mRowAy[i].gameObject.SetActive(true);
		}
		mDragPanel.ResetPosition();
		mBuilding = false;
	}

	static bool IsEmpty(TFMonsterInfoData iData)
	{
		return iData.Friend.ManID == 0 && iData.FMonster.ID == 0;
	}

	static bool IsFriend(uint iManID)
	{
		if (iManID == 0)
		{
			return false;
		}
		for (int i = 0; i < GManData.mFriendData.Count; i++)
		{
			if (GManData.mFriendData[i].Friend.ManID == iManID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Opens the page (sent by name after the title bar's move) from the stage list, the Lubu map,
	/// the clear teams or the battle confirmation.
	/// </summary>
	void SecondWarToFriendHelp()
	{
		ShowPage();
	}

	void WarConfirmToFriendHelp()
	{
		ShowPage();
	}

	void SoldierInfoListToFriendHelp()
	{
		ShowPage();
	}

	void ShowPage()
	{
		if (mStrangerSign != StrangerSign() && !mIsYY)
		{
			BuildShowData();
		}
		// The clear teams can be looked at only on stages that keep them.
		mPassStageBtn.SetActive(!mIsYY && TFileWar.Self.FindWar(TFileWar.sNowWarID).DataLookIndex != 0);
		mNeedText.text = mIsYY && mYYNeed > 0 ? mYYNeed.ToString() : string.Empty;

		TMainUIManger.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		TMainUIManger.Self.BackBtn("FriendHelpToWar", gameObject, TUITextManager.Self.GetUIText(cTitleID));
		if (!mBuilding)
		{
			MGameSys.DoStartCoroutine(SetContent());
		}
	}

	/// <summary>
	/// Back to the stage list, or to the Lubu map when the stage came from it.
	/// </summary>
	void FriendHelpToWar()
	{
		UnShow();
		if (GMsgWar.mIsLubuWar && TLubuWarManager.Self != null)
		{
			TLubuWarManager.Self.mUI.gameObject.SetActive(true);
			TMainUIManger.Self.mUI.RetrunBack(TLubuWarManager.Self.mUI.gameObject, "FreindHelpToLubuWar");
		}
		else
		{
			TSecondWarManager.Self.mUI.gameObject.SetActive(true);
			TMainUIManger.Self.mUI.RetrunBack(TSecondWarManager.Self.mUI.gameObject, "FreindHelpToSecondWar");
		}
	}

	void SelectHelpEvent(GameObject iRow)
	{
		int aIdx = iRow.GetComponent<MItem>().mIdx;
		if (aIdx < 0 || aIdx >= sShowData.Count || IsEmpty(sShowData[aIdx]))
		{
			return;
		}
		sFriendSelectedIdx = aIdx;
		GManData.mHelpFriendSoldier = sShowData[aIdx];
		UnShow();
		TWarConfirmManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TWarConfirmManager.Self.mUI.gameObject, "FriendHelpToWarConfirm");
	}

	void DetailEvent(GameObject iBtn)
	{
		int aIdx = iBtn.transform.parent.GetComponent<MItem>().mIdx;
		if (aIdx < 0 || aIdx >= sShowData.Count || sShowData[aIdx].FMonster.ID == 0)
		{
			return;
		}
		MGameSys.DoStartCoroutine(OpenSoldierInfo(sShowData[aIdx].FMonster));
	}

	IEnumerator OpenSoldierInfo(TFMonsterData iData)
	{
		TConnectManager.Self.Open(true, 1);
		if (TSoldierInfoListManager.Self == null)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Init());
		}
		yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Self.mUI.SetContent(iData));
		TConnectManager.Self.Open(false, 1);
		FriendHelpToSoldierInfoList();
	}

	/// <summary>
	/// Leaves the page for the details of a helper's soldier (its content already set); their back
	/// button comes back here.
	/// </summary>
	public void FriendHelpToSoldierInfoList()
	{
		TSoldierInfoListManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TSoldierInfoListManager.Self.mUI.gameObject, "FriendHelpToSoldierInfoList");
	}

	void PassStageEvent()
	{
		MGameSys.DoStartCoroutine(OpenPassStage());
	}

	IEnumerator OpenPassStage()
	{
		if (TPassStageManager.Self == null)
		{
			TConnectManager.Self.Open(true, 1);
			yield return MGameSys.DoStartCoroutine(TPassStageManager.Init());
			TConnectManager.Self.Open(false, 1);
		}
		UnShow();
		TPassStageManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TPassStageManager.Self.mUI.gameObject, "FriendHelpToPassStage");
	}
}
