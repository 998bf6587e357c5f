using System;
using UnityEngine;

//05-戰鬥 =========================================
/// <summary>
/// Messages of main kind 5 (war): entering a battle, its reward, paid continues and the battle data
/// of PVP and boss fights. The battle itself is started here once the server has sent its data.
/// Field notation as in GMsgCommon.
/// </summary>
public class GMsgWar
{
	/// <summary>
	/// Monsters of one stage as the server rolled them: per round, per enemy slot.
	/// </summary>
	public class TWarData
	{
		/// <summary>
		/// 1 when the stage gives its bonus drop.
		/// </summary>
		public byte Bonus;
		public TWarRound[] DataAy;
	}

	public class TWarRound
	{
		public TWarMon[] DataAy;
	}

	public class TWarMon
	{
		public ushort ID;

		/// <summary>
		/// Drop marks: bit 0 and bit 1 each mean the enemy drops something.
		/// </summary>
		public byte MK;
	}

	/// <summary>
	/// Stage of a normal, famous-general or Lubu battle.
	/// </summary>
	public static TWarData mData;

	/// <summary>
	/// Stage of a siege battle.
	/// </summary>
	public static TWarData mSiegeWarData;

	/// <summary>
	/// Reward of the last normal battle.
	/// </summary>
	public static TMissonResultSave mBonusData;

	/// <summary>
	/// Reward of the last siege battle.
	/// </summary>
	public static TPMissonResult mSiegeBonusData;

	/// <summary>
	/// A battle reward is waiting to be shown in the lobby.
	/// </summary>
	public static bool mIsGetBonus;

	public static bool mIsLubuWar;

	/// <summary>
	/// The reward came without a battle (bought clear or repeated clear).
	/// </summary>
	public static bool mQuickRaid;

	/// <summary>
	/// Names shown on the two sides of a PVP battle, set by the screen that starts it.
	/// </summary>
	public static string mLeftName;
	public static string mRightName;

	/// <summary>
	/// Teams of a PVP battle.
	/// </summary>
	public static TPushFightHum[] mPlayerTeam;
	public static TPushFightHum[] mEnemyTeam;

	/// <summary>
	/// Outcome of a PVP battle as the server decided it: 1 win, 2 loss.
	/// </summary>
	public static byte mPvPResult;

	/// <summary>
	/// Boss of a boss battle: its skill (1 or 2), hit points and defence.
	/// </summary>
	public static byte mBossSkill;
	public static int mBossNowHp;
	public static int mBossMaxHp;
	public static int mBossDefense;

	/// <summary>
	/// A stage whose element drops are weighted (Ele_C) can only be played with the ordinary
	/// drops, not in element-change mode. Returns false, with a message, when the player has
	/// element-change mode on for such a stage.
	/// </summary>
	public static bool CheckEleChange(int iWarID)
	{
		if (!PuzzleConst.IsEleChange)
		{
			return true;
		}
		if (iWarID >= 20000)
		{
			return true;
		}

		TFileWarDataC aWar = TFileWar.Self.FindWar(iWarID);
		if (aWar == null || aWar.Ele_C == null)
		{
			return true;
		}
		for (int i = 0; i < aWar.Ele_C.Length; i++)
		{
			if (aWar.Ele_C[i] != 0)
			{
				MInfoBox.Self.ShowMessage("此關卡無法使用轉珠模式", string.Empty, null);
				return false;
			}
		}
		return true;
	}

	#region 進入戰鬥

	/// <summary>
	/// 05_001 C->S: int war id; byte bought clear (1/0). With a bought clear the server skips the
	/// battle and answers with 05_002 GetWarBonus.
	/// </summary>
	public static void Send_IntoNormalWar_Msg(int iWarID, bool iBuyClear)
	{
		TConnectManager.Self.Open(true);
		mIsLubuWar = false;
		mQuickRaid = iBuyClear;
		GSocket.Clear();
		TPacket.PushInt(iWarID);
		TPacket.PushByte(iBuyClear);
		GSocket.SendMsg((byte)eServerMain.War, (byte)eMsg_War.IntoNormalWar);
		Console.Print("Send005_001@" + iWarID);
	}

	/// <summary>
	/// 05_010 C->S: int war id; byte rounds. Clears the stage that many times without a battle;
	/// answered with 05_002 GetWarBonus.
	/// </summary>
	public static void Send_IntoNormalWarAuto_Msg(int iWarID, byte iRounds)
	{
		TConnectManager.Self.Open(true);
		mIsLubuWar = false;
		mQuickRaid = true;
		GSocket.Clear();
		TPacket.PushInt(iWarID);
		TPacket.PushByte(iRounds);
		GSocket.SendMsg((byte)eServerMain.War, (byte)eMsg_War.IntoNormalWarAuto);
		Console.Print("Send005_010@" + iWarID + "x" + iRounds);
	}

