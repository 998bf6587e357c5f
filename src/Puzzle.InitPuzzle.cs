/*
 * Builds the whole puzzle battle scene as one coroutine, shaped by the current war id and by the
 * map mode (PvE, SiegePvE, PvP or Boss). It creates, places and wires the UI, cameras, board
 * pieces, edge colliders, effects, pets, enemies and buttons for that mode. It yields several
 * times: for room setup, for an optional PvE story, for asset unloading, for SiegePvE pet setup
 * and for the global buff display. It must therefore run through StartCoroutine and finish before
 * the puzzle state is used. The board lives in parallel arrays, where mElement holds piece kinds,
 * mIndexMap maps a board cell to a sprite index, and mEleSprite and mEleBtn are indexed by that
 * value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class Puzzle : MonoBehaviour
{
    /// <summary>
    /// Writes the static PuzzleConst.IsEleChange as well as instance fields. Because this method
    /// only ever sets that flag to true, its effect lasts beyond this battle. The last step picks
    /// the start state for the mode's state machine, so state-driven code should not run until this
    /// coroutine completes.
    /// </summary>
    private IEnumerator InitPuzzle()
    {
        // mIsNewWar is cleared only when the player's NFID is above the current war id. This
        // method never sets it to true, so in every other case it keeps whatever value it already
        // had.
        if(GManData.mPlayer.NFID > TFileWar.sNowWarID){
            mIsNewWar = false;
        }
        // War ids from 30000 through 39999 count as hero history. For example, 30500 sets the flag
        // and 40000 clears it. The flag later forces the alternate piece art and keeps the PvE
        // auto-fight button pair from being built.
        if((TFileWar.sNowWarID >= 30000) && (TFileWar.sNowWarID < 40000)){
            mIsHeroHistory = true;
        }else{
            mIsHeroHistory = false;
        }
        // Hero history switches the board to the alternate element art. That choice decides which
        // piece prefab and scale the board loops use further down.
        if(mIsHeroHistory){
            PuzzleConst.IsEleChange = true;
            PuzzleConst.IsEleChange = true;
        }
        // An SLG game also forces the alternate art and turns on PvE auto play and auto skill. The
        // auto-skill index is reset to -1 here.
        if(DefineCenter.sSLGGame){
            PuzzleConst.IsEleChange = true;
            mIsPvEAutoPlay = true;
            mIsSLGAutoSkill = true;
            mSLGAutoSkillIdx = -1;
        }
        // The pause menu's return callback now points to ShowAskQuit, so leaving the pause screen
        // goes through that handler.
        TPauseGameManager.Self.mUI.ReturnGame = new MPauseGameUI.OnReturnGame(ShowAskQuit);
        // Setting transform.parent keeps the world transform, so the local scale and position are
        // reset afterwards to place the UI relative to the 2D anchor.
        GameObject go = Resources.Load("Puzzle/PuzzleUI") as GameObject;
        mUI = Instantiate(go) as GameObject;
        mGamePanel = mUI.GetComponent<UIPanel>();
        mUI.transform.parent = MGameSys.Self.Anchor2D;
        mUI.transform.localScale = Vector3.one;
        mUI.transform.localPosition = Vector3.one;

        // In Lubu wars the gold counter is hidden and emptied. In every other war it is shown and
        // starts at "0".
        mMoneyNumText = mUI.FindChild("GNum").gameObject.GetComponent<UILabel>();
        if(GMsgWar.mIsLubuWar == true){
            mMoneyNumText.gameObject.SetActive(false);
            mMoneyNumText.text = string.Empty;
        }else{
            mMoneyNumText.gameObject.SetActive(true);
            mMoneyNumText.text = "0";
        }

        // PvE uses one currency sprite and every other mode uses the other. The icon is hidden in
        // Lubu wars, the same as the counter.
        UISprite aMoneyPic = mUI.FindChild("GoldGoin").gameObject.GetComponent<UISprite>();
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            aMoneyPic.spriteName = "Treasure_0002";
        }else{
            aMoneyPic.spriteName = "Treasure_0003";
        }

        if(GMsgWar.mIsLubuWar == true){
            aMoneyPic.gameObject.SetActive(false);
        }else{
            aMoneyPic.gameObject.SetActive(true);
        }

        // The language folder comes from CSystem.cLanguage. TW and HK share the TW folder, SC and
        // MA share SC, and TAI, EN, KR and ID each have their own. Any other code falls back to
        // TW; for example, "MA" gives "Puzzle/Language/SC".
        string aPath = "Puzzle/Language/";
		
		switch (CSystem.cLanguage) {
		case "TW":
		case "HK":
            aPath += "TW";
			break;
		case "SC":
		case "MA":
            aPath += "SC";
			break;
		case "TAI":
            aPath += "TAI";
			break;
		case "EN":
            aPath += "EN";
			break;
		case "KR":
            aPath += "KR";
			break;
        case "ID":
            aPath += "ID";
            break;
		default:
            aPath += "TW";
			break;
		}

        // The atlas and the two game-over materials come from the chosen language folder.
        // mFontAtlas is applied further down to the auto-fight, speed and fighting-plane word
        // sprites, so it must be loaded before them.
        mFontAtlas = (Resources.Load(aPath + "/GameUiLanguage", typeof(GameObject)) as GameObject).transform.GetComponent<UIAtlas>();
        mGameOver_1 = Resources.Load(aPath + "/GamerOverWord1") as Material;
        mGameOver_2 = Resources.Load(aPath + "/GamerOverWord2") as Material;
        mStage = new GameObject().AddComponent<PuzzleStage>();
        
        // mPvP is created only in PvP and Boss. PvE and SiegePvE leave the field as it was.
        if(( MMapChanSys.Self.mMode == ePuzzleMode.PvP ) || (MMapChanSys.Self.mMode == ePuzzleMode.Boss)){
            mPvP = new PuzzlePvP();
        }
        
        // The "MCamera" lookups come right after this wait, so that object has to exist once
        // InitRoom finishes. Otherwise Find returns null and GetComponent fails.
        yield return StartCoroutine(InitRoom());

        m3DCamera = GameObject.Find("MCamera").GetComponent<Camera>();
        m3DMCamera = GameObject.Find("MCamera").GetComponent<UICamera>();

        // Camera placement depends on the mode. PvE uses the walk position, with an SLG-specific
        // rotation. The other three modes share the PvP pose and also destroy the UI's "Blood"
        // child at once, while PvE keeps it for the story branch to toggle.
        switch (MMapChanSys.Self.mMode)
        {
            case ePuzzleMode.PvE:
                if (DefineCenter.sSLGGame)
                {
                    m3DCamera.transform.eulerAngles = PuzzleConst.SLGWalkRot;
                }
                else
                {
                    m3DCamera.transform.eulerAngles = PuzzleConst.WalkRot;
                }
                m3DCamera.transform.position = PuzzleConst.WalkOrigPos;
                break;
            case ePuzzleMode.SiegePvE:
            case ePuzzleMode.PvP:
            case ePuzzleMode.Boss:
                m3DCamera.transform.eulerAngles = PuzzleConst.PvPCameraOrigRot;
                m3DCamera.transform.position = PuzzleConst.PvPCameraOrigPos;
                go = Self.mUI.FindChild("Blood").gameObject;
                DestroyImmediate(go);
                break;
        }

        // The 3D view starts at 45% of the screen height and is 0.6 high. Since 0.45 + 0.6 passes
        // 1, it reaches the top edge and the board UI is left with the lower part of the screen.
        m3DCamera.rect = new Rect(0.0f,0.45f,1.0f,0.6f);
        // The 2D camera is the Camera on the anchor's parent. PuzzleCursor is given it so that the
        // cursor works in UI space.
        m2DCamera = MGameSys.Self.Anchor2D.parent.gameObject.GetComponent<Camera>();

        PuzzleCursor.mInstance.uiCamera = m2DCamera;

        // LoadMusic runs before mMusic is used below to start the background track.
        LoadMusic();
        
        // When mBMU is 0, memory level 0 takes mBossSoundStr[1], and any other level picks at
        // random from the PvE or PvP list. Random.Range(int, int) excludes its maximum, so the
        // index stays in range, but the list must not be empty. A non-zero mBMU builds the path
        // directly; for example, 12 gives "BgSound/bgm_12".
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            if(mBMU == 0){
                if(MGameSys.Self.mMemoryLevel == 0){
                    mBGSoundStr = mBossSoundStr[1];
                }else{
                    mBGSoundStr = mPvEBGSoundStr[UnityEngine.Random.Range(0,mPvEBGSoundStr.Length)];
                }
            }else{
                mBGSoundStr = "BgSound/bgm_" + mBMU.ToString();
            }
        }else{
            if(mBMU == 0){
                if(MGameSys.Self.mMemoryLevel == 0){
                    mBGSoundStr = mBossSoundStr[1];
                }else{
                    mBGSoundStr = mPvPBGSoundStr[UnityEngine.Random.Range(0,mPvPBGSoundStr.Length)];
                }
            }else{
                mBGSoundStr = "BgSound/bgm_" + mBMU.ToString();
            }
        }

        // The track is started on mMusic's own coroutine and is not awaited, so setup continues
        // while it loads.
        mMusic.StartCoroutine(mMusic.PlayBackFormBundle(mBGSoundStr));

        // mEle_Frame is the "Puzzle" child that holds the board. Colliders and pieces are placed
        // relative to it, and in SLG PvE it sits lower, at y -211.
        mEle_Frame = mUI.FindChild("Puzzle").gameObject;
        if(DefineCenter.sSLGGame){
            if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
                mEle_Frame.gameObject.transform.localPosition = new Vector3(0.0f, -211.0f, 0.0f);
            }
        }

        // The change plane is scaled to 670 by 2048 on the 2D anchor and starts hidden. Nothing in
        // this method shows it.
        mChgPlane = ((GameObject)Instantiate(Resources.Load("Puzzle/ChgPlane"))).GetComponent<UISprite>();
        mChgPlane.gameObject.transform.parent = MGameSys.Self.Anchor2D;
        mChgPlane.gameObject.transform.localScale = new Vector3(670.0f, 2048.0f, 1.0f);
        mChgPlane.gameObject.transform.localPosition = Vector3.one;
        mChgPlane.gameObject.SetActive(false);

        // The menu button sends OnClickMenu to this object on release. It is hidden in PvP and
        // Boss and stays visible in PvE and SiegePvE.
        mBtn_Menu = mUI.FindChild("Menu").AddComponent<UIButtonMessage>();
        mBtn_Menu.trigger = UIButtonMessage.Trigger.OnRelease;
        mBtn_Menu.target = this.gameObject;
        mBtn_Menu.functionName = "OnClickMenu";
        if(( MMapChanSys.Self.mMode == ePuzzleMode.PvP ) || (MMapChanSys.Self.mMode == ePuzzleMode.Boss)){
            mBtn_Menu.gameObject.SetActive(false);
        }

        // The skip button is moved 500 units toward the camera in local z and hidden. Its handler
        // is replaced later: a PvE story sets OnSkipTheater, and PvP and Boss set SkipFightEvent.
        // PvE without a story and SiegePvE keep OnClickSkip.
        mBtn_Skip = mUI.FindChild("Skip").AddComponent<UIButtonMessage>();
        mBtn_Skip.trigger = UIButtonMessage.Trigger.OnRelease;
        mBtn_Skip.target = this.gameObject;
        mBtn_Skip.functionName = "OnClickSkip";
        mBtn_Skip.gameObject.LocalPostion(mBtn_Skip.transform.localPosition + new Vector3(0.0f, 0.0f, -500.0f));
        mBtn_Skip.gameObject.SetActive(false);

        GameObject go1;

        // The story runs only in PvE with movies enabled. The board frame, the mid plane and
        // "Blood" are hidden while it plays. The plot player's Init, Play and Free are each
        // awaited in turn, and unused assets are released both before and after.
        if( ( MMapChanSys.Self.mMode == ePuzzleMode.PvE ) 
            && ( TGameSettingManager.Self.isShowMovie() )
      ){
            mEle_Frame.SetActive(false);
            go1 = mUI.FindChild("BgPlane/MidPlane").gameObject;
            go1.SetActive(false);
            GameObject go2 = mUI.FindChild("Blood").gameObject;
            go2.SetActive(false);


            // Yielding the AsyncOperation from UnloadUnusedAssets waits until unloading has
            // finished before the story loads.
            yield return Resources.UnloadUnusedAssets();


            // During MPlotPlayer.Init the visible skip button still calls OnClickSkip. It switches
            // to OnSkipTheater only once Init has returned.
            mBtn_Skip.gameObject.SetActive(true);            
            mBtn_Menu.gameObject.SetActive(false);

            yield return StartCoroutine( MPlotPlayer.Init() );
            mBtn_Skip.target = this.gameObject;
            mBtn_Skip.functionName = "OnSkipTheater";
            yield return StartCoroutine( MPlotPlayer.Play() );
            yield return StartCoroutine( MPlotPlayer.Free() );

            // When the story ends, skip is hidden and menu is shown again, reversing the swap made
            // before playback.
            mBtn_Skip.gameObject.SetActive(false);
            mBtn_Menu.gameObject.SetActive(true);


            // Avatar bundle data is freed first so that the following unload can release those
            // assets as well.
            SangoAvatar.FreeBundleData();
            yield return Resources.UnloadUnusedAssets();

            // In SLG, "Blood" is moved to y -145 just before it is shown again. This happens only
            // when a story played.
            if(DefineCenter.sSLGGame){
                go2.gameObject.transform.localPosition = new Vector3(0.0f, -145.0f, 0.0f);
            }
            mEle_Frame.SetActive(true);
            go1.SetActive(true);
            go2.SetActive(true);
        }

        // The piece grid is twice MaxRow tall. Board rows are stored from index 5 upward (j + 5),
        // and the same offset is used in mIndexMap, mRange and the colliders.
        mElement = new ePuzzleElement[PuzzleConst.MaxCol,PuzzleConst.MaxRow * 2];
        if(( MMapChanSys.Self.mMode == ePuzzleMode.PvP ) || (MMapChanSys.Self.mMode == ePuzzleMode.Boss)){
            mBtn_Skip.target = this.gameObject;
            mBtn_Skip.functionName = "SkipFightEvent";
            mBtn_Skip.gameObject.SetActive(false);
        }

        // mStartPvPBtn is found before the cleanup below can remove anything.
        // GetComponentsInChildren returns a fixed array, so destroying objects during the loop
        // does not change what is iterated.
        mStartPvPBtn = mEle_Frame.FindChild("StartBtn").gameObject;
        UISprite[] aFrames = mEle_Frame.GetComponentsInChildren<UISprite>();
        foreach(UISprite aF in aFrames){
            // PvE removes sprites whose names contain "Frame" immediately. The other modes remove
            // "PuzzleBg" sprites with Destroy, which waits until the end of the frame. PvE keeps
            // its PuzzleBg_ sprites, and the SLG step near the end moves them.
            switch(MMapChanSys.Self.mMode){
                case ePuzzleMode.PvE:
                    if(aF.name.Contains("Frame")){
                        DestroyImmediate(aF.gameObject);
                    }
                break;
                case ePuzzleMode.SiegePvE:
                case ePuzzleMode.PvP:
                case ePuzzleMode.Boss:
                    if(aF.name.Contains("PuzzleBg")){
                        Destroy(aF.gameObject);
                    }
                break;
            }
        }

        // PvE destroys the start button and sizes both the sprite and the button arrays to MaxCol
        // * MaxRow. The other modes wire the start button's press to StartPvP, hide it, size the
        // sprite array to MaxPvPRow rows, and do not allocate mEleBtn here.
        UIEventListener aL;
        switch(MMapChanSys.Self.mMode){
            case ePuzzleMode.PvE:
                DestroyImmediate(mStartPvPBtn.gameObject);
                mEleSprite = new PuzzleElement[PuzzleConst.MaxCol * PuzzleConst.MaxRow];
                mEleBtn = new PuzzleEleBtn[PuzzleConst.MaxCol * PuzzleConst.MaxRow];
            break;
            case ePuzzleMode.SiegePvE:
            case ePuzzleMode.PvP:
            case ePuzzleMode.Boss:
                aL = mStartPvPBtn.AddComponent<UIEventListener>();
                aL.onPress += StartPvP;
                mStartPvPBtn.SetActive(false);
                mEleSprite = new PuzzleElement[PuzzleConst.MaxCol * PuzzleConst.MaxPvPRow];
            break;
        }

        // The mid plane is destroyed in every mode, after the story branch has finished using it.
        // In SiegePvE the boss plane is destroyed too, so mBossPlane refers to a destroyed object
        // in that mode.
        go1 = mUI.FindChild("BgPlane/MidPlane").gameObject;
        DestroyImmediate(go1);
        mBossPlane = mUI.FindChild("BgPlane/BossAtkPlane").gameObject;

        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE){
            DestroyImmediate(mBossPlane);
        }
        
        // Only PvE closes the loading screen at this point.
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.Rot);
        }

        // mComboResult has the same shape as mElement. The three per-combo arrays have MaxCombo +
        // 1 entries, so a combo number equal to MaxCombo can be used directly as an index.
        mComboResult = new byte[PuzzleConst.MaxCol,PuzzleConst.MaxRow * 2];
        mComboResultCnt = new byte[PuzzleConst.MaxCombo + 1];
        mChangeBigEle = new byte[PuzzleConst.MaxCombo + 1];
        mBigComboResultCnt = new byte[PuzzleConst.MaxCombo + 1];
        mPvPEleResult = new byte[28];

        // 0xFF marks a cell with no sprite. Every filled cell gets a sprite index stored as a
        // byte, so the number of sprites must stay below 255 for indices to fit and not collide
        // with the marker.
        mIndexMap = new byte[PuzzleConst.MaxCol,PuzzleConst.MaxRow * 2];
        mReserveLen = new byte[PuzzleConst.MaxCol];
        
        //Logic 假資料
        for(int i = 0;i < PuzzleConst.MaxCol;++i){
            for(int j = 0;j < PuzzleConst.MaxRow * 2;++j){
                // Every cell starts empty. The board loops below overwrite only rows 5 and above.
                mIndexMap[i,j] = 0xFF;
            }
        }

        //建牆(擠水晶水晶用的)
        mWall = new GameObject();
        // An empty object named Wall01 at unit scale. Nothing else is attached to it here.
        mWall.name = "Wall01";
        mWall.transform.localScale = new Vector3(1f, 1f, 1f);

        #region 塊
        // Prefab choice: with IsEleChange set, IsCutePic picks CuteEle and otherwise JPElement is
        // used. Failing that, IsCuteEle picks CuteEle, and the plain Element prefab is the
        // fallback. The result stays in go and is used by both board loops.
        if(PuzzleConst.IsEleChange){
            if(PuzzleConst.IsCutePic){
                go = Resources.Load("Puzzle/CuteEle") as GameObject;
            }else{
                go = Resources.Load("Puzzle/JPElement") as GameObject;
            }
        }else if(PuzzleConst.IsCuteEle){
            go = Resources.Load("Puzzle/CuteEle") as GameObject;
        }else{
            go = Resources.Load("Puzzle/Element") as GameObject;
        }
        // FillUpEle runs before the PvE loop asks GetPvEStageEle for piece kinds.
        FillUpEle();

        // Sprite indices are row-major, as j * MaxCol + i. With 6 columns, for example, column 2
        // of row 3 gets index 20, which is stored at mIndexMap[2, 8].
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            for(int i = 0;i < PuzzleConst.MaxCol;++i){
                for(int j = 0;j < PuzzleConst.MaxRow;++j){
                    // Piece kinds are drawn only when no teaching table is active. With a teaching
                    // table, this loop leaves those mElement cells as they are.
                    if(MMapChanSys.Self.mTeachTable == eTeachTable.None){
                        mElement[i,j + 5] = GetPvEStageEle(0,0);
                    }
                    GameObject aGo = Instantiate(go) as GameObject;
                    aGo.name = "Element" + (j * PuzzleConst.MaxCol + i);

                    int aIdx = j * PuzzleConst.MaxCol + i;
                    mIndexMap[i,j + 5] = (byte)aIdx;

                    mEleSprite[aIdx] = aGo.GetComponent<PuzzleElement>();
                    // Both alternate art styles use the JP PvE size. Only the plain art uses
                    // EleOrigSize.
                    if(PuzzleConst.IsEleChange){
                        mEleSprite[aIdx].gameObject.transform.localScale = PuzzleConst.JPPvEOrigSize;
                    }else if(PuzzleConst.IsCuteEle){
                        mEleSprite[aIdx].gameObject.transform.localScale = PuzzleConst.JPPvEOrigSize;
                    }else{
                        mEleSprite[aIdx].gameObject.transform.localScale = PuzzleConst.EleOrigSize;
                    }
                    // mIndex and the board position are set before UpdatePos and UpdateElement,
                    // which run after them and see the final cell.
                    mEleSprite[aIdx].mIndex = aIdx;
                    mEleSprite[aIdx].mRange.mRow = j + 5;
                    mEleSprite[aIdx].mRange.mCol = i;

                    mEleSprite[aIdx].UpdatePos();
                    mEleSprite[aIdx].UpdateElement();
                }
            }
        }

        // The PvP-style board has MaxPvPRow rows and every cell starts as None. The pieces always
        // use EleOrigSize, whichever art flags are set.
        if ( (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
           ||(MMapChanSys.Self.mMode == ePuzzleMode.PvP) || (MMapChanSys.Self.mMode == ePuzzleMode.Boss) ){
            for(int i = 0;i < PuzzleConst.MaxCol;++i){
                for(int j = 0;j < PuzzleConst.MaxPvPRow;++j){
                    mElement[i,j + 5] = ePuzzleElement.None;
                    GameObject aGo = Instantiate(go) as GameObject;
                    aGo.name = "Element" + (j * PuzzleConst.MaxCol + i);

                    int aIdx = j * PuzzleConst.MaxCol + i;
                    mIndexMap[i,j + 5] = (byte)aIdx;

                    mEleSprite[aIdx] = aGo.GetComponent<PuzzleElement>();
                    mEleSprite[aIdx].gameObject.transform.localScale = PuzzleConst.EleOrigSize;
                    mEleSprite[aIdx].mIndex = aIdx;
                    mEleSprite[aIdx].mRange.mRow = j + 5;
                    mEleSprite[aIdx].mRange.mCol = i;

                    mEleSprite[aIdx].UpdatePos();
                    mEleSprite[aIdx].UpdateElement();
                }
            }
        }

        // PvE only. Each button is stored through mIndexMap, so button k sits on the same cell as
        // sprite k.
        go = Resources.Load("Puzzle/ElementBtn") as GameObject;
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            for(int i = 0;i < PuzzleConst.MaxCol;++i){
                for(int j = 0;j < PuzzleConst.MaxRow;++j){
                    GameObject aGo = Instantiate(go) as GameObject;
                    aGo.name = "ElementBtn" + (j * PuzzleConst.MaxCol + i);

                    mEleBtn[mIndexMap[i,j + 5]] = aGo.GetComponent<PuzzleEleBtn>();
                    mEleBtn[mIndexMap[i,j + 5]].mRange.mRow = j + 5;
                    mEleBtn[mIndexMap[i,j + 5]].mRange.mCol = i;

                    mEleBtn[mIndexMap[i,j + 5]].UpdatePos();
                }
            }
        }
        #endregion //塊

        //左右碰撞(水晶、方塊用的)
        #region 碰撞
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            // Each side collider sits one cell outside the board, the left at column -1 and the
            // right at column MaxCol. Its mRange names the neighbouring edge cell inside the
            // board: column 0 on the left and MaxCol - 1 on the right.
            mLeftCollider = new PuzzleCollider[PuzzleConst.MaxRow];
            for(int j = 0;j < PuzzleConst.MaxRow;++j){
                mLeftCollider[j] = new GameObject().AddComponent<PuzzleCollider>();
                mLeftCollider[j].transform.parent = mEle_Frame.transform;
                mLeftCollider[j].transform.localScale = new Vector3(106f, 106f, 0f);
                mLeftCollider[j].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(-1,j + 5));
                mLeftCollider[j].mRange = new sRange(0,j + 5);
                mLeftCollider[j].gameObject.name = "LeftCollider" + j;
            }

            mRightCollider = new PuzzleCollider[PuzzleConst.MaxRow];
            for(int j = 0;j < PuzzleConst.MaxRow;++j){
                mRightCollider[j] = new GameObject().AddComponent<PuzzleCollider>();
                mRightCollider[j].transform.parent = mEle_Frame.transform;
                mRightCollider[j].transform.localScale = new Vector3(106f, 106f, 0f);
                mRightCollider[j].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(PuzzleConst.MaxCol,j + 5));
                mRightCollider[j].mRange = new sRange(PuzzleConst.MaxCol - 1,j + 5);
                mRightCollider[j].gameObject.name = "RightCollider" + j;
            }

            // Bottom colliders sit at row MaxRow + 5 and map to the last board row. Their box is
            // centred at -0.5 and is 2 high, so it spans from -1.5 to 0.5 in cell units: its own
            // cell and one more below.
            mBelowCollider = new PuzzleCollider[PuzzleConst.MaxCol];
            for(int k = 0;k < PuzzleConst.MaxCol;++k){
                mBelowCollider[k] = new GameObject().AddComponent<PuzzleCollider>();
                mBelowCollider[k].transform.parent = mEle_Frame.transform;
                mBelowCollider[k].transform.localScale = new Vector3(106f, 106f, 0f);
                mBelowCollider[k].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(k,PuzzleConst.MaxRow + 5));
                mBelowCollider[k].mRange = new sRange(k,PuzzleConst.MaxRow + 5 - 1);
                mBelowCollider[k].gameObject.name = "BelowCollider" + k;
                mBelowCollider[k].mCollider.center = new Vector3(0.0f,-0.5f,0.0f);
                mBelowCollider[k].mCollider.size = new Vector3(1.0f,2.0f,0.0f);
            }

            // Top colliders sit at row 4, just above board row 5, which their mRange points to.
            // Their box is centred at 2.5 and is 6 high, spanning from -0.5 to 5.5. They start
            // inactive.
            mUpCollider = new PuzzleCollider[PuzzleConst.MaxCol];
            for(int k = 0;k < PuzzleConst.MaxCol;++k){
                mUpCollider[k] = new GameObject().AddComponent<PuzzleCollider>();
                mUpCollider[k].transform.parent = mEle_Frame.transform;
                mUpCollider[k].transform.localScale = new Vector3(106f, 106f, 0f);
                mUpCollider[k].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(k,4));
                mUpCollider[k].mRange = new sRange(k,5);
                mUpCollider[k].gameObject.name = "UpCollider" + k;
                mUpCollider[k].mCollider.center = new Vector3(0.0f,2.5f,0.0f);
                mUpCollider[k].mCollider.size = new Vector3(1.0f,6.0f,0.0f);
                mUpCollider[k].gameObject.SetActive(false);
            }
        }
        #endregion //碰撞

        GameObject aAtkUI = mUI.FindChild("AtkLight").gameObject;
        
        //多角形光時第一次連線
        go = Resources.Load("Puzzle/AtkLight") as GameObject;
        // Creates MaxPet + 1 attack lights under the "AtkLight" UI child, each at a scale of 100.
        mAtkLight = new PuzzleAtkLight[PuzzleConst.MaxPet + 1];
        for(int i = 0;i < PuzzleConst.MaxPet + 1;++i){
            GameObject aGo = Instantiate(go) as GameObject;
            aGo.name = "AtkLight" + i;
            mAtkLight[i] = aGo.AddComponent<PuzzleAtkLight>();
            aGo.transform.parent = aAtkUI.transform;
            aGo.transform.localScale = new Vector3(100f, 100f, 0f);
        }

        // Only PvE creates a player. It is a single entry, parented to this object.
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            mPvEPlayer = new PuzzlePvEPlayer[1];
            mPvEPlayer[0] = new GameObject().AddComponent<PuzzlePvEPlayer>();
            mPvEPlayer[0].gameObject.transform.parent = this.gameObject.transform;

        }

        GameObject aAtkLightUI = mUI.FindChild("AtkLight").gameObject;
        //多角形的數字
        go = Resources.Load("Puzzle/ComboNum") as GameObject;
        // Combo numbers are named ComboNum1 and up, and each stores its 1-based count as a byte.
        // For example, i = 0 gives count 1. mComboText[0] is also cloned further down for the
        // countdown, so MaxCombo must be at least 1.
        mComboText = new PuzzleCombo[PuzzleConst.MaxCombo];
        for(int i = 0;i < PuzzleConst.MaxCombo;++i){
            GameObject aGo = Instantiate(go) as GameObject;
            aGo.name = "ComboNum" + (i + 1);
            mComboText[i] = aGo.GetComponent<PuzzleCombo>();
            mComboText[i].transform.parent = aAtkLightUI.transform;
            mComboText[i].mComboCnt = (byte)(i + 1);
            mComboText[i].gameObject.SetActive(false);
        }

        if ( (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
           ||(MMapChanSys.Self.mMode == ePuzzleMode.PvP) || (MMapChanSys.Self.mMode == ePuzzleMode.Boss) ){
            // Every mode except PvE moves the card area to the PvP position.
            mUI.FindChild("Card").gameObject.transform.localPosition = PuzzleConst.PvPCardPos;
        }

        // PvE gets MaxPet + 1 pet buttons. SiegePvE gets MaxPet buttons plus MaxPet helper
        // buttons, and PvP and Boss get MaxPet. Non-PvE modes use the PuzzlePvPPet component in
        // the same array.
        if ( (MMapChanSys.Self.mMode == ePuzzleMode.PvE) ){
            mPetBtn = new PuzzlePetBtn[PuzzleConst.MaxPet + 1];
        }else if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE){
            mPetBtn = new PuzzlePetBtn[PuzzleConst.MaxPet];
            mHelpPetBtn = new PuzzlePetBtn[PuzzleConst.MaxPet];
        }else if((MMapChanSys.Self.mMode == ePuzzleMode.PvP)
           || ( MMapChanSys.Self.mMode == ePuzzleMode.Boss) ){
            mPetBtn = new PuzzlePetBtn[PuzzleConst.MaxPet];
        }

        for(int i = 0;i < mPetBtn.Length;++i){
            GameObject aGo = new GameObject();
            aGo.name = "PetBtn" + i;
            if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
                mPetBtn[i] = aGo.AddComponent<PuzzlePetBtn>();
            }else{
                mPetBtn[i] = aGo.AddComponent<PuzzlePvPPet>();
            }
            // The index is set before UpdatePos, which runs after it and sees the final value.
            mPetBtn[i].mIndex = i;
            mPetBtn[i].UpdatePos();
        }


        // Helper pets are numbered from 5, in both their names and mIndex. For example, the first
        // helper is HelpPet5, with index 5.
        if(MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE){
            for(int i = 0;i < mHelpPetBtn.Length;++i){
                GameObject aGo = new GameObject();
                aGo.name = "HelpPet" + (i + 5);
                mHelpPetBtn[i] = aGo.AddComponent<PuzzlePvPPet>();
                mHelpPetBtn[i].mIndex = i + 5;
                mHelpPetBtn[i].UpdatePos();
            }
        }

        if(MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE){
            // The object initializer sets the parent before the local scale and position, so those
            // values are relative to "Card". The cursor reference is not kept.
            PuzzleNpcCursor aNpcCursor = new GameObject(){
                name = "NpcCursor",
                transform = { parent = mUI.FindChild("Card"),
                              localScale = Vector3.one,
                              localPosition = Vector3.one},
            }.AddComponent<PuzzleNpcCursor>();

        }

        // SLG PvE builds the same NPC cursor under "Card" as SiegePvE does.
        if(DefineCenter.sSLGGame){
            if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
                PuzzleNpcCursor aNpcCursor = new GameObject(){
                    name = "NpcCursor",
                        transform = { parent = mUI.FindChild("Card"),
                                      localScale = Vector3.one,
                                      localPosition = Vector3.one},
                }.AddComponent<PuzzleNpcCursor>();
            }
        }

        mTotalCombo = gameObject.AddComponent<TotalCombo>();
        mBossSkillName = gameObject.AddComponent<BossSkillName>();

        // The enemy array's element type follows the mode, so each slot must get the matching
        // component, and the loop below does this. mBossAnim is allocated only in PvE.
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            mEnemy = new PuzzleEnemy[PuzzleConst.MaxEmeny];
            mBossAnim = new PuzzleBossAnim[PuzzleConst.MaxEmeny];
        }else{
            mEnemy = new PuzzlePvPEnemy[PuzzleConst.MaxEmeny];
        }
        for(int i = 0;i < PuzzleConst.MaxEmeny;++i){
            if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
                mEnemy[i] = new GameObject().AddComponent<PuzzleEnemy>();
            }else{
                mEnemy[i] = new GameObject().AddComponent<PuzzlePvPEnemy>();
            }
            mEnemy[i].gameObject.name = "Enemy" + i;
            mEnemy[i].mIndex = i;
            // Each enemy's element is its index plus 1. For example, enemy 0 gets the value 1.
            mEnemy[i].mElement = (ePuzzleElement)(i + 1);
        }

        // Runs after every enemy slot has been filled.
        UpdateEnemyFriend();

        mTokenNumText = mUI.FindChild("TNum").gameObject.GetComponent<UILabel>();

        // SiegePvE switches the treasure box sprite. In every mode the box gets a 1.5 by 1.5
        // collider, and a click on it calls ChgDebug.
        UISprite aTBox = mUI.FindChild("TreasureBox").gameObject.GetComponent<UISprite>();
        if(MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE){
            aTBox.spriteName = "Treasure_0004";
        }

        BoxCollider aB = aTBox.gameObject.AddComponent<BoxCollider>();
        aB.size = new Vector3(1.5f,1.5f,1f);
        aL = aTBox.gameObject.AddComponent<UIEventListener>();
        aL.onClick += ChgDebug;

        //PvE 玩家晃動
        mMoveData = new PuzzleMoveData[PuzzleConst.MaxMoveData];
        mMoveStart = 0;
        mMoveEnd = 0;
        mIsMoveEle = false;
        mPetMoveData = new PuzzlePetMoveData[PuzzleConst.MaxMoveData];

        // The PvE target marker is created hidden.
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            go = Resources.Load("Puzzle/Target") as GameObject;
            mTarget = Instantiate(go) as GameObject;
            mTarget.SetActive(false);
        }

        // PvE has one attack frame, 640 by 527, across the board. Other modes have two, 325 by
        // 535, centred at x -160 and x 160. The frames sit at z -1.1, just in front of the cover
        // planes at -1.0.
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            mAtkFrame = new UISlicedSprite[1];
        }else{
            mAtkFrame = new UISlicedSprite[2];
        }

        go = Resources.Load("Puzzle/ATKFrame") as GameObject;
        GameObject aFrame = mUI.FindChild("AtkFrame").gameObject;
        for(int i = 0;i < mAtkFrame.Length;++i){
            mAtkFrame[i] = (Instantiate(go) as GameObject).GetComponent<UISlicedSprite>();
            mAtkFrame[i].gameObject.transform.parent = aFrame.transform;
            mAtkFrame[i].gameObject.SetActive(false);
        }

        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            mAtkFrame[0].gameObject.transform.localScale = new Vector3(640.0f, 527.0f, 1.0f);
            mAtkFrame[0].gameObject.transform.localPosition = new Vector3(0.0f, -215.0f, -1.1f);
        }else{
            mAtkFrame[0].gameObject.transform.localScale = new Vector3(325.0f, 535.0f, 1.0f);
            mAtkFrame[0].gameObject.transform.localPosition = new Vector3(-160.0f, -215.0f, -1.1f);
            mAtkFrame[1].gameObject.transform.localScale = new Vector3(325.0f, 535.0f, 1.0f);
            mAtkFrame[1].gameObject.transform.localPosition = new Vector3(160.0f, -215.0f, -1.1f);
        }

        //PvE擋子
        mCoverPlane = new UISlicedSprite[2];
        go = Resources.Load("Puzzle/CoverFlane") as GameObject;
        for(int i = 0;i < mCoverPlane.Length;++i){
            mCoverPlane[i] = (Instantiate(go) as GameObject).GetComponent<UISlicedSprite>();
            mCoverPlane[i].gameObject.transform.parent = aFrame.transform;
            mCoverPlane[i].gameObject.SetActive(false);
        }

        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            mCoverPlane[0].gameObject.transform.localScale = new Vector3(640.0f, 527.0f, 1.0f);
            mCoverPlane[0].gameObject.transform.localPosition = new Vector3(0.0f, -215.0f, -1.0f);
            if(DefineCenter.sSLGGame){
                mCoverPlane[0].gameObject.transform.localPosition = new Vector3(0.0f, -275.0f, -1.0f);
            }
            mCoverPlane[1].gameObject.transform.localScale = new Vector3(640.0f, 428.0f, 1.0f);
            mCoverPlane[1].gameObject.transform.localPosition = new Vector3(0.0f, -164.0f, -1.0f);
        }else{
            mCoverPlane[0].gameObject.transform.localScale = new Vector3(325.0f, 535.0f, 1.0f);
            mCoverPlane[0].gameObject.transform.localPosition = new Vector3(-160.0f, -215.0f, -1.0f);
            mCoverPlane[1].gameObject.transform.localScale = new Vector3(325.0f, 535.0f, 1.0f);
            mCoverPlane[1].gameObject.transform.localPosition = new Vector3(160.0f, -215.0f, -1.0f);
        }

        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            // Only the first PvE cover is shown, as black with alpha CoverAlpha / 255. For
            // example, 128 gives about 0.5.
            mCoverPlane[0].color = new Color(0.0f,0.0f,0.0f,PuzzleConst.CoverAlpha / 255.0f);
            mCoverPlane[0].gameObject.SetActive(true);
        }

        // The particle folder is ClearP in PvE and ClearP_2 otherwise.
        string aClearStr;
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            aClearStr = "ClearP";
        }else{
            aClearStr = "ClearP_2";
        }
        //消珠粒子特效
        mClearP = new ParticalController[10];
        //木
        mClearP[0] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Leaf","Stone_Leaf");
        //火
        mClearP[1] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Fire","Stone_Fire");
        //水
        mClearP[2] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Water","Stone_Water");
        //暗
        mClearP[3] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Dark","Stone_Dark");
        //光
        mClearP[4] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Light","Stone_Light");
        //心
        mClearP[5] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Heart","Stone_Heart");
        //多角形
        mClearP[6] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Leaf","Stone_Leaf");
        mClearP[7] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Water","Stone_Water");
        mClearP[8] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Fire","Stone_Fire");
        mClearP[9] = GBuild.BuildPrefab<ParticalController>("Puzzle/" + aClearStr + "/Stone_Dark","Stone_Dark");
        foreach(ParticalController aP in mClearP){
            aP.transform.parent = this.transform;
        }

        // Each pet slot gets its own hit-effect instances at second-dimension indices 1 to 6.
        // Index 0 is never filled, and the hide loop starts at 1 to skip it, so code reading index
        // 0 gets null.
        mEleLight = new MEffectController[PuzzleConst.MaxPet + 1,7];
        for(int j = 0;j < PuzzleConst.MaxPet + 1;++j){
            mEleLight[j,1] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/green hit")) as GameObject).GetComponent<MEffectController>();
            mEleLight[j,2] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/fire hit")) as GameObject).GetComponent<MEffectController>();
            mEleLight[j,3] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/water hit")) as GameObject).GetComponent<MEffectController>();
            mEleLight[j,4] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/dark hit")) as GameObject).GetComponent<MEffectController>();
            mEleLight[j,5] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/light hit")) as GameObject).GetComponent<MEffectController>();
            mEleLight[j,6] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/HeartLight")) as GameObject).GetComponent<MEffectController>();
            for(int i = 1;i < mEleLight.GetLength(1);++i){
                mEleLight[j,i].transform.parent = this.transform;
                mEleLight[j,i].gameObject.SetActive(false);
            }
        }

        // A second, independent set with the same layout and prefabs, so two hits per pet slot can
        // play at once.
        mEleLightSub = new MEffectController[PuzzleConst.MaxPet + 1,7];
        for(int j = 0;j < PuzzleConst.MaxPet + 1;++j){
            mEleLightSub[j,1] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/green hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub[j,2] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/fire hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub[j,3] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/water hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub[j,4] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/dark hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub[j,5] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/light hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub[j,6] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/HeartLight")) as GameObject).GetComponent<MEffectController>();
            for(int i = 1;i < mEleLightSub.GetLength(1);++i){
                mEleLightSub[j,i].transform.parent = this.transform;
                mEleLightSub[j,i].gameObject.SetActive(false);
            }
        }

        // A third independent set with the same layout and prefabs.
        mEleLightSub2nd = new MEffectController[PuzzleConst.MaxPet + 1,7];
        for(int j = 0;j < PuzzleConst.MaxPet + 1;++j){
            mEleLightSub2nd[j,1] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/green hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub2nd[j,2] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/fire hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub2nd[j,3] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/water hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub2nd[j,4] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/dark hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub2nd[j,5] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/light hit")) as GameObject).GetComponent<MEffectController>();
            mEleLightSub2nd[j,6] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/HeartLight")) as GameObject).GetComponent<MEffectController>();
            for(int i = 1;i < mEleLightSub2nd.GetLength(1);++i){
                mEleLightSub2nd[j,i].transform.parent = this.transform;
                mEleLightSub2nd[j,i].gameObject.SetActive(false);
            }
        }

        // The "all" sets use the "hit all" prefabs for indices 1 to 5, but the same HeartLight
        // prefab for index 6.
        mEleLightAll = new MEffectController[PuzzleConst.MaxPet + 1,7];
        for(int j = 0;j < PuzzleConst.MaxPet + 1;++j){
            mEleLightAll[j,1] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/green hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightAll[j,2] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/fire hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightAll[j,3] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/water hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightAll[j,4] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/dark hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightAll[j,5] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/light hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightAll[j,6] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/HeartLight")) as GameObject).GetComponent<MEffectController>();
            for(int i = 1;i < mEleLightAll.GetLength(1);++i){
                mEleLightAll[j,i].transform.parent = this.transform;
                mEleLightAll[j,i].gameObject.SetActive(false);
            }
        }

        // The second "all" set has the same layout and prefabs as the one above, and is likewise
        // hidden and parented to this object.
        mEleLightSubAll = new MEffectController[PuzzleConst.MaxPet + 1,7];
        for(int j = 0;j < PuzzleConst.MaxPet + 1;++j){
            mEleLightSubAll[j,1] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/green hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll[j,2] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/fire hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll[j,3] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/water hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll[j,4] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/dark hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll[j,5] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/light hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll[j,6] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/HeartLight")) as GameObject).GetComponent<MEffectController>();
            for(int i = 1;i < mEleLightSubAll.GetLength(1);++i){
                mEleLightSubAll[j,i].transform.parent = this.transform;
                mEleLightSubAll[j,i].gameObject.SetActive(false);
            }
        }

        // The third "all" set completes three single-target and three "all" copies per pet slot.
        mEleLightSubAll2nd = new MEffectController[PuzzleConst.MaxPet + 1,7];
        for(int j = 0;j < PuzzleConst.MaxPet + 1;++j){
            mEleLightSubAll2nd[j,1] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/green hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll2nd[j,2] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/fire hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll2nd[j,3] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/water hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll2nd[j,4] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/dark hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll2nd[j,5] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/light hit all")) as GameObject).GetComponent<MEffectController>();
            mEleLightSubAll2nd[j,6] = (Instantiate(Resources.Load("Puzzle/StarPlayer/HitEffect/HeartLight")) as GameObject).GetComponent<MEffectController>();
            for(int i = 1;i < mEleLightSubAll2nd.GetLength(1);++i){
                mEleLightSubAll2nd[j,i].transform.parent = this.transform;
                mEleLightSubAll2nd[j,i].gameObject.SetActive(false);
            }
        }

        // Holder for the weapon attack effects, placed at zero local position with zero local
        // scale.
        GameObject aLit = new GameObject();
        aLit.name = "PetAtkLight";
        aLit.transform.parent = this.transform;
        aLit.transform.localPosition = Vector3.zero;
        aLit.transform.localScale = Vector3.zero;

        // One effect is built for each ePuzzleWeapType value, by casting the loop index. This
        // relies on the enum values running from 0 without gaps; otherwise ToString would produce
        // a number and the path would not match. For example, the path is
        // "Puzzle/AtkLight/<name>Effect".
        mWeapAtkLight = new ParticalController[Enum.GetValues(typeof(ePuzzleWeapType)).Length];
        for(int i = 0;i < mWeapAtkLight.Length;++i){
            mWeapAtkLight[i] = GBuild.BuildPrefab<ParticalController>(
                "Puzzle/AtkLight/" + ((ePuzzleWeapType)i).ToString() + "Effect",((ePuzzleWeapType)i).ToString() + "Effect");
            mWeapAtkLight[i].transform.parent = aLit.transform;
        }

        // In PvE outside hero history, a toggle button calls SwitchAutoAtk, and a hidden panel has
        // two buttons: FightBtn_1 calls DoAutoAtk and FightBtn_2 calls DoManualAtk. Their word
        // sprites use the language atlas.
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            //高速戰鬥UI
            //按鈕
            if(!mIsHeroHistory){
                go = Resources.Load("Puzzle/AutoFight/FightBtn") as GameObject;
                mAutoFightBtn = (Instantiate(go) as GameObject).GetComponent<UIButton>();
                mAutoFightBtnPic = mAutoFightBtn.gameObject.FindChild("FightWord").GetComponent<UISprite>();
                mAutoFightBtnPic.atlas = mFontAtlas;
                mAutoFightBtn.transform.parent = mUI.transform;
                mAutoFightBtn.transform.localPosition = new Vector3(-250.0f, 451.0f, 0.0f);
                mAutoFightBtn.transform.localScale = Vector3.one;
                aL = mAutoFightBtn.AddComponent<UIEventListener>();
                aL.onClick += SwitchAutoAtk;

                go = Resources.Load("Puzzle/AutoFight/AutoFight") as GameObject;
                mAutoFightPlane = Instantiate(go) as GameObject;
                mAutoFightPlane.transform.parent = mUI.transform;
                mAutoFightPlane.transform.localPosition = new Vector3(93.0f, -257.0f, -57.0f);
                mAutoFightPlane.transform.localScale = Vector3.one;
                mAutoFightPlane.FindChild("FightBtn_1/FightWord").GetComponent<UISprite>().atlas = mFontAtlas;
                mAutoFightPlane.FindChild("FightBtn_2/FightWord").GetComponent<UISprite>().atlas = mFontAtlas;
                aL = mAutoFightPlane.FindChild("FightBtn_1").AddComponent<UIEventListener>();
                aL.onClick += DoAutoAtk;
                aL = mAutoFightPlane.FindChild("FightBtn_2").AddComponent<UIEventListener>();
                aL.onClick += DoManualAtk;
                mAutoFightPlane.gameObject.SetActive(false);
            }
            //自動戰鬥中顯示(含會話框)
            go = Resources.Load("Puzzle/AutoFight/AutoFightIng") as GameObject;
            mAutoFightingPlane = Instantiate(go) as GameObject;
            mAutoFightingPlane.FindChild("FightWord").GetComponent<UISprite>().atlas = mFontAtlas;
            mAutoFightingPlane.transform.parent = mUI.transform;
            mAutoFightingPlane.transform.localPosition = new Vector3(1.0f, -3.0f, -1.0f);
            mAutoFightingPlane.transform.localScale = Vector3.one;
            StartCoroutine(SetAutoFightingPlaneVisible(false));
            go = mAutoFightingPlane.FindChild("WhiteFrame").gameObject;
            go.gameObject.transform.localScale = new Vector3(840.0f, 500.0f, 1.0f);
        }

        //SLG
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE){
            //按鈕
            go = Resources.Load("Puzzle/AutoFight/FightBtn") as GameObject;
            mAutoFightBtn = (Instantiate(go) as GameObject).GetComponent<UIButton>();
            mAutoFightBtnPic = mAutoFightBtn.gameObject.FindChild("FightWord").GetComponent<UISprite>();
            mAutoFightBtnPic.atlas = mFontAtlas;
            mAutoFightBtn.transform.parent = mUI.transform;
            mAutoFightBtn.transform.localPosition = new Vector3(-250.0f, 451.0f, 0.0f);
            mAutoFightBtn.transform.localScale = Vector3.one;
            aL = mAutoFightBtn.AddComponent<UIEventListener>();
            aL.onClick += SwitchAutoAtk;
        }

        // The bag light sits under the UI root and starts hidden.
        go = Resources.Load("Puzzle/E00202_e") as GameObject;
        mCatchBagLight = Instantiate(go) as GameObject;
        mCatchBagLight.transform.parent = mUI.transform;
        mCatchBagLight.gameObject.SetActive(false);

        //戰鬥速度
        mAllFightSpeed = XmlSaveLoad<AllFightSpeed>.LoadXml(PuzzleConst.SaveAllFightSpeedFName);
        mSpeedBtnIdx = 0;

        //速度顯示按鈕
        go = Resources.Load("Puzzle/Speed") as GameObject;
        mSpeedBtn = Instantiate(go) as GameObject;
        mSpeedBtn.transform.parent = mUI.transform;
        mSpeedBtn.transform.localPosition = new Vector3(175.0f, 20.0f, -1.0f);
        mSpeedBtn.FindChild("Speed").GetComponent<UISprite>().atlas = mFontAtlas;

        mSpeedSingle = mSpeedBtn.FindChild("SpeedNum_1").GetComponent<UISprite>();
        mSpeedDecimalPoint = mSpeedBtn.FindChild("SpeedNum_2").GetComponent<UISprite>();
        mSpeedDecimal = mSpeedBtn.FindChild("SpeedNum_3").GetComponent<UISprite>();
        
        aL = mSpeedBtn.FindChild("Speed").AddComponent<UIEventListener>();
        aL.onClick += SpeedBtnOnClick;

        UpdateSpeedBtn();

        mSpeedBtn.SetActive(false);

        // In Japan PvE the auto-fight button is hidden, which the hero-history guard allows only
        // when it was built. A countdown sprite is cloned from the first combo text's left art,
        // and the speed button is moved to y -422.575.
        if(DefineCenter.sIsJapan){
            if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
                //日版東西
                if(!mIsHeroHistory){
                    mAutoFightBtn.gameObject.SetActive(false);
                }

                //連擊
                mJPBossCountdown = GBuild.BuildGameObject(mComboText[0].mComboArtLeft.gameObject).GetComponent<UISprite>();
                mJPBossCountdown.name = "mJPBossCountdown";
                mUI.AddChild(mJPBossCountdown.gameObject);
                mJPBossCountdown.transform.parent = mUI.transform;
                mJPBossCountdown.LocalPostion(new Vector3(0.0f,200.0f,-140.0f));
                mJPBossCountdown.LocalScale(new Vector3(100.0f,140.0f,0.0f));
                mJPBossCountdown.gameObject.SetActive(false);

                //調速按鈕
                mSpeedBtn.LocalPostion(new Vector3(175.0f, -422.575f, -1.0f));

                //可以滑動珠子
                mJPFirstPress = ePuzzleElement.None;
                mCuteEleDir = ePuzzleCuteEleDir.None;
            }
        }
        //寶物獨自需求
        if(PuzzleConst.IsEleChange || PuzzleConst.IsCuteEle){
            mJPBossCountdown = GBuild.BuildGameObject(mComboText[0].mComboArtLeft.gameObject).GetComponent<UISprite>();
            mJPBossCountdown.name = "mJPBossCountdown";
            mUI.AddChild(mJPBossCountdown.gameObject);
            mJPBossCountdown.transform.parent = mUI.transform;
            mJPBossCountdown.LocalPostion(new Vector3(0.0f,200.0f,-140.0f));
            mJPBossCountdown.LocalScale(new Vector3(100.0f,140.0f,0.0f));
            mJPBossCountdown.gameObject.SetActive(false);

            //可以滑動珠子
            mJPFirstPress = ePuzzleElement.None;
            mCuteEleDir = ePuzzleCuteEleDir.None;
        }

        // With IsEleChange, the speed button is moved to the same lower spot as in the Japan
        // layout.
        if(PuzzleConst.IsEleChange){
            //調速按鈕
            mSpeedBtn.LocalPostion(new Vector3(175.0f, -422.575f, -1.0f));
        }

        //交友功能
        if(MGameSys.Self.mMemoryLevel != 0){

            mChatIcon = GBuild.BuildGameObject(aMoneyPic.gameObject).GetComponent<UISprite>();
            mChatIcon.name = "ChatBtn";
            mChatIcon.transform.parent = mUI.transform;
            mChatIcon.LocalScale(new Vector3(40.0f,40.0f,1.0f));
            mChatIcon.LocalPostion(new Vector3(-300.0f,400.0f,0.0f));
            mChatIcon.atlas = GAssetDLoad.sSourceBossObj.GetComponent<UIAtlas>("SharingAllPic");
            mChatIcon.spriteName = "ChatBtn";
            mChatIcon.gameObject.AddComponent<TweenColor>();
            mOriColor = mChatIcon.color;
            BoxCollider aBox = mChatIcon.gameObject.AddComponent<BoxCollider>();
            aBox.center = new Vector3(0.22f, -0.15f, 0.0f);
            aBox.size = new Vector3(1.5f,1.5f,1f);
            UIButtonMessage aOpenChatEvent = mChatIcon.gameObject.AddComponent<UIButtonMessage>();
            aOpenChatEvent.trigger = UIButtonMessage.Trigger.OnClick;
            aOpenChatEvent.target = this.gameObject;
            aOpenChatEvent.functionName = "OpenChatEvent";

            CheckNewMsg();
        }
        //方塊與圓圈消除的粒子特效
        if( !PuzzleConst.IsEleChange || !PuzzleConst.IsCuteEle || !PuzzleConst.IsCutePic ){
            mCircleEleFlicker = GBuild.BuildPrefab<ParticalController>("Puzzle/StoneLight_2","StoneLight_2");
            mCircleEleFlicker.transform.parent = this.transform;
            mSquareEleFlicker = GBuild.BuildPrefab<ParticalController>("Puzzle/StoneLight_1","StoneLight_1");
            mSquareEleFlicker.transform.parent = this.transform;
        }

        // The battle stage Init is started but not awaited.
        if(MMapChanSys.Self.mMode == ePuzzleMode.PvE){
            StartCoroutine(MBattleStage.Init());
        }

        #region 狀態機設定初始值
        // PvE starts at AllStageInit. SiegePvE first awaits InitPvPPet and then starts at
        // StageInit. PvP and Boss start at StageInit with mFirstEntryPvP set. Any other mode only
        // logs an error and no state is set.
        switch(MMapChanSys.Self.mMode){
            case ePuzzleMode.PvE:
                mState = eState.AllStageInit;
            break;
            case ePuzzleMode.SiegePvE:
                mFirstEntryPvP = true;
                yield return StartCoroutine(InitPvPPet());
                mSiegePvEState = eSiegePvEState.StageInit;
            break;
            case ePuzzleMode.PvP:
            case ePuzzleMode.Boss:
                mFirstEntryPvP = true;
                mPvPState = ePvPState.StageInit;
            break;
            default:
                Debug.Log("MMapChanSys.Self.mMode Error");
            break;
        }
        #endregion //狀態機設定初始值

        // A fresh 4-byte array for every battle.
        mPassive4Kind = new byte[4];

        // In SLG PvE, backgrounds PuzzleBg_1 to 3 move up by 145 and PuzzleBg_4 to 9 by 216, and
        // every one is set to z 150. For example, PuzzleBg_2 at y -300 ends at y -155.
        if(DefineCenter.sSLGGame && (MMapChanSys.Self.mMode == ePuzzleMode.PvE)){
            for(int i = 1; i < 10; ++i){
                go = mUI.FindChild("Puzzle/PuzzleBg_" + i).gameObject;
                if(i == 1 || i == 2 || i == 3){
                    go.gameObject.transform.localPosition = 
                        new Vector3(go.gameObject.transform.localPosition.x, 
                                    go.gameObject.transform.localPosition.y+145.0f, 
                                    150.0f);
                }else{
                    go.gameObject.transform.localPosition = 
                        new Vector3(go.gameObject.transform.localPosition.x, 
                                    go.gameObject.transform.localPosition.y+216.0f, 
                                    150.0f);
                }
            }
        }

        // PvP and Boss get ten awake-skill slots each for the team and for the enemy.
        if((MMapChanSys.Self.mMode == ePuzzleMode.PvP) || (MMapChanSys.Self.mMode == ePuzzleMode.Boss)){
            mTeamAwakeSkill = new TPVPAwakeSkill[10];
            mTeamEnemyAwakeSkill = new TPVPAwakeSkill[10];
        }

        // The buff list is created before InitGlobalBuffDisplay, which is started through
        // MGameSys. This method waits on what DoStartCoroutine returns, so setup is complete only
        // after that display step.
        mGlobalBuff = new List<PuzzleBuff>();

        yield return MGameSys.DoStartCoroutine( InitGlobalBuffDisplay() );
    }
}
