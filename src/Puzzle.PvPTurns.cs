/*
 * Runs the turn sequence of the PvP, Boss and SiegePvE battle modes on the Puzzle component:
 * dropping board elements, each side's attack and skill phases, heals, stage changes and swapping
 * in reserve pets. Most coroutines first write a phase into mSiegePvEState (SiegePvE) or mPvPState
 * (PvP and Boss) and write a follow-up phase when they finish, so code that polls these fields
 * moves the battle on. DoPvPDownElement chains into DoPvPBtnAtk or DoPvPUpAtk. BtnSkill and
 * UpSkill end in a Determine phase, a victory or the next stage, and GoNextPvPStage slides in a
 * new room and ends in StageInit. The mPetBtn, mHelpPetBtn and mEnemy arrays are shared by all of
 * them, and heals change HP before their animation plays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Puzzle : MonoBehaviour {

    /// <summary>
    /// Heals the bottom team from a combo. GetPvPHealEleData has already added the HP by the time
    /// this runs, so the rest is only animation: a light jumps from the combo to each healed pet,
    /// then the pet plays its heal.
    /// </summary>
    public IEnumerator PvPBtnJumpHeal (PuzzleCombo iCombo, sAddEleData iEleCnt)
    {
        TAtkData aData = GetPvPHealEleData(mPetBtn, iEleCnt);

        // If no pet gains HP (for example every living pet is already full), the coroutine ends at
        // once with no light and no wait.
        bool aFound = false;
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (aData.AtkAfter[i] > 0) {
                aFound = true;
                break;
            }
        }
        if (!aFound) {
            yield break;
        }

        for (int i = 0; i < mPetBtn.Length; i++) {
            if (aData.AtkAfter[i] > 0) {
                // The light's element is cleared so the jump is drawn as a plain heal light rather
                // than an element attack.
                mAtkLight[i].mElement = ePuzzleElement.None;
                StartCoroutine(mAtkLight[i].DoJumpMove(iCombo.transform.position, mPetBtn[i].mPosition(), mAtkLightTime));
            }
        }
        // Every jump runs in parallel, so one wait of mAtkLightTime covers all of them before the
        // heal effects start.
        yield return new WaitForSeconds(mAtkLightTime);
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (aData.AtkAfter[i] > 0) {
                StartCoroutine((mPetBtn[i] as PuzzlePvPPet).PlayHeal(aData.AtkAfter[i]));
            }
        }        
        yield return new WaitForSeconds(mBloodMoveTime);
    }

    /// <summary>
    /// Same flow as PvPBtnJumpHeal, but it heals the top team in mEnemy and plays the heal through
    /// PuzzlePvPEnemy. Its loops use mPetBtn.Length as the bound when indexing mEnemy and AtkAfter.
    /// </summary>
    public IEnumerator PvPUpJumpHeal (PuzzleCombo iCombo, sAddEleData iEleCnt)
    {
        TAtkData aData = GetPvPHealEleData(mEnemy, iEleCnt);

        bool aFound = false;
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (aData.AtkAfter[i] > 0) {
                aFound = true;
                break;
            }
        }
        if (!aFound) {
            yield break;
        }

        for (int i = 0; i < mPetBtn.Length; i++) {
            if (aData.AtkAfter[i] > 0) {
                mAtkLight[i].mElement = ePuzzleElement.None;
                StartCoroutine(mAtkLight[i].DoJumpMove(iCombo.transform.position, mEnemy[i].mPosition(), mAtkLightTime));
            }
        }
        yield return new WaitForSeconds(mAtkLightTime);
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (aData.AtkAfter[i] > 0) {
                StartCoroutine((mEnemy[i] as PuzzlePvPEnemy).PlayHeal(aData.AtkAfter[i]));
            }
        }
        yield return new WaitForSeconds(mBloodMoveTime);
    }
    
    /// <summary>
    /// Searches one column from aStartRow upward toward row MaxRow and returns the first row whose
    /// mIndexMap entry is 255 (no sprite), or -1. Rows below MaxRow are never checked.
    /// </summary>
    public int SearchPvPEmptyIdx (int aCol, int aStartRow)
    {
        for (int i = aStartRow; i >= PuzzleConst.MaxRow; i--) {
            if (mIndexMap[aCol, i] == 255) {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Searches one column from aStartRow upward to row 0 and returns the first row that holds a
    /// sprite index, or -1. PvPDownElement uses it to find the sprite that should fall into an
    /// empty row.
    /// </summary>
    public int SearchPvPNonEmptyIdx (int aCol, int aStartRow)
    {
        for (int i = aStartRow; i >= 0; i--) {
            if (mIndexMap[aCol, i] != 255) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Plans the fall for each column that has reserve elements, and does at most 5 gap-fills per
    /// column. The variable named aNonEmptyRow holds the empty target row and aEmptyRow holds the
    /// row of the sprite that falls into it. Each pass starts searching from the last gap found, so
    /// gaps are filled from the bottom up.
    /// </summary>
    public void PvPDownElement ()
    {
        for (int a = 0; a < PuzzleConst.MaxCol; a++) {
            //一路檢查下去進備掉落索引值
            if (mReserveLen[a] != 0) {
                int b;
                int aEmptyRow = 0;
                int aNonEmptyRow = PuzzleConst.MaxRow * 2 - 1;//在有備用元素的情況下 最大是顯示19 (18+1)
                for (b = 1; b <= 5; b++) {
                    // A -1 here means no empty row remains between the current row and MaxRow, so
                    // the column is settled.
                    aNonEmptyRow = SearchPvPEmptyIdx(a, aNonEmptyRow);
                    if (aNonEmptyRow == -1)
                        break;
                    aEmptyRow = SearchPvPNonEmptyIdx(a, aNonEmptyRow);
                    if (aEmptyRow == -1) {
                        break;
                    }
                    // Only the sprite's target is set here. DoPvPDownElement animates the move
                    // later with MoveCorrectPos.
                    mEleSprite[mIndexMap[a, aEmptyRow]].MoveRange(a, aNonEmptyRow);
                    //準備掉落
                }
            }
        }
    }

    /// <summary>
    /// Scans rows from the bottom (MaxRow*2-1) up to MaxRow and returns the first row where columns
    /// 0 to 2 all hold ePuzzleElement.None, or -1 if every row has an element in those columns.
    /// </summary>
    public int FindPvPBtnEmptyRow ()
    {
        for (int aRow = PuzzleConst.MaxRow * 2 - 1; aRow >= PuzzleConst.MaxRow; aRow--) {
            bool aFound = true;
            for (int aCol = 0; aCol <= 2; aCol++) {
                if (mElement[aCol, aRow] != ePuzzleElement.None) {
                    aFound = false;
                    break;
                }
            }
            if (aFound) {
                return aRow;
            }
        }
        return -1;
    }

    /// <summary>
    /// Mirror of FindPvPBtnEmptyRow that checks columns 3 to 5 instead of 0 to 2.
    /// </summary>
    public int FindPvPUpEmptyRow ()
    {
        for (int aRow = PuzzleConst.MaxRow * 2 - 1; aRow >= PuzzleConst.MaxRow; aRow--) {
            bool aFound = true;
            for (int aCol = 3; aCol <= 5; aCol++) {
                if (mElement[aCol, aRow] != ePuzzleElement.None) {
                    aFound = false;
                    break;
                }
            }
            if (aFound) {
                return aRow;
            }
        }
        return -1;
    }

    /// <summary>
    /// Animates the planned drop and then starts the attack phase for one side. iIsBtn true
    /// continues with DoPvPBtnAtk and false with DoPvPUpAtk. Any mode other than SiegePvE, PvP or
    /// Boss logs an error and starts nothing.
    /// </summary>
    public IEnumerator DoPvPDownElement (bool iIsBtn)
    {
        switch (MMapChanSys.Self.mMode) {
        case ePuzzleMode.SiegePvE:
            mSiegePvEState = eSiegePvEState.Downing;
            break;

        case ePuzzleMode.PvP:
        case ePuzzleMode.Boss:
            mPvPState = ePvPState.Downing;
            break;

        default:
            Debug.Log("DoPvPDownElement Error");
            yield break;
        }
        // Waits one frame after the state change before the sprites start moving.
        yield return true;

        // Every sprite is activated and refreshed, and all of them move together over
        // mElementDownTime, so one wait of the same length covers the whole drop.
        for (int i = 0; i < mEleSprite.Length; i++) {
            mEleSprite[i].gameObject.active = true;
            mEleSprite[i].UpdateElement();
            StartCoroutine(mEleSprite[i].MoveCorrectPos(mElementDownTime));
        }
        yield return new WaitForSeconds(mElementDownTime);

        if (iIsBtn) {
            StartCoroutine(DoPvPBtnAtk());
        } else {
            StartCoroutine(DoPvPUpAtk());
        }
    }

    /// <summary>
    /// Bottom team attack phase. Only pets with a nonzero new hit, sub hit or second sub hit
    /// attack. Once every pet's mIsPlaying is false, the state becomes BtnAllKill so the polling
    /// code can check the result.
    /// </summary>
    public IEnumerator DoPvPBtnAtk ()
    {
        switch (MMapChanSys.Self.mMode) {
        case ePuzzleMode.SiegePvE:
            mSiegePvEState = eSiegePvEState.BtnAtk;
            break;

        case ePuzzleMode.PvP:
        case ePuzzleMode.Boss:
            mPvPState = ePvPState.BtnAtk;
            break;

        default:
            Debug.Log("DoPvPBtnAtk Error");
            yield break;
        }

        bool aFound = false;
        // A fresh array of 7 flags is made for each attack phase, so the flags start at false
        // every turn.
        mAlyPlayElementSound = new bool[7];// 紀錄掉落時 是否有點過這個屬性
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (mPetBtn[i].mNewHit != 0 || mPetBtn[i].mNewSubHit != 0 ||
                mPetBtn[i].mNewSubHit2nd != 0) {
                mPetBtn[i].AtkEmeny();
                aFound = true;
            }
        }
        if (aFound) {
            eSangoAnim[] aAnimAy = mPvPBtnLeader.GetAllAtkAnimAry();
            // UnityEngine.Random.Range with int arguments excludes the maximum, so any entry from
            // 0 to Length-1 can be picked. For a 3-entry array that is index 0, 1 or 2.
            eSangoAnim aAnim = aAnimAy[UnityEngine.Random.Range(0, aAnimAy.Length)];
            StartCoroutine(mPvPBtnLeader.PlayAnim(aAnim));
        }

        for (int i = 0; i < mPetBtn.Length; i++) {
            // The blood delta display is hidden on every pet, whether or not that pet attacks.
            mPetBtn[i].mBloodDelta.gameObject.SetActive(false);

            if (mPetBtn[i].mNewHit != 0) {
                StartCoroutine(mPetBtn[i].PlayAtkEmeny());
            }
            if (mPetBtn[i].mNewSubHit != 0) {
                StartCoroutine(mPetBtn[i].PlaySubAtkEmeny());
            }
            if (mPetBtn[i].mNewSubHit2nd != 0) {
                StartCoroutine(mPetBtn[i].PlaySubAtkEmeny2nd());
            }
            // The wait sits inside the loop, so each pet's attacks start 0.1 s after the previous
            // pet's. With 5 pets the last one starts 0.4 s after the first.
            yield return new WaitForSeconds(0.1f);
        }

        // Emeny Hited Anim
        if (aFound) {
            StartCoroutine(mPvPUpLeader.PlayAnim(eSangoAnim.Hited));
        }
        // Polls one frame at a time until every pet has finished, so the state change below
        // happens only after all attack animations end.
        for (int i = 0; i < mPetBtn.Length; i++) {
            while (mPetBtn[i].mIsPlaying) {
                yield return false;
            }
        }

        switch (MMapChanSys.Self.mMode) {
        case ePuzzleMode.SiegePvE:
            mSiegePvEState = eSiegePvEState.BtnAllKill;
            break;

        case ePuzzleMode.PvP:
        case ePuzzleMode.Boss:
            mPvPState = ePvPState.BtnAllKill;
            break;
        }
    }

    /// <summary>
    /// Top team attack phase. Enemies with a nonzero new hit or sub hit attack the pets. When one
    /// does, PlayAtkEmeny is started on all mEnemyNum enemies. In SiegePvE the phase ends in
    /// FillVacantPet, and in PvP and Boss it ends in UpAllKill.
    /// </summary>
    public IEnumerator DoPvPUpAtk ()
    {
        switch (MMapChanSys.Self.mMode) {
        case ePuzzleMode.SiegePvE:
            mSiegePvEState = eSiegePvEState.UpAtk;
            break;

        case ePuzzleMode.PvP:
        case ePuzzleMode.Boss:
            mPvPState = ePvPState.UpAtk;
            break;

        default:
            Debug.Log("DoPvPUpAtk Error");
            yield break;
        }

        bool aFound = false;
        mAlyPlayElementSound = new bool[7];
        for (int i = 0; i < mEnemyNum; i++) {
            if ((mEnemy[i] as PuzzlePvPEnemy).mNewHit != 0 || (mEnemy[i] as PuzzlePvPEnemy).mNewSubHit != 0) {
                (mEnemy[i] as PuzzlePvPEnemy).AtkPet();
                aFound = true;
            }
        }

        // Batch numbers are given out before the attack animations start.
        int aMaxBatch = SetUpAtkBatch();
        if (aFound) {
            eSangoAnim[] aAnimAy = mPvPUpLeader.GetAllAtkAnimAry();
            eSangoAnim aAnim = aAnimAy[UnityEngine.Random.Range(0, aAnimAy.Length)];
            StartCoroutine(mPvPUpLeader.PlayAnim(aAnim));
        }

        // Emeny Atk Emeny
        if (aFound) {
            for (int i = 0; i < mEnemyNum; i++) {
                StartCoroutine((mEnemy[i] as PuzzlePvPEnemy).PlayAtkEmeny());
            }
        }

        // Leader Hited Anim
        if (aFound) {
            StartCoroutine(mPvPBtnLeader.PlayAnim(eSangoAnim.Hited));
        }
        // Waits frame by frame until no enemy is still playing before the state is advanced.
        for (int i = 0; i < mEnemyNum; i++) {
            while ((mEnemy[i] as PuzzlePvPEnemy).mIsPlaying) {
                yield return false;
            }
        }

        switch (MMapChanSys.Self.mMode) {
        case ePuzzleMode.SiegePvE:
            mSiegePvEState = eSiegePvEState.FillVacantPet;
            break;

        case ePuzzleMode.PvP:
        case ePuzzleMode.Boss:
            mPvPState = ePvPState.UpAllKill;
            break;
        }
    }

    /// <summary>
    /// Groups the enemies that will hit and have no batch yet by AtkIdx. Each group gets the next
    /// batch number, starting at 1, and the method returns how many batches it made. Example: four
    /// hitting enemies with AtkIdx 2, 5, 2, 5 get batches 1, 2, 1, 2, and the result is 2. Enemies
    /// with mNewHit 0, or with a batch already set, are left as they are.
    /// </summary>
    public int SetUpAtkBatch ()
    {
        int aMaxBatch = 1;
        for (int i = 0; i < mEnemyNum; i++) {
            if ((mEnemy[i] as PuzzlePvPEnemy).mNewHit != 0 && (mEnemy[i] as PuzzlePvPEnemy).mAtkData.AtkBatch == 0) {
                (mEnemy[i] as PuzzlePvPEnemy).mAtkData.AtkBatch = (byte)aMaxBatch;
                int aIdx = (mEnemy[i] as PuzzlePvPEnemy).mAtkData.AtkIdx;
                // Only enemies after i are checked, because earlier ones were either grouped
                // already or had no hit.
                for (int j = i + 1; j < mEnemyNum; j++) {
                    if ((mEnemy[j] as PuzzlePvPEnemy).mNewHit != 0 && (mEnemy[j] as PuzzlePvPEnemy).mAtkData.AtkBatch == 0 && (mEnemy[j] as PuzzlePvPEnemy).mAtkData.AtkIdx == aIdx) {
                        (mEnemy[j] as PuzzlePvPEnemy).mAtkData.AtkBatch = (byte)aMaxBatch;
                    }
                }
                aMaxBatch++;
            }
        }

        return aMaxBatch - 1;
    }

    /// <summary>
    /// Runs each pet's PvP skill one after another; each yield waits for that skill's coroutine to
    /// finish. Afterwards, SiegePvE waits 1.5 s and moves to the next stage if every enemy is dead,
    /// and PvP or Boss shows victory. Otherwise the state becomes BtnDetermine. In other modes the
    /// state is left as it was.
    /// </summary>
    public IEnumerator BtnSkill ()
    {
        switch (MMapChanSys.Self.mMode) {
        case ePuzzleMode.SiegePvE:
            mSiegePvEState = eSiegePvEState.UsingSkill;
            break;

        case ePuzzleMode.PvP:
        case ePuzzleMode.Boss:
            mPvPState = ePvPState.UsingSkill;
            break;
        }

        for (int i = 0; i < mPetBtn.Length; i++) {
            yield return StartCoroutine(mPetBtn[i].UsePvPSkill());
        }

        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            if (IsEnemyAllKill()) {
                yield return new WaitForSeconds(1.5f);
                StartCoroutine(GoNextPvPStage());
            } else {
                mSiegePvEState = eSiegePvEState.BtnDetermine;
            }
        }
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvP ||
            MMapChanSys.Self.mMode == ePuzzleMode.Boss) {
            if (IsEnemyAllKill()) {
                StartCoroutine(DoPvPShowVictory());
            } else {
                mPvPState = ePvPState.BtnDetermine;
            }

        }
    }
        
    /// <summary>
    /// Runs each enemy's PvP skill in order and waits for each. If every pet is dead, SiegePvE sets
    /// the state to none, while PvP and Boss leave it at UsingSkill. Otherwise the state becomes
    /// UpDetermine.
    /// </summary>
    public IEnumerator UpSkill ()
    {
        switch (MMapChanSys.Self.mMode) {
        case ePuzzleMode.SiegePvE:
            mSiegePvEState = eSiegePvEState.UsingSkill;
            break;

        case ePuzzleMode.PvP:
        case ePuzzleMode.Boss:
            mPvPState = ePvPState.UsingSkill;
            break;
        }

        foreach (PuzzleEnemy aE in mEnemy) {
            yield return StartCoroutine(aE.UsePvPSkill());
        }

        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            if (IsPetAllKill()) {
                mSiegePvEState = eSiegePvEState.none;
            } else {
                mSiegePvEState = eSiegePvEState.UpDetermine;
            }
        }
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvP ||
            MMapChanSys.Self.mMode == ePuzzleMode.Boss) {
            if (IsPetAllKill()) {
                yield break;
            } else {
            mPvPState = ePvPState.UpDetermine;
            }
        }
    }

    /// <summary>
    /// Works out a team heal and applies it to HP at once. The mHeal values of living members are
    /// summed and turned into one amount, aHealA, through PuzzleHum.GetPvPAtk. aHealA is never
    /// reduced, so each living member gets up to the full amount, capped by its missing HP.
    /// Example: aHealA 30 gives a member at 80/100 HP 20 and a member at 50/100 HP 30. The amount
    /// per member is stored in AtkAfter for the heal animations.
    /// </summary>
    private TAtkData GetPvPHealEleData (PuzzleHum[] iHum, sAddEleData iEleCnt)
    {
        int aHeal = 0;
        foreach (PuzzleHum aHum in iHum) {
            if (aHum.mHp > 0) {
                aHeal += aHum.mHeal;
            }
        }
        int aHealA = PuzzleHum.GetPvPAtk(aHeal, iEleCnt);

        TAtkData aData = new TAtkData(false);

        int aBloodIdx = -1;
        for (int i = 0; i < iHum.Length; i++) {
            if (iHum[i].mHp == 0) {
                // Dead members are skipped, so a heal never brings a member back.
                continue;
            }
            aBloodIdx = i;
            int aCnt = Mathf.Min(aHealA, iHum[aBloodIdx].mMaxHp - iHum[aBloodIdx].mHp);
            if (iHum[aBloodIdx].mHp == 0) {
                Debug.Log("Heal Who Error !");
            }
            iHum[aBloodIdx].mHp += aCnt;
            if (IsFileLog) {
                string aTeam;
                string[] aMsg = new string[1];
                // The log names the team by the type of the first member: PuzzlePvPPet means the
                // bottom team, anything else the top team.
                if (iHum[0] is PuzzlePvPPet) {
                    aMsg[0] += "Btn";
                    aTeam = "Btn";
                } else {
                    aMsg[0] += "Up";
                    aTeam = "Up";
                }
                aMsg[0] += " Heal:" + aCnt + " to" + aTeam + aBloodIdx + " Hp:" + iHum[aBloodIdx].mHp;
                AddFileLog(aMsg);
            }
            aData.AtkAfter[aBloodIdx] = aCnt;
            // When aHealA is zero or less, the loop stops after the first living member.
            if (aHealA <= 0) {
                break;
            }
        }
        return aData;
    }

    /// <summary>
    /// Resets the bottom team for a new stage. In SiegePvE the reserve pets in mHelpPetBtn are
    /// reset as well.
    /// </summary>
    private void BtnStageInit ()
    {
        foreach (PuzzlePvPPet aP in mPetBtn) {
            aP.StageInit();
        }
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            foreach (PuzzlePvPPet aP in mHelpPetBtn) {
                aP.StageInit();
            }
        }
    }

    private void UpStageInit ()
    {
        foreach (PuzzlePvPEnemy aP in mEnemy) {
            aP.StageInit();
        }
    }

    /// <summary>
    /// Casting each entry to PuzzlePvPPet requires mPetBtn to hold only PvP pets while this runs.
    /// PvPUpRoundInit has the same requirement for PuzzlePvPEnemy.
    /// </summary>
    public void PvPBtnRoundInit ()
    {
        foreach (PuzzlePetBtn aP in mPetBtn) {
            (aP as PuzzlePvPPet).RoundInit();
        }
    }

    public void PvPUpRoundInit ()
    {
        foreach (PuzzleEnemy aE in mEnemy) {
            (aE as PuzzlePvPEnemy).RoundInit();
        }
    }

    /// <summary>
    /// Moves to the next stage once the enemies' HP bars stop updating. It unloads unused assets,
    /// zooms the camera to 60, and advances mRound. After the last round it shows victory;
    /// otherwise it loads the next room and slides it into view.
    /// </summary>
    private IEnumerator GoNextPvPStage ()
    {
        mSiegePvEState = eSiegePvEState.none;
        StageInit();
        foreach (PuzzleEnemy aE in mEnemy) {
            while (aE.mUpdateBlooding) {
                yield return false;
            }
        }

        // This state is set before the camera zoom and round check so the polling code sees the
        // stage change in progress.
        mSiegePvEState = eSiegePvEState.GoNextStage;

        yield return Resources.UnloadUnusedAssets();
        yield return StartCoroutine(Set3DCameraFovStoF(60f, PuzzleConst.PvPChgFloorFovTime));

        PuzzleStage.Self.mRound++;

        // With mStageLen 3, rounds 0, 1 and 2 are played; the increment from 2 to 3 ends the run
        // with victory.
        if (PuzzleStage.Self.mRound >= PuzzleStage.Self.mStageLen) {
            StartCoroutine(DoPvPShowVictory());
            yield break;
        }

        // Any room left over from an earlier transition is destroyed before a new one is made.
        if (mNewRoom != null) {
            DestroyImmediate(mNewRoom);
            mNewRoom = null;
        }

        string aPrefabName = string.Empty;
        mRoomOpenAnim = string.Empty;
        if (CSystem.sStandaloneFlag) {
            // Random.Range(0, 2) returns 0 or 1, so standalone runs pick one of the two prefabs
            // with equal chance.
            switch (UnityEngine.Random.Range(0, 2)) {
            case 0:
                aPrefabName = "Fmt1";
                break;
            case 1:
                aPrefabName = "Fmt4";
                break;
            }
        } else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            aPrefabName = PuzzleStage.Self.GetSiegePvERoom();
        } else if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || 
            MMapChanSys.Self.mMode == ePuzzleMode.Boss) {
            aPrefabName = mPvP.GetPvPRoom();
        }

        yield return StartCoroutine(PuzzleConst.LoadRoom(aPrefabName));
        // If the chosen room is not found, the default room is loaded so the code below has a
        // bundle to copy.
        if (PuzzleConst.mBundleRoom == null) {
            Debug.Log(aPrefabName + " is not have bundle");
            yield return StartCoroutine(PuzzleConst.LoadRoom(PuzzleConst.DefRoomName));
        }

        Vector3 aOrigPos = PuzzleConst.mBundleRoom.transform.position;
        float aZ = aOrigPos.z;
        mNewRoom = Instantiate(PuzzleConst.mBundleRoom) as GameObject;
        // The new room starts 1.64 above the room origin, keeping the bundle's z value.
        mNewRoom.transform.position = PuzzleConst.RoomOrigPos + new Vector3(0f, 1.64f, aZ);

        // Both rooms are parented to one mover that slides 1.64 down. The old room leaves the view
        // and the new room ends at the room origin's height.
        GameObject MoveObj = new GameObject();
        MoveObj.transform.parent = mUI.transform;
        MoveObj.transform.position = Vector3.zero;
        mNewRoom.transform.parent = MoveObj.transform;
        mRoom.transform.parent = MoveObj.transform;
        foreach (Vector3 aPos in FunMono.Line(Vector3.zero, new Vector3(0f, -1.64f, 0f), 2f)) {
            MoveObj.transform.position = aPos;
            yield return true;
        }

        // The rooms swap roles: the new room becomes mRoom, and the old one goes into mNewRoom and
        // is destroyed. Both are unparented first, so destroying the mover does not take either
        // room with it.
        GameObject aTmpRoom = mRoom;
        mRoom = mNewRoom;
        mRoom.transform.parent = null;
        mNewRoom = aTmpRoom;
        mNewRoom.transform.parent = null;
        if (mNewRoom != null) {
            DestroyImmediate(mNewRoom);
            mNewRoom = null;
        }

        Destroy(MoveObj);

        // This state is set in every mode, but only the SiegePvE state field is changed here.
        mSiegePvEState = eSiegePvEState.StageInit;
    }

    /// <summary>
    /// Cycles forward from the index after mPvPFormationIdx and wraps to 0. It returns the first
    /// pet with HP above 0, or -1. Example: 5 pets and a current index of 3 check 4, 0, 1, 2 and
    /// finally 3.
    /// </summary>
    private int FindNextFormationIdx ()
    {
        int aIdx = mPvPFormationIdx; //開始index
        for (int i = 0; i < mPetBtn.Length; i++) {
            aIdx++;
            if (aIdx >= mPetBtn.Length) {
                aIdx = 0;
            }
            if (mPetBtn[aIdx].mHp > 0) {
                return aIdx; //回傳 可用索引值
            }
        }
        return -1;
    }

    #region UI
    /// <summary>
    /// Start button handler. A press does nothing and the release starts the battle. If the lead
    /// pet at index 0 has no HP, an info box is shown and the battle does not start.
    /// </summary>
    void StartPvP (GameObject go, bool aPress)
    {
        if (aPress)
            return;

        if (mPetBtn[0].mHp == 0) {
            MInfoBox.Self.ShowBox(TUITextManager.Self.GetUIText(200112), string.Empty, TUITextManager.Self.GetUIText(200014), null);
            return;
        }
        StartCoroutine(DoStartPvP());
    }

    /// <summary>
    /// Sets up the battle: links each side's target lists, resets the bottom team, hides the start
    /// and reserve controls in SiegePvE, and shows the speed button. It then preloads and sets both
    /// leader avatars from pet 0 and enemy mPvPEnemyLeaderIdx and plays their Ready animations in
    /// turn. Last, it writes the team log and starts PvPPoolInit.
    /// </summary>
    public IEnumerator DoStartPvP ()
    {
        UpdateEnemyFriend();
        BtnStageInit();
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            foreach (PuzzlePetBtn aP in mHelpPetBtn) {
                aP.gameObject.SetActive(false);
            }
            mStartPvPBtn.SetActive(false);
        }
        UpdateSpeedBtn();
        mSpeedBtn.SetActive(true);

        // Avatar and weapon data are preloaded before SetNPCID and SetWeapon use them.
        yield return StartCoroutine(SangoAvatar.PreLoadNpcID(mPetBtn[0].mNpcID));
        yield return StartCoroutine(SangoAvatar.PreLoadNpcID(mEnemy[mPvPEnemyLeaderIdx].mNpcID));
        yield return StartCoroutine(SangoAvatar.PreLoadWeapon(mEnemy[mPvPEnemyLeaderIdx].mWeapon.ID));

        mPvPBtnLeader.gameObject.SetActive(true);
        mPvPUpLeader.gameObject.SetActive(true);
		
        yield return StartCoroutine(mPvPBtnLeader.SetNPCID(mPetBtn[0].mNpcID, mPetBtn[0].mFlashCard));
        yield return StartCoroutine(mPvPBtnLeader.SetWeapon(mPetBtn[0].mWeapon.ID, true));
        if (mPetBtn[0].mFlashCard) {
            mPvPBtnLeader.SetBossParticleVisible(true);
        }
        yield return StartCoroutine(mPvPUpLeader.SetNPCID(mEnemy[mPvPEnemyLeaderIdx].mNpcID, false));
        yield return StartCoroutine(mPvPUpLeader.SetWeapon(mEnemy[mPvPEnemyLeaderIdx].mWeapon.ID, true));
		
        yield return StartCoroutine(mPvPBtnLeader.PlayAnim(eSangoAnim.Ready));
        yield return StartCoroutine(mPvPUpLeader.PlayAnim(eSangoAnim.Ready));

        // An old log file in the working directory is deleted, so each battle's log starts empty
        // before the team list is written.
        if (IsFileLog && System.IO.File.Exists("FileLog.txt")) {
            System.IO.File.Delete("FileLog.txt");
        }
        FileTeamLog();
        StartCoroutine(PvPPoolInit());
    }

    /// <summary>
    /// Writes a header line for each team, and then every member with a positive NPC ID logs its
    /// own details, top team first.
    /// </summary>
    private void FileTeamLog ()
    {
        if (!IsFileLog) {
            return;
        }
        List<string> aMsg = new List<string>();
        aMsg.Add("UpTeam");
        AddFileLog(aMsg.ToArray());
        for (int i = 0; i < mEnemy.Length; i++) {
            if (mEnemy[i].mNpcID > 0) {
                mEnemy[i].FileHumLog();
            }
        }
        aMsg.Clear();
        aMsg.Add("BtnTeam");
        AddFileLog(aMsg.ToArray());
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (mPetBtn[i].mNpcID > 0) {
                mPetBtn[i].FileHumLog();
            }
        }

        aMsg.Clear();
        aMsg = null;
    }

    /// <summary>
    /// Adds one log entry with four lines: a header and an HP line for each team. A team with
    /// members in slots 0 and 2 gives a line such as "Hp0:120 Hp2:80 ", and empty slots are left
    /// out.
    /// </summary>
    public void FileTeamHpLog ()
    {
        if (!IsFileLog) {
            return;
        }
        List<string> aMsg = new List<string>();
        aMsg.Add("UpTeamHp");
        string str = string.Empty;
        for (int i = 0; i < mEnemy.Length; i++) {
            if (mEnemy[i].mNpcID > 0) {
                str += "Hp" + i +":" + mEnemy[i].mHp + " ";
            }
        }
        aMsg.Add(str);

        aMsg.Add("BtnTeamHp");
        str = string.Empty;
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (mPetBtn[i].mNpcID > 0) {
                str += "Hp" + i + ":" + mPetBtn[i].mHp + " ";
            }
        }
        aMsg.Add(str);

        AddFileLog(aMsg.ToArray());
        aMsg.Clear();
        aMsg = null;
    }
	
    /// <summary>
    /// Sets each combatant's target list and ally list. Enemies target mPetBtn. In SiegePvE the
    /// pets' allies are mPvEPlayer; otherwise they are mPetBtn. FillVacantPet calls this again
    /// after reserves are swapped in.
    /// </summary>
    private void UpdateEnemyFriend ()
    {
        foreach (PuzzleEnemy aE in mEnemy) {
            aE.mEnemy = mPetBtn;
            aE.mFriend = mEnemy;
        }

        foreach (PuzzlePetBtn aB in mPetBtn) {
            aB.mEnemy = mEnemy;
            if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
                aB.mFriend = mPvEPlayer;

            } else {
                aB.mFriend = mPetBtn;

            }
        }
    }

    public void ShowStartPvPBtn ()
    {
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            // The extra music only starts in the final SiegePvE round, where mRound equals
            // mStageLen-1.
            if (mStage.mRound == mStage.mStageLen - 1) {
                mMusic.StartCoroutine(mMusic.PlayBackFormBundle("BgSound/bgm_15"));
            }
        }
        mStartPvPBtn.SetActive(true);
        mSpeedBtn.SetActive(false);
        // Game speed is reset to normal while the game waits for the player to start.
        Time.timeScale = 1f;
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            foreach (PuzzlePetBtn aB in mHelpPetBtn) {
                aB.gameObject.SetActive(true);
            }
        }
        // The start button pulses from scale 1 to 1.1 and back, each way taking 0.7 s, until it is
        // pressed.
        TweenScale aTween = mStartPvPBtn.GetComponent<TweenScale>();
        aTween.style = UITweener.Style.PingPong;
        aTween.duration = 0.7f;
        aTween.from = Vector3.one;
        aTween.to = new Vector3(1.1f, 1.1f, 1f);
        aTween.enabled = true;
        aTween.Play(false);
    }
    #endregion

    /// <summary>
    /// Ends a SiegePvE stage with a win animation. It waits for enemy HP bars to finish, and
    /// outside standalone mode it pays out drops and waits PuzzleEnemy.GetDropTime. It then clears
    /// both leader avatars and moves to the next stage.
    /// </summary>
    public IEnumerator DoPvPDrop ()
    {
        mSiegePvEState = eSiegePvEState.none;
        StartCoroutine(mPvPBtnLeader.PlayAnim(eSangoAnim.Cheer));
        StartCoroutine(mPvPUpLeader.PlayAnim(eSangoAnim.Die));

        bool aFound = false;
        for (int i = 0; i < mEnemyNum; i++) {
            while (mEnemy[i].mUpdateBlooding) {
                yield return true;
            }
        }

        if (!CSystem.sStandaloneFlag) {
            aFound = DoConnectPvPDrop();
        }
        if (aFound) {
            yield return new WaitForSeconds(PuzzleEnemy.GetDropTime);
        }
        mPvPBtnLeader.Clear();
        mPvPUpLeader.Clear();
        StartCoroutine(GoNextPvPStage());
    }

    /// <summary>
    /// Reads the current round's war data for each enemy to give out money and chests. A Bonus of 1
    /// doubles the money: an enemy with mTreasureMoney 50 then adds 100 to mMoney. It always
    /// returns true, so DoPvPDrop always waits for the drop animation.
    /// </summary>
    private bool DoConnectPvPDrop ()
    {
        bool aFound = true;
        int aMulti = 1;
        if (GMsgWar.mSiegeWarData.Bonus == 1) {
            aMulti = 2;
        }
        for (int i = 0; i < mEnemyNum; i++) {
            if (GMark.Is(GMsgWar.mSiegeWarData.DataAy[PuzzleStage.Self.mRound].DataAy[i].MK, 0)) {
                // GMark.GET_SHOW_TREASURE_MONEY   
                StartCoroutine(mEnemy[i].TreasureGet(mEnemy[i].mTreasureMoney * aMulti));
                mMoney += mEnemy[i].mTreasureMoney * aMulti;
            }
            if (GMark.Is(GMsgWar.mSiegeWarData.DataAy[PuzzleStage.Self.mRound].DataAy[i].MK, 1)) {
                // GMark.GET_SHOW_TREASURE_CHEST
                StartCoroutine(mEnemy[i].TokenGet());
            }
        }
        StartCoroutine(DoMoneyMove(PuzzleEnemy.GetDropTime));
        return aFound;
    }

    /// <summary>
    /// Counts bottom slots that hold a pet (NPC ID not 0) with HP left. GetPvPHelpPetNum counts
    /// reserves the same way, and GetPvPAllPetNum adds the two counts.
    /// </summary>
    private int GetPvPPetInWarNum ()
    {
        int aNum = 0;
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (mPetBtn[i].mNpcID != 0 && mPetBtn[i].mHp != 0) {
                aNum++;
            }
        }
        return aNum;
    }

    private int GetPvPHelpPetNum ()
    {
        int aNum = 0;
        for (int i = 0; i < mHelpPetBtn.Length; i++) {
            if (mHelpPetBtn[i].mNpcID != 0 && mHelpPetBtn[i].mHp != 0) {
                aNum++;
            }
        }
        return aNum;
    }

    private int GetPvPAllPetNum ()
    {
        int aNum = 0;
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (mPetBtn[i].mNpcID != 0 && mPetBtn[i].mHp != 0) {
                aNum++;
            }
        }
        for (int i = 0; i < mHelpPetBtn.Length; i++) {
            if (mHelpPetBtn[i].mNpcID != 0 && mHelpPetBtn[i].mHp != 0) {
                aNum++;
            }
        }
        return aNum;
    }

    /// <summary>
    /// Picks a reserve for the bottom slot iNeedHelpPetIdx. It returns -1 if that index is outside
    /// either array, prefers the reserve in the same slot, and otherwise takes the first living
    /// reserve not yet used in iIsChg. iIsChg must be at least as long as mHelpPetBtn.
    /// </summary>
    private int FindHelpPetIdx (int iNeedHelpPetIdx, bool[] iIsChg)
    {
        //   第一頭輸出陣亡 來自後備部隊的呼叫
        int aIdx = -1;
        if (iNeedHelpPetIdx > mPetBtn.GetUpperBound(0)) {
            return aIdx;
        }
        if (iNeedHelpPetIdx > mHelpPetBtn.GetUpperBound(0)) {
            return aIdx;
        }
        if (mHelpPetBtn[iNeedHelpPetIdx].mNpcID != 0 && mHelpPetBtn[iNeedHelpPetIdx].mHp != 0 && !iIsChg[iNeedHelpPetIdx]) {
            return iNeedHelpPetIdx;
        }
        for (int i = 0; i < mHelpPetBtn.Length; i++) {
            if (mHelpPetBtn[i].mNpcID != 0 && mHelpPetBtn[i].mHp != 0 && !iIsChg[i]) {
                return i;
            }
        }
        return aIdx;
    }

    /// <summary>
    /// Fills empty or dead bottom slots with living reserves during SiegePvE and always ends in
    /// UpAllKill. Nothing is done when every slot is in battle or no reserve is alive. It waits
    /// until no pet is in shock, queues one move per filled slot, then waits for the move queue to
    /// empty plus ChangeElementTime. After that it relinks targets and hides the reserve bar.
    /// </summary>
    private IEnumerator FillVacantPet ()
    {
        mSiegePvEState = eSiegePvEState.FillingVacantPet;
        bool aCheck = true;

        int aNum = GetPvPPetInWarNum();
        if (aNum == mPetBtn.Length) {
            aCheck = false;
        }
        if (GetPvPHelpPetNum() == 0) {
            aCheck = false;
        }
        if (!aCheck) {
            mSiegePvEState = eSiegePvEState.UpAllKill;
            yield break;
        }
        foreach (PuzzlePetBtn aP in mPetBtn) {
            while (aP.mShock) {
                yield return null;
            }
        }

        // Marks reserves already used in this pass so two slots never take the same reserve.
        bool[] aIsChg = new bool[mHelpPetBtn.Length];

        bool aFound = false;
        for (int i = 0; i < mPetBtn.Length; i++) {
            if (mPetBtn[i].mNpcID == 0 || mPetBtn[i].mHp == 0) {
                int aIdx = FindHelpPetIdx(i, aIsChg);
                // When no reserve is left, the remaining slots stay empty.
                if (aIdx == -1) {
                    break;
                }
                aFound = true;
                aIsChg[aIdx] = true;
                mHelpPetBtn[aIdx].gameObject.SetActive(true);
                Puzzle.Self.AddPetMoveData((byte)mPetBtn[i].mIndex, (byte)mHelpPetBtn[aIdx].mIndex);
            }
        }

        if (aFound) {
            // The move queue is empty once its end and start markers are equal, so this waits
            // until every queued swap has played.
            while (mPetMoveEnd != mPetMoveStart) {
                yield return null;
            }
            yield return new WaitForSeconds(PuzzleConst.ChangeElementTime);
            UpdateEnemyFriend();
            foreach (PuzzlePetBtn aHelp in mHelpPetBtn) {
                aHelp.gameObject.SetActive(false);
            }       
        }
        mSiegePvEState = eSiegePvEState.UpAllKill;
    }
}
