/*
 * Runs a cross-server PVP lobby screen: it shows the player's rank, win streaks and rank rewards,
 * up to five recent battle records, a list of rival rows and the challenge, cooldown and purchase
 * buttons. Init must run first, because it finds every child object by path, sets fixed texts and
 * clones template rows; the Set methods only fill those rows in. Static fields (the history list,
 * the rival array and the rule byte) outlive any one instance; outside code fills them, and
 * AddHistoryDataList pushes new records into a live screen through TCrossServerPVPManager. Button
 * handlers check that the event is open and that the leader model is hidden before they send PVP
 * or store messages. mRivalIndex and mIsFight allow one pending fight at a time; SetLeaderAnim,
 * SetFightState or leaving the screen clears them.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class MCrossServerPVPUI : MBaseUI
{
	/// <summary>
	/// Countdown label that Update rewrites every frame once ShowUI has set mActDateTime.
	/// </summary>
	private UILabel mActFinishTime;

	/// <summary>
	/// The four award meshes start empty and are filled by SetAwardInfo from the rank reward table.
	/// </summary>
	private TextMesh mAwardDiamond;
	private TextMesh mAwardSoulStone_1;
	private TextMesh mAwardSoulStone_2;
	private TextMesh mAwardMoney;

	private TextMesh mMyName;
	private TextMesh mMyRank;
	/// <summary>
	/// Holds all three combo counts on separate lines, which is why Init hides the Num2 and Num3
	/// meshes.
	/// </summary>
	private TextMesh mMyConsecutiveVictory;

	private TextMesh mChallengeText;
	/// <summary>
	/// Written by SetCDTime as HH:mm:ss; SetCDTime checks it for null before use.
	/// </summary>
	public TextMesh mChallengeCDTime;

	/// <summary>
	/// Sets the number of history slots and the length of mRivalDataAy; it is static, so a change
	/// affects every instance.
	/// </summary>
	public static int mMaxRecordCount = 5;

	/// <summary>
	/// Each history array is indexed by ring slot, not by position in mHistoryDataList;
	/// mHistoryMsgStart maps a slot to its display row.
	/// </summary>
	private GameObject[] mHistoryObjAy;
	private TextMesh[] mHistoryTextAy;
	private string[] mHistoryNameAy;
	private MItem[] mHistoryMItemAy;
	private UIButtonMessage[] mLookHistoryEventAy;

	/// <summary>
	/// Keeps at most mMaxRecordCount entries, oldest at index 0, and survives when the screen is
	/// rebuilt.
	/// </summary>
	public static List<TPVPHistoryData> mHistoryDataList;
	/// <summary>
	/// Ring bounds over the history slots; End starts at -1 so the first advance, (-1+1)%5, lands
	/// on slot 0.
	/// </summary>
	private int mHistoryMsgStart;
	private int mHistoryMsgEnd;
	/// <summary>
	/// Count of list entries already written into slots; SetHistoryContent renders only entries
	/// from this index onward.
	/// </summary>
	public static int preHistoryListCount;

	/// <summary>
	/// Set to 5 in Init; SetRivalInfo reads mRivalDataAy with the same index, so it must not exceed
	/// that array's length of mMaxRecordCount.
	/// </summary>
	private int mMaxRivalCount;
	/// <summary>
	/// Allocated only when null, so rival data filled before a rebuild is kept; an entry with an
	/// empty Name hides its row.
	/// </summary>
	public static TRivalData[] mRivalDataAy;

	private GameObject[] mRivalObjAy;
	private TextMesh[] mRivalNameAy;
	private TextMesh[] mRivalRankAy;
	private TextMesh[] mRivalLVAy;
	private TextMesh[] mRivalVectoryAy;
	private TextMesh[] mRivalGuildNameAy;
	private MItem[] mRivalMItemAy;

	private GameObject mLeaderPic;
	/// <summary>
	/// Empty holder objects, one per rival row, that receive each rival portrait from SetRivalPic.
	/// </summary>
	private GameObject[] mRivalPicAy;

	/// <summary>
	/// Only one of these two buttons is active at a time (see ChangeCDBtn); FightToGame reads
	/// mCDEvent's active state as "challenges remain".
	/// </summary>
	public UIEventListener mCDEvent;
	public UIEventListener mBuyChanllegeEvent;

	/// <summary>
	/// Shown only while a leader animation plays; every button handler returns early while it is
	/// active.
	/// </summary>
	private SangoAvatar mLeaderModel;

	/// <summary>
	/// Rule code that GetRuleContent turns into the day's rule text.
	/// </summary>
	public static byte mRule;
	private TextMesh mRuleText;

	/// <summary>
	/// Stays default (year 1) until ShowUI sets it to today's 21:30 server time; Update treats year
	/// 1 as "not set".
	/// </summary>
	private DateTime mActDateTime;

	private UIDraggablePanel mDragPanel;

	/// <summary>
	/// When true, spending diamonds on a cooldown reset or extra challenges first opens a
	/// confirmation box.
	/// </summary>
	public bool mAskConsumptionOn = false;
	private TextMesh mAskConsumptionText;

	/// <summary>
	/// Index of the chosen rival row, or -1 for none; FightToGame does nothing while it is -1.
	/// </summary>
	private int mRivalIndex;

	private TextMesh mWinningsText;

	// 限制频繁战斗
	private bool mIsFight = false;

	/// <summary>
	/// Resets the history ring and preHistoryListCount but keeps the static list, so the next
	/// SetHistoryContent writes every stored entry into fresh slots.
	/// </summary>
	public void Init()
	{
		mIsFight = false;
		mMaxRivalCount = 5;

		if (null == mHistoryDataList)
		{
			mHistoryDataList = new List<TPVPHistoryData> ();
		}
		mHistoryMsgStart = 0;
		// Starting at -1 makes the first record go to slot 0.
		mHistoryMsgEnd = -1;
		preHistoryListCount = 0;

		if (null == mRivalDataAy)
		{
			mRivalDataAy = new TRivalData[mMaxRecordCount];
		}

		//MainUi_Title
		mActFinishTime = this.GetComponent<UILabel> ("MainUi_Title/Word_Time");
		this.GetComponent<UILabel> ("MainUi_Title/Word_End").text = TUITextManager.Self.GetUIText (200563);

		this.GetComponent<UILabel> ("MainUi_Title/Word_Title").text = TUITextManager.Self.GetUIText (200731);

		mDragPanel = this.GetComponent<UIDraggablePanel> ("PlayerChoose");
		// Adds a 650 by 1000 box collider to the screen's root object.
		this.AddComponent<BoxCollider> ().size = new Vector3 (650f, 1000f, 1f);

		//回退按鈕事件
		UIEventListener aBackEvent = this.AddComponent<UIEventListener> ("MainUi_Title/BackBtn");
		aBackEvent.onClick = BackBtnEvent;
		aBackEvent.GetComponent<BoxCollider> ().size = new Vector3 (110f, 70f, 1f);
		aBackEvent.GetComponent<UILabel> ("Word").text = TUITextManager.Self.GetUIText (5);

		//确认消耗钻石按钮
		UIEventListener aChangeDiamond = this.AddComponent<UIEventListener> ("MainUi_Title/OnOffBtn");
		aChangeDiamond.onClick = ChangeDiamondConsumptionStatus;
		TextMesh aAskZhuan = aChangeDiamond.GetComponent<TextMesh> ("Word");
		TDynamicTextManager.Self.AddFont (aAskZhuan);
		aAskZhuan.text = TUITextManager.Self.GetUIText (200741);
		// Prompts start on, and label 200738 is the matching on-state text;
		// ChangeDiamondConsumptionStatus switches between 200738 and 200739.
		mAskConsumptionOn = true;
		mAskConsumptionText = aChangeDiamond.GetComponent<TextMesh> ("Word_2");
		TDynamicTextManager.Self.AddFont (mAskConsumptionText);
		mAskConsumptionText.text = TUITextManager.Self.GetUIText (200738);

		TextMesh aWordRankAward = this.GetComponent<TextMesh> ("Info/Bg/Word_RankAward");
		TDynamicTextManager.Self.AddFont (aWordRankAward);
		aWordRankAward.text = TUITextManager.Self.GetUIText (200159).ToHtmlColor("#FFFF99");

		mRuleText = this.GetComponent<TextMesh> ("Info/Word_Rule");
		TDynamicTextManager.Self.AddFont (mRuleText);
		// The rule header and content share one mesh (see SetTodayRule), so it is re-anchored
		// top-left and the second rule mesh is hidden.
		mRuleText.gameObject.LocalPostion (new Vector3 (66.9079f, 44.74716f, 0f));
		mRuleText.anchor = TextAnchor.UpperLeft;
		this.GetComponent<TextMesh> ("Info/Word_Rule_2").gameObject.SetActive (false);

		mAwardDiamond = this.GetComponent<TextMesh> ("Info/Word_Treasure_Num");
		TDynamicTextManager.Self.AddFont (mAwardDiamond);
		mAwardDiamond.text = string.Empty;

		mAwardSoulStone_1 = this.GetComponent<TextMesh> ("Info/Word_SoulStone1_Num");
		TDynamicTextManager.Self.AddFont (mAwardSoulStone_1);
		mAwardSoulStone_1.text = string.Empty;

		mAwardSoulStone_2 = this.GetComponent<TextMesh> ("Info/Word_SoulStone2_Num");
		TDynamicTextManager.Self.AddFont (mAwardSoulStone_2);
		mAwardSoulStone_2.text = string.Empty;

		mAwardMoney = this.GetComponent<TextMesh> ("Info/Word_Coin_Num");
		TDynamicTextManager.Self.AddFont (mAwardMoney);
		mAwardMoney.text = string.Empty;

		TextMesh aWordMoney = this.GetComponent<TextMesh> ("Info/Word_Money");
		TDynamicTextManager.Self.AddFont (aWordMoney);
		aWordMoney.text = TUITextManager.Self.GetUIText (200752).ToHtmlColor("#FFFF99");
		//获胜次数
		mWinningsText = this.GetComponent<TextMesh> ("Info/Word_Treasure_Num2");
		TDynamicTextManager.Self.AddFont (mWinningsText);
		mWinningsText.text = string.Empty;

		// BuildRivalObj depends on mDragPanel, found above, because cloned rival rows are parented
		// to it.
		BuildMyPVPInfo ();
		BuildHistoryObj ();
		BuildRivalObj ();

		// The leader avatar is created hidden; SetLeaderModel shows it for the post-fight
		// animation.
		mLeaderModel = new GameObject ().AddComponent<SangoAvatar> ();
		mLeaderModel.transform.parent = this.transform;
		mLeaderModel.transform.localPosition = new Vector3 (0f, -350f, -400f);
		mLeaderModel.transform.localScale = new Vector3 (2f, 2f, 2f);
		mLeaderModel.transform.localEulerAngles = new Vector3 (0f, 180f, 0f);
		mLeaderModel.gameObject.SetActive (false);
	}

	public void Free()
	{
		GameObject.Destroy (this.gameObject);
	}

	/// <summary>
	/// Shows the time left until mActDateTime as HH:mm:ss. Example: server time 19:15:30 against
	/// 21:30:00 gives a span of 2:14:30 and the text "02:14:30". Once the end time has passed, the
	/// span is negative and the text stays at 00:00:00. Only the Hours, Minutes and Seconds parts
	/// of the span are used; the date parts of aShowDateTime only carry them into the format.
	/// </summary>
	private void Update()
	{
		if (!this.gameObject.activeSelf)
		{
			return;
		}

		if (1 == mActDateTime.Year)
		{
			return;
		}

		TimeSpan aSpan = mActDateTime.Subtract (GManData.mSeverTime.DotNETDateTime);
		DateTime aShowDateTime;

		if (aSpan.TotalSeconds < 0)
		{
			aShowDateTime = new DateTime (mActDateTime.Year, mActDateTime.Month, mActDateTime.Day, 0, 0, 0);
		}
		else
		{
			aShowDateTime = new DateTime (mActDateTime.Year, mActDateTime.Month, mActDateTime.Day, 
				(int)aSpan.Hours, (int)aSpan.Minutes, (int)aSpan.Seconds);
		}
		mActFinishTime.text = aShowDateTime.ToString ("HH:mm:ss");
	}

	/// <summary>
	/// Finds the player's own info widgets and the challenge and buy buttons, and creates the
	/// holder for the leader portrait. Init calls it before BuildHistoryObj and BuildRivalObj.
	/// </summary>
	private void BuildMyPVPInfo()
	{
		TextMesh aWordRank = this.GetComponent<TextMesh> ("Info/Bg/Word_Rank");
		TDynamicTextManager.Self.AddFont (aWordRank);
		aWordRank.text = TUITextManager.Self.GetUIText (200158).ToHtmlColor("#66FFFF");
		aWordRank.gameObject.LocalPostion (new Vector3 (60.65771f, -72.30608f, 0f));

		mMyName = this.GetComponent<TextMesh> ("Info/Word_PlayerName");
		TDynamicTextManager.Self.AddFont (mMyName);
		mMyName.text = GManData.mPlayer.Name;

		mMyRank = this.GetComponent<TextMesh> ("Info/Word_Rank_Num");
		TDynamicTextManager.Self.AddFont (mMyRank);
		mMyRank.text = string.Empty;
		mMyRank.gameObject.LocalPostion (new Vector3 (178.0931f, -90.07181f, 0f));

		TextMesh aWordConsecutiveVictory = this.GetComponent<TextMesh> ("Info/Word_Win");
		TDynamicTextManager.Self.AddFont (aWordConsecutiveVictory);
		aWordConsecutiveVictory.text = TUITextManager.Self.GetUIText (200740).ToHtmlColor("#66FFFF");
		aWordConsecutiveVictory.gameObject.LocalPostion (new Vector3 (178.1367f, -112.2946f, 0f));

		mMyConsecutiveVictory = this.GetComponent<TextMesh> ("Info/Word_Win_Num1");
		TDynamicTextManager.Self.AddFont (mMyConsecutiveVictory);
		mMyConsecutiveVictory.gameObject.LocalPostion (new Vector3 (178.1367f, -122.4103f, 0f));
		mMyConsecutiveVictory.anchor = TextAnchor.UpperLeft;
		mMyConsecutiveVictory.text = string.Empty;
		this.GetComponent<TextMesh> ("Info/Word_Win_Num2").gameObject.SetActive (false);
		this.GetComponent<TextMesh> ("Info/Word_Win_Num3").gameObject.SetActive (false);

		mCDEvent = this.AddComponent<UIEventListener> ("Info/ChallengeBtn");
		mCDEvent.onClick = CDTimeEvent;
		mChallengeText = this.GetComponent<TextMesh> ("Info/ChallengeBtn/Word");
		TDynamicTextManager.Self.AddFont (mChallengeText);
		// The challenge count is merged into the button's main Word text by SetChallengeNum, so
		// this mesh is hidden.
		this.GetComponent<TextMesh> ("Info/ChallengeBtn/Word_Num").gameObject.SetActive (false);
		mChallengeCDTime = this.GetComponent<TextMesh> ("Info/ChallengeBtn/Word_Time");
		TDynamicTextManager.Self.AddFont (mChallengeCDTime);

		mBuyChanllegeEvent = this.AddComponent<UIEventListener> ("Info/ChallengeBtn_2");
		mBuyChanllegeEvent.onClick = BuyChanllegeEvent;
		TextMesh aBuyChanllegeZhuanWord = this.GetComponent<TextMesh> ("Info/ChallengeBtn_2/Word_1");
		aBuyChanllegeZhuanWord.text = TUITextManager.Self.GetUIText (200453).ToHtmlColor("#66FFFF");
		TDynamicTextManager.Self.AddFont (aBuyChanllegeZhuanWord);
		aBuyChanllegeZhuanWord = this.GetComponent<TextMesh> ("Info/ChallengeBtn_2/Word_2");
		aBuyChanllegeZhuanWord.text = TUITextManager.Self.GetUIText (200454);
		aBuyChanllegeZhuanWord.gameObject.LocalPostion (new Vector3 (-43.99918f, -9.7659f, 0));
		TDynamicTextManager.Self.AddFont (aBuyChanllegeZhuanWord);

		// Empty holder under Info that SetPlayerPic fills with the leader's portrait.
		mLeaderPic = new GameObject ("Soldier");
		mLeaderPic.transform.parent = this.FindChild ("Info");
		mLeaderPic.LocalScale (Vector3.one);
		mLeaderPic.LocalPostion (new Vector3 (117.5539f, -124.2065f, 0f));
	}

	/// <summary>
	/// Chooses the leader of the active PVP team: PvPTeamIDX 1 uses PvPTeam2, 2 uses PvPTeam3, and
	/// any other value uses PvPTeam. Team arrays hold 1-based item positions, so PvPTeam2[0] = 3
	/// reads ItemAy[2]. No portrait is drawn when TSoldierPicManager.Self is null. The last
	/// argument passed is the sum of the three bonus values.
	/// </summary>
	private IEnumerator SetPlayerPic()
	{
		TSaveItem aLeader;
		int aEItemIndex;
		if (GManData.mPlayer.PvPTeamIDX == 1)
		{
			aLeader = GManData.mPlayer.ItemAy [GManData.mPlayer.PvPTeam2 [0] - 1];
			aEItemIndex=GManData.mPlayer.PvPTeam2[0]-1;
		}
		else if (GManData.mPlayer.PvPTeamIDX == 2)
		{
			aLeader = GManData.mPlayer.ItemAy [GManData.mPlayer.PvPTeam3 [0] - 1];
			aEItemIndex=GManData.mPlayer.PvPTeam3[0]-1;
		}
		else
		{
			aLeader = GManData.mPlayer.ItemAy [GManData.mPlayer.PvPTeam [0] - 1];
			aEItemIndex=GManData.mPlayer.PvPTeam[0]-1;
		}

		if (null != TSoldierPicManager.Self)
		{
			yield return MGameSys.DoStartCoroutine (TSoldierPicManager.Self.SetMonterPic (mLeaderPic, aLeader.ID, true, true, 
				aLeader.Lv,GManData.GetWeaponID(aEItemIndex),GManData.GetSubWeaponID(aEItemIndex),
				aLeader.FWP,aLeader.EMK,
				aLeader.Mark,aLeader.Mark2,
				(aLeader.HpBonus+aLeader.AtkBonus+aLeader.RhpBonus)));			
		}
	}

	/// <summary>
	/// A rank of 0 leaves the rank text as it was (empty after Init). The combo line reads three
	/// Combo entries, each followed by its own label.
	/// </summary>
	public void SetMyPVPInfo()
	{
		if (GManData.mPlayer.DSPVP.PVPOrder != 0)
		{
			mMyRank.text = GManData.mPlayer.DSPVP.PVPOrder.ToString ();
		}

		mMyConsecutiveVictory.text = GManData.mPlayer.DSPVP.Combo [0].ToString () + TUITextManager.Self.GetUIText (200745) + "\n" +
			GManData.mPlayer.DSPVP.Combo [1].ToString () + TUITextManager.Self.GetUIText (200746) + "\n" +
			GManData.mPlayer.DSPVP.Combo [2].ToString () + TUITextManager.Self.GetUIText (200747) + "\n";
	}

	/// <summary>
	/// Looks up the reward row for the player's current rank, once per field, and shows money,
	/// diamonds and the two soul stone counts.
	/// </summary>
	public void SetAwardInfo()
	{
		mAwardMoney.text = TPVPRankAwardManager.Self.GetData ((int)GManData.mPlayer.DSPVP.PVPOrder).DSMoney.ToString().ToHtmlColor("#FFFF99");
		mAwardDiamond.text = TPVPRankAwardManager.Self.GetData ((int)GManData.mPlayer.DSPVP.PVPOrder).DSDiamond.ToString().ToHtmlColor("#FFFF99");
		mAwardSoulStone_1.text = TPVPRankAwardManager.Self.GetData ((int)GManData.mPlayer.DSPVP.PVPOrder).DSLCount.ToString().ToHtmlColor("#FFFF99");
		mAwardSoulStone_2.text = TPVPRankAwardManager.Self.GetData ((int)GManData.mPlayer.DSPVP.PVPOrder).DSSCount.ToString().ToHtmlColor("#FFFF99");
	}

	private void SetTodayRule()
	{
		mRuleText.text = (TUITextManager.Self.GetUIText (200711) + GetRuleContent ()).ToHtmlColor("#FFFF99");
	}

	public void SetWinnings(int iWinnings)
	{
		mWinningsText.text = iWinnings.ToString ().ToHtmlColor ("#FFFF99");
	}

	public void SetChallengeNum()
	{
		// Writes the remaining challenge count into the button text, then swaps the challenge and
		// buy buttons to match that count.
		mChallengeText.text = string.Format (TUITextManager.Self.GetUIText (200483), TCrossServerPVPTime.GetChallengeNum().ToString().ToHtmlColor("#FFFF99"));
		ChangeCDBtn ();
	}

	/// <summary>
	/// Shows a cooldown of iSecond seconds by adding them to midnight of the server date. Example:
	/// 3725 gives "01:02:05". The method returns early when the value is 0 and the label already
	/// reads zero, so that case leaves the text unchanged.
	/// </summary>
	public void SetCDTime(int iSecond)
	{
		if (null==mChallengeCDTime)
		{
			return;
		}

		if (0==iSecond && "00:00:00"==mChallengeCDTime.text)
		{
			return;
		}

		DateTime aCDDataTime=new DateTime (GManData.mSeverTime.DotNETDateTime.Year, GManData.mSeverTime.DotNETDateTime.Month, GManData.mSeverTime.DotNETDateTime.Day).AddSeconds (iSecond);

		mChallengeCDTime.text = aCDDataTime.ToString ("HH:mm:ss");
	}

	/// <summary>
	/// Adds a record from outside the screen. When the list is full, the oldest entry is removed
	/// first, so the count never exceeds mMaxRecordCount. preHistoryListCount is lowered with it
	/// (while above 1) so it still points at the first unrendered entry. Example: count 5 and pre
	/// 5; a new record leaves 4 entries and pre 4, then 5 entries, so only index 4 is rendered. The
	/// live screen is refreshed only after Init has built its history objects.
	/// </summary>
	public static void AddHistoryDataList(TPVPHistoryData iData)
	{
		if (null==mHistoryDataList)
		{
			mHistoryDataList = new List<TPVPHistoryData> ();
		}

		if (mHistoryDataList.Count>=mMaxRecordCount)
		{
			mHistoryDataList.RemoveAt (0);
			if (preHistoryListCount>1)
			{
				preHistoryListCount--;
			}
		}
		mHistoryDataList.Add (iData);
		
		if (TCrossServerPVPManager.Self!=null && TCrossServerPVPManager.Self.mUI!=null && null!=TCrossServerPVPManager.Self.mUI.mHistoryObjAy)
		{
			TCrossServerPVPManager.Self.mUI.SetHistoryContent ();
		}
	}

	/// <summary>
	/// Slot 0 is the existing History child and the other slots are clones parented to the root.
	/// Each slot gets an MItem that carries its display row and win flag, and a UIButtonMessage
	/// that calls LookHistoryEvent on this object when clicked.
	/// </summary>
	private void BuildHistoryObj()
	{
		mHistoryTextAy = new TextMesh[mMaxRecordCount];
		mHistoryObjAy = new GameObject[mMaxRecordCount];
		mHistoryNameAy = new string[mMaxRecordCount];
		mHistoryMItemAy = new MItem [mMaxRecordCount];
		mLookHistoryEventAy = new UIButtonMessage[mMaxRecordCount];

		mHistoryObjAy [0] = this.FindChild ("History").gameObject;
		mHistoryObjAy [0].AddComponent<BoxCollider> ().center = new Vector3 (135f, -27f, 0f);
		mHistoryObjAy [0].GetComponent<BoxCollider> ().size = new Vector3 (380f, 47f, 1f);
		mHistoryObjAy [0].GetComponent<BoxCollider> ("VideoBtn").enabled = false;

		for (int i = 1; i < mMaxRecordCount; i++)
		{
			mHistoryObjAy [i] = GBuild.BuildGameObject (mHistoryObjAy [0]);
			mHistoryObjAy [i].transform.parent = this.transform;
			mHistoryObjAy [i].LocalScale (Vector3.one);
		}

		for (int i = 0; i < mMaxRecordCount; i++)
		{
			mHistoryTextAy [i] = mHistoryObjAy [i].GetComponent<TextMesh> ("Word_You");
			TDynamicTextManager.Self.AddFont (mHistoryTextAy [i]);
			mHistoryTextAy [i].gameObject.LocalPostion (new Vector3 (5.782543f, -28.32407f, 15.96927f));
			mHistoryTextAy [i].text = string.Empty;
			// Name and result are folded into the single Word_You text, so these meshes are
			// hidden.
			mHistoryObjAy [i].GetComponent<TextMesh> ("Word_Name").gameObject.SetActive (false);
			mHistoryObjAy [i].GetComponent<TextMesh> ("Word_WinLose").gameObject.SetActive (false);
			mHistoryObjAy [i].SetActive (false);
			mHistoryMItemAy [i] = mHistoryObjAy [i].AddComponent<MItem> ();

			mLookHistoryEventAy [i] = mHistoryObjAy [i].AddComponent<UIButtonMessage>();
			mLookHistoryEventAy [i].trigger = UIButtonMessage.Trigger.OnClick;
			mLookHistoryEventAy [i].target = this.gameObject;
			mLookHistoryEventAy [i].functionName = "LookHistoryEvent";
		}
	}

	/// <summary>
	/// Runs in two passes. The first writes each new list entry into the next ring slot. The second
	/// lays the slots out, oldest first.
	/// </summary>
	public void SetHistoryContent()
	{
		//新添加记录
		for (int i = preHistoryListCount; i < mHistoryDataList.Count; i++)
		{
			DateTime aNowTime = GManData.mSeverTime.DotNETDateTime;
			TPVPHistoryData aData = mHistoryDataList[i];
			double aSeconds = (aNowTime - aData.HisDateTime.DotNETDateTime).TotalSeconds;
			string aTimeText = string.Empty;
			// Age text. Under 3600 s uses text 200163; up to one day shows whole hours, so 7500 s
			// gives 2 with label 200167; otherwise it shows whole days, so 90000 s gives 1 with
			// label 200164.
			if (aSeconds < 3600)
			{
				aTimeText = TUITextManager.Self.GetUIText(200163);
			}
			else if (aSeconds > 3600 && aSeconds < 1 * 24 * 3600)
			{
				aTimeText = ((int)(aSeconds / 3600)).ToString() + TUITextManager.Self.GetUIText(200167);
			}
			else
			{
				aTimeText = ((int)(aSeconds / 86400)).ToString() + TUITextManager.Self.GetUIText(200164);
			}

			// Advances to the next slot. If it meets Start while Start's slot already has text,
			// the ring is full and Start moves on, dropping the oldest row. Example: after five
			// records End=4 and Start=0; a sixth sets End=0, which equals Start, so Start becomes
			// 1.
			mHistoryMsgEnd = (mHistoryMsgEnd+1) % mMaxRecordCount;

			if (mHistoryMsgEnd==mHistoryMsgStart && mHistoryTextAy[mHistoryMsgStart].text!=string.Empty)
			{
				mHistoryMsgStart = (mHistoryMsgStart + 1) % mMaxRecordCount;
			}
			
			// In IWin and IFailure records the player was the challenger and the text puts the
			// player's part first; mIsBool true tells LookHistoryEvent to put the player on the
			// left. In the two Rival cases the rival's name comes first and mIsBool is false. Any
			// other Result keeps the slot's earlier text and flag.
			if (mHistoryDataList[i].Result == ePVPResult.IWin)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = (TUITextManager.Self.GetUIText(200153) + aTimeText + TUITextManager.Self.GetUIText(200154) + " " + mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " "
					+ TUITextManager.Self.GetUIText(200155).ToHtmlColor("#00FFFF"));
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = true;
			}
			else if (mHistoryDataList[i].Result == ePVPResult.IFailure)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = (TUITextManager.Self.GetUIText(200153) + aTimeText + TUITextManager.Self.GetUIText(200154) + " " + mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " "
					+ TUITextManager.Self.GetUIText(200156).ToHtmlColor("#00FFFF"));
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = true;
			}
			else if (mHistoryDataList[i].Result == ePVPResult.RivalFailure)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = (mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " " + aTimeText + TUITextManager.Self.GetUIText(200154) +
					TUITextManager.Self.GetUIText(200153) + " " + TUITextManager.Self.GetUIText(200155).ToHtmlColor("#00FFFF"));
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = false;
			}
			else if (mHistoryDataList[i].Result == ePVPResult.RivalWin)
			{
				mHistoryTextAy[mHistoryMsgEnd].text = (mHistoryDataList[i].RivalName.ToHtmlColor("#99FF00") + " " + aTimeText + TUITextManager.Self.GetUIText(200154) +
					TUITextManager.Self.GetUIText(200153) + " " + TUITextManager.Self.GetUIText(200156).ToHtmlColor("#00FFFF"));
				mHistoryMItemAy[mHistoryMsgEnd].mIsBool = false;
			}

			mHistoryNameAy[mHistoryMsgEnd] = mHistoryDataList[i].RivalName;
		}

		// Marks every current entry as rendered so the next call writes only newer ones.
		preHistoryListCount = mHistoryDataList.Count;

		// Display row i uses slot (Start+i)%5 and sits 47 units below the row before it. mIdx
		// stores i so a click can be traced back to its slot and list position.
		for (int i = 0; i < mHistoryDataList.Count; i++)
		{
			if (mHistoryTextAy[(mHistoryMsgStart + i) % mMaxRecordCount].text != string.Empty)
			{
				mHistoryObjAy[(mHistoryMsgStart + i) % mMaxRecordCount].gameObject.LocalPostion(new Vector3(-18f, 268.9342f - 47 * i, -100f));
				mHistoryObjAy[(mHistoryMsgStart + i) % mMaxRecordCount].SetActive(true);
				mHistoryMItemAy[(mHistoryMsgStart + i) % mMaxRecordCount].mIdx = i;
			}
			else
			{
				mHistoryObjAy[(mHistoryMsgStart + i) % mMaxRecordCount].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Replays a battle from the clicked history row. The row's mIdx gives back its slot through
	/// the same (Start+idx)%5 formula. The index sent counts back from the newest record: with 5
	/// records, row 4 (newest) sends 1 and row 0 sends 5.
	/// </summary>
	private void LookHistoryEvent(GameObject iObj)
	{
		if (!GMsgPVP.mDSPVPIsOpen)
		{
			return;
		}

		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}

		int aIndex = iObj.GetComponent<MItem> ().mIdx;
		if (mHistoryMItemAy [(mHistoryMsgStart + aIndex) % mMaxRecordCount].mIsBool)
		{
			GMsgWar.mLeftName = GManData.mPlayer.Name;
			GMsgWar.mRightName = mHistoryNameAy [(mHistoryMsgStart + aIndex) % mMaxRecordCount];
		}
		else
		{
			GMsgWar.mLeftName = mHistoryNameAy [(mHistoryMsgStart + aIndex) % mMaxRecordCount];
			GMsgWar.mRightName = GManData.mPlayer.Name;
		}

		GManData.mPVPKind = 6;

		GMsgPVP.Send_CrossServerPVP_Msg ((byte)eDSPVPType.RivalFight, 0, false, (byte)(mHistoryDataList.Count - aIndex));
	}

	/// <summary>
	/// Row 0 is the existing PlayerChoose/Frame and the other rows are clones inside the drag
	/// panel, each 160 units below the one before.
	/// </summary>
	private void BuildRivalObj()
	{
		mRivalObjAy = new GameObject[mMaxRivalCount];
		mRivalNameAy = new TextMesh [mMaxRivalCount];
		mRivalRankAy = new TextMesh [mMaxRivalCount];
		mRivalLVAy = new TextMesh [mMaxRivalCount];
		mRivalMItemAy = new MItem[mMaxRivalCount];
		mRivalPicAy = new GameObject[mMaxRivalCount];
		mRivalVectoryAy = new TextMesh[mMaxRivalCount];
		mRivalGuildNameAy = new TextMesh[mMaxRivalCount];

		mRivalObjAy [0] = this.FindChild ("PlayerChoose/Frame").gameObject;
		mRivalObjAy [0].GetComponent<BoxCollider> ().center = new Vector3 (0f, 0f, -50f);
		mRivalObjAy [0].GetComponent<BoxCollider> ("PVPBtn").center = new Vector3 (0f, 0f, -50f);
		for (int i = 1; i < mMaxRivalCount; i++)
		{
			mRivalObjAy [i] = GBuild.BuildGameObject (mRivalObjAy [0]);
			mRivalObjAy [i].transform.parent = mDragPanel.transform;
			mRivalObjAy [i].LocalScale (Vector3.one);
		}

		for (int i = 0; i < mMaxRivalCount; i++)
		{
			UIEventListener aChallengeBtnEvent=mRivalObjAy[i].AddComponent<UIEventListener>("PVPBtn");
			aChallengeBtnEvent.onClick = GoFightEvent;
			// The MItem's mID on each PVP button holds its row index; GoFightEvent reads it back.
			mRivalObjAy[i].AddComponent<MItem>("PVPBtn").mID=i;

			mRivalObjAy [i].SetActive (false);
			mRivalNameAy [i] = mRivalObjAy [i].GetComponent<TextMesh> ("Word_Name");
			TDynamicTextManager.Self.AddFont (mRivalNameAy [i]);
			mRivalNameAy [i].text = string.Empty;
			mRivalRankAy [i] = mRivalObjAy [i].GetComponent<TextMesh> ("Word_Rank");
			TDynamicTextManager.Self.AddFont (mRivalRankAy [i]);
			mRivalRankAy [i].text = string.Empty;
			mRivalLVAy [i] = mRivalObjAy [i].GetComponent<TextMesh> ("Word_Lv");
			TDynamicTextManager.Self.AddFont (mRivalLVAy [i]);
			mRivalLVAy [i].text = string.Empty;
			mRivalGuildNameAy [i] = mRivalObjAy [i].GetComponent<TextMesh> ("Word_Group");
			TDynamicTextManager.Self.AddFont (mRivalGuildNameAy [i]);
			mRivalGuildNameAy [i].text = string.Empty;
			
			mRivalObjAy [i].LocalPostion (new Vector3(0f, -160*i, 0f));

			mRivalPicAy [i] = new GameObject ("Rival");
			mRivalPicAy [i].transform.parent = mRivalObjAy [i].transform;
			mRivalPicAy [i].LocalScale (Vector3.one);
			mRivalPicAy [i].LocalPostion (new Vector3 (-234f, -32f, 0f));

			mRivalVectoryAy[i] = mRivalObjAy [i].GetComponent<TextMesh>("Word_Win");
			TDynamicTextManager.Self.AddFont (mRivalVectoryAy [i]);
			mRivalVectoryAy [i].text = string.Empty;

			TextMesh aWord = mRivalObjAy[i].GetComponent<TextMesh> ("PVPBtn/Word");
			TDynamicTextManager.Self.AddFont (aWord);
			aWord.text = TUITextManager.Self.GetUIText (200161);

			// Level and rank values are appended to the Word_Lv and Word_Rank texts, so the
			// separate number meshes are hidden.
			mRivalObjAy [i].GetComponent<TextMesh> ("Word_Lv_Num").gameObject.SetActive (false);
			mRivalObjAy [i].GetComponent<TextMesh> ("Word_Rank_Num").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Coroutine that refreshes the player's own info and fills each rival row. A row with an empty
	/// Name is hidden; any other row waits for its portrait to load before it is shown. Dragging is
	/// enabled only when the third row (index 2) is visible.
	/// </summary>
	public IEnumerator SetRivalInfo()
	{
		SetMyPVPInfo ();
		SetAwardInfo ();
		SetTodayRule ();
		SetWinnings (GMsgPVP.mWinnings);

		for (int i = 0; i < mMaxRivalCount; i++)
		{
			mRivalRankAy[i].text = TUITextManager.Self.GetUIText (200158) + mRivalDataAy[i].Rank.ToString ();
			mRivalLVAy[i].text = TUITextManager.Self.GetUIText (200162) + ":" + mRivalDataAy[i].LV.ToString ();
			// The server ID is shown in brackets after the rival's name.
			mRivalNameAy[i].text = mRivalDataAy[i].Name + "(Server:" + mRivalDataAy[i].ServerID.ToString () + ")";
			mRivalVectoryAy[i].text = TUITextManager.Self.GetUIText (200740) +
				mRivalDataAy [i].Combo.BigCombo + TUITextManager.Self.GetUIText (200745) + "/" + mRivalDataAy [i].Combo.MiddleCombo + TUITextManager.Self.GetUIText (200746) + "/" +
				mRivalDataAy [i].Combo.SmallCombo + TUITextManager.Self.GetUIText (200747) + "";
			mRivalGuildNameAy [i].text = TUITextManager.Self.GetUIText (200790) + ":" + mRivalDataAy [i].GuildName;

			if (mRivalDataAy[i].Name==string.Empty)
			{
				mRivalObjAy[i].SetActive(false);
			}
			else
			{
				yield return MGameSys.DoStartCoroutine (SetRivalPic (i));
				mRivalObjAy[i].SetActive(true);
			}
		}

		if (mRivalObjAy [2].activeSelf)
		{
			mDragPanel.enabled = true;
		}
		else
		{
			mDragPanel.enabled = false;
		}
	}

	/// <summary>
	/// Draws a rival portrait only when the rival's monster ID is non-zero and the picture manager
	/// exists; the weapon passed is the first equipment entry's ID.
	/// </summary>
	public IEnumerator SetRivalPic(int i)
	{
		TFMonsterData aMData = mRivalDataAy [i].MData;

		if (aMData.ID != 0 && TSoldierPicManager.Self != null)
		{
			yield return MGameSys.DoStartCoroutine (TSoldierPicManager.Self.SetMonterPic (mRivalPicAy [i], aMData.ID, true, true, aMData.LV, aMData.EDataAy [0].ID, 
				aMData.Equip2.ID,aMData.FWP,aMData.EMK,aMData.Mark,aMData.Mark2,(aMData.HpBonus+aMData.AtkBonus+aMData.RhpBonus)));
		}
	}

	/// <summary>
	/// Opens the screen. It clears the rival selection, starts the leader portrait coroutine
	/// without waiting for it, refreshes every info block, hides the lobby widgets and shows the
	/// UI.
	/// </summary>
	public void ToCrossServerPVP()
	{
		mRivalIndex = -1;
		MGameSys.DoStartCoroutine (SetPlayerPic ());

		SetMyPVPInfo ();
		SetChallengeNum ();
		SetHistoryContent ();
		SetTodayRule ();
		SetWinnings (GMsgPVP.mWinnings);

		ShowLobbyObj (false);
		ShowUI ();
	}

	/// <summary>
	/// Passing false hides the main lobby buttons and NPCs when the screen opens; BackBtnEvent
	/// passes true to restore them.
	/// </summary>
	public void ShowLobbyObj(bool iShow)
	{
		TMainUIManger.Self.mUI.MoveUpObj (iShow);
		TMainUIManger.Self.mUI.RightTopThreeBtn (iShow);
		TMainUIManger.Self.mUI.SwitchAllBtn (iShow);

		if (null != MNpcManager.Self)
		{
			MNpcManager.Self.Visible (iShow);
		}
	}

	/// <summary>
	/// Sets the countdown target to today's 21:30 server time and registers this screen as the
	/// current lobby UI. When returning from a PVP fight, it also resets the fight kind and flag
	/// and closes the loading overlay.
	/// </summary>
	public void ShowUI()
	{
		mActDateTime = new DateTime (GManData.mSeverTime.DotNETDateTime.Year, GManData.mSeverTime.DotNETDateTime.Month, GManData.mSeverTime.DotNETDateTime.Day,
		                             21, 30, 0);
		TMainUIManger.Self.mUI.mNowUI = this;
		TMainUIManger.sLobbyState = eLobby.PVP;

		Show ();

		if (GManData.bIsPVPFight)
		{
			GManData.mPVPKind = 0;
			GManData.bIsPVPFight = false;
			MGameSys.Self.LoadingIsOpen (false, eLoadAnimState.Small);
		}
	}

	/// <summary>
	/// Ignored while the leader animation plays. Otherwise it tells the server the screen is
	/// closing, clears the lobby state, hides the screen and clears any pending fight.
	/// </summary>
	private void BackBtnEvent(GameObject iObj)
	{
		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}

		GMsgPVP.Send_CrossServerPVP_Msg ((byte)(eDSPVPType.Close), 0, false, 0);
		TMainUIManger.Self.mUI.mNowUI = null;
		TMainUIManger.sLobbyState = eLobby.None;
		UnShow ();
		ShowLobbyObj (true);

		mIsFight = false;
	}

	/// <summary>
	/// Offers to clear the challenge cooldown for diamonds. It does nothing when the event is
	/// closed, the leader model is visible, or no cooldown remains. With confirmation off it buys
	/// straight away; otherwise OK in the dialog calls CDTimeZero. FightToGame also calls it, with
	/// null.
	/// </summary>
	private void CDTimeEvent(GameObject iObj)
	{
		if (!GMsgPVP.mDSPVPIsOpen)
		{
			return;
		}

		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}

		if (TCrossServerPVPTime.mCDSecond <= 0f)
		{
			return;
		}

		if (!mAskConsumptionOn)
		{
			CDTimeZero ();
			return;
		}

		TInfoBoxData aData;
		aData.BoxType = eBoxType.TwoBtn;
		aData.OkText = TUITextManager.Self.GetUIText (100001);
		aData.CancelText = TUITextManager.Self.GetUIText (100002);
		aData.TitleText = string.Empty;
		aData.IsTitle = true;
		aData.IsBlack = true;
		aData.IsTextMiddle = false;
		aData.ContentText = string.Format(TUITextManager.Self.GetUIText(200176), GManData.GetCrossServerPVPCDDiamond());
		aData.CancelEvent = null;
		aData.OkEvent = CDTimeZero;
		aData.MiddleText = string.Empty;
		aData.MiddleEvent = null;
		MInfoBox.Self.ShowBox (aData);
	}

	/// <summary>
	/// Checks the diamond balance against the price before sending store purchase 12; not enough
	/// diamonds shows a message and sends nothing.
	/// </summary>
	private void CDTimeZero()
	{
		if (GManData.mPlayer.KeepData.Diamond < GManData.GetCrossServerPVPCDDiamond())
		{
			MInfoBox.Self.ShowMessage (TUITextManager.Self.GetUIText (200044), TUITextManager.Self.GetUIText (100009), null);
			return;
		}

		GMsgStore.Send_StoreBuy_Msg (12, GManData.GetCrossServerPVPCDDiamond());
	}
	
	/// <summary>
	/// Offers to buy more challenges under the same open and model checks. Once BCHN reaches 1000
	/// only a message is shown; otherwise it buys directly or after confirmation, as CDTimeEvent
	/// does.
	/// </summary>
	private void BuyChanllegeEvent(GameObject iObj)
	{
		if (!GMsgPVP.mDSPVPIsOpen)
		{
			return;
		}

		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}

		if (GManData.mPlayer.DSPVP.BCHN >= 1000)
		{
			MInfoBox.Self.ShowMessage (TUITextManager.Self.GetUIText (200451), string.Empty, null);
			return;
		}

		if (!mAskConsumptionOn)
		{
			BuyChanllengeNum();
			return;
		}

		TInfoBoxData aData;
		aData.BoxType = eBoxType.TwoBtn;
		aData.OkText = TUITextManager.Self.GetUIText (100001);
		aData.CancelText = TUITextManager.Self.GetUIText (100002);
		aData.TitleText = string.Empty;
		aData.IsTitle = true;
		aData.IsBlack = true;
		aData.IsTextMiddle = false;
		aData.CancelEvent = null;
		aData.ContentText = string.Format(TUITextManager.Self.GetUIText(200742), GManData.GetBuyCrossServerPVPChallengeNumDia ());
		aData.OkEvent = BuyChanllengeNum;
		aData.MiddleText = string.Empty;
		aData.MiddleEvent = null;
		MInfoBox.Self.ShowBox (aData);
	}

	/// <summary>
	/// Same balance check as CDTimeZero, but for store purchase 13 at the challenge-purchase price.
	/// </summary>
	private void BuyChanllengeNum()
	{
		if (GManData.mPlayer.KeepData.Diamond < GManData.GetBuyCrossServerPVPChallengeNumDia ())
		{
			MInfoBox.Self.ShowMessage (TUITextManager.Self.GetUIText (200044), TUITextManager.Self.GetUIText (100009), null);
			return;
		}

		GMsgStore.Send_StoreBuy_Msg (13, GManData.GetBuyCrossServerPVPChallengeNumDia());
	}

	/// <summary>
	/// Records the clicked row from its PVP button's MItem.mID and starts the fight flow.
	/// </summary>
	private void GoFightEvent(GameObject iObj)
	{
		if (!GMsgPVP.mDSPVPIsOpen)
		{
			return;
		}

		if (mLeaderModel.gameObject.activeSelf)
		{
			return;
		}

		mRivalIndex = iObj.GetComponent<MItem> ().mID;
		FightToGame ();
	}

	/// <summary>
	/// Starts a fight against mRivalIndex. With challenges left and no cooldown, it sets mIsFight
	/// to block repeat sends, sets both names and PVP kind 5, and sends the row as a 1-based index
	/// (row 0 sends 1). An active cooldown opens the cooldown prompt instead, and no challenges
	/// left opens the purchase prompt.
	/// </summary>
	public void FightToGame()
	{
		if (mRivalIndex == -1)
			return;

		if (mCDEvent.gameObject.activeSelf)
		{
			if (TCrossServerPVPTime.mCDSecond <= 0f)
			{
				if (mIsFight)
				{
					return;
				}
				mIsFight = true;
				TCrossServerPVPTime.mCDTimeIsZero = false;
				GMsgWar.mLeftName = GManData.mPlayer.Name;
				GMsgWar.mRightName = mRivalDataAy[mRivalIndex].Name;
				GManData.mPVPKind = 5;
				GMsgPVP.Send_CrossServerPVP_Msg ((byte)(eDSPVPType.RivalIndexFight), (byte)(mRivalIndex + 1), true, 0);
				// Reports the start of the challenge to TalkingData only when that flag is on.
				if (DefineCenter.sTalkingGame)
				{
					TalkingDataSDK.onBegin ("跨服玩家挑战");
				}
			}
			else
			{
				CDTimeEvent (null);
			}
		}
		else
		{
			BuyChanllegeEvent (null);
		}
	}

	/// <summary>
	/// Plays the leader's result animation after a fight, choosing the leader by the same team rule
	/// as SetPlayerPic. It then waits 2 s for Die or 1 s otherwise, hides the model, refreshes the
	/// challenge count, and clears the selection and mIsFight, which re-enables the buttons.
	/// </summary>
	public IEnumerator SetLeaderAnim(eSangoAnim iAnim)
	{
		TSaveItem aLeader;
		if (GManData.mPlayer.PvPTeamIDX == 1)
		{
			aLeader = GManData.mPlayer.ItemAy [GManData.mPlayer.PvPTeam2 [0] - 1];
		}
		else if (GManData.mPlayer.PvPTeamIDX == 2)
		{
			aLeader = GManData.mPlayer.ItemAy [GManData.mPlayer.PvPTeam3 [0] - 1];
		}
		else
		{
			aLeader = GManData.mPlayer.ItemAy [GManData.mPlayer.PvPTeam [0] - 1];
		}

		// The flash flag comes from mark bit 1 of the leader, and the weapon from its first
		// equipment slot.
		yield return StartCoroutine (SetLeaderModel ((int)aLeader.ID, GMark.Is(aLeader.Mark,1), aLeader.EquipAy[0]));
		yield return StartCoroutine (mLeaderModel.PlayAnim (iAnim));
		if (iAnim == eSangoAnim.Die)
		{
			yield return new WaitForSeconds (2f);
		}
		else
		{
			yield return new WaitForSeconds (1f);
		}
		mLeaderModel.gameObject.SetActive (false);
		SetChallengeNum();
		mRivalIndex = -1;
		mIsFight = false;
	}

	/// <summary>
	/// Clears the avatar before showing it, then loads the NPC and weapon in order, shows boss
	/// particles when flash is set, and ends on the Ready animation.
	/// </summary>
	private IEnumerator SetLeaderModel(int iNpcID, bool iFlash, ushort iWeaponID)
	{
		mLeaderModel.Clear ();
		mLeaderModel.gameObject.SetActive (true);
		yield return StartCoroutine(mLeaderModel.SetNPCID (iNpcID, iFlash));
		yield return StartCoroutine(mLeaderModel.SetWeapon (iWeaponID, true));
		if (iFlash)
		{
			mLeaderModel.SetBossParticleVisible (true);
		}
		yield return StartCoroutine(mLeaderModel.PlayAnim (eSangoAnim.Ready));
	}

	/// <summary>
	/// Changing visibility also clears the rival selection, so a later FightToGame call does
	/// nothing until a row is picked again.
	/// </summary>
	public void SetLeaderVisible(bool iVisible)
	{
		mLeaderModel.gameObject.SetActive (iVisible);
		mRivalIndex = -1;
	}

	/// <summary>
	/// Maps the rule code to its text. Any value not listed, including 104, returns the same text
	/// as 101.
	/// </summary>
	public static string GetRuleContent()
	{
		switch (mRule)
		{
			case 101:
				return TUITextManager.Self.GetUIText (200712);
			case 102:
				return TUITextManager.Self.GetUIText (200713);
			case 103:
				return TUITextManager.Self.GetUIText (200714);
			case 105:
				return TUITextManager.Self.GetUIText (200716);
			case 106:
				return TUITextManager.Self.GetUIText (200748);
			case 107:
				return TUITextManager.Self.GetUIText (200749);
			case 108:
				return TUITextManager.Self.GetUIText (200750);
			case 109:
				return TUITextManager.Self.GetUIText (200751);
		}
		return TUITextManager.Self.GetUIText (200712);
	}

	/// <summary>
	/// A count above zero shows the challenge button; zero shows the buy button, and FightToGame
	/// takes that state as its challenge check.
	/// </summary>
	private void ChangeCDBtn()
	{
		if (TCrossServerPVPTime.GetChallengeNum () > 0)
		{
			mCDEvent.gameObject.SetActive (true);
			mBuyChanllegeEvent.gameObject.SetActive (false);
		}
		else
		{
			mCDEvent.gameObject.SetActive (false);
			mBuyChanllegeEvent.gameObject.SetActive (true); 
		}
	}

	/// <summary>
	/// Switches the diamond confirmation prompt on or off and updates its label to match.
	/// </summary>
	private void ChangeDiamondConsumptionStatus(GameObject iObj)
	{
		if (mAskConsumptionOn)
		{
			mAskConsumptionOn = false;
			mAskConsumptionText.text = TUITextManager.Self.GetUIText (200739);
		}
		else
		{
			mAskConsumptionOn = true;
			mAskConsumptionText.text = TUITextManager.Self.GetUIText (200738);
		}
	}

	/// <summary>
	/// Clears the pending-fight flag so FightToGame can send another challenge.
	/// </summary>
	public void SetFightState()
	{
		mIsFight = false;
	}
}
