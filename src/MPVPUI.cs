/*
 * Runs the PvP arena screen. Init wires up the prefab's child widgets and clones the single
 * history row and rival row so there are mMaxCount of each. It must run before any other instance
 * method, because it creates every array those methods index. Static fields (mHistoryDataList,
 * mRivalDataAy, mNowPVPRank, mNowActiveRank) can be filled while the screen is closed;
 * SetRivalInfo and SetHistoryContent later turn them into text. Button handlers send PvP, store or
 * simulation messages. While mLeaderModel is active, each button handler returns at once, and
 * mIsFight stops a second challenge being sent before the first one resolves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MPVPUI : MBaseUI
{
	private UILabel mAwardTime;

	private TextMesh mAwardSMoney;

	private TextMesh mAwardGBrand;

	private TextMesh mAwardReputation;

	private TextMesh mAwardMoney;

	private TextMesh mActiveGBrand;

	private TextMesh mActiveReputation;

	private TextMesh mMyReputation;

	private TextMesh mMyName;

	private TextMesh mNowRankText;

	private TextMesh mNowActiveRankText;

	private TextMesh mChallengeText;

	private TextMesh mCanChallengeNum;

	public TextMesh mChallengeCDTime;

	/// <summary>
	/// Sets how many history rows and rival rows exist and caps mHistoryDataList. The arrays are
	/// sized from it when Init runs, so changing it afterwards breaks the modulo indexing used by
	/// the history ring.
	/// </summary>
	public static int mMaxCount = 5;

	private GameObject[] mHistoryObjAy;

	private TextMesh[] mHistoryTextAy;

	private string[] mHistoryNameAy;

	private MItem[] mHistoryMItemAy;

	private UIButtonMessage[] mLookHistoryEventAy;

	/// <summary>
	/// Static so AddHistoryDataList can append entries before this screen is built. Oldest entry
	/// first, and never more than mMaxCount entries once AddHistoryDataList has trimmed it.
	/// </summary>
	public static List<TPVPHistoryData> mHistoryDataList;

	/// <summary>
	/// Start slot of the ring buffer over the history arrays; it points at the oldest row still
	/// shown.
	/// </summary>
	private int mHistoryMsgStart;

	/// <summary>
	/// Last slot written. It starts at -1 so that the first advance, (-1 + 1) % mMaxCount, lands on
	/// slot 0.
	/// </summary>
	private int mHistoryMsgEnd;

	/// <summary>
	/// How many mHistoryDataList entries are already drawn; SetHistoryContent only formats entries
	/// from this index on.
	/// </summary>
	public static int preHistoryListCount;

	public static TRivalData[] mRivalDataAy;

	private GameObject[] mRivalObjAy;

	private TextMesh[] mRivalNameAy;

	private TextMesh[] mRivalRankAy;

	private TextMesh[] mRivalLVAy;

	private MItem[] mRivalMItemAy;

	public static int mNowPVPRank;

	private GameObject mLeaderPic;

	private GameObject[] mRivalPicAy;

	public static int mNowActiveRank;

	public UIEventListener mCDEvent;

	public UIEventListener mBuyChanllegeEvent;

	private SangoAvatar mLeaderModel;

	/// <summary>
	/// When true, diamond purchases show a confirmation box first; when false, CDTimeEvent and
	/// BuyChanllegeEvent send the purchase at once.
	/// </summary>
	public bool mAskConsumptionOn;

	private TextMesh mAskConsumptionText;

	/// <summary>
	/// Index of the chosen rival row. -1 means no choice, and FightToGame then does nothing.
	/// </summary>
	private int mRivalIndex;

	/// <summary>
	/// Set when a challenge message is sent. It is cleared by SetLeaderAnim, BackBtnEvent,
	/// SetFightState and Init.
	/// </summary>
	private bool mIsFight;

	public void Init()
	{
		mIsFight = false;
		// The list is kept across re-inits, so entries added while the screen was gone are still
		// there.
		if (mHistoryDataList == null)
		{
			mHistoryDataList = new List<TPVPHistoryData>();
		}
		// Resetting the ring and preHistoryListCount makes the next SetHistoryContent redraw every
		// stored entry into the fresh, empty rows.
		mHistoryMsgStart = 0;
		mHistoryMsgEnd = -1;
		preHistoryListCount = 0;
		if (mRivalDataAy == null)
		{
			mRivalDataAy = new TRivalData[mMaxCount];
		}
		Extension.GetComponent<UILabel>(this, "MainUi_Title/Word_Get").text = TUITextManager.Self.GetUIText(10293);
		Extension.GetComponent<UILabel>(this, "MainUi_Title/Word_Title").text = TUITextManager.Self.GetUIText(10294);
		Extension.GetComponent<UIDraggablePanel>(this, "PlayerChoose").enabled = false;
		// A 650x1000 collider on the root means touches over the panel area land on this object.
		BoxCollider boxCollider = Extension.AddComponent<BoxCollider>(this);
		boxCollider.size = new Vector3(650f, 1000f, 1f);
		UIEventListener btnEvent = Extension.AddComponent<UIEventListener>(this, "MainUi_Title/BackBtn");
		btnEvent.onClick = BackBtnEvent;
		btnEvent.GetComponent<BoxCollider>().size = new Vector3(110f, 70f, 1f);
		Extension.GetComponent<UILabel>(btnEvent, "Word").text = TUITextManager.Self.GetUIText(5);
		mAwardTime = Extension.GetComponent<UILabel>(this, "MainUi_Title/Word_Time");
		UIEventListener onOffBtnEvent = Extension.AddComponent<UIEventListener>(this, "MainUi_Title/OnOffBtn");
		onOffBtnEvent.onClick = ChangeDiamondConsumptionStatus;
		TextMesh onOffWord = Extension.GetComponent<TextMesh>(onOffBtnEvent, "Word");
		TDynamicTextManager.Self.AddFont(onOffWord);
		onOffWord.text = TUITextManager.Self.GetUIText(200741);
		// Confirmations start switched on each time Init runs; mAskConsumptionText shows the
		// matching state text.
		mAskConsumptionOn = true;
		mAskConsumptionText = Extension.GetComponent<TextMesh>(onOffBtnEvent, "Word_2");
		TDynamicTextManager.Self.AddFont(mAskConsumptionText);
		mAskConsumptionText.text = TUITextManager.Self.GetUIText(200738);
		TextMesh rankAwardText = Extension.GetComponent<TextMesh>(this, "Info/Bg/Word_RankAward");
		TDynamicTextManager.Self.AddFont(rankAwardText);
		rankAwardText.text = TUITextManager.Self.GetUIText(200159).ToHtmlColor("#FFFF99");
		rankAwardText = Extension.GetComponent<TextMesh>(this, "Info/Word_RankAward");
		TDynamicTextManager.Self.AddFont(rankAwardText);
		rankAwardText.text = TUITextManager.Self.GetUIText(200673).ToHtmlColor("#FFFF99");
		mAwardSMoney = Extension.GetComponent<TextMesh>(this, "Info/Word_Coin_Num");
		TDynamicTextManager.Self.AddFont(mAwardSMoney);
		mAwardGBrand = Extension.GetComponent<TextMesh>(this, "Info/Word_Gold_Num");
		TDynamicTextManager.Self.AddFont(mAwardGBrand);
		mAwardReputation = Extension.GetComponent<TextMesh>(this, "Info/Word_Prestige1_Num");
		TDynamicTextManager.Self.AddFont(mAwardReputation);
		mAwardMoney = Extension.GetComponent<TextMesh>(this, "Info/Word_Coin_Num2");
		TDynamicTextManager.Self.AddFont(mAwardMoney);
		mActiveGBrand = Extension.GetComponent<TextMesh>(this, "Info/Word_Gold_Num2");
		mActiveReputation = Extension.GetComponent<TextMesh>(this, "Info/Word_Prestige1_Num2");
		Extension.GetComponent<UIButton>(this, "PlayerChoose/Frame/PVPBtn").enabled = false;
		// BuildMyPVPInfo must run before anything that writes mNowRankText, mCDEvent or
		// mLeaderPic.
		BuildMyPVPInfo();
		BuildHistoryObj();
		BuildRivalObj();
		// Kept hidden until SetLeaderAnim uses it. Its active flag is what every button handler
		// checks to ignore input while the animation plays.
		mLeaderModel = new GameObject().AddComponent<SangoAvatar>();
		mLeaderModel.transform.parent = base.transform;
		mLeaderModel.transform.localPosition = new Vector3(0f, -350f, -400f);
		mLeaderModel.transform.localScale = new Vector3(2f, 2f, 2f);
		mLeaderModel.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		mLeaderModel.gameObject.SetActive(false);
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	private void BuildMyPVPInfo()
	{
		// The static captions are removed; SetMyPVPInfo instead puts each caption into the value
		// text as "caption:\nvalue".
		TextMesh prestigeTitle = Extension.GetComponent<TextMesh>(this, "Info/Bg/Word_Prestige");
		UnityEngine.Object.Destroy(prestigeTitle.gameObject);
		TextMesh rankTitle = Extension.GetComponent<TextMesh>(this, "Info/Bg/Word_Rank");
		UnityEngine.Object.Destroy(rankTitle.gameObject);
		mMyReputation = Extension.GetComponent<TextMesh>(this, "Info/Word_Prestige2_Num");
		Extension.LocalPostion(mMyReputation.gameObject, new Vector3(219.3038f, -44.30803f, 0f));
		mMyReputation.anchor = TextAnchor.MiddleCenter;
		TDynamicTextManager.Self.AddFont(mMyReputation);
		mMyName = Extension.GetComponent<TextMesh>(this, "Info/Word_PlayerName");
		mMyName.text = GManData.mPlayer.Name;
		TDynamicTextManager.Self.AddFont(mMyName);
		mNowRankText = Extension.GetComponent<TextMesh>(this, "Info/Word_Rank_Num");
		mNowRankText.text = string.Empty;
		mNowRankText.anchor = TextAnchor.MiddleCenter;
		Extension.LocalPostion(mNowRankText.gameObject, new Vector3(219.3038f, -85.85172f, 0f));
		TDynamicTextManager.Self.AddFont(mNowRankText);
		// Clones the rank text to show the active rank. After reparenting, the local scale is
		// reset to one, because setting transform.parent keeps the world scale rather than the
		// local one.
		mNowActiveRankText = GBuild.BuildGameObject(mNowRankText.gameObject).GetComponent<TextMesh>();
		mNowActiveRankText.transform.parent = mNowRankText.transform.parent.transform;
		Extension.LocalScale(mNowActiveRankText.gameObject, Vector3.one);
		Extension.LocalPostion(mNowActiveRankText.gameObject, new Vector3(219.3038f, -128.0869f, 0f));
		mNowActiveRankText.anchor = TextAnchor.MiddleCenter;
		TDynamicTextManager.Self.AddFont(mNowActiveRankText);
		mCDEvent = Extension.AddComponent<UIEventListener>(this, "Info/ChallengeBtn");
		mCDEvent.onClick = CDTimeEvent;
		mChallengeText = Extension.GetComponent<TextMesh>(this, "Info/ChallengeBtn/Word");
		TDynamicTextManager.Self.AddFont(mChallengeText);
		mCanChallengeNum = Extension.GetComponent<TextMesh>(this, "Info/ChallengeBtn/Word_Num");
		// The separate count label stays hidden; SetChallengeNum puts the count into
		// mChallengeText instead.
		mCanChallengeNum.gameObject.SetActive(false);
		mChallengeCDTime = Extension.GetComponent<TextMesh>(this, "Info/ChallengeBtn/Word_Time");
		TDynamicTextManager.Self.AddFont(mChallengeCDTime);
		mBuyChanllegeEvent = Extension.AddComponent<UIEventListener>(this, "Info/ChallengeBtn_2");
		mBuyChanllegeEvent.onClick = BuyChanllegeEvent;
		TextMesh buyChallengeWord = Extension.GetComponent<TextMesh>(this, "Info/ChallengeBtn_2/Word_1");
		buyChallengeWord.text = TUITextManager.Self.GetUIText(200453).ToHtmlColor("#66FFFF");
		TDynamicTextManager.Self.AddFont(buyChallengeWord);
		buyChallengeWord = Extension.GetComponent<TextMesh>(this, "Info/ChallengeBtn_2/Word_2");
		buyChallengeWord.text = TUITextManager.Self.GetUIText(200454);
		Extension.LocalPostion(buyChallengeWord.gameObject, new Vector3(-43.99918f, -9.7659f, 0f));
		TDynamicTextManager.Self.AddFont(buyChallengeWord);
		// Empty holder that SetPlayerPic fills with the leader portrait.
		mLeaderPic = new GameObject("Soldier");
		mLeaderPic.transform.parent = Extension.FindChild(this, "Info");
		Extension.LocalScale(mLeaderPic, Vector3.one);
		Extension.LocalPostion(mLeaderPic, new Vector3(124.8515f, -86.75607f, 0f));
	}

	private IEnumerator SetPlayerPic()
	{
		TSaveItem aLeader;
		int aEItemIndex;
		// PvPTeamIDX picks the team: 1 uses PvPTeam2, 2 uses PvPTeam3, and anything else uses
		// PvPTeam. Slot 0 holds a 1-based index into ItemAy, so PvPTeam[0] = 3 reads ItemAy[2].
		if (GManData.mPlayer.PvPTeamIDX == 1)
		{
			aLeader = GManData.mPlayer.ItemAy[GManData.mPlayer.PvPTeam2[0] - 1];
			aEItemIndex = GManData.mPlayer.PvPTeam2[0] - 1;
		}
		else if (GManData.mPlayer.PvPTeamIDX == 2)
		{
			aLeader = GManData.mPlayer.ItemAy[GManData.mPlayer.PvPTeam3[0] - 1];
			aEItemIndex = GManData.mPlayer.PvPTeam3[0] - 1;
		}
		else
		{
			aLeader = GManData.mPlayer.ItemAy[GManData.mPlayer.PvPTeam[0] - 1];
			aEItemIndex = GManData.mPlayer.PvPTeam[0] - 1;
		}
		if (null != TSoldierPicManager.Self)
		{
			// The last argument is the sum of the three bonus stats. The coroutine ends only after
			// the portrait call finishes.
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mLeaderPic, aLeader.ID, true, true, aLeader.Lv, GManData.GetWeaponID(aEItemIndex), GManData.GetSubWeaponID(aEItemIndex), aLeader.FWP, aLeader.EMK, aLeader.Mark, aLeader.Mark2, aLeader.HpBonus + aLeader.AtkBonus + aLeader.RhpBonus));
		}
	}

	public void SetMyPVPInfo()
	{
		// Each value shows as caption, newline, number, for example a caption then "\n12" for rank
		// 12.
		mNowRankText.text = TUITextManager.Self.GetUIText(200448) + ":\n" + mNowPVPRank;
		mMyReputation.text = TUITextManager.Self.GetUIText(200157) + ":\n" + GManData.mPlayer.Reputation;
		mNowActiveRankText.text = TUITextManager.Self.GetUIText(200449) + ":\n" + mNowActiveRank;
	}

	public void SetAwardInfo()
	{
		// The first four awards use the overall rank mNowPVPRank; the last two use mNowActiveRank.
		mAwardReputation.text = TPVPRankAwardManager.Self.GetReputation(mNowPVPRank).ToString().ToHtmlColor("#FFFF99");
		mAwardSMoney.text = TPVPRankAwardManager.Self.GetSMoney(mNowPVPRank).ToString().ToHtmlColor("#FFFF99");
		mAwardGBrand.text = TPVPRankAwardManager.Self.GetGBrand(mNowPVPRank).ToString().ToHtmlColor("#FFFF99");
		mAwardMoney.text = TPVPRankAwardManager.Self.GetMoney(mNowPVPRank).ToString().ToHtmlColor("#FFFF99");
		mActiveGBrand.text = TPVPRankAwardManager.Self.GetActiveGBrand(mNowActiveRank).ToString().ToHtmlColor("#FFFF99");
		mActiveReputation.text = TPVPRankAwardManager.Self.GetActiveReputation(mNowActiveRank).ToString().ToHtmlColor("#FFFF99");
	}

	public void SetChallengeNum()
	{
		mChallengeText.text = string.Format(TUITextManager.Self.GetUIText(200483), TPVPTime.GetChallengeNum().ToString().ToHtmlColor("#FFFF99"));
		// Switches between the challenge button and the buy button, so the count text and the
		// visible button stay in step.
		ChangeCDBtn();
	}

	/// <summary>
	/// Builds "00:MM:SS" with the hour fixed at 00; minute 5 and second 7 give "00:05:07". Values
	/// up to 9 get a leading zero, larger ones are appended as they are.
	/// </summary>
	public void SetCDTime(byte iMinute, byte iSecond)
	{
		string text = "00:";
		if (iMinute > 9)
		{
			text += iMinute;
		}
		else
		{
			text = text + "0" + iMinute;
		}
		text += ":";
		if (iSecond > 9)
		{
			text += iSecond;
		}
		else
		{
			text = text + "0" + iSecond;
		}
		mChallengeCDTime.text = text.ToHtmlColor("#66FFFF");
	}

	/// <summary>
	/// Splits a count of seconds into zero-padded HH:MM:SS, dropping any fraction. For 3725: 3725 /
	/// 3600 gives hour 1; 3725 % 3600 = 125 and 125 / 60 gives minute 2; 125 % 60 gives second 5.
	/// Result "01:02:05".
	/// </summary>
	public void SetAwardTime(double iAwardTime)
	{
		byte timePart = (byte)(iAwardTime / 3600.0);
		string hourText;
		if (timePart > 9)
		{
			hourText = timePart.ToString();
		}
		else
		{
			hourText = "0" + timePart;
		}
		timePart = (byte)(iAwardTime % 3600.0 / 60.0);
		string minuteText;
		if (timePart > 9)
		{
			minuteText = timePart.ToString();
		}
		else
		{
			minuteText = "0" + timePart;
		}
		timePart = (byte)(iAwardTime % 3600.0 % 60.0);
		string secondText;
		if (timePart > 9)
		{
			secondText = timePart.ToString();
		}
		else
		{
			secondText = "0" + timePart;
		}
		mAwardTime.text = hourText + ":" + minuteText + ":" + secondText;
	}

	public static void AddHistoryDataList(TPVPHistoryData iData)
	{
		if (mHistoryDataList == null)
		{
			mHistoryDataList = new List<TPVPHistoryData>();
		}
		// When the list is full, the oldest entry is dropped and preHistoryListCount moves back by
		// one (never below 1 here), so it still points just past the drawn entries. With 5 entries
		// and a count of 5: remove gives 4, add gives 5 again, and only index 4 is drawn next.
		if (mHistoryDataList.Count >= mMaxCount)
		{
			mHistoryDataList.RemoveAt(0);
			if (preHistoryListCount > 1)
			{
				preHistoryListCount--;
			}
		}
		mHistoryDataList.Add(iData);
		// A non-null mHistoryObjAy shows BuildHistoryObj has run on the live screen, so its rows
		// can be refreshed at once.
		if (TPVPManager.Self != null && TPVPManager.Self.mUI != null && TPVPManager.Self.mUI.mHistoryObjAy != null)
		{
			TPVPManager.Self.mUI.SetHistoryContent();
		}
	}

	private void BuildHistoryObj()
	{
		mHistoryTextAy = new TextMesh[mMaxCount];
		mHistoryObjAy = new GameObject[mMaxCount];
		mHistoryNameAy = new string[mMaxCount];
		mHistoryMItemAy = new MItem[mMaxCount];
		mLookHistoryEventAy = new UIButtonMessage[mMaxCount];
		// Row 0 is the scene's own "History" object and rows 1 onward are clones of it. Its new
		// collider covers the whole row, and the VideoBtn collider is turned off so that it
		// doesn't take the tap.
		mHistoryObjAy[0] = Extension.FindChild(this, "History").gameObject;
		BoxCollider historyCollider = mHistoryObjAy[0].AddComponent<BoxCollider>();
		historyCollider.center = new Vector3(135f, -27f, 0f);
		historyCollider.size = new Vector3(380f, 47f, 1f);
		Extension.GetComponent<BoxCollider>(mHistoryObjAy[0], "VideoBtn").enabled = false;
		for (int i = 1; i < mMaxCount; i++)
		{
			mHistoryObjAy[i] = GBuild.BuildGameObject(mHistoryObjAy[0]);
			mHistoryObjAy[i].transform.parent = base.transform;
			Extension.LocalScale(mHistoryObjAy[i], Vector3.one);
		}
		for (int j = 0; j < mMaxCount; j++)
		{
			mHistoryTextAy[j] = Extension.GetComponent<TextMesh>(mHistoryObjAy[j], "Word_You");
			TDynamicTextManager.Self.AddFont(mHistoryTextAy[j]);
			Extension.LocalPostion(mHistoryTextAy[j].gameObject, new Vector3(5.782543f, -28.32407f, 15.96927f));
			mHistoryTextAy[j].text = string.Empty;
			Extension.GetComponent<TextMesh>(mHistoryObjAy[j], "Word_Name").gameObject.SetActive(false);
			Extension.GetComponent<TextMesh>(mHistoryObjAy[j], "Word_WinLose").gameObject.SetActive(false);
			mHistoryObjAy[j].SetActive(false);
			// The MItem records whether the player attacked (mIsBool) and the row's display
			// position (mIdx). The UIButtonMessage calls LookHistoryEvent by name with the clicked
			// row, so renaming that method breaks these clicks.
			mHistoryMItemAy[j] = mHistoryObjAy[j].AddComponent<MItem>();
			mLookHistoryEventAy[j] = mHistoryObjAy[j].AddComponent<UIButtonMessage>();
			mLookHistoryEventAy[j].trigger = UIButtonMessage.Trigger.OnClick;
			mLookHistoryEventAy[j].target = base.gameObject;
			mLookHistoryEventAy[j].functionName = "LookHistoryEvent";
		}
	}

	public void SetHistoryContent()
	{
		// Formats only entries not yet drawn. Each one is written into the next ring slot, which
		// overwrites the oldest row once all mMaxCount slots hold text.
		for (int i = preHistoryListCount; i < mHistoryDataList.Count; i++)
		{
			DateTime serverTime = GManData.mSeverTime.DotNETDateTime;
			TPVPHistoryData historyData = mHistoryDataList[i];
			double totalSeconds = (serverTime - historyData.HisDateTime.DotNETDateTime).TotalSeconds;
			string text = string.Empty;
			// Age text: under 3600 s shows one fixed text; between 3600 and 86400 s shows whole
			// hours plus a unit text (7200 gives "2"); otherwise it shows whole days (90000 gives
			// "1").
			text = ((!(totalSeconds < 3600.0)) ? ((!(totalSeconds > 3600.0) || !(totalSeconds < 86400.0)) ? ((int)(totalSeconds / 86400.0) + TUITextManager.Self.GetUIText(200164)) : ((int)(totalSeconds / 3600.0) + TUITextManager.Self.GetUIText(200167))) : TUITextManager.Self.GetUIText(200163));
			mHistoryMsgEnd = (mHistoryMsgEnd + 1) % mMaxCount;
			// Example: after five entries, start is 0 and end is 4. A sixth entry moves end to 0,
			// which equals start and holds text, so start moves to 1 and the oldest row drops out.
			if (mHistoryMsgEnd == mHistoryMsgStart && mHistoryTextAy[mHistoryMsgStart].text != string.Empty)
			{
				mHistoryMsgStart = (mHistoryMsgStart + 1) % mMaxCount;
			}
			// IWin and IFailure put the player's caption first and mark the row true; RivalFailure
			// and RivalWin put the rival's name first and mark it false. LookHistoryEvent reads
			// this mark to decide the sides.
			if (mHistoryDataList[i].Result == ePVPResult.IWin)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = TUITextManager.Self.GetUIText(200153) + text + TUITextManager.Self.GetUIText(200154) + " " + mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " " + TUITextManager.Self.GetUIText(200155).ToHtmlColor("#00FFFF");
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = true;
			}
			else if (mHistoryDataList[i].Result == ePVPResult.IFailure)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = TUITextManager.Self.GetUIText(200153) + text + TUITextManager.Self.GetUIText(200154) + " " + mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " " + TUITextManager.Self.GetUIText(200156).ToHtmlColor("#00FFFF");
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = true;
			}
			else if (mHistoryDataList[i].Result == ePVPResult.RivalFailure)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " " + text + TUITextManager.Self.GetUIText(200154) + TUITextManager.Self.GetUIText(200153) + " " + TUITextManager.Self.GetUIText(200155).ToHtmlColor("#00FFFF");
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = false;
			}
			else if (mHistoryDataList[i].Result == ePVPResult.RivalWin)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " " + text + TUITextManager.Self.GetUIText(200154) + TUITextManager.Self.GetUIText(200153) + " " + TUITextManager.Self.GetUIText(200156).ToHtmlColor("#00FFFF");
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = false;
			}
			mHistoryNameAy[mHistoryMsgEnd] = mHistoryDataList[i].RivalName;
		}
		preHistoryListCount = mHistoryDataList.Count;
		// Lays rows out from the oldest (start) down, 47 units apart: j = 2 sits at y = 211. mIdx
		// keeps j, so a click maps back to the same ring slot.
		for (int j = 0; j < mHistoryDataList.Count; j++)
		{
			if (mHistoryTextAy[(mHistoryMsgStart + j) % mMaxCount].text != string.Empty)
			{
				Extension.LocalPostion(mHistoryObjAy[(mHistoryMsgStart + j) % mMaxCount], new Vector3(-18f, 305 - 47 * j, -100f));
				mHistoryObjAy[(mHistoryMsgStart + j) % mMaxCount].SetActive(true);
				mHistoryMItemAy[(mHistoryMsgStart + j) % mMaxCount].mIdx = j;
				continue;
			}
			mHistoryObjAy[(mHistoryMsgStart + j) % mMaxCount].SetActive(false);
		}
	}

	private void LookHistoryEvent(GameObject iObj)
	{
		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}
		// The clicked row's display position, turned back into a ring slot as (start + idx) %
		// mMaxCount, matching the layout loop.
		int idx = iObj.GetComponent<MItem>().mIdx;
		if (mHistoryMItemAy[(mHistoryMsgStart + idx) % mMaxCount].mIsBool)
		{
			GMsgWar.mLeftName = GManData.mPlayer.Name;
			GMsgWar.mRightName = mHistoryNameAy[(mHistoryMsgStart + idx) % mMaxCount];
		}
		else
		{
			GMsgWar.mLeftName = mHistoryNameAy[(mHistoryMsgStart + idx) % mMaxCount];
			GMsgWar.mRightName = GManData.mPlayer.Name;
		}
		GManData.mPVPKind = 4;
		// The last argument counts back from the newest entry. With 5 entries, the top row (idx 0)
		// sends 5 and the bottom row (idx 4) sends 1.
		GMsgPVP.Send_PVP_Msg(4, 0u, false, (byte)(mHistoryDataList.Count - idx));
	}

	private void BuildRivalObj()
	{
		mRivalObjAy = new GameObject[mMaxCount];
		mRivalNameAy = new TextMesh[mMaxCount];
		mRivalRankAy = new TextMesh[mMaxCount];
		mRivalLVAy = new TextMesh[mMaxCount];
		mRivalMItemAy = new MItem[mMaxCount];
		mRivalPicAy = new GameObject[mMaxCount];
		// Row 0 is the scene frame and the clones are parented under PlayerChoose. Each row sits
		// at y = -120 × its index.
		mRivalObjAy[0] = Extension.FindChild(this, "PlayerChoose/Frame").gameObject;
		mRivalObjAy[0].GetComponent<BoxCollider>().size = new Vector3(450f, 120f, 50f);
		mRivalObjAy[0].GetComponent<BoxCollider>().center = new Vector3(-150f, 0f, -50f);
		for (int i = 1; i < mMaxCount; i++)
		{
			mRivalObjAy[i] = GBuild.BuildGameObject(mRivalObjAy[0]);
			mRivalObjAy[i].transform.parent = Extension.FindChild(this, "PlayerChoose");
			Extension.LocalScale(mRivalObjAy[i], Vector3.one);
		}
		for (int j = 0; j < mMaxCount; j++)
		{
			UIEventListener fightListener = Extension.AddComponent<UIEventListener>(mRivalObjAy[j], "PVPBtn");
			fightListener.onClick = GoFightEvent;
			Extension.AddComponent<UIEventListener>(mRivalObjAy[j], "PVPBtn_2").onClick = SimulatePvPEvent;
			// Both buttons store the row index in mID; GoFightEvent and SimulatePvPEvent use it to
			// index mRivalDataAy.
			Extension.AddComponent<MItem>(mRivalObjAy[j], "PVPBtn").mID = j;
			Extension.AddComponent<MItem>(mRivalObjAy[j], "PVPBtn_2").mID = j;
			// Rows start hidden and only SetRivalInfo shows them.
			mRivalObjAy[j].SetActive(false);
			mRivalNameAy[j] = Extension.GetComponent<TextMesh>(mRivalObjAy[j], "Word_Name");
			TDynamicTextManager.Self.AddFont(mRivalNameAy[j]);
			mRivalNameAy[j].text = string.Empty;
			mRivalRankAy[j] = Extension.GetComponent<TextMesh>(mRivalObjAy[j], "Word_Rank");
			TDynamicTextManager.Self.AddFont(mRivalRankAy[j]);
			mRivalRankAy[j].text = string.Empty;
			Extension.LocalPostion(mRivalRankAy[j].gameObject, new Vector3(-73.74074f, -26.27361f, 5.748917f));
			mRivalLVAy[j] = Extension.GetComponent<TextMesh>(mRivalObjAy[j], "Word_Lv");
			TDynamicTextManager.Self.AddFont(mRivalLVAy[j]);
			mRivalLVAy[j].text = string.Empty;
			Extension.LocalPostion(mRivalObjAy[j], new Vector3(0f, -120 * j, 0f));
			mRivalPicAy[j] = new GameObject("Rival");
			mRivalPicAy[j].transform.parent = mRivalObjAy[j].transform;
			Extension.LocalScale(mRivalPicAy[j], Vector3.one);
			Extension.LocalPostion(mRivalPicAy[j], new Vector3(-234f, -8f, 0f));
			TextMesh fightWord = Extension.GetComponent<TextMesh>(mRivalObjAy[j], "PVPBtn/Word");
			TDynamicTextManager.Self.AddFont(fightWord);
			fightWord.text = TUITextManager.Self.GetUIText(200161);
			TextMesh simulateWord = Extension.GetComponent<TextMesh>(mRivalObjAy[j], "PVPBtn_2/Word");
			TDynamicTextManager.Self.AddFont(simulateWord);
			simulateWord.text = TUITextManager.Self.GetUIText(200441);
			TextMesh lvNumText = Extension.GetComponent<TextMesh>(mRivalObjAy[j], "Word_Lv_Num");
			TDynamicTextManager.Self.AddFont(lvNumText);
			lvNumText.gameObject.SetActive(false);
			TextMesh rankNumText = Extension.GetComponent<TextMesh>(mRivalObjAy[j], "Word_Rank_Num");
			TDynamicTextManager.Self.AddFont(rankNumText);
			rankNumText.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Also refreshes the player's own info and the awards. A rival with an empty name leaves its
	/// row hidden. Each shown row waits for its portrait first, so rows appear one at a time.
	/// </summary>
	public IEnumerator SetRivalInfo()
	{
		SetMyPVPInfo();
		SetAwardInfo();
		for (int i = 0; i < mMaxCount; i++)
		{
			mRivalRankAy[i].text = TUITextManager.Self.GetUIText(200158) + mRivalDataAy[i].Rank;
			mRivalLVAy[i].text = TUITextManager.Self.GetUIText(200162) + ":" + mRivalDataAy[i].LV;
			mRivalNameAy[i].text = mRivalDataAy[i].Name;
			if (mRivalNameAy[i].text == string.Empty)
			{
				mRivalObjAy[i].SetActive(false);
				continue;
			}
			yield return MGameSys.DoStartCoroutine(SetRivalPic(i));
			mRivalObjAy[i].SetActive(true);
		}
		// Dragging is enabled only when the last row is visible, which means every rival slot is
		// filled.
		if (mRivalObjAy[mMaxCount - 1].activeSelf)
		{
			Extension.GetComponent<UIDraggablePanel>(this, "PlayerChoose").enabled = true;
		}
		else
		{
			Extension.GetComponent<UIDraggablePanel>(this, "PlayerChoose").enabled = false;
		}
	}

	public IEnumerator SetRivalPic(int i)
	{
		TFMonsterData aMData = mRivalDataAy[i].MData;
		// A monster ID of 0, or no portrait manager, leaves the row's holder empty.
		if (aMData.ID != 0 && null != TSoldierPicManager.Self)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mRivalPicAy[i], aMData.ID, true, true, aMData.LV, aMData.EDataAy[0].ID, aMData.Equip2.ID, aMData.FWP, aMData.EMK, aMData.Mark, aMData.Mark2, aMData.HpBonus + aMData.AtkBonus + aMData.RhpBonus));
		}
	}

	/// <summary>
	/// Clears any rival choice and starts the portrait load without waiting for it, then brings the
	/// count, history and buttons up to date before showing the screen.
	/// </summary>
	public void ToPVP()
	{
		mRivalIndex = -1;
		MGameSys.DoStartCoroutine(BuildPlayerPic());
		SetChallengeNum();
		SetHistoryContent();
		ShowLobbyObj(false);
		ShowPVPUI();
	}

	private IEnumerator BuildPlayerPic()
	{
		yield return MGameSys.DoStartCoroutine(SetPlayerPic());
	}

	public void ShowLobbyObj(bool iShow)
	{
		TMainUIManger.Self.mUI.MoveUpObj(iShow);
		TMainUIManger.Self.mUI.RightTopThreeBtn(iShow);
		TMainUIManger.Self.mUI.SwitchAllBtn(iShow);
		if (MNpcManager.Self != null)
		{
			MNpcManager.Self.Visible(iShow);
		}
	}

	public void ShowPVPUI()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		TMainUIManger.sLobbyState = eLobby.PVP;
		// The same switch as ChangeCDBtn: challenges left show the challenge/cooldown button,
		// otherwise the buy button.
		if (TPVPTime.GetChallengeNum() > 0)
		{
			mCDEvent.gameObject.SetActive(true);
			mBuyChanllegeEvent.gameObject.SetActive(false);
		}
		else
		{
			mCDEvent.gameObject.SetActive(false);
			mBuyChanllegeEvent.gameObject.SetActive(true);
		}
		Show();
		// On return from a fight, the fight flags are cleared and the loading overlay is closed.
		if (GManData.bIsPVPFight)
		{
			GManData.mPVPKind = 0;
			GManData.bIsPVPFight = false;
			MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.Small);
		}
	}

	public void UnShowPVPUI()
	{
		TMainUIManger.Self.mUI.mNowUI = null;
		UnShow();
	}

	private void BackBtnEvent(GameObject iObj)
	{
		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}
		// Sends PvP message 2 with false; SetLeaderAnim sends the same message with true.
		GMsgPVP.Send_PVP_Msg(2, 0u, false, 0);
		TMainUIManger.Self.mUI.mNowUI = null;
		TMainUIManger.sLobbyState = eLobby.None;
		UnShow();
		ShowLobbyObj(true);
		mIsFight = false;
	}

	private void CDTimeEvent(GameObject iObj)
	{
		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}
		// Does nothing once the cooldown is over. A passed null is fine because iObj is never
		// read.
		if (TPVPTime.mCDSecond <= 0f)
		{
			return;
		}
		if (!mAskConsumptionOn)
		{
			CDTimeZero();
			return;
		}
		TInfoBoxData iData = default(TInfoBoxData);
		iData.BoxType = eBoxType.TwoBtn;
		iData.OkText = TUITextManager.Self.GetUIText(100001);
		iData.CancelText = TUITextManager.Self.GetUIText(100002);
		iData.TitleText = string.Empty;
		iData.IsTitle = true;
		iData.IsBlack = true;
		iData.IsTextMiddle = false;
		// The box shows the diamond cost, and OK leads to CDTimeZero.
		iData.ContentText = string.Format(TUITextManager.Self.GetUIText(200176), GManData.GetPVPCDNeedDiamond());
		iData.CancelEvent = null;
		iData.OkEvent = CDTimeZero;
		iData.MiddleText = string.Empty;
		iData.MiddleEvent = null;
		MInfoBox.Self.ShowBox(iData);
	}

	private void CDTimeZero()
	{
		// Store purchase kind 5, paid with the cooldown diamond cost.
		GMsgStore.Send_StoreBuy_Msg(5, Convert.ToDouble(GManData.GetPVPCDNeedDiamond()));
	}

	private void BuyChanllegeEvent(GameObject iObj)
	{
		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}
		// Purchases are refused once BPVPCHNum reaches 40.
		if (GManData.mPlayer.BPVPCHNum >= 40)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200451), string.Empty, null);
			return;
		}
		if (!mAskConsumptionOn)
		{
			BuyChanllengeNum();
			return;
		}
		TInfoBoxData iData = default(TInfoBoxData);
		iData.BoxType = eBoxType.TwoBtn;
		iData.OkText = TUITextManager.Self.GetUIText(100001);
		iData.CancelText = TUITextManager.Self.GetUIText(100002);
		iData.TitleText = string.Empty;
		iData.IsTitle = true;
		iData.IsBlack = true;
		iData.IsTextMiddle = false;
		iData.CancelEvent = null;
		iData.ContentText = string.Format(TUITextManager.Self.GetUIText(200452), GManData.GetBuyPVPChallengeNumDia());
		iData.OkEvent = BuyChanllengeNum;
		iData.MiddleText = string.Empty;
		iData.MiddleEvent = null;
		MInfoBox.Self.ShowBox(iData);
	}

	private void BuyChanllengeNum()
	{
		// Store purchase kind 10, paid with the challenge purchase cost.
		GMsgStore.Send_StoreBuy_Msg(10, Convert.ToDouble(GManData.GetBuyPVPChallengeNumDia()));
	}

	private void GoFightEvent(GameObject iObj)
	{
		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}
		mRivalIndex = iObj.GetComponent<MItem>().mID;
		FightToGame();
	}

	/// <summary>
	/// Public, so it can run again once a rival is chosen. The first check stops the fight when 10
	/// more SMoney would go over 1,000,000. After that, the visible button decides the path: the
	/// challenge button means either fight (cooldown finished) or offer to skip the cooldown; the
	/// buy button means offer more challenges.
	/// </summary>
	public void FightToGame()
	{
		if (mRivalIndex == -1)
		{
			return;
		}
		if (10 + GManData.mPlayer.SMoney > 1000000)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200202) + TUITextManager.Self.GetUIText(200356), string.Empty, null);
		}
		else if (mCDEvent.gameObject.activeSelf)
		{
			if (TPVPTime.mCDSecond <= 0f)
			{
				// mIsFight lets only one challenge message out until a reset clears the flag.
				if (!mIsFight)
				{
					mIsFight = true;
					TPVPTime.mCDTimeIsZero = false;
					GMsgWar.mLeftName = GManData.mPlayer.Name;
					GMsgWar.mRightName = mRivalDataAy[mRivalIndex].Name;
					GManData.mPVPKind = 1;
					GMsgPVP.Send_PVP_Msg(1, mRivalDataAy[mRivalIndex].Rank, true, 0);
					if (DefineCenter.sTalkingGame)
					{
						TalkingDataSDK.onBegin("同服玩家挑战");
					}
				}
			}
			else
			{
				CDTimeEvent(null);
			}
		}
		else
		{
			BuyChanllegeEvent(null);
		}
	}

	private void SimulatePvPEvent(GameObject iObj)
	{
		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}
		int rivalIdx = iObj.GetComponent<MItem>().mID;
		// Rows only carry IDs 0 to mMaxCount - 1, so this test lets every row through.
		if (rivalIdx > mMaxCount)
		{
			return;
		}
		// A MainID of 0 means there is no rival to simulate against.
		if (mRivalDataAy[rivalIdx].MainID == 0)
		{
			return;
		}
		GManData.mPVPKind = 3;
		GMsgWar.mLeftName = GManData.mPlayer.Name;
		GMsgWar.mRightName = mRivalDataAy[rivalIdx].Name;
		GMsgFriend.Send_SimulatePVP_Msg(mRivalDataAy[rivalIdx].MainID);
		if (DefineCenter.sTalkingGame)
		{
			TalkingDataSDK.onBegin("同服玩家挑战");
		}
	}

	public IEnumerator SetLeaderAnim(eSangoAnim iAnim)
	{
		// Picks the leader with the same team rule as SetPlayerPic. It plays the result animation
		// and holds it for 2 s after Die or 1 s otherwise. Hiding the model afterwards lets the
		// buttons work again.
		GMsgPVP.Send_PVP_Msg(2, 0u, true, 0);
		TSaveItem aLeader;
		if (GManData.mPlayer.PvPTeamIDX == 1)
		{
			aLeader = GManData.mPlayer.ItemAy[GManData.mPlayer.PvPTeam2[0] - 1];
		}
		else if (GManData.mPlayer.PvPTeamIDX == 2)
		{
			aLeader = GManData.mPlayer.ItemAy[GManData.mPlayer.PvPTeam3[0] - 1];
		}
		else
		{
			aLeader = GManData.mPlayer.ItemAy[GManData.mPlayer.PvPTeam[0] - 1];
		}
		yield return StartCoroutine(SetLeaderModel(aLeader.ID, GMark.Is(aLeader.Mark, 1), aLeader.EquipAy[0]));
		yield return StartCoroutine(mLeaderModel.PlayAnim(iAnim));
		if (iAnim == eSangoAnim.Die)
		{
			yield return new WaitForSeconds(2f);
		}
		else
		{
			yield return new WaitForSeconds(1f);
		}
		mLeaderModel.gameObject.SetActive(false);
		SetChallengeNum();
		mRivalIndex = -1;
		mIsFight = false;
	}

	private IEnumerator SetLeaderModel(int iNpcID, bool iFlash, ushort iWeaponID)
	{
		// Clear comes first so parts of an earlier model are removed before the new NPC and weapon
		// load. The model ends in the Ready pose.
		mLeaderModel.Clear();
		mLeaderModel.gameObject.SetActive(true);
		yield return StartCoroutine(mLeaderModel.SetNPCID(iNpcID, iFlash));
		yield return StartCoroutine(mLeaderModel.SetWeapon(iWeaponID, true));
		if (iFlash)
		{
			mLeaderModel.SetBossParticleVisible(true);
		}
		yield return StartCoroutine(mLeaderModel.PlayAnim(eSangoAnim.Ready));
	}

	public void SetLeaderVisible(bool iVisible)
	{
		mLeaderModel.gameObject.SetActive(iVisible);
		// Any change of visibility also drops the rival choice.
		mRivalIndex = -1;
	}

	private void ChangeCDBtn()
	{
		if (TPVPTime.GetChallengeNum() > 0)
		{
			mCDEvent.gameObject.SetActive(true);
			mBuyChanllegeEvent.gameObject.SetActive(false);
		}
		else
		{
			mCDEvent.gameObject.SetActive(false);
			mBuyChanllegeEvent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Toggles the confirmation setting used by the diamond buttons and updates its state text to
	/// match.
	/// </summary>
	private void ChangeDiamondConsumptionStatus(GameObject iObj)
	{
		if (mAskConsumptionOn)
		{
			mAskConsumptionOn = false;
			mAskConsumptionText.text = TUITextManager.Self.GetUIText(200739);
		}
		else
		{
			mAskConsumptionOn = true;
			mAskConsumptionText.text = TUITextManager.Self.GetUIText(200738);
		}
	}

	public void SetFightState()
	{
		// Lets code outside this class allow another challenge without playing the leader
		// animation.
		mIsFight = false;
	}
}
