/*
 * Runs the end-of-stage, defeat, boss-intro and board-effect coroutines for the puzzle battle, all
 * driven through the shared mState field that the caller's state machine polls. DoDrop waits for
 * enemy health bars, pays out drops through the standalone or connected path, then sets
 * StageFinish, while DoShowEnding, DoShowBoss and DoShowDead each set their own state on entry and
 * hand off to the next one when done. Board changes follow a two-step pattern: DoTransEle or
 * DoRandEle records the affected cells in mSkillTransEle (or mSkillTransEle_2) and may write new
 * elements into mElement, and the matching Play coroutine then fades exactly those cells' sprites
 * out, refreshes them and fades them back in. The remaining coroutines animate overlay panels,
 * camera field of view and the auto-battle avatars, whose GRP-to-NPC choice is repeated in two
 * places.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Puzzle : MonoBehaviour
{
    // 判断温馨关卡的奖励
    public IEnumerator DoDrop()
    {
        // Entering Drop first lets the rest of the state machine know rewards are being resolved;
        // StageFinish is only set at the very end, after any drop animation wait.
        mState = eState.Drop;

        bool aFound = false;

        // 播放生命逐减动画
        for (int i = 0; i < mEnemyNum; ++i) {
            // Each enemy is waited on in turn, so the drop never starts while any health bar is
            // still draining.
            while (mEnemy[i].mUpdateBlooding) {
                yield return true;
            }
        }

        // Only Normal mode hands out drops; in other modes aFound stays false and the stage
        // finishes without the drop wait.
        if (MMapChanSys.Self.mMode == ePuzzleMode.Normal) {
            if (CSystem.sStandaloneFlag) {
                aFound = DoDisConnectPvEDrop();
            } else {
                // The connected path returns true in every case, so in connected play the drop
                // wait below always runs.
                aFound = DoConnectPvEDrop();
            }
        }

        if (aFound) {
            if (mPvEAutoPlaying) {
                // 掉落为npc时，npc 对龙珠有反应
                StartCoroutine(mAutoAvatar.PlayAnim(eSangoAnim.Ready2));
            }

            // The wait uses the shared drop time, the same length passed to DoMoneyMove, so the
            // counter animation and enemy drop animations finish together.
            yield return new WaitForSeconds(PuzzleEnemy.GetDropTime);
        }

        mState = eState.StageFinish;
    }

    /// <summary>
    /// Reads each enemy's Drop field from the current round of local stage data: 2 starts the
    /// NPC-get animation, 1 starts a treasure animation with the enemy's DID, and any other value
    /// drops nothing. Returns true if at least one enemy dropped.
    /// </summary>
    bool DoDisConnectPvEDrop()
    {
        bool aFound = false;

        for (int i = 0; i < mEnemyNum; ++i) {
            switch (mStage.mStage.DataAy[mStage.mRound][i].Drop) {
                case 2:
                    StartCoroutine(mEnemy[i].GetNpc());
                    aFound = true;
                    break;
                case 1:
                    StartCoroutine(mEnemy[i].TreasureGet(mStage.mStage.DataAy[mStage.mRound][i].DID));
                    aFound = true;
                    break;
                default:
                    break;
            };
        }

        return aFound;
    }

    /// <summary>
    /// Builds the reward from the server's war message: every enemy whose MK passes GMark.Is for
    /// mark 0 pays its treasure money, and for mark 1 shows an NPC drop. The bonus flag doubles all
    /// money, e.g. mTreasureMoney 30 with Bonus 1 adds 60 to mMoney and shows 60.
    /// </summary>
    bool DoConnectPvEDrop()
    {
        bool aFound = true;
        int aBounsFactor = 1;
        int i;

        if (GMsgWar.mData.Bonus == 1) {
            aBounsFactor = 2;
        }

        for (i = 0; i < mEnemyNum; ++i) {
            // The round index comes from PuzzleStage.Self rather than mStage, so both must point
            // at the same round when this runs.
            if (GMark.Is(GMsgWar.mData.DataAy[PuzzleStage.Self.mRound].DataAy[i].MK, 0)) {
                StartCoroutine(mEnemy[i].TreasureGet(mEnemy[i].mTreasureMoney * aBounsFactor));
                mMoney += mEnemy[i].mTreasureMoney * aBounsFactor;
            }
            // 判断温馨岛上NPC掉落
            if (GMark.Is(GMsgWar.mData.DataAy[PuzzleStage.Self.mRound].DataAy[i].MK, 1)) {
                // In a war with mIsLubuWar set, an NPC mark plays a zero-value treasure animation
                // instead of the NPC animation.
                if (GMsgWar.mIsLubuWar) {
                    StartCoroutine(mEnemy[i].TreasureGet(0));
                } else {
                    StartCoroutine(mEnemy[i].GetNpc());
                }
            }           
        }

        // Every enemy's own mMoney is added on top of treasure money, with the same bonus factor,
        // whether or not it carried a mark.
        for (i = 0; i < mEnemyNum; ++i) {
            mMoney += mEnemy[i].mMoney * aBounsFactor;
        }

        // The coin counter animation is skipped in mIsLubuWar wars, so mLookMoney keeps its old
        // value there while mMoney still grows.
        if (!GMsgWar.mIsLubuWar)
            StartCoroutine(DoMoneyMove(PuzzleEnemy.GetDropTime));

        return aFound;
    }

    // Connect Model Only Set Yellow Coin Count
    public IEnumerator DoMoneyMove(float aTime)
    {
        // Moves the displayed amount mLookMoney toward the real total mMoney one yielded value per
        // frame; mMoney itself is never changed here.
        foreach (int aMoney in FunMono.Line(mLookMoney, mMoney, aTime)) {
            mLookMoney = aMoney;
            yield return true;
        }
    }

    // 鱼人变色
    public bool DoTransEle(bool iIsUse, ePuzzleElement aSour, ePuzzleElement aDest, byte iKind = 1)
    {
        // Scans the whole board for cells holding aSour and records them for PlayTransEle (iKind
        // 1) or PlayTransEle_2 (iKind 2); any other iKind records nothing. The matched list is
        // stored even on a query call, so a query still replaces what the Play coroutine will
        // animate.
        List<sRange> aSR = new List<sRange>(); // 替换元素范围列表

        for (int i = 0; i < PuzzleConst.MaxCol; ++i) {
            for (int j = 0; j < PuzzleConst.MaxRow; ++j) {
                // Board rows are read at j + 5, the same offset DoRandEle and FlickerEle use for
                // visible cells.
                if (mElement[i, j + 5] == aSour) {
                    aSR.Add(new sRange(i, j + 5));
                }
            }
        }

        sRange[] sr = aSR.ToArray();

        switch (iKind) {
            case 1:
                mSkillTransEle = sr;
            break;

            case 2:
                mSkillTransEle_2 = sr;
            break;

            default:
            break;
        }

        // An empty match means the skill has nothing to change; the stored list is then empty, so
        // the Play coroutine would animate no cells.
        if (sr.Length == 0) {
            return false;
        }

        if (!iIsUse) {
            return true;            //若只是查询,则直接返回就ok
        }

        // Only the logical element grid changes here; sprites keep their old look until
        // PlayTransEle calls UpdateElement on these same cells.
        foreach (sRange aS in sr) {
            mElement[aS.mCol, aS.mRow] = aDest;
        }

        return true;
    }

    //变色动画
    public IEnumerator PlayTransEle()
    {
        // Fades every recorded cell from opaque to transparent, swaps in the new element art while
        // invisible, then fades back to opaque. It must run after DoTransEle with iKind 1 so
        // mSkillTransEle holds the cells to show.
        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), mElementDisappearTime)) {
            foreach (sRange aS in mSkillTransEle) {
                mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
            }

            yield return null;
        }

        foreach (sRange aS in mSkillTransEle) {
            // UpdateElement runs between the two fades so the change of picture happens while the
            // sprite is fully transparent.
            mEleSprite[mIndexMap[aS.mCol, aS.mRow]].UpdateElement();
        }

        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), mElementDisappearTime)) {
            foreach (sRange aS in mSkillTransEle) {
                mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
            }

            yield return null;
        }
    }

    public IEnumerator PlayTransEle_2()
    {
        // Same fade-out, refresh, fade-in sequence as PlayTransEle but over mSkillTransEle_2,
        // which DoTransEle fills only when called with iKind 2, so two conversions can be shown
        // independently.
        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), mElementDisappearTime)) {
            foreach (sRange aS in mSkillTransEle_2) {
                mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
            }

            yield return null;
        }

        foreach (sRange aS in mSkillTransEle_2) {
            mEleSprite[mIndexMap[aS.mCol, aS.mRow]].UpdateElement();
        }

        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), mElementDisappearTime)) {
            foreach (sRange aS in mSkillTransEle_2) {
                mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
            }

            yield return null;
        }
    }

    public IEnumerator PlayTransAllEleRandomPic(ePuzzleElement[] iElement) {
        // Fades, re-skins and fades back the sprites in rows MaxRow up to 2*MaxRow-1. A null
        // iElement affects every cell in those rows; otherwise only sprites whose mElement is in
        // the array change. Only the sprite picture is replaced with EleName[11]; mElement is left
        // as it was.
        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), mElementDisappearTime)) {
            for (int i = PuzzleConst.MaxRow; i < PuzzleConst.MaxRow * 2; ++i) {
                for (int j = 0; j < PuzzleConst.MaxCol; ++j) {
                    if (iElement == null) {
                        Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mPic.color = aColor;
                    } else {
                        for (int h = 0; h < iElement.Length; ++h) {
                            if (Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mElement == iElement[h])
                                Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mPic.color = aColor;
                        }
                    }
                }
            }
            yield return null;
        }

        // The picture swap happens between the fades, while the matched sprites are transparent.
        for (int i = PuzzleConst.MaxRow; i < PuzzleConst.MaxRow * 2; ++i) {
            for (int j = 0; j < PuzzleConst.MaxCol; ++j) {
                if (iElement == null) {
                    Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mPic.spriteName = PuzzleConst.EleName[11];
                } else {
                    for (int h = 0; h < iElement.Length; ++h) {
                        if (Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mElement == iElement[h])
                            Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mPic.spriteName = PuzzleConst.EleName[11];
                    }
                }
            }
        }

        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), mElementDisappearTime)) {
            for (int i = PuzzleConst.MaxRow; i < PuzzleConst.MaxRow * 2; ++i) {
                for (int j = 0; j < PuzzleConst.MaxCol; ++j) {
                    if (iElement == null) {
                        Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mPic.color = aColor;
                    } else {
                        for (int h = 0; h < iElement.Length; ++h) {
                            if (Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mElement == iElement[h])
                                Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[j, i]].mPic.color = aColor;
                        }
                    }
                }
            }

            yield return null;
        }
    }

    // 随机元素 
    public bool DoRandEle(bool iIsUse)
    {
        // Records every board cell into mSkillTransEle, the same field PlayTransEle reads, so a
        // pending iKind 1 conversion is overwritten by this call. On use, each cell gets a fresh
        // element from GetPvEStageEle(0, 0).
        List<sRange> aSR = new List<sRange>(); // 替换元素范围列表

        for (int i = 0; i < PuzzleConst.MaxCol; ++i) {
            for (int j = 0; j < PuzzleConst.MaxRow; ++j) {
                aSR.Add(new sRange(i, j + 5));
            }
        }

        mSkillTransEle = aSR.ToArray();

        // A query call always reports success because every cell is listed, even before any
        // change.
        if (!iIsUse) {
            return true;            //若只是查询,则直接返回就ok
        }

        foreach (sRange aS in mSkillTransEle) {
            mElement[aS.mCol, aS.mRow] = GetPvEStageEle(0, 0);
        }
        return true;
    }

    IEnumerator PlayRandEle()
    {
        // Fades out, refreshes and fades in every cell listed by DoRandEle, showing the new random
        // elements in one step.
        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), mElementDisappearTime)) {
            foreach (sRange aS in mSkillTransEle) {
                mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
            }

            yield return true;
        }

        foreach (sRange aS in mSkillTransEle) {
            mEleSprite[mIndexMap[aS.mCol, aS.mRow]].UpdateElement();
        }

        foreach (Color aColor in FunMono.Line(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), mElementDisappearTime)) {
            foreach (sRange aS in mSkillTransEle) {
                mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
            }

            yield return true;
        }
    }

    IEnumerator DoShowBoss()
    {
        // The current time scale is kept and put back at the end so the boss intro leaves game
        // speed as it found it.
        float mTempTimeScale = Time.timeScale;

        mState = eState.ShowBoss;

         // The auto-battle panel is hidden for the intro and shown again afterwards only if auto
         // play is on.
         StartCoroutine(SetAutoFightingPlaneVisible(false));

        mMusic.StopBack();
        StartCoroutine(mMusic.PlayEffFormStream(mBossSoundStr[0]));

        if (CSystem.sStandaloneFlag) {
            // Standalone play takes the boss ID from the first enemy of the current round's local
            // stage data.
            yield return StartCoroutine(MBossAnimation.Init(PuzzleStage.Self.mStage.DataAy[mStage.mRound][0].ID, 0));
        } else {
            // Connected play looks up the first enemy's monster record and picks its middle
            // non-zero part: the count of nonzero MID entries is rounded up when halved, e.g. 5
            // gives 3 and index 2, 4 gives 2 and index 1.
            TFileDMMonsterDataC aDMMonData = TFileDMMon.Self.mDMMon.FindData(GMsgWar.mData.DataAy[mStage.mRound].DataAy[0].ID);

            byte aTmpCount = 0;
            for (int i = 0; i < aDMMonData.MDataAy.Length; ++i) {
                if (aDMMonData.MDataAy[i].MID != 0) aTmpCount++;
            }

            if (aTmpCount % 2 != 0) {
                aTmpCount = (byte)(aTmpCount / 2 + 1);
            } else {
                aTmpCount /= 2;
            }
            yield return StartCoroutine(MBossAnimation.Init(aDMMonData.MDataAy[aTmpCount - 1].MID,
                aDMMonData.MDataAy[aTmpCount - 1].WID));
        }

        yield return StartCoroutine(MBossAnimation.Free());
        // Unused assets are released after the boss animation is freed, before normal background
        // music resumes.
        yield return Resources.UnloadUnusedAssets();

        mMusic.StartCoroutine(mMusic.PlayBackFormBundle(mBossSoundStr[1]));

        StartCoroutine(SetAutoFightingPlaneVisible(mPvEAutoPlaying));

        // StageLoad hands control back so the stage can be built once the intro is over.
        mState = eState.StageLoad;

        Time.timeScale = mTempTimeScale;
    }

    IEnumerator DoShowEnding()
    {
        mState = eState.ShowEnding;

        // Victory effects for pets and particles only play in Normal mode, and each depends on its
        // own PuzzleConst flag.
        if (MMapChanSys.Self.mMode == ePuzzleMode.Normal) {// 目前主线关卡胜利特效只有温馨岛关卡有
            // 角色表现
            if (PuzzleConst.Is3DFightNPC) {
                JPSetAllPetAnim(eSangoAnim.Jump);                
            }

            if (PuzzleConst.IsEleChange) {
                JPSetAllParticleAnim(eJPParticleAnim.Win);
            }
        }

        // FlickerEle is started without waiting; it stops itself once the state leaves ShowEnding.
        StartCoroutine(FlickerEle());

        if (mPvEAutoPlaying)
        {
            // The auto avatar reacts by body type: SC plays Playertouch, MG and LG pick one of
            // mAnimGWinAy, MB and LB pick one of mAnimBWinAy; other types play nothing here.
            if (mAutoAvatar.mBodyType == "SC")
            {
                StartCoroutine(mAutoAvatar.PlayAnim(eSangoAnim.Playertouch));
            }

            int tIdx;

            if (mAutoAvatar.mBodyType == "MG" || mAutoAvatar.mBodyType == "LG")
            {
                // Random.Range with integer bounds excludes the upper bound, so any index into the
                // array is valid.
                tIdx = UnityEngine.Random.Range(0, mAnimGWinAy.Length);
                StartCoroutine(mAutoAvatar.PlayAnim(mAnimGWinAy[tIdx]));
            }
            if (mAutoAvatar.mBodyType == "MB" || mAutoAvatar.mBodyType == "LB")
            {
                tIdx = UnityEngine.Random.Range(0, mAnimBWinAy.Length);
                StartCoroutine(mAutoAvatar.PlayAnim(mAnimBWinAy[tIdx]));
            }
        }

        yield return StartCoroutine(MClearMission.Init());
        yield return StartCoroutine(MClearMission.Free());
        yield return Resources.UnloadUnusedAssets();

        // When the player bought continues this stage, the server is told the total diamonds
        // spent, e.g. 2 continues at 50 each sends 100.
        if (PuzzleConst.ContinueStageTimes != 0) {
            GMsgWar.Send_ContinueStage_Msg(PuzzleConst.ContinueStageTimes * PuzzleConst.ContinueStageMoney);
        }

        mState = eState.Prize;
    }

    IEnumerator DoShowDead()
    {
        // State is cleared to none while the game-over animation plays so no other state handler
        // acts on it.
        mState = eState.none;
        yield return StartCoroutine(MGameOverAnim.Init());
        yield return StartCoroutine(MGameOverAnim.Free());
        yield return Resources.UnloadUnusedAssets();

        TFileWarDataC aWarData = TFileWar.Self.mWar.FindData(TFileWar.sNowWarID);

        // Continuing is only offered for wars whose data allows it; otherwise the stage quits and
        // the continue count resets.
        if (aWarData.ContinueStage == 1) {
            TInfoBoxData aData;
            // The next continue costs one more unit than the count bought so far, e.g. after 1
            // continue at 50 each the player needs at least 100 diamonds.
            if ((PuzzleConst.ContinueStageTimes + 1) * PuzzleConst.ContinueStageMoney <= GManData.mPlayer.KeepData.Diamond) {
                string aTmpString = string.Format(TUITextManager.Self.GetUIText(59), PuzzleConst.ContinueStageMoney, PuzzleConst.ContinueStageTimes);
                aData = new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(10191),
                                         TUITextManager.Self.GetUIText(100002), string.Empty, aTmpString,
                                         BuyContinueStage, AbortContinueStage);

                MInfoBox.Self.ShowBox(aData);

                // WaitContinue holds the stage until one of the dialog callbacks sets the next
                // state.
                mState = eState.WaitContinue;
            } else {
                mState = eState.Quit;
                PuzzleConst.ContinueStageTimes = 0;
            }
        } else {
            mState = eState.Quit;
            PuzzleConst.ContinueStageTimes = 0;
        }
    }

    /// <summary>
    /// Dialog callback for buying a continue: refills the first player's health, flags the health
    /// bar for redraw, counts the purchase and resumes at RoundFinish.
    /// </summary>
    void BuyContinueStage()
    {
        Puzzle.Self.mPvEPlayer[0].mHp = Puzzle.Self.mPvEPlayer[0].mMaxHp;
        Puzzle.Self.mPvEPlayer[0].mRequestUpdateBlood = true;
        PuzzleConst.ContinueStageTimes++;
        mState = eState.RoundFinish;
    }

    /// <summary>
    /// Dialog callback for declining: quits and resets the continue count so the next stage starts
    /// from zero.
    /// </summary>
    void AbortContinueStage()
    {
        mState = eState.Quit;
        PuzzleConst.ContinueStageTimes = 0;
    }

    //=========================特效部分
    IEnumerator CoverPanelAppear(int iIdx)
    {
        // An already visible cover is left as it is, so a repeated call does not restart the fade
        // from zero.
        if (mCoverPlane[iIdx].gameObject.activeSelf) yield break;

        mCoverPlane[iIdx].gameObject.SetActive(true);


        Color aC = new Color(0, 0, 0, 0);
        foreach (int aAlpha in FunMono.Line(0, PuzzleConst.CoverAlpha, 0.2f)) {
            // The alpha values run on a 0–255 scale and are converted to Unity's 0–1, e.g. 128
            // gives about 0.5.
            aC.a = aAlpha / 255.0f;
            mCoverPlane[iIdx].color = aC;

            yield return true;
        }
    }

    IEnumerator CoverPanelDisappear(int iIdx)
    {
        // A hidden cover needs no fade, so the call returns at once.
        if (!mCoverPlane[iIdx].gameObject.activeSelf) yield break;

        Color aC = new Color(0, 0, 0, 0);
        foreach (int aAlpha in FunMono.Line(PuzzleConst.CoverAlpha, 0, 0.2f)) {
            aC.a = aAlpha / 255.0f;
            mCoverPlane[iIdx].color = aC;

            yield return true;
        }

        // The panel is only deactivated after the fade reaches zero so the fade is visible.
        mCoverPlane[iIdx].gameObject.SetActive(false);
    }

    public IEnumerator HitedPanelAppear(int iIdx, float aTime, int iKind)
    {
        mAtkFrame[iIdx].gameObject.SetActive(true);

        // The flash tint keeps red at full and takes green and blue from HitedPanelAy1 for the
        // chosen kind; the peak alpha comes from HitedPanelAy and the duration is HitedPanelTimeAy
        // plus aTime.
        Color aC = new Color(1, PuzzleConst.HitedPanelAy1[iKind] / 255.0f, PuzzleConst.HitedPanelAy1[iKind] / 255.0f, 1);

        foreach (float aAlpha in FunMono.Sin(0, 180, PuzzleConst.HitedPanelTimeAy[iKind] + aTime)) {
            aC.a = aAlpha * (PuzzleConst.HitedPanelAy[iKind] / 255.0f);
            mAtkFrame[iIdx].color = aC;

            yield return true;
        }

        mAtkFrame[iIdx].gameObject.SetActive(true);
    }

    public IEnumerator PlayChgPlane(Vector3 aSour, Vector3 aDest, float iTime)
    {
        // The plane is placed and made opaque black before activation so it never shows a frame at
        // an old position or color.
        mChgPlane.gameObject.transform.localPosition = aSour;
        mChgPlane.color = new Color(0, 0, 0, 1);

        mChgPlane.gameObject.SetActive(true);

        foreach (Vector3 aPos in FunMono.Line(aSour, aDest, iTime)) {
            mChgPlane.gameObject.transform.localPosition = aPos;

            yield return null;
        }
    }

    public IEnumerator ChgPlaneFade(bool iInOut, float iTime)
    {
        // Fading starts from whatever color the plane has, so it can follow PlayChgPlane or an
        // earlier fade without a jump.
        Color aSour = mChgPlane.color;
        mChgPlane.gameObject.SetActive(true);

        Color aDest;
        if (iInOut) {
            aDest = new Color(0, 0, 0, 1);
        } else {
            aDest = new Color(0, 0, 0, 0);
        }

        foreach (Color aColor in FunMono.Line(aSour, aDest, iTime)) {
            mChgPlane.color = aColor;

            yield return null;
        }

        // Only a fade-out deactivates the plane; after a fade-in it stays active and opaque.
        if (!iInOut) {
            mChgPlane.gameObject.SetActive(false);
        }
    }

    public void SetEleArrowAppear(sRange iRange)
    {
        foreach (PuzzleEnemy aE in mEnemy) {
            // Every enemy is given the element of the chosen cell, so the arrows show how that
            // element matches each enemy.
            aE.SetEleArrow(mElement[iRange.mCol, iRange.mRow]);
        }
    }

    public void SetEleArrowDisappear()
    {
        foreach (PuzzleEnemy aE in mEnemy) {
            aE.DisappearEleArrow();
        }
    }

    public IEnumerator Set3DCameraFov(float iFov, float iTime)
    {
        float aSour = m3DCamera.fov;

        // When the target equals the current fov there is nothing to animate and no enemy position
        // update is done.
        if (aSour == iFov) {
            yield break;
        }

        foreach (float aF in FunMono.Line(aSour, iFov, iTime)) {
            // Enemies with an NPC ID re-project their 2D positions before each fov step.
            foreach (PuzzleEnemy aE in mEnemy) {
                if (aE.mNpcID != 0) {
                    aE.Update2DPos();
                }
            }

            m3DCamera.fov = aF;

            yield return null;
        }
    }

    public IEnumerator Set3DCameraFovStoF(float iFov, float iTime)
    {
        float aSour = m3DCamera.fov;
        float aDelta = iFov - aSour;

        if (aSour == iFov) {
            yield break;
        }

        foreach (float aV in FunMono.Sin(90, 0, iTime)) {
            // aStep is 1 minus the yielded value, so a value of 1 leaves the fov at aSour and a
            // value of 0 reaches iFov. Unlike the other two fov coroutines, enemy 2D positions are
            // not updated here.
            float aStep = 1.0f - aV;

            m3DCamera.fov = aSour + aDelta * aStep;

            yield return null;
        }
    }

    public IEnumerator Set3DCameraFovFtoS(float iFov, float iTime)
    {
        float aSour = m3DCamera.fov;
        float aDelta = iFov - aSour;

        if (aSour == iFov) {
            yield break;
        }

        foreach (float aV in FunMono.Sin(0, 90, iTime)) {
            // The fov moves by aDelta times the yielded value, then enemies with an NPC ID
            // re-project their 2D positions to match the new fov.
            m3DCamera.fov = aSour + aDelta * aV;

            foreach (PuzzleEnemy aE in mEnemy) {
                if (aE.mNpcID != 0) {
                    aE.Update2DPos();
                }
            }

            yield return null;
        }
    }

    public IEnumerator FlickerEle()
    {
        // Sweeps the board diagonally: pass i visits cells where column plus row equals i, e.g. i
        // = 2 gives (2,0), (1,1), (0,2), with 0.15 seconds between diagonals.
        for (int i = 0; i < PuzzleConst.MaxCol * 2; ++i) {
            for (int j = i; j >= 0; --j) {
                // 对战开始前取消跳动效果, 不拖动取消跳动效果
                if (((MMapChanSys.Self.mMode == ePuzzleMode.Normal) && (!(mState == eState.WaitDrag || mState == eState.ShowEnding)))
                    || PuzzleConst.IsEleChange || PuzzleConst.IsCuteEle || PuzzleConst.IsCutePic) {
                    // The check repeats for every cell, so the sweep stops mid-diagonal as soon as
                    // the state changes or any of the listed element-style flags is on.
                    yield break;
                }

                int aCol = j;
                int aRow = i - j;

                // Row rises as j falls, so a row past the board means the rest of this diagonal is
                // off the board as well, while a column past the board only skips that cell.
                if (aRow < 0) break;
                if (aCol >= PuzzleConst.MaxCol) continue;
                if (aRow >= PuzzleConst.MaxRow) break;

                PuzzleElement aEle = mEleSprite[mIndexMap[aCol, aRow + 5]];

                ParticalController aLight;

                // Heart elements use the square flicker emitter; every other element uses the
                // circle one.
                if (aEle.mElement != ePuzzleElement.Heart) {
                    aLight = mCircleEleFlicker;
                } else {
                    aLight = mSquareEleFlicker;
                }

                aLight.transform.position = aEle.transform.position;
                aLight.Emit();
            }
            yield return new WaitForSeconds(0.15f);
        }
    }

    IEnumerator PerLoadAutoAtkAvatar()
    {
        // Preloads models so the auto-attack avatars appear without a load stall: in hero history
        // the last pet button's NPC and weapon, otherwise the first pet with the leader's weapon
        // plus the helper NPC picked from its GRP.
        if (mIsHeroHistory) {
            yield return StartCoroutine(SangoAvatar.PreLoadNpcID(mPetBtn[mPetBtn.Length - 1].mNpcID));
            yield return StartCoroutine(SangoAvatar.PreLoadWeapon(mPetBtn[mPetBtn.Length - 1].mWeapon.ID));
            TFileMonsterDataC tHeroMonsterDataC = TFileMonster.Self.mMonster.FindData(mPetBtn[mPetBtn.Length - 1].mNpcID);
        } else {
            TFileMonsterDataC tTFileMonsterDataC = TFileMonster.Self.mMonster.FindData(mPetBtn[0].mNpcID);

            yield return StartCoroutine(SangoAvatar.PreLoadNpcID(mPetBtn[0].mNpcID));
            yield return StartCoroutine(SangoAvatar.PreLoadWeapon(GManData.GetLeaderWeaponID()));

            int tMID = 0;

            // This GRP-to-NPC mapping must match the one in IntoSelectAutoAtk, or the preloaded
            // model will not be the one shown.
            switch (tTFileMonsterDataC.GRP)
            {
                case 1:
                    tMID = 9;
                    break;
                case 2:
                    tMID = 5;
                    break;
                case 3:
                    tMID = 1;
                    break;
                default:
                    tMID = 160;
                    break;
            }
            
            yield return StartCoroutine(SangoAvatar.PreLoadNpcID(tMID));
        }
    }

    IEnumerator SetAutoFightingPlaneVisible(bool iVisible)
    {
        // Hiding takes effect at once; showing waits one frame before playing the Ready animation.
        mAutoFightingPlane.SetActive(iVisible);

        if (!iVisible) {
            yield break;
        }

        yield return true;

        yield return StartCoroutine(mAutoAvatar.PlayAnim(eSangoAnim.Ready));

        if (PuzzleConst.IsEleChange) {
            // With IsEleChange on, the white frame and speed button are moved to fixed positions;
            // in the SLG game the frame sits lower and the auto avatar is hidden.
            GameObject aGo = mAutoFightingPlane.FindChild("WhiteFrame").gameObject;
            aGo.LocalPostion(new Vector3(-444.7163F, -50.64917F, 0F));

            if (DefineCenter.sSLGGame) {
                aGo.LocalPostion(new Vector3(-444.7163F, -255.64917F, 0F));
                mAutoAvatar.gameObject.SetActive(false);
            }

            mSpeedBtn.LocalPostion(new Vector3(175F, -422.575F, -1F));
        }
    }

    //切换到自动答题后的优化操作
    IEnumerator IntoSelectAutoAtk()
    {
        // WaitSelectAutoBuild marks the time avatars are being built; SwitchAutoAtk ignores SLG
        // presses while it is set, and WaitSelectAuto is set only when both avatars are ready.
        mState = eState.WaitSelectAutoBuild;

        // Earlier avatars are destroyed before new ones are made. When sIsJapan is set, they
        // are placed on the panel only after loading. They are placed before loading
        // otherwise.
        {
            if (mAutoAvatar != null) {
                UnityEngine.Object.Destroy(mAutoAvatar.gameObject);
            }
            if (mManualAvatar != null) {
                UnityEngine.Object.Destroy(mManualAvatar.gameObject);
            }
        }

        mAutoAvatar = new GameObject().AddComponent<SangoAvatar>();
        mManualAvatar = new GameObject().AddComponent<SangoAvatar>();

        if (!DefineCenter.sIsJapan) {
            mAutoAvatar.transform.parent = mAutoFightPlane.transform;
            mAutoAvatar.transform.localPosition = new Vector3(-245F, -100F, -100F);
            mAutoAvatar.transform.localScale = new Vector3(2F, 2F, 2F);
            mAutoAvatar.transform.localEulerAngles = new Vector3(0F, 180F, 0F);

            mManualAvatar.transform.parent = mAutoFightPlane.transform;
            mManualAvatar.transform.localPosition = new Vector3(60F, -100F, -100F);
            mManualAvatar.transform.localScale = new Vector3(2F, 2F, 2F);
            mManualAvatar.transform.localEulerAngles = new Vector3(0F, 180F, 0F);
        }

        mAutoFightPlane.gameObject.SetActive(true);

        // In this branch the selection panel stays visible only on the last round of the stage.
        if (DefineCenter.sIsJapan) {
            if (mStage.mRound != mStage.mStageLen - 1) {
                mAutoFightPlane.gameObject.SetActive(false);
            } else {
                mAutoFightPlane.gameObject.SetActive(true);
            }
        }

        // With IsFlashLight on, the first pet's own mFlashCard decides the effect; otherwise false
        // is passed.
        if (PuzzleConst.IsFlashLight)   // 切光
            yield return StartCoroutine(mAutoAvatar.SetNPCID(mPetBtn[0].mNpcID, mPetBtn[0].mFlashCard));
        else
            yield return StartCoroutine(mAutoAvatar.SetNPCID(mPetBtn[0].mNpcID, PuzzleConst.IsFlashLight));

        yield return StartCoroutine(mAutoAvatar.SetWeapon(GManData.GetLeaderWeaponID(), PuzzleConst.IsWeaponLight));

        int aNpcID = 0;
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(mPetBtn[0].mNpcID);

        // The manual avatar's NPC comes from the first pet's GRP; unknown groups fall back to NPC
        // 160.
        switch (aMonsterData.GRP) {
            case 1:
                aNpcID = 9;
            break;

            case 2:
                aNpcID = 5;
            break;

            case 3:
                aNpcID = 1;
            break;

            default:
                aNpcID = 160;
            break;
        }

        aMonsterData = TFileMonster.Self.mMonster.FindData(aNpcID);

        if (PuzzleConst.IsFlashLight)   // 切光
            yield return StartCoroutine(mManualAvatar.SetNPCID(aMonsterData));
        else
            yield return StartCoroutine(mManualAvatar.SetNPCID(aMonsterData.ID, PuzzleConst.IsFlashLight));

        yield return StartCoroutine(mAutoAvatar.PlayAnim(eSangoAnim.Ready));
        yield return StartCoroutine(mManualAvatar.PlayAnim(eSangoAnim.Ready));

        if (DefineCenter.sIsJapan) {
            mAutoAvatar.transform.parent = mAutoFightPlane.transform;
            mAutoAvatar.transform.localPosition = new Vector3(-245F, -100F, -100F);
            mAutoAvatar.transform.localScale = new Vector3(2F, 2F, 2F);
            mAutoAvatar.transform.localEulerAngles = new Vector3(0F, 180F, 0F);

            mManualAvatar.transform.parent = mAutoFightPlane.transform;
            mManualAvatar.transform.localPosition = new Vector3(60F, -100F, -100F);
            mManualAvatar.transform.localScale = new Vector3(2F, 2F, 2F);
            mManualAvatar.transform.localEulerAngles = new Vector3(0F, 180F, 0F);
        }

        mState = eState.WaitSelectAuto;
    }

    /// <summary>
    /// In Normal mode outside the SLG game, the button toggles between auto and manual attack,
    /// clearing PvEAutoClearStage when auto is turned off.
    /// </summary>
    void SwitchAutoAtk(GameObject go)
    {
        if (!DefineCenter.sSLGGame) {
            if (MMapChanSys.Self.mMode == ePuzzleMode.Normal)
            {
                if(mIsPvEAutoPlay){
                    DoManualAtk(go);
                    PuzzleConst.PvEAutoClearStage = 0;
                }else{
                    DoAutoAtk(go);
                }
            }
        }else{
            // In the SLG game a press first skips any running movie, then toggles auto skills with
            // the button sprite and the fight indicators.
            if(TMovie.Self != null) {
                TMovie.Self.mPlayer.Skip();
            }
            
            if (mState == eState.WaitSelectAutoBuild) {
                return;
            }
			
            if (mIsSLGAutoSkill) {
                mIsSLGAutoSkill = false;
                mAutoFightBtnPic.spriteName = PuzzleConst.AutoAtkBtnStr[0];

                mAutoFightingPlane.FindChild("FightWord").gameObject.SetActive(false);
                mAutoFightingPlane.FindChild("Dot").gameObject.SetActive(false);
            } else {
                mIsSLGAutoSkill = true;
                mAutoFightBtnPic.spriteName = PuzzleConst.AutoAtkBtnStr[1];

                mAutoFightingPlane.FindChild("FightWord").gameObject.SetActive(true);
                mAutoFightingPlane.FindChild("Dot").gameObject.SetActive(true);
            }
        }
		
        // The siege toggle runs after the branches above in both SLG and non-SLG play, and it
        // flips PuzzleConst.SiegePvEAuto itself.
        if(MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE){
            // 攻城战PVE
            if(PuzzleConst.SiegePvEAuto){
                DoManualAtk(go);
                PuzzleConst.SiegePvEAuto = false;
            }else{
                DoAutoAtk(go);
                PuzzleConst.SiegePvEAuto = true;
            }
        }
    }
}
