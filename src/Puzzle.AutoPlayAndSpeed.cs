/*
 * Drives a puzzle battle's auto-play and manual toggles, the automatic clearing of marked board
 * cells with their combo, attack and heal animations, and the fight-speed button. DoAutoAtk and
 * DoManualAtk set the mode flags and mState, then pick a speed index and call UpdateSpeedBtn,
 * which sets Time.timeScale. The Determine methods fill mComboResult, and the Dispel coroutines
 * read it, clear cells, track removals per column in mReserveLen and drive mComboText, mCombo and
 * the pet counters. Each Dispel ends by setting mState to Down. Speed choices are written to disk
 * through SaveFightSpeed, and the two Max helpers cap them by VIP and level.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
public partial class Puzzle : MonoBehaviour
{
    public void DoAutoAtk(GameObject go)
    {
        // If a TMovie instance is present, its player is skipped before the mode changes.
        if (TMovie.Self != null) {
            TMovie.Self.mPlayer.Skip ();
        }

        // StartHeroHistory sets this state while it builds the auto avatar, and it sets StageInit
        // again when it finishes, so clicks during the build are ignored.
        if (mState == eState.WaitSelectAutoBuild)
            return;

        // In the SLG variant only mIsSLGAutoSkill is switched on, and mIsPvEAutoPlay is left as it
        // is.
        if ( DefineCenter.sSLGGame )
        {
            mIsSLGAutoSkill = true;
            // Index 1 of AutoAtkBtnStr is the sprite for auto on, and DoManualAtk uses index 0.
            mAutoFightBtnPic.spriteName = PuzzleConst.AutoAtkBtnStr[1];
            if (mState == eState.WaitSelectAuto)
            {
                // The selection panel closes in a coroutine that runs alongside, and the state
                // change below happens at once without waiting for its animation.
                StartCoroutine(EndAutoFightSelect());
            }
            mState = eState.StageInit;
            mSpeedBtn.SetActive(true);
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
            {
                // An index below the highest tier the player qualifies for is replaced by the
                // index saved for this mode, and an index already at or above that tier is kept.
                // Example: max tier 2, current 0, saved 1 gives 1; current 2 stays 2.
                if (mSpeedBtnIdx < GetPvEMaxSpeelInfoIdx())
                    mSpeedBtnIdx = mAllFightSpeed.PvEFightSpeedIdx;
            }
            else
            {
                if (mSpeedBtnIdx < GetPvPMaxSpeelInfoIdx())
                    mSpeedBtnIdx = mAllFightSpeed.PvPFightSpeedIdx;
            }

            // UpdateSpeedBtn reads the speed table at mSpeedBtnIdx and applies its TimeScale, so
            // auto play starts at the chosen speed.
            UpdateSpeedBtn();
            // These two children of the fighting plane are shown here and hidden by DoManualAtk,
            // so they mark whether SLG auto skill is on.
            mAutoFightingPlane.FindChild("FightWord").gameObject.SetActive(true);
            mAutoFightingPlane.FindChild("Dot").gameObject.SetActive(true);
        }
        else
        {
            // Outside SLG, mIsPvEAutoPlay is the flag that EndAutoFightSelect reads to choose
            // which avatar cheers, so it is set before that coroutine starts.
            mIsPvEAutoPlay = true;
            mAutoFightBtnPic.spriteName = PuzzleConst.AutoAtkBtnStr[1];
            if (mState == eState.WaitSelectAuto)
            {
                StartCoroutine(EndAutoFightSelect());
                if (DefineCenter.sIsJapan)
                {
                    // On the last round the state goes to RoundInit, otherwise to StageInit.
                    // Example: mStageLen 3 and mRound 2 gives RoundInit.
                    if (mStage.mRound == mStage.mStageLen - 1)
                        mState = eState.RoundInit;
                    else
                        mState = eState.StageInit;
                    if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                    {
                        // JPChangeElePic runs only in PvE, after the state is chosen.
                        JPChangeElePic();
                    }
                }
                else
                {
                    mState = eState.StageInit;
                }
            }
            // The speed button is shown whether or not the selection panel was open.
            mSpeedBtn.SetActive(true);
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
            {
                if (mSpeedBtnIdx < GetPvEMaxSpeelInfoIdx())
                    mSpeedBtnIdx = mAllFightSpeed.PvEFightSpeedIdx;
            }
            else
            {
                if (mSpeedBtnIdx < GetPvPMaxSpeelInfoIdx())
                    mSpeedBtnIdx = mAllFightSpeed.PvPFightSpeedIdx;
            }
            UpdateSpeedBtn();
        }
    }
    private void DoManualAtk(GameObject go)
    {
        if (TMovie.Self != null) {
            TMovie.Self.mPlayer.Skip ();
        }

        // Same guard as DoAutoAtk: nothing changes while the auto avatar is still being built.
        if (mState == eState.WaitSelectAutoBuild)
            return;

        if (DefineCenter.sSLGGame)
        {
            mIsSLGAutoSkill = false;
            mAutoFightBtnPic.spriteName = PuzzleConst.AutoAtkBtnStr[0];
            if (mState == eState.WaitSelectAuto)
            {
                StartCoroutine(EndAutoFightSelect());
            }
            mState = eState.StageInit;
            mSpeedBtn.SetActive(true);
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
            {
                if (mSpeedBtnIdx < GetPvEMaxSpeelInfoIdx())
                    mSpeedBtnIdx = mAllFightSpeed.PvEFightSpeedIdx;
            }
            else
            {
                if (mSpeedBtnIdx < GetPvPMaxSpeelInfoIdx())
                    mSpeedBtnIdx = mAllFightSpeed.PvPFightSpeedIdx;
            }

            UpdateSpeedBtn();
            // Hiding these children undoes what DoAutoAtk showed for SLG auto skill.
            mAutoFightingPlane.FindChild("FightWord").gameObject.SetActive(false);
            mAutoFightingPlane.FindChild("Dot").gameObject.SetActive(false);
        }
        else
        {
            // Manual play outside SLG hides the speed button and forces normal speed, so no
            // earlier speed choice stays in effect.
            mSpeedBtn.SetActive(false);
            Time.timeScale = 1f;
            mIsPvEAutoPlay = false;
            mAutoFightBtnPic.spriteName = PuzzleConst.AutoAtkBtnStr[0];
            if (mState == eState.WaitSelectAuto)
            {
                StartCoroutine(EndAutoFightSelect());
                if (DefineCenter.sIsJapan)
                {
                    if (mStage.mRound == mStage.mStageLen - 1)
                        mState = eState.RoundInit;
                    else
                        mState = eState.StageInit;
                    if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                    {
                        JPChangeElePic();
                    }
                }
                else
                {
                    mState = eState.StageInit;
                }
            }
            // In PvE the fight speed is also reset through SetFightSpeed(0), after the state has
            // been chosen.
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
            {
                SetFightSpeed(0);
            }
        }
    }
    /// <summary>
    /// The losing avatar cries while the chosen one cheers, and only the cheer is awaited before
    /// the panel changes. The auto avatar is then moved into the fighting plane with the same local
    /// position, rotation and scale that StartHeroHistory gives it.
    /// </summary>
    IEnumerator EndAutoFightSelect()
    {
        if (mIsPvEAutoPlay)
        {
            StartCoroutine(mManualAvatar.PlayAnim(eSangoAnim.Cry));
            yield return StartCoroutine( mAutoAvatar.PlayAnim(eSangoAnim.Cheer) );
        }
        else
        {
            StartCoroutine(mAutoAvatar.PlayAnim(eSangoAnim.Cry));
            yield return StartCoroutine( mManualAvatar.PlayAnim(eSangoAnim.Cheer) );
        }
        mAutoFightPlane.gameObject.SetActive(false);
        mAutoAvatar.transform.parent = mAutoFightingPlane.transform;
        mAutoAvatar.transform.localPosition = new Vector3(0, -350, -100);
        mAutoAvatar.transform.localEulerAngles = new Vector3(0, 180, 0);
        mAutoAvatar.transform.localScale = new Vector3(2, 2, 2);
        // Outside the Japanese variant the selection plane is destroyed; in that variant it is
        // only deactivated, so it still exists.
        if (!DefineCenter.sIsJapan)
            DestroyObject(mAutoFightPlane.gameObject);
    }
    /// <summary>
    /// Builds the auto avatar from the last pet button's NPC, flash card and weapon, and waits for
    /// each load in turn. The WaitSelectAutoBuild state blocks the toggle buttons until the Ready
    /// animation ends. The method then switches auto play on and sets StageInit. mPetBtn must not
    /// be empty.
    /// </summary>
    IEnumerator StartHeroHistory()
    {
        mState = eState.WaitSelectAutoBuild;
        mAutoAvatar = new GameObject().AddComponent<SangoAvatar>();
        mAutoAvatar.transform.parent = mAutoFightingPlane.transform;
        mAutoAvatar.transform.localPosition = new Vector3(0, -350, -100);
        mAutoAvatar.transform.localEulerAngles = new Vector3(0, 180, 0);
        mAutoAvatar.transform.localScale = new Vector3(2, 2, 2);
        mAutoFightingPlane.SetActive(true);
        yield return StartCoroutine( mAutoAvatar.SetNPCID(mPetBtn[mPetBtn.Length-1].mNpcID, mPetBtn[mPetBtn.Length-1].mFlashCard) );
        yield return StartCoroutine( mAutoAvatar.SetWeapon(mPetBtn[mPetBtn.Length -1].mWeapon.ID, true) );
        yield return StartCoroutine(mAutoAvatar.PlayAnim(eSangoAnim.Ready));
        mSpeedBtn.SetActive(true);
        mIsPvEAutoPlay = true;
        mState = eState.StageInit;
    }
    void PvEAutoDetermine()
    {
        // The length MaxCol * MaxRow * 2 covers the whole two-dimensional array as one flat block,
        // so every cell is zeroed before the bottom row is marked.
        Array.Clear(mComboResult, 0, PuzzleConst.MaxCol * PuzzleConst.MaxRow * 2);
        int aC, aR;
        byte[] aEleResult = new byte[mPvPEleResult.Length + 1];
        // Only the bottom row, the last of MaxRow * 2 rows, is examined.
        aR = PuzzleConst.MaxRow * 2 - 1;
        for (aC = 0; aC < PuzzleConst.MaxCol; aC++)
        {
            // aEleResult counts each element along the row, indexed by the element's byte value.
            // The first cell of an element gets 128, and later cells get the element's own byte
            // value. Example: A, B, A gives 128, 128 and then A's value.
            aEleResult[(byte)mElement[aC, aR]]++;
            if (aEleResult[(byte)mElement[aC, aR]] == 1)
                mComboResult[aC, aR] = 128;
            else
            {
                mComboResult[aC, aR] = (byte)mElement[aC, aR];
            }           
        }
    }
    void JPPvEDetermine()
    {
        // After this clear every cell is zero, so the zero check below passes for each visible
        // cell and only the Lock sprite decides the mark.
        Array.Clear(mComboResult, 0, PuzzleConst.MaxCol * PuzzleConst.MaxRow * 2);
        int aC, aR;
        byte[] aEleResult = new byte[mPvPEleResult.Length + 1];
        // Rows MaxRow through MaxRow * 2 - 1 are the half of the grid that is scanned here.
        for (aR = PuzzleConst.MaxRow; aR < PuzzleConst.MaxRow * 2; aR++)
        {
            for (aC = 0; aC < PuzzleConst.MaxCol; aC++)
            {
                if (mComboResult[aC, aR] == 0)
                {
                    UISprite aSprite = Self.mEleSprite[Self.mIndexMap[aC, aR]].mPic;
                    if (aSprite.spriteName == "Lock")
                        mComboResult[aC, aR] = 128;//bit map
                }
            }
        }
    }
    public IEnumerator PvEAutoDispel()
    {
        Array.Clear(mReserveLen, 0, mReserveLen.Length);   
        // aUseEle counts, by element byte, the elements held by living pets in any of their three
        // slots. Heart is always counted, so heart cells are never thrown away in the first pass.
        int[] aUseEle = new int[7];
        aUseEle[(byte)ePuzzleElement.Heart]++;
        for (int i = 0; i < mPetBtn.Length; i++)
        { 
            if (mPetBtn[i].mHp > 0)
            {
                aUseEle[(byte)mPetBtn[i].mElement]++;
                aUseEle[(byte)mPetBtn[i].mSubElement]++;
                aUseEle[(byte)mPetBtn[i].mSubElement2nd]++;
            }
        }
        int aCnt = 0;
        int aR = PuzzleConst.MaxRow * 2 - 1;
        PuzzleElement aElementBtn;
        int aRow;
        for (int i = 0; i < PuzzleConst.MaxCol; i++)
        {
            // First pass: marked bottom-row cells whose base element no living pet uses are scaled
            // away without combo text, particles or combo count.
            if (mIndexMap[i, aR] != 255 && mElement[i, aR] != ePuzzleElement.None && mComboResult[i,aR] != 0
                && aUseEle[(byte)PuzzleConst.ToOrigElement(mElement[i, aR])] == 0)
            {
                aElementBtn = mEleSprite[mIndexMap[i,aR]];
                StartCoroutine(aElementBtn.GoScaleDisapper());
                // mReserveLen counts removals per column, and each removed button is parked at row
                // MaxRow minus that count. Example: the first removal in a column goes to MaxRow -
                // 1, and a second one goes to MaxRow - 2.
                mReserveLen[i] += 1;
                aRow = PuzzleConst.MaxRow - mReserveLen[i];
                mElement[i, aR] = ePuzzleElement.None;
                aElementBtn.MoveRange(i, aRow);
                aCnt++;
            }
        }
        if (aCnt != 0)
            yield return new WaitForSeconds(mElementDisappearTime + 0.2f);
        aCnt = 0;
        aR = PuzzleConst.MaxRow * 2 - 1;
        for (int i = 0; i < PuzzleConst.MaxCol; i++)
        {
            // Second pass: marked bottom-row cells whose element a living pet uses count as real
            // clears.
            if (mIndexMap[i, aR] != 255 && mElement[i, aR] != ePuzzleElement.None && mComboResult[i, aR] != 0
                && aUseEle[(byte)PuzzleConst.ToOrigElement(mElement[i, aR])] != 0)
            {
                aElementBtn = mEleSprite[mIndexMap[i,aR]];
                if (DefineCenter.sSLGGame && MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                {
                    SLGElementDecRound(aElementBtn.mElement, 1);
                }
                if (DefineCenter.sIsJapan)
                {
                    // aCnt picks one combo text per cleared cell, so mComboText needs at least as
                    // many entries as cleared cells in the row.
                    mComboText[aCnt].SetPos(aElementBtn.transform.localPosition + new Vector3(0, 0, -5.1f));
                }
                else if (DefineCenter.sSLGGame)
                    mComboText[aCnt].transform.localPosition = aElementBtn.transform.localPosition + new Vector3(0,-200, -5.1f);
                else
                    mComboText[aCnt].transform.localPosition = aElementBtn.transform.localPosition + new Vector3(0, 0, -5.1f);
                mComboText[aCnt].mComboCnt = mComboResult[i, aR];
                StartCoroutine(mComboText[aCnt].GoAppear(aElementBtn.mElement));

				// The colour flag and particle arrays are indexed by the base element's byte minus
				// one.
				mClearColorAtkRate[(byte)PuzzleConst.ToOrigElement(aElementBtn.mElement) - 1] = true;
                // mCombo grows by one for each cell cleared in this pass, and the heal formula
                // later reads mCombo - 1.
                mCombo++;
                mClearP[(byte)PuzzleConst.ToOrigElement(aElementBtn.mElement) - 1].transform.position = aElementBtn.transform.position + new Vector3(0, 0, -1);
                mClearP[(byte)PuzzleConst.ToOrigElement(aElementBtn.mElement) - 1].Emit();

                StartCoroutine(aElementBtn.GoDisappear());
                mReserveLen[i] += 1;
                aRow = PuzzleConst.MaxRow - mReserveLen[i];
                mElement[i, aR] = ePuzzleElement.None;
                aElementBtn.MoveRange(i, aRow);
                aCnt++;
            }
        }

        if (aCnt != 0)
            yield return new WaitForSeconds(mElementDisappearTime + 0.2f);

        aCnt = 0;
        // Each visible combo text sends its attack one after another, with a fixed wait between
        // texts. Heart and BigHeart texts stay visible so the heal loops below can still find
        // them.
        foreach (PuzzleCombo aC in mComboText)
        {
            bool aIsBool;
            if (DefineCenter.sIsJapan)
                aIsBool = aC.GetVisible();
            else
                aIsBool = aC.gameObject.activeSelf;
            if (aIsBool)
            {
                StartCoroutine(PvEAutoJumpAtk(aC));//AT!!
                StartCoroutine(mMusic.PlayEffFormStream(mPvEComboSoundStr[UnityEngine.Random.Range(0, mPvEComboSoundStr.Length)], 0.7f));

                if (aC.mElement != ePuzzleElement.Heart && aC.mElement != ePuzzleElement.BigHeart)
                {
                    StartCoroutine(aC.GoDisappear());
                }

                yield return new WaitForSeconds(mElementDisappearTime+0.1f);
                aCnt++;
            }
        }


        int aHealCnt = 0;
        int aBigHealCnt = 0;
        // Counts the visible heart texts, split into big ones (byte value above BigHeart) and
        // normal ones, before any of them are hidden.
        foreach (PuzzleCombo aC in mComboText)
        {
            bool aIsBool;
            if (DefineCenter.sIsJapan)
                aIsBool = aC.GetVisible();
            else
                aIsBool = aC.gameObject.activeSelf;
            if (aIsBool && PuzzleConst.ToOrigElement(aC.mElement) == ePuzzleElement.Heart)
            {
                if ((byte)aC.mElement > (byte)ePuzzleElement.BigHeart)
                    aBigHealCnt++;
                else
                    aHealCnt++;
            }
        }
        int aHeartCnt = 0;
        int aBigHeartCnt = 0;
        foreach (PuzzleCombo aC in mComboText)
        {
            bool aIsBool;
            if (DefineCenter.sIsJapan)
                aIsBool = aC.GetVisible();
            else
                aIsBool = aC.gameObject.activeSelf;
            // Each heart text is hidden as it is reached, but the heal is played only once. That
            // happens on the last heart text, when both running counts match the totals from the
            // loop above.
            if (aIsBool && PuzzleConst.ToOrigElement(aC.mElement) == ePuzzleElement.Heart)
            {
                StartCoroutine(aC.GoDisappear());
                StartCoroutine(mMusic.PlayEffFormStream(mPvEComboSoundStr[UnityEngine.Random.Range(0, mPvEComboSoundStr.Length)], 0.7f));
                if ((byte)aC.mElement > (byte)ePuzzleElement.BigHeart)
                    aBigHeartCnt++;
                else
                    aHeartCnt++;

                if (aHealCnt == aHeartCnt && aBigHealCnt == aBigHeartCnt)
                {
                    yield return StartCoroutine(PvEAutoJumpHeal(aC, aHealCnt, aBigHealCnt));
                }
            }
        }
        // Down is set only after every awaited attack and heal step has finished.
        mState = eState.Down;
    }
    public IEnumerator JPPvEDispel()
    {
        Array.Clear(mReserveLen, 0, mReserveLen.Length);
        // Built the same way as in PvEAutoDispel, but in this coroutine it is never read: every
        // marked cell is cleared.
        int[] aUseEle = new int[7];
        aUseEle[(byte)ePuzzleElement.Heart]++;
        for (int i = 0; i < mPetBtn.Length; i++)
        {
            if (mPetBtn[i].mHp > 0)
            {
                aUseEle[(byte)mPetBtn[i].mElement]++;
                aUseEle[(byte)mPetBtn[i].mSubElement]++;
                aUseEle[(byte)mPetBtn[i].mSubElement2nd]++;
            }
        }
        int aCnt = 0;
        int aR;
        // JPComboEleNum is reset on each text so it can count the cells that share a combo value.
        for (int i = 0; i < mComboText.Length; i++)
            mComboText[i].JPComboEleNum = 0;
        for (aR = PuzzleConst.MaxRow; aR < PuzzleConst.MaxRow * 2; aR++)
        {
            for (int i = 0; i < PuzzleConst.MaxCol; i++)
            {
                if (mIndexMap[i, aR] != 255 && mElement[i, aR] != ePuzzleElement.None && mComboResult[i, aR] != 0)
                {
                    PuzzleElement aElementBtn = mEleSprite[mIndexMap[i, aR]];
                    if (DefineCenter.sIsJapan)
                    {
                        // The combo text is chosen by mComboResult minus one, so all cells with
                        // the same value feed one text, and each cell adds one to that text's
                        // JPComboEleNum.
                        mComboText[mComboResult[i, aR] - 1].SetPos(aElementBtn.transform.localPosition + new Vector3(0, 0, -5.1f));
                    }
                    else
                        mComboText[aCnt].transform.localPosition = aElementBtn.transform.localPosition + new Vector3(0, 0, -5.1f);
                    mComboText[mComboResult[i, aR] - 1].mComboCnt = mComboResult[i, aR];
                    StartCoroutine(mComboText[mComboResult[i, aR] - 1].GoAppear(aElementBtn.mElement));
                    mComboText[mComboResult[i, aR] - 1].JPComboEleNum++;

                    mClearColorAtkRate[(byte)PuzzleConst.ToOrigElement(aElementBtn.mElement) - 1] = true;
                    mClearP[(byte)PuzzleConst.ToOrigElement(aElementBtn.mElement) - 1].transform.position = aElementBtn.transform.position + new Vector3(0, 0, -1);
                    mClearP[(byte)PuzzleConst.ToOrigElement(aElementBtn.mElement) - 1].Emit();

                    StartCoroutine(aElementBtn.GoDisappear());
                    mReserveLen[i]++;
                    int aRow = PuzzleConst.MaxRow - mReserveLen[i];
                    mElement[i, aR] = ePuzzleElement.None;
                    aElementBtn.MoveRange(i, aRow);
                    aCnt++;
                }
            }
        }
        if (aCnt != 0)
            yield return new WaitForSeconds(mElementDisappearTime + 0.2f);
        if (aCnt != 0)
        {
            // mCombo starts at 1 if any cell was cleared, otherwise 0, and then grows by one per
            // visible text. Example: three visible texts after a clear give 4.
            mCombo = 1;
        }
        else
            mCombo = 0;
        aCnt = 0;
        foreach (PuzzleCombo aC in mComboText)
        {
            bool aIsBool;
            if (DefineCenter.sIsJapan)
                aIsBool = aC.GetVisible();
            else
                aIsBool = aC.gameObject.activeSelf;
            if (aIsBool)
            {
                mCombo++;
            }
        }
        foreach (PuzzleCombo aC in mComboText)
        {
            bool aIsBool;
            if (DefineCenter.sIsJapan)
                aIsBool = aC.GetVisible();
            else
                aIsBool = aC.gameObject.activeSelf;
            if (aIsBool)
            {
                // Each visible text attacks with its cell count, so a pet gains the whole group's
                // count in one call.
                StartCoroutine(JPPvEFirstJumpAtk(aC, aC.JPComboEleNum));//AT!!
                StartCoroutine(mMusic.PlayEffFormStream(mPvEComboSoundStr[UnityEngine.Random.Range(0, mPvEComboSoundStr.Length)], 0.7f));
                if (aC.mElement != ePuzzleElement.Heart && aC.mElement != ePuzzleElement.BigHeart)
                {
                    StartCoroutine(aC.GoDisappear());
                }

                yield return new WaitForSeconds(mElementDisappearTime + 0.1f);
                aCnt++;
            }
        }

        int aHealCnt = 0;
        // Heart texts are counted once per cell they hold, and here the element is compared
        // directly without ToOrigElement. Example: two heart texts of 3 and 2 cells give aHealCnt
        // 5.
        foreach (PuzzleCombo aC in mComboText)
        {
            for (int i = 0; i < aC.JPComboEleNum; i++)
            {
                bool aIsBool;
                if (DefineCenter.sIsJapan)
                    aIsBool = aC.GetVisible();
                else
                    aIsBool = aC.gameObject.activeSelf;
                if (aIsBool && aC.mElement == ePuzzleElement.Heart)
                {
                    aHealCnt++;
                }
            }
        }
        int aHeartCnt = 0;
        foreach (PuzzleCombo aC in mComboText)
        {
            for (int i = 0; i < aC.JPComboEleNum; i++)
            {
                bool aIsBool;
                if (DefineCenter.sIsJapan)
                    aIsBool = aC.GetVisible();
                else
                    aIsBool = aC.gameObject.activeSelf;
                if (aIsBool && aC.mElement == ePuzzleElement.Heart)
                {
                    // GoDisappear and the sound start once per cell of the same text. The heal and
                    // the total-combo update run only when the running count reaches the total.
                    StartCoroutine(aC.GoDisappear());
                    StartCoroutine(mMusic.PlayEffFormStream(mPvEComboSoundStr[UnityEngine.Random.Range(0, mPvEComboSoundStr.Length)], 0.7f));
                    aHeartCnt++;

                    if (aHealCnt == aHeartCnt)
                    {
                        yield return StartCoroutine(JPPvEFirstJumpHeal(aC, aHealCnt));
                        Self.mTotalCombo.SetComboNum(aC.mComboCnt);
                    }
                }
            }
        }
        mState = eState.Down;
    }
    /// <summary>
    /// Sends an attack light from the combo text to every living pet that has the text's base
    /// element in any slot. After the flight time it adds one to each matching slot's counter. A
    /// text whose byte value is above BigHeart adds to the second argument, others to the first,
    /// and a pet matching in several slots gains in each.
    /// </summary>
    public IEnumerator PvEAutoJumpAtk(PuzzleCombo iCombo)
    {
        ePuzzleElement aEle = iCombo.mElement;
        for (int i = 0; i < mPetBtn.Length; i++)
        {
            if (mPetBtn[i].mHp > 0)
            {
                if (mPetBtn[i].mElement == PuzzleConst.ToOrigElement(aEle) || mPetBtn[i].mSubElement == PuzzleConst.ToOrigElement(aEle)
                    || mPetBtn[i].mSubElement2nd == PuzzleConst.ToOrigElement(aEle))
                {
                    mAtkLight[i].mElement = ePuzzleElement.None;
                    StartCoroutine(mAtkLight[i].DoJumpMove(iCombo.transform.position, mPetBtn[i].mPosition(), mAtkLightTime));
                }
            }
        }

        yield return new WaitForSeconds(mAtkLightTime);
        for (int i = 0; i < mPetBtn.Length; i++)
        {
            if (mPetBtn[i].mHp > 0)
            {
                if (mPetBtn[i].mElement == PuzzleConst.ToOrigElement(aEle))
                {
                    if ((byte)aEle > (byte)ePuzzleElement.BigHeart)
                        mPetBtn[i].AddPvEAutoEleNum(0, 1);
                    else
                        mPetBtn[i].AddPvEAutoEleNum(1, 0);
                }
                if (mPetBtn[i].mSubElement == PuzzleConst.ToOrigElement(aEle))
                {
                    if ((byte)aEle > (byte)ePuzzleElement.BigHeart)
                        mPetBtn[i].AddPvEAutoSubEleNum(0, 1);
                    else
                        mPetBtn[i].AddPvEAutoSubEleNum(1, 0);
                }
                if (mPetBtn[i].mSubElement2nd == PuzzleConst.ToOrigElement(aEle))
                {
                    if ((byte)aEle > (byte)ePuzzleElement.BigHeart)
                        mPetBtn[i].AddPvEAutoSubEleNum2nd(0, 1);
                    else
                        mPetBtn[i].AddPvEAutoSubEleNum2nd(1, 0);
                }
            }
        }
    }
    /// <summary>
    /// Works like PvEAutoJumpAtk, but it compares the exact element, adds iEleNum cells to the
    /// first argument of each matching slot, and finally shows this text's combo count in the
    /// total-combo label.
    /// </summary>
    public IEnumerator JPPvEFirstJumpAtk(PuzzleCombo iCombo, byte iEleNum)
    {
        ePuzzleElement aEle = iCombo.mElement;
        for (int i = 0; i < mPetBtn.Length; i++)
        {
            if (mPetBtn[i].mHp > 0)
            {
                if (mPetBtn[i].mElement == aEle || mPetBtn[i].mSubElement == aEle
                    || mPetBtn[i].mSubElement2nd == aEle)
                {
                    mAtkLight[i].mElement = ePuzzleElement.None;
                    StartCoroutine(mAtkLight[i].DoJumpMove(iCombo.transform.position, mPetBtn[i].mPosition(), mAtkLightTime));
                }
            }
        }

        yield return new WaitForSeconds(mAtkLightTime);
        for (int i = 0; i < mPetBtn.Length; i++)
        {
            if (mPetBtn[i].mHp > 0)
            {
                if (mPetBtn[i].mElement == aEle)
                {
                    mPetBtn[i].AddEleNum(iEleNum, 0);
                }
                if (mPetBtn[i].mSubElement == aEle)
                {
                    mPetBtn[i].AddSubEleNum(iEleNum, 0);
                }
                if (mPetBtn[i].mSubElement2nd == aEle)
                {
                    mPetBtn[i].AddSubEleNum2nd(iEleNum, 0);
                }
            }
        }
        Self.mTotalCombo.SetComboNum(iCombo.mComboCnt);
    }
    /// <summary>
    /// One light flies from the text to player 0's blood position and is awaited. The heal text is
    /// then computed by PuzzleHum.GetAtk from the player's heal value, iEleCnt, mCombo - 1 and a
    /// big count of zero.
    /// </summary>
    public IEnumerator JPPvEFirstJumpHeal(PuzzleCombo iCombo, int iEleCnt)
    {
        mAtkLight[0].mElement = ePuzzleElement.None;
        yield return StartCoroutine(mAtkLight[0].DoJumpMove(iCombo.transform.position, mPvEPlayer[0].BloodPos(), mAtkLightTime));
        mBloodElementNum = iEleCnt;
        mBigBloodElementNum = 0;
        yield return StartCoroutine(mPvEPlayer[0].SetBloodDeltaText(PuzzleHum.GetAtk(mPvEPlayer[0].mHeal, mBloodElementNum, mCombo - 1, mBigBloodElementNum)));
    }
    /// <summary>
    /// Same flow as JPPvEFirstJumpHeal, but it passes the big heart count through and uses
    /// PuzzleHum.GetPvEAutoAtk.
    /// </summary>
    public IEnumerator PvEAutoJumpHeal(PuzzleCombo iCombo, int iEleCnt, int iBigNum)
    {
        mAtkLight[0].mElement = ePuzzleElement.None;
        yield return StartCoroutine(mAtkLight[0].DoJumpMove(iCombo.transform.position, mPvEPlayer[0].BloodPos(), mAtkLightTime));
        mBloodElementNum = iEleCnt;
        mBigBloodElementNum = iBigNum;
        yield return StartCoroutine(mPvEPlayer[0].SetBloodDeltaText(PuzzleHum.GetPvEAutoAtk(mPvEPlayer[0].mHeal, mBloodElementNum, mCombo - 1, mBigBloodElementNum)));
    }

    //------SpeedBtn-------
    private void SpeedBtnOnClick(GameObject go)
    {
        // The current map mode picks which speed table and saved index the click cycles through.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            PvESpeedBtnOnClick();
        }
        else
        {
            PvPSpeedBtnOnClick();
        }
    }
    private void PvESpeedBtnOnClick()
    {
        // The index wraps to 0 past the highest allowed tier. Example: with max tier 2, clicks go
        // 0, 1, 2, 0. The new index is saved for PvE and written to disk at once.
        mSpeedBtnIdx++;
        if (mSpeedBtnIdx > GetPvEMaxSpeelInfoIdx())
            mSpeedBtnIdx = 0;
        UpdateSpeedBtn();
        mAllFightSpeed.PvEFightSpeedIdx = mSpeedBtnIdx;
        SaveFightSpeed();
    }
    private int GetPvEMaxSpeelInfoIdx()
    {
        // Scans from the fastest entry down and returns the first one whose VIP and level
        // requirements are both met. If none is met, 0 is returned without checking entry 0's
        // requirements.
        for (int i = PuzzleConst.mPvESpeedInfo.Length - 1; i >= 0; i--)
        {
            if (GManData.mPlayer.KeepData.VIP >= PuzzleConst.mPvESpeedInfo[i].VIP
                && GManData.mPlayer.LV >= PuzzleConst.mPvESpeedInfo[i].Lv)
                return (i);
        }
        return 0;
    }
    private void PvPSpeedBtnOnClick()
    {
        // Same cycle as the PvE handler, but the index is stored as the PvP fight speed.
        mSpeedBtnIdx++;
        if (mSpeedBtnIdx > GetPvPMaxSpeelInfoIdx())
            mSpeedBtnIdx = 0;
        UpdateSpeedBtn();
        mAllFightSpeed.PvPFightSpeedIdx = mSpeedBtnIdx;
        SaveFightSpeed();
    }
    private void SaveFightSpeed()
    {
        // Writes the whole AllFightSpeed object, so both the PvE and PvP indices are stored on
        // every click.
        XmlSaveLoad<AllFightSpeed>.SaveXML(PuzzleConst.SaveAllFightSpeedFName, mAllFightSpeed);
    }
    private int GetPvPMaxSpeelInfoIdx()
    {
        for (int i = PuzzleConst.mPvPSpeedInfo.Length - 1; i >= 0; i--)
        {
            if (GManData.mPlayer.KeepData.VIP >= PuzzleConst.mPvPSpeedInfo[i].VIP
                && GManData.mPlayer.LV >= PuzzleConst.mPvPSpeedInfo[i].Lv)
                return (i);
        }
        return 0;
    }
    private void UpdateSpeedBtn()
    {
        PuzzleConst.sSpeedBtnInfo aTmpSpeedInfo;
        // mSpeedBtnIdx must be a valid index into the current mode's table.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
            aTmpSpeedInfo = PuzzleConst.mPvESpeedInfo[mSpeedBtnIdx];
        else
            aTmpSpeedInfo = PuzzleConst.mPvPSpeedInfo[mSpeedBtnIdx];
        mSpeedSingle.spriteName = PuzzleConst.SpeedNumSpriteName[aTmpSpeedInfo.Single];
        // A Decimal of 0 hides the point and the second digit. Example: Single 2 with Decimal 0
        // shows one digit sprite.
        if (aTmpSpeedInfo.Decimal == 0)
        {
            mSpeedDecimalPoint.gameObject.SetActive(false);
            mSpeedDecimal.gameObject.SetActive(false);
        }
        else
        {
            mSpeedDecimalPoint.gameObject.SetActive(true);
            mSpeedDecimal.gameObject.SetActive(true);
            mSpeedDecimal.spriteName = PuzzleConst.SpeedNumSpriteName[aTmpSpeedInfo.Decimal];
        }
        // The game speed comes from the entry's TimeScale field and not from the digits shown on
        // the button.
        Time.timeScale = aTmpSpeedInfo.TimeScale;
    }
}
