/*
 * Runs the puzzle scene's board and pet-slot mechanics, plus the menu, quit, room and
 * initialisation steps around them. A drag on the board queues source and destination cells in a
 * ring buffer. Gaps in that path are filled with integer line interpolation. A coroutine drains
 * the buffer, swapping the element grid, the sprite-index grid and each sprite's stored cell, and
 * animating the moved sprites in batches. Pet slot swaps use a second ring buffer drained the same
 * way. In both buffers the start index is the last slot written, the end index is the last slot
 * consumed, and equal indices mean empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;
using System;


public partial class Puzzle : MonoBehaviour
{
    /// <summary>
    /// The pause screen is handed the current money, token count and a one-based round number
    /// (mRound 0 is shown as 1) before it opens.
    /// </summary>
    public void OnClickMenu()
    {
        TPauseGameManager.Self.mUI.SetRoleData(0, mMoney, mTokenNum, mStage.mRound + 1);
        TPauseGameManager.Self.mUI.ToPauseGame();
    }

    public void OnSkipMovie()
    {   

    }
    

    /// <summary>
    /// Skips only when a plot player instance exists.
    /// </summary>
    void OnSkipTheater()
    {
        if (MPlotPlayer.Self != null)
        {
            MPlotPlayer.Self.Skip();
        }
    }

    /// <summary>
    /// mCanSkip is set in every mode, but only PvP and Boss modes forward the skip to mPvP, and
    /// only when it exists.
    /// </summary>
    void SkipFightEvent()
    {
        mCanSkip = true;        
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss)
        {
            if (mPvP != null)
            {
                mPvP.SkipPvPFight();
            }
        }
    }

    /// <summary>
    /// Chooses the message text by mode: PvE gets one text and every other mode gets the other. It
    /// then shows a two-button box that calls DoQuitGame or DoCancelQuitGame.
    /// </summary>
    public void ShowAskQuit()
    {
        string lContent;
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            lContent = TUITextManager.Self.GetUIText(200132);
        }
        else
        {
            lContent = TUITextManager.Self.GetUIText(200133);
        }        

        TInfoBoxData lBoxSet = new TInfoBoxData(
            eBoxType.TwoBtn,
            TUITextManager.Self.GetUIText(100001),
            TUITextManager.Self.GetUIText(100002),
            string.Empty,
            lContent,
            DoQuitGame,
            DoCancelQuitGame,
            true,
            true,
            true);

        Time.timeScale = TPauseGameManager.Self.mUI.mOldTimeScale;//退出的时候要恢复timeScale，否則GameTimeScale變為0後影響有獎問答
        MInfoBox.Self.ShowBox(lBoxSet);
    }

    /// <summary>
    /// PvE quits through mState and turns off the auto-clear stage setting. Every other mode, PvP
    /// and Boss included, quits through mSiegePvEState. SiegePvE also switches off its auto flag.
    /// </summary>
    public void DoQuitGame()
    {   
        mCanSkip = true;

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            mState = eState.Quit;
            if (PuzzleConst.PvEAutoClearStage != 0)
            {
                PuzzleConst.PvEAutoClearStage = 0;
            }
        }
        else
        {
            mSiegePvEState = eSiegePvEState.Quit;

            if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
            {
                if (PuzzleConst.SiegePvEAuto)
                {
                    PuzzleConst.SiegePvEAuto = false;
                }
            }
        }
    }

    /// <summary>
    /// Empty, so when the quit box calls this second callback, no game state changes.
    /// </summary>
    public void DoCancelQuitGame()
    {
        
    }


    /// <summary>
    /// Does nothing outside debug mode. The size GUI always follows the new debug GUI value, and
    /// each tool panel is switched only when its getter returns true.
    /// </summary>
    public void ChgDebug(GameObject go)
    {
        if ( !DefineCenter.sDebugMode )
        {
            return;
        }

        mDebugGUI = !mDebugGUI;
        mSetSizeGUIOn = mDebugGUI;

        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            TCameraColorMgr.Self.SwitchGUI();
        }
        if (TParticleMgr.Self != null && TParticleMgr.Self.GetParticleUI())
        {
            TParticleMgr.Self.SwitchGUI();
        }
    }

    /// <summary>
    /// Caches the shared music player and fills the sound path tables. The combo table holds 17
    /// names: wap001 to wap015, then wap018 and wap019. Past index 14, an index into it is
    /// therefore not the file number minus one; for example, index 15 is wap018.
    /// </summary>
    public void LoadMusic()
    {
        mMusic = MGameSys.Self.mMusic;

        mPvEBGSoundStr = new string[]{
			"BgSound/bgm_3",
			"BgSound/bgm_4"
		};

        mPvEComboSoundStr = new string[]{
			"wap001.wav",
			"wap002.wav",
			"wap003.wav",
			"wap004.wav",
			"wap005.wav",
				"wap006.wav",
			"wap007.wav",
			"wap008.wav",
			"wap009.wav",
			"wap010.wav",
			"wap011.wav",
				"wap012.wav",
			"wap013.wav",
			"wap014.wav",
			"wap015.wav",
				"wap018.wav",
			"wap019.wav"
		};

        mBossSoundStr = new string[]{
			"jin_002.mp3",
			"BgSound/bgm_5"
		};

        mPvPBGSoundStr = new string[]{
			"BgSound/bgm_9",
		};
    }

    /// <summary>
    /// Accepts a destination if the queue is empty, or if it is one of the eight neighbours of the
    /// last queued destination. Example: with a last destination of column 2, row 3, the cell at
    /// column 3, row 4 passes. The same cell fails, and column 2, row 5 fails because the row gap
    /// is 2. On an empty queue any destination passes, so FixMoveData only ever runs with at least
    /// one entry queued.
    /// </summary>
    bool ChkMoveEleBuff(sRange aDest)
    {
        if (mMoveStart == mMoveEnd)
        {
            return true;
        }

        if (mMoveData[mMoveStart].mDest == aDest)
        {
            return false;
        }

        if (Mathf.Abs(mMoveData[mMoveStart].mDest.mRow - aDest.mRow) > 1)
        {
            return false;
        }

        if (Mathf.Abs(mMoveData[mMoveStart].mDest.mCol - aDest.mCol) > 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A rejected destination is handed to FixMoveData, which calls back into this method once per
    /// interpolated step. A destination equal to the last one yields a one-cell path there, so the
    /// duplicate is simply dropped. One slot always stays unused to tell full from empty, so at
    /// most MaxMoveData minus one moves can wait.
    /// </summary>
    public void AddMoveData(sRange aSour, sRange aDest)
    {
        if (!ChkMoveEleBuff(aDest))
        {
            FixMoveData(aDest);
            return;
        }

        int lNext = mMoveStart;
        lNext++;

        if (lNext >= PuzzleConst.MaxMoveData)
        {
            lNext = 0;
        }

        if (lNext == mMoveEnd)
        {
            Debug.Log("Move Data Buff Full !");
            return;
        }

        // The sound plays once per accepted step. MoveElement is started only when no drain is
        // already running, because a running drain keeps looping until the queue is empty.
        base.StartCoroutine(mMusic.PlayEffFormStream("se_004.mp3"));
        mMoveStart = lNext;
        mMoveData[mMoveStart].mDest = aDest;
        mMoveData[mMoveStart].mSour = aSour;

        if (!mIsMoveEle)
        {
            base.StartCoroutine(MoveElement());
        }
    }

    /// <summary>
    /// Builds the cell path from the last queued destination to the new one. It skips the path's
    /// first cell, which is that last destination, and queues each consecutive pair as one adjacent
    /// move. Example: from column 0, row 0 to column 3, row 1, the path is (0,0), (1,0), (2,1),
    /// (3,1). This queues three moves, one of them diagonal.
    /// </summary>
    void FixMoveData(sRange aDest)
    {
        sRange[] lPath = IntLine(mMoveData[mMoveStart].mDest, aDest);
        int lIdx = 0;
        sRange lLast = mMoveData[mMoveStart].mDest;
        
        for (lIdx = 1; lIdx < lPath.Length; lIdx++)
        {
            AddMoveData(lLast, lPath[lIdx]);
            lLast = lPath[lIdx];
        }
    }
    
    static void Swap<T>(ref T a, ref T b)
    {
        T t;
        t = a;
        a = b;
        b = t;
    }

    /// <summary>
    /// Returns every cell on an integer line from aSour to aDest, both included, ordered from
    /// aSour. The loop always walks the longer axis one cell at a time. The shorter axis advances
    /// when the error term drops below zero.
    /// </summary>
    sRange[] IntLine(sRange aSour, sRange aDest)
    {
        sRange[] lList;

        bool lInsertX = (Mathf.Abs(aDest.mRow - aSour.mRow) > Mathf.Abs(aDest.mCol - aSour.mCol));
        bool lReverse = false;

        // When the row span is longer, rows and columns are swapped so the loop walks rows; they
        // are swapped back when each cell is stored.
        if (lInsertX)
        {
            Swap(ref aSour.mCol, ref aSour.mRow);
            Swap(ref aDest.mCol, ref aDest.mRow);
        }

        // Swapping the endpoints makes the walk run in increasing order. lReverse then writes the
        // array from its end downward, so the result still starts at aSour. Example: from column 3
        // to column 0 on one row, the writes go to indices 3, 2, 1, 0, and the list reads 3, 2, 1,
        // 0.
        if (aSour.mCol > aDest.mCol)
        {
            lReverse = true;
            Swap(ref aSour.mCol, ref aDest.mCol);
            Swap(ref aSour.mRow, ref aDest.mRow);
        }

        int lDeltaX = aDest.mCol - aSour.mCol;        
        int lDeltaY = Mathf.Abs(aDest.mRow - aSour.mRow);
        // Starting the error at half the major span puts the minor-axis step near the middle of
        // each run instead of at its start.
        int lError = (int)(lDeltaX / 2);
        int lYStep;
        int lXStep = (lDeltaX >= 0) ? 1 : -1;

        if (aSour.mRow < aDest.mRow)
        {
            lYStep = 1;
        }
        else
        {
            lYStep = -1;
        }
        
        int lRow = aSour.mRow;
        int lCol = aSour.mCol;
        int lIdx;
        int lInitIdx;
        if (lReverse)
        {
            lInitIdx = Mathf.Abs(lDeltaX);
        }
        else
        {
            lInitIdx = 0;
        }

        // Holds one cell per step along the major axis, both ends included. Identical endpoints
        // give a one-element array.
        lList = new sRange[Mathf.Abs(lDeltaX) + 1];

        for (lIdx = 0; lIdx <= Mathf.Abs(lDeltaX); ++lIdx)
        {
            if (lInsertX)
            {
                lList[lInitIdx] = new sRange(lRow, lCol);
            }
            else
            {
                lList[lInitIdx] = new sRange(lCol, lRow);
            }

            if (lReverse)
            {
                lInitIdx--;
            }
            else
            {
                lInitIdx++;
            }
            
            lError = lError - lDeltaY;
            
            if (lError < 0)
            {
                lRow += lYStep;
                lError += lDeltaX;
            }

            lCol += lXStep;
        }

        return lList;
    }

    /// <summary>
    /// Drains the move queue in animated batches and sets mIsMoveEle so AddMoveData does not start
    /// a second drain. mNeedMoveEle holds 6 entries, enough for the two cells of each of up to
    /// three swaps per batch.
    /// </summary>
    public IEnumerator MoveElement()
    {
        mIsMoveEle = true;
        float lTime = 0;
        mNeedMoveEleLen = 0;
        mNeedMoveEle = new byte[6];

        while (mMoveEnd != mMoveStart)
        {
            // This is the queued count plus one after wrap-around. Example: with end 5 and start
            // 8, it gives 3 + 1 = 4. That is above 3, so the three queued moves are applied
            // together in one animation step to catch up with a fast drag.
            int lLength = mMoveStart - mMoveEnd;
            if (lLength < 0)
            {
                lLength += PuzzleConst.MaxMoveData;
            }

            lLength++;
            lTime = PuzzleConst.ChangeElementTime;

            if (lLength > 3)
            {
                MoveEleFormBuff();
                MoveEleFormBuff();
                MoveEleFormBuff();
            }
            else
            {
                MoveEleFormBuff();
            }

            // Waits ChangeElementTime before the next batch, so a batch never overlaps the
            // previous batch's animation.
            yield return base.StartCoroutine(MoveNeedMoveEle(lTime));
        }

        if (mState == eState.BeforeDetermine && mLastBtn != null)
        {
            GetEleSprite(mLastBtn.mRange).mPic.color = new Color(255, 255, 255, 255);
        }

        mIsMoveEle = false;
    }

    /// <summary>
    /// Consumes the next queued move and swaps the two cells. The sprite indices are recorded after
    /// the swap, so each one names the sprite now sitting at that cell. Returns false on an empty
    /// queue.
    /// </summary>
    bool MoveEleFormBuff()
    {
        if (mMoveEnd == mMoveStart)
        {
            return false;
        }

        mMoveEnd++;

        if (mMoveEnd >= PuzzleConst.MaxMoveData)
        {
            mMoveEnd = 0;
        }

        //idx直接交換，但是range要重換

        ChangeRange(mMoveData[mMoveEnd].mDest, mMoveData[mMoveEnd].mSour);        

        AddNeedMoveEle(mMoveData[mMoveEnd].mDest);
        AddNeedMoveEle(mMoveData[mMoveEnd].mSour);

        return true;
    }

    /// <summary>
    /// Consecutive moves share a cell, because one move's destination is the next move's source.
    /// The duplicate check therefore keeps a sprite that moved twice in one batch from being
    /// animated twice. Grids are indexed column first.
    /// </summary>
    void AddNeedMoveEle(sRange iRange)
    {
        if (mNeedMoveEleLen >= mNeedMoveEle.Length)
        {
            Debug.Log("mNeedMoveEle Buff is full");
            return;
        }

        int lIdx;
        byte mBlobIdx = mIndexMap[iRange.mCol, iRange.mRow];
        
        for (lIdx = 0; lIdx < mNeedMoveEleLen; lIdx++)
        {
            if (mNeedMoveEle[lIdx] == mBlobIdx)
            {
                return;
            }
        }

        mNeedMoveEle[mNeedMoveEleLen] = mBlobIdx;
        mNeedMoveEleLen++;
    }

    /// <summary>
    /// Starts every recorded sprite's animation at once without waiting on them. It then clears the
    /// list for the next batch and waits the full duration.
    /// </summary>
    IEnumerator MoveNeedMoveEle(float iTime)
    {
        for (int lIdx = 0; lIdx < mNeedMoveEleLen; lIdx++)
        {
            base.StartCoroutine(mEleSprite[mNeedMoveEle[lIdx]].MoveSemiCircle(iTime) );
        }
        mNeedMoveEleLen = 0;
        yield return new WaitForSeconds(iTime);
    }

    public PuzzleElement GetEleSprite(sRange aRange)
    {
        return mEleSprite[mIndexMap[aRange.mCol, aRange.mRow]];
    }

    /// <summary>
    /// Keeps three structures in step: the element grid, the cell-to-sprite index grid, and each
    /// sprite's own mRange. The mRange writes must come after the index swap, because they look
    /// sprites up through the updated map.
    /// </summary>
    public void ChangeRange(sRange aDest, sRange aSour)
    {
        ePuzzleElement lTemp;

        lTemp = mElement[aDest.mCol, aDest.mRow];
        mElement[aDest.mCol, aDest.mRow] = mElement[aSour.mCol, aSour.mRow];
        mElement[aSour.mCol, aSour.mRow] = lTemp;

        byte lBtemp = mIndexMap[aDest.mCol, aDest.mRow];
        mIndexMap[aDest.mCol, aDest.mRow] = mIndexMap[aSour.mCol, aSour.mRow];
        mIndexMap[aSour.mCol, aSour.mRow] = lBtemp;

        mEleSprite[mIndexMap[aDest.mCol, aDest.mRow]].mRange = aDest;
        mEleSprite[mIndexMap[aSour.mCol, aSour.mRow]].mRange = aSour;
    }

    /// <summary>
    /// Works only on columns with a nonzero mReserveLen. The search position starts at MaxRow * 2 -
    /// 1, the last row of the double-height column, and carries over between iterations so each
    /// search resumes from the last empty slot found. A column allows up to MaxRow moves and stops
    /// early when either search returns -1.
    /// </summary>
    public void DownElement()
    {
        int lRow;
        for (int lCol = 0; lCol < PuzzleConst.MaxCol; lCol++)
        {
            if (mReserveLen[lCol] == 0)
            {
                continue;
            }

            int lIdx = 0;
            int lSourIdx = PuzzleConst.MaxRow * 2 - 1;

            for (lRow = 1; lRow <= PuzzleConst.MaxRow; lRow++)
            {
                lSourIdx = SearchEmptyIdx(lCol, lSourIdx);

                if (lSourIdx == -1)
                {
                    break;
                }

                lIdx = SearchNonEmptyIdx(lCol, lSourIdx);

                if (lIdx == -1)
                {
                    break;
                }

                mEleSprite[mIndexMap[lCol, lIdx]].MoveRange(lCol, lSourIdx);                
            }
        }
    }

    /// <summary>
    /// Refills mReserveLen[col] cells in each column. Each new element goes into the sprite already
    /// mapped to the empty cell, which is refreshed in place. Elements come from the scripted table
    /// first and from GetPvEStageEle once that table yields None. If a column has no empty row, the
    /// method returns and the remaining columns stay unfilled.
    /// </summary>
    public void AddElement()
    {
        for (int lCol = 0; lCol < PuzzleConst.MaxCol; lCol++)
        {
            for (int lRow = 1; lRow <= mReserveLen[lCol]; lRow++)
            {
                int lRowr = PuzzleConst.MaxRow * 2 - 1;
                lRowr = SearchEmptyRow(lCol, lRowr);

                if (lRowr == -1)
                {
                    Debug.Log("AddElement aEmptyIdx illegal");
                    return;
                }

                ePuzzleElement lEle = GetAddEleBuff((byte)lCol);

                if (lEle != ePuzzleElement.None)
                {
                    mElement[lCol, lRowr] = lEle;
                    mEleSprite[mIndexMap[lCol, lRowr]].UpdateElement();
                }
                else
                {
                    lEle = GetPvEStageEle(lCol, lRowr);

                    mElement[lCol, lRowr] = lEle;
                    mEleSprite[mIndexMap[lCol, lRowr]].UpdateElement();
                }                
            }
        }
    }

    /// <summary>
    /// Uses the same ring convention as the board queue. Slot numbers 0 to 4 are mPetBtn entries,
    /// and numbers above 4 are mHelpPetBtn entries offset by 5, as ChangePet resolves them.
    /// </summary>
    public void AddPetMoveData(byte aDest, byte aSour)
    {
        int lNext = mPetMoveStart;
        lNext++;

        if (lNext >= PuzzleConst.MaxMoveData)
        {
            lNext = 0;
        }

        if (lNext == mPetMoveEnd)
        {
            Debug.Log("Pet Move Data Buff Full !");
            return;
        }

        base.StartCoroutine(mMusic.PlayEffFormStream("se_004.mp3"));
        mPetMoveStart = lNext;
        mPetMoveData[mPetMoveStart].mDest = aDest;
        mPetMoveData[mPetMoveStart].mSour = aSour;
        
        if (!mIsPetMove)
        {
            base.StartCoroutine(PetMove());
        }
    }

    /// <summary>
    /// Runs only in SLG PvE. It queues the swap but does not start a drain, so SLGPetMove must be
    /// started separately to consume the queue.
    /// </summary>
    public void SLGAddPetMoveData(byte aDest, byte aSour)
    {
        if (!DefineCenter.sSLGGame)
        {
            return;
        }

        if (MMapChanSys.Self.mMode != ePuzzleMode.PvE)
        {
            return;
        }

        int lNext = mPetMoveStart;
        lNext++;

        if (lNext >= PuzzleConst.MaxMoveData)
        {
            lNext = 0;
        }

        if (lNext == mPetMoveEnd)
        {
            Debug.Log("Pet Move Data Buff Full !");
            return;
        }

        base.StartCoroutine(mMusic.PlayEffFormStream("se_004.mp3"));
        mPetMoveStart = lNext;
        mPetMoveData[mPetMoveStart].mDest = aDest;
        mPetMoveData[mPetMoveStart].mSour = aSour;
    }

    /// <summary>
    /// The entry is consumed before the remaining count is taken, and the animation time is divided
    /// by that count plus one. Example: with two entries still queued, each of the two buttons
    /// animates for ChangeElementTime / 3, so a backlog plays faster.
    /// </summary>
    public IEnumerator PetMove()
    {
        mIsPetMove = true;
        float lTime = 0;

        while (mPetMoveEnd != mPetMoveStart)
        {
            mPetMoveEnd++;

            if (mPetMoveEnd >= PuzzleConst.MaxMoveData)
            {
                mPetMoveEnd = 0;
            }

            ChangePet(mPetMoveData[mPetMoveEnd].mDest, mPetMoveData[mPetMoveEnd].mSour);

            int lLength = mPetMoveStart - mPetMoveEnd;

            if (lLength < 0)
            {
                lLength += PuzzleConst.MaxMoveData;
            }

            lLength++;

            lTime = PuzzleConst.ChangeElementTime / lLength;

            int lDest = mPetMoveData[mPetMoveEnd].mDest;
            int lSour = mPetMoveData[mPetMoveEnd].mSour;

            if (lDest > 4)
            {
                base.StartCoroutine(mHelpPetBtn[lDest - 5].MoveCorrectPos(lTime));
            }
            else
            {
                base.StartCoroutine(mPetBtn[lDest].MoveCorrectPos(lTime));
            }

            // Only the source button's animation is waited on; the destination button's animation
            // was started alongside it.
            if (lSour > 4)
            {
                yield return base.StartCoroutine(mHelpPetBtn[lSour - 5].MoveCorrectPos(lTime));
            }
            else
            {
                yield return base.StartCoroutine(mPetBtn[lSour].MoveCorrectPos(lTime));
            }

            // In the siege prepare state, a swap that touches slot 0 also runs DownBtnDemoPool
            // before the next entry.
            if (Self.mSiegePvEState == eSiegePvEState.Prepare)
            {
                if (lSour == 0 || lDest == 0)
                {
                    yield return base.StartCoroutine(DownBtnDemoPool());
                }
            }
        }

        mIsPetMove = false;
    }

    /// <summary>
    /// Drains the pet queue like PetMove, but recounts the player's attributes after every swap.
    /// When done, it clears both SLG drag flags and returns mState to WaitDrag.
    /// </summary>
    public IEnumerator SLGPetMove()
    {
        if (!DefineCenter.sSLGGame)
        {
            yield break;
        }

        if (MMapChanSys.Self.mMode != ePuzzleMode.PvE)
        {
            yield break;
        }

        mIsPetMove = true;
        float lTime = 0;

        if (Self.mIsSLGDragChanging)
        {
            yield break;
        }

        while (mPetMoveEnd != mPetMoveStart)
        {
            mPetMoveEnd++;

            if (mPetMoveEnd >= PuzzleConst.MaxMoveData)
            {
                mPetMoveEnd = 0;
            }

            ChangePet(mPetMoveData[mPetMoveEnd].mDest, mPetMoveData[mPetMoveEnd].mSour);

            int lLength = mPetMoveStart - mPetMoveEnd;

            if (lLength < 0)
            {
                lLength += PuzzleConst.MaxMoveData;
            }

            lLength++;

            lTime = PuzzleConst.ChangeElementTime / lLength;

            int lDest = mPetMoveData[mPetMoveEnd].mDest;
            int lSour = mPetMoveData[mPetMoveEnd].mSour;

            if (lDest > 4)
            {
                base.StartCoroutine(mHelpPetBtn[lDest - 5].MoveCorrectPos(lTime));
            }
            else
            {
                base.StartCoroutine(mPetBtn[lDest].MoveCorrectPos(lTime));
            }
           
            if (lSour > 4)
            {
                yield return base.StartCoroutine(mHelpPetBtn[lSour - 5].MoveCorrectPos(lTime));
            }
            else
            {
                yield return base.StartCoroutine(mPetBtn[lSour].MoveCorrectPos(lTime));
            }

			SLGRecountAttr();
        }

        mIsPetMove = false;
        Self.mIsSLGWaitDragChg = false;
        Self.mIsSLGDragChanging = false;
        Self.mState = eState.WaitDrag;
    }

    /// <summary>
    /// Clears every passive array so UpdateAttr rebuilds them from the new slot order. The current
    /// HP is kept but capped at the new maximum. Example: HP 900 against a new maximum of 800
    /// becomes 800, while HP 500 stays 500.
    /// </summary>
    void SLGRecountAttr()
    {
        if (!DefineCenter.sSLGGame)
        {
            return;
        }

        if (MMapChanSys.Self.mMode != ePuzzleMode.PvE)
        {
            return;
        }

        System.Array.Clear(mPvEPlayer[0].mPassive, 0, mPvEPlayer[0].mPassive.Length);
        System.Array.Clear(mPvEPlayer[0].mLeaderPassive, 0, mPvEPlayer[0].mLeaderPassive.Length);
        System.Array.Clear(mPvEPlayer[0].mFriendPassive, 0, mPvEPlayer[0].mFriendPassive.Length);

        int lOldHp = mPvEPlayer[0].mHp;
        mPvEPlayer[0].UpdateAttr();
        mPvEPlayer[0].mRequestUpdateBlood = true;
        if (lOldHp > mPvEPlayer[0].mMaxHp)
        {
            mPvEPlayer[0].mHp = mPvEPlayer[0].mMaxHp;
        }
        else
        {
            mPvEPlayer[0].mHp = lOldHp;
        }
    }

    /// <summary>
    /// Lowers the skill round of every pet whose element matches, flooring at zero. Example: round
    /// 3 with iNum 5 becomes 0, while round 7 with iNum 2 becomes 5.
    /// </summary>
    void SLGElementDecRound(ePuzzleElement iEle, byte iNum)
    {
        if (!DefineCenter.sSLGGame)
        {
            return;
        }

        if (MMapChanSys.Self.mMode != ePuzzleMode.PvE)
        {
            return;
        }

        for (int lIdx = 0; lIdx < mPetBtn.Length; lIdx++)
        {
            if (mPetBtn[lIdx].mElement == iEle)
            {
                if (mPetBtn[lIdx].mSkillRound - iNum <= 0)
                {
                    mPetBtn[lIdx].mSkillRound = 0;
                }
                else
                {
                    mPetBtn[lIdx].mSkillRound -= iNum;
                }
            }
        }
    }

    /// <summary>
    /// Swaps the two button references between slots, which may sit in the same array or one in
    /// each. It also swaps their object names and sets each button's mIndex to its new slot. lD
    /// comes from aSour and ends at aDest.
    /// </summary>
    public void ChangePet(byte aDest, byte aSour)
    {
        PuzzlePetBtn lD;
        PuzzlePetBtn lB;

        if (aSour > 4)
        {
            lD = mHelpPetBtn[aSour - 5];
        }
        else
        {
            lD = mPetBtn[aSour];
        }

        if (aDest > 4)
        {
            lB = mHelpPetBtn[aDest - 5];
        }
        else
        {
            lB = mPetBtn[aDest];
        }

        if (aSour > 4)
        {
            mHelpPetBtn[aSour - 5] = lB;
        }
        else
        {
            mPetBtn[aSour] = lB;
        }

        if (aDest > 4)
        {
            mHelpPetBtn[aDest - 5] = lD;
        }
        else
        {
            mPetBtn[aDest] = lD;
        }

        string lTemp = lD.name;
        lD.name = lB.name;
        lB.name = lTemp;

        lD.mIndex = aDest;
        lB.mIndex = aSour;
    }

    /// <summary>
    /// In 3D mode the first MaxPet + 1 buttons get their team index. Team entries are 1-based
    /// indices into ItemAy, and 0 marks an empty slot. lIdx_ advances for empty slots too, so each
    /// pet keeps its team position. The last button always takes the friend's monster.
    /// </summary>
    public IEnumerator InitPvEPet()
    {
        if (PuzzleConst.Is3DFightNPC)
        {
            for (int lIdx = 0; lIdx < PuzzleConst.MaxPet + 1; lIdx++ )
            {
                mPetBtn[lIdx].mJPTeamIndex = lIdx;
            }
        }

        ushort[] lItemIdxAy = GManData.mPlayer.TeamDataAy[(int)GManData.mPlayer.FightTeamIDX].DataAy;
        int lIdx_ = 0;
        foreach (ushort lIdx in lItemIdxAy)
        {
            if (lIdx > 0)
            {
                TSaveItem lItem = GManData.mPlayer.ItemAy[lIdx - 1];
                yield return StartCoroutine(mPetBtn[lIdx_].SetNPCID(lItem));
            }
            lIdx_++;
        }

        yield return base.StartCoroutine(mPetBtn[mPetBtn.Length - 1].SetNPCID(GManData.mHelpFriendSoldier.FMonster));

        // Runs once, after every button has its NPC set.
        mPvEPlayer[0].UpdateAttr();

        yield return new WaitForSeconds(0.3f);

        // Buttons with mNpcID 0 were never filled and get no ready animation.
        if (PuzzleConst.Is3DFightNPC)
        {
            for (int i = 0; i < mPetBtn.Length; i++)
            {
                if (mPetBtn[i].mNpcID == 0)
                {
                    continue;
                }
                StartCoroutine(mPetBtn[i].JPSetModelAnim(eSangoAnim.Ready));
            }
        }
    }

    /// <summary>
    /// An overlay named "DetectEnemy" stays under mUI while the stage, pets and auto-attack avatar
    /// load, and is destroyed at the end. Money and tokens reset before StageInit. When bit 1 of
    /// GameMark is set, the flow moves to hero history or auto-attack selection. Otherwise auto
    /// play is cleared and mState goes to StageInit.
    /// </summary>
    IEnumerator PvEAllStageInit()
    {
        mState = eState.none;
        GameObject go = Resources.Load("Puzzle/AutoFight/AutoFightIng") as GameObject;
        GameObject lDetectEnemy = Instantiate(go) as GameObject;

        lDetectEnemy.name = "DetectEnemy";
        lDetectEnemy.transform.parent = mUI.transform;
        lDetectEnemy.transform.localPosition = new Vector3(1f, 500f, 250.0f);
        lDetectEnemy.transform.localScale = Vector3.one;
        lDetectEnemy.GetComponent<UISprite>("FightWord").atlas = mFontAtlas;
        lDetectEnemy.GetComponent<UISprite>("FightWord").spriteName = "DetectWord";
        lDetectEnemy.GetComponent<UISlicedSprite>("WhiteFrame").enabled = false;
        if (!PuzzleConst.Is3DFightNPC)
        {
            yield return base.StartCoroutine(mStage.PreLoadStageWhenConnect());
        }
        yield return base.StartCoroutine(InitPvEPet());
        yield return base.StartCoroutine(PerLoadAutoAtkAvatar());
        mMoney = 0;
        mLookMoney = 0;
        mTokenNum = 0;
        mPvEPlayer[0].mRequestUpdateBlood = true;

        mStage.StageInit();
        
        if (GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            if (mIsHeroHistory)
            {
                yield return base.StartCoroutine(StartHeroHistory());
            }
            else
            {
                yield return base.StartCoroutine(IntoSelectAutoAtk());
            }
        }
        else
        {
            mIsPvEAutoPlay = false;
            mState = eState.StageInit;
        }

        yield return Resources.UnloadUnusedAssets();
        Destroy(lDetectEnemy);
    }

    /// <summary>
    /// Replaces any previous room. In PvE, war IDs strictly between 30000 and 40000 read the YY war
    /// table, and all others read the regular war table. Room numbers 51 to 56 get an open
    /// animation named after the prefab; for example, room 53 gives "Room53_open".
    /// </summary>
    IEnumerator InitRoom()
    {
        if (mRoom != null)
        {
            DestroyImmediate(mRoom);
            mRoom = null;
        }

        string lPrefabName = string.Empty;

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (TFileWar.sNowWarID > 30000 && TFileWar.sNowWarID < 40000)
            {
                TFileYYWarDataC lData = TFileYYWar.Self.mWar.FindData(TFileWar.sNowWarID);
                lPrefabName = "Room" + lData.PBK.ToString();
                mRoomNum = lData.PBK;
                mBMU = lData.BKM;

                if (TParticleMgr.Self != null && TParticleMgr.Self.mParticleUI != null)
                {
                    TParticleMgr.Self.mParticleUI.TextSetParticle((eWeatherParticle)lData.PAK);
                }

                if (TCameraColorMgr.Self.mCameraColorUI != null)
                {
                    TCameraColorMgr.Self.mCameraColorUI.TextSetCameraColor((eCameraColor)lData.FIT);
                }
            }
            else
            {
                TFileWarDataC lData = TFileWar.Self.mWar.FindData(TFileWar.sNowWarID);
                lPrefabName = "Room" + lData.Back.ToString();

                mRoomNum = lData.Back;
                mBMU = lData.BMU;

                if (TParticleMgr.Self != null && TParticleMgr.Self.mParticleUI != null)
                {
                    TParticleMgr.Self.mParticleUI.TextSetParticle((eWeatherParticle)lData.PTC);
                }

                if (TCameraColorMgr.Self.mCameraColorUI != null)
                {
                    TCameraColorMgr.Self.mCameraColorUI.TextSetCameraColor((eCameraColor)lData.FIT);
                }
            }

            if ( mRoomNum == 51 || mRoomNum == 52 || mRoomNum == 53 || 
                mRoomNum == 54 || mRoomNum == 55 || mRoomNum == 56 )
            {
                mRoomOpenAnim = lPrefabName + "_open";
            }
            else
            {
                mRoomOpenAnim = string.Empty;
            }
        }

        // Standalone mode overrides the choice. Random.Range with int bounds excludes the maximum,
        // so it picks Fmt1 or Fmt4 with even odds.
        if (CSystem.sStandaloneFlag)
        {
            mRoomOpenAnim = string.Empty;
            mBMU = 0;
            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    lPrefabName = "Fmt1";
                    break;
                case 1:
                    lPrefabName = "Fmt4";
                    break;
            }
        }
        else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            lPrefabName = PuzzleStage.Self.GetSiegePvERoom();
        }
        else if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss)
        {
            lPrefabName = mPvP.GetPvPRoom();
        }

        if (lPrefabName == string.Empty)
        {
            yield break;
        }

        yield return base.StartCoroutine(PuzzleConst.LoadRoom(lPrefabName));

        // If the named room fails to load, the default room is tried and the open animation is
        // dropped, since it belongs to the missing prefab.
        if (PuzzleConst.mBundleRoom == null)
        {
            Debug.Log(lPrefabName + " is not Exist!");
            yield return base.StartCoroutine(PuzzleConst.LoadRoom(PuzzleConst.DefRoomName));
            mRoomOpenAnim = string.Empty;
        }

        if (PuzzleConst.mBundleRoom == null)
        {
            yield break;
        }

        mRoomOrigPos = PuzzleConst.WalkOrigPos;
        float lZ = PuzzleConst.mBundleRoom.transform.position.z;

        mRoom = Instantiate(PuzzleConst.mBundleRoom) as GameObject;
        // Clearing the shared bundle reference keeps the next InitRoom from mistaking this prefab
        // for a fresh load.
        PuzzleConst.mBundleRoom = null;        
        mRoom.transform.position = PuzzleConst.RoomOrigPos + new Vector3(0, 0, lZ);

        // At quality level 0, only the first mesh renderer's and first skinned renderer's main
        // textures drop from trilinear to bilinear filtering.
        int lQtyLV = QualitySettings.GetQualityLevel();
        if (lQtyLV == 0)
        {
            MeshRenderer[] lRenders = mRoom.GetComponentsInChildren<MeshRenderer>();
            if (lRenders.Length != 0)
            {
                if (lRenders[0].material.mainTexture.filterMode == FilterMode.Trilinear)
                {
                    lRenders[0].material.mainTexture.filterMode = FilterMode.Bilinear;
                }
            }

            SkinnedMeshRenderer[] lSRenders = mRoom.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (lSRenders.Length != 0)
            {
                if (lSRenders[0].material.mainTexture.filterMode == FilterMode.Trilinear)
                {
                    lSRenders[0].material.mainTexture.filterMode = FilterMode.Bilinear;
                }
            }
        }

        // Fog settings are looked up by mRoomNum.
        TRoomFogSetting lFogSetting = TFileRoomFogInfo.Self.GetRoomFogSetting(mRoomNum);
        RenderSettings.fog = lFogSetting.isFog;
        RenderSettings.fogColor = lFogSetting.fogColor;
        RenderSettings.fogDensity = lFogSetting.fogDensity;
    }

    void StageInit()
    {
        foreach (PuzzleEnemy lEnemy in mEnemy)
        {
            lEnemy.StageInit();
        }

        if (mPvEPlayer != null)
        {
            mPvEPlayer[0].StageInit();
        }

        foreach (PuzzlePetBtn lPet in mPetBtn)
        {
            lPet.StageInit();
        }

        mEnemyNum = 0;
    }

    /// <summary>
    /// Clears per-round combo counters and restarts the combo at 1. A target whose enemy has 0 HP
    /// is dropped and its marker hidden. CalculateGlobalBuffs runs after every pet, player and
    /// enemy has been reset for the round.
    /// </summary>
    void RoundInit()
    {
        System.Array.Clear(mComboResultCnt, 0, mComboResultCnt.Length);
        System.Array.Clear(mChangeBigEle, 0, mChangeBigEle.Length);
        System.Array.Clear(mBigComboResultCnt, 0, mBigComboResultCnt.Length);
        mCombo = 1;
        mOldCombo = 0;
        mBloodElementNum = 0;
        mBigBloodElementNum = 0;

        base.StartCoroutine( CoverPanelDisappear(0) );

        if (mTargetIdx != -1 && Self.mEnemy[mTargetIdx].mHp == 0)
        {
            mTargetIdx = -1;
            if (mTarget != null)
            {
                mTarget.SetActive(false);
            }
        }

        foreach (PuzzlePetBtn lPet in mPetBtn)
        {
            lPet.RoundInit();
        }

        if (mPvEPlayer != null)
        {
            mPvEPlayer[0].RoundInit();
        }

        foreach (PuzzleEnemy lEnemy in mEnemy)
        {
            lEnemy.RoundInit();
        }

        CalculateGlobalBuffs();
    }

    void FillUpEle()
    {
        // 只有新手兩項需要預先生成珠和固定珠
        if (MMapChanSys.Self.mMode != ePuzzleMode.PvE)
        {
            return;
        }

        if (MMapChanSys.Self.mTeachTable == ePuzzleTeachTable.None)
        {
            return;
        }

        // The chosen novice table seeds the whole grid and is also kept as the refill source read
        // by GetAddEleBuff.
        switch (MMapChanSys.Self.mTeachTable)
        {
            case ePuzzleTeachTable.One:
                FillTread(PuzzleConst.NoviceTeachTable1);
                mAddEleBuff = PuzzleConst.NoviceTeachTable1;
                break;
            case ePuzzleTeachTable.Two:
                FillTread(PuzzleConst.NoviceTeachTable2);
                mAddEleBuff = PuzzleConst.NoviceTeachTable2;
                break;
        }

        // Each column's refill cursor starts at table row MaxRow - 1 and counts down toward 0.
        mAddEleIdx = new short[PuzzleConst.MaxCol];

        for (int lIdx = 0; lIdx < mAddEleIdx.Length; lIdx++ )
        {
            mAddEleIdx[lIdx] = (short)(PuzzleConst.MaxRow - 1);
        }
    }

    /// <summary>
    /// AddElement passes a column number here. The method reads the table at the current cursor row
    /// for that column, then moves the cursor up. It returns None when there is no table or the
    /// cursor is below zero. Example: after MaxRow refills in one column, the cursor is -1, and
    /// later refills there fall back to GetPvEStageEle.
    /// </summary>
    ePuzzleElement GetAddEleBuff(byte iRow)
    {
        if (mAddEleIdx == null)
        {
            return ePuzzleElement.None;
        }

        if (mAddEleIdx[iRow] < 0)
        {
            return ePuzzleElement.None;
        }

        if (mAddEleBuff == null)
        {
            return ePuzzleElement.None;
        }

        ePuzzleElement lTemp = (ePuzzleElement)mAddEleBuff[mAddEleIdx[iRow]][iRow];
        mAddEleIdx[iRow]--;
        return lTemp;
    }

    /// <summary>
    /// The table is indexed [row][col] while the grid is [col, row]. All MaxRow * 2 rows of each
    /// column are filled, the hidden half included.
    /// </summary>
    void FillTread(byte[][] iTable)
    {
        for (int lCol = 0; lCol < PuzzleConst.MaxCol; lCol++)
        {
            for (int lRow = 0; lRow < PuzzleConst.MaxRow * 2; lRow++)
            {
                mElement[lCol, lRow] = (ePuzzleElement)iTable[lRow][lCol];
            }
        }   
    }

    /// <summary>
    /// Interpolates a stat from aBase at level 1 to aMax at aMaxLV along a power curve whose
    /// exponent is aExp tenths, rounding half up. Example: base 100, max 1100, exp 10, level 5 of 9
    /// gives 1000 * (4 / 8)^1 = 500, for a total of 600. A maximum level below 2 returns aBase,
    /// which avoids dividing by zero.
    /// </summary>
    public static int CalcStats(int aBase, int aMax, int aExp, int aCurrentLV, int aMaxLV, byte aMark)
    {
        float lRet;
        int lInt;
        int lTotal = 0;

        if (aMaxLV < 2)
        {
            return (int)aBase;
        }

        lRet = (aMax - aBase) * Mathf.Pow(((float)(aCurrentLV - 1) / (float)(aMaxLV - 1)), (float)aExp / 10f);
        lInt = Mathf.FloorToInt(lRet + (float)0.5);
        lTotal = lInt + aBase;

        // Bit 1 of aMark scales the total by FlashCardTimes, rounded half up.
        if (GMark.Is(aMark, 1))
        {
            lTotal = Mathf.FloorToInt(lTotal * PuzzleConst.FlashCardTimes + (float)0.5);
        }

        return lTotal;
    }
}
