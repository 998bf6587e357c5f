/*
 * Runs the puzzle battle scene as a single MonoBehaviour reached through the static Self, holding
 * board arrays, battle flags, UI and effect references, and speed-dependent timing values. Init
 * creates the component only when no instance exists. Awake then registers Self, sets multitouch
 * and the element-change flags, resets the states and starts InitPuzzle. Free tears the scene
 * down: it stops coroutines, awaits the Free coroutines of other subsystems one after another,
 * destroys scene objects, restores global engine settings and finally clears Self. The timing
 * properties all read PuzzleConst tables by index: 0 for manual PvE, 1 for auto-played PvE and 2
 * for any other mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
    
public partial class Puzzle : MonoBehaviour
{
    /// <summary>
    /// Singleton handle set in Awake and cleared at the end of Free; the static mBloodMoveTime
    /// reads through it, so it must be non-null whenever that property is used in PvE.
    /// </summary>
    public static Puzzle Self;

    public Puzzle.eState mState;
    public Puzzle.eSiegePvEState mSiegePvEState;
    public Puzzle.ePvPState mPvPState;
    public PuzzlePvP mPvP;
    public ePuzzleSpeed mPuzzleSpeed;    
    public int mSLGAutoSkillIdx = -1;
    public bool mIsHeroHistory;


    bool mIsEleChange;
    bool mIsPlayModeChange;
    public bool mIsPvEAutoPlay;

    public bool mIsSLGAutoSkill;
    float mSLGWaitTime;
    public bool mIsSLGDragging;
    public bool mIsSLGWaitDragChg;
    public bool mIsSLGDragChanging;

    public bool mPvEAutoPlaying;

    public byte[][] mAddEleBuff;
    public short[] mAddEleIdx;
    public ePuzzleElement[,] mElement;
    public byte[,] mComboResult;
    public byte[] mComboResultCnt;
    public byte[] mBigComboResultCnt;
    byte[] mPvPEleResult;
    public byte[,] mIndexMap;
    public byte[] mReserveLen;
    public byte[] mChangeBigEle;

    public int mCombo;
    public int mOldCombo;
    public int mEnemyNum;
    public int mPvPEnemyLeaderIdx;

    public sRange[] mSkillTransEle;
    public sRange[] mSkillTransEle_2;

    public int mBloodElementNum;
    public int mBigBloodElementNum;

    public PuzzleStage mStage;
	public Vector3 mNewWalkPos;

    public byte[] mPassive4Kind; 
    public int mMoney;
    /// <summary>
    /// Backing store for mLookMoney; mMoney is held separately, so the displayed amount can differ
    /// from it.
    /// </summary>
    int _mLookMoney;
    public int mLookMoney
    {
        // Every write also refreshes mMoneyNumText, so that label must be assigned before the
        // first assignment to this property.
        set
        {
            _mLookMoney = value;
            mMoneyNumText.text = _mLookMoney.ToString();
        }
        get
        {
            return _mLookMoney;
        }
    }
    int _mTokenNum;
    public int mTokenNum
    {
        // Like mLookMoney, each write pushes the new count into mTokenNumText, which therefore
        // must already be assigned.
        set
        {
            _mTokenNum = value;
            mTokenNumText.text = _mTokenNum.ToString();
        }
        get
        {
            return _mTokenNum;
        }
    }

    /// <summary>
    /// Example: in PvE with mPvEAutoPlaying true the index is 1; in PvE without auto play it is 0;
    /// in any other mode it is 2. Each PuzzleConst table read by these properties needs at least
    /// three entries.
    /// </summary>
    public float mElementDisappearTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.ElementDisappearTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.ElementDisappearTime[2];
        }
    }

    public float mElementDownTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.ElementDownTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.ElementDownTime[2];
        }
    }

    public float mJumpHitTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.JumpHitTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.JumpHitTime[2];
        }
    }

    public float mComboDisappearTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.ComboDisappearTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.ComboDisappearTime[2];
        }
    }

    public float mAtkLightTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.AtkLightTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.AtkLightTime[2];
        }
    }

    /// <summary>
    /// Static, unlike the other timing properties, so it reads the auto-play flag through Self
    /// rather than through an instance.
    /// </summary>
    public static float mBloodMoveTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.BloodMoveTime[Self.mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.BloodMoveTime[2];
        }
    }

    public float mWalkTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.WalkTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.WalkTime[2];
        }
    }

    public float mWalkFov
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.WalkFov[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.WalkFov[2];
        }
    }

    public float mWalkFovTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.WalkFovTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.WalkFovTime[2];
        }
    }

    public float mModFovTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.ModFovTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.ModFovTime[2];
        }
    }

    public float mBossFovTime
    {
        get
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                return PuzzleConst.BossFovTime[mPvEAutoPlaying ? 1 : 0];

            return PuzzleConst.BossFovTime[2];
        }
    }

    //移動
    PuzzleMoveData[] mMoveData;
    int mMoveStart; int mMoveEnd; public bool mIsMoveEle;
    //移動 
    //移動
    PuzzlePetMoveData[] mPetMoveData;
    int mPetMoveStart; int mPetMoveEnd; public bool mIsPetMove; public int mTargetIdx;
    //移動 
    string[] mPvEBGSoundStr;
    string[] mPvPBGSoundStr;
    string[] mPvEComboSoundStr;
    string[] mBossSoundStr;

    public bool mFirstDetermine;
    bool mDebugGUI;
    bool mSetSizeGUIOn;

    byte[] mBtnGenEle;
    byte[] mUpGenEle;
    byte[,] mBtnElePool;
    byte[,] mUpElePool;
    int mBtnPoolTakeIdx;
    int mUpPoolTakeIdx;
	int mPvPStageIdx;
	int mPvPFormationIdx;
	bool mFirstEntryPvP;

    public byte mPvPReviveCnt;
    public byte mStoreReviveIdx;
    public int mStoreReviveCost;

    byte mRoomNum;
    byte mBMU;
    string mBGSoundStr;

    public bool[] mAlyPlayElementSound;
    public bool mIsAskLeaderJump;
    public bool mIsAskFriendJump;
    public bool mClear3ColorAtkRate;
    public bool mClear4ColorAtkRate;
    public bool mClear5ColorAtkRate;

    /// <summary>
    /// All eight entries hold the same value, 1000.
    /// </summary>
    public static readonly int[] C_BonusCostEaterRank = new int[] { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, };

    public UIAtlas mFontAtlas;

    public Material mGameOver_1;
    public Material mGameOver_2;

    public PuzzlePvEPlayer[] mPvEPlayer;
    public GameObject mUI;
    public UIPanel mGamePanel;
    public Camera m3DCamera;
    public UICamera m3DMCamera;
    public Camera m2DCamera;
    public GameObject mWall;
    public GameObject mBossPlane;
    public GameObject mEle_Frame;

    public PuzzleElement[] mEleSprite;
    public PuzzleEleBtn[] mEleBtn;
    public PuzzleEleBtn mLastBtn;
    public byte mNeedMoveEleLen;
    public byte[] mNeedMoveEle;
    public PuzzlePetBtn[] mPetBtn;
    public PuzzlePetBtn[] mHelpPetBtn;
    public PuzzleEnemy[] mEnemy;
    public PuzzleBossAnim[] mBossAnim;
    public PuzzleCombo[] mComboText;
    public TotalCombo mTotalCombo;
    public BossSkillName mBossSkillName;
    public PuzzleAtkLight[] mAtkLight;
    GameObject mStartPvPBtn;

    public UILabel mMoneyNumText;
    public UILabel mTokenNumText;

    public PuzzleCollider[] mLeftCollider;
    public PuzzleCollider[] mRightCollider;
    public PuzzleCollider[] mUpCollider;
    public PuzzleCollider[] mBelowCollider;

    public GameObject mTarget;

    public GameObject mRoom;
    public GameObject mNewRoom;
    string mRoomOpenAnim;
    public Vector3 mRoomOrigPos;
    UISlicedSprite[] mCoverPlane;
    UISlicedSprite[] mAtkFrame;
    public ParticalController[] mClearP;

    public MEffectController[,] mEleLight;
    public MEffectController[,] mEleLightAll;
    public MEffectController[,] mEleLightSub;
    public MEffectController[,] mEleLightSubAll;
    public MEffectController[,] mEleLightSub2nd;
    public MEffectController[,] mEleLightSubAll2nd;

    public GameObject[] mWeapAtkLightObj;
    public ParticalController[] mWeapAtkLight;
    public MMusic mMusic;
    private UISprite mChgPlane;
    private UIButton mAutoFightBtn;
    private UISprite mAutoFightBtnPic;

    /// <summary>
    /// Six flags, one per slot; the three separate mClear3/4/5ColorAtkRate fields above are
    /// distinct fields.
    /// </summary>
    public bool[] mClearColorAtkRate = new bool[6];
    public UISprite mJPBossCountdown;
    public ePuzzleElement mJPFirstPress;
    public byte mJPPressCount;
    public ePuzzleCuteEleDir mCuteEleDir;
    public bool mIsEleDown;
    public eJPParticleAnim mJPNowParticleAnim;
    private GameObject mAutoFightPlane;
    private GameObject mAutoFightingPlane;
    private SangoAvatar mAutoAvatar;
    private SangoAvatar mManualAvatar;
    public GameObject mCatchBagLight;

    string mScaleStr = "1";
    string mIDStr = "1";
    string mMonIDStr = "1";
    string mRankStr = "1";
    string mReferStr = "1";
    string mAnimStr = "1";
    string mFreinds = "1";
    string mCD = "00";
    string mSkillEff = "00";
    string mSkillMod = "0";
    string mFixTime = string.Empty;
    string mMaximumDeltaTime = string.Empty;

    byte mSpeedBtnIdx;
    GameObject mSpeedBtn;
    UISprite mSpeedSingle;
    UISprite mSpeedDecimalPoint;
    UISprite mSpeedDecimal;


    SangoAvatar mPvPBtnLeader;
    SangoAvatar mPvPUpLeader;
    float mFlickerTime;
    ParticalController mCircleEleFlicker;
    ParticalController mSquareEleFlicker;

    /// <summary>
    /// Two lists of five animations each; both contain Cheer and Smile.
    /// </summary>
    eSangoAnim[] mAnimGWinAy = new eSangoAnim[] { eSangoAnim.Kiss, eSangoAnim.Shy, eSangoAnim.Cheer, eSangoAnim.Pride, eSangoAnim.Smile };
    eSangoAnim[] mAnimBWinAy = new eSangoAnim[] { eSangoAnim.Lol, eSangoAnim.Jump, eSangoAnim.Cheer, eSangoAnim.Salute, eSangoAnim.Smile };

    public UIButtonMessage mBtn_Skip;
    public UIButtonMessage mBtn_Menu;

    public int mSkillEffID;
    public float mSkillModID;

    public List<PuzzleBuff> mGlobalBuff;

    private UISprite[] mBuffIcons;
    private GameObject[] mBuffIconsObj;
    private UISprite mChatIcon;
    UnityEngine.Color mOriColor;
    public AllFightSpeed mAllFightSpeed;

    /// <summary>
    /// Starts true for every new instance.
    /// </summary>
    public bool mIsNewWar = true;

    // 跳過戰鬥用判斷式
    public bool mCanSkip;
    public TPVPAwakeSkill[] mTeamEnemyAwakeSkill;
    public TPVPAwakeSkill[] mTeamAwakeSkill;

    /// <summary>
    /// Static fields outlive the instance: Free clearing Self does not reset IsFileLog or
    /// mLoadTime.
    /// </summary>
    public static bool IsFileLog = false;
    public static float mLoadTime = 0;
    public static readonly float C_SameElementBonusFactor = 1.5f;
    /// <summary>
    /// Three levels with factors 1, 1.5 and 2.
    /// </summary>
    public static readonly float[] C_EatSuccessLevel = new float[] { 1, 1.5f, 2 };

    /// <summary>
    /// Yields once before checking Self, so a Puzzle created meanwhile is reused instead of
    /// duplicated.
    /// </summary>
    public static IEnumerator Init()
    {
        yield return true;

        if (Self != null)
            yield break;

        // AddComponent runs Awake at once on the new active GameObject, so Self is already set by
        // Awake before this assignment stores the same instance again.
        Self = new GameObject().AddComponent<Puzzle>();
    }

    /// <summary>
    /// Dereferences Self and mBuffIconsObj at once, so it must only run while a Puzzle instance
    /// exists and its buff icons have been created.
    /// </summary>
    public static IEnumerator Free()
    {
        Puzzle.Self.StopAllCoroutines();
        for (int i = 0; i < Puzzle.Self.mBuffIconsObj.Length; ++i)
        {
            Destroy(Puzzle.Self.mBuffIconsObj[i]);
        }
        if (Puzzle.Self != null && Puzzle.Self.mGlobalBuff != null)
        {
            Puzzle.Self.mGlobalBuff = null;
        }
        // The info box is closed before the subsystems below are freed.
        MInfoBox.Self.CloseInfoBox();

        // Each subsystem Free is started on MGameSys and awaited in turn, so boss animation, clear
        // mission and game-over animation are freed strictly in that order.
        yield return MGameSys.Self.StartCoroutine(MBossAnimation.Free());
        yield return MGameSys.Self.StartCoroutine(MClearMission.Free());

        yield return MGameSys.Self.StartCoroutine(MGameOverAnim.Free());

        // Restores the physics step saved in CSystem and turns off the UICamera immediate
        // fixed-time flag, since both are global and would otherwise carry over out of the battle.
        UnityEngine.Time.fixedDeltaTime = CSystem.OrigFixedUpdateTime;
        UICamera.mIsFixedTimeImmediate = false;

        // Weather particles and camera tint are reset only for PvE; each manager is null-checked
        // before its UI is touched, except TCameraColorMgr.Self itself.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (TParticleMgr.Self != null)
            {
                if (TParticleMgr.Self.mParticleUI != null)
                    TParticleMgr.Self.mParticleUI.TextSetParticle(eWeatherParticle.WP_Null);
            }

            if (TCameraColorMgr.Self.mCameraColorUI != null)
                TCameraColorMgr.Self.mCameraColorUI.TextSetCameraColor(eCameraColor.CC_Null);
        }

        // The battle stage is freed only after the effect resets above and before the scene
        // objects below are destroyed.
        yield return MGameSys.Self.StartCoroutine(MBattleStage.Free());

        if (Puzzle.Self.mEnemy != null)
        {
            // Each enemy's GameObject is destroyed, not just its component, so every mEnemy entry
            // must be non-null here.
            for (int i = 0; i < Puzzle.Self.mEnemy.Length; i++)
            {
                if (Puzzle.Self.mEnemy[i].gameObject != null)
                    DestroyObject(Puzzle.Self.mEnemy[i].gameObject);
            }
        }

        if (Puzzle.Self.mRoom != null)
            DestroyObject(Puzzle.Self.mRoom);
        if (Puzzle.Self.mNewRoom != null)
            DestroyObject(Puzzle.Self.mNewRoom);
        if (Puzzle.Self.mUI != null)
            DestroyObject(Puzzle.Self.mUI);

        if (Puzzle.Self.mWall != null)
            DestroyObject(Puzzle.Self.mWall);
        if (Puzzle.Self.mTarget != null)
            DestroyObject(Puzzle.Self.mTarget);

        if (Puzzle.Self.mChgPlane != null)
            DestroyObject(Puzzle.Self.mChgPlane.gameObject);
        if (Puzzle.Self.mAutoFightBtn != null && Puzzle.Self.mAutoFightBtn.gameObject != null)
            DestroyObject(Puzzle.Self.mAutoFightBtn.gameObject);

        if (Puzzle.Self.mAutoFightPlane != null)
        {
            DestroyObject(Puzzle.Self.mAutoFightPlane);
        }
        // Sounds and effects are stopped and the avatar bundle data freed before the camera and
        // remaining objects are cleaned up.
        Puzzle.Self.mMusic.StopAllSound();
        Puzzle.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();

        // The 3D camera's field of view goes back to 60, which undoes any zoom applied during the
        // battle.
        Puzzle.Self.m3DCamera.fov = 60f;

        if (Puzzle.Self.mCircleEleFlicker != null)
            DestroyObject(Puzzle.Self.mCircleEleFlicker);
        if (Puzzle.Self.mSquareEleFlicker != null)
            DestroyObject(Puzzle.Self.mSquareEleFlicker);

        // Unity defers Destroy to the end of the frame, so the fields of Self are still readable
        // in the loops below even though its GameObject is queued for destruction here.
        if (Puzzle.Self.gameObject != null)
            DestroyObject(Puzzle.Self.gameObject);

        // Walks PuzzleConst.MaxCombo entries, so mComboText must be at least that long; Destroy on
        // a component removes only the component, not its GameObject.
        for (int i = 0; i < PuzzleConst.MaxCombo; i++)
        {
            if (Puzzle.Self.mComboText[i] != null)
                Destroy(Puzzle.Self.mComboText[i]);
        }
        if (Puzzle.Self.mTotalCombo != null)
            Destroy(Puzzle.Self.mTotalCombo);
        if (Puzzle.Self.mBossSkillName != null)
            Destroy(Puzzle.Self.mBossSkillName);
        if (Puzzle.Self.mJPBossCountdown != null)
            Destroy(Puzzle.Self.mJPBossCountdown);

        // The board has MaxCol times MaxRow cells and mEleSprite must have that many entries.
        for (int i = 0; i < PuzzleConst.MaxCol * PuzzleConst.MaxRow; i++)
        {
            if (Puzzle.Self.mEleSprite[i] != null)
                Destroy(Puzzle.Self.mEleSprite[i]);
        }

        // Clearing Self lets the next Init create a fresh instance; fog is switched off as a
        // global render setting.
        Puzzle.Self = null;
        RenderSettings.fog = false;
    }

    void Awake()
    {
        // Name becomes the type name, so the scene object is called Puzzle.
        Self = this;
        gameObject.name = GetType().ToString();

        // Multitouch follows the element-change flag or the SLG build setting and is decided
        // before the flag may be overridden below.
        if (PuzzleConst.IsEleChange || DefineCenter.sSLGGame)
        {
            UnityEngine.Input.multiTouchEnabled = true;
        }
        else
        {
            UnityEngine.Input.multiTouchEnabled = false;
        }

        // Both fields take the flag's value from before the override below, so they keep it even
        // when it is changed afterwards.
        mIsEleChange = PuzzleConst.IsEleChange;
        mIsPlayModeChange = PuzzleConst.IsEleChange;

        // Only for a player without the Puzzle game mark: the static flag is forced to true for
        // teach table Two and to false for any other table.
        if (!GMark.Is(GManData.mPlayer.GameMark, DConfig.eGameMark.Puzzle))
        {
            if (MMapChanSys.Self.mTeachTable == ePuzzleTeachTable.Two)
            {
                PuzzleConst.IsEleChange = true;
                PuzzleConst.IsEleChange = true;
            }
            else
            {
                PuzzleConst.IsEleChange = false;
                PuzzleConst.IsEleChange = false;
            }
        }

        // States are reset before InitPuzzle starts, because StartCoroutine runs the coroutine up
        // to its first yield immediately.
        mState = Puzzle.eState.none;
        mSiegePvEState = Puzzle.eSiegePvEState.none;
        StartCoroutine(InitPuzzle());

        // Set after StartCoroutine returns, so it overrides any value InitPuzzle assigned before
        // its first yield.
        mCanSkip = false;
    }

}
