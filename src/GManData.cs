/*
 * Keeps the player's game state in static fields and changes it in place. That state covers
 * soldiers and equipment in mPlayer.ItemAy and mPlayer.EItemAy, the friend, stranger and request
 * lists, collection bitsets, guild data and periodic counters. Reset rebuilds empty containers,
 * then SetNewbieTeachData or SetBeginnerData fills a starter account chosen by mFirstSoldierID, so
 * that field must be set after Reset and before either call. Add, Set and Remove helpers edit one
 * slot, recount used slots and raise mItemDataChanged or mEItemDataChanged. Other methods derive
 * values from the same state: PvP and team power, VIP tier, diamond prices and bundle names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TalkingData;

public static class GManData
{
	// Player
	public static TBaseType mPlayer;
	public static TFMonsterInfoData mHelpFriendSoldier;
	/// <summary>
	/// Number of ItemAy slots whose ID is positive, recomputed by SetNowItemCount after each
	/// soldier change; mMaxItemNum is the capacity from SetMaxItemNum.
	/// </summary>
	public static int mNowItemNum;
	public static int mMaxItemNum;
	/// <summary>
	/// Same pair for equipment slots, both capped at CSystem.sEItemLimit by SetNowEItemCount and
	/// SetMaxEItemNum.
	/// </summary>
	public static int mNowEItemNum;
	public static int mMaxEItemNum;

	// Firend, 好胃是珊除一般好阿~~~,好胃是TMainManager啾阿.PlayerFriend_Msg啾阿ÒАА
	public static List<TFMonsterInfoData> mFriendData;
	/// <summary>
	/// Runs alongside mFriendData: each entry pairs a friend's ManID with an Index. DeleteFriend
	/// zeroes entries instead of removing them, so this list keeps its length. FindFriendIdx
	/// returns Index plus one.
	/// </summary>
	public static List<TFriendIndex> mFriendIndex;
	public static List<TFriendPVPTeamInfoData> mPVPFriendData;
	// 問Ç插兒人
	public static List<TAskFriendBaseData> mFriendAskData;
	/// <summary>
	/// CheckStrangerData drops entries from this list whose ManID also appears in mFriendData.
	/// </summary>
	public static List<TFMonsterInfoData> mStrangerData;

	// 最後排名更新時間
	public static List<TDateTime> mFriendLastUpTime;

	// 目前server時間
	public static TDateTime mSeverTime;

	// 玩家資料是否有被砐
	public static bool mItemDataChanged;
	/// <summary>
	/// Raised by the equipment mutators below; mItemDataChanged plays the same role for soldier
	/// slots.
	/// </summary>
	public static bool mEItemDataChanged;

	/// <summary>
	/// Starting soldier ID. The two setup methods branch on 1, 5, 9 or 10028; for any other value
	/// they give the starter no companions.
	/// </summary>
	public static ushort mFirstSoldierID;

	/// <summary>
	/// Bitsets indexed by a monster's MCN minus one. Reset allocates 305 bytes for each, and
	/// SCollectNum counts the first 305 positions of mHaveSCollectAy.
	/// </summary>
	public static byte[] mSeeSCollectAy;
	public static byte[] mHaveSCollectAy;
	public static bool mIsStoredValue;
	/// <summary>
	/// Raised when AddSeeSCollect or AddHaveSCollect records an entry that was not yet marked.
	/// Reset starts it as true.
	/// </summary>
	public static bool mIsSoldierAyRefresh;
	public static byte mPVPCDTime;
	public static byte mChallengeNum;
	public static uint mPVPAwardTime;
	public static uint mPVPAwardDeadline;
	public static byte mPVPAwardRank;		// PVP排名

	// 玩家的礼物列表
	public static List<TGiftType> mGiftList;
	public static bool mIsGift;
	public static byte mActivityGiftTime;
	public static byte mDBID;
	public static bool bIsPVPFight;
	public static bool bRecieveMsg;
	public static int mPVPKind;
	public static int mPVPActiveRank;
	public static int mPVPAwardHour;
	public static byte mEntertainCodeMax;
	public static byte[] mKingGhostAy;
	public static bool mIsKingGhostAyChanged;
	public static byte mLogitAward;
	public static TGangDataType GuildData;
	/// <summary>
	/// Zeroed by ResetGuildData and reallocated as ten bytes by both setup methods.
	/// </summary>
	public static byte[] mGuildStoreBuyNumber;
	public static TClearMLookData mPassStagePlayerData;
	/// <summary>
	/// Zeroed by Reset4ClockData when it has been allocated.
	/// </summary>
	public static byte[] mLubuFightNumber;

	/// <summary>
	/// Runs once, before the class is first used. Reset sets up the containers, then the fields
	/// Reset leaves alone get their defaults here. A later call to Reset therefore keeps mDBID,
	/// mPVPKind, the PvP ranks and mEntertainCodeMax.
	/// </summary>
	static GManData()
	{
		Reset();
		mDBID = 1;
		bRecieveMsg = false;
		mPVPKind = 0;
		mPVPAwardRank = 0;
		mPVPActiveRank = 0;
		mEntertainCodeMax = 20;
	}
	
	/// <summary>
	/// Replaces the player, friend, gift and collection containers with new empty ones. The item
	/// arrays get their sizes (211 soldiers, 311 equipment) but their elements are not filled; the
	/// setup methods reallocate and fill them. mFirstSoldierID returns to 1 here, so a chosen
	/// starter must be written after Reset.
	/// </summary>
	public static void Reset()
	{
		mIsGift = false;
		
		// 玩家資料
		mPlayer = new TBaseType();
		mPlayer.ItemAy = new TSaveItem[211];
		mPlayer.EItemAy = new TSaveEItem[311];
		mPlayer.GameMark = new byte[8];
		
		// 好有資料
		mFriendData = new List<TFMonsterInfoData>();
		mFriendIndex = new List<TFriendIndex>();
		mFriendAskData = new List<TAskFriendBaseData>();
		mStrangerData = new List<TFMonsterInfoData>();
		
		TAskFriendBaseData lFriend;
		lFriend = new TAskFriendBaseData();
		mStrangerData = new List<TFMonsterInfoData>();
		mPVPFriendData = new List<TFriendPVPTeamInfoData>();
		mFriendLastUpTime = new List<TDateTime>();

		// 玩家收到的礼物。因為ＧＭαＲ的奴此巨喝下灸，所以ＧＭαＲ偈戰此度朞峙具弔“奴峙”。市朕此?ＳＭｓｇｃｏｍｍｏｎ凳̹此ｐｈｐ的弔翰帥錦爛
		mGiftList = new List<TGiftType>();

		// 一開始伏的人
		mFirstSoldierID = 1;
		// 用來記錄圖鑑
		mSeeSCollectAy = new byte[305];
		mHaveSCollectAy = new byte[305];
		
		mSeverTime = new TDateTime();
		mIsSoldierAyRefresh = true;
		mActivityGiftTime = 1;
		mKingGhostAy = new byte[200];
    }
	
	/// <summary>
	/// Searches ItemAy for the first slot whose NumStack equals iSerial and returns that element. A
	/// serial of 0, or no match, yields a new TSaveItem(true), so the caller always receives an
	/// item value.
	/// </summary>
	public static TSaveItem GetItem(uint iSerial)
	{
		if (iSerial == 0) {
			return new TSaveItem(true);
		}
		
		for (int i = 0; i < mPlayer.ItemAy.Length; i++) {
			if (mPlayer.ItemAy[i].NumStack == iSerial) {
				return mPlayer.ItemAy[i];
			}
		}
		return new TSaveItem(true);
	}
	
	/// <summary>
	/// Gets the team.
	/// </summary>
	/// <returns>
	/// The team.
	/// </returns>
	/// <param name='iTeamCnt'>
	/// 隊伍是第偏隊.
	/// </param>
	/// <param name='iIdx'>
	/// 隊伍位置. 0~4
	/// </param>
	public static TSaveItem GetTeam(int iTeamCnt, int iIdx)
	{
		// TeamDataAy[team].DataAy holds 1-based indexes into ItemAy, with 0 for an empty position.
		// Each check returns a blank item instead of indexing past an array. Example: DataAy[2] =
		// 3 selects ItemAy[2]. That slot's NumStack is then looked up again through GetItem(uint),
		// so the result is the first slot carrying that NumStack.
		if (iTeamCnt >= mPlayer.TeamDataAy.Length) {
			return new TSaveItem(true);
		}
		if (iIdx >= mPlayer.TeamDataAy[iTeamCnt].DataAy.Length) {
			return new TSaveItem(true);
		}
		
		// A value of 0 marks an empty position and is rejected before the minus-one step; any
		// other value must land inside ItemAy.
		if (mPlayer.TeamDataAy[iTeamCnt].DataAy[iIdx] == 0 ||
		    mPlayer.TeamDataAy[iTeamCnt].DataAy[iIdx] - 1 >= mPlayer.ItemAy.Length) {
			return new TSaveItem(true);
		}
		
		return GetItem(mPlayer.ItemAy[mPlayer.TeamDataAy[iTeamCnt].DataAy[iIdx]-1].NumStack);
	}
	
	/// <summary>
	/// 資料初始化
	/// </summary>
	public static void SetNewbieTeachData()
	{
		// 預設有方格
		mPlayer.MaxBoxNum = 20;
		// Both box capacities start at 20. Purchased boxes from KeepData are added later by
		// SetMaxItemNum and SetMaxEItemNum.
		mPlayer.MaxEBoxNum = 20;
		
		// 最少會有一組隊伍
		mPlayer.TeamDataAy = new TTeamDataType2[5];
		// Five teams are created. Team 0 lists item slots 1 to 5, which are ItemAy[0] to
		// ItemAy[4]: the starter and its four companions.
		mPlayer.TeamDataAy[0] = new TTeamDataType2();
		
		// 第一個人物
		mPlayer.TeamDataAy[0].DataAy = new ushort[5];
		mPlayer.TeamDataAy[0].DataAy[0] = 1;
		mPlayer.TeamDataAy[0].DataAy[1] = 2;
		mPlayer.TeamDataAy[0].DataAy[2] = 3;
		mPlayer.TeamDataAy[0].DataAy[3] = 4;
		mPlayer.TeamDataAy[0].DataAy[4] = 5;
		
		// 小丑
		mPlayer.TeamDataAy[1] = new TTeamDataType2();
		mPlayer.TeamDataAy[1].DataAy = new ushort[5];
		mPlayer.TeamDataAy[1].DataAy[0] = 6;
		
		mPlayer.TeamDataAy[2] = new TTeamDataType2();
		mPlayer.TeamDataAy[2].DataAy = new ushort[5];
		mPlayer.TeamDataAy[2].DataAy[0] = 1;
		mPlayer.TeamDataAy[3] = new TTeamDataType2();
		mPlayer.TeamDataAy[3].DataAy = new ushort[5];
		mPlayer.TeamDataAy[3].DataAy[0] = 1;
		mPlayer.TeamDataAy[4] = new TTeamDataType2();
		mPlayer.TeamDataAy[4].DataAy = new ushort[5];
		mPlayer.TeamDataAy[4].DataAy[0] = 1;

		// The loop re-creates teams 1 to 4 with position 0 set to 1. After it runs, every team
		// other than team 0 is led by ItemAy[0] alone.
		for (int i = 1; i < 5; i++) {
			mPlayer.TeamDataAy[i].DataAy = new ushort[5];
			mPlayer.TeamDataAy[i].DataAy[0] = 1;
		}

		// 人物基本資料初始化
		mPlayer.ItemAy = new TSaveItem[211];
		mPlayer.EItemAy = new TSaveEItem[311];
		for (int i = 0; i < mPlayer.ItemAy.Length; i++) {
			mPlayer.ItemAy[i] = new TSaveItem(true);
		}
		for (int i = 0; i < mPlayer.EItemAy.Length; i++) {
			mPlayer.EItemAy[i] = new TSaveEItem();
		}
		
		// The three PvP teams and DBattleTeam use the same 1-based slot convention, and each is
		// led by ItemAy[0].
		mPlayer.PvPTeam = new ushort[5];
		mPlayer.PvPTeam[0] = 1;
		mPlayer.PvPTeam2 = new ushort[5];
		mPlayer.PvPTeam2[0] = 1;
		mPlayer.PvPTeam3 = new ushort[5];
		mPlayer.PvPTeam3[0] = 1;

		mPlayer.DBattleTeam = new ushort[10];
		mPlayer.DBattleTeam[0] = 1;

		/// 前3隻人物與武器
		/// 扇  1
		/// 玻璃妮    5
		/// 碧雅特莉  9
		/// 慕勒昂    10028
		mPlayer.ItemAy[0].ID = mFirstSoldierID;
		mPlayer.ItemAy[0].Lv = 1;
		// Each starter branch does the same set of steps. It gives ItemAy[1..4] one companion ID
		// and ItemAy[5] another, and puts an equipment ID in EItemAy[0]. It links ItemAy[1..4] to
		// equipment through 1-based EquipAy[0], and sets flag 0 on five equipment Marks. It also
		// sets one GameMark flag: 4, 3, 2 or 12. Example for starter 1: ItemAy[1].EquipAy[0] = 4
		// refers to EItemAy[3], whose ID 2402 is written after the branches.
		if (mFirstSoldierID == 1) {
			mPlayer.ItemAy[1].ID = 238;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 238;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 238;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 238;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 239;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2215;
			mPlayer.EItemAy[0].Mark = 2;

			mPlayer.ItemAy[1].EquipAy[0] = 4;
			mPlayer.ItemAy[2].EquipAy[0] = 7;
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			mPlayer.ItemAy[4].EquipAy[0] = 9;

			GMark.Is(ref mPlayer.EItemAy[2].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[5].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);

			GMark.Is(ref mPlayer.GameMark, 4, true); // 扇開搭佟
		} else if (mFirstSoldierID == 5) {
			mPlayer.ItemAy[1].ID = 235;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 235;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 235;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 235;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 236;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2416;
			mPlayer.EItemAy[0].Mark = 2;

			mPlayer.ItemAy[1].EquipAy[0] = 8;
			mPlayer.ItemAy[2].EquipAy[0] = 6;
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			mPlayer.ItemAy[4].EquipAy[0] = 9;

			GMark.Is(ref mPlayer.EItemAy[6].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[4].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);

			GMark.Is(ref mPlayer.GameMark, 3, true); // 玻開搭佟
		} else if (mFirstSoldierID == 9) {
			mPlayer.ItemAy[1].ID = 232;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 232;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 232;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 232;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 233;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2419;
			mPlayer.EItemAy[0].Mark = 2;

			mPlayer.ItemAy[1].EquipAy[0] = 3;
			mPlayer.ItemAy[2].EquipAy[0] = 2;
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			mPlayer.ItemAy[4].EquipAy[0] = 9;

			GMark.Is(ref mPlayer.EItemAy[1].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);
			
			GMark.Is(ref mPlayer.GameMark, 2, true); // 碧開搭佟
		} else if (mFirstSoldierID == 10028) {
			mPlayer.ItemAy[1].ID = 244;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 244;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 244;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 244;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 246;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2052;
			mPlayer.EItemAy[0].Mark = 2;

			mPlayer.ItemAy[1].EquipAy[0] = 3;
			mPlayer.ItemAy[2].EquipAy[0] = 2;
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			mPlayer.ItemAy[4].EquipAy[0] = 9;

			GMark.Is(ref mPlayer.EItemAy[1].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);

			GMark.Is(ref mPlayer.GameMark, 12, true); // 慕開搭佟
		}
		
		// EItemAy[1] to EItemAy[8] get the same IDs for every starter; the branches only decide
		// flags, links and EItemAy[0].
		mPlayer.EItemAy[1].ID = 2002;
		mPlayer.EItemAy[2].ID = 2201;
		mPlayer.EItemAy[3].ID = 2402;
		mPlayer.EItemAy[4].ID = 2602;
		mPlayer.EItemAy[5].ID = 2801;
		mPlayer.EItemAy[6].ID = 3001;
		mPlayer.EItemAy[7].ID = 3203;
		mPlayer.EItemAy[8].ID = 3402;

		mPlayer.EXP = 0;
		mPlayer.LV = 1;
		mPlayer.LeadPower = 21;
		mPlayer.Money = 0;
		mPlayer.KeepData.Diamond = 0;
		mPlayer.Energy = 120;
		mPlayer.MaxEnergy = 120;
		mPlayer.NFID = 101;
		mPlayer.NPID = 40001;
		mPlayer.MtarialAy = new byte[5];

		// 算背包空間
		SetMaxItemNum();
		SetNowItemCount();
		SetMaxEItemNum();
		SetNowEItemCount();
		
		mItemDataChanged = false;
		mEItemDataChanged = true;
		mGuildStoreBuyNumber = new byte[10];
	}
	
	/// <summary>
	/// Sets the beginner data.
	/// </summary>
	public static void SetBeginnerData()
	{
		// Builds the same layout as SetNewbieTeachData, with these differences: the starter is at
		// level 3, EMK and FWP flags are set, GameMark flag 1 is set, ItemAy[6] is cleared and
		// Edicts is 1. Flag 1 is set only when it is missing, which reaches the same end state
		// either way.
		if (GMark.Is(mPlayer.GameMark, 1) == false) {
			// 教學引言
			GMark.Is(ref mPlayer.GameMark, 1, true);
		}
		
		TFileWar.sNowWarKind = 0;
		
		// 伏新巨的券彼尼凌弔伏笆欠仇永??這巨饒偈戰此更更ＣＳｙｓｔｅｍ必奴轎炳弔。
		if (mIsStoredValue == false) {
			// The control-switch message with code 4 goes out only while mIsStoredValue is false.
			GMsgCommon.Send_ControlSwitch_Msg(4);
		}
		
		// 預設有方格
		mPlayer.MaxBoxNum = 20;
		mPlayer.MaxEBoxNum = 20;
		
		// 最少會有一組隊伍
		mPlayer.TeamDataAy = new TTeamDataType2[5];
		mPlayer.TeamDataAy[0] = new TTeamDataType2();
		
		// 第一個人物
		mPlayer.TeamDataAy[0].DataAy = new ushort[5];
		mPlayer.TeamDataAy[0].DataAy[0] = 1;
		mPlayer.TeamDataAy[0].DataAy[1] = 2;
		mPlayer.TeamDataAy[0].DataAy[2] = 3;
		mPlayer.TeamDataAy[0].DataAy[3] = 4;
		mPlayer.TeamDataAy[0].DataAy[4] = 5;
		
		// 小丑
		mPlayer.TeamDataAy[1] = new TTeamDataType2();
		mPlayer.TeamDataAy[1].DataAy = new ushort[5];
		mPlayer.TeamDataAy[1].DataAy[0] = 6;
		
		mPlayer.TeamDataAy[2] = new TTeamDataType2();
		mPlayer.TeamDataAy[2].DataAy = new ushort[5];
		mPlayer.TeamDataAy[2].DataAy[0] = 1;
		mPlayer.TeamDataAy[3] = new TTeamDataType2();
		mPlayer.TeamDataAy[3].DataAy = new ushort[5];
		mPlayer.TeamDataAy[3].DataAy[0] = 1;
		mPlayer.TeamDataAy[4] = new TTeamDataType2();
		mPlayer.TeamDataAy[4].DataAy = new ushort[5];
		mPlayer.TeamDataAy[4].DataAy[0] = 1;

		for (int i = 1; i < 5; i++) {
			mPlayer.TeamDataAy[i].DataAy = new ushort[5];
			mPlayer.TeamDataAy[i].DataAy[0] = 1;
		}

		// 人物基本資料初始化
		mPlayer.ItemAy = new TSaveItem[211];
		mPlayer.EItemAy = new TSaveEItem[311];
		for (int i = 0; i < mPlayer.ItemAy.Length; i++) {
			mPlayer.ItemAy[i] = new TSaveItem(true);
		}
		for (int i = 0; i < mPlayer.EItemAy.Length; i++) {
			mPlayer.EItemAy[i] = new TSaveEItem();
		}
		
		mPlayer.PvPTeam = new ushort[5];
		mPlayer.PvPTeam[0] = 1;
		mPlayer.PvPTeam2 = new ushort[5];
		mPlayer.PvPTeam2[0] = 1;
		mPlayer.PvPTeam3 = new ushort[5];
		mPlayer.PvPTeam3[0] = 1;

		mPlayer.DBattleTeam = new ushort[10];
		mPlayer.DBattleTeam[0] = 1;

		/// 前1隻人物與武器
		/// 扇  1
		/// 玻璃妮    5
		/// 碧雅特莉  9
		/// 慕勒昂    10028
		mPlayer.ItemAy[0].ID = mFirstSoldierID;
		// The starter begins at level 3 here, against level 1 in SetNewbieTeachData, which matches
		// mPlayer.LV = 3 below.
		mPlayer.ItemAy[0].Lv = 3;
		if (mFirstSoldierID == 1) {
			// Each branch flags the starter's EMK and FWP. It sets flag 1 on EItemAy[0].Mark
			// instead of assigning Mark = 2, and links the starter to EItemAy[0] through
			// EquipAy[0] = 1. Each companion gets the same position set in both its FWP and EMK.
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 0, true);
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 1, true);
			GMark.Is(ref mPlayer.ItemAy[0].FWP, 1, true);
			mPlayer.ItemAy[1].ID = 238;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 238;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 238;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 238;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 239;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2215;
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 1, true);

		
			mPlayer.ItemAy[0].EquipAy[0] = 1;
			mPlayer.ItemAy[1].EquipAy[0] = 4;
			GMark.Is(ref mPlayer.ItemAy[1].FWP, 2, true);
			GMark.Is(ref mPlayer.ItemAy[1].EMK, 2, true);
			
			mPlayer.ItemAy[2].EquipAy[0] = 7;
			GMark.Is(ref mPlayer.ItemAy[2].FWP, 5, true);
			GMark.Is(ref mPlayer.ItemAy[2].EMK, 5, true);
			
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			GMark.Is(ref mPlayer.ItemAy[3].FWP, 3, true);
			GMark.Is(ref mPlayer.ItemAy[3].EMK, 3, true);
			
			mPlayer.ItemAy[4].EquipAy[0] = 9;
			GMark.Is(ref mPlayer.ItemAy[4].FWP, 7, true);
			GMark.Is(ref mPlayer.ItemAy[4].EMK, 7, true);

			GMark.Is(ref mPlayer.EItemAy[2].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[5].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);
			
			GMark.Is(ref mPlayer.GameMark, 4, true); // 扇開搭佟
		} else if (mFirstSoldierID == 5) {
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 4, true);
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 2, true);
			GMark.Is(ref mPlayer.ItemAy[0].FWP, 2, true);
			mPlayer.ItemAy[1].ID = 235;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 235;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 235;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 235;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 236;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2416;
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 1, true);

			
			mPlayer.ItemAy[0].EquipAy[0] = 1;
			mPlayer.ItemAy[1].EquipAy[0] = 8;
			GMark.Is(ref mPlayer.ItemAy[1].FWP, 6, true);
			GMark.Is(ref mPlayer.ItemAy[1].EMK, 6, true);
			
			mPlayer.ItemAy[2].EquipAy[0] = 6;
			GMark.Is(ref mPlayer.ItemAy[2].FWP, 4, true);
			GMark.Is(ref mPlayer.ItemAy[2].EMK, 4, true);
			
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			GMark.Is(ref mPlayer.ItemAy[3].FWP, 3, true);
			GMark.Is(ref mPlayer.ItemAy[3].EMK, 3, true);
			
			mPlayer.ItemAy[4].EquipAy[0] = 9;
			GMark.Is(ref mPlayer.ItemAy[4].FWP, 7, true);
			GMark.Is(ref mPlayer.ItemAy[4].EMK, 7, true);

			GMark.Is(ref mPlayer.EItemAy[6].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[4].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);
			
			GMark.Is(ref mPlayer.GameMark, 3, true); // 玻開搭佟
		} else if (mFirstSoldierID == 9) {
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 7, true);
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 2, true);
			GMark.Is(ref mPlayer.ItemAy[0].FWP, 2, true);
			mPlayer.ItemAy[1].ID = 232;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 232;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 232;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 232;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 233;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2419;
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 1, true);

			mPlayer.ItemAy[0].EquipAy[0] = 1;
			mPlayer.ItemAy[1].EquipAy[0] = 3;
			GMark.Is(ref mPlayer.ItemAy[1].FWP, 1, true);
			GMark.Is(ref mPlayer.ItemAy[1].EMK, 1, true);
			
			mPlayer.ItemAy[2].EquipAy[0] = 2;
			GMark.Is(ref mPlayer.ItemAy[2].FWP, 0, true);
			GMark.Is(ref mPlayer.ItemAy[2].EMK, 0, true);
			
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			GMark.Is(ref mPlayer.ItemAy[3].FWP, 3, true);
			GMark.Is(ref mPlayer.ItemAy[3].EMK, 3, true);
			
			mPlayer.ItemAy[4].EquipAy[0] = 9;
			GMark.Is(ref mPlayer.ItemAy[4].FWP, 7, true);
			GMark.Is(ref mPlayer.ItemAy[4].EMK, 7, true);

			GMark.Is(ref mPlayer.EItemAy[1].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);
			
			GMark.Is(ref mPlayer.GameMark, 2, true); // 碧開搭佟
		} else if (mFirstSoldierID == 10028) {
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 7, true);
			GMark.Is(ref mPlayer.ItemAy[0].EMK, 2, true);
			GMark.Is(ref mPlayer.ItemAy[0].FWP, 2, true);
			mPlayer.ItemAy[1].ID = 244;
			mPlayer.ItemAy[1].Lv = 1;
			mPlayer.ItemAy[2].ID = 244;
			mPlayer.ItemAy[2].Lv = 1;
			mPlayer.ItemAy[3].ID = 244;
			mPlayer.ItemAy[3].Lv = 1;
			mPlayer.ItemAy[4].ID = 244;
			mPlayer.ItemAy[4].Lv = 1;

			mPlayer.ItemAy[5].ID = 246;
			mPlayer.ItemAy[5].Lv = 1;

			mPlayer.EItemAy[0].ID = 2052;
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 1, true);
			
			mPlayer.ItemAy[0].EquipAy[0] = 1;
			mPlayer.ItemAy[1].EquipAy[0] = 3;
			GMark.Is(ref mPlayer.ItemAy[1].FWP, 1, true);
			GMark.Is(ref mPlayer.ItemAy[1].EMK, 1, true);
			
			mPlayer.ItemAy[2].EquipAy[0] = 2;
			GMark.Is(ref mPlayer.ItemAy[2].FWP, 0, true);
			GMark.Is(ref mPlayer.ItemAy[2].EMK, 0, true);
			
			mPlayer.ItemAy[3].EquipAy[0] = 5;
			GMark.Is(ref mPlayer.ItemAy[3].FWP, 3, true);
			GMark.Is(ref mPlayer.ItemAy[3].EMK, 3, true);
			
			mPlayer.ItemAy[4].EquipAy[0] = 9;
			GMark.Is(ref mPlayer.ItemAy[4].FWP, 7, true);
			GMark.Is(ref mPlayer.ItemAy[4].EMK, 7, true);

			GMark.Is(ref mPlayer.EItemAy[1].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[0].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[3].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[7].Mark, 0, true);
			GMark.Is(ref mPlayer.EItemAy[8].Mark, 0, true);
			
			GMark.Is(ref mPlayer.GameMark, 12, true); // 慕開搭佟
		}
		
		// Slot 6 is written back to ID 0, so SetNowItemCount treats it as empty; that method skips
		// IDs of 0 or below.
		mPlayer.ItemAy[6].ID = 0;
		mPlayer.ItemAy[6].Lv = 0;
		GMark.Is(ref mPlayer.ItemAy[6].EMK, 0, false);
		GMark.Is(ref mPlayer.ItemAy[6].FWP, 0, false);
		
		mPlayer.EItemAy[1].ID = 2002;
		mPlayer.EItemAy[2].ID = 2201;
		mPlayer.EItemAy[3].ID = 2402;
		mPlayer.EItemAy[4].ID = 2602;
		mPlayer.EItemAy[5].ID = 2801;
		mPlayer.EItemAy[6].ID = 3001;
		mPlayer.EItemAy[7].ID = 3203;
		mPlayer.EItemAy[8].ID = 3402;
		
		// For each of the first five soldiers, the loop follows EquipAy[0] (1-based) to an
		// equipment slot and reads that equipment's data through TEquip.Self. It then sets the EMK
		// and FWP flag at position AKind minus one. Every known starter branch links all five
		// soldiers. Example: starter 9 gives ItemAy[2].EquipAy[0] = 2, so EItemAy[1] (ID 2002) is
		// looked up.
		for (int i = 0; i < 5; i++) {
			int jWeapon = mPlayer.ItemAy[i].EquipAy[0]-1;
			TFileEquipDataC jEquipData = TEquip.Self.mData.FindData(mPlayer.EItemAy[jWeapon].ID);
			GMark.Is(ref mPlayer.ItemAy[i].EMK, jEquipData.AKind-1, true);
			GMark.Is(ref mPlayer.ItemAy[i].FWP, jEquipData.AKind-1, true);
		}

		mPlayer.EXP = 0;
		// LeadPower is 23 and LV is 3 here, against 21 and 1 in SetNewbieTeachData; FShip is also
		// zeroed.
		mPlayer.LeadPower = 23;
		mPlayer.LV = 3;
		mPlayer.FShip = 0;
		mPlayer.Money = 0;
		mPlayer.KeepData.Diamond = 0;
		mPlayer.Energy = 120;
		mPlayer.MaxEnergy = 120;
		mPlayer.NFID = 101;
		mPlayer.NPID = 40001;
		mPlayer.MtarialAy = new byte[5];

		mPlayer.Edicts = 1;

		// 算背包空間
		SetMaxItemNum();
		SetNowItemCount();
		SetMaxEItemNum();
		SetNowEItemCount();
		
		mEItemDataChanged = true;
		mGuildStoreBuyNumber = new byte[10];
	}
	
	/// <summary>
	/// 設偏玩家有幾個ＳＯＵＬ笆柕頹檁.
	/// </summary>
	public static void SetNowItemCount()
	{
		// Counts soldier slots whose ID is positive. Holes left by RemoveItem (ID 0) are skipped,
		// so the count does not depend on array length. Example: IDs {1, 0, 238, 0} give 2.
		mNowItemNum = 0;
		for (int i = mPlayer.ItemAy.Length, j = 0; j < i; j++) {
			if (mPlayer.ItemAy[j].ID <= 0) {
				continue;
			}
			mNowItemNum++;
		}
	}
	
	/// <summary>
	/// 設偏玩家有幾個武器笆柕頹檁.
	/// </summary>
	public static void SetNowEItemCount()
	{
		mNowEItemNum = 0;
		for (int i = mPlayer.EItemAy.Length, j = 0; j < i; j++) {
			if (mPlayer.EItemAy[j].ID <= 0) {
				continue;
			}
			mNowEItemNum++;
		}
		// Caps the count at CSystem.sEItemLimit. With a limit of 300 and 305 filled slots,
		// mNowEItemNum reports 300.
		if (CSystem.sEItemLimit < mNowEItemNum) {
			mNowEItemNum = CSystem.sEItemLimit;
		}
	}
	
	public static void SetMaxEItemNum()
	{
		// Capacity is base boxes plus purchased boxes, capped at the limit. Example: MaxEBoxNum 20
		// and BuyEBoxNum 15 give 35, unless CSystem.sEItemLimit is lower.
		mMaxEItemNum = mPlayer.MaxEBoxNum + mPlayer.KeepData.BuyEBoxNum;
		if (CSystem.sEItemLimit < mMaxEItemNum) {
			mMaxEItemNum = CSystem.sEItemLimit;
		}
	}
	
	public static void SetMaxItemNum()
	{
		// Same rule for soldier slots, using BuyBoxNum and CSystem.sItemLimit.
		mMaxItemNum = mPlayer.MaxBoxNum + mPlayer.KeepData.BuyBoxNum;
		if (CSystem.sItemLimit < mMaxItemNum) {
			mMaxItemNum = CSystem.sItemLimit;
		}
	}
	
	public static void SetExp(int iAddExp)
	{
		// 已是最高等級
		if (mPlayer.LV >= TPlayerStateAddData.Self.mData.Items(TPlayerStateAddData.Self.mData.Count-1).LV) {
			// Once LV reaches the LV of the last table row, gained experience is not stored.
			return;
		}
		
		// 最大ＬＶ
		int jMaxLv = TPlayerStateAddData.Self.mData.Count;
		// 從目前的等級開始算
		int jLV = TPlayerStateAddData.Self.mData.SerchListIndex(mPlayer.LV);
		
		// 結果
		int jExpData = 0;
		// Walks the level table from the row of the current level. Each row's EXP is what that
		// level needs. While the running total reaches it, the need is subtracted and SetLv raises
		// the level by one. At the first row the total does not reach, the remainder is stored as
		// EXP. Example: EXP 50, gain 100, rows needing 120 then 200: 150 reaches 120, which leaves
		// 30 and one level-up; 30 < 200, so EXP becomes 30.
		int jUpExp = (int)mPlayer.EXP+iAddExp;
		for (int i = jLV; i < jMaxLv; i++) {
			jExpData = (int)TPlayerStateAddData.Self.mData.Items(i).EXP;
			if (jExpData > jUpExp) {
				mPlayer.EXP = (uint)jUpExp;
				if (TMainUIManger.Self != null) {
					// The main UI is redrawn when the remainder is stored; SetLv redraws on each
					// level gained.
					TMainUIManger.Self.mUI.PlayerDataInit();
				}
				break;
			}
			
			jUpExp -= jExpData;
			
			SetLv(mPlayer.LV + 1);
		}
	}
	
	/// <summary>
	/// 升到缎的等級
	/// </summary>
	private static void SetLv(int iLV)
	{
		//====== 發FreeMyCardSDK分喉昌辦切呂呵岷計 - Player ID Sumbit 数碰下在的昔栽. ==========
		if(iLV == 3 && DefineCenter.sDefineKind ==  eDefineKind.Puzzle_Android_TWGooglePlay)
		{
			// At level 3, on one build kind, this calls a Java method on the current Unity
			// activity through AndroidJavaClass. The using blocks dispose both Java proxies
			// afterwards.
			using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using ( var activity = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					activity.Call("FreeMyCardSubmit","YOUR_FREEMYCARD_APP_ID","YOUR_FREEMYCARD_APP_KEY");
				}
			}
		}
		
		// 錄logData
		if (DefineCenter.sTalkingGame) {
			// mPlayer.LV still holds the level before this step when it is reported here.
			TalkingDataSDK.setLevel(mPlayer.LV);
		}
		
		// Lpg代表一個體力使用的點數．							 
		TFilePlayerStatusAddC jPSD = TPlayerStateAddData.Self.GetData(iLV);
		// Adds the gains from the new level's table row: lead power, energy, friend slots and both
		// box capacities, each cast to the width of its field. LV is written last, so SetExp's
		// next step computes LV + 1 from the new value.
		mPlayer.LeadPower += (ushort)jPSD.LPG;
		mPlayer.Energy += (byte)jPSD.POG;
		mPlayer.MaxFNum += (byte)jPSD.FRG;
		mPlayer.MaxBoxNum += jPSD.SLG;
		mPlayer.MaxEBoxNum += jPSD.EQG;
		mPlayer.LV = (ushort)iLV;
		
		// 算身上格子可以放多少東西
		SetMaxItemNum();
		SetNowItemCount();
		SetMaxEItemNum();
		SetNowEItemCount();
		
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}
	
	/// <summary>
	/// 直接設純錢.
	/// </summary>
	public static void SetMoney(int iAddMoney)
	{
		// Adds iAddMoney to the current Money rather than replacing it, as AddMoney does.
		mPlayer.Money += iAddMoney;
		
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}
	
	public static void AddEItem(TSaveEItem iItem)
	{
		// Fills the first slot whose ID is 0. The array grows by one only when no slot is free, so
		// freed slots are reused first. Both paths recount and raise mEItemDataChanged.
		for (int i = 0; i < mPlayer.EItemAy.Length; i++) {
			if (mPlayer.EItemAy[i].ID != 0) {
				continue;
			}
			
			mPlayer.EItemAy[i] = iItem;
			
			// 設偏裝備格變動咦.
			SetNowEItemCount();
			mEItemDataChanged = true;
			
			return;
		}
		
		Array.Resize(ref mPlayer.EItemAy, mPlayer.EItemAy.Length+1);
		mPlayer.EItemAy[mPlayer.EItemAy.Length-1] = iItem;
		
		// 設偏裝備格變動咦.
		SetNowEItemCount();
		mEItemDataChanged = true;
	}
	public static void RemoveEItem(int iIdx)
	{
		// Only the ID is zeroed. The slot keeps its other fields and its position, so 1-based
		// EquipAy references to later slots still point at the same equipment.
		mPlayer.EItemAy[iIdx].ID = 0;
		
		// 設偏裝備格變動咦.
		SetNowEItemCount();
		mEItemDataChanged = true;
	}
	public static void SetEItem(int iIdx, TSaveEItem iItem)
	{
		// Indexes outside the array are ignored, and no slot is created for them.
		if (iIdx < 0) {
			return;
		}
		if (iIdx > mPlayer.EItemAy.Length - 1) {
			return;
		}
		
		mPlayer.EItemAy[iIdx] = iItem;
		
		// 設偏裝備格變動咦.
		SetNowEItemCount();
		mEItemDataChanged = true;
	}
	
	/// <summary>
	/// 配統配Ｓｏｕｌ分笆柕
	/// </summary>
	public static void AddItem(TSaveItem iItem)
	{
		// 塊送Ｎｅｗ凌銬戚艙潰符Ｌｉｓｔ．祥化更更饋誹更糞諉十赾日鹴藌．
		for (int jDx = 0; jDx < mPlayer.ItemAy.Length; jDx++) {
			// Same reuse-first pattern as AddEItem. The reuse path also records the soldier in
			// both collection bitsets.
			if (mPlayer.ItemAy[jDx].ID != 0) {
				continue;
			}
			
			mPlayer.ItemAy[jDx] = iItem;
			
			// 設偏Ｓｏｕｌ格變動咦.
			SetNowItemCount();
			mItemDataChanged = true;
			
			// 作Ｓｏｕｌ願鑑.
			AddSeeSCollect(iItem.ID);
			AddHaveSCollect(iItem.ID);
			
			return;
		}
		
		Array.Resize(ref mPlayer.ItemAy, mPlayer.ItemAy.Length+1);
		mPlayer.ItemAy[mPlayer.ItemAy.Length-1] = iItem;
		
		// 設偏Ｓｏｕｌ格變動咦.
		SetNowItemCount();
		mItemDataChanged = true;
	}
	public static void RemoveItem(int iIdx)
	{
		// Zeroing the ID leaves EquipAy untouched, so the loop can still read it. For each nonzero
		// 1-based reference, flag 0 is cleared on that equipment's Mark; 0 means no equipment.
		mPlayer.ItemAy[iIdx].ID = 0;
		
		// 設偏Ｓｏｕｌ格變動咦.
		SetNowItemCount();
		mItemDataChanged = true;
		
		// 脫忽煌上的笆柕
		for (int jDx = 0; jDx < mPlayer.ItemAy[iIdx].EquipAy.Length; jDx++) {
			if (mPlayer.ItemAy[iIdx].EquipAy[jDx] == 0) {
				continue;
			}
			
			GMark.Is(ref mPlayer.EItemAy[mPlayer.ItemAy[iIdx].EquipAy[jDx]-1].Mark, 0, false);
		}
	}
	public static void SetItem(int iIdx, TSaveItem iItem)
	{
		// Same bounds rule as SetEItem. The collection bitsets are updated before the recount.
		if (iIdx < 0) {
			return;
		}
		if (iIdx > mPlayer.ItemAy.Length - 1) {
			return;
		}
		
		mPlayer.ItemAy[iIdx] = iItem;
		
		// 作Ｓｏｕｌ願鑑.
		AddSeeSCollect(iItem.ID);
		AddHaveSCollect(iItem.ID);

		// 設偏Ｓｏｕｌ格變動咦.
		SetNowItemCount();
		mItemDataChanged = true;
	}
	
	/// <summary>
	/// 作加好胃.
	/// </summary>
	public static void AddFriend(TFMonsterInfoData iData, byte iIndex)
	{
		TFriendIndex jFriendIndex;
		// Updates or inserts by ManID. An existing friend's data is replaced and matching index
		// records get iIndex. A new friend is appended to both lists and NowFNum grows by one.
		// TFriendIndex is a struct filled field by field, so each list entry is written back
		// whole.
		for (int i = 0; i < mFriendData.Count; ++i) {
			TFMonsterInfoData jFriendData = mFriendData[i];
			
			if (jFriendData.Friend.ManID == iData.Friend.ManID) {
				mFriendData[i] = iData;
				
				// 作怨仇隙應旁笆永黹ㄥ娜Ì
				for (int j = 0; j < mFriendIndex.Count; j++) {
					if (mFriendIndex[j].ManID == iData.Friend.ManID) {
						jFriendIndex.ManID = iData.Friend.ManID;
						jFriendIndex.Index = iIndex;
						mFriendIndex[j] = jFriendIndex;
					}
				}
				return;
			}
		}
		mFriendData.Add(iData);
		mPlayer.NowFNum++;
		
		// 新加的藉旁笆歉煌此
		jFriendIndex.ManID = iData.Friend.ManID;
		jFriendIndex.Index = iIndex;
		mFriendIndex.Add(jFriendIndex);
	}
	
	public static void AddPVPFriend(TFriendPVPTeamInfoData iData)
	{
		// Updates or inserts by ManID, without the index list or NowFNum that AddFriend maintains.
		for (int i = mPVPFriendData.Count, j = 0; j < i; ++j) {
			TFriendPVPTeamInfoData jFriendData = mPVPFriendData[j];
			
			// 卞闕穸惆立
			if (jFriendData.Friend.ManID == iData.Friend.ManID) {
				mPVPFriendData[j] = iData;
				return;
			}
		}
		mPVPFriendData.Add(iData);
	}
	
	/// <summary>
	/// 珊此好胃.
	/// </summary>
	public static void DeleteFriend(TFMonsterInfoData iData)
	{
		// Finds the friend by ManID, then removes iData through List.Remove, which takes the first
		// element equal to it under Equals. It decrements NowFNum and zeroes matching index
		// records. A ManID with no match is only logged.
		for (int i = 0; i < mFriendData.Count; ++i) {
			TFMonsterInfoData jFriendData = mFriendData[i];
			
			// 卞闕穸惆立
			if (jFriendData.Friend.ManID == iData.Friend.ManID) {
				mFriendData.Remove(iData);
				mPlayer.NowFNum--;
				
				// 作怨仇隙應旁笆永黹ㄥ娜絹偈
				TFriendIndex jFriendIndex;
				for (int j = 0; j < mFriendIndex.Count; j++) {
					if (mFriendIndex[j].ManID == iData.Friend.ManID) {
						jFriendIndex.ManID = 0;
						jFriendIndex.Index = 0;
						mFriendIndex[j] = jFriendIndex;
					}
				}
				return;
			}
		}
		Debug.Log("無此好有資料可珊:MANID:" + iData.Friend.ManID);
	}
	
	public static void AddAskFriend(TAskFriendBaseData iData)
	{
		// Updates or inserts by ManID. The main UI shows the list size after either path.
		for (int i = mFriendAskData.Count, j = 0; j < i; ++j) {
			// 從綴送昔問Ç的人
			if (mFriendAskData[j].ManID == iData.ManID) {
				mFriendAskData[j] = iData;
				
				// 讓號了標示更。因為按下笛根會問Ç。
				if (TMainUIManger.Self != null) {
					TMainUIManger.Self.mUI.SetFriendNum(mFriendAskData.Count);
				}
				return;
			}
		}
		mFriendAskData.Add(iData);

		// 讓號了標示更。因為按下笛根會問Ç。
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.SetFriendNum(mFriendAskData.Count);
		}
	}
	
	/// <summary>
	/// 珊此更剩畯.
	/// </summary>
	public static void DeleteAskFriend(TAskFriendBaseData iData)
	{
		// Removes through List.Remove once a ManID matches. The UI count is refreshed whether or
		// not a match was found.
		for (int i = mFriendAskData.Count, j = 0; j < i; j++) {
			
			// 卞闕穸惆立
			if (mFriendAskData[j].ManID == iData.ManID) {
				mFriendAskData.Remove(iData);
				
				// 讓號了標示更。因為按下笛根會問Ç。
				if (TMainUIManger.Self != null) {
					TMainUIManger.Self.mUI.SetFriendNum(mFriendAskData.Count);
				}
				return;
			}
		}
		
		// 讓號了標示更。因為按下笛根會問Ç。
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.SetFriendNum(mFriendAskData.Count);
		}	
		
		Debug.Log("無此好有資料可珊:MANID:" + iData.ManID);
	}
	
	public static void DeleteAllAskFriend()
	{
		// The count is captured before the loop, so RemoveAt(0) runs once per original element and
		// leaves the list empty.
		for (int i = mFriendAskData.Count, j = 0; j < i; j++) {
			mFriendAskData.RemoveAt(0);
		}
		
		// 讓號了標示更。因為按下笛根會問Ç。
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.SetFriendNum(mFriendAskData.Count);
		}
	}

	
	/// <summary>
	/// 更正笆柕.
	/// </summary>
	public static void ChangeTeamContent(TTeamDataType2 iData, int iIndex)
	{
		/// new 一組新的出來。不然他會把背包之類的資料編成同一組，則會重複,
		iData = new TTeamDataType2(iData.DataAy);
		mPlayer.TeamDataAy[iIndex] = iData;
	}
	
	public static void ChangeTeam(int iIndex)
	{
		// Sets the fight team, then reads its leader: position 0, a 1-based index into ItemAy. The
		// leader's ID goes to GIDMgr.SaveLastLeader before any open team-build or war-confirm
		// screen is reset. Example: DataAy[0] = 3 saves ItemAy[2].ID.
		mPlayer.FightTeamIDX = (byte)iIndex;
		
		// 排序沛斗渺鮑裡郎永
		int jSoldierSerial = mPlayer.ItemAy[mPlayer.TeamDataAy[mPlayer.FightTeamIDX].DataAy[0]-1].ID;
		GIDMgr.SaveLastLeader(jSoldierSerial);
		
		// 排序ＵＩ
		if (TTeamBuildManager.Self != null) {
			TTeamBuildManager.Self.mUI.ResetData();
		}
		if (TWarConfirmManager.Self != null) {
			TWarConfirmManager.Self.mUI.ResetData();
		}
	}
	
	/// <summary>
	/// 作笆苀德豃.
	/// </summary>
	public static void AddDimond(int aCount)
	{
		// The amount is cast to uint before adding, as in AddBonusDimond. Under C#'s default
		// unchecked arithmetic a negative amount wraps to a subtraction: 100 + (uint)-10 gives 90.
		mPlayer.KeepData.Diamond += (uint)aCount;
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}
	
	/// <summary>
	/// 作笆苀德豃ㄩ都悢鯇歉煌此.
	/// </summary>
	public static void AddBonusDimond(int aCount)
	{
		mPlayer.KeepData.Diamond += (uint)aCount;
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}
	
	/// <summary>
	/// 作加錢.
	/// </summary>
	public static void AddMoney(int aCount)
	{
		mPlayer.Money+= aCount;
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}
	
	/// <summary>
	/// 作加錢.
	/// </summary>
	public static void AddSilver(int aCount)
	{
		// Besides the player data, the main UI's other counters are redrawn for silver.
		mPlayer.SMoney+= aCount;
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.PlayerDataInit();
			TMainUIManger.Self.mUI.SetOtherNum(true);
		}
	}
	
	/// <summary>
	/// 作加笛. Reputation.
	/// </summary>
	public static void AddReputation(int aCount)
	{
		mPlayer.Reputation += (uint)aCount;
	}

	/// <summary>
	/// 作加最對齒. Add MaxEnergy
	/// </summary>
	public static void AddMaxEnergy(int aCount)
	{
		// The cast to byte happens before the cap; the result is then held at
		// CSystem.sEnergyLimit.
		mPlayer.MaxEnergy += (byte)aCount;
		
		if (mPlayer.MaxEnergy > CSystem.sEnergyLimit) {
			mPlayer.MaxEnergy = CSystem.sEnergyLimit;
		}
	}
	
	/// <summary>
	/// 作加錢.
	/// </summary>
	public static void AddEdicts(int aCount)
	{
		mPlayer.Edicts += (ushort)aCount;
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.SetOtherNum(true);
		}
	}
	
	public static void AddGBrand(int aCount)
	{
		int jplus = 0;
		
		// Every ten brands convert into one edict, and the remainder stays. Example: GBrand 8 plus
		// 5 is 13, giving one edict through AddEdicts and leaving GBrand at 3.
		mPlayer.GBrand += (byte)aCount;
		if (mPlayer.GBrand >= 10) {
			jplus = mPlayer.GBrand/10;
			mPlayer.GBrand = (byte)(mPlayer.GBrand%10);
			
			AddEdicts(jplus);
		}
	}
	
	public static void AddLeadPower(int aCount)
	{
		mPlayer.LeadPower += (ushort)aCount;
	}
	
	/// <summary>
	/// 作加旁笆苀上挔涌.
	/// </summary>
	public static void AddMaxFNum(int aCount)
	{
		mPlayer.MaxFNum += (byte)aCount;
	}
	
	/// <summary>
	/// 作加好莒拎誡.
	/// </summary>
	public static void AddFShip(int aCount)
	{
		mPlayer.FShip += (uint)aCount;
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.SetOtherNum(true);
		}
	}
	
	public static void AddGuildActive(int aCount)
	{
		GuildData.Contribution += aCount;
	}
	
	public static void AddMKey(int aCount)
	{
		mPlayer.MKey += (ushort)aCount;
	}
	
	public static void AddBadge(int aCount)
	{
		mPlayer.Badge += (ushort)aCount;
	}
	
	
	/// <summary>
	/// 搓熬人ＩＤ找笆永頹檁.
	/// </summary>
	public static int FindFriendIdx(uint iManID)
	{
		// Returns the stored Index plus one, so 0 means not found. Example: a friend stored with
		// Index 0 yields 1.
		for (int i = 0; i < mFriendIndex.Count; i++) {
			if (mFriendIndex[i].ManID == iManID) {
				return mFriendIndex[i].Index+1;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// 等苳Leader的Item娌L
	/// </summary>
	public static ushort GetLeaderID()
	{
		// The leader is position 0 of the current fight team, a 1-based index into ItemAy.
		ushort[] jTeamData = mPlayer.TeamDataAy[mPlayer.FightTeamIDX].DataAy;
		return mPlayer.ItemAy[jTeamData[0]-1].ID;
	}
	
	/// <summary>
	/// 等苳Leader的Weapon娌L
	/// </summary>
	public static ushort GetLeaderWeaponID()
	{
		// 等苳Leader的Item娌L
		ushort[] jTeamData = mPlayer.TeamDataAy[mPlayer.FightTeamIDX].DataAy;
		
		// 開椰數第付習崑
		ushort jWeaponIdx = mPlayer.ItemAy[jTeamData[0]-1].EquipAy[0];
		// EquipAy[0] is 1-based into EItemAy, and 0 means nothing is equipped; that case returns
		// ID 0.
		if (jWeaponIdx == 0) {
			return 0;
		}
		
		// 等苳武器的資料
		TSaveEItem jEItem = mPlayer.EItemAy[jWeaponIdx-1];
		return jEItem.ID;
	}
	
	/// <summary>
	/// 開椰數付習崑
	/// </summary>
	public static ushort GetWeaponID(int iItemIdx)
	{
		// 開椰數第付習崑
		ushort jWeaponIdx = mPlayer.ItemAy[iItemIdx].EquipAy[0];
		if (jWeaponIdx == 0) {
			return 0;
		}
		
		// 等苳武器的資料
		TSaveEItem jEItem = mPlayer.EItemAy[jWeaponIdx-1];
		return jEItem.ID;
	}

	/// <summary>
	/// 開椰數付習崑 付陬浴
	/// </summary>
	public static ushort GetSubWeaponID(int iItemIdx)
	{
		// 開椰數第付習崑
		ushort jWeaponIdx = mPlayer.ItemAy[iItemIdx].Equip2;
		// Equip2 follows the same 1-based convention as EquipAy[0].
		if (jWeaponIdx == 0) {
			return 0;
		}
		
		// 等苳武器的資料
		TSaveEItem jEItem = mPlayer.EItemAy[jWeaponIdx-1];
		return jEItem.ID;
	}
	
	/// <summary>
	/// 開椰數付習
	/// </summary>
	public static TSaveEItem GetItem(int iItemIdx)
	{
		// iItemIdx is 1-based; 0 returns a blank TSaveEItem instead of reading a slot.
		if (iItemIdx == 0) {
			return new TSaveEItem();
		}
		// 等苳武器的資料
		TSaveEItem jEItem = mPlayer.EItemAy[iItemIdx-1];
		return jEItem;
	}
	
	/// <summary>
	/// 開椰數付習
	/// </summary>
	public static TSaveEItem GetWeapon(TSaveItem iItem)
	{
		// 開椰數第付習崑
		ushort jWeaponIdx = iItem.EquipAy[0];
		if (jWeaponIdx == 0) {
			return new TSaveEItem();
		}
		
		// 等苳武器的資料
		TSaveEItem jEItem = mPlayer.EItemAy[jWeaponIdx-1];
		return jEItem;
	}
	/// <summary>
	/// 開椰數付習 付陬浴
	/// </summary>
	public static TSaveEItem GetSubWeapon(TSaveItem iItem)
	{
		// 開椰數第付習崑
		ushort jWeaponIdx = iItem.Equip2;
		if (jWeaponIdx == 0) {
			return new TSaveEItem();
		}
		
		// 等苳武器的資料
		TSaveEItem jEItem = mPlayer.EItemAy[jWeaponIdx-1];
		return jEItem;
	}
	
	/// <summary>
	/// 保歉煌此孚東
	/// </summary>
	public static void AddMtarial(byte[] iMtarialAy)
	{
		// Element i of the input is added to material i. Positions past MtarialAy's length are
		// dropped by the per-index check.
		int iLen = iMtarialAy.Length;
		for (int i = 0; i < iLen; i++) {
			AddMtarial((byte)i, iMtarialAy[i]);
		}
	}
	
	/// <summary>
	/// 保歉煌此孚東
	/// </summary>
	public static void AddMtarial(byte iMtarialIdx, int iCount)
	{
		// Index out of range is ignored. Otherwise the sum saturates at 255: 250 plus 10 stores
		// 255.
		if (mPlayer.MtarialAy.Length <= iMtarialIdx) {
			return;
		}
		// 不超過255
		if (mPlayer.MtarialAy[iMtarialIdx] + iCount > 255) {
			mPlayer.MtarialAy[iMtarialIdx] = (byte)255;
		} else {
			mPlayer.MtarialAy[iMtarialIdx] += (byte)iCount;
		}
	}
	
	public static void DelMtarial(byte[] iMtarialAy)
	{
		// Works over the shorter of the two arrays and floors each count at zero: 3 minus 5 stores
		// 0.
		int iLen = Mathf.Min(iMtarialAy.Length, mPlayer.MtarialAy.Length);
		for (int i = 0; i < iLen; i++) {
			if (mPlayer.MtarialAy[i] < iMtarialAy[i]) {
				mPlayer.MtarialAy[i] = 0;
			} else {
				mPlayer.MtarialAy[i] -= iMtarialAy[i];
			}
		}
	}
	
	/// <summary>
	/// Saturating add on UGEAy at 255, the same rule as AddMtarial.
	/// </summary>
	public static void AddEngeryItem(byte iMtarialIdx, int iCount)
	{

		// 不超過255
		if (mPlayer.UGEAy[iMtarialIdx] + iCount > 255) {
			mPlayer.UGEAy[iMtarialIdx] = (byte)255;
		} else {
			mPlayer.UGEAy[iMtarialIdx] += (byte)iCount;
		}
	}	

	/// <summary>
	/// 作加對齒.
	/// </summary>
	public static void AddEnergy(int aCount)
	{
		// The amount is cast to ushort before adding, then the main UI is redrawn.
		mPlayer.Energy += (ushort)aCount;
		
		// 讓主畫面先更新
		if (TMainUIManger.Self != null) {
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}	
	
	/// <summary>
	/// 苳VIP
	/// </summary>
	public static void SetVIP()
	{
		// Tier comes from lifetime AddDia against fixed thresholds. Example: 750 falls in 500 up
		// to 1000, giving VIP 2; 500000 or more gives 10.
		uint vAccDiamond = mPlayer.KeepData.AddDia;
		if (vAccDiamond < 60) {
			mPlayer.KeepData.VIP = 0;
		}
		else if (vAccDiamond >= 60 && vAccDiamond < 500) {
			mPlayer.KeepData.VIP = 1;
		}
		else if (vAccDiamond >= 500 && vAccDiamond < 1000) {
			mPlayer.KeepData.VIP = 2;
		}
		else if (vAccDiamond >= 1000 && vAccDiamond < 2000) {
			mPlayer.KeepData.VIP = 3;
		}
		else if (vAccDiamond >= 2000 && vAccDiamond < 5000) {
			mPlayer.KeepData.VIP = 4;
		}
		else if (vAccDiamond >= 5000 && vAccDiamond < 10000) {
			mPlayer.KeepData.VIP = 5;
		}
		else if (vAccDiamond >= 10000 && vAccDiamond < 20000) {
			mPlayer.KeepData.VIP = 6;
		}
		else if (vAccDiamond >= 20000 && vAccDiamond < 50000) {
			mPlayer.KeepData.VIP = 7;
		}
		else if (vAccDiamond >= 50000 && vAccDiamond < 100000) {
			mPlayer.KeepData.VIP = 8;
		}
		else if (vAccDiamond >= 100000 && vAccDiamond < 500000) {
			mPlayer.KeepData.VIP = 9;
		}
		else if (vAccDiamond >= 500000) {
			mPlayer.KeepData.VIP = 10;
		}
		
		// TalkingData : 苳VIP
		if (DefineCenter.sTalkingGame) {
			// The event name is "VIP" followed by the tier number, for example "VIP3".
			TalkingDataSDK.onEvent("VIP"+mPlayer.KeepData.VIP, string.Empty);
		}
	}
	
	/// <summary>
	/// 作存檔前檢查陪人資料，將不在好有列表的清除掉
	/// </summary>
	public static void CheckStrangerData()
	{
		/// 低樓
		for (int i = 0; i < mFriendData.Count; i++) {
			// For each friend, the first stranger with the same ManID is removed; the break stops
			// after one removal per friend.
			for (int j = 0; j < mStrangerData.Count; j++) {
				if (mStrangerData[j].Friend.ManID == mFriendData[i].Friend.ManID) {
					mStrangerData.RemoveAt(j);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// get the active strength lv by mark
	/// </summary>
	public static int GetStrengthLv(byte iMark)
	{
		// Counts how many of the eight positions GMark.Is reports as set. A result of 8 means all
		// are set, which the PvP helpers test for.
		int jLv = 0;
		for (int i = 0; i < 8; ++i) {
			if ( GMark.Is(iMark, i) ) {
				jLv++;
			}
		}
		return jLv;
	}
	
	/// <summary>
	/// Integer arithmetic: attack is doubled, heal times ten is divided by three with truncation,
	/// and HP counts once. Example: atk 100, heal 7, hp 500 gives 200 + 23 + 500 = 723.
	/// </summary>
	public static int GetFightPower(int iAtk, int iHeal, int iHP)
	{
		// New Formula 20130222
		return (int)(iAtk*10/5 + iHeal*10/3 + iHP*10/10);
	}
	public static int GetPvpHP(TFMonsterData iData)
	{
		TFileMonsterDataC jMonsterData = TFileMonster.Self.mMonster.FindData(iData.ID);
		// Base HP comes from Puzzle.CalcStats with the monster's HP fields, level, marks and HP
		// bonus. Then a star multiplier is applied, and finally the equipment in EDataAy[1].
		int jHP = Puzzle.CalcStats((int)jMonsterData.HP, (int)jMonsterData.MHP, (int)jMonsterData.HPM, (int)iData.LV, (int)jMonsterData.MLV, iData.Mark, iData.HpBonus, 0);
		float jStarAddHP = 1f;
		// The star multiplier is used only when the table exists, STAR is within its length, the
		// ID is nonzero and GRP is not Enemy, Destroyer or Destiny. It is read at STAR minus one.
		if (PuzzleConst.mStarAddHp != null && jMonsterData.STAR <= PuzzleConst.mStarAddHp.Length && iData.ID != 0 && jMonsterData.GRP != (byte)ePuzzleNpcKind.Enemy && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destroyer && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destiny) {
			jStarAddHP = PuzzleConst.mStarAddHp[jMonsterData.STAR-1];
		}
		if (jStarAddHP < 1f) {
			jStarAddHP = 1f;
		}
		// Multipliers below 1 are raised to 1, and the product is rounded half up. Example: 1003 ×
		// 1.1 = 1103.3, plus 0.5, floors to 1103.
		jHP = Mathf.FloorToInt(jHP * jStarAddHP + 0.5f);
		if (iData.EDataAy[1].ID != 0) {
			TFileEquipDataC jEquipData = TEquip.Self.mData.FindData(iData.EDataAy[1].ID);
			float jEqAddValue = 1f;
			ePuzzleNpcKind jKind = (ePuzzleNpcKind)jMonsterData.SKD;
			// The equipment multiplier is chosen by the monster's SKD kind at index kind minus
			// one. The second table replaces it when EMK has all eight positions set and Mark
			// position 1 is set.
			if (PuzzleConst.mPvPEqAddAttr != null && (byte)jKind <= PuzzleConst.mPvPEqAddAttr.Length && iData.ID != 0 && jMonsterData.GRP != (byte)ePuzzleNpcKind.Enemy && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destroyer && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destiny) {
				jEqAddValue = PuzzleConst.mPvPEqAddAttr[(byte)jKind - 1].MHP;
				if (GetStrengthLv(iData.EMK) == 8 && GMark.Is(iData.Mark, 1)) {
					jEqAddValue = PuzzleConst.mPvPEqAddAttr_2[(byte)jKind - 1].MHP;
				}
			}
			if (jEqAddValue < 1f) {
				jEqAddValue = 1f;
			}
			int[] jEqAttr = TEquip.Self.GetEquipAttr((TPushFightEquip)iData.EDataAy[1]);
			// GetEquipAttr's element 2 is the HP attribute here; it is scaled and rounded half up
			// before adding. Example: 40 × 1.5 adds 60.
			jHP += Mathf.FloorToInt(jEqAttr[2] * jEqAddValue + 0.5f);
		}
		
		return jHP;
	}
	public static int GetPvpHeal(TFMonsterData iData)
	{
		TFileMonsterDataC jMonsterData = TFileMonster.Self.mMonster.FindData(iData.ID);
		// Same pattern as GetPvpHP for heal, using EDataAy[2] and attribute element 3, without the
		// star step.
		int jHeal = Puzzle.CalcStats((int)jMonsterData.REB, (int)jMonsterData.MRE, (int)jMonsterData.REM, (int)iData.LV, (int)jMonsterData.MLV, iData.Mark, iData.RhpBonus, 2);
		if (iData.EDataAy[2].ID != 0) {
			float jEqAddValue = 1f;
			TFileEquipDataC jEquipData = TEquip.Self.mData.FindData(iData.EDataAy[2].ID);
			ePuzzleNpcKind jKind = (ePuzzleNpcKind)jMonsterData.SKD;
			if (PuzzleConst.mPvPEqAddAttr != null && (byte)jKind <= PuzzleConst.mPvPEqAddAttr.Length && iData.ID != 0 && jMonsterData.GRP != (byte)ePuzzleNpcKind.Enemy && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destroyer && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destiny) {
				jEqAddValue = PuzzleConst.mPvPEqAddAttr[(byte)jKind - 1].Heal;
				if (GetStrengthLv(iData.EMK) == 8 && GMark.Is(iData.Mark, 1)) {
					jEqAddValue = PuzzleConst.mPvPEqAddAttr_2[(byte)jKind - 1].Heal;
				}
			}
			if (jEqAddValue < 1f) {
				jEqAddValue = 1f;
			}
			int[] jEqAttr = TEquip.Self.GetEquipAttr((TPushFightEquip)iData.EDataAy[2]);
			jHeal += Mathf.FloorToInt(jEqAttr[3] * jEqAddValue + 0.5f);
		}
		
		return jHeal;
	}
	public static int GetPvpATK(TFMonsterData iData)
	{
		TFMonsterData jData = iData;
		// PvP attack is the soldier's own attack plus the weapon's scaled contribution.
		return GetPvpATKForSoldier(jData) + GetPvpATKForWeapon(jData);
	}
	public static int GetPvpATKForSoldier(TFMonsterData iData)
	{
		TFileMonsterDataC jMonsterData = TFileMonster.Self.mMonster.FindData(iData.ID);
		int jATK = Puzzle.CalcStats((int)jMonsterData.ATB, (int)jMonsterData.MAT, (int)jMonsterData.ATM, (int)iData.LV, (int)jMonsterData.MLV, iData.Mark, iData.AtkBonus, 1);
		return jATK;
	}
	public static int GetPvpATKForWeapon(TFMonsterData iData)
	{
		int jATK = 0;
		TFileMonsterDataC jMonsterData = TFileMonster.Self.mMonster.FindData(iData.ID);
		if (iData.EDataAy[0].ID != 0) {
			// Starts at 0, but the clamp below lifts it to at least 1, so it matches the other
			// helpers whenever no table value applies.
			float jEqAddValue = 0f;
			TFileEquipDataC jEquipData = TEquip.Self.mData.FindData(iData.EDataAy[0].ID);
			ePuzzleNpcKind jKind = (ePuzzleNpcKind)jMonsterData.SKD;
			if (PuzzleConst.mPvPEqAddAttr != null && (byte)jKind <= PuzzleConst.mPvPEqAddAttr.Length && iData.ID != 0 && jMonsterData.GRP != (byte)ePuzzleNpcKind.Enemy && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destroyer && jMonsterData.GRP != (byte)ePuzzleNpcKind.Destiny) {
				jEqAddValue = PuzzleConst.mPvPEqAddAttr[(byte)jKind - 1].Atk;
				if (GetStrengthLv(iData.EMK) == 8 && GMark.Is(iData.Mark, 1)) {
					jEqAddValue = PuzzleConst.mPvPEqAddAttr_2[(byte)jKind - 1].Atk;
				}
			}
			if (jEqAddValue < 1f) {
				jEqAddValue = 1f;
			}
			int[] jEqAttr = TEquip.Self.GetEquipAttr((TPushFightEquip)iData.EDataAy[0]);
			jATK += Mathf.FloorToInt(jEqAttr[1] * jEqAddValue + 0.5f);
		}

		return jATK;
	}
	public static int GetPvpFMT(TFMonsterData iData)
	{
		int jFMT = 0;
		TFileMonsterDataC jMonsterData = TFileMonster.Self.mMonster.FindData(iData.ID);
		
		// Only skill kinds above KShieldRestore score. STAR 1 to 5 gives 5000, 6 gives 7000, 7
		// gives 10000, and anything else 0.
		if (jMonsterData.FMT > (byte)TPushSkillKind.KShieldRestore)
		{
			if (jMonsterData.STAR >= 1 && jMonsterData.STAR <= 5)
			{
				jFMT = 5000;
			}
			else if (jMonsterData.STAR == 6)
			{
				jFMT = 7000;
			}
			else if (jMonsterData.STAR == 7)
			{
				jFMT = 10000;
			}
		}
		return jFMT;
	}
	
	public static int GetPVPFightPower(TFMonsterData iData)
	{
		int jHP = GetPvpHP(iData);
		int jHeal = GetPvpHeal(iData);
		int jATK = GetPvpATK(iData);
		int jFMT = GetPvpFMT(iData);
		
		// Weights attack by 10 and heal by 8. Example: HP 1200, ATK 300, Heal 50, FMT 5000 gives
		// 1200 + 3000 + 400 + 5000 = 9600.
		return jHP + jATK * 10 + jHeal * 8 + jFMT;
	}
	
	public static int GetPVPTeamFightPower(TFMonsterData[] iDataAy)
	{
		int jPower = 0;
		for (int i = 0; i < iDataAy.Length; ++i) {
			// Positions with ID 0 are empty and add nothing.
			if (iDataAy[i].ID == 0) {
				continue;
			}
			jPower += GetPVPFightPower(iDataAy[i]);
		}
		
		return jPower;
	}
	
	public static int GetTeamFightPower(TFMonsterData[] iDataAy)
	{
		int HP = 0;
		int Heal = 0;
		int ATK = 0;
		for (int i = 0; i < iDataAy.Length; ++i) {
			if (iDataAy[i].ID == 0) {
				continue;
			}
			
			// Unlike the PvP helpers, each equipment adds its flat AValue with no multipliers. The
			// totals are combined once through GetFightPower.
			TFileMonsterDataC mData = TFileMonster.Self.mMonster.FindData(iDataAy[i].ID);
			// 怠趕
			HP += Puzzle.CalcStats((int)mData.HP, (int)mData.MHP, (int)mData.HPM, (int)iDataAy[i].LV, (int)mData.MLV, iDataAy[i].Mark, iDataAy[i].HpBonus, 0);
			if (iDataAy[i].EDataAy[1].ID != 0) {
				TFileEquipDataC eData = TEquip.Self.mData.FindData(iDataAy[i].EDataAy[1].ID);
				HP += eData.AValue;
			}
			
			// 棋剩
			Heal += Puzzle.CalcStats((int)mData.REB, (int)mData.MRE, (int)mData.REM, (int)iDataAy[i].LV, (int)mData.MLV, iDataAy[i].Mark, iDataAy[i].RhpBonus, 2);
			if (iDataAy[i].EDataAy[2].ID != 0) {
				TFileEquipDataC eData = TEquip.Self.mData.FindData(iDataAy[i].EDataAy[2].ID);
				Heal += eData.AValue;
			}
			
			// 嚏
			int SoldierATK = Puzzle.CalcStats((int)mData.ATB, (int)mData.MAT, (int)mData.ATM, (int)iDataAy[i].LV, (int)mData.MLV, iDataAy[i].Mark, iDataAy[i].AtkBonus, 1);
			ATK += SoldierATK;
			
			// 嚏備
			if (iDataAy[i].EDataAy[0].ID != 0) {
				TFileEquipDataC eData = TEquip.Self.mData.FindData(iDataAy[i].EDataAy[0].ID);
				ATK += eData.AValue;
			}
		}
		
		return GetFightPower(ATK, Heal, HP);
	}
	
	/// <summary>
	/// 褐 笆永冱爵閮虍
	/// </summary>
	public static string GetEvaluate(int iFightPower)
	{
		int jIdx = 0;
		// Counts thresholds met in order and stops at the first one missed. The evaluate array
		// needs one more entry than the range array. Example: ranges {1000, 5000, 10000} and power
		// 6000 give index 2.
		for (int i = 0; i < CSystem.sFightRangeAy.Length; ++i) {
			if (iFightPower >= CSystem.sFightRangeAy[i]) {
				jIdx++;
			} else {
				break;
			}
		}
		return CSystem.sEvaluateAy[jIdx];
	}
	
	/// <summary>
	/// 褐 忖雉杷柁沸巫
	/// </summary>
	public static string GetPVPEvaluate(int iPVPFightPower)
	{
		// Same counting rule over the PvP ranges and labels.
		int jIdx = 0;
		for (int i = 0; i < CSystem.sFightPVPRangeAy.Length; ++i) {
			if (iPVPFightPower >= CSystem.sFightPVPRangeAy[i]) {
				jIdx++;
			} else {
				break;
			}
		}
		return CSystem.sPVPEvaluateAy[jIdx];
	}
	
	public static void AddSeeSCollect(int iID)
	{
		// ID 0 is ignored. The bit is set at MCN minus one, and the refresh flag is raised only
		// when that bit was not already set.
		if (iID == 0) {
			return;
		}
		TFileMonsterDataC jMData = TFileMonster.Self.mMonster.FindData(iID);
		if (!IsSeeSCollect(iID)) {
			mIsSoldierAyRefresh = true;
		}
		GMark.Is(ref mSeeSCollectAy, jMData.MCN-1, true);
	}
	
	public static void AddHaveSCollect(int iID)
	{
		if (iID == 0) {
			return;
		}
		TFileMonsterDataC jMData = TFileMonster.Self.mMonster.FindData(iID);
		if (!IsHaveSCollect(iID)) {
			mIsSoldierAyRefresh = true;
		}
		GMark.Is(ref mHaveSCollectAy, jMData.MCN-1, true);
	}
	
	public static bool IsSeeSCollect(int iID)
	{
		if (iID == 0) {
			return false;
		}
		TFileMonsterDataC jMData = TFileMonster.Self.mMonster.FindData(iID);
		return GMark.Is(mSeeSCollectAy, jMData.MCN-1);
	}
	
	public static int SCollectNum()
	{
		int jCount = 0;
		// Counts owned entries across the first 305 positions.
		for (int i = 0; i < 305; ++i){
			if (GMark.Is(mHaveSCollectAy,i)) {
				jCount++;
			}
		}
		return jCount;
	}
	
	public static bool IsHaveSCollect(int iID)
	{
		if (iID == 0) {
			return false;
		}
		TFileMonsterDataC jMData = TFileMonster.Self.mMonster.FindData(iID);
		return GMark.Is(mHaveSCollectAy, jMData.MCN-1);
	}
	
	public static int ELatticeNeedDimand()
	{
		// Price rises by 20 for every 30 purchased boxes. Example: BuyEBoxNum 35 gives 35/5 = 7,
		// 7/6 = 1, and (1 + 1) × 20 = 40.
		return (((mPlayer.KeepData.BuyEBoxNum)/5)/6 + 1)*20;
	}
	
	public static int SLatticeNeedDimand()
	{
		// Price rises by 30 for every 20 purchased boxes, capped at 300. Example: BuyBoxNum 45
		// gives 9/4 = 2, so 90; BuyBoxNum 200 gives 330, returned as 300.
		int jNeedDia = (((mPlayer.KeepData.BuyBoxNum)/5)/4 + 1)*30;
		
		// Maximum price is 300 diamond
		if (jNeedDia > 300) {
			return 300;
		}
		return (((mPlayer.KeepData.BuyBoxNum)/5)/4 + 1)*30;
	}
	
	public static void AddKeepDataEBox(ushort iCount)
	{
		// Capacity is recomputed at once, so mMaxEItemNum reflects the purchase.
		mPlayer.KeepData.BuyEBoxNum += iCount;
		
		SetMaxEItemNum();
	}
	
	public static void AddKeepDataBox(ushort iCount)
	{
		mPlayer.KeepData.BuyBoxNum += iCount;
		
		SetMaxItemNum();
	}
	
	public static void AddBuyEnergerCount(byte iCount)
	{
		// BEC counts energy purchases; BuyEnergyNeedDiamond prices by it and Reset4ClockData
		// zeroes it.
		mPlayer.BEC += iCount;
	}
	
	public static byte BuyEnergeLimitCount()
	{
		byte jLimit = 0;
		
		// VIP 0 allows 1 purchase, 1 to 3 allow 4, 4 to 5 allow 10, 6 to 7 allow 20, and higher
		// tiers allow 40.
		if (mPlayer.KeepData.VIP == 0) {
			jLimit = 1;
		} else if (mPlayer.KeepData.VIP > 0 && mPlayer.KeepData.VIP < 4) {
			jLimit = 4;
		} else if ( mPlayer.KeepData.VIP > 3 && mPlayer.KeepData.VIP < 6) {
			jLimit = 10;
		} else if (mPlayer.KeepData.VIP > 5 && mPlayer.KeepData.VIP < 8) {
			jLimit = 20;
		} else {
			jLimit = 40;
		}
		
		return jLimit;
	}
	
	public static int BuyEnergyNeedDiamond()
	{
		// BEC 0 to 3 costs 40, 4 to 9 costs 80, 10 to 19 costs 120, 20 to 29 costs 160, and 30 or
		// more costs 200.
		if (mPlayer.BEC < 4) {
			return 40;
		} else if (mPlayer.BEC > 3 && mPlayer.BEC < 10) {
			return 80;
		} else if (mPlayer.BEC > 9 && mPlayer.BEC < 20) {
			return 120;
		} else if (mPlayer.BEC > 19 && mPlayer.BEC < 30) {
			return 160;
		} else {
			return 200;
		}
	}
	
	public static int BuyYYHelpNeedDimond()
	{
	
		// Each tier needs both a YHSPNum range and a minimum VIP; 0 comes back when no tier
		// matches. Example: YHSPNum 1 with VIP 1 costs 20, while YHSPNum 1 with VIP 0 returns 0.
		if (mPlayer.YHSPNum < 1 && mPlayer.KeepData.VIP >= 0) {
			return 10;
		} else if (mPlayer.YHSPNum < 2 && mPlayer.KeepData.VIP >= 1) {
			return 20;
		} else if (mPlayer.YHSPNum >= 2 && mPlayer.YHSPNum < 3 && mPlayer.KeepData.VIP >= 2) {
			return 40;
		} else if ( mPlayer.YHSPNum >= 3 && mPlayer.YHSPNum < 5 && mPlayer.KeepData.VIP >= 3) {
			return 40;
		} else if (mPlayer.YHSPNum >= 5 && mPlayer.YHSPNum < 10 && mPlayer.KeepData.VIP >= 4 ) {
			return 80;
		} else if ( mPlayer.YHSPNum >= 10 && mPlayer.YHSPNum < 15 && mPlayer.KeepData.VIP >= 5 ) {
			return 120;
		} else if ( mPlayer.YHSPNum >= 15 && mPlayer.YHSPNum < 20 && mPlayer.KeepData.VIP >= 6 ) {
			return 160;
		} else if ( mPlayer.YHSPNum >= 20 && mPlayer.YHSPNum < 25 && mPlayer.KeepData.VIP >= 7 ) {
			return 200;
		} else if ( mPlayer.YHSPNum >= 25 && mPlayer.YHSPNum < 30 && mPlayer.KeepData.VIP >= 8 ) {
			return 240;
		} else {
			return 0;
		}		
	}
	
	/// <summary>
	/// Prices the next PvP reset from NPNum; the first is free. Each later step also needs a
	/// minimum VIP, and -1 comes back otherwise. Example: NPNum 1 with VIP 1 returns -1.
	/// </summary>
	public static int PVPResetNeedDimond()
	{
		// 第零次不用錢
		if (mPlayer.NPNum == 0)
		{
			return 0;
		}
		// 第1次要30甈
		else if (mPlayer.NPNum == 1 && mPlayer.KeepData.VIP >= 2)
		{
			return 30;
		}
		// 第2次要50甈
		else if (mPlayer.NPNum == 2 && mPlayer.KeepData.VIP >= 3)
		{
			return 50;
		}
		// 第3次要80甈
		else if (mPlayer.NPNum == 3 && mPlayer.KeepData.VIP >= 5)
		{
			return 80;
		}
		// 第4次要120甈
		else if (mPlayer.NPNum == 4 && mPlayer.KeepData.VIP >= 6)
		{
			return 120;
		}
		// 第5次要170甈
		else if (mPlayer.NPNum == 5 && mPlayer.KeepData.VIP >= 7)
		{
			return 170;
		}
		// 第6次要230甈
		else if ( mPlayer.NPNum == 6 && mPlayer.KeepData.VIP >= 8)
		{
			return 230;
		}
		else
		{
			return -1;
		}
		
	}
	
	public static int PVPResetCount()
	{
		// Allowed reset count grows with VIP: below 2 gives 1, tier 2 gives 2, 3 to 4 give 3, and
		// tiers 5 to 8 give 4 to 7.
		if (mPlayer.KeepData.VIP < 2)
		{
			return 1;
		}
		else if (mPlayer.KeepData.VIP >= 2 && mPlayer.KeepData.VIP < 3)
		{
			return 2;
		}
		else if (mPlayer.KeepData.VIP >= 3 && mPlayer.KeepData.VIP < 5)
		{
			return 3;
		}
		else if (mPlayer.KeepData.VIP >= 5 && mPlayer.KeepData.VIP < 6)
		{
			return 4;
		}
		else if (mPlayer.KeepData.VIP >= 6 && mPlayer.KeepData.VIP < 7)
		{
			return 5;
		}
		else if (mPlayer.KeepData.VIP >= 7 && mPlayer.KeepData.VIP < 8)
		{
			return 6;
		}
		else if (mPlayer.KeepData.VIP >= 8)
		{
			return 7;
		}
		
		return 0;
	}
	
	public static void AddYHSPNum()
	{
		mPlayer.YHSPNum++;
	}
	
	public static void Reset4ClockData()
	{
		// Zeroes the purchase, challenge and refresh counters and the activity message marks.
		// PushMapTBoxMark's first two bytes are set to 255, which sets every bit.
		mPlayer.BEC = 0; // 初始重置因陶價錢購對齒的次?
		
		mPlayer.NPNum = 0; // 初始重置因陶價錢購對齒的次?
		mPlayer.SPNum = 0; // 初始重置因陶價錢購對齒的次?
		mPlayer.HPNum = 0; // 初始重置因陶價錢購對齒的次?
		mPlayer.YHSPNum = 0; // 初始重置因陶價錢購對齒的次?
		mPlayer.RFCTN = 0; // 初始重置因陶價錢刷新討westore的次?
		mPlayer.PushMapTBoxMark[0] = 255;
		mPlayer.PushMapTBoxMark[1] = 255;

		// World Battle
		mChallengeNum = 0;
		
		// 清除èPVP挑戰次教
		mPlayer.BPVPCHNum = 0;
		mPlayer.DSPVP.CHN = 0;
		mPlayer.DSPVP.BCHN = 0;
		
		// 清除挑戰b弟的區域為0
		mPlayer.GDNum2 = 0;

		TActivityGiftTime.mDSPVPStartMsgMark = 0;
		TActivityGiftTime.mDSPVPEndMsgMark = 0;
		TActivityGiftTime.mStateMark = 0;

		// 清除CQ挑戰次到
		if (mLubuFightNumber != null) {
			for (int i = 0; i < mLubuFightNumber.Length; ++i) {
				mLubuFightNumber[i] = 0;
			}
		}
	}
	
	public static void Reset12ClockData()
	{
		// Clears the DFNum counter and both flag arrays when present, refreshes any open friend
		// screens, then applies the guild reset.
		mPlayer.DFNum = 0; // 雯砃ㄤヵ好又X＝玫皬ø?
		
		// 雯砃瓯會y堺?
		if (mPlayer.GreetFlag != null) {
			for (int i = 0; i < mPlayer.GreetFlag.Length; i++) {
				mPlayer.GreetFlag[i] = 0;
			}
		}
		if (mPlayer.RegardFlag != null) {
			for (int i = 0; i < mPlayer.RegardFlag.Length; ++i) {
				mPlayer.RegardFlag[i] = 0;
			}
		}
		
		if (TMainUIManger.Self != null) {
			if (TMainUIManger.Self.mUI != null) {
				TMainUIManger.Self.mUI.SetFriendGreetNum();
			}
		}
		if (TFriendMenuManager.Self != null) {
			TFriendMenuManager.Self.mUI.SetFriendGiftNum();
		}
		
		// 雯砃措澗計菽
		ResetGuildData();
	}
	
	public static void ResetGuildData()
	{
		// Does nothing when the player has no guild or the member list is missing.
		if (mPlayer.Gang.GangID == 0) {
			return;
		}
		if (GuildData.Member == null) {
			return;
		}
		
		for (int i = 0; i < GuildData.Member.Length; ++i) {
			GuildData.Member[i].mDayGranary = 0;
			GuildData.Member[i].mDayContribution = 0;
			GuildData.Member[i].mDayStuff = 0;
			
			// Monthly contribution is cleared only when the server date is the first of the month.
			if (mSeverTime.DotNETDateTime.Day == 1) {
				GuildData.Member[i].mMonContribution = 0;
			}
		}
		
		// LowMemDay counts reset periods with fewer than three members, and DismissDay counts down
		// and stops at zero.
		if (GetGuildMemberCount() < 3) {
			GuildData.LowMemDay++;
		}
		
		// 澗計頻⒒篕宏暠訐
		if (GuildData.DismissDay != 0) {
			GuildData.DismissDay--;
		}
		
		mPlayer.Gang.DayDiamond = 0;
		mPlayer.OrgBCount = 0;
		
		if (mGuildStoreBuyNumber != null) {
			for (int i = 0; i < mGuildStoreBuyNumber.Length; ++i) {
				mGuildStoreBuyNumber[i] = 0;
			}
		}
	}
	
	public static void ClearGuildData()
	{
		mPlayer.Badge = 0;
		mPlayer.ATKLV = 0;
		mPlayer.HPLV = 0;
		mPlayer.RHPLV = 0;
		mPlayer.ENGLV = 0;
	}
	
	public static int GetGuildMemberCount()
	{
		int jCount = 0;
		// A member slot counts as occupied when its mManID is nonzero.
		for (int i = 0; i < GuildData.Member.Length; ++i) {
			if (GuildData.Member[i].mManID != 0) {
				jCount++;
			}
		}
		return jCount;
	}
	
	public static int GetGuildRecruitCount()
	{
		int jCount = 0;
		for (int i = 0; i < GuildData.ApplyManID.Length; ++i) {
			if (GuildData.ApplyManID[i] != 0) {
				jCount++;
			}
		}
		return jCount;
	}
	
	public static string IDtoEntertainCode(uint iMainID)
	{
		// The code is the hex form of the ID minus CSystem.sConstCode. Example: a difference of
		// 255 gives "ff". A negative difference gives eight hex digits in two's complement, which
		// EntertainCodetoID parses back to the same int.
		int jCode = (int)iMainID;
		jCode -= (int)CSystem.sConstCode;
		
		return Convert.ToString(jCode, 16);
	}
	
	public static uint EntertainCodetoID(string iCode)
	{
		// Any exception from hex parsing returns 0, which callers get in place of an ID.
		iCode = iCode.ToLower();
		int jID;
		try {
			jID = Convert.ToInt32(iCode, 16);
		} catch {
			return 0;
		}
		jID += (int)CSystem.sConstCode;
		
		return (uint)jID;
	}
	
	public static int GetPVPCDNeedDiamond()
	{
		// Cooldown seconds are rounded up to whole minutes at one diamond each. Example: 125
		// seconds gives 2 minutes and 5 seconds, so 3.
		int jMinute = (int)(TPVPTime.mCDSecond / 60);
		int jSecond = (int)(TPVPTime.mCDSecond % 60);
		
		if (jSecond > 0) {
			jMinute++;
		}
		return jMinute;
	}
	
	public static int GetCrossServerPVPCDDiamond()
	{
		return 5;
	}
	
	public static int GetBuyPVPChallengeNumDia()
	{
		// Under 20 purchases each costs 30 diamonds; after that each costs 60.
		if (mPlayer.BPVPCHNum < 20) {
			return 30;
		} else {
			return 60;
		}
	}
	
	public static int GetBuyCrossServerPVPChallengeNumDia()
	{
		return 5;
	}
	
	public static void SetVipClearStageCD()
	{
		// VipClearStageCD is in minutes and Time.time is in seconds, hence the factor of 60.
		PuzzleConst.ClearStageTime = Time.time + mPlayer.VipClearStageCD * 60;
	}
	
	public static void SetSFID()
	{
		mPlayer.SFID = mPlayer.SFID;
	}
	
	public static int GetMoneyGodCount()
	{
		// Two extra uses per VIP tier: VIP 3 gives 7.
		return 1 + mPlayer.KeepData.VIP * 2;
	}
	
	public static byte GetGuildBuildingLv(eBuildingKind iBuildingKind)
	{
		byte jLv = 0;
		// Four buildings read per-player levels, the main castle reads the guild level, and any
		// other kind returns 0.
		switch (iBuildingKind) {
		case eBuildingKind.Weapon:
			jLv = mPlayer.ATKLV;
			break;
		case eBuildingKind.Wine:
			jLv = mPlayer.ENGLV;
			break;
		case eBuildingKind.Pharmacy:
			jLv = mPlayer.HPLV;
			break;
		case eBuildingKind.Military:
			jLv = mPlayer.RHPLV;
			break;
		case eBuildingKind.MainCastle:
			jLv = GuildData.LV;
			break;
		}
		
		return jLv;
	}
	
	public static string GetGuildBuildingBundleName(eBuildingKind iBuildingKind)
	{
		// Name is "guild-", then a building letter, then a tier from the level. Example: Wine at
		// ENGLV 4 gives "guild-w-2".
		string jBundle = "guild-";
		
		switch (iBuildingKind) {
		case eBuildingKind.Weapon:
			jBundle += "n-";
			break;
		case eBuildingKind.Wine:
			jBundle += "w-";
			break;
		case eBuildingKind.Pharmacy:
			jBundle += "f-";
			break;
		case eBuildingKind.Military:
			jBundle += "k-";
			break;
		case eBuildingKind.MainCastle:
			jBundle += "m-";
			break;
		default:
			return string.Empty;
		}
		
		// Levels pair up into tiers 1 to 5. Level 0 or above 10 returns an empty string.
		switch (GetGuildBuildingLv(iBuildingKind)) {
		case 1:
		case 2:
			jBundle += "1";
			break;
		case 3:
		case 4:
			jBundle += "2";
			break;
		case 5:
		case 6:
			jBundle += "3";
			break;
		case 7:
		case 8:
			jBundle += "4";
			break;
		case 9:
		case 10:
			jBundle += "5";
			break;
		default:
			return string.Empty;
		}
		
		return jBundle;
	}
}
