/*
 * Runs the per-call battle state machines. UpdatePvEState moves mState through the PvE stage,
 * round, drag, determine and dispel cycle, and UpdateSiegePvEState moves mSiegePvEState through
 * the siege button and up phases. Each returns at once unless MMapChanSys.Self.mMode matches its
 * own mode. Many cases only start a coroutine and either park the state at none or leave it as it
 * is; the cases that assign the next state directly act on the following call. GetPvEStageEle
 * picks the element for a refilled cell from the war's Ele_C weights, and the remaining methods
 * handle file logging, the chat icon and panel, fight speed and element sprite refresh.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public partial class Puzzle : MonoBehaviour
{
	/// <summary>
	/// Makes at most one transition per call; Downing, Attack, WaitContinue and none do nothing
	/// here, so mState stays until something else changes it.
	/// </summary>
	void UpdatePvEState()
	{
		if(MMapChanSys.Self.mMode != ePuzzleMode.PvE)
		{
			return;
		}

		switch(mState)
		{
			case eState.none:
				break;

			case eState.AllStageInit:
				// The flag is reset before the ending starts, so a single purchase shows the
				// ending only once.
				if (PuzzleConst.VipBuyClearStage)
				{
					PuzzleConst.VipBuyClearStage = false;
					StartCoroutine(DoShowEnding());
				}
				else
				{
					// Speed goes back to index 0 before stage init; SetFightSpeed skips the button
					// update when the index is already 0.
					Puzzle.Self.SetFightSpeed(0);
					StartCoroutine(PvEAllStageInit());
				}
				break;

			case eState.WaitSelectAuto:
                // Auto play is switched on when an auto-clear stage is set, or when the current
                // war has WKD 1 and the player's NFID is beyond the current war ID. Both checks
                // can pass in the same call, and each then calls DoAutoAtk. mState is not changed
                // in this case.
                if (PuzzleConst.PvEAutoClearStage != 0)
                {
                    mIsPvEAutoPlay = true;
                    Puzzle.Self.DoAutoAtk(null);
                }

                TFileMissonBonusTimeC wMBonusTimeUnit = TFileMBonusTime.Self.mData.FindData(TFileWar.sNowWarID);
                if (TFileWar.Self.mWar.FindData(TFileWar.sNowWarID).WKD == 1 && GManData.mPlayer.NFID > TFileWar.sNowWarID)
                {
                    mIsPvEAutoPlay = true;
                    Puzzle.Self.DoAutoAtk(null);
                }
				break;

			case eState.StageInit:
				StartCoroutine(DoWalk());
				// -1 means no selected target; the target marker is hidden to match.
				mTargetIdx = -1;
				if (mTarget != null)
				{
					mTarget.SetActive(false);
				}

				// Only auto play applies the stored PvE speed index; manual play keeps the current
				// speed.
				if (mIsPvEAutoPlay == true)
				{
                    SetFightSpeed(mAllFightSpeed.PvEFightSpeedIdx);
				}

				break;

			case eState.StageLoad:
				StageInit();
				StartCoroutine(mStage.LoadStage());
				// Parking at none right after starting LoadStage keeps the next call from starting
				// a second load.
				mState = eState.none;
				break;

			case eState.RoundInit:
				RoundInit();
                // While the '\x01' mark is unset, WarStepTmp 0 to 5 selects the guide step; for
                // example 4 gives War_Step_Run2_3. Any other value leaves mStep unchanged.
                if (GMark.Is(GManData.mPlayer.GameMark, (byte)'\x01') == false)
                {
                    if( MNewUserGuide.Self.WarStepTmp == 0)
                        MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_1;
                    else if (MNewUserGuide.Self.WarStepTmp == 1)
                        MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_4;
                    else if (MNewUserGuide.Self.WarStepTmp == 2)
                        MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_6;
                    //second war
                    else if (MNewUserGuide.Self.WarStepTmp == 3)
                        MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_1;
                    else if (MNewUserGuide.Self.WarStepTmp == 4)
                        MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_3;
                    else if (MNewUserGuide.Self.WarStepTmp == 5)
                        MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_5;
                }
			
				mState = eState.WaitDrag;
				// The flicker timer restarts each round and counts down only in the manual
				// WaitDrag branch.
				mFlickerTime = PuzzleConst.GetEleFlickerTime();
				break;

			case eState.AutoSkill:
				// Fires at most one pet skill per call. A pet qualifies only with a nonzero NPC
				// ID, HP above 0, a skill, mSkillAct set and UseSkill(false, false) returning
				// true; short-circuiting means UseSkill runs only for pets that pass the cheaper
				// checks. If a skill fired, the state stays AutoSkill; otherwise it moves on to
				// BeforeDetermine.
				bool wIsDoSkill = false;
                if (!DefineCenter.sSLGGame)
                {
                    for (int i = 0; i < mPetBtn.Length; ++i)
                    {
                        if (mPetBtn[i].mNpcID == 0
                            || mPetBtn[i].mHp <= 0
                            || mPetBtn[i].mSkill == 0
                            || !mPetBtn[i].mSkillAct
                            || !mPetBtn[i].UseSkill(false, false))
                        {
                            continue;
                        }

                        mPetBtn[i].DoUseSkill();

                        wIsDoSkill = true;
                        break;
                    }
                }
                else if (mIsSLGAutoSkill) 
                {
                    // In SLG, pets are scanned in index order only when mIsSLGAutoSkill is set;
                    // otherwise only the pet at mSLGAutoSkillIdx is tried.
                    for (int i = 0; i < mPetBtn.Length; ++i)
                    {
                        if (mPetBtn[i].mNpcID == 0
                            || mPetBtn[i].mHp <= 0
                            || mPetBtn[i].mSkill == 0
                            || !mPetBtn[i].mSkillAct
                            || !mPetBtn[i].UseSkill(false, false))
                        {
                            continue;
                        }

                        mPetBtn[i].DoUseSkill();

                        wIsDoSkill = true;
                        break;
                    }
                }
                else if (mSLGAutoSkillIdx != -1)
                {
                    if (mPetBtn[mSLGAutoSkillIdx].mNpcID != 0
                            && mPetBtn[mSLGAutoSkillIdx].mHp > 0
                            && mPetBtn[mSLGAutoSkillIdx].mSkill != 0
                            && mPetBtn[mSLGAutoSkillIdx].mSkillAct
                            && mPetBtn[mSLGAutoSkillIdx].UseSkill(false, false))
                    {
                        mPetBtn[mSLGAutoSkillIdx].DoUseSkill();
                        wIsDoSkill = true;
                        // The index is cleared only when that pet's skill fires; if it fails the
                        // checks, the index is kept and the state falls through to
                        // BeforeDetermine.
                        mSLGAutoSkillIdx = -1;
                        // This break leaves the switch itself and skips the wIsDoSkill check
                        // below, so the state stays AutoSkill.
                        break;
                    }                    
                }

				if (wIsDoSkill == false)
				{
					mState = eState.BeforeDetermine;
				}

				break;

			case eState.AfterSkill:
				// Killing every enemy takes precedence over returning to auto skills or to the
				// drag wait.
				if (IsEnemyAllKill() == true)
				{
					StartCoroutine(DoDrop());
				}
				else if (mIsPvEAutoPlay == true)
				{
					mState = eState.AutoSkill;
				}
				else
				{
					mState = eState.WaitDrag;
				}

				break;

			case eState.WaitDrag:
				if (DefineCenter.sSLGGame)
				{
					// A pending SLG drag change jumps to WaitDragChg before any throttling.
					if (Puzzle.Self.mIsSLGWaitDragChg)
					{
						mState = eState.WaitDragChg;
						return;
					}

                    // SLG throttles this state: the rest of the case runs only once the summed
                    // deltaTime exceeds TimeScale. With TimeScale 0.25 and deltaTime 0.125, the
                    // first two calls return (0.125 and 0.25 are not above 0.25) and the third
                    // proceeds and resets the sum.
                    mSLGWaitTime += Time.deltaTime;

                    if (mSLGWaitTime <= PuzzleConst.mPvESpeedInfo[0].TimeScale)
                    {
                        return;
                    }

                    mSLGWaitTime = 0.0f;
                }

				if (mIsPvEAutoPlay == true)
				{
					if (mTarget != null)
					{
						mTarget.SetActive(false);
					}

					mTargetIdx = -1;
                    // mPvEAutoPlaying is what BeforeDetermine reads to choose AutoDetermine.
                    mPvEAutoPlaying = true;
					
                    StartCoroutine(SetAutoFightingPlaneVisible(true));
					mState = eState.AutoSkill;

                    if (PuzzleConst.IsEleChange ||
                        PuzzleConst.IsCuteEle)
                    {
                        if (mJPBossCountdown != null &&
                            mJPBossCountdown.gameObject.activeSelf == true)
                        {
                            mJPBossCountdown.gameObject.SetActive(false);
                        }
                    }
				}
				else
				{
                    if (mIsHeroHistory == false)
                    {
                        if (mAutoFightBtn.gameObject.activeSelf == false)
                        {
                            mAutoFightBtn.gameObject.SetActive(true);
                        }
                    }

                    StartCoroutine(SetAutoFightingPlaneVisible(false));
					mPvEAutoPlaying = false;
					mFlickerTime -= Time.deltaTime;

                    // The Combo buff on player 0 acts as a turn countdown in seconds: it drops by
                    // deltaTime while nonzero and is clamped to 0 once it goes negative, which
                    // ends the turn. In EleChange or CuteEle mode, it ends the turn only if the
                    // countdown sprite was showing, and the press tracking is reset either way.
                    if (Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] != 0)
                    {
                        Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] -= Time.deltaTime;
                        if (PuzzleConst.IsEleChange ||
                            PuzzleConst.IsCuteEle)
                        {
                            mJPBossCountdown.gameObject.SetActive(true);
                        }
                    }

                    if (Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] < 0)
                    {
                        Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] = 0;

                        if (PuzzleConst.IsEleChange ||
                            PuzzleConst.IsCuteEle)
                        {
                            if (mJPBossCountdown.gameObject.activeSelf == true)
                            {
                                Self.mState = eState.BeforeDetermine;
                            }

                            Self.mJPFirstPress = ePuzzleElement.None;
                            Self.mCuteEleDir = ePuzzleCuteEleDir.None;
                            mJPBossCountdown.gameObject.SetActive(false);
                            Self.mJPPressCount = 0;
                        }
                        else
                        {
                            Self.mState = eState.BeforeDetermine;
                        }
                    }

                    if (PuzzleConst.IsEleChange ||
                        PuzzleConst.IsCuteEle)
                    {
                        if (mJPBossCountdown.gameObject.activeSelf == true)
                        {
                            // Rounds to the nearest whole second to pick the digit sprite: 2.4
                            // floors 2.9 to 2, and 2.6 floors 3.1 to 3. The result must be a valid
                            // ComboNumFName index.
                            int wSec = Mathf.FloorToInt(Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] + 0.5f);
                            mJPBossCountdown.spriteName = PuzzleConst.ComboNumFName[wSec];
                        }
                    }

					// When the timer reaches zero it restarts before FlickerEle begins, so
					// flickers repeat at GetEleFlickerTime intervals.
					if (mFlickerTime <= 0.0f)
					{
						mFlickerTime = PuzzleConst.GetEleFlickerTime();

						StartCoroutine(FlickerEle());
					}
				}

				break;

			case eState.Drag:
				// The same countdown runs while dragging. On expiry, the dragged element's sprite
				// (found through mIndexMap by column and row) is restored to opaque white, the
				// drag and cursor are cleared, and the board is forced into BeforeDetermine.
				if (Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] != 0)
				{
					Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] -= Time.deltaTime;
				}

				if (Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] < 0)
				{
					UISprite wPicSp = Self.mEleSprite[Self.mIndexMap[PuzzleEleBtn.mDragElement.mRange.mCol, PuzzleEleBtn.mDragElement.mRange.mRow]].mPic;
					wPicSp.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					PuzzleEleBtn.mDragElement = null;
					PuzzleCursor.Clear();

					Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] = 0.0f;
					Self.mState = eState.BeforeDetermine;

                    if (PuzzleConst.IsEleChange ||
                       PuzzleConst.IsCuteEle)
                    {
                        Self.mJPFirstPress = ePuzzleElement.None;
                        Self.mCuteEleDir = ePuzzleCuteEleDir.None;
                        Self.mJPPressCount = 0;
                        mJPBossCountdown.gameObject.SetActive(false);
                    }
				}

                if (PuzzleConst.IsEleChange ||
                    PuzzleConst.IsCuteEle)
                {
                    if (mJPBossCountdown.gameObject.activeSelf == true)
                    {
                        int wSec = Mathf.FloorToInt(Self.mPvEPlayer[0].mBuff[(int)ePuzzleBuff.Combo] + 0.5f);
                        mJPBossCountdown.spriteName = PuzzleConst.ComboNumFName[wSec];
                    }
                }

				break;

			case eState.BeforeDetermine:
                // Stays in BeforeDetermine for as long as elements are still moving.
                if (mIsMoveEle)
                {
					break;
				}

                // Per-resolution flags are reset here, so the first Determine pass can tell a turn
                // with no match from a later pass in a chain.
                mFirstDetermine = true;
                mClear3ColorAtkRate = false;
                mClear4ColorAtkRate = false;
                mClear5ColorAtkRate = false; 
                Array.Clear(mClearColorAtkRate, 0, mClearColorAtkRate.Length); 
				
                // Auto play takes precedence over EleChange, and EleChange over the normal
                // determine.
                if (mPvEAutoPlaying == true)
				{
					mState = eState.AutoDetermine;
				}
                else if (PuzzleConst.IsEleChange)
                {
                    mState = eState.JPDetermine;
                }
				else
				{
					mState = eState.Determine;
				}

				break;

			case eState.Determine:
                if (GMark.Is(GManData.mPlayer.GameMark, (byte)'\x01') == false)
                {
					MNewUserGuide.Self.HideTeachUI();
				}
				
                DetermineLine();

				// When DetermineLine leaves mCombo equal to mOldCombo, the first pass starts the
				// enemy attack and any later pass starts DoComboDouble.
				if (mCombo == mOldCombo)
				{
                    if (mFirstDetermine == true)
                    {
                        StartCoroutine(DoEnemyAtk());
                    }
                    else
                    {                       
                        StartCoroutine(DoComboDouble());
                    }
				}
				else
				{
                    // Clearing mFirstDetermine makes the next pass with an unchanged combo go to
                    // DoComboDouble instead of the enemy attack.
                    mFirstDetermine = false;
					mState = eState.DisPei;
					StartCoroutine(Dispel());
				}

				break;

			case eState.Down:
				// Existing elements are dropped before new ones are added, and only then does the
				// falling animation start.
				DownElement();
				AddElement();
				StartCoroutine(DoDownElement());
				break;

			case eState.Downing:
				break;

			case eState.Attack:
				break;

			case eState.RoundFinish:
				RoundFinish();
				// RoundFinish runs once, and AllKill then chooses between the drop and the next
				// round.
				mState = eState.AllKill;
				break;

			case eState.AllKill:
				if (IsEnemyAllKill())
				{
					StartCoroutine(DoDrop());
				}
				else
				{
					mState = eState.RoundInit;
				}
				break;

			case eState.StageFinish:
				// Unfinished stages loop back to StageInit for the next part.
				if (mStage.IsFinish())
				{
                    StartCoroutine(DoShowEnding());
				}
				else
				{
					mState = eState.StageInit;
				}
				break;

			case eState.Prize:
                // While the '\x01' mark is unset, the bonus is built locally instead of requested:
                // WarStepTmp up to 3 gives WID 9001 and EXP 16, anything higher gives WID 9002 and
                // EXP 30, both with MN 0 and ten item slots, and the game then returns to the
                // lobby.
                if (GMark.Is(GManData.mPlayer.GameMark, (byte)'\x01') == false)
                {
                    GMsgWar.mIsGetBonus = true;
                    TMissonResultSave bonusData = new TMissonResultSave();
                        bonusData.ITAy = new TMissonResultItem[10];
                    if (MNewUserGuide.Self.WarStepTmp <= 3)
                    {
                        bonusData.WID = 9001;
                        bonusData.EXP = (16);
                        bonusData.MN = (0);
                    }
                    else 
                    {
                        bonusData.WID = 9002;
                        bonusData.EXP = (30); 
                        bonusData.MN = (0); 
                    }
					GMsgWar.mBonusData = bonusData;
                    MNewUserGuide.Self.bShowWhenSecondWarUI = false;
                    MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());	
                }
                else
                {
                    if (DefineCenter.sTalkingGame == true)
                    {
                        TalkingDataSDK.onCompleted("野战");
                    }

					GMsgWar.Send_GetWarBonus_Msg(TFileWar.sNowWarID);
                }
                mState = eState.none;

                // Auto-clear continues only if the player holds at least twice the stage's ENG:
                // with ENG 6, Energy 11 gives 6 > 5 and stops it, while Energy 12 keeps it. Item
                // counts above their maximums also stop it.
                if (PuzzleConst.PvEAutoClearStage != 0)
                {
                    System.DayOfWeek wWeek = GManData.mSeverTime.DotNETDateTime.DayOfWeek;
                    ushort wENG = TFileWar.Self.mWar.FindData(PuzzleConst.PvEAutoClearStage).ENG;
                    if (wENG > GManData.mPlayer.Energy - wENG)
                    {
                        PuzzleConst.PvEAutoClearStage = 0;
                    }
                    if (GManData.mNowItemNum > GManData.mMaxItemNum)
                    {
                        PuzzleConst.PvEAutoClearStage = 0;
                    }
                    if (GManData.mNowEItemNum > GManData.mMaxEItemNum)
                    {
                        PuzzleConst.PvEAutoClearStage = 0;
                    }
                }

                PuzzleConst.IsEleChange = mIsEleChange;
                PuzzleConst.IsEleChange = mIsPlayModeChange;
                break;

			case eState.AutoDetermine:
				// Parked at none before the synchronous determine, so the machine waits for
				// PvEAutoDispel.
				mState = eState.none;
				PvEAutoDetermine();
				StartCoroutine(PvEAutoDispel());
				break;

            case eState.JPDetermine:
                mState = eState.none;
                StartCoroutine(JPPvEDispel());
                // Only the first Determine pass of a turn starts an enemy attack on an unchanged
                // combo; JP turns clear the flag here.
                mFirstDetermine = false;
                break;

			case eState.Quit:
                // Standalone goes straight to the lobby. Online with the mark unset and outside
                // the lobby, this sets the mark and sends the teach-finish message but does not
                // start ToLobby here; with the mark set, it goes to the lobby unless already
                // there.
                if (CSystem.sStandaloneFlag)
                {
					MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());	
                }
                else
                {
                    if (GMark.Is(GManData.mPlayer.GameMark, (byte)'\x01') == false)
                    {
                        if (MMapChanSys.Self.mScene != EScene.Lobby)
                        {
                            GMark.Is(ref GManData.mPlayer.GameMark, (byte)'\x01', true); // 設置成玩過教學 才會發送
							GMsgCommon.Send_NewPlayerTeachFin_Msg();
                        }
                    }
                    else
                    {
                        if (MMapChanSys.Self.mScene != EScene.Lobby)
                        {
                            MGameSys.Self.StartCoroutine(MMapChanSys.Self.ToLobby());
                        }
                    }
                }
				mState = eState.none;

                PuzzleConst.IsEleChange = mIsEleChange;
                PuzzleConst.IsEleChange = mIsPlayModeChange;
                break;

            case eState.WaitContinue:
                break;

            case eState.WaitDragChg:
                // Acts only in SLG with a pending change; mIsSLGDragChanging makes sure SLGPetMove
                // is started once per change.
                if (!DefineCenter.sSLGGame)
                {
                    break;
                }

                if (!Self.mIsSLGWaitDragChg)
                {
                    break;
                }

                if (Self.mIsSLGDragChanging == false)
                {
                    StartCoroutine(Self.SLGPetMove());
                    Self.mIsSLGDragChanging = true;
                }
                
                break;
		}
	}

	/// <summary>
	/// Outside PvE, or when Ele_C is null or all zero, the result is a uniform element from 1 to 6
	/// (the int max of Random.Range is exclusive). Otherwise it is a weighted pick: Ele_C {2,0,3}
	/// gives wRatio 5, so wIdx 0 to 1 returns element 1, 2 to 4 returns element 3, and element 2 is
	/// never picked.
	/// </summary>
	ePuzzleElement GetPvEStageEle(int iCol, int iRow)
	{
		// Drawn first so that every early exit has a fallback.
		ePuzzleElement wRand = (ePuzzleElement)(UnityEngine.Random.Range(1, 7));
		
		if (MMapChanSys.Self.mMode != ePuzzleMode.PvE)
		{
			return wRand;
		}

		TFileWarDataC wTFileWar = TFileWar.Self.mWar.FindData(TFileWar.sNowWarID);

		int wRatio = 0;
		bool wIsZero = true;

		if (wTFileWar.Ele_C == null)
		{
			return wRand;
		}
		
		for (int i = 0; i < wTFileWar.Ele_C.Length; ++i)
		{
			wRatio += wTFileWar.Ele_C[i];
			
			if (wTFileWar.Ele_C[i] != 0)
			{
				wIsZero = false;
			}
		}
		
		if (wIsZero)
		{
			return wRand;
		}
		
		int wIdx = UnityEngine.Random.Range(0, wRatio);
		int wCnt = 0;

		// On a mapped board cell in plain PvE, rows 5 to 9 of the cell's column in mComboResult
		// are scanned first. The first entry that is not 128 or 255 and has a nonzero
		// mChangeBigEle is consumed (zeroed) and returned as that value plus 16, ahead of the
		// weighted pick. wIdx has already been drawn by then.
		if (MMapChanSys.Self.mMode == ePuzzleMode.PvE && !PuzzleConst.IsEleChange && !PuzzleConst.IsCuteEle && iCol >= 0 && iRow >= 0 && mIndexMap[iCol, iRow] != 255)
		{
            for (int i = 5; i < 10; ++i)
			{
				if (mComboResult[iCol, i] != 128 && mComboResult[iCol, i] != 255 && mChangeBigEle[mComboResult[iCol, i]] != 0)
				{
					byte wRet = mChangeBigEle[mComboResult[iCol, i]];
					mChangeBigEle[mComboResult[iCol, i]] = 0;
					return (ePuzzleElement)(wRet + 16);
				}
			}
		}

		for (int i = 0; i < wTFileWar.Ele_C.Length; ++i)
		{
			wCnt += wTFileWar.Ele_C[i];
			if (wIdx < wCnt)
			{
				return (ePuzzleElement)((byte)i + 1);
			}
		}

		return wRand;
	}
	
	/// <summary>
	/// Makes at most one siege transition per call; states missing from the switch (such as
	/// Prepare) do nothing here.
	/// </summary>
	void UpdateSiegePvEState()
	{
		if (MMapChanSys.Self.mMode != ePuzzleMode.SiegePvE)
		{
			return;
		}
		
		switch(mSiegePvEState)
		{
			case eSiegePvEState.StageInit:
				Self.SetFightSpeed(0);

				// 設置一個隱藏參數讓雙倍VIP可以自動通關;
				if (PuzzleConst.SiegePvEAuto && GManData.mPlayer.KeepData.VIP >= 3)
				{
					// Jumps straight to the last round and loads the enemy room from
					// GetSiegePvERoom.
					mStage.mRound = mStage.mStageLen - 1;
					string wEnemyRoom = PuzzleStage.Self.GetSiegePvERoom();
					StartCoroutine(PuzzleConst.LoadRoom(wEnemyRoom));
				}
				
				StartCoroutine(PvPStageInit());
				break;

			case eSiegePvEState.RoundInit:
				PvPUpRoundInit();
				PvPBtnRoundInit();
				ShowStartPvPBtn();

				if (PuzzleConst.SiegePvEAuto)
				{
					StartCoroutine(DoStartPvP());
				}

				// The with-friend flag is used once: it sends this round to Complete and is
				// cleared. Otherwise the round waits in Prepare at the PvP speed index.
				if (PuzzleConst.SiegePvEAutoWithFriend)
				{
					mSiegePvEState = eSiegePvEState.Complete;
					PuzzleConst.SiegePvEAutoWithFriend = false;
				}
				else
				{
					mSiegePvEState = eSiegePvEState.Prepare;
                    SetFightSpeed(mAllFightSpeed.PvPFightSpeedIdx);
				}
				break;

			case eSiegePvEState.BtnSkill:
                // Each enemy is told to defend before the button-side skills; UpSkill tells them
                // to ready instead.
                foreach (PuzzleEnemy wEnemy in mEnemy)
                {
                    if ((PuzzlePvPEnemy)wEnemy != null)
                    {
                        ((PuzzlePvPEnemy)wEnemy).DoDef();
                    }
                }

				StartCoroutine(BtnSkill());
				break;

			case eSiegePvEState.BtnDetermine:
				PvPBtnRoundInit();
				// The Btn and Up flows mirror each other; true selects the button side and false
				// the up side in DeterminePvP, PvPDispei and DoPvPDownElement.
				DeterminePvP(true);
				mSiegePvEState = eSiegePvEState.BtnDisPei;
				StartCoroutine(PvPDispei(true));
				break;

			case eSiegePvEState.BtnDown:
				PvPDownElement();
				AddPvPBtnEle();
				StartCoroutine(DoPvPDownElement(true));
				break;
				
			case eSiegePvEState.BtnAllKill:
				if (IsEnemyAllKill())
				{
					StartCoroutine(DoPvPDrop());
				}
				else
				{
					mSiegePvEState = eSiegePvEState.UpSkill;
				}
				break;

			case eSiegePvEState.UpSkill:
                foreach (PuzzleEnemy wEnemy in mEnemy)
                {
                    if ((PuzzlePvPEnemy)wEnemy != null)
                    {
                        ((PuzzlePvPEnemy)wEnemy).DoReady();
                    }
                }
                
				StartCoroutine(UpSkill());
				break;
				
			case eSiegePvEState.UpDetermine:
				PvPUpRoundInit();
				DeterminePvP(false);
				mSiegePvEState = eSiegePvEState.UpDisPei;
				StartCoroutine(PvPDispei(false));
				break;

			case eSiegePvEState.UpDown:
				PvPDownElement();
				AddPvPUpEle();
				StartCoroutine(DoPvPDownElement(false));
				break;

			case eSiegePvEState.FillVacantPet:
				//這個的作用是 補血 後要補上空缺
				StartCoroutine(FillVacantPet());
				break;
				
			case eSiegePvEState.UpAllKill:
				if (IsPetAllKill())
				{
					StartCoroutine(DoPvPShowDead());
				}
				else
				{
					// When pets survive, the loop goes IsAllEleEpy, then BtnSkill, and the pool is
					// rebuilt only when every element is empty.
					mSiegePvEState = eSiegePvEState.IsAllEleEpy;
				}
				break;
	
			case eSiegePvEState.IsAllEleEpy:
				if (IsAllEleEmpty())
				{
					StartCoroutine(PvPPoolInit());
				}
				else
				{
					mSiegePvEState = eSiegePvEState.BtnSkill;
				}
				break;

			case eSiegePvEState.Quit:
				if (CSystem.sStandaloneFlag)
				{
					MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());	
				}
				else
				{
					if (MMapChanSys.Self.mScene != EScene.Lobby)
					{
						MGameSys.Self.StartCoroutine(MMapChanSys.Self.ToLobby());
					}
				}
				
				// Parked at none after the lobby request so that the coroutine is not started
				// again.
				mSiegePvEState = eSiegePvEState.none;
				break;

			case eSiegePvEState.Complete:
				if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
				{
					GMsgWar.Send_GetWarBonus_Msg(TFileWar.sNowWarID);
				}
				else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
				{
					// Siege bonuses are requested with the player's NPID instead of the current
					// war ID.
					GMsgWar.Send_GetWarBonus_Msg(GManData.mPlayer.NPID);
				}
				
				mSiegePvEState = eSiegePvEState.none;
				break;
		}
	}

	IEnumerator WaitToPoolInit()
	{
		// Parks the machine at none so that no siege transition runs during the one-second
		// scaled-time wait.
		mSiegePvEState = eSiegePvEState.none;
		yield return new WaitForSeconds(1);
		StartCoroutine(PvPPoolInit());
	}
	

	/// <summary>
	/// Appends each string as its own line to FileLog.txt, a path relative to the working
	/// directory; the file is created if missing. Does nothing unless IsFileLog is set.
	/// </summary>
	static public void AddFileLog(string[] aStrAy)
	{
        if (IsFileLog == false)
        {
            return;
        }

        using (StreamWriter writer = new StreamWriter("FileLog.txt", true))
        {
            foreach (string content in aStrAy)
            {
                writer.WriteLine(content);
            }
            writer.Close();
        }
	}


	/// <summary>
	/// Shows the chat root and info box; the chat manager is built on first use and reused after
	/// that.
	/// </summary>
	void OpenChatEvent()
	{
		MGameSys.Self.mChatRoot.SetActive(true);
		MGameSys.Self.SetInfoBox();
		
		if (TChatMgr.Self == null)
		{
			MGameSys.DoStartCoroutine(BuildChatUI());	
		}
		else
		{
			OpenChatUI();
		}
	}
	
	IEnumerator BuildChatUI()
	{
		// The connect indicator with channel 1 is opened before TChatMgr.Init and closed after it,
		// and only then is the chat panel shown.
		TConnectManager.Self.Open(true, 1);
		yield return MGameSys.DoStartCoroutine(TChatMgr.Init());
		TConnectManager.Self.Open(false, 1);
		OpenChatUI();
	}
	
	void OpenChatUI()
	{
		TChatMgr.Self.mChatUI.gameObject.SetActive(true);
		TChatMgr.Self.mChatUI.LookNewMsg();
	}
	
	/// <summary>
	/// With new messages, the icon ping-pongs toward red every 0.8 s; otherwise it tweens to white
	/// and is also set straight to mOriColor.
	/// </summary>
	public void CheckNewMsg()
	{
		if (MChatUI.HaveNewMsg())
		{
			mChatIcon.GetComponent<TweenColor>().enabled = true;
			TweenColor.Begin(mChatIcon.gameObject, 0.8f, Color.red);
			mChatIcon.GetComponent<TweenColor>().style = UITweener.Style.PingPong;
		}
		else
		{
			TweenColor.Begin(mChatIcon.gameObject, 0.8f, Color.white);
			mChatIcon.color = mOriColor;
		}
	}

	/// <summary>
	/// UpdateSpeedBtn runs only when the index actually changes, so repeated calls with the same
	/// index cost nothing.
	/// </summary>
	public void SetFightSpeed(byte iSpeedIdx)
	{
		if (mSpeedBtnIdx == iSpeedIdx)
		{
			return;
		}

		mSpeedBtnIdx = iSpeedIdx;
		UpdateSpeedBtn();
	}

    public void JPChangeElePic()
    {
        if (MMapChanSys.Self.mMode != 0) // war
            return;
        if (PuzzleConst.IsEleChange)
        {
            return;
        }

        // Refreshes every cell's sprite; indices are row-major, so with MaxCol 6 the cell at
        // column 2, row 1 is sprite 1 × 6 + 2 = 8.
        for (int i = 0; i < PuzzleConst.MaxCol; ++i)
        {
            for (int j = 0; j < PuzzleConst.MaxRow; ++j)
            {
                int idx = j * PuzzleConst.MaxCol + i;
                mEleSprite[idx].UpdateElement();
            }
        }
    }
}