	/// <summary>
	/// 05_005 C->S: int war id (30000-39999); byte bought clear. As IntoNormalWar.
	/// </summary>
	public static void Send_IntoYYWar_Msg(int iWarID, bool iBuyClear)
	{
		TConnectManager.Self.Open(true);
		mIsLubuWar = false;
		mQuickRaid = iBuyClear;
		GSocket.Clear();
		TPacket.PushInt(iWarID);
		TPacket.PushByte(iBuyClear);
		GSocket.SendMsg((byte)eServerMain.War, (byte)eMsg_War.IntoYYWar);
		Console.Print("Send005_005@" + iWarID);
	}

	/// <summary>
	/// 05_009 C->S: int war id (50000-59999).
	/// </summary>
	public static void Send_IntoLubuWar_Msg(int iWarID)
	{
		TConnectManager.Self.Open(true);
		mQuickRaid = false;
		GSocket.Clear();
		TPacket.PushInt(iWarID);
		GSocket.SendMsg((byte)eServerMain.War, (byte)eMsg_War.IntoLubuWar);
		Console.Print("Send005_009@" + iWarID);
	}

	/// <summary>
	/// 05_001 S->C: byte result (1 = go); [1: word energy left; json&lt;TWarData&gt; stage].
	/// Other results: the battle is refused (2 energy short, 3 stage locked, 4 storage full).
	/// </summary>
	public static void Rec_IntoNormalWar_Msg(ref TNetMsg iMsg)
	{
		if (RecWarData(ref iMsg, "005_001"))
		{
			mIsLubuWar = false;
			// The tutorial's two stages are played on their fixed boards (PuzzleConst.NoviceTeachTable1/2).
			bool aTeach = !GMark.Is(GManData.mPlayer.GameMark, 1);
			MMapChanSys.Self.mTeachTable = aTeach && TFileWar.sNowWarID == 9001 ? ePuzzleTeachTable.One
				: aTeach && TFileWar.sNowWarID == 9002 ? ePuzzleTeachTable.Two : ePuzzleTeachTable.None;
			StartWar(ePuzzleMode.PvE);
		}
	}

	/// <summary>
	/// 05_005 S->C: as 05_001.
	/// </summary>
	public static void Rec_IntoYYWar_Msg(ref TNetMsg iMsg)
	{
		if (RecWarData(ref iMsg, "005_005"))
		{
			mIsLubuWar = false;
			StartWar(ePuzzleMode.PvE);
		}
	}

	/// <summary>
	/// 05_009 S->C: as 05_001, then on 1: wbytes Lubu fight counts.
	/// </summary>
	public static void Rec_IntoLubuWar_Msg(ref TNetMsg iMsg)
	{
		if (RecWarData(ref iMsg, "005_009"))
		{
			ushort aCount = iMsg.GetMsgToWord();
			byte[] aFightAy = new byte[aCount];
			for (int i = 0; i < aCount; i++)
			{
				aFightAy[i] = iMsg.GetMsgToByte();
			}
			GManData.mLubuFightNumber = aFightAy;
			mIsLubuWar = true;
			StartWar(ePuzzleMode.PvE);
		}
	}

