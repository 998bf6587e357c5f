/*
 * Runs the automated PvP and Boss battle flow on the shared Puzzle singleton. LoadHum fills the
 * pet buttons and enemy slots from the teams held by GMsgWar. GetPvPRoom counts enemies, picks a
 * leader slot and resolves a string through the monster table. Update is a per-frame state machine
 * over mPuzzle.mPvPState: each case starts a coroutine or advances the state. The Btn states (self
 * side) and Up states (enemy side) alternate, and attack counters cap the fight length.
 * SkipPvPFight jumps to Complete, and DSPVPChangeAtk rescales attack values under cross-server
 * rules.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzlePvP
{
	/// <summary>
	/// While above zero, Update lowers this by frame time and shows the skip button once it reaches
	/// zero or below; StageInit sets it to 0 and shows the button directly.
	/// </summary>
	private float mSkipWaitVisibleSec = 0;
	private Puzzle mPuzzle = Puzzle.Self;
	/// <summary>
	/// Counts self and enemy attack turns for the round caps in IsAllEleEpy; reset only by the Quit
	/// and Complete cases.
	/// </summary>
	private int mSelfAtkCount = 0;
	private int mEnemyAtkCount = 0;

	/// <summary>
	/// Each slot's load is awaited before the next starts. The same index reads mPetBtn and
	/// mPlayerTeam, and mEnemy and mEnemyTeam, so each team array must be at least as long as its
	/// slots. Boss mode loads enemies with SetBossNPCID.
	/// </summary>
	public IEnumerator LoadHum()
	{
		if (null != GMsgWar.mPlayerTeam)
		{
			for (int i = 0; i < mPuzzle.mPetBtn.Length; i++)
			{
				yield return mPuzzle.StartCoroutine(((PuzzlePvPPet)mPuzzle.mPetBtn[i]).SetNPCID(GMsgWar.mPlayerTeam[i]));
			}
		}

		if (null != GMsgWar.mEnemyTeam)
		{
			for (int i = 0; i < mPuzzle.mEnemy.Length; i++)
			{
				if (MMapChanSys.Self.mMode == ePuzzleMode.Boss)
				{
					yield return mPuzzle.StartCoroutine(((PuzzlePvPEnemy)mPuzzle.mEnemy[i]).SetBossNPCID(GMsgWar.mEnemyTeam[i]));
				}
				else
				{
					yield return mPuzzle.StartCoroutine(((PuzzlePvPEnemy)mPuzzle.mEnemy[i]).SetNPCID(GMsgWar.mEnemyTeam[i]));
				}
			}
		}
	}

	public string GetPvPRoom()
	{
		// Slots whose ID is 0 are not counted as enemies.
		mPuzzle.mEnemyNum = 0;
		for (int i = 0; i < GMsgWar.mEnemyTeam.Length; i++)
		{
			if(GMsgWar.mEnemyTeam[i].ID != 0)
			{
				mPuzzle.mEnemyNum++;
			}
		}

		mPuzzle.mPvPEnemyLeaderIdx = 0;
		if(MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE && (mPuzzle.mEnemyNum != 0))
		{
			// The leader index comes from the count, not from slot positions. With 5 enemies,
			// floor(2.5+0.5)=3, minus 1 gives 2; with 4, floor(2.5)=2 gives 1; with 1,
			// floor(1.0)=1 gives 0. Other modes keep index 0.
			mPuzzle.mPvPEnemyLeaderIdx = Mathf.FloorToInt(mPuzzle.mEnemyNum/2f + 0.5f);
			if(mPuzzle.mPvPEnemyLeaderIdx > 0)
				mPuzzle.mPvPEnemyLeaderIdx -= 1;
		}

		// The leader's FMT is stored on PuzzleStage. A second lookup at FMTConst + FMT supplies
		// the returned BDT.
		TFileMonsterDataC monster_info = TFileMonster.Self.mMonster.FindData(GMsgWar.mEnemyTeam[mPuzzle.mPvPEnemyLeaderIdx].ID);
		PuzzleStage.Self.mPvPFmt = monster_info.FMT;

		return (string)TFileMonster.Self.mMonster.FindData(PuzzleConst.FMTConst + monster_info.FMT).BDT;
	}

	public void Update()
	{
		// Outside PvP and Boss modes, both the state machine and the skip timer are skipped.
		if (MMapChanSys.Self.mMode != ePuzzleMode.PvP && MMapChanSys.Self.mMode != ePuzzleMode.Boss)
			return;

		switch (mPuzzle.mPvPState)
		{
			case Puzzle.ePvPState.StageInit:
			{
				// Fight speed is 0 while the stage init coroutine runs. This case does not change
				// mPvPState itself.
				Puzzle.Self.SetFightSpeed(0);

				//forward client behavior while doing server request
				mPuzzle.StartCoroutine(mPuzzle.PvPStageInit());

				//init skip button timer
				mSkipWaitVisibleSec = 0;
				Puzzle.Self.mBtn_Skip.gameObject.SetActive(true);
			}break;
			case Puzzle.ePvPState.RoundInit:
			{
				//forward client behavior while doing server request
				mPuzzle.PvPUpRoundInit();
				mPuzzle.PvPBtnRoundInit();
				mPuzzle.StartCoroutine(mPuzzle.DoStartPvP());
	
				// Setting Prepare in the same frame keeps the round init and DoStartPvP from
				// repeating next frame. Fight speed then goes to the configured PvP index.
				mPuzzle.mPvPState = Puzzle.ePvPState.Prepare;

				Puzzle.Self.SetFightSpeed(Puzzle.Self.mAllFightSpeed.PvPFightSpeedIdx);
			}break;
			case Puzzle.ePvPState.BtnSkill:
			{
				// The HP log is written and every enemy is set to defend before the self-side
				// skill coroutine starts.
				mPuzzle.FileTeamHpLog();

				foreach (PuzzlePvPEnemy enemy in mPuzzle.mEnemy)
				{
					enemy.DoDef();
				}
				mPuzzle.StartCoroutine(mPuzzle.BtnSkill());

				++mSelfAtkCount;
			}break;
			case Puzzle.ePvPState.BtnDetermine:
			{
				mPuzzle.PvPBtnRoundInit();

				mPuzzle.DeterminePvP(true);

				// The state moves to BtnDisPei before the coroutine starts, so this case runs
				// once. true marks the self side; UpDetermine passes false.
				mPuzzle.mPvPState = Puzzle.ePvPState.BtnDisPei;
				mPuzzle.StartCoroutine(mPuzzle.PvPDispei(true));
			}break;
			case Puzzle.ePvPState.BtnDown:
			{	
				mPuzzle.PvPDownElement();
				mPuzzle.AddPvPBtnEle();
				mPuzzle.StartCoroutine(mPuzzle.DoPvPDownElement(true));
			}break;
			case Puzzle.ePvPState.BtnAllKill:
			{
				// If all enemies are down, the victory coroutine starts; otherwise the turn passes
				// to the enemy side.
				if (mPuzzle.IsEnemyAllKill())
				{
					mPuzzle.StartCoroutine(mPuzzle.DoPvPShowVictory());
				}
				else
				{
					mPuzzle.mPvPState = Puzzle.ePvPState.UpSkill;
				}
			}break;
			case Puzzle.ePvPState.UpSkill:
			{
				foreach (PuzzlePvPEnemy enemy in mPuzzle.mEnemy)
				{
					enemy.DoReady();
				}
				mPuzzle.StartCoroutine(mPuzzle.UpSkill());

				// Each UpSkill entry counts one enemy attack turn toward the caps below.
				++mEnemyAtkCount;
			}break;
			case Puzzle.ePvPState.UpDetermine:
			{
				mPuzzle.PvPUpRoundInit();

				mPuzzle.DeterminePvP(false);

				mPuzzle.mPvPState = Puzzle.ePvPState.UpDisPei;
				mPuzzle.StartCoroutine(mPuzzle.PvPDispei(false));
			}break;
			case Puzzle.ePvPState.UpDown:
			{	
				mPuzzle.PvPDownElement();
				mPuzzle.AddPvPUpEle();
				mPuzzle.StartCoroutine(mPuzzle.DoPvPDownElement(false));
			}break;
			case Puzzle.ePvPState.UpAllKill:
			{
				// If all pets are down, the defeat coroutine starts; otherwise the end-of-round
				// checks follow.
				if (mPuzzle.IsPetAllKill())
				{
					mPuzzle.StartCoroutine(mPuzzle.DoPvPShowDead());
				}
				else
				{
					mPuzzle.mPvPState = Puzzle.ePvPState.IsAllEleEpy;
				}
			}break;
			case Puzzle.ePvPState.IsAllEleEpy:
			{
				Debug.Log("BossHp:" + ((PuzzlePvPEnemy)mPuzzle.mEnemy[0]).mHp);
				// In Boss mode, 20 turns on either side ends the fight. The break leaves the
				// switch and skips the empty-board check. In PvP mode, a count of 20 falls through
				// to the 50 check instead.
				if( (mSelfAtkCount >= 20) || (mEnemyAtkCount >= 20) )
				{
					if(MMapChanSys.Self.mMode == ePuzzleMode.Boss)
					{
						mPuzzle.StartCoroutine(mPuzzle.DoPvPShowDead());
						break;
					}
				}

				// PvP mode ends the fight at 50 turns on either side.
				if( (mSelfAtkCount >= 50) || (mEnemyAtkCount >= 50) )
				{
					if(MMapChanSys.Self.mMode == ePuzzleMode.PvP)
					{
						mPuzzle.StartCoroutine(mPuzzle.DoPvPShowDead());
						break;
					}
				}

				// An empty board triggers a pool refill. Otherwise the loop returns to BtnSkill
				// for the next self turn.
				if (mPuzzle.IsAllEleEmpty())
				{
					mPuzzle.StartCoroutine(mPuzzle.PvPPoolInit());
				}
				else
				{
					mPuzzle.mPvPState = Puzzle.ePvPState.BtnSkill;
				}
			}break;
			case Puzzle.ePvPState.Quit:	//退出(不管PVE,還是PVP退出放在這)
			{
				Debug.Log("Server Result:"+GMsgWar.mPvPResult);
				Debug.Log("Client Result:fail");

				if (DefineCenter.sTalkingGame)
				{
					//TalkingData 统计失败事件
					TalkingDataSDK.onFailed("玩家挑战","玩家退出");
				}
				
				mPuzzle.FileTeamHpLog();
				// The random seed strings are logged together with the team HP log.
				Puzzle.AddFileLog(GRandSeed.mStrList.ToArray());
                MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());
				// Setting none stops both end cases from repeating. The counters are cleared for
				// the next fight.
				mPuzzle.mPvPState = Puzzle.ePvPState.none;

				mSelfAtkCount = 0;
				mEnemyAtkCount = 0;
			}break;
			case Puzzle.ePvPState.Complete:	//勝利
			{
				mPuzzle.FileTeamHpLog();

				Puzzle.AddFileLog(GRandSeed.mStrList.ToArray());

				Debug.Log("Server Result:"+GMsgWar.mPvPResult);
				Debug.Log("Client Result:Success");

                MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());
				mPuzzle.mPvPState = Puzzle.ePvPState.none;

				mSelfAtkCount = 0;
				mEnemyAtkCount = 0;
			}break;
		}

		//skip button
		if (0 < mSkipWaitVisibleSec)
		{
			mSkipWaitVisibleSec -= Time.deltaTime;
			if (0 >= mSkipWaitVisibleSec)
			{
				//show skip button
				Puzzle.Self.mBtn_Skip.gameObject.SetActive(true);
			}
		}
	}

	public void SkipPvPFight()
	{
		if (MMapChanSys.Self.mMode != ePuzzleMode.PvP && MMapChanSys.Self.mMode != ePuzzleMode.Boss)
		{
			return;
		}
			

		// This compares enum order, so any state declared at or before StageInit ignores the skip.
		if (mPuzzle.mPvPState <= Puzzle.ePvPState.StageInit)
			return;

		// Complete is handled by Update on its next call, which goes to the lobby without the
		// victory coroutine.
		mPuzzle.mPvPState = Puzzle.ePvPState.Complete;
	}

	/// <summary>
	/// Applies only when mPVPKind is 5 or 6, choosing a rule by mRule. Halving rounds half up: 7
	/// becomes floor(3.5+0.5)=4. The 1.5x boost turns 7 into floor(10.5+0.5)=11. Element rules
	/// check each of the three values against its own element. Camp rules scale all three values
	/// together.
	/// </summary>
	public static void DSPVPChangeAtk(ePuzzleElement iElement, ePuzzleElement iSubElement, ePuzzleElement iSubElement2nd, ePuzzleCamp iCamp, ref int iAtk, ref int iSubAtk, ref int iSubAtk2nd)
	{
		if(GManData.mPVPKind == 5 || GManData.mPVPKind == 6)
		{
			if(MCrossServerPVPUI.mRule == 101)
			{ 
				//雷域：火屬性攻擊減半
				if (iElement == ePuzzleElement.Fire) 					iAtk = Mathf.FloorToInt(iAtk / 2f + 0.5f);
				if (iSubElement == ePuzzleElement.Fire) 				iSubAtk = Mathf.FloorToInt(iSubAtk / 2f + 0.5f);
				if (iSubElement2nd == ePuzzleElement.Fire) 				iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd /2f + 0.5f);
			}
			else if(MCrossServerPVPUI.mRule == 102)
			{ 
				//枯木逢春：木屬性攻擊減半
				if (iElement == ePuzzleElement.Wood) 					iAtk = Mathf.FloorToInt(iAtk / 2f + 0.5f);
				if (iSubElement == ePuzzleElement.Wood) 				iSubAtk = Mathf.FloorToInt(iSubAtk / 2f + 0.5f);
				if (iSubElement2nd == ePuzzleElement.Wood)				iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd /2f + 0.5f);
			}
			else if(MCrossServerPVPUI.mRule == 103)
			{
				//陰陽抉擇：光、暗屬性攻擊減半
				if (iElement == ePuzzleElement.Bright) 					iAtk = Mathf.FloorToInt(iAtk / 2f + 0.5f);
				// Bright and Dark are tested separately, but one element matches at most one of
				// them, so a value is halved at most once.
				if (iElement == ePuzzleElement.Dark) 					iAtk = Mathf.FloorToInt(iAtk / 2f + 0.5f);
				
				if (iSubElement == ePuzzleElement.Bright) 				iSubAtk = Mathf.FloorToInt(iSubAtk / 2f + 0.5f);
				if (iSubElement == ePuzzleElement.Dark) 				iSubAtk = Mathf.FloorToInt(iSubAtk / 2f + 0.5f);
				
				if (iSubElement2nd == ePuzzleElement.Bright) 			iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd /2f + 0.5f);
				if (iSubElement2nd == ePuzzleElement.Dark) 				iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd /2f + 0.5f);
			}
			else if(MCrossServerPVPUI.mRule == 105)
			{ 
				//乾坤一擲：水屬性攻擊減半
				if (iElement == ePuzzleElement.Water) 					iAtk = Mathf.FloorToInt(iAtk / 2f + 0.5f);
				if (iSubElement == ePuzzleElement.Water) 				iSubAtk = Mathf.FloorToInt(iSubAtk / 2f + 0.5f);
				if (iSubElement2nd == ePuzzleElement.Water) 			iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd /2f + 0.5f);
			}
			else if(MCrossServerPVPUI.mRule == 106)
			{ 
				//一統江湖：蜀國攻擊提升1.5倍
				if (iCamp == ePuzzleCamp.Shu) { 	
					iAtk = Mathf.FloorToInt(iAtk * 1.5f + 0.5f);
					iSubAtk = Mathf.FloorToInt(iSubAtk * 1.5f + 0.5f);
					iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd * 1.5f + 0.5f);
				}
			}
			else if(MCrossServerPVPUI.mRule == 107)
			{ 
				//一統江湖：魏國攻擊提升1.5倍
				if (iCamp == ePuzzleCamp.Wei) {
					iAtk = Mathf.FloorToInt(iAtk * 1.5f + 0.5f);
					iSubAtk = Mathf.FloorToInt(iSubAtk * 1.5f + 0.5f);
					iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd * 1.5f + 0.5f);
				}
			}
			else if(MCrossServerPVPUI.mRule == 108)
			{ 
				//一統江湖：吳國攻擊提升1.5倍
				if (iCamp == ePuzzleCamp.Wu){ 	
					iAtk = Mathf.FloorToInt(iAtk * 1.5f + 0.5f);
					iSubAtk = Mathf.FloorToInt(iSubAtk * 1.5f + 0.5f);
					iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd * 1.5f + 0.5f);
				}
			}
			else if(MCrossServerPVPUI.mRule == 109)
			{ 
				//一統江湖：其他國攻擊提升1.5倍
				if (iCamp == ePuzzleCamp.Other) {
					iAtk = Mathf.FloorToInt(iAtk * 1.5f + 0.5f);
					iSubAtk = Mathf.FloorToInt(iSubAtk * 1.5f + 0.5f);
					iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd * 1.5f + 0.5f);
				}
			}
			else if(MCrossServerPVPUI.mRule == 110)
			{ 
				//一統江湖：蜀國攻擊減半
				if (iCamp == ePuzzleCamp.Shu){
					iAtk = Mathf.FloorToInt(iAtk / 2f + 0.5f);
					iSubAtk = Mathf.FloorToInt(iSubAtk / 2f + 0.5f);
					iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd / 2f + 0.5f);
				}
			}
			else
			{
				//雷域：火屬性攻擊減半
				if (iElement == ePuzzleElement.Fire) 					iAtk = Mathf.FloorToInt(iAtk / 2f + 0.5f);
				if (iSubElement == ePuzzleElement.Fire) 				iSubAtk = Mathf.FloorToInt(iSubAtk / 2f + 0.5f);
				if (iSubElement2nd == ePuzzleElement.Fire) 				iSubAtk2nd = Mathf.FloorToInt(iSubAtk2nd / 2f + 0.5f);
			}
		}
	}
}
