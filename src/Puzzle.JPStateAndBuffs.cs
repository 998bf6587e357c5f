/*
 * Runs a per-frame PvE puzzle battle state machine on mState, but only when DefineCenter.sIsJapan
 * is set and the map mode is 0. The state moves from stage and round setup through dragging,
 * determination, dispelling, falling elements, drops, prize and quit, and several cases only start
 * a coroutine without changing mState. Buff slot 178 of the first PvE player is a countdown that
 * limits the drag phase and is shown on mJPBossCountdown. CalculateGlobalBuffs merges chosen
 * skill-buff effects from pets and enemies into mGlobalBuff, which fills up to six icons built by
 * InitGlobalBuffDisplay. Clicking an icon calls ShowSkillRounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Puzzle : MonoBehaviour
{
	/// <summary>
	/// The stat a CalcStats bonus is weighted for (its aBonusType): HP 5, attack 2, recovery 1 per
	/// bonus point.
	/// </summary>
	public enum eStatsType
	{
		HP = 0,
		AT = 1,
		RE = 2
	}

	/// <summary>
	/// Battle steps that JPUpdatePvEState switches on; none, Downing and Attack do nothing there.
	/// </summary>
	public enum eState
	{
		none,
		AllStageInit,
		StageInit,
		Walk,
		StageLoad,
		RoundInit,
		AutoSkill,
		Skill,
		AfterSkill,
		WaitDrag,
		ShowBoss,
		Drag,
		BeforeDetermine,
		Determine,
		DisPei,
		Down,
		Downing,
		Combo,
		Attack,
		EnemyAtk,
		PassiveSkill,
		RoundFinish,
		AllKill,
		Drop,
		StageFinish,
		ShowEnding,
		Prize,
		AutoDetermine,
		WaitSelectAuto,
		WaitSelectAutoBuild,
		Quit,
		JPDetermine,
		WaitContinue,
		WaitDragChg
	}

	/// <summary>
	/// A separate step set for PvP fights, with a Btn and an Up value for each action.
	/// </summary>
	public enum ePvPState
	{
		none,
		StageInit,
		PoolInit,
		RoundInit,
		Prepare,
		DragPet,
		BtnSkill,
		BtnDetermine,
		BtnDisPei,
		BtnAtk,
		BtnDown,
		BtnAllKill,
		UpSkill,
		UpDetermine,
		UpDisPei,
		UpAtk,
		UpDown,
		UpAllKill,
		IsAllEleEpy,
		Downing,
		UsingSkill,
		Quit,
		ShowEnding,
		Complete
	}

	/// <summary>
	/// Like ePvPState, but adds WaitFormation, the vacant-pet fill steps and GoNextStage.
	/// </summary>
	public enum eSiegePvEState
	{
		none,
		WaitFormation,
		StageInit,
		PoolInit,
		RoundInit,
		Prepare,
		DragPet,
		BtnSkill,
		BtnDetermine,
		BtnDisPei,
		BtnAtk,
		BtnDown,
		BtnAllKill,
		FillVacantPet,
		FillingVacantPet,
		UpSkill,
		UpDetermine,
		UpDisPei,
		UpAtk,
		UpDown,
		UpAllKill,
		IsAllEleEpy,
		Downing,
		UsingSkill,
		Quit,
		ShowEnding,
		Complete,
		GoNextStage
	}

	/// <summary>
	/// Runs one step per call, and a case may move mState so that the next call runs a different
	/// step.
	/// </summary>
	private void JPUpdatePvEState()
	{
		if (!DefineCenter.sIsJapan)
		{
			return;
		}
		if (MMapChanSys.Self.mMode != 0)
		{
			return;
		}
		switch (this.mState)
		{
		case Puzzle.eState.none:
			break;
		// VipBuyClearStage is used once and then reset, so the run goes straight to the ending.
		// Otherwise a single-stage run loads its stage and starts the first round in this same
		// call.
		case Puzzle.eState.AllStageInit:
			if (PuzzleConst.VipBuyClearStage)
			{
				PuzzleConst.VipBuyClearStage = false;
				base.StartCoroutine(this.DoShowEnding());
			}
			else
			{
				Puzzle.Self.SetFightSpeed(0);
				base.StartCoroutine(this.PvEAllStageInit());
				if (this.mStage.mStageLen == 1)
				{
					this.StageInit();
					base.StartCoroutine(this.mStage.LoadStage(null));
					this.RoundInit();
				}
			}
			break;
		// Auto play starts when an auto-clear stage is set, or in any round but the last. With
		// mStageLen 3, rounds 0 and 1 start it, and round 2 starts it only if PvEAutoClearStage is
		// nonzero.
		case Puzzle.eState.WaitSelectAuto:
			if (PuzzleConst.PvEAutoClearStage != 0)
			{
				this.mIsPvEAutoPlay = true;
				Puzzle.Self.DoAutoAtk(null);
			}
			if (this.mStage.mRound != this.mStage.mStageLen - 1)
			{
				this.mIsPvEAutoPlay = true;
				Puzzle.Self.DoAutoAtk(null);
			}
			break;
		// Clears the target choice (index -1) and applies the saved auto speed when auto play is
		// on.
		case Puzzle.eState.StageInit:
			base.StartCoroutine(this.DoWalk());
			this.mTargetIdx = -1;
			if (this.mTarget != null)
			{
				this.mTarget.SetActive(false);
			}
			if (this.mIsPvEAutoPlay)
			{
				this.SetFightSpeed(this.mAllFightSpeed.PvEFightSpeedIdx);
			}
			break;
		case Puzzle.eState.StageLoad:
			this.StageInit();
			base.StartCoroutine(this.mStage.LoadStage(null));
			// Setting none makes the load run only once.
			this.mState = Puzzle.eState.none;
			break;
		case Puzzle.eState.RoundInit:
			this.RoundInit();
			// For a player without game-mark bit 1, WarStepTmp 0 to 5 picks the guide step; any
			// other value leaves mStep as it was.
			if (!GMark.Is(GManData.mPlayer.GameMark, 1))
			{
				if (MNewUserGuide.Self.WarStepTmp == 0)
				{
					MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_1;
				}
				else if (MNewUserGuide.Self.WarStepTmp == 1)
				{
					MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_4;
				}
				else if (MNewUserGuide.Self.WarStepTmp == 2)
				{
					MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_6;
				}
				else if (MNewUserGuide.Self.WarStepTmp == 3)
				{
					MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_1;
				}
				else if (MNewUserGuide.Self.WarStepTmp == 4)
				{
					MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_3;
				}
				else if (MNewUserGuide.Self.WarStepTmp == 5)
				{
					MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_5;
				}
			}
			this.mState = Puzzle.eState.WaitDrag;
			this.mFlickerTime = PuzzleConst.GetEleFlickerTime();
			break;
		// Uses at most one pet skill per call: the first pet with an NPC, HP above 0, a skill,
		// mSkillAct set and UseSkill(false, false) true. The state moves to BeforeDetermine only
		// when no pet qualifies.
		case Puzzle.eState.AutoSkill:
		{
			bool skillUsed = false;
			for (int i = 0; i < this.mPetBtn.Length; i++)
			{
				if (this.mPetBtn[i].mNpcID != 0 && this.mPetBtn[i].mHp > 0 && this.mPetBtn[i].mSkill != 0 && this.mPetBtn[i].mSkillAct && this.mPetBtn[i].UseSkill(false, false))
				{
					this.mPetBtn[i].DoUseSkill();
					skillUsed = true;
					break;
				}
			}
			if (!skillUsed)
			{
				this.mState = Puzzle.eState.BeforeDetermine;
			}
			break;
		}
		case Puzzle.eState.AfterSkill:
			if (this.IsEnemyAllKill())
			{
				base.StartCoroutine(this.DoDrop());
			}
			else if (this.mIsPvEAutoPlay)
			{
				this.mState = Puzzle.eState.AutoSkill;
			}
			else
			{
				this.mState = Puzzle.eState.WaitDrag;
			}
			break;
		// In auto play this hands over to AutoSkill. In manual play it runs the countdown,
		// refreshes its digit and flickers the elements when mFlickerTime runs out.
		case Puzzle.eState.WaitDrag:
			if (this.mIsPvEAutoPlay)
			{
				if (this.mTarget != null)
				{
					this.mTarget.SetActive(false);
				}
				this.mTargetIdx = -1;
				this.mPvEAutoPlaying = true;
				base.StartCoroutine(this.SetAutoFightingPlaneVisible(true));
				this.mState = Puzzle.eState.AutoSkill;
				if (this.mJPBossCountdown != null && this.mJPBossCountdown.gameObject.activeSelf)
				{
					this.mJPBossCountdown.gameObject.SetActive(false);
				}
			}
			else
			{
				if (!this.mIsHeroHistory && !this.mAutoFightBtn.gameObject.activeSelf)
				{
					this.mAutoFightBtn.gameObject.SetActive(true);
				}
				base.StartCoroutine(this.SetAutoFightingPlaneVisible(false));
				this.mPvEAutoPlaying = false;
				this.mFlickerTime -= Time.deltaTime;
				// The countdown only runs while it is nonzero, and it shows the countdown sprite
				// while it runs.
				if (Puzzle.Self.mPvEPlayer[0].mBuff[178] != 0f)
				{
					Puzzle.Self.mPvEPlayer[0].mBuff[178] -= Time.deltaTime;
					this.mJPBossCountdown.gameObject.SetActive(true);
				}
				// This also holds every call with no timer, which clears the press tracking. The
				// state changes only if the countdown was visible, meaning a timer has just
				// expired.
				if (Puzzle.Self.mPvEPlayer[0].mBuff[178] <= 0f)
				{
					Puzzle.Self.mPvEPlayer[0].mBuff[178] = 0f;
					if (this.mJPBossCountdown.gameObject.activeSelf)
					{
						Puzzle.Self.mState = Puzzle.eState.BeforeDetermine;
					}
					Puzzle.Self.mJPFirstPress = ePuzzleElement.None;
					Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.None;
					this.mJPBossCountdown.gameObject.SetActive(false);
					Puzzle.Self.mJPPressCount = 0;
				}
				if (this.mJPBossCountdown.gameObject.activeSelf)
				{
					// Rounds to the nearest second: 2.4 gives FloorToInt(2.9) = 2 and 2.6 gives 3.
					// The result indexes ComboNumFName.
					int remainSec = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mBuff[178] + 0.5f);
					this.mJPBossCountdown.spriteName = PuzzleConst.ComboNumFName[remainSec];
				}
				if (this.mFlickerTime <= 0f)
				{
					this.mFlickerTime = PuzzleConst.GetEleFlickerTime();
					base.StartCoroutine(this.FlickerEle());
				}
			}
			break;
		case Puzzle.eState.Drag:
			// The same countdown keeps running while the player drags.
			if (Puzzle.Self.mPvEPlayer[0].mBuff[178] != 0f)
			{
				Puzzle.Self.mPvEPlayer[0].mBuff[178] -= Time.deltaTime;
			}
			// On expiry the dragged element is dropped. Its sprite, found through mIndexMap[col,
			// row], gets its opaque white color back, and the drag and cursor are cleared before
			// the forced BeforeDetermine.
			if (Puzzle.Self.mPvEPlayer[0].mBuff[178] <= 0f && this.mJPBossCountdown.gameObject.activeSelf)
			{
				UISprite mPic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[PuzzleEleBtn.mDragElement.mRange.mCol, PuzzleEleBtn.mDragElement.mRange.mRow]].mPic;
				mPic.color = new Color(1f, 1f, 1f, 1f);
				PuzzleEleBtn.mDragElement = null;
				PuzzleCursor.Clear();
				Puzzle.Self.mPvEPlayer[0].mBuff[178] = 0f;
				Puzzle.Self.mState = Puzzle.eState.BeforeDetermine;
				Puzzle.Self.mJPFirstPress = ePuzzleElement.None;
				Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.None;
				Puzzle.Self.mJPPressCount = 0;
				this.mJPBossCountdown.gameObject.SetActive(false);
			}
			if (this.mJPBossCountdown.gameObject.activeSelf)
			{
				int dragRemainSec = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mBuff[178] + 0.5f);
				this.mJPBossCountdown.spriteName = PuzzleConst.ComboNumFName[dragRemainSec];
			}
			break;
		case Puzzle.eState.BeforeDetermine:
			// Waits while elements are still moving. It then resets the per-pass color-attack
			// flags, and mFirstDetermine marks the first pass.
			if (this.mIsMoveEle)
			{
				break;
			}
			this.mFirstDetermine = true;
			this.mClear3ColorAtkRate = false;
			this.mClear4ColorAtkRate = false;
			this.mClear5ColorAtkRate = false;
			Array.Clear(this.mClearColorAtkRate, 0, this.mClearColorAtkRate.Length);
			if (this.mPvEAutoPlaying)
			{
				this.mState = Puzzle.eState.AutoDetermine;
			}
			else
			{
				this.mState = Puzzle.eState.JPDetermine;
			}
			break;
		case Puzzle.eState.Determine:
			if (!GMark.Is(GManData.mPlayer.GameMark, 1))
			{
				MNewUserGuide.Self.HideTeachUI();
			}
			this.DetermineLine();
			// No new combo on the first pass means nothing was matched, so the enemy attacks. No
			// new combo on a later pass ends the chain through DoComboDouble. A new combo starts a
			// dispel.
			if (this.mCombo == this.mOldCombo)
			{
				if (this.mFirstDetermine)
				{
					base.StartCoroutine(this.DoEnemyAtk());
				}
				else
				{
					base.StartCoroutine(this.DoComboDouble());
				}
			}
			else
			{
				this.mFirstDetermine = false;
				this.mState = Puzzle.eState.DisPei;
				base.StartCoroutine(this.Dispel());
			}
			break;
		case Puzzle.eState.Down:
			// Existing elements fall first, then new ones fill the gaps, then the fall is
			// animated.
			this.DownElement();
			this.AddElement();
			base.StartCoroutine(this.DoDownElement());
			break;
		case Puzzle.eState.Downing:
			break;
		case Puzzle.eState.Attack:
			break;
		case Puzzle.eState.RoundFinish:
			this.RoundFinish();
			this.mState = Puzzle.eState.AllKill;
			break;
		case Puzzle.eState.AllKill:
			if (this.IsEnemyAllKill())
			{
				base.StartCoroutine(this.DoDrop());
			}
			else
			{
				this.mState = Puzzle.eState.RoundInit;
			}
			break;
		case Puzzle.eState.StageFinish:
			if (this.mStage.IsFinish())
			{
				base.StartCoroutine(this.DoShowEnding());
			}
			else
			{
				this.mState = Puzzle.eState.StageInit;
			}
			break;
		// A player still in the guide gets fixed bonus data: WID 9001 and 16 EXP up to WarStepTmp
		// 3, otherwise WID 9002 and 30 EXP. Other players request the bonus for
		// TFileWar.sNowWarID.
		case Puzzle.eState.Prize:
			if (!GMark.Is(GManData.mPlayer.GameMark, 1))
			{
				GMsgWar.mIsGetBonus = true;
				GMsgWar.mBonusData = new TMissonResultSave
				{
					ITAy = new TMissonResultItem[10]
				};
				if (MNewUserGuide.Self.WarStepTmp <= 3)
				{
					GMsgWar.mBonusData.WID = 9001;
					GMsgWar.mBonusData.EXP = 16;
					GMsgWar.mBonusData.MN = 0;
				}
				else
				{
					GMsgWar.mBonusData.WID = 9002;
					GMsgWar.mBonusData.EXP = 30;
					GMsgWar.mBonusData.MN = 0;
				}
				MNewUserGuide.Self.bShowWhenSecondWarUI = false;
				MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());
			}
			else
			{
				if (DefineCenter.sTalkingGame)
				{
					TalkingDataSDK.onCompleted("野战");
				}
				GMsgWar.Send_GetWarBonus_Msg(TFileWar.sNowWarID);
			}
			this.mState = Puzzle.eState.none;
			// Auto-clear stops when the energy cannot cover the cost twice, or when an item count
			// is over its maximum. With a cost of 10, energy 15 gives 10 > 5 and stops it, while
			// energy 20 gives 10 > 10 and keeps it.
			if (PuzzleConst.PvEAutoClearStage != 0)
			{
				DayOfWeek dayOfWeek = GManData.mSeverTime.DotNETDateTime.DayOfWeek;
				ushort energyCost = TFileWar.Self.mWar.FindData(PuzzleConst.PvEAutoClearStage).ENG;
				if (energyCost > GManData.mPlayer.Energy - energyCost)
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
			PuzzleConst.IsEleChange = this.mIsEleChange;
			PuzzleConst.IsEleChange = this.mIsPlayModeChange;
			break;
		case Puzzle.eState.AutoDetermine:
			// mState is set to none before the work starts, so each determine runs once.
			this.mState = Puzzle.eState.none;
			this.PvEAutoDetermine();
			base.StartCoroutine(this.PvEAutoDispel());
			break;
		case Puzzle.eState.JPDetermine:
			this.mState = Puzzle.eState.none;
			base.StartCoroutine(this.JPPvEDispel());
			this.mFirstDetermine = false;
			break;
		case Puzzle.eState.Quit:
			// A standalone build goes to the lobby. A guide player outside the lobby gets
			// game-mark bit 1 set and the server is told; anyone else outside the lobby is sent
			// there.
			if (CSystem.sStandaloneFlag)
			{
				MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLobby());
			}
			else if (!GMark.Is(GManData.mPlayer.GameMark, 1))
			{
				if (MMapChanSys.Self.mScene != EScene.Lobby)
				{
					GMark.Is(ref GManData.mPlayer.GameMark, 1, true);
					GMsgCommon.Send_NewPlayerTeachFin_Msg();
				}
			}
			else if (MMapChanSys.Self.mScene != EScene.Lobby)
			{
				MGameSys.Self.StartCoroutine(MMapChanSys.Self.ToLobby());
			}
			this.mState = Puzzle.eState.none;
			PuzzleConst.IsEleChange = this.mIsEleChange;
			PuzzleConst.IsEleChange = this.mIsPlayModeChange;
			break;
		}
	}

	/// <summary>
	/// Switches to manual attack and opens the auto-attack choice, except in a hero-history fight.
	/// </summary>
	public void JPShowAMAtkUI()
	{
		if (!DefineCenter.sIsJapan)
		{
			return;
		}
		if (MMapChanSys.Self.mMode != 0)
		{
			return;
		}
		if (this.mIsHeroHistory)
		{
			return;
		}
		Puzzle.Self.DoManualAtk(null);
		base.StartCoroutine(this.SetAutoFightingPlaneVisible(false));
		base.StartCoroutine(this.IntoSelectAutoAtk());
		this.mAutoFightBtn.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only with 3D fight NPCs, and each filled pet slot gets its own animation coroutine.
	/// </summary>
	public void JPSetAllPetAnim(eSangoAnim iAnim)
	{
		if (MMapChanSys.Self.mMode != 0)
		{
			return;
		}
		if (!PuzzleConst.Is3DFightNPC)
		{
			return;
		}
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			if (this.mPetBtn[i].mNpcID != 0)
			{
				base.StartCoroutine(this.mPetBtn[i].JPSetModelAnim(iAnim));
			}
		}
	}

	/// <summary>
	/// Loops column by column, but j * MaxCol + i is a row-major index, so each cell is set once.
	/// With MaxCol 6, column 2 row 1 is index 8.
	/// </summary>
	public void JPSetAllParticleAnim(eJPParticleAnim iAnim)
	{
		if (MMapChanSys.Self.mMode != 0)
		{
			return;
		}
		if (!PuzzleConst.IsEleChange)
		{
			return;
		}
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			for (int j = 0; j < PuzzleConst.MaxRow; j++)
			{
				int eleIdx = j * PuzzleConst.MaxCol + i;
				this.mEleSprite[eleIdx].JPSetParticleAnim(iAnim);
			}
		}
	}

	private void SetWeaponLight(bool iVisible)
	{
	}

	/// <summary>
	/// For each listed effect there is at most one pet entry and one enemy entry. Each holds the
	/// highest round among the holders and the buff ID of the last holder in array order. An effect
	/// held by both sides gives two entries, with all pet entries before all enemy entries.
	/// </summary>
	public void CalculateGlobalBuffs()
	{
		int[] buffEffects = new int[]
		{
			301,
			302,
			303,
			304,
			306,
			309,
			310,
			311,
			312,
			313,
			325,
			326,
			327,
			328,
			329,
			330,
			331,
			332,
			333,
			334,
			335,
			336,
			337,
			338,
			344,
			345,
			346,
			347,
			348,
			349,
			350
		};
		this.mGlobalBuff.Clear();
		for (int i = 0; i < buffEffects.Length; i++)
		{
			bool found = false;
			int maxRound = 0;
			ushort buffID = 0;
			for (int j = 0; j < this.mPetBtn.Length; j++)
			{
				float buffIdx = PuzzleSkill.SkillBuffIndex(this.mPetBtn[j], buffEffects[i]);
				if (buffIdx > -1f)
				{
					found = true;
					// maxRound starts at 0, so rounds below 1 are stored as 0, and the byte cast
					// keeps only the low 8 bits.
					if (maxRound < this.mPetBtn[j].mSkillBuff[(int)buffIdx].mRound)
					{
						maxRound = this.mPetBtn[j].mSkillBuff[(int)buffIdx].mRound;
					}
					buffID = this.mPetBtn[j].mSkillBuff[(int)buffIdx].mID;
				}
			}
			if (found)
			{
				PuzzleBuff puzzleBuff = new PuzzleBuff();
				puzzleBuff.mEffect = (ushort)buffEffects[i];
				puzzleBuff.mRound = (byte)maxRound;
				puzzleBuff.mID = buffID;
				this.mGlobalBuff.Add(puzzleBuff);
			}
		}
		for (int k = 0; k < buffEffects.Length; k++)
		{
			bool enemyFound = false;
			int enemyMaxRound = 0;
			ushort enemyBuffID = 0;
			for (int l = 0; l < this.mEnemy.Length; l++)
			{
				float enemyBuffIdx = PuzzleSkill.SkillBuffIndex(this.mEnemy[l], buffEffects[k]);
				if (enemyBuffIdx > -1f)
				{
					enemyFound = true;
					if (enemyMaxRound < this.mEnemy[l].mSkillBuff[(int)enemyBuffIdx].mRound)
					{
						enemyMaxRound = this.mEnemy[l].mSkillBuff[(int)enemyBuffIdx].mRound;
					}
					enemyBuffID = this.mEnemy[l].mSkillBuff[(int)enemyBuffIdx].mID;
				}
			}
			if (enemyFound)
			{
				PuzzleBuff puzzleBuff2 = new PuzzleBuff();
				puzzleBuff2.mEffect = (ushort)buffEffects[k];
				puzzleBuff2.mRound = (byte)enemyMaxRound;
				puzzleBuff2.mID = enemyBuffID;
				this.mGlobalBuff.Add(puzzleBuff2);
			}
		}
		// All six icons are hidden, then the first six entries are shown in order, so entries past
		// six get no icon.
		for (int m = 0; m < 6; m++)
		{
			if (this.mBuffIcons[m] != null)
			{
				this.mBuffIcons[m].gameObject.SetActive(false);
			}
		}
		for (int n = 0; n < this.mGlobalBuff.Count; n++)
		{
			if (n >= 6)
			{
				break;
			}
			if (this.mBuffIcons[n] != null)
			{
				this.mBuffIcons[n].spriteName = "Debuff_2";
				this.mBuffIcons[n].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Called by an icon's UIButtonMessage. The icon's MItem.mIdx equals its mGlobalBuff index,
	/// because icons are filled in list order.
	/// </summary>
	public void ShowSkillRounds(GameObject iGO)
	{
		MInfoBox.Self.OpenCloseInfoBoxObj();
		if (this.mGlobalBuff.Count == 0)
		{
			return;
		}
		MItem component = iGO.GetComponent<MItem>();
		if (component.mIdx >= this.mGlobalBuff.Count)
		{
			return;
		}
		TFileSkillDataC skillData = TFileSkill.Self.mSkill.FindData(this.mGlobalBuff[component.mIdx].mID);
		if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
		{
			// The text is the skill name, the description wrapped by ToNewline(36), and then UI
			// texts 87 and 88 around the round count.
			MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(skillData.NameID) + ":\n" + TUITextManager.Self.GetUIText(skillData.DPTID).ToNewline(36) + "\n" + TUITextManager.Self.GetUIText(87) + this.mGlobalBuff[component.mIdx].mRound.ToString() + TUITextManager.Self.GetUIText(88), null, null, false, false, false, string.Empty, null));
		}
		else
		{
			MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(skillData.NameID) + ":\n" + TUITextManager.Self.GetUIText(skillData.DPTID).ToNewline(36) + "\n" + TUITextManager.Self.GetUIText(87) + this.mGlobalBuff[component.mIdx].mRound.ToString() + TUITextManager.Self.GetUIText(88), null, null, false, false, false, string.Empty, null));
		}
	}

	/// <summary>
	/// Waits until the buff-icon bundle is loaded and its callback has run.
	/// </summary>
	public IEnumerator InitGlobalBuffDisplay()
	{
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.BuffIcon, new GAssetDLoad.TOnAssetBundle(this.InitGlobalBuffDisplayFinishData)));
		yield break;
	}

	private IEnumerator InitGlobalBuffDisplayFinishData(UnityEngine.Object[] iBundle)
	{
		// Waits one frame before building the icons.
		yield return true;
		GameObject aMainObj = iBundle.Build("BuffIcon", "BuffIcon");
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		if (aMainObj == null)
		{
			yield break;
		}
		this.mBuffIconsObj = new GameObject[6];
		this.mBuffIconsObj[0] = aMainObj;
		this.mBuffIcons = new UISprite[6];
		this.mBuffIcons[0] = aMainObj.FindChild("Icon").GetComponent<UISprite>();
		// Icon 0 is the built object itself and icons 1 to 5 are copies of it.
		for (int i = 1; i < 6; i++)
		{
			this.mBuffIconsObj[i] = GBuild.BuildGameObject(aMainObj);
			this.mBuffIcons[i] = this.mBuffIconsObj[i].FindChild("Icon").GetComponent<UISprite>();
		}
		for (int i = 0; i < 6; i++)
		{
			MGameSys.Self.Anchor2D.AddChild(this.mBuffIconsObj[i]);
			// Each icon gets an MItem index, a collider and a click message to ShowSkillRounds on
			// this object, and stays hidden until CalculateGlobalBuffs shows it.
			this.mBuffIconsObj[i].transform.localPosition = new Vector3(295f, 350f - 50f * i, 0f);
			MItem mItem = this.mBuffIcons[i].AddComponent<MItem>();
			mItem.mIdx = (byte)i;
			BoxCollider boxCollider = this.mBuffIcons[i].AddComponent<BoxCollider>();
			UIButtonMessage buttonMessage = this.mBuffIcons[i].AddComponent<UIButtonMessage>();
			buttonMessage.trigger = UIButtonMessage.Trigger.OnClick;
			buttonMessage.target = base.gameObject;
			buttonMessage.functionName = "ShowSkillRounds";
			this.mBuffIcons[i].gameObject.SetActive(false);
		}
		// Icons 0 to 2 stay in a column at x 295 and y 350, 300 and 250. Icons 3 to 5 move to x
		// -295 at the same heights.
		for (int i = 3; i < 6; i++)
		{
			this.mBuffIconsObj[i].transform.localPosition = new Vector3(-295f, 350f - 50f * (i - 3), 0f);
		}
		yield break;
	}
}