	/// <summary>
	/// 05_003 S->C: byte result (1 = go); [1: word energy left; json&lt;TWarData&gt; siege stage].
	/// The stage is GManData.mPlayer.NPID.
	/// </summary>
	public static void Rec_IntoSiegeWar_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec005_003@" + aResult);
		if (aResult != 1)
		{
			WarFail(aResult);
			return;
		}
		GManData.mPlayer.Energy = iMsg.GetMsgToWord();
		mSiegeWarData = iMsg.GetMsgToJsonType<TWarData>(false);
		mIsLubuWar = false;
		StartWar(ePuzzleMode.SiegePvE);
	}

	/// <summary>
	/// 05_006 S->C, the teams of a PVP battle (challenge, practice or replay): byte outcome
	/// (1 win, 2 loss); json&lt;TPushFightHum[]&gt; own team; json&lt;TPushFightHum[]&gt; enemy team.
	/// A challenge (GManData.mPVPKind 1 or 5) is played out only when the player watches PVP
	/// fights; otherwise its result box is all that is shown.
	/// </summary>
	public static void Rec_IntoSiegePVP_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		mPvPResult = iMsg.GetMsgToByte();
		mPlayerTeam = iMsg.GetMsgToJsonType<TPushFightHum[]>(false);
		mEnemyTeam = iMsg.GetMsgToJsonType<TPushFightHum[]>(false);
		Console.Print("Rec005_006@" + mPvPResult);

		if ((GManData.mPVPKind == 1 || GManData.mPVPKind == 5) && !TGameSettingManager.Self.GetSettings().bViewPVPFight)
		{
			return;
		}

		GManData.bIsPVPFight = true;
		StartWar(ePuzzleMode.PvP);
	}

	/// <summary>
	/// 05_007 S->C, a boss battle: byte boss skill (1 or 2); int hit points now; int hit points
	/// max; int defence.
	/// </summary>
	public static void Rec_IntoBoss_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		mBossSkill = iMsg.GetMsgToByte();
		mBossNowHp = iMsg.GetMsgToInt();
		mBossMaxHp = iMsg.GetMsgToInt();
		mBossDefense = iMsg.GetMsgToInt();
		Console.Print("Rec005_007@" + mBossNowHp + "/" + mBossMaxHp);
		StartWar(ePuzzleMode.Boss);
	}

	/// <summary>
	/// Common start of 05_001 / 05_005 / 05_009: byte result; [1: word energy left;
	/// json&lt;TWarData&gt;]. False when the battle was refused.
	/// </summary>
	private static bool RecWarData(ref TNetMsg iMsg, string iLog)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec" + iLog + "@" + aResult);
		if (aResult != 1)
		{
			WarFail(aResult);
			return false;
		}
		GManData.mPlayer.Energy = iMsg.GetMsgToWord();
		mData = iMsg.GetMsgToJsonType<TWarData>(false);
		return true;
	}

	private static void WarFail(byte iResult)
	{
		// A refused stage also stops any repeated clear.
		PuzzleConst.PvEAutoClearStage = 0;
		switch (iResult)
		{
			case 2:
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200100), string.Empty, null);
				break;
			default:
				MInfoBox.Self.ShowMessage("錯誤訊息:" + iResult, string.Empty, null);
				break;
		}
	}

	/// <summary>
	/// Leaves the lobby for the battle through the fight cutscene.
	/// </summary>
	private static void StartWar(ePuzzleMode iMode)
	{
		MMapChanSys.Self.mMode = iMode;
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
		TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_FIGHT);
	}

	#endregion

	#region 戰鬥獎勵

	/// <summary>
	/// 05_002 C->S: int war id (the siege stage, GManData.mPlayer.NPID, in siege mode). The
	/// battle was won.
	/// </summary>
	public static void Send_GetWarBonus_Msg(int iWarID)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushInt(iWarID);
		GSocket.SendMsg((byte)eServerMain.War, (byte)eMsg_War.GetWarBonus);
		Console.Print("Send005_002@" + iWarID);
	}

	/// <summary>
	/// 05_002 S->C: byte result (1 = rewarded); [1: byte kind; kind 1 (a battle won):
	/// json&lt;TMissonResultSave&gt;; kind 2 (a siege battle won, or a clear without a battle):
	/// json&lt;TPMissonResult&gt;]. The server has already given the reward; the player's new totals
	/// come with the lobby's player-data request (4, 3). The reward screen opens in the lobby.
	/// </summary>
	public static void Rec_GetWarBonus_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec005_002@" + aResult);
		if (aResult != 1)
		{
			mQuickRaid = false;
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
			if (MMapChanSys.Self.mScene != EScene.Lobby)
			{
				MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());
			}
			return;
		}

		byte aKind = iMsg.GetMsgToByte();
		if (aKind == 2)
		{
			mSiegeBonusData = iMsg.GetMsgToJsonType<TPMissonResult>(false);
		}
		else
		{
			mBonusData = iMsg.GetMsgToJsonType<TMissonResultSave>(false);
		}
		mIsGetBonus = true;

		if (MMapChanSys.Self.mScene == EScene.Lobby)
		{
			// A clear without a battle: the lobby is already up, so the totals are asked for and
			// the reward is shown here.
			GMsgCommon.Send_GetPlayerData_Msg((ushort)ecCGetPlayerData.eStatus, 3, true);
			if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
			{
				MGameSys.DoStartCoroutine(TMainUIManger.Self.mUI.OpenClearRewardUI());
			}
		}
		else
		{
			MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());
		}
	}

	/// <summary>
	/// 05_004 S->C, the siege stages were reset (after the store's reset, kind 6): word siege stage
	/// (NPID); byte resets used today (NPNum).
	/// </summary>
	public static void Rec_ResetWar_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		GManData.mPlayer.NPID = iMsg.GetMsgToWord();
		GManData.mPlayer.NPNum = iMsg.GetMsgToByte();
		Console.Print("Rec005_004@" + GManData.mPlayer.NPID + "_" + GManData.mPlayer.NPNum);
	}

	/// <summary>
	/// 05_008 C->S: int diamonds paid for continues in the battle just won.
	/// </summary>
	public static void Send_ContinueStage_Msg(int iCost)
	{
		GSocket.Clear();
		TPacket.PushInt(iCost);
		GSocket.SendMsg((byte)eServerMain.War, (byte)eMsg_War.ContinueStage);
		Console.Print("Send005_008@" + iCost);
	}

	/// <summary>
	/// 05_008 S->C: byte result (1 = paid); [1: dword diamonds left].
	/// </summary>
	public static void Rec_ContinueStage_Msg(ref TNetMsg iMsg)
	{
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec005_008@" + aResult);
		if (aResult == 1)
		{
			GManData.mPlayer.KeepData.Diamond = iMsg.GetMsgToDWord();
		}
		PuzzleConst.ContinueStageTimes = 0;
	}

	#endregion
}
