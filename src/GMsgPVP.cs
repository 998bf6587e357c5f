/*
 * Builds and parses the client packets for message group 13: same-server PVP (13_001), world boss
 * (13_004), cross-server PVP (13_005), cleared-stage team display (13_007), guild boss (13_008)
 * and the boss settlement query (13_011). Most Send_ methods clear GSocket, push a kind byte and
 * its arguments with TPacket, and send with the group and sub-id. The matching Rec_ method reads a
 * kind byte from TNetMsg and then reads fields one after another, so each read sequence must match
 * the server's field order exactly. Every Send_ method calls TConnectManager.Self.Open(true, 0),
 * and every Rec_ method calls Open(false, 0). Received values go into static state on GManData,
 * the UI classes and the timer classes, and UI refreshes run only where the manager singleton is
 * checked. The guild boss reward box, the 13_011 query and the reopen prompt are ordered through
 * the static flags mCanShow, sIsMessageClose, mInfoMessage and sIsReopen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Static-only handler with no instance state, so every field below is shared by all calls.
/// </summary>
public class GMsgPVP
{
	/// <summary>
	/// Result byte of the latest same-server battle record read by kind 3; the kind 1 win branch
	/// uses it to pick the leader animation: 1 cheers, 2 dies, any other value hides the leader.
	/// </summary>
	public static byte mPVPRecReSult;
	/// <summary>
	/// Result byte of the latest cross-server battle record; it is only cast to ePVPResult for the
	/// history entry.
	/// </summary>
	public static byte mCrossServerPVPResult;
	/// <summary>
	/// Winnings from cross-server kinds 5 and 10; kind 5 formats it into the rank message, and kind
	/// 10 passes it to the UI when that UI is active.
	/// </summary>
	public static int mWinnings;
	/// <summary>
	/// Set to true by cross-server kind 13; nothing in this class sets it back to false.
	/// </summary>
	public static bool mDSPVPIsOpen;
	/// <summary>
	/// True while no guild boss settlement box is open. It is cleared when the reward box opens and
	/// set again in CloseSettlementMessage. While it is false, several guild boss replies skip
	/// their message boxes and an activity start is deferred through sIsReopen.
	/// </summary>
	static bool sIsMessageClose = true;
	/// <summary>
	/// Formatted settlement text from the 13_011 reply, held until ShowSettlementMessage may
	/// display it; null means no text is waiting and a query must be sent.
	/// </summary>
	static string mInfoMessage;
	/// <summary>
	/// Gate for ShowSettlementMessage: only ToSettlementMessage sets it and each display clears it,
	/// so the settlement text appears only after the player confirms the reward box.
	/// </summary>
	static bool mCanShow;
	/// <summary>
	/// Set when a guild boss activity start arrives while the settlement box is open;
	/// CloseSettlementMessage then shows the reopen prompt, and ReloadGuildBoss clears it.
	/// </summary>
	public static bool sIsReopen;

	//=== 同服PVP 13_001 ===
	public static void Send_PVP_Msg( byte iKind, uint iRank, bool iOpenUI, byte iIndex )
	{
		// Builds the 13_001 request: a kind byte, then a kind-specific argument; parameters the
		// chosen kind does not use are ignored. This open is matched by Open(false, 0) at the end
		// of Rec_PVP_Msg.
		TConnectManager.Self.Open( true, 0 );

		Debug.Log( "Send_PVP_Msg" );
		
		GSocket.Clear();
		
		TPacket.PushByte( iKind );
		
		// Kinds 1 and 5 both carry iRank as a 32-bit value, kind 3 has no argument, and kind 4
		// sends the rival slot index as one byte.
		switch( iKind )
		{
		case 1://排名按鈕
			TPacket.PushDWord( iRank );
			break;
		case 2://戰鬥記錄
			// The bool goes out as one byte; when iOpenUI is false the connect state is closed at
			// once instead of waiting for the reply.
			TPacket.PushByte( iOpenUI );
			if( iOpenUI == false )
			{
				TConnectManager.Self.Open( false, 0 );
			}
			break;
		case 3://取得玩家數據
			break;
		case 4://挑戰玩家
			TPacket.PushByte( iIndex );
			break;
		case 5://搜索自身排名
			TPacket.PushDWord( iRank );
			break;
		}
		
		// Group 13, sub-id 1; Rec_PVP_Msg handles the reply.
		GSocket.SendMsg( 13, 1 );
	}

	public static void Rec_PVP_Msg( ref TNetMsg iMsg )
	{
		// Dispatches on the first byte, and each branch reads its own fields in order. Unlike the
		// other Rec_ methods, this one closes the connect state only after the switch.
		Debug.Log( "Rec_PVP_Msg" );
		byte	n8Kind ;
		n8Kind = iMsg.GetMsgToByte();
		switch( n8Kind )
		{
		case 1://交手結果
			byte n8_2Kind;
			byte n8_3Kind;
			// Kind 1 carries an outcome code and then a cooldown in minutes. A cooldown byte of 3
			// sets mCDSecond to 180 before the outcome is handled, though outcome 3 then
			// overwrites it with 60.
			n8_2Kind = iMsg.GetMsgToByte();
			n8_3Kind = iMsg.GetMsgToByte();
            TPVPTime.mCDSecond = n8_3Kind * 60;
							
			// The fight state is refreshed only when the PVP scene manager exists.
			if( TPVPManager.Self != null )
			{
				TPVPManager.Self.mUI.SetFightState();
			}
			
			switch( n8_2Kind )
			{
			// A win counts the challenge and adds 10 reputation and 10 silver. When battle viewing
			// is turned off, it also plays the animation chosen by mPVPRecReSult from the latest
			// history record.
			case 1:
				
				if( DefineCenter.sTalkingGame )
				{
					TalkingDataSDK.onCompleted("同服玩家挑战");
				}
				GManData.AddReputation( 10 );
				GManData.AddSilver( 10 );
				GManData.mChallengeNum ++;
				if( TGameSettingManager.Self.GetSettings().bViewPVPFight == false )
				{
					if( mPVPRecReSult == 1 )
					{
						MGameSys.DoStartCoroutine( TPVPManager.Self.mUI.SetLeaderAnim( eSangoAnim.Cheer ) );
					}
					else if( mPVPRecReSult == 2 )
					{
						MGameSys.DoStartCoroutine( TPVPManager.Self.mUI.SetLeaderAnim( eSangoAnim.Die ) );
					}
					else
					{
						TPVPManager.Self.mUI.SetLeaderVisible( false );
					}
				}
				break;
			// Outcomes 2, 4 and 5 only show a message box; outcome 3 also resets the cooldown to a
			// flat 60 seconds.
			case 2:
				if( DefineCenter.sTalkingGame )
				{
					TalkingDataSDK.onFailed("同服玩家挑战", "挑战失败");
				}
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200088 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 3://CD中
                TPVPTime.mCDSecond = 60f;
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200327 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 4://等級不足
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200429 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 5://沒有對手
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200065 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			default:
				// Unknown outcomes are only logged, with the kind and outcome bytes joined into
				// one string.
				Debug.Log("錯誤訊息:" + n8Kind +  n8_2Kind );
				break;
			}
			break;
		case 2://取得"排名按鈕"
			// Kind 2 fields in wire order: challenge count byte, cooldown minutes byte, award time
			// dword, award deadline dword, award rank byte, active rank byte, then award hour int.
			// Reordering these reads would shift every later field.
			GManData.mChallengeNum = iMsg.GetMsgToByte();
			GManData.mPVPCDTime = iMsg.GetMsgToByte();
            TPVPTime.mCDSecond = GManData.mPVPCDTime * 60;
			GManData.mPVPAwardTime = iMsg.GetMsgToDWord();
            GManData.mPVPAwardDeadline = iMsg.GetMsgToDWord();
			GManData.mPVPAwardRank = iMsg.GetMsgToByte();
			GManData.mPVPActiveRank = iMsg.GetMsgToByte();
			GManData.mPVPAwardHour = iMsg.GetMsgToInt();

            // The award moment is the converted award time plus mPVPAwardHour hours; an hour value
            // of 21 moves a midnight base to 21:00.
            TPVPTime.mPVPAwardTime = GTool.ConverDateTime(GManData.mPVPAwardTime).AddHours(GManData.mPVPAwardHour);
			if( TMainUIManger.Self != null && TMainUIManger.Self.mUI != null )
			{
				// The button sprite comes from comparing the deadline plus the same hour offset
				// with server time: a deadline still in the future gives BtnIconPic_0001,
				// otherwise BtnIconPic_0005. The check is skipped while the main UI is not loaded.
				if( GTool.ConverDateTime( GManData.mPVPAwardDeadline ).AddHours( GManData.mPVPAwardHour ) > GManData.mSeverTime.DotNETDateTime )
				{
					TMainUIManger.Self.mUI.mPVPBtnPic.spriteName = "BtnIconPic_0001";
				}
				else
				{
					TMainUIManger.Self.mUI.mPVPBtnPic.spriteName = "BtnIconPic_0005";
				}
			}
			break;
		case 3://取得戰鬥記錄
			string Name;
			// Kind 3 carries one history record: a name with a word-length prefix, a result byte,
			// then a JSON date. Each message appends one entry, and the result byte is also kept
			// in mPVPRecReSult.
			Name = iMsg.GetMsgToWordLenStr();
			mPVPRecReSult = iMsg.GetMsgToByte();
			TDateTime DateTime;
			DateTime = iMsg.GetMsgToJsonType<TDateTime>( true );
			TPVPHistoryData	HistoryData;
			HistoryData = new TPVPHistoryData( Name, (ePVPResult)mPVPRecReSult, DateTime );
			MPVPUI.AddHistoryDataList( HistoryData );
			break;
		case 4://取得"排名對手資料"
			// Kind 4 reads the player's rank and then one record per slot of mRivalDataAy, so the
			// server must send exactly that many records.
			MPVPUI.mNowPVPRank = (int)iMsg.GetMsgToDWord();
			
			for( int i = 0; i < MPVPUI.mRivalDataAy.Length; i ++ )
			{
				MPVPUI.mRivalDataAy[ i ].Rank = iMsg.GetMsgToDWord();
				MPVPUI.mRivalDataAy[ i ].LV = iMsg.GetMsgToWord();
				MPVPUI.mRivalDataAy[ i ].Name = iMsg.GetMsgToWordLenStr();
				MPVPUI.mRivalDataAy[ i ].MData = iMsg.GetMsgToJsonType<TFMonsterData>( false );
			}
			// The active rank comes between the two rival passes, and the MainID values follow in
			// slot order, so the second loop must stay after this read.
			MPVPUI.mNowActiveRank = iMsg.GetMsgToInt();
            
			for( int i = 0; i < MPVPUI.mRivalDataAy.Length; i ++ )
			{
                MPVPUI.mRivalDataAy[i].MainID = iMsg.GetMsgToDWord();
			}

			// The rival data is stored in every case; the display coroutine runs only when both
			// the manager and its UI exist.
			if( TPVPManager.Self != null && TPVPManager.Self.mUI != null )
			{
				MGameSys.DoStartCoroutine( TPVPManager.Self.mUI.SetRivalInfo() );
			}
			break;
		default:
			Debug.Log("錯誤訊息:" + n8Kind);
			break;
		}
		
		// Runs for every kind, unknown ones included, and closes the state opened by Send_PVP_Msg.
		TConnectManager.Self.Open( false, 0 );
	}

	
	//=== 世界BOSS 13_004 ===
	public static void Send_WorldBoss_Msg( byte iKind )
	{
		// Only the kind byte is sent under 13_004. Kind 3 closes the connect state right after
		// opening it, so that request does not wait on it.
		TConnectManager.Self.Open( true, 0 );
		
		if( iKind == 3 )
		{
			TConnectManager.Self.Open( false, 0 );
		}
		
		Debug.Log( "Send_WorldBoss_Msg" );
		
		GSocket.Clear();
		
		TPacket.PushByte( iKind );
		
		GSocket.SendMsg( 13, 4 );
	}
	
	public static void Rec_WorldBoss_Msg( ref TNetMsg iMsg )
	{
		// Closes the connect state first, so it is released even when an unknown kind is only
		// logged.
		TConnectManager.Self.Open( false, 0 );

		Debug.Log( "Rec_WorldBoss_Msg" );
        byte n8_Kind;
		n8_Kind = iMsg.GetMsgToByte();
		switch( n8_Kind )
		{
		case 1://挑戰結果
			byte n8_2Kind;
			n8_2Kind = iMsg.GetMsgToByte();
			switch( n8_2Kind )
			{
			// A win plays the surprise animation when the boss UI exists and starts a 60-second
			// cooldown; outcome 3 sets 30 seconds instead.
			case 1:
				if( DefineCenter.sTalkingGame )
				{
					TalkingDataSDK.onCompleted("世界BOSS");
				}
				if( TBossManager.Self != null )
				{
					if( TBossManager.Self.mUI != null )
					{
						TBossManager.Self.mUI.SetBossAnimation( eSangoAnim.Surprise );
                    }
				}
				TBossTime.mCDTimeIsZero = false;
				TBossTime.mBossCDSecond = 60f;
				Debug.Log("挑戰成功:"+ n8_Kind + n8_2Kind);
				break;
			case 2:
				if( DefineCenter.sTalkingGame )
				{
					TalkingDataSDK.onFailed("世界BOSS", "挑战失败");
				}
				// Outcomes 2 and 3 both clear MBossUI.mSelfAttack before showing their message.
				MBossUI.mSelfAttack = false;
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200610 ),
					TUITextManager.Self.GetUIText( 200156 ),
					null );
				Debug.Log("挑戰失敗:"+ n8_Kind + n8_2Kind);
				break;
			case 3://CD中
				MBossUI.mSelfAttack = false;
				TBossTime.mCDTimeIsZero = false;
				TBossTime.mBossCDSecond = 30;
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200594 ),
					TUITextManager.Self.GetUIText( 200156 ),
					null );
				break;
			case 4:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200608 ),
					string.Empty,
					null );
				break;
			case 5:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200611 ),
					string.Empty,
					null );
				break;
			case 6:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200617 ),
					string.Empty,
					null );
				break;
			default:
				Debug.Log("錯誤訊息:" + n8_Kind + n8_2Kind);
				break;
			}
			break;
		case 2://取得"排名按鈕"
			// Kind 2 order: current rank byte, current attack dword, best rank byte, best attack
			// dword, then name/attack pairs. SetInjureObjCount must run before the loop because
			// mInjureObjCount decides how many pairs are read.
			MBossUI.mNowRank = iMsg.GetMsgToByte();
			MBossUI.mNowAtkValue = iMsg.GetMsgToDWord();
			Debug.Log("NowRank:"+ MBossUI.mNowRank  + "  NowAtkValue:" + MBossUI.mNowAtkValue);
			MBossUI.mBestRank = iMsg.GetMsgToByte();
			MBossUI.mBestAtkValue = iMsg.GetMsgToDWord();
			Debug.Log("BestRank:"+ MBossUI.mBestRank + "  BestAtkValue:" + MBossUI.mBestAtkValue);
			MBossUI.SetInjureObjCount();
			for( int i = 0; i < MBossUI.mInjureObjCount; i ++ )
			{
				MBossUI.mInjureData[ i ].Name = iMsg.GetMsgToWordLenStr();
				MBossUI.mInjureData[ i ].AtkValue = iMsg.GetMsgToDWord();
				Debug.Log("PlayerName:" + MBossUI.mInjureData[ i ].Name + "  AtkValue:" + MBossUI.mInjureData[ i ].AtkValue);
			}
			if( TBossManager.Self != null )
			{
				if( TBossManager.Self.mUI != null )
				{
					TBossManager.Self.mUI.SetRankData();
				}
			}
			
			break;
		case 3://BOSS基本資料
			// Kind 3 stores the boss fields. Any boss ID other than 0 opens the limited-activity
			// entry through the main UI; an ID of 0 skips that step.
			MBossUI.mBossID = iMsg.GetMsgToWord();
			MBossUI.mBossHp = iMsg.GetMsgToDWord();
			MBossUI.mBossMaxHp = iMsg.GetMsgToDWord();
			MBossUI.mBossLv = iMsg.GetMsgToByte();
			MBossUI.mBossWeaponID = iMsg.GetMsgToWord();
			Debug.Log("BossID:" + MBossUI.mBossID + " BossLv:"+ MBossUI.mBossLv +  "  BossHp:" + MBossUI.mBossHp + "  BossMaxHp:"+ MBossUI.mBossMaxHp );
			if( MBossUI.mBossID != 0 )
			{
				MGameSys.DoStartCoroutine( TMainUIManger.Self.mUI.OpenLimitActivity() );	
			}
			break;
		case 4://更新Boss血量
			
			// Kind 4 carries the latest damage number and the remaining HP; the blood bar
			// coroutine runs only when the boss UI is loaded.
			MBossUI.mInjureNum = iMsg.GetMsgToDWord();
			MBossUI.mBossHp = iMsg.GetMsgToDWord();
			Debug.Log("InjureNum:"+ MBossUI.mInjureNum + " BossHp:" + MBossUI.mBossHp );
			if( TBossManager.Self != null )
			{
				if( TBossManager.Self.mUI != null )
				{
					MGameSys.DoStartCoroutine( TBossManager.Self.mUI.SetBossBloodData() );
				}
			}
			break;
		case 5://世界BOSS獎勵
			TWBResult TWBResult;
			// Kind 5 is a JSON reward record. Money, reputation, GBrand, materials and three
			// energy items (UGEAy indices 0 to 2) are added to the player before the chat line is
			// built, so UGEAy must hold at least three entries.
			TWBResult = iMsg.GetMsgToJsonType<TWBResult>( true );

			GManData.AddMoney( TWBResult.Money );
			GManData.AddReputation( TWBResult.Reputation );
			GManData.AddGBrand( TWBResult.GBrand );
			GManData.AddMtarial( TWBResult.MaterialAy );
			for( int i = 0; i < 3; i++ )//3種UGE index 0~2
			{
				GManData.AddEngeryItem( (byte)i, TWBResult.UGEAy[ i ] );
			}

			string Content;
			Content = GManData.mPlayer.Name;
			bool Hav;
			Hav = false;
			// The chat text uses the template of the first material with a positive count. With
			// MaterialAy {0, 2, 5}, the loop stops at i = 1 and formats text 200757 with count 2.
			// If no count is positive, template 200756 is used with MaterialAy[0].
			for( int i = 0; i < TWBResult.MaterialAy.Length; i ++ )
			{
				if( TWBResult.MaterialAy[i] > 0 )
				{
					Hav = true;
					Content += string.Format( TUITextManager.Self.GetUIText( 200756 + i ), TWBResult.Money, TWBResult.Reputation, TWBResult.MaterialAy[i] );
					break;
				}
			}
			if( Hav == false )
			{
				Content += string.Format( TUITextManager.Self.GetUIText( 200756 ), TWBResult.Money, TWBResult.Reputation, TWBResult.MaterialAy[0] );
			}
			TChatData ChatData;
			// The line goes to the system channel on every reward, even one where each amount is
			// zero.
			ChatData = new TChatData( eChatChannel.System, string.Empty, Content, string.Empty, GManData.mPlayer.ManID, 0, 0, 0 );
			
			GMsgChat.Add_TChatData( ChatData );
			
			// Kind values 1 to 100 also show a summary box, but only while the lobby scene is
			// loaded; other values add only the chat line.
			if( TWBResult.Kind >= 1 && TWBResult.Kind <= 100 )
			{	
				if( MMapChanSys.Self.mScene == EScene.Lobby )
				{
					MInfoBox.Self.ShowMessage( 
						string.Format( TUITextManager.Self.GetUIText( 200621 ),
						              TWBResult.Kind,
						              TWBResult.GiftCount,
						              TWBResult.Reputation,
						              TWBResult.SportPoint,
						              TWBResult.Money ), 
						string.Empty,
						null );
				}
			}
			Debug.Log( "Money:"+ TWBResult.Money + "  Reputation:" + TWBResult.Reputation + "  GBrand:" + TWBResult.GBrand + " 白寶石:" + TWBResult.MaterialAy[0] + " 紅寶石:" + TWBResult.MaterialAy[1] + " 藍寶石:" + TWBResult.MaterialAy[2] + " 包子:" + TWBResult.UGEAy[0] + "烤雞:" + TWBResult.UGEAy[1] + "華陀膏:" + TWBResult.UGEAy[2] );
			break;
		case 6:
			byte N8_CanSeeCount;
			// Kind 6 is a count byte followed by that many IDs. They are appended to
			// mOnLineFriendManID without clearing it first, so repeated messages add to the list;
			// the list is created on first use.
			N8_CanSeeCount = iMsg.GetMsgToByte();
			if( MNpcManager.mOnLineFriendManID == null )
			{
				MNpcManager.mOnLineFriendManID = new List<uint>();
			}
            for( int i = 0; i < N8_CanSeeCount; i ++ )
            {
                uint N32_ID;
                N32_ID = iMsg.GetMsgToDWord();
                MNpcManager.mOnLineFriendManID.Add( N32_ID );
            }
			break;
		default:
			Debug.Log("錯誤訊息:" + n8_Kind);
			break;
		}
	}
	
	//=============================  13_005 跨服PVP ===================
	public static void Send_CrossServerPVP_Msg( byte iKind )
	{
		// Shortcut for kinds that need no arguments; it fills the other parameters with zero and
		// false.
		Send_CrossServerPVP_Msg( iKind, 0, false, 0 );
	}
	
	public static void Send_CrossServerPVP_Msg( byte iKind, byte iRankIndex, bool iOpenUI, byte iIndex )
	{
		// Same layout as 13_001 but under sub-id 5. Kind 5 sends no rank, kind 6 adds the tier
		// index 0 to 2, and kind 1 has no case here, so only its kind byte goes out.
		TConnectManager.Self.Open( true, 0 );
		
		Debug.Log( "Send_CrossServer_Msg" );
		GSocket.Clear();
		
		TPacket.PushByte( iKind );
		
		switch( iKind )
		{
		case 2://戰鬥記錄
			TPacket.PushByte( iOpenUI );
			if( iOpenUI == false )
			{
				TConnectManager.Self.Open( false, 0 );
			}
			break;
		case 3://取得玩家數據
			break;
		case 4://挑戰玩家
			TPacket.PushByte( iIndex );
			break;
		case 5://搜索自身排名
			break;
		case 6://領取階級獎勵
			TPacket.PushByte( iRankIndex );//0~2
			break;
		}
		
		GSocket.SendMsg( 13, 5 );
	}
	
	public static void Rec_CrossServerPVP_Msg( ref TNetMsg iMsg )
	{
		TConnectManager.Self.Open( false, 0 );

		Debug.Log( "Rec_CrossServerPVP_Msg" );
		byte	N8_Kind;
		N8_Kind = iMsg.GetMsgToByte();
		Debug.Log(N8_Kind);
		switch( N8_Kind )
		{
		case 1://交手結果
			if( TCrossServerPVPManager.Self != null )
			{
				// SetFightState runs before the outcome byte is read, so it runs for every
				// outcome.
				TCrossServerPVPManager.Self.mUI.SetFightState();
			}
			byte N8_2Kind;
			N8_2Kind = iMsg.GetMsgToByte();
			switch( N8_2Kind )
			{
			case 1:
				if( DefineCenter.sTalkingGame )
				{
					TalkingDataSDK.onCompleted("跨服玩家挑战");
				}
				// Outcomes 1 and 2 both add one to DSPVP.CHN; a win clears the cooldown and a loss
				// sets 20 seconds. The UI update and animation run only with battle viewing off,
				// the manager present and mPVPKind equal to 5.
				GManData.mPlayer.DSPVP.CHN ++;
				TCrossServerPVPTime.mCDSecond = 0;
				if( TGameSettingManager.Self.GetSettings().bViewPVPFight == false )
				{
					if( TCrossServerPVPManager.Self != null )
					{
						if( GManData.mPVPKind == 5 )
						{
							TCrossServerPVPManager.Self.mUI.SetChallengeNum();
							MGameSys.DoStartCoroutine( TCrossServerPVPManager.Self.mUI.SetLeaderAnim( eSangoAnim.Cheer ) );
						}
					}
				}
				break;
			case 2:
				if( DefineCenter.sTalkingGame )
				{
					TalkingDataSDK.onFailed("跨服玩家挑战", "挑战失败");
				}
				GManData.mPlayer.DSPVP.CHN ++;
				TCrossServerPVPTime.mCDSecond = 20;
				if( TGameSettingManager.Self.GetSettings().bViewPVPFight == false )
				{
					if( TCrossServerPVPManager.Self != null )
					{
						if( GManData.mPVPKind == 5 )
						{
							TCrossServerPVPManager.Self.mUI.SetChallengeNum();
							MGameSys.DoStartCoroutine( TCrossServerPVPManager.Self.mUI.SetLeaderAnim( eSangoAnim.Die ) );
						}
					}
				}
				break;
			case 3://CD中
				// Outcome 3 also sets the 20-second cooldown. Outcomes 4 to 11 show messages,
				// except 7, which does nothing.
				TCrossServerPVPTime.mCDSecond = 20;
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200327 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 4://等級不足
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200429 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 5://沒有對手
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200065 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 6://目前魔力時段無法開啟跨服PVP
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200709 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 7:
				break;
			case 8:
				MInfoBox.Self.ShowMessage( 
					string.Format( TUITextManager.Self.GetUIText( 200728 ), CSystem.sLimitCrossServerPVPLV ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 9:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200729 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 10:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200732 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 11:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200753 ),
					TUITextManager.Self.GetUIText( 200088 ),
					null );
				break;
			case 12:
				// Outcome 12 sends a new kind 5 request; case 5 below handles its reply and shows
				// the rank message.
				Send_CrossServerPVP_Msg( 5 );
				break;
			default:
				Debug.Log("錯誤訊息:" + N8_Kind + N8_2Kind);
				break;
			}
			break;
		case 2://取得"排名按鈕"
			// Kind 2 carries only the challenge count, which replaces the local counter.
			GManData.mPlayer.DSPVP.CHN = iMsg.GetMsgToByte();
			if( TCrossServerPVPManager.Self != null )
			{
				if( TCrossServerPVPManager.Self.mUI != null )
				{
					TCrossServerPVPManager.Self.mUI.SetChallengeNum();
				}
			}
			break;
		case 3://取得戰鬥記錄
			string Name;
			Name = iMsg.GetMsgToWordLenStr();
			mCrossServerPVPResult = iMsg.GetMsgToByte();
			TDateTime DateTime;
			DateTime = iMsg.GetMsgToJsonType<TDateTime>( true );
			TPVPHistoryData	HistoryData;
			HistoryData = new TPVPHistoryData( Name, (ePVPResult)mCrossServerPVPResult, DateTime );
			MCrossServerPVPUI.AddHistoryDataList( HistoryData );
			break;
		case 4://取得"排名對手資料"
			// Kind 4 order: order dword and rule byte, then for each rival slot the rank, level,
			// server ID, three combo words, name and JSON monster data. Kind 14 reads the same
			// layout plus a guild name before the monster data.
			GManData.mPlayer.DSPVP.PVPOrder = iMsg.GetMsgToDWord();
			MCrossServerPVPUI.mRule = iMsg.GetMsgToByte();
			for( int i = 0; i < MCrossServerPVPUI.mRivalDataAy.Length; i ++ )
			{
				MCrossServerPVPUI.mRivalDataAy[ i ].Rank = iMsg.GetMsgToDWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].LV = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].ServerID = iMsg.GetMsgToByte();
				MCrossServerPVPUI.mRivalDataAy[ i ].Combo.BigCombo = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].Combo.MiddleCombo = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].Combo.SmallCombo = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].Name = iMsg.GetMsgToWordLenStr();
				MCrossServerPVPUI.mRivalDataAy[ i ].MData = iMsg.GetMsgToJsonType<TFMonsterData>( false );
			}
			if( TCrossServerPVPManager.Self != null )
			{
				if( TCrossServerPVPManager.Self.mUI != null )
				{
					MGameSys.DoStartCoroutine( TCrossServerPVPManager.Self.mUI.SetRivalInfo() );
				}
			}
			break;
		case 5://搜索自身排名
			GManData.mPlayer.DSPVP.PVPOrder = iMsg.GetMsgToDWord();
			MCrossServerPVPUI.mRule = iMsg.GetMsgToByte();
			// Order, rule and winnings are stored, then a message shows them with ToCrossServerPVP
			// as its callback.
			mWinnings = iMsg.GetMsgToInt();
			MInfoBox.Self.ShowMessage( 
				string.Format( TUITextManager.Self.GetUIText( 200730 ), GManData.mPlayer.DSPVP.PVPOrder.ToString(), MCrossServerPVPUI.GetRuleContent(), mWinnings ),
				TUITextManager.Self.GetUIText( 200762 ), 
				TMainUIManger.Self.mUI.ToCrossServerPVP );
			break;
		case 6://領取階級獎勵
			
			byte N8_Index;
			// Kind 6 order: a tier index byte, then three combo words that overwrite
			// DSPVP.Combo[0] to [2].
			N8_Index = iMsg.GetMsgToByte();
			GManData.mPlayer.DSPVP.Combo[ 0 ] = iMsg.GetMsgToWord();
			GManData.mPlayer.DSPVP.Combo[ 1 ] = iMsg.GetMsgToWord();
			GManData.mPlayer.DSPVP.Combo[ 2 ] = iMsg.GetMsgToWord();
				
			// Starts loading the rank award table through BuildPVPAward when its manager does not
			// exist yet.
			if( TPVPRankAwardManager.Self == null )
			{
				MGameSys.DoStartCoroutine( BuildPVPAward() );
			}
			
			string	Content;
			// One formatted text serves both the lobby box and the system chat line added
			// afterwards; its four amounts come from the award entry for N8_Index.
			Content = string.Format( TUITextManager.Self.GetUIText( 200735 ), (int)N8_Index,
                                           TPVPRankAwardManager.Self.GetData( N8_Index ).DSMoney,
                                           TPVPRankAwardManager.Self.GetData( N8_Index ).DSDiamond,
                                           TPVPRankAwardManager.Self.GetData( N8_Index ).DSLCount,
                                           TPVPRankAwardManager.Self.GetData( N8_Index ).DSSCount );
			// The box, whose second button opens the rankings page, shows only in the lobby; the
			// chat line is added in every scene.
			if( MMapChanSys.Self.mScene == EScene.Lobby )
				{
					MInfoBox.Self.ShowBox(new TInfoBoxData( 
						eBoxType.TwoBtn, 
						TUITextManager.Self.GetUIText( 100001 ), 
						TUITextManager.Self.GetUIText( 200799 ), 
						string.Empty, 
						Content, 
						null,
						OpenRankings, 
						true, 
						true, 
						false,
						string.Empty,
                        null ) );
				}
			TChatData	ChatData;
			ChatData = new TChatData( eChatChannel.System, string.Empty, Content, string.Empty, GManData.mPlayer.ManID, 0, 0, 0 );
			GMsgChat.Add_TChatData( ChatData );
			break;
		case 10://獲勝獎勵
			
			// Kind 10 updates the winnings. The UI shows them only while its game object is
			// active; otherwise the value stays in mWinnings.
			mWinnings = iMsg.GetMsgToInt();
			if( TCrossServerPVPManager.Self != null )
			{
				if( TCrossServerPVPManager.Self.mUI != null )
				{
					if( TCrossServerPVPManager.Self.mUI.gameObject.activeSelf == true )
					{
						TCrossServerPVPManager.Self.mUI.SetWinnings( mWinnings );
					}
				}
			}
			break;
		case 13://DSPVP開啟
			
			// Kind 13 carries no fields.
			mDSPVPIsOpen = true;
			
			break;
		case 14://查看觀察中玩家
			
			// Same as kind 4, with an extra guild name per rival before the monster data.
			GManData.mPlayer.DSPVP.PVPOrder = iMsg.GetMsgToDWord();
			MCrossServerPVPUI.mRule = iMsg.GetMsgToByte();
			for( int i = 0; i < MCrossServerPVPUI.mRivalDataAy.Length; i ++ )
			{
				MCrossServerPVPUI.mRivalDataAy[ i ].Rank = iMsg.GetMsgToDWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].LV = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].ServerID = iMsg.GetMsgToByte();
				MCrossServerPVPUI.mRivalDataAy[ i ].Combo.BigCombo = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].Combo.MiddleCombo = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].Combo.SmallCombo = iMsg.GetMsgToWord();
				MCrossServerPVPUI.mRivalDataAy[ i ].Name = iMsg.GetMsgToWordLenStr();
				MCrossServerPVPUI.mRivalDataAy[ i ].GuildName = iMsg.GetMsgToWordLenStr();
				MCrossServerPVPUI.mRivalDataAy[ i ].MData = iMsg.GetMsgToJsonType<TFMonsterData>( false );
			}
			if( TCrossServerPVPManager.Self != null )
			{
				if( TCrossServerPVPManager.Self.mUI != null )
				{
					MGameSys.DoStartCoroutine( TCrossServerPVPManager.Self.mUI.SetRivalInfo() );
				}
			}
			break;
		default:
			Debug.Log("錯誤訊息:" + N8_Kind);
			break;
		}
	}

	/// <summary>
	/// Wraps TPVPRankAwardManager.Init so the reward branch can start it as a coroutine.
	/// </summary>
	public static System.Collections.IEnumerator BuildPVPAward()
	{
		yield return MGameSys.DoStartCoroutine( TPVPRankAwardManager.Init() );
	}
	
	static void OpenRankings()
	{
		// Opens the URL that TFileWeb returns for entry 18; it is wired as the second button of
		// the tier reward box.
		GEtcetraMgr.OpenWeb( TFileWeb.Self.GetWebUrl( 18 ) );
	}
	
	
	//============================= 13_007 通關武將展示 ===================
	public static void Send_GetPassStageTeamData_Msg( int iWarID )
	{
		// 13_007 sends only the war ID as an int, with no kind byte.
		TConnectManager.Self.Open( true, 0 );
		
		Debug.Log( "Send_GetPassStageTeamData_Msg" );
		
		GSocket.Clear();
		
		TPacket.PushInt( iWarID );
		
		GSocket.SendMsg( 13, 7 );
	}
	
	public static void Rec_GetPassStageTeamData_Msg( ref TNetMsg iMsg )
	{
		TConnectManager.Self.Open( false, 0 );

		Debug.Log( "Rec_GetPassStageTeamData_Msg" );
		
		byte	N8_Kind;
		// Kind 1 stores JSON team data in mPassStagePlayerData, then starts the war only when its
		// manager exists. Kind 2 is an error carrying a sub-code, and only sub-code 1 shows a
		// message.
		N8_Kind = iMsg.GetMsgToByte();
		switch( N8_Kind )
		{
		case 1:
			TClearMLookData Data;
			Data = iMsg.GetMsgToJsonType<TClearMLookData>( false );
			GManData.mPassStagePlayerData = Data;
			if( TSecondWarManager.Self != null )
			{
				TSecondWarManager.Self.mUI.GoWar();
			}			

			break;
		case 2:
			byte N8_2Kind;
			N8_2Kind = iMsg.GetMsgToByte();
			switch( N8_2Kind )
			{
			case 1:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 201094 ),
					TUITextManager.Self.GetUIText( 83 ),
					null );
				break;
			default:
				Debug.Log("錯誤訊息013_007:" + N8_Kind + "_" + N8_2Kind);
				break;
			}
			break;
		default:
			Debug.Log("錯誤訊息013_007:" + N8_Kind);
			break;
		}
	}


	//============================= 13_008 軍團Boss ===================
	public static void Send_GuildBoss_Msg( byte iKind, int iBossID, byte iOpenKind )
	{
		// Kind 3 closes the connect state at once, as in the world boss send. Kind 5 needs a
		// nonzero boss ID and a nonzero open kind; otherwise the state is closed and nothing is
		// sent.
		TConnectManager.Self.Open( true, 0 );

		if( iKind == 3 )
		{
			TConnectManager.Self.Open( false, 0 );
		}
		if( iKind == 5 )
		{
			if( iBossID == 0 || iOpenKind == 0 )
			{
				TConnectManager.Self.Open( false, 0 );
				return;
			}
		}
		
		Debug.Log( "Send_GuildBoss_Msg_"+ iKind +"_"+ iBossID +"_"+ iOpenKind );
		
		GSocket.Clear();
		
		TPacket.PushByte( iKind );
		if( iKind == 5 )
		{
			// Only the low byte of iBossID is pushed, so IDs above 255 wrap around: 300 is sent as
			// 44.
			TPacket.PushByte( (byte)iBossID );
			TPacket.PushByte( iOpenKind );
		}

		GSocket.SendMsg( 13, 8 );
	}

	public static void Send_GuildBoss_Msg( byte iKind )
	{
		// Shortcut for kinds without arguments.
		Send_GuildBoss_Msg( iKind, 0, 0 );
	}

    /// <summary>
    /// Requests kind 2. It is called directly for members with post 1 and is the OK action of the
    /// activity-start box.
    /// </summary>
    static void GoGuildBoss()
	{
		Send_GuildBoss_Msg( 2 );
	}

	/// <summary>
	/// Clears both guild boss player lists, sends kind 3 and then kind 2, and clears sIsReopen.
	/// Outside the puzzle scene it first sets the map state to Guild; kind 2 is sent in both
	/// branches.
	/// </summary>
	static void ReloadGuildBoss()
	{
		if( MNpcManager.mGBossPlayerList != null )
		{
			MNpcManager.mGBossPlayerList.Clear();
		}
		if( MNpcManager.mGBossPlayerManID != null )
		{
			MNpcManager.mGBossPlayerManID.Clear();
		}
		Send_GuildBoss_Msg( 3 );
		if( Puzzle.Self != null )
		{
			Send_GuildBoss_Msg( 2 );
		}
		else
		{
			MLobbyMap.sNowMapState = eMap.Guild;
			Send_GuildBoss_Msg( 2 );
		}
		
		sIsReopen = false;
	}

	/// <summary>
	/// Builds the reopen prompt with ReloadGuildBoss on OK and no cancel action. It is shown at
	/// once or deferred until the settlement box closes.
	/// </summary>
	static void ShowReopenMsg() 
	{
		TInfoBoxData	InfoBoxData;
		InfoBoxData = new TInfoBoxData();
		InfoBoxData.TitleText = string.Empty;
		InfoBoxData.ContentText = TUITextManager.Self.GetUIText( 101197 );
		InfoBoxData.OkText = TUITextManager.Self.GetUIText( 101000 );
		InfoBoxData.OkEvent = ReloadGuildBoss;
		InfoBoxData.CancelText = TUITextManager.Self.GetUIText( 101001 );
		InfoBoxData.CancelEvent = null;
		InfoBoxData.IsBlack = true;
		MInfoBox.Self.ShowBox( InfoBoxData );
	}
	
	public static void Rec_GuildBoss_Msg( ref TNetMsg iMsg )
	{
		TConnectManager.Self.Open( false, 0 );

		Debug.Log( "Rec_GuildBoss_Msg" );
		
		// Shared by kinds 3, 7 and 8 for the date string each one carries.
		string	N8_String;
		byte N8_Kind;
		N8_Kind = iMsg.GetMsgToByte();
		Debug.Log(N8_Kind);
		switch( N8_Kind )
		{
		case 1://挑戰回應
			byte N8_2Kind;
			N8_2Kind = iMsg.GetMsgToByte();
			Debug.Log(N8_2Kind);
			switch( N8_2Kind )
			{
			case 1:
				// A win starts the cooldown on the guild boss UI.
				TGuildBossManager.Self.mUI.CDStart();
				Debug.Log("挑戰成功:"+ N8_Kind + "_" + N8_2Kind);
				break;
			case 2:
				// Outcome 2 stops attacking and ends the boss status. Its message is skipped while
				// the settlement box is open, as are the messages of outcomes 3, 4 and 5.
				MGuildBossUI.mPlayerAttack = false;
				TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.End;
				if( sIsMessageClose == true )
				{
					MInfoBox.Self.ShowMessage( 
						TUITextManager.Self.GetUIText( 200610 ),
						TUITextManager.Self.GetUIText( 200156 ),
						null );
				}
				Debug.Log("挑戰失敗:"+ N8_Kind + "_" + N8_2Kind);
				break;
			case 3:
				MGuildBossUI.mPlayerAttack = false;
				if( sIsMessageClose == true )
				{
					MInfoBox.Self.ShowMessage( 
						TUITextManager.Self.GetUIText( 200594 ),
						TUITextManager.Self.GetUIText( 200156 ),
						null );
				}
				break;
				//CD 活動結束
			case 4:
			case 5:
				// Outcomes 4 and 5 share this branch. On the guild boss map they end the boss
				// status. Elsewhere the loop finds the player's own member entry: post 1 opens the
				// guild fight list, and in the guild map any other post gets a message that
				// returns to the lobby, and the flower is hidden. The loop stops at the first
				// match and does nothing if the player is not listed.
				if( MLobbyMap.sNowMapState == eMap.GuildBoss )
				{
					if( sIsMessageClose == true )
					{
						MInfoBox.Self.ShowMessage( 
							TUITextManager.Self.GetUIText( 101114 ),
							TUITextManager.Self.GetUIText( 200156 ),
							null );
					}
					TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.End;
				}
				else
				{
					for( int i = 0; i < GManData.GuildData.Member.Length; i ++ )
					{
						if( GManData.GuildData.Member[ i ].mManID == GManData.mPlayer.ManID )
						{
							if( GManData.GuildData.Member[ i ].mPost == 1 )
							{
								TGuildMainManager.Self.mUI.ToGuildFightList();
							}
							else if( MLobbyMap.sNowMapState == eMap.Guild )
							{
								
								MInfoBox.Self.ShowMessage( TUITextManager.Self.GetUIText( 101199 ),
								                          string.Empty,
								                          TGuildMainManager.Self.mUI.ToGuildLobby );
								TGuildMainManager.Self.mUI.HideFlower();
								
							}
							break;
						}
					}
				}
				break;
				//軍團Boss可以挑戰中
			case 6:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 200617 ),
					string.Empty,
					null );
				break;
				//=== 活動開始 ===
			case 7:
				Debug.Log("活動開始:"+ N8_Kind + "_" + N8_2Kind);
				// Activity start: post 1 goes straight to the boss through GoGuildBoss. In the
				// guild map, other posts get a confirm box (OK joins, cancel returns to the lobby)
				// and the flower is shown. On the boss map the reopen prompt is shown or deferred;
				// anywhere else only sIsActivityStart is set.
				for( int i = 0; i < GManData.GuildData.Member.Length; i ++ )
				{
					if( GManData.GuildData.Member[ i ].mManID == GManData.mPlayer.ManID )
					{
						if( GManData.GuildData.Member[ i ].mPost == 1 )
						{
							GoGuildBoss();
						}
						else
						{
							if( MLobbyMap.sNowMapState == eMap.Guild )
							{

								TInfoBoxData	InfoBoxData;
								InfoBoxData = new TInfoBoxData();
								InfoBoxData.TitleText = string.Empty;
								InfoBoxData.ContentText = TUITextManager.Self.GetUIText( 101197 );
								InfoBoxData.OkText = TUITextManager.Self.GetUIText( 101000 );
								InfoBoxData.OkEvent = GoGuildBoss;
								InfoBoxData.CancelText = TUITextManager.Self.GetUIText( 101001 );
								InfoBoxData.CancelEvent = TGuildMainManager.Self.mUI.ToGuildLobby;
								InfoBoxData.IsBlack = true;
								MInfoBox.Self.ShowBox( InfoBoxData );
								
								TGuildMainManager.Self.mUI.ShowFlower();
							}
							else if( MLobbyMap.sNowMapState == eMap.GuildBoss )
							{
								
								// While the settlement box is open, the prompt is deferred to
								// CloseSettlementMessage.
								if ( sIsMessageClose )
								{
									ShowReopenMsg();
								}
								else
								{
									sIsReopen = true;
								}
								MGuildMainUI.sIsActivityStart = true;
							}
							else
							{
								MGuildMainUI.sIsActivityStart = true;
							}
						}
						break;
					}
				}
				break;
			case 8:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101113 ),
					string.Empty,
					null );
				break;
			case 9:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101107 ),
					string.Empty,
					null );
				break;
			case 10:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101108 ),
					string.Empty,
					null );
				break;
			case 11:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101109 ),
					string.Empty,
					null );
				break;
			case 12:
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101110 ),
					string.Empty,
					null );
				break;
			case 13:
				// Outcome 13 always shows its message and ends the boss status; in the guild map
				// it hides the flower, elsewhere it clears sIsActivityStart.
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101198 ),
					TUITextManager.Self.GetUIText( 200156 ),
					null );
				TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.End;
				if( MLobbyMap.sNowMapState == eMap.Guild )
				{
					TGuildMainManager.Self.mUI.HideFlower();
				}
				else
				{
					MGuildMainUI.sIsActivityStart = false;
				}
				break;
			default:
				Debug.Log("錯誤訊息:" + N8_Kind + "_" + N8_2Kind);
				break;
			}
			break;
		case 2://取得"排名按鈕"
			// Kinds 2, 4 and 6 are ignored once the status is End, and their fields are left
			// unread.
			if( TGuildBossTime.BossStatus == TGuildBossTime.eBossStatus.End )
			{
				break;
			}
			MGuildBossUI.mNowRank = iMsg.GetMsgToByte();
			MGuildBossUI.mNowAtkValue = iMsg.GetMsgToDWord();
			MGuildBossUI.mBestRank = iMsg.GetMsgToByte();
			MGuildBossUI.mBestAtkValue = iMsg.GetMsgToDWord();
			
			// Always five name/attack pairs, stored with rank Index + 1, so slot 0 holds rank 1
			// and slot 4 holds rank 5.
			for( int Index = 0; Index < 5; Index ++ )
			{
				int Rank = Index + 1;
				string Name = iMsg.GetMsgToWordLenStr();
				uint AtkValue = iMsg.GetMsgToDWord();
				MGuildBossUI.mInjureRankData[ Index ] = new MGuildBossUI.TInjureRankData( Rank, Name, AtkValue );
			}
			if( MGuildBossUI.Self != null )
			{
				TGuildBossManager.Self.mUI.SetRankData();
			}
			
			break;
		case 3://BOSS基本資料
			// Kind 3 order: boss ID word, HP dword, max HP dword, level byte, weapon ID word, then
			// the open time as a string.
			ushort N16_BossID;
			uint N32_BossHp;
			uint N32_BossMaxHp;
			byte N8_Level;
			ushort N16_BossWeaponID;
			N16_BossID = iMsg.GetMsgToWord();
			N32_BossHp = iMsg.GetMsgToDWord();
			N32_BossMaxHp = iMsg.GetMsgToDWord();
			N8_Level = iMsg.GetMsgToByte();
			N16_BossWeaponID = iMsg.GetMsgToWord();
			N8_String = iMsg.GetMsgToWordLenStr();
			
			MGuildBossUI.mBossData = new MGuildBossUI.TBossData( N16_BossID, N32_BossHp, N32_BossMaxHp, N8_Level, N16_BossWeaponID );
			// Convert.ToDateTime parses with the current culture and throws FormatException on
			// text it cannot read.
			TGuildBossTime.OpenTime = Convert.ToDateTime( N8_String );
			
			Debug.Log( MGuildBossUI.mBossData.ToString() );
			
			// A nonzero boss ID marks the boss as Prepare and sends guild request 14.
			if( MGuildBossUI.mBossData.ID != 0 )
			{
				//軍團Boss已經開啟
				TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.Prepare;
				GMsgGuild.Send_Guild_Msg( 14 );
			}
			break;
		case 4://更新Boss血量
			
			if( TGuildBossTime.BossStatus == TGuildBossTime.eBossStatus.End )
			{
				break;
			}
			// Kind 4 reads the damage and then the remaining HP; the blood bar coroutine runs only
			// when the guild boss UI instance exists.
			MGuildBossUI.mBossInjure = iMsg.GetMsgToDWord();
			MGuildBossUI.sBossData.HP = iMsg.GetMsgToDWord();
			Debug.Log("InjureNum:"+ MGuildBossUI.mBossInjure + " BossHp:" + MGuildBossUI.mBossData.HP );
			
			if( MGuildBossUI.Self != null )
			{
				MGameSys.DoStartCoroutine( TGuildBossManager.Self.mUI.SetBossBloodData() );
			}
			break;
		case 5://軍團BOSS獎勵
			MGuildBossUI.TCBResult TCBResult;
			// Applies the rewards the same way as the world boss reward, including the choice of
			// template from the first positive material.
			TCBResult = iMsg.GetMsgToJsonType<MGuildBossUI.TCBResult>( true );

			GManData.AddMoney( TCBResult.Money );
			GManData.AddReputation( TCBResult.Reputation );
			GManData.AddGBrand( TCBResult.GBrand );
			GManData.AddMtarial( TCBResult.MaterialAy );
			for( int i = 0; i < 3; i++ )//3種UGE index 0~2
			{
				GManData.AddEngeryItem( (byte)i, TCBResult.UGEAy[ i ] );
			}

			string Content2;
			Content2 = GManData.mPlayer.Name;
			bool Hav2;
			Hav2 = false;
			for( int i = 0; i < TCBResult.MaterialAy.Length; i ++ )
			{
				if( TCBResult.MaterialAy[i] > 0 )
				{
					Hav2 = true;
					Content2 += string.Format( TUITextManager.Self.GetUIText( 200756 + i ), TCBResult.Money, TCBResult.Reputation, TCBResult.MaterialAy[i] );
					break;
				}
			}
			if( Hav2 == false )
			{
				Content2 += string.Format( TUITextManager.Self.GetUIText( 200756 ), TCBResult.Money, TCBResult.Reputation, TCBResult.MaterialAy[0] );
			}
			TChatData ChatData;
			ChatData = new TChatData( eChatChannel.System, string.Empty, Content2, string.Empty, GManData.mPlayer.ManID, 0, 0, 0 );
			
			// The chat line is added only when money, reputation or some material is nonzero,
			// unlike the world boss reward, which always adds it.
			if( TCBResult.Money != 0 || TCBResult.Reputation != 0 || Hav2 == true )
			{
				GMsgChat.Add_TChatData(ChatData);
			}

			if( TCBResult.Kind >= 1 && TCBResult.Kind <= 100 )
			{	
				if( MMapChanSys.Self.mScene == EScene.Lobby )
				{
					// In the lobby, for kinds 1 to 100, the reward box starts the settlement
					// sequence: mCanShow and sIsMessageClose are cleared, and the box button calls
					// ToSettlementMessage.
					mCanShow = false;
					sIsMessageClose = false;
					MInfoBox.Self.ShowBox(
						new TInfoBoxData(
							eBoxType.OnlyBtn,
							TUITextManager.Self.GetUIText( 101000 ),
							string.Empty,
							string.Empty,
							String.Format( TUITextManager.Self.GetUIText( 101176 ),
				              				TCBResult.Medal,
				              				TCBResult.GBrand,
				              				TCBResult.Reputation,
				              				TCBResult.SportPoint,
				              				TCBResult.Money,
				              				TCBResult.Contribution ), 
							ToSettlementMessage, null, false, true, true, string.Empty, null 
						) 
						);
				}
			}
			Debug.Log( " Money:"+ TCBResult.Money + " Reputation:" + TCBResult.Reputation + " GBrand:" + TCBResult.GBrand + " 白寶石:" + TCBResult.MaterialAy[0] + " 紅寶石:" + TCBResult.MaterialAy[1] + " 藍寶石:" + TCBResult.MaterialAy[2] + " 包子:" + TCBResult.UGEAy[0] + " 烤雞:" + TCBResult.UGEAy[1] + " 華陀膏:" + TCBResult.UGEAy[2]
			           + " 貢獻值:" + TCBResult.Contribution + " 勳章:" + TCBResult.Medal + " 活動積分:" + TCBResult.SportPoint );
			break;
		case 6:
			if( TGuildBossTime.BossStatus == TGuildBossTime.eBossStatus.End )
			{
				break;
			}
			byte N8_CanSeeCount;
			// Kind 6 replaces the contents of mGBossPlayerManID with the received IDs, and builds
			// the player objects only on the guild boss map.
			N8_CanSeeCount = iMsg.GetMsgToByte();
			if( MNpcManager.mGBossPlayerManID == null )
			{
				MNpcManager.mGBossPlayerManID = new List<uint>();
			}
            MNpcManager.mGBossPlayerManID.Clear();
            for( int Index = 0; Index < N8_CanSeeCount; Index ++ )
            {
                uint N32_ID;
                N32_ID = iMsg.GetMsgToDWord();
                MNpcManager.mGBossPlayerManID.Add( N32_ID );
            }
			Debug.Log( N8_CanSeeCount );
			if( MLobbyMap.sNowMapState == eMap.GuildBoss )
			{
				MGameSys.DoStartCoroutine( MNpcManager.Self.BuildGuildBossPlayer() );
			}
			break;
		case 7://刷新Boss活動時間
			byte N8_TimeState;
			// Kind 7 carries a state byte and a date string; the string is read for every state
			// but parsed only for state 1. State 1 sets the start time and moves to Start unless
			// the status is End, state 4 forces Start even after End, and states 2 and 3 show
			// messages.
			N8_TimeState = iMsg.GetMsgToByte();
			N8_String = iMsg.GetMsgToWordLenStr();
			switch( N8_TimeState )
			{
			case 1:
				TGuildBossTime.StartTime = Convert.ToDateTime( N8_String );
				if( TGuildBossTime.BossStatus != TGuildBossTime.eBossStatus.End )
				{
					TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.Start;
				}
				break;
			case 2://失敗
				Debug.Log( "失敗013-008_7_2" );
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101120 ),
					string.Empty,
					null );
				break;
			case 3://軍團Boss尚未開啟
				Debug.Log( "軍團Boss尚未開啟013-008_7_3" );
				MInfoBox.Self.ShowMessage( 
					TUITextManager.Self.GetUIText( 101121 ),
					string.Empty,
					null );
				break;
			case 4://已經開打
				Debug.Log( "已經開打013-008_7_4" );
				TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.Start;
				break;
			}
			// The player data request 4, 1 is sent after every state, unknown ones included.
			GMsgCommon.Send_GetPlayerData_Msg( 4, 1 );
			break;
		case 8:
			byte N8_TimeState2;
			// Kind 8 handles state 1 like kind 7 does, but sends the player data request only for
			// states 1 and 2; state 2 moves back to Prepare unless the status is End.
			N8_TimeState2 = iMsg.GetMsgToByte();
			N8_String = iMsg.GetMsgToWordLenStr();
			switch( N8_TimeState2 )
			{
			case 1:
				TGuildBossTime.StartTime = Convert.ToDateTime( N8_String );
				GMsgCommon.Send_GetPlayerData_Msg( 4, 1 );
				if( TGuildBossTime.BossStatus != TGuildBossTime.eBossStatus.End )
				{
					TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.Start;
				}
				break;
			case 2:
				GMsgCommon.Send_GetPlayerData_Msg( 4, 1 );
				if( TGuildBossTime.BossStatus != TGuildBossTime.eBossStatus.End )
				{
					TGuildBossTime.BossStatus = TGuildBossTime.eBossStatus.Prepare;
				}
				break;
			}
			break;
		default:
			Debug.Log("錯誤訊息:" + N8_Kind);
			break;
		}
	}
	
	//---- 13_011 CLT 查詢通關獎勵 -----
	public static void Send_GetBossSettlement_Msg()
	{
		// The 13_011 request has an empty body.
		TConnectManager.Self.Open( true, 0 );
		
		Debug.Log( "Send_GetBossSettlement_Msg" );
		
		GSocket.Clear();
		
		GSocket.SendMsg( 13, 11 );
	}
	
	public static void Rec_GetBossSettlement_Msg( ref TNetMsg iMsg )
	{
		TConnectManager.Self.Open( false, 0 );
		
		Debug.Log( "Rec_GetBossSettlement_Msg" );
		
		string	LastHitName;
		string	FirstRankName;
		string	SecondRankName;
		string	ThirdRankName;
		// Four names in order: last hit, then ranks 1 to 3.
		LastHitName = iMsg.GetMsgToWordLenStr();
		FirstRankName = iMsg.GetMsgToWordLenStr();
		SecondRankName = iMsg.GetMsgToWordLenStr();
		ThirdRankName = iMsg.GetMsgToWordLenStr();
		Debug.Log( "尾刀:" + LastHitName + ",第一名:" + FirstRankName + ",第二名:" + SecondRankName + ",第三名:" + ThirdRankName );
		
		// A name of "0" in second or third place is replaced by a vacancy text before formatting.
		if( SecondRankName.Equals("0") )
		{
			SecondRankName = "-(從缺)-";
		}
		if( ThirdRankName.Equals("0") )
		{
			ThirdRankName = "-(從缺)-";
		}
		
		// The text is stored, then ShowSettlementMessage displays it only if the player has
		// already confirmed the reward box; otherwise it waits for ToSettlementMessage.
		mInfoMessage = string.Format( TUITextManager.Self.GetUIText( 101177 ), LastHitName, FirstRankName, SecondRankName, ThirdRankName );
		ShowSettlementMessage();
	}

	static void ToSettlementMessage()
	{
		// Called by the reward box button; it allows one display and then tries to show the text.
		mCanShow = true;
		ShowSettlementMessage();
	}

	static void ShowSettlementMessage()
	{
		// With mCanShow false nothing happens, and any stored text is kept.
		if ( !mCanShow )
		{
			return;
		}

		// With no text yet, the query is sent, and Rec_GetBossSettlement_Msg calls back into this
		// method.
		if ( mInfoMessage == null )
		{
			Send_GetBossSettlement_Msg();
			return;
		}

		MInfoBox.Self.ShowBox(
			new TInfoBoxData(
				eBoxType.LeaderInfo,
				TUITextManager.Self.GetUIText( 101000 ),
				string.Empty,
				string.Empty,
				mInfoMessage,
				CloseSettlementMessage,
				null, false, true, false,
				string.Empty,
				null ) );
		// Both fields are reset after showing, so the next reward needs a new confirmation and a
		// new query.
		mInfoMessage = null;
		mCanShow = false;
	}

	public static void CloseSettlementMessage()
	{
		// Marks the settlement box as closed, which lets guild boss messages show again, and shows
		// the reopen prompt if an activity start arrived while the box was open.
		sIsMessageClose = true;
		if ( sIsReopen )
		{
			ShowReopenMsg();
		}
	}
}
