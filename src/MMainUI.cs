/*
 * Runs the lobby's main overlay. It wires every lobby button in Awake and keeps the money, jewel,
 * level, energy and regen-timer readouts current every frame. It also rotates the banner, scrolls
 * the marquee, and sends button presses on to the feature screens. Most menu buttons call OpenUI,
 * which reads an MItem on the pressed object for a handler name and a lobby state, stores that
 * state in TMainUIManger.sLobbyState and then calls the handler. Most handlers build their feature
 * manager in a coroutine when its Self is null: TConnectManager.Open(true, ...) shows the connect
 * indicator during loading and Open(false, ...) hides it, then the matching Open method runs.
 * mNowUI holds the sub-screen on show, and the title bar's tween callback chains the next handler
 * after that screen slides away. Switching between the PvE lobby and the siege castle rebinds the
 * fight and Kacha buttons and swaps their pictures and captions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MMainUI : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives any one instance; Awake clears it each time a screen is created.
    /// </summary>
    public static bool mFriendNumFlag = false;

    public UIButtonMessage mBackBtnEvent;
    /// <summary>
    /// Title bar tween; Awake replaces the inspector value with a component added to MainUi_Title
    /// and leaves it disabled until ShowBack or RetrunBack starts a slide.
    /// </summary>
    public TweenPosition mGreenBar;
    /// <summary>
    /// Off-screen and on-screen local positions of the title bar, assigned at the end of Awake;
    /// only the x value differs (-650.2719 hidden, 53.36256 shown).
    /// </summary>
    Vector3 mGreenBarHidePos;
    Vector3 mGreenBarShowPos;
    public UILabel mTilte;

    /// <summary>
    /// The feature screen currently over the lobby, or null in the plain lobby. OpenUI hides it
    /// before another opens; ToLobby, FinishWar, Init and GuildToLobbyScene clear it, while ReSetUI
    /// only hides it.
    /// </summary>
    public MBaseUI mNowUI;

    public GameObject mBlackFrame;

    /// <summary>
    /// Set by other code when weapons change; ShowNpc rebuilds the lobby characters while it is
    /// true and then clears it.
    /// </summary>
    public bool mIsWeapChange;
    public bool mIsTeamBuild;
    /// <summary>
    /// Gate for the energy, collection and player-ID buttons: those handlers return at once while
    /// it is false. Awake and Init set it back to true.
    /// </summary>
    public bool mIsSTABtn;

    /// <summary>
    /// The right title button; SetRightBtn assigns its target, handler and caption at run time.
    /// </summary>
    public UIButtonMessage mRightBtn;
    /// <summary>
    /// Second right button, cloned from the first in Awake, placed 128 units to its left and kept
    /// hidden.
    /// </summary>
    public UIButtonMessage mRightBtn2;

    public UILabel mRightTitle;
    public UILabel mRight2Title;

    /// <summary>
    /// Ten star markers on the title bar. Awake finds only the first; Init clones the other nine
    /// from it and parents them to the title bar.
    /// </summary>
    GameObject[] mStarAy;

    GameObject mMainObj;
    public GameObject mBackPicObj;

    /// <summary>
    /// System frame that holds the marquee lines and acts as the chat button.
    /// </summary>
    GameObject mSystemFrame;
    /// <summary>
    /// Original local position of the system frame; HideMainUIObj shifts it down, and
    /// BossBackToLobbyProcess and GuildSceneProcess put it back.
    /// </summary>
    Vector3 mSystemFrameOriPos;

    UIButtonMessage mWarBtnEvent;
    UIButtonMessage mSoldierEvent;

    /// <summary>
    /// Resting position of the gift button, captured at the end of Awake; RightTopThreeBtn starts
    /// the button 320.7726 units higher and tweens it back here.
    /// </summary>
    Vector3 mGiftOriginalPos;

    UIButtonMessage mKachaBtnEvent;
    UIButtonMessage mFriendBtnEvnet;
    UIButtonMessage mOtherBtnEvent;
    UIButtonMessage mGiftBtnEvent;
    UIButtonMessage mGiftBtn2Event;
    UIButtonMessage mBossBtnEvent;
    public UIButtonMessage mPVPBtnEvent;
    UIButtonMessage mNewGuideBtnEvent;
    UIButtonMessage mDSPVPBtnEvent;
    UIButtonMessage mStoreBtnEvent;
    UIButtonMessage mMarqueeBtnEvent;
    UIButtonMessage mChatBtnEvent;
    UIButtonMessage mGoFightBtnEvent;
    UIButtonMessage mAttackBtnEvent;
    UIButtonMessage mRetreatBtnEvent;
    UIButtonMessage mPlayerIDInfoBtnEvent;
    UIButtonMessage mGuildBtnEvent;

    int mMainWarIdx;

    UISlider mEXPBar;
    UISlider mSTABar;

    UILabel mCoinNum;
    UILabel mJewelNum;
    UILabel mRankNum;
    UILabel mSTANum;
    UILabel mTimeNum;
    TextMesh mPlayerName;

    GameObject mFightNumFrame;
    UILabel mFightNum;

    GameObject mFriendNumFrame;
    UILabel mFriendNum;

    GameObject mOtherNumFrame;
    UILabel mOtherNum;

    GameObject mSoldierNumFrame;
    UILabel mSoldierNum;

    GameObject mStoreNumFrame;
    UILabel mStoreNum;

    /// <summary>
    /// The bottom button row (MainUi_Down), shown and hidden as a whole.
    /// </summary>
    GameObject mAllBtn;

    /// <summary>
    /// Snapshot of the fighting team taken by Init. TeamCompare checks the live team against it
    /// slot by slot and refreshes it when anything differs.
    /// </summary>
    TTeamDataType2 mNowTeam;
    /// <summary>
    /// Index of the fighting team at snapshot time; a change of index counts as a team change in
    /// TeamCompare.
    /// </summary>
    int mNowTeamIdx;

    GameObject mChatInfoFrame;
    /// <summary>
    /// Single-height position and scale of the marquee frame, the baseline from which
    /// MarqueeDoubleSize and MarqueeOriginalSize both work.
    /// </summary>
    Vector3 mChatInfoFramePos;
    Vector3 mChatInfoFrameScale;

    /// <summary>
    /// Glow on the system frame, lit by CheckNewSecretMsg when chat has unread messages.
    /// </summary>
    GameObject mChatShine;
    /// <summary>
    /// Collider on the system frame; its size and centre follow the info frame whenever the marquee
    /// changes height.
    /// </summary>
    BoxCollider mMarqueeBox;

    public static TextMesh[] mWordAy;
    Vector3 mMarqueeTextPos;
    /// <summary>
    /// Start point for scrolling text, 581.9744 units to the right of the resting position;
    /// ResetMarqueePos and ShowImportantMsg both place text here.
    /// </summary>
    Vector3 mMarqueeTextRightPos;
    public TweenPosition mTweenPos;
    TextMesh mMarqueeText;
    TweenPosition mMarqueeTweenPos;
    TweenColor mMarqueeColor;

    UILabel mFightWord;
    UILabel mSoldierWord;
    UILabel mKachaWord;
    UILabel mStoreWord;
    UILabel mFriendWord;
    UILabel mGuildWord;
    UILabel mLvWord;
    UILabel mBackWord;

    TextMesh mHorseLight;
    UISprite mTitlePic;

    /// <summary>
    /// Label that ShowBack fills with a count in the form "(+n)"; Init and RetrunBack hide it.
    /// </summary>
    UILabel mFWPNum;
    int mUpCount;

    UIButtonMessage mSTABtnEvent;

    GameObject mMainUIBtnObj;
    /// <summary>
    /// Faction mark next to the EXP bar, set in Init from GameMark bits.
    /// </summary>
    UISprite mForcePic;
    /// <summary>
    /// Glow on the go-fight button, on only when the player has reached the castle level limit.
    /// </summary>
    GameObject mGoWarLight;
    UILabel mSoldierNo;

    /// <summary>
    /// Picture sprites of the Kacha and fight buttons, swapped by ChangeDownBtnPic when the mode
    /// changes.
    /// </summary>
    UISprite mKachBtnPic;
    UISprite mWarBtnPic;
    public UISprite mRightBtnBg;
    public UISprite mRightBtn2Bg;

    /// <summary>
    /// Cooldown label on the PVP button, written by SetPVPCDTime.
    /// </summary>
    UILabel mPVPCDTimeWord;
    /// <summary>
    /// Shine on the PVP button; SetPVPCDTime turns it on when the countdown reads 00:00.
    /// </summary>
    GameObject mPVPBtnShine;

    /// <summary>
    /// Timer label and glow on the second gift button, written by SetActivityGiftTime and
    /// ShowActivityGiftBtn.
    /// </summary>
    public UILabel mGiftBtn2Time;
    GameObject mGiftBtn2Light;

    /// <summary>
    /// A 700 by 1200 collider at z -200 on this object, disabled until GiftBtn2Event enables it
    /// while the activity gift screen loads.
    /// </summary>
    public BoxCollider mActMaskBox;

    UIButtonMessage mBannerBtn;
    /// <summary>
    /// Banner button relays; only mBannerBtn is wired here.
    /// </summary>
    UIButtonMessage[] mBannerBtnEvent;

    int mBannerCount;
    int mMaxMarqueeLine;

    public UISlicedSprite mPVPBtnPic;
    /// <summary>
    /// Cleared in Init; while true, OpenNovice fills in award text on the novice screen.
    /// </summary>
    public bool bPVPAward;

    /// <summary>
    /// Version and player ID labels, built once in Init from copies of the title label and kept
    /// hidden; OpenUI hides them again.
    /// </summary>
    public UILabel mVersion;
    public UILabel mManID;

    /// <summary>
    /// Seconds since the last banner change; Update advances the banner each time this reaches
    /// five.
    /// </summary>
    float mBannerTime;
    /// <summary>
    /// Current banner kind. It walks 8 to 12, 15 to 19 and 25 to 29, then wraps to 8: fifteen
    /// kinds, matching mBannerMaxCount, so one lap of the step loop checks every kind.
    /// </summary>
    int mBannerKind;
    /// <summary>
    /// Becomes true once any banner kind is open at startup; while false, Update returns before
    /// touching the banner and the button is hidden.
    /// </summary>
    bool mAllBannerClose;
    int mBannerMaxCount;

    /// <summary>
    /// Badge frame and number for the right title button, built once in Init from copies of the
    /// store button's badge.
    /// </summary>
    public UISlicedSprite mRightBtnNumFrame;
    public UILabel mRightBtnNumWord;

    /// <summary>
    /// Timer label on the PVPBtn2 button; Init hides it.
    /// </summary>
    UILabel mEvenBtn2Time;
    #region PvP排名測試
    public static uint mPvPTestRankBegin;
    public static uint mPvPTestRankEnd;
    public static uint mPvPTestRankNow;
    public static bool mPvPTestWin;
    #endregion

    #region 測試技能
    /// <summary>
    /// Test values driven by the debug panel in OnGUI. Each ID changes only when its button is
    /// pressed, by converting the matching string field below.
    /// </summary>
    public int mSkillEffID;
    public int mSkillModID;
    public int mTimeModID;
    public int mSecSkillModID;
    public int mBossSkillID;
    public int mBossSkillChanceID;
    public byte mBossSkillRoundID;
    string mSkillEff = "000";
    string mSkillMod = "0";
    string mTimeMod = "0";
    string mSecSkillMod = "0";
    string mBossSkill = "000";
    string mBossSkillChance = "0000";
    string mBossSkillRound = "0";
    #endregion

    /// <summary>
    /// Toggled by tapping the jewel icon through ChgDebug in debug mode; OnGUI draws nothing while
    /// it is false.
    /// </summary>
    bool mDebugGUI;

    /// <summary>
    /// Optional particle next to the energy bar; SetSTAParticle shows it while energy is low.
    /// </summary>
    GameObject mSTAParticle;

    /// <summary>
    /// Heart icon and count on the friend button for greetings not yet answered, set by
    /// SetFriendGreetNum.
    /// </summary>
    public UISprite mFriendHeart;
    UILabel mRecieveFriendGreetCount;
    public int mFriendHeartNum;

    /// <summary>
    /// Blocker and close button for the embedded web view, built once in Init from clones of the
    /// black frame and the back button.
    /// </summary>
    public GameObject mInlineWebBlock;
    public UIButtonMessage mCloseInlineWebBtn;
    UIButtonMessage mDiamondBtnEvent;
    /// <summary>
    /// One-shot flag: DiamondBtnEvent sets it, and OpenStore opens the jewel tab instead of the
    /// store front and clears it.
    /// </summary>
    bool mIsDiamondEvent;
    UIButtonMessage mMoneyBtnEvent;

    /// <summary>
    /// Download settings saved as XML under the data path; Init reloads the object and
    /// OpenDownloadSettingUI writes it back.
    /// </summary>
    public DownloadSettingUI mDownloadSettingUI = null;
    /// <summary>
    /// One-shot flag read by OpenOther to go straight to the data download page; OpenOther and Init
    /// clear it.
    /// </summary>
    bool mIsOpenDownloadSettingUI;
    string mDownloadSettingUIXmlPath = "DownloadSettingUI.xml";


    /// <summary>
    /// Holder for the player portrait, created on the first SetPlayerPic run and reused afterwards.
    /// </summary>
    GameObject mPlayerPic;

    string mPvPTestRankBeginStr = "0";
    string mPvPTestRankEndStr = "0";
    /// <summary>
    /// Set by the debug shake button; while it is set in debug mode, the shake request and reply
    /// paths show diagnostic message boxes.
    /// </summary>
    static bool mTestLog = false;

    /// <summary>
    /// Shake detector whose OnShake callback is OnPhoneShake.
    /// </summary>
    MPhoneLoaction mShake;

    /// <summary>
    /// Finds and wires every widget once per instance. Order matters in places: the marquee lines
    /// and mChatInfoFrame must exist before MarqueeOriginalSize runs, and mBannerBtn must be wired
    /// before the banner search calls ChangeBanner.
    /// </summary>
    void Awake()
    {
        mIsSTABtn = true;
        mIsWeapChange = false;
        mFriendNumFlag = false;

        // The right title button gets a click relay here, with no target yet; SetRightBtn fills it
        // in later.
        mRightBtn = this.AddComponent<UIButtonMessage>("MainUi_Title/RightBtn");
        mRightTitle = mRightBtn.GetComponent<UILabel>("Word");
        // Centre pivot and a fixed local position keep the caption centred on the button whatever
        // its length.
        mRightTitle.LocalPostion(new Vector3(-17.73471F, -6.69455F, -21.84892F));
        mRightTitle.pivot = UIWidget.Pivot.Center;

        mRightBtnBg = mRightBtn.GetComponent<UISprite>("Background");
        mRightBtnBg.LocalScale(new Vector3(130F, 65F, 1F));

        mRightBtn.GetComponent<UISprite>("New").gameObject.SetActive(false);

        // Hit area of the right button set to 140 by 72.87.
        var tCollider = this.GetComponent<BoxCollider>("MainUi_Title/RightBtn");
        tCollider.size = new Vector3(140, 72.87F, 1);

        // The second right button is a copy of the first, moved 128 units left at the same scale;
        // it gets its own relay and the InfoBtn sprite and starts hidden.
        GameObject tRightBtn2 = GBuild.BuildGameObject(mRightBtn.gameObject);
        this.FindChild("MainUi_Title").AddChild(tRightBtn2.gameObject);
        tRightBtn2.gameObject.LocalScale(mRightBtn.transform.localScale);
        tRightBtn2.gameObject.LocalPostion(mRightBtn.transform.localPosition - new Vector3(128, 0, 0));

        mRightBtn2 = tRightBtn2.AddComponent<UIButtonMessage>();
        mRight2Title = tRightBtn2.GetComponent<UILabel>("Word");
        mRightBtn2Bg = tRightBtn2.GetComponent<UISprite>("Background");
        mRightBtn2Bg.spriteName = "InfoBtn";

        mRightBtn2.GetComponent<UISprite>("New").gameObject.SetActive(false);
        mRightBtn2.gameObject.SetActive(false);

        mGoWarLight = this.FindChild("MainUi_Up/UpBtn/GoFightBtn/Light").gameObject;
        mForcePic = this.GetComponent<UISprite>("MainUi_Up/UpFrame/EXP/Mark");
        mMainUIBtnObj = this.FindChild("MainUi_Btn_2").gameObject;

        mFWPNum = this.GetComponent<UILabel>("MainUi_Title/Word_Sort");
        mSoldierNo = this.GetComponent<UILabel>("MainUi_Title/Word_Array");
        mTitlePic = this.GetComponent<UISprite>("MainUi_Title/TitleBg");

        // Bottom captions come from the UI text table by ID; ChangeDownBtnPic later swaps the
        // fight and Kacha captions for siege mode and back.
        mFightWord = this.GetComponent<UILabel>("MainUi_Down/FightBtn/Word_2");
        mFightWord.text = TUITextManager.Self.GetUIText(201039);

        mKachBtnPic = this.GetComponent<UISprite>("MainUi_Down/KachaBtn/BtnPic");
        mWarBtnPic = this.GetComponent<UISprite>("MainUi_Down/FightBtn/BtnPic");

        mKachaWord = this.GetComponent<UILabel>("MainUi_Down/KachaBtn/Word_2");
        mKachaWord.text = TUITextManager.Self.GetUIText(201041);

        mSoldierWord = this.GetComponent<UILabel>("MainUi_Down/SoldierBtn/Word_2");
        mSoldierWord.text = TUITextManager.Self.GetUIText(201040);

        mStoreWord = this.GetComponent<UILabel>("MainUi_Down/StoreBtn/Word_2");
        mStoreWord.text = TUITextManager.Self.GetUIText(201042);

        mFriendWord = this.GetComponent<UILabel>("MainUi_Down/FriendBtn/Word_2");
        mFriendWord.text = TUITextManager.Self.GetUIText(201043);

        mGuildWord = this.GetComponent<UILabel>("MainUi_Down/GroupBtn/Word_2");
        mGuildWord.text = TUITextManager.Self.GetUIText(201044);

        mLvWord = this.GetComponent<UILabel>("MainUi_Up/UpFrame/EXP/Word_Rank");
        mLvWord.text = TUITextManager.Self.GetUIText(10007) + ":";

        mBackWord = this.GetComponent<UILabel>("MainUi_Title/BackBtn/Word");
        mBackWord.text = TUITextManager.Self.GetUIText(10009);
        mBackWord.gameObject.LocalPostion(new Vector3(3.30545F, -6.69455F, -58.65148F));

        // The dynamic font must be registered with TDynamicTextManager before text is assigned to
        // a TextMesh; the same step recurs for each TextMesh below.
        mHorseLight = this.GetComponent<TextMesh>("MainUi_System/Word");
        TDynamicTextManager.Self.AddFont(mHorseLight);
        mHorseLight.text = TUITextManager.Self.GetUIText( 200015 );

        mSystemFrame = this.FindChild("MainUi_System").gameObject;
        // Kept so the frame can be moved down for boss and guild maps and restored exactly.
        mSystemFrameOriPos = mSystemFrame.transform.localPosition;

        #region Marquee
        {
            //Marquee
            mChatInfoFrame = mSystemFrame.FindChild("InfoFrame").gameObject;
            // Captured before any resize so MarqueeDoubleSize always works from the single-height
            // frame.
            mChatInfoFramePos = mChatInfoFrame.transform.localPosition;
            mChatInfoFrameScale = mChatInfoFrame.transform.localScale;
            
            mMaxMarqueeLine = 3;
            // Static array: each new instance replaces the lines built by an earlier one.
            mWordAy = new TextMesh[mMaxMarqueeLine];
            mWordAy[0] = mSystemFrame.FindChild("Word").gameObject.GetComponent<TextMesh>();
            mWordAy[0].text = string.Empty;
            for (int i = 1; i < mMaxMarqueeLine; i++)
            {
                mWordAy[i] = GBuild.BuildGameObject(mWordAy[0].gameObject).GetComponent<TextMesh>();
                mSystemFrame.AddChild(mWordAy[i].gameObject);
                mWordAy[i].gameObject.LocalScale(Vector3.one);
            }
            mMarqueeTextPos = mWordAy[0].transform.localPosition;
            mMarqueeTextRightPos = new Vector3(mMarqueeTextPos.x + 581.9744F, mMarqueeTextPos.y, mMarqueeTextPos.z);
            mWordAy[1].gameObject.LocalPostion(new Vector3(mMarqueeTextPos.x, mMarqueeTextPos.y + 23.57809F, mMarqueeTextPos.z));
            mWordAy[2].gameObject.LocalPostion(new Vector3(mMarqueeTextPos.x, mMarqueeTextPos.y + 47.15618F, mMarqueeTextPos.z));

            for (int i = 0; i < mMaxMarqueeLine; i++)
            {
                TDynamicTextManager.Self.AddFont(mWordAy[i]);
            }
            mWordAy[0].text = TUITextManager.Self.GetUIText(235047);
            mWordAy[1].text = string.Empty;
            mWordAy[2].text = string.Empty;
            GManData.bRecieveMsg = false;

            // The tween stays disabled until RunMarquee starts it; Linear keeps the scroll speed
            // constant.
            mTweenPos = mWordAy[0].gameObject.AddComponent<TweenPosition>();
            mTweenPos.enabled = false;
            mTweenPos.method = UITweener.Method.Linear;
        }
        #endregion

        mBlackFrame = this.FindChild("BlackFrame").gameObject;
        // The black frame gets a collider so presses on it are caught while it is shown.
        mBlackFrame.AddComponent<BoxCollider>().center = new Vector3(0.5F, -0.5F, 0.0F);
        mBlackFrame.LocalPostion(new Vector3(-454.7236F, 670.0883F, 0.0F));

        mAllBtn = this.FindChild("MainUi_Down").gameObject;

        mEXPBar = this.GetComponent<UISlider>("MainUi_Up/UpFrame/EXP/EXPBar");
        mSTABar = this.GetComponent<UISlider>("MainUi_Up/UpFrame/STA/STABar");

        mCoinNum = this.GetComponent<UILabel>("MainUi_Up/UpFrame/Coin/Word_Coin_Num");
        mJewelNum = this.GetComponent<UILabel>("MainUi_Up/UpFrame/Jewel/Word_Jewel_Num");
        mRankNum = this.GetComponent<UILabel>("MainUi_Up/UpFrame/EXP/Word_Rank_Num");
        mSTANum = this.GetComponent<UILabel>("MainUi_Up/UpFrame/STA/Word_STA_Num");
        mTimeNum = this.GetComponent<UILabel>("MainUi_Up/UpFrame/STA/Word_Time_Num");
        mPlayerName = this.GetComponent<TextMesh>("MainUi_Up/UpFrame/EXP/Word_PlayerName");

        TDynamicTextManager.Self.AddFont(mPlayerName);

        mBackPicObj = this.FindChild("MainUi/WhiteFrame").gameObject;

        mBackBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Title/BackBtn");

        // The title bar slides on this TweenPosition, disabled until ShowBack or RetrunBack begins
        // a tween.
        mGreenBar = this.AddComponent<TweenPosition>("MainUi_Title");
        mGreenBar.enabled = false;

        mWarBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Down/FightBtn");
        mSoldierEvent = this.AddComponent<UIButtonMessage>("MainUi_Down/SoldierBtn");

        // Only the first star exists in the prefab; the other nine slots stay null until Init
        // fills them.
        mStarAy = new GameObject[10];
        mStarAy[0] = this.FindChild("MainUi_Title/Star").gameObject;

        mTilte = this.GetComponent<UILabel>("MainUi_Title/Word_Title");

        // Pattern for menu buttons: the relay always calls OpenUI on this object, and the MItem
        // beside it names the real handler and the lobby state that OpenUI should enter. Buttons
        // without an MItem call their handler directly and skip OpenUI's checks.
        mWarBtnEvent.functionName = "OpenUI";
        mWarBtnEvent.target = gameObject;
        mWarBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        MItem tItem = mWarBtnEvent.AddComponent<MItem>();
        tItem.mFuntionName = "WarBtnEvent";
        tItem.mLobbyState = eLobby.War;

        mSoldierEvent.functionName = "OpenUI";
        mSoldierEvent.target = gameObject;
        mSoldierEvent.trigger = UIButtonMessage.Trigger.OnClick;
        tItem = mSoldierEvent.AddComponent<MItem>();
        tItem.mFuntionName = "SoldierBtnEvent";
        tItem.mLobbyState = eLobby.Soldier;

        mFriendBtnEvnet = this.FindChild("MainUi_Down/FriendBtn").AddComponent<UIButtonMessage>();
        mFriendBtnEvnet.functionName = "OpenUI";
        mFriendBtnEvnet.target = gameObject;
        mFriendBtnEvnet.trigger = UIButtonMessage.Trigger.OnClick;
        tItem = mFriendBtnEvnet.AddComponent<MItem>();
        tItem.mFuntionName = "FriendBtnEvent";
        tItem.mLobbyState = eLobby.Friend;

        mKachaBtnEvent = this.FindChild("MainUi_Down/KachaBtn").AddComponent<UIButtonMessage>();
        mKachaBtnEvent.functionName = "OpenUI";
        mKachaBtnEvent.target = gameObject;
        mKachaBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        tItem = mKachaBtnEvent.AddComponent<MItem>();
        tItem.mFuntionName = "KachaBtnEvent";
        tItem.mLobbyState = eLobby.Kacha;

        // The Other button lives in the top frame, but it is routed through OpenUI like the bottom
        // row.
        mOtherBtnEvent = this.FindChild("MainUi_Up/UpFrame/Other/OtherBtn").AddComponent<UIButtonMessage>();
        mOtherBtnEvent.functionName = "OpenUI";
        mOtherBtnEvent.target = gameObject;
        mOtherBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        tItem = mOtherBtnEvent.AddComponent<MItem>();
        tItem.mFuntionName = "OtherBtnEvent";
        tItem.mLobbyState = eLobby.Other;

        mGiftBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/GiftBtn");
        mGiftBtnEvent.functionName = "OpenUI";
        mGiftBtnEvent.target = gameObject;
        mGiftBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        tItem = mGiftBtnEvent.AddComponent<MItem>();
        tItem.mFuntionName = "GiftBtnEvent";
        tItem.mLobbyState = eLobby.Gift;

        // The second gift button calls GiftBtn2Event directly, so it bypasses OpenUI's scene and
        // state checks.
        mGiftBtn2Event = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/GiftBtn2");
        mGiftBtn2Event.functionName = "GiftBtn2Event";
        mGiftBtn2Event.target = gameObject;
        mGiftBtn2Event.trigger = UIButtonMessage.Trigger.OnClick;

        mGiftBtn2Light = mGiftBtn2Event.FindChild("Light").gameObject;
        mGiftBtn2Time = mGiftBtn2Event.GetComponent<UILabel>("Word_Time");

        // Go-fight and retreat both call ChangeWar, which picks the direction from the current
        // mode.
        mGoFightBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/GoFightBtn");
        mGoFightBtnEvent.target = gameObject;
        mGoFightBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mGoFightBtnEvent.functionName = "ChangeWar";

        // Attack reuses the War handler and state, so in siege mode it opens the same war flow as
        // the fight button.
        mAttackBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/AttackBtn");
        mAttackBtnEvent.functionName = "OpenUI";
        mAttackBtnEvent.target = gameObject;
        mAttackBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        tItem = mAttackBtnEvent.AddComponent<MItem>();
        tItem.mFuntionName = "WarBtnEvent";
        tItem.mLobbyState = eLobby.War;

        mRetreatBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/RetreatBtn");
        mRetreatBtnEvent.target = gameObject;
        mRetreatBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mRetreatBtnEvent.functionName = "ChangeWar";

        mPVPBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/PVPBtn");
        mPVPBtnEvent.functionName = "PVPBtnEvent";
        mPVPBtnEvent.target = gameObject;
        mPVPBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        // The PVP button's cooldown label and shine are looked up once here; the shine stays off
        // until SetPVPCDTime reaches zero.
        mPVPCDTimeWord = mPVPBtnEvent.GetComponent<UILabel>("Word_Time");

        mPVPBtnShine = mPVPBtnEvent.FindChild("Light").gameObject;
        mPVPBtnShine.SetActive(false);

        // The new-guide button is optional in the prefab, so mNewGuideBtnEvent may stay null and
        // later uses check for that. It is hidden unless web entry 23 is marked to open inline.
        if (this.FindChild("MainUi_Up/UpBtn/NewGuideBtn") != null)
        {
            mNewGuideBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/NewGuideBtn");
            mNewGuideBtnEvent.functionName = "NewGuideBtnEvent";
            mNewGuideBtnEvent.target = gameObject;
            mNewGuideBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;

            if (!TFileWeb.Self.IsInlineOpen(23))
            {
                mNewGuideBtnEvent.gameObject.SetActive(false);
            }
        }

        mDSPVPBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/PVPBtn2");
        mDSPVPBtnEvent.functionName = "DSPVPBtnEvent";
        mDSPVPBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mDSPVPBtnEvent.target = gameObject;
        mEvenBtn2Time = mDSPVPBtnEvent.GetComponent<UILabel>("Word_Time");

        mBossBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/EventBtn");
        mBossBtnEvent.functionName = "BossBtnEvent";
        mBossBtnEvent.target = gameObject;
        mBossBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;

        mStoreBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Down/StoreBtn");
        mStoreBtnEvent.functionName = "OpenUI";
        mStoreBtnEvent.target = gameObject;
        mStoreBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        tItem = mStoreBtnEvent.AddComponent<MItem>();
        tItem.mFuntionName = "StoreBtnEvent";
        tItem.mLobbyState = eLobby.Store;

        // The guild button goes through OpenUI with the GuildEvent handler; its badge and count
        // are hidden from the start.
        mGuildBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Down/GroupBtn");
        mGuildBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mGuildBtnEvent.target = gameObject;
        mGuildBtnEvent.functionName = "OpenUI";
        tItem = mGuildBtnEvent.AddComponent<MItem>();
        tItem.mFuntionName = "GuildEvent";
        tItem.mLobbyState = eLobby.Guild;
        mGuildBtnEvent.FindChild("NumFrame").gameObject.SetActive(false);
        mGuildBtnEvent.FindChild("Word_1").gameObject.SetActive(false);

        // A copy of the loading flower sits on the guild button; its starting visibility comes
        // from the static sIsFlowerShow, and ToGuildScene hides it.
        mLoadingFlower = GBuild.BuildGameObject(MLoadUI.Self.mFlower);
        mGuildBtnEvent.AddChild(mLoadingFlower);
        mLoadingFlower.transform.localPosition = new Vector3(30.65024F, 30.59079F, -50F);
        mLoadingFlower.transform.localScale = new Vector3(50F, 50F, 1F);
        mLoadingFlower.SetActive(sIsFlowerShow);

        // The whole system frame acts as the chat button. Its collider takes the info frame's
        // scale so the two can be kept in step when the marquee resizes.
        mMarqueeBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_System");
        mMarqueeBox = mMarqueeBtnEvent.AddComponent<BoxCollider>();
        mMarqueeBox.size = mChatInfoFrame.transform.localScale;
        MarqueeOriginalSize();
        
        mMarqueeBtnEvent.functionName = "ChatBtnEvent";
        mMarqueeBtnEvent.target = gameObject;
        mMarqueeBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;

        mSTABtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpFrame/STA/STABtn");
        mSTABtnEvent.functionName = "STABtnEvent";
        mSTABtnEvent.target = gameObject;
        mSTABtnEvent.trigger = UIButtonMessage.Trigger.OnClick;

        mBannerBtn = this.AddComponent<UIButtonMessage>("MainUi_Up/UpBtn/Banner");
        mBannerBtn.functionName = "BannerBtnEvent";
        mBannerBtn.target = gameObject;
        mBannerBtn.trigger = UIButtonMessage.Trigger.OnClick;
        // Banner_3 is the sprite ChangeBanner gives kind 8, the kind the search below starts from.
        mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_3";

        //player
        mMainWarIdx = 0;

        // Badge frames and labels of the bottom buttons; the fight, soldier and store labels are
        // recentred at fixed offsets so the single letter they show sits in the badge.
        mFightNumFrame = this.FindChild("MainUi_Down/FightBtn/NumFrame").gameObject;
        mFightNum = this.GetComponent<UILabel>("MainUi_Down/FightBtn/Word_1");
        mFightNum.pivot = UIWidget.Pivot.Center;
        mFightNum.LocalPostion(new Vector3(57.61861F, 24.20834F, -17.34638F));

        mFriendNumFrame = this.FindChild("MainUi_Down/FriendBtn/NumFrame").gameObject;
        mFriendNum = this.GetComponent<UILabel>("MainUi_Down/FriendBtn/Word_1");

        mOtherNumFrame = this.FindChild("MainUi_Down/KachaBtn/NumFrame").gameObject;
        mOtherNum = this.GetComponent<UILabel>("MainUi_Down/KachaBtn/Word_1");

        mSoldierNumFrame = this.FindChild("MainUi_Down/SoldierBtn/NumFrame").gameObject;
        mSoldierNum = this.GetComponent<UILabel>("MainUi_Down/SoldierBtn/Word_1");
        mSoldierNum.pivot = UIWidget.Pivot.Center;
        mSoldierNum.LocalPostion(new Vector3(55.06232F, 24.20834F, -17.34638F));

        mStoreNumFrame = this.FindChild("MainUi_Down/StoreBtn/NumFrame").gameObject;
        mStoreNum = this.GetComponent<UILabel>("MainUi_Down/StoreBtn/Word_1");
        mStoreNum.pivot = UIWidget.Pivot.Center;
        mStoreNum.LocalPostion(new Vector3(51.74512F, 24.20834F, -17.34638F));

        // Input blocker sized 700 by 1200 at z -200, disabled until GiftBtn2Event needs it.
        this.mActMaskBox = this.AddComponent<BoxCollider>();
        this.mActMaskBox.enabled = false;
        this.mActMaskBox.size = new Vector3(700, 1200, 1);
        this.mActMaskBox.center = new Vector3(0, 0, -200);

        mPVPBtnPic = mPVPBtnEvent.GetComponent<UISlicedSprite>("Background");
        // Finds the first open banner kind from 8, checking at most fifteen kinds. Trace: if only
        // kind 15 is open, kinds 8 to 12 fail, the step after 12 gives 13 and jumps to 15, which
        // passes, so the banner shows Banner_10. If no kind is open, the button is hidden and
        // Update never rotates it.
        mBannerTime = 0;
        mBannerKind = 8;
        mAllBannerClose = false;
        mBannerMaxCount = 15;
        for (int i = 0; i < mBannerMaxCount; i++)
        {
            if (TFileWeb.Self.IsOpen(mBannerKind))
            {
                mAllBannerClose = true;
                ChangeBanner();
                break;
            }
            else
            {
                mBannerKind++;
                if (mBannerKind == 13)
                {
                    mBannerKind = 15;
                }
                else if (mBannerKind == 20)
                {
                    mBannerKind = 25;
                }
                else if (mBannerKind == 30)
                {
                    mBannerKind = 8;
                }
            }
        }
        if (!mAllBannerClose)
            mBannerBtn.gameObject.SetActive(false);
        // Tapping the jewel icon toggles the debug panel through ChgDebug, which ignores taps
        // outside debug mode.
        UISprite mj = this.GetComponent<UISprite>("MainUi_Up/UpFrame/Jewel/Jewel");
        BoxCollider mj_box = mj.gameObject.AddComponent<BoxCollider>();
        mj_box.size = new Vector3(1.5f, 1.5f, 1.0f);
        var indicator = mj.gameObject.AddComponent<UIEventListener>();
        indicator.onClick = ChgDebug;

        // The energy particle is optional; when present, every change of the energy slider
        // rechecks it through SetSTAParticle.
        var tSTAPlus = this.transform.FindChild("MainUi_Up/UpFrame/STAPlus");
        if (tSTAPlus != null)
        {
            mSTAParticle = tSTAPlus.gameObject;
            mSTABar.onValueChange = SetSTAParticle;
        }

        // The player-name area becomes a button: a 200 by 45 collider centred 230 to the right and
        // 20 up, calling OnPlayerIDInfoEvent. The prefab must contain PlayerName and its Pic child
        // for these lookups.
        var tPlayerIDInfoBtn = this.transform.FindChild("MainUi_Up/UpFrame/PlayerName");
        var tBox = tPlayerIDInfoBtn.gameObject.AddComponent<BoxCollider>();
        tBox.size = new Vector3(200.0f, 45.0f, 1.0f);
        tBox.center = new Vector3(230.0f, 20.0f, 0.0f);
        mPlayerIDInfoBtnEvent = tPlayerIDInfoBtn.gameObject.AddComponent<UIButtonMessage>();
        mPlayerIDInfoBtnEvent.target = this.gameObject;
        mPlayerIDInfoBtnEvent.functionName = "OnPlayerIDInfoEvent";
        tPlayerIDInfoBtn.FindChild("Pic").gameObject.SetActive(false);

        mFriendHeart = this.GetComponent<UISprite>("MainUi_Down/FriendBtn/Heart");
        mRecieveFriendGreetCount = this.GetComponent<UILabel>("MainUi_Down/FriendBtn/Word_3");

        mIsDiamondEvent = false;

        // The coin readout opens the trophy screen through OpenUI with the WarPrizeBtnEvent
        // handler, and its 240 by 50 collider covers the readout.
        mMoneyBtnEvent = this.AddComponent<UIButtonMessage>("MainUi_Up/UpFrame/Coin");
        mMoneyBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mMoneyBtnEvent.target = gameObject;
        mMoneyBtnEvent.functionName = "OpenUI";
        MItem tmItem = mMoneyBtnEvent.AddComponent<MItem>();
        tmItem.mFuntionName = "WarPrizeBtnEvent";
        tmItem.mLobbyState = eLobby.Trophy;
        BoxCollider tmBox = this.AddComponent<BoxCollider>("MainUi_Up/UpFrame/Coin");
        tmBox.center = new Vector3(0, 0, 0);
        tmBox.size = new Vector3(240, 50, 1);


        // English and Korean captions get a smaller scale: 30 for the two right buttons and 40 for
        // the title.
        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
        {
            mRightTitle.LocalScale(new Vector3(30, 30, 1));
            mRight2Title.LocalScale(new Vector3(30, 30, 1));
            mTilte.LocalScale(new Vector3(40, 40, 1));
        }

        #region Marquee
        {
            mMarqueeText = GBuild.BuildGameObject(mWordAy[0].gameObject).GetComponent<TextMesh>();
            mMarqueeText.transform.parent = mSystemFrame.transform;
            TDynamicTextManager.Self.AddFont(mMarqueeText);
            mMarqueeText.text = string.Empty;
            mMarqueeText.gameObject.LocalScale(Vector3.one);
            mMarqueeText.gameObject.LocalPostion(mMarqueeTextRightPos);
            mMarqueeTweenPos = mMarqueeText.gameObject.GetComponent<TweenPosition>();

            // Ping-pongs between white and magenta over 0.7 seconds while an important message
            // scrolls; disabled until then.
            mMarqueeColor = mMarqueeText.gameObject.AddComponent<TweenColor>();
            mMarqueeColor.from = new Color(1, 1, 1, 1);
            mMarqueeColor.to = new Color(1, 0, 1, 1);
            mMarqueeColor.duration = 0.7F;
            mMarqueeColor.style = UITweener.Style.PingPong;
            mMarqueeColor.enabled = false;

            mMarqueeText.gameObject.SetActive(false);
        }
        #endregion

        // Shake detector with a power threshold of 3.0; each detected shake calls OnPhoneShake.
        mShake = this.AddComponent<MPhoneLoaction>();
        mShake.mSharkNeedPower = 3.0f;
        mShake.OnShake = OnPhoneShake;
        
        // Guild upgrade data is loaded in the background when it is missing, so GuildEvent usually
        // finds it ready.
        if (TGuildUpgradeManager.Self == null)
        {
            StartCoroutine(BuildGuildUpgradeData());
        }

        mChatShine = mSystemFrame.FindChild("Shine").gameObject;
        mGreenBarHidePos = new Vector3(-650.2719F, 291.583F, 0.0F);
        mGreenBarShowPos = new Vector3(53.36256F, 291.583F, 0.0F);

        // Captured after the gift button is wired, so RightTopThreeBtn can tween it back to this
        // spot.
        mGiftOriginalPos = mGiftBtnEvent.transform.localPosition;
        // Original position of the top bar, used by MoveUpObj to hide it and bring it back.
        mUpObjOriPos = this.FindChild("MainUi_Up").gameObject.transform.localPosition;
    }

    /// <summary>
    /// Debug panel, drawn only in debug mode after the jewel icon has toggled it on. Each button
    /// converts its text field into the matching test value; Convert throws FormatException for
    /// text that is not a number.
    /// </summary>
    void OnGUI()
    {
        if (!DefineCenter.sDebugMode)
            return;
        if (!mDebugGUI)
            return;
        if (GUI.Button(new Rect(300, 170, 80, 30), "隊長技編號"))
            mSkillEffID = Convert.ToInt32(mSkillEff);
        mSkillEff = GUI.TextField(new Rect(250, 170, 50, 30), mSkillEff);

        if (GUI.Button(new Rect(300, 200, 80, 30), "隊長技效果"))
            mSkillModID = Convert.ToInt32(mSkillMod);
        mSkillMod = GUI.TextField(new Rect(250, 200, 50, 30), mSkillMod);

        if (GUI.Button(new Rect(300, 230, 100, 30), "隊長技回合數"))
            mTimeModID = Convert.ToInt32(mTimeMod);
        mTimeMod = GUI.TextField(new Rect(250, 230, 50, 30), mTimeMod);

        if (GUI.Button(new Rect(300, 260, 100, 30), "隊長技效果2"))
            mSecSkillModID = Convert.ToInt32(mSecSkillMod);
        mSecSkillMod = GUI.TextField(new Rect(250, 260, 50, 30), mSecSkillMod);

        if (GUI.Button(new Rect(300, 310, 80, 30), "魔王技能機率"))
            mBossSkillChanceID = Convert.ToInt32(mBossSkillChance);
        mBossSkillChance = GUI.TextField(new Rect(250, 310, 50, 30), mBossSkillChance);

        // The boss round is a byte, so Convert.ToByte throws for values above 255.
        if (GUI.Button(new Rect(300, 340, 80, 30), "魔王技能回合"))
            mBossSkillRoundID = Convert.ToByte(mBossSkillRound);
        mBossSkillRound = GUI.TextField(new Rect(250, 340, 50, 30), mBossSkillRound);

        // Forces a shake request and turns on mTestLog, so the request and the reply show their
        // diagnostic boxes.
        if (GUI.Button(new Rect(300, 370, 80, 30), "搖&力: " + mShake.mPower))
        {
            mTestLog = true;
            OnPhoneShake();
        }

        // The three axis buttons only display the detector's last readings; pressing them does
        // nothing.
        if (GUI.Button(new Rect(300, 400, 280, 30), "搖動x: " + mShake.mX))
        {

        }
        if (GUI.Button(new Rect(300, 430, 280, 30), "搖動y: " + mShake.mY))
        {

        }
        if (GUI.Button(new Rect(300, 460, 280, 30), "搖動z: " + mShake.mZ))
        {

        }
    }

    /// <summary>
    /// Sends the shake-gift request once weather is on and the player has not yet got the shake
    /// gift, which GameMark bit 8 records. It shows the connect indicator and clears pending socket
    /// data before sending message 15 with sub-kind 11; Rec_PhoneShake_Msg closes the indicator
    /// when the reply arrives.
    /// </summary>
    void OnPhoneShake()
    {
        if (!PuzzleConst.IsWeatherOpen)
        {
            if (DefineCenter.sDebugMode && mTestLog)
                MInfoBox.Self.ShowMessage("天氣沒開", string.Empty, null);
            return;
        }

        if (GManData.mPlayer.GameMark.Is(8))
        {
            if (DefineCenter.sDebugMode && mTestLog)
                MInfoBox.Self.ShowMessage("已經收過禮物", string.Empty, null);
            return;
        }

        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(true, 0);
        }

        GSocket.Clear();
        GSocket.SendMsg(15, 11);

        if (DefineCenter.sDebugMode && mTestLog)
            MInfoBox.Self.ShowMessage("只有Debug會顯示之送出搖動送禮", string.Empty, null);
    }

    /// <summary>
    /// Reply handler, static so the network layer can call it without an instance. Results 1 and 3
    /// set GameMark bit 8, so later shakes stop in OnPhoneShake before anything is sent. On result
    /// 1 a second byte picks the particle effect. The connect indicator is closed for every result,
    /// including unknown ones.
    /// </summary>
    public static void Rec_PhoneShake_Msg(ref TNetMsg iMsg)
    {
        Debug.Log("Rec_PhoneShake_Msg");

        byte tKind = iMsg.GetMsgToByte();       //1:有中  2:無此種禮物  3:今天你已經搖過了

        switch (tKind)
        {
            case 1:
                GMark.Is(ref GManData.mPlayer.GameMark, 8, true);
                byte tLuck = iMsg.GetMsgToByte();       //1:招財  2:紅包

                switch (tLuck)
                {
                    // Each effect is shown only if the particle table is long enough to hold its
                    // entry (17 or 18 entries); a shorter table shows nothing and the reply is
                    // still handled.
                    case 1:
                        if (TParticleMgr.Self.mParticleUI.GetArrayLength() >= 17)
                            TParticleMgr.Self.mParticleUI.TextSetParticle(eWeatherParticle.WP_Bullions);
                        break;
                    case 2:
                        if (TParticleMgr.Self.mParticleUI.GetArrayLength() >= 18)
                            TParticleMgr.Self.mParticleUI.TextSetParticle(eWeatherParticle.WP_RedEnvelope);
                        break;
                }

                if (DefineCenter.sDebugMode && mTestLog)
                    MInfoBox.Self.ShowMessage("只有Debug會顯示之收到server搖動送禮成功", string.Empty, null);

                break;
            case 2:
                if (DefineCenter.sDebugMode && mTestLog)
                    MInfoBox.Self.ShowMessage("只有Debug會顯示之收到server搖動送禮無此種類", string.Empty, null);
                break;
            case 3:
                GMark.Is(ref GManData.mPlayer.GameMark, 8, true);
                if (DefineCenter.sDebugMode && mTestLog)
                    MInfoBox.Self.ShowMessage("只有Debug會顯示之收到server搖動送禮已執行過", string.Empty, null);
                break;
            default:
                if (DefineCenter.sDebugMode && mTestLog)
                    MInfoBox.Self.ShowMessage(tKind.ToString(), string.Empty, null);
                break;
        }

        TConnectManager.Self.Open(false, 0);
    }

    /// <summary>
    /// Tap handler on the jewel icon; outside debug mode it does nothing, so the panel cannot be
    /// opened in release builds.
    /// </summary>
    public void ChgDebug(GameObject go)
    {
        if (!DefineCenter.sDebugMode)
            return;
        this.mDebugGUI = !this.mDebugGUI;
    }

    /// <summary>
    /// Refreshes the top readouts every frame, then, if some banner kind was open at startup,
    /// advances the banner every five seconds. Unlike Awake it steps before checking, so it moves
    /// on from the current kind. With only kind 9 open it steps 10 to 12, 15 to 19, 25 to 29, 8 and
    /// 9: fifteen steps, landing back on 9.
    /// </summary>
    public void Update()
    {
        PlayerDataInit();

        if (!mAllBannerClose)
            return;

        mBannerTime += Time.deltaTime;
        if (mBannerTime >= 5)
        {
            // Resetting to zero drops any time past five seconds instead of carrying it over.
            mBannerTime = 0;
            for (int i = 0; i < mBannerMaxCount; i++)
            {
                mBannerKind++;
                if (mBannerKind == 13)
                {
                    mBannerKind = 15;
                }
                else if (mBannerKind == 20)
                {
                    mBannerKind = 25;
                }
                else if (mBannerKind == 30)
                {
                    mBannerKind = 8;
                }

                if (TFileWeb.Self.IsOpen(mBannerKind))
                {
                    ChangeBanner();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Maps the current banner kind to its sprite; a kind outside the three ranges clears the
    /// sprite name.
    /// </summary>
    public void ChangeBanner()
    {
        switch (mBannerKind)
        {
            case 8:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_3";
                break;
            case 9:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_6";
                break;
            case 10:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_7";
                break;
            case 11:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_8";
                break;
            case 12:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_9";
                break;
            case 15:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_10";
                break;
            case 16:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_11";
                break;
            case 17:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_12";
                break;
            case 18:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_13";
                break;
            case 19:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_14";
                break;
            case 25:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_20";
                break;
            case 26:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_21";
                break;
            case 27:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_22";
                break;
            case 28:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_23";
                break;
            case 29:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = "Banner_24";
                break;
            default:
                mBannerBtn.GetComponent<UISprite>("Banner").spriteName = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Press-and-release handler: below the castle level limit, pressing shows a button-less hint
    /// with that level and releasing closes it. Debug mode and players at or above the limit get
    /// nothing.
    /// </summary>
    public void CastleWarPoint(GameObject iObj, bool iPress)
    {
        if (DefineCenter.sDebugMode)
            return;
        if (GManData.mPlayer.LV >= CSystem.sLimitCastleLV)
        {
            return;
        }

        if (iPress)
        {
            MInfoBox.Self.ShowBox((new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty,
                string.Format(TUITextManager.Self.GetUIText(200120), CSystem.sLimitCastleLV), null, null, false, false, true, string.Empty, null)));
        }
        else
        {
            MInfoBox.Self.CloseInfoBox();
        }
    }

    /// <summary>
    /// Same press-and-release hint as CastleWarPoint, but for the PVP level limit and its text.
    /// </summary>
    public void PVPInfoBoxEvent(GameObject iObj, bool iPress)
    {
        if (DefineCenter.sDebugMode)
        {
            return;
        }
        if (GManData.mPlayer.LV >= CSystem.sLimitPVPLV)
        {
            return;
        }

        if (iPress)
        {
            MInfoBox.Self.ShowBox((new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty,
                string.Format(TUITextManager.Self.GetUIText(200129), CSystem.sLimitPVPLV), null, null, false, false, true, string.Empty, null)));
        }
        else
        {
            MInfoBox.Self.CloseInfoBox();
        }
    }

    /// <summary>
    /// Strips the overlay for battle: top-right buttons, system frame, bottom row, back picture and
    /// back button are hidden, the lobby state is cleared and the current sub-screen is
    /// repositioned and forgotten.
    /// </summary>
    public void FinishWar()
    {
        RightTopThreeBtn(false);
        mSystemFrame.SetActive(false);
        mAllBtn.SetActive(false);
        mBackPicObj.SetActive(false);
        this.mBackBtnEvent.gameObject.SetActive(false);
        TMainUIManger.sLobbyState = eLobby.None;
        if (mNowUI != null)
            mNowUI.RePos();
        mNowUI = null;
    }

    /// <summary>
    /// Restores the lobby after battle. The gift button, when shown, is moved to a fixed position
    /// instead of tweened in. Go-fight shows only once GameMark bit 1 is set and the mode is PvE.
    /// The closing CheckBoxNum can open the soldier or tool overflow box.
    /// </summary>
    public void FinishWar2()
    {
        ReSetUI();
        TMainUIManger.sLobbyState = eLobby.None;
        RightTopThreeBtn(true);
        if (mGiftBtnEvent.gameObject.activeSelf)
        {
            mGiftBtnEvent.LocalPostion(new Vector3(173.6274F, -124.1946F, 83.81359F));
        }

        if (!GManData.mPlayer.GameMark.Is(1))
        {
            mGoFightBtnEvent.gameObject.SetActive(false);
        }
        else
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
                mGoFightBtnEvent.gameObject.SetActive(true);
            else
                mGoFightBtnEvent.gameObject.SetActive(false);
        }

        mSystemFrame.SetActive(true);
        mAllBtn.SetActive(true);

        MNpcManager.mIsBulidShow = true;

        if (!CheckBoxNum())
            return;
    }

    /// <summary>
    /// Prepares the screen each time the lobby opens. Objects behind a null check (extra stars,
    /// version and ID labels, right badge, web blocker and close button) are built once and reused
    /// on later calls. It snapshots the fighting team, resets the badges, clears the lobby state,
    /// and picks the marquee mode from GManData.bRecieveMsg: a scrolling single line when false,
    /// the doubled frame when true.
    /// </summary>
    public void Init()
    {
        #region 星星
        for (int i = 0; i < mStarAy.Length; i++)
        {
            if (i != 0 && mStarAy[i] == null)
            {
                mStarAy[i] = GBuild.BuildGameObject(mStarAy[0]);
                mGreenBar.AddChild(mStarAy[i]);
                mStarAy[i].LocalScale(mStarAy[0].transform.localScale);
            }
            // Stars step 29.5 units apart from x -242.3618; the third star (i = 2) sits at
            // -183.3618. All start hidden until ShowBack.
            mStarAy[i].LocalPostion(new Vector3(-242.3618F + (29.5F * i), 21.70914F, -89.89558F));
            mStarAy[i].SetActive(false);
        }
        #endregion

        #region 隊伍
        // Baseline that TeamCompare later checks against the live team.
        mNowTeam = new TTeamDataType2(GManData.mPlayer.TeamDataAy[GManData.mPlayer.FightTeamIDX].DataAy);
        mNowTeamIdx = GManData.mPlayer.FightTeamIDX;
        #endregion

        #region 數量
        SetFightNum(false);
        // The friend badge shows the number of entries in mFriendAskData and hides at zero.
        SetFriendNum(GManData.mFriendAskData.Count);
        SetStoreNum(false);
        SetSoldierNum(false);
        SetOtherNum(true);
        #endregion

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        mBackPicObj.SetActive(false);
        gameObject.SetActive(true);
        this.mBackBtnEvent.gameObject.SetActive(false);
        TMainUIManger.sLobbyState = eLobby.None;
        if (mNowUI != null)
            mNowUI.RePos();
        mNowUI = null;

        #region 正派別標示
        // The faction mark comes from the first set GameMark bit in the order 3, 4, 2, 12; with
        // none set the sprite stays as it was.
        if (GManData.mPlayer.GameMark.Is(3))
        {
            mForcePic.spriteName = "Mark_1";
        }
        else if (GManData.mPlayer.GameMark.Is(4))
        {
            mForcePic.spriteName = "Mark_3";
        }
        else if (GManData.mPlayer.GameMark.Is(2))
        {
            mForcePic.spriteName = "Mark_2";
        }
        else if (GManData.mPlayer.GameMark.Is(12))
        {
            mForcePic.spriteName = "Mark_7";
        }
        #endregion

        mMainUIBtnObj.SetActive(false);
        RightTopThreeBtn(false);

        PlayerDataInit();
        CheckNewSecretMsg();
        SwitchAllBtn(false);

        mIsSTABtn = true;

        if (!GManData.bRecieveMsg)
        {
            // The first scroll waits 1.5 seconds; ResetMarqueePos removes the delay for later
            // laps.
            mTweenPos.delay = 1.5f;
            mWordAy[0].gameObject.LocalPostion(mMarqueeTextPos);
            MarqueeOriginalSize();
            RunMarquee();
        }
        else
        {
            MarqueeDoubleSize();
        }

        bPVPAward = false;

        // While the PVP award window (deadline plus award hours) still lies ahead of server time,
        // the PVP button gets sprite BtnIconPic_0001. OpenPVP reads this sprite name to decide
        // whether to claim the award first.
        if (GTool.ConverDateTime(GManData.mPVPAwardDeadline).AddHours(GManData.mPVPAwardHour) > GManData.mSeverTime.DotNETDateTime)
        {
            TMainUIManger.Self.mUI.mPVPBtnPic.spriteName = "BtnIconPic_0001";
        }

        if (this.mVersion == null)
        {
            mVersion = GBuild.BuildGameObject(this.mTilte.gameObject).GetComponent<UILabel>();
            mVersion.transform.parent = this.FindChild("MainUi_Title");
            mVersion.LocalScale(new Vector3(30, 30, 0));
            mVersion.LocalPostion(new Vector3(121.491F, -18.18837F, -28.00751F));
            mVersion.text = "(" + TUITextManager.Self.GetUIText(200462) + ":" + DefineCenter.sBundleVer + ")";
            mVersion.gameObject.SetActive(false);
        }

        #region ManID
        if (this.mManID == null)
        {
            mManID = GBuild.BuildGameObject(this.mTilte.gameObject).GetComponent<UILabel>();
            mManID.name = "ManID";
            mManID.transform.parent = this.FindChild("MainUi_Title");
            mManID.LocalScale(new Vector3(30, 30, 0));
            mManID.LocalPostion(new Vector3(146.0811F, -18.18837F, -28.00751F));
            mManID.text = "(ID:" + GManData.mPlayer.ManID.ToString() + ")";
            mManID.gameObject.SetActive(false);
        }
        #endregion

        #region NumFrame
        if (this.mRightBtnNumFrame == null)
        {
            // The badge copies the store badge's atlas and scale and is centred on the right title
            // button's corner.
            mRightBtnNumFrame = GBuild.BuildGameObject(this.mStoreNumFrame).GetComponent<UISlicedSprite>();
            mRightBtnNumFrame.atlas = this.mStoreNumFrame.GetComponent<UISlicedSprite>().atlas;
            mRightBtnNumFrame.transform.parent = this.FindChild("MainUi_Title");
            mRightBtnNumFrame.LocalPostion(new Vector3(213.0F, 10.0F, -90.0F));
            mRightBtnNumFrame.LocalScale(mStoreNumFrame.transform.localScale);
            mRightBtnNumFrame.pivot = UIWidget.Pivot.Center;
            mRightBtnNumFrame.gameObject.SetActive(false);
        }
        #endregion

        #region NumWord
        if (this.mRightBtnNumWord == null)
        {
            mRightBtnNumWord = GBuild.BuildGameObject(this.mStoreNum.gameObject).GetComponent<UILabel>();
            mRightBtnNumWord.font = this.mStoreNum.font;
            mRightBtnNumWord.transform.parent = this.FindChild("MainUi_Title");
            mRightBtnNumWord.LocalPostion(new Vector3(213.0F, 10.0F, -90.0F));
            mRightBtnNumWord.LocalScale(this.mStoreNum.transform.localScale);
            mRightBtnNumWord.gameObject.SetActive(false);
        }
        #endregion

        SetFriendGreetNum();

        #region mInlineWebBlock
        if (mInlineWebBlock == null)
        {
            mInlineWebBlock = GBuild.BuildGameObject(this.mBlackFrame);
            mInlineWebBlock.transform.parent = this.transform;
            mInlineWebBlock.LocalPostion(new Vector3(-455.0F, 670.0F, -280.0F));
            mInlineWebBlock.LocalScale(this.mBlackFrame.transform.localScale);
            mInlineWebBlock.gameObject.SetActive(false);
        }
        #endregion

        #region mCloseInlineWebBtn
        if (mCloseInlineWebBtn == null)
        {
            // The close button for the web view is a copy of the back button that calls
            // CloseBannerInlineWebView and uses the InfoBtn sprite.
            mCloseInlineWebBtn = GBuild.BuildGameObject(this.mBackBtnEvent.gameObject).GetComponent<UIButtonMessage>();
            mCloseInlineWebBtn.transform.parent = this.transform;
            mCloseInlineWebBtn.LocalPostion(new Vector3(0.0F, -425.0F, -400.0F));
            mCloseInlineWebBtn.LocalScale(new Vector3(1.0F, 1.0F, 1.0F));
            mCloseInlineWebBtn.trigger = UIButtonMessage.Trigger.OnClick;
            mCloseInlineWebBtn.target = this.gameObject;
            mCloseInlineWebBtn.functionName = "CloseBannerInlineWebView";

            UISlicedSprite tBG = mCloseInlineWebBtn.GetComponent<UISlicedSprite>("Background");
            tBG.spriteName = "InfoBtn";
            tBG.LocalPostion(new Vector3(3.0f, 0.0f, 0.0f));
            tBG.LocalScale(new Vector3(135.0f, 90.0f, 1.0f));
            UILabel tWord = mCloseInlineWebBtn.GetComponent<UILabel>("Word");
            tWord.text = TUITextManager.Self.GetUIText(200301);
            mCloseInlineWebBtn.gameObject.SetActive(false);
        }
        #endregion

        mDownloadSettingUI.NeedOpen = false;
        // The settings object is replaced by the one loaded from XML; OpenDownloadSettingUI saves
        // it back.
        mDownloadSettingUI = XmlSaveLoad<DownloadSettingUI>.LoadXml(EXMLKind.InDataPath, mDownloadSettingUIXmlPath, 0);
        mIsOpenDownloadSettingUI = false;

        // On the Boss map the top and bottom UI stay hidden after Init.
        if (MLobbyMap.sNowMapState == eMap.Boss)
        {
            HideMainUIObj();
        }

        DownBtnShowLight(false, TMainUIManger.sLobbyState);

        mEvenBtn2Time.gameObject.SetActive(false);

        // The portrait is drawn by a coroutine, so it can appear after Init has returned.
        StartCoroutine(SetPlayerPic());

        mFWPNum.gameObject.SetActive(false);

        // Clears the war flag that GMsgWar keeps, so the lobby starts with it unset.
        GMsgWar.mIsLubuWar = false;
    }

    /// <summary>
    /// Builds the portrait holder once under MainUi_Up and asks TSoldierPicManager to draw a
    /// picture chosen by faction bit. The bits are checked in the order 2, 3, 4, 12, and with none
    /// set the ID stays 0. Nothing happens when TSoldierPicManager is not loaded.
    /// </summary>
    IEnumerator SetPlayerPic()
    {
        if (TSoldierPicManager.Self != null)
        {
            if (mPlayerPic == null)
            {
                mPlayerPic = new GameObject("PlayerPic");
                mPlayerPic.transform.parent = this.FindChild("MainUi_Up");
                mPlayerPic.LocalScale(Vector3.one);
                mPlayerPic.LocalPostion(new Vector3(98.81793F, 137.0348F, 0.0F));
            }

            int tSoldierID = 0;
            if (GManData.mPlayer.GameMark.Is(2))
            {
                tSoldierID = 9;
            }
            else if (GManData.mPlayer.GameMark.Is(3))
            {
                tSoldierID = 5;
            }
            else if (GManData.mPlayer.GameMark.Is(4))
            {
                tSoldierID = 1;
            }
            else if (GManData.mPlayer.GameMark.Is(12))
            {
                tSoldierID = 10028;
            }

            yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mPlayerPic, tSoldierID, false, false, 0));
        }
    }

    void RunMarquee()
    {
        if (mMarqueeText.gameObject.activeSelf)
            return;

        if (mWordAy[0].transform.localPosition.x == 335F)
            TweenPosition.Begin(mWordAy[0].gameObject, 24.8F, new Vector3(-1763.717F, mMarqueeTextPos.y, mMarqueeTextPos.z));
        else
            TweenPosition.Begin(mWordAy[0].gameObject, 18F, new Vector3(-1763.717F, mMarqueeTextPos.y, mMarqueeTextPos.z));

        mTweenPos.callWhenFinished = "ResetMarqueePos";
        mTweenPos.eventReceiver = gameObject;
    }

    /// <summary>
    /// Finish callback of the marquee tween: jumps back to the right start point with no delay and
    /// scrolls again.
    /// </summary>
    void ResetMarqueePos()
    {
        mWordAy[0].gameObject.LocalPostion(mMarqueeTextRightPos);
        mTweenPos.delay = 0;
        RunMarquee();
    }

    public void StopRunMarquee()
    {
        mTweenPos.enabled = false;
        mWordAy[0].gameObject.LocalPostion(mMarqueeTextPos);
        if (TMainUIManger.sLobbyState == eLobby.None || TMainUIManger.sLobbyState == eLobby.Welcome)
            MarqueeDoubleSize();
    }

    /// <summary>
    /// Shows the top-right buttons, including the gift button when a bonus is waiting.
    /// </summary>
    public void GiftShow()
    {
        RightTopThreeBtn(true);
    }

    /// <summary>
    /// Hides the whole overlay and resets the title bar and the current sub-screen.
    /// </summary>
    public void UnInit()
    {
        gameObject.SetActive(false);
        ReSetUI();
    }

    /// <summary>
    /// Snaps the title bar to its hidden spot with no tween, then repositions and hides the current
    /// sub-screen; mNowUI keeps its value.
    /// </summary>
    public void ReSetUI()
    {
        mGreenBar.LocalPostion(mGreenBarHidePos);
        if (mNowUI != null)
        {
            mNowUI.RePos();
            mNowUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the current sub-screen reference and destroys this overlay's game object.
    /// </summary>
    public void Free()
    {
        mNowUI = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Entry point for MItem buttons. It refuses outside the lobby scene, on the Kacha map, while
    /// PVP team editing reports a soldier problem, when the state is already current, and during
    /// Welcome or KachaRoom. Otherwise it hides overlays and the top-right buttons, commits the new
    /// state, lights the matching bottom button and runs the MItem's handler: at once through
    /// SendMessage when no sub-screen is open, or after the title bar slides out when one is.
    /// </summary>
    public void OpenUI(GameObject iObj)
    {
        if (MMapChanSys.Self.mScene != EScene.Lobby)
        {
            return;
        }

        if (MLobbyMap.sNowMapState == eMap.Kacha)
        {
            return;
        }

        if (TPVPTeamBuildManager.Self != null && TPVPTeamBuildManager.Self.mUI.CheckSoldierID())
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200128), string.Empty, null);
            return;
        }

        // The pressed object must carry an MItem; Awake adds one to each button that is wired to
        // OpenUI.
        MItem tItem = iObj.GetComponent<MItem>();

        if (TMainUIManger.sLobbyState == tItem.mLobbyState || TMainUIManger.sLobbyState == eLobby.Welcome || TMainUIManger.sLobbyState == eLobby.KachaRoom)
        {
            return;
        }

        if (TSecondWarManager.Self != null && TSecondWarManager.Self.mUI.gameObject.activeSelf)
        {
            TSecondWarManager.Self.mUI.gameObject.SetActive(false);
        }

        MGameSys.Self.mMaskObj.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        RightTopThreeBtn(false);
        mGreenBar.gameObject.SetActive(true);
        // The chat screen remembers where the player came from; this reads sLobbyState before it
        // is overwritten below.
        if (tItem.mLobbyState == eLobby.Chat)
        {
            TChatMgr.mLastState = TMainUIManger.sLobbyState;
        }

        if (TTeamBuildManager.Self != null)
        {
            TTeamBuildManager.Self.mUI.CompareData();
        }

        if (TPVPTeamBuildManager.Self != null)
        {
            TPVPTeamBuildManager.Self.mUI.ChangeTeamFinish();
        }

        // Checked against the state being left, so leaving the soldier screen reports an idle
        // status to the server.
        if (TMainUIManger.sLobbyState == eLobby.Soldier)
        {
            GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);
        }
        TMainUIManger.sLobbyState = tItem.mLobbyState;
        if (MLobbyMap.sNowMapState == eMap.Castle)
        {
            DownBtnShowLight(true, TMainUIManger.sLobbyState);
        }
        else if (MLobbyMap.sNowMapState == eMap.Lobby)
        {
            DownBtnShowLight(true, TMainUIManger.sLobbyState);
        }
        // The handler name travels either to SendMessage or, through RetrunBack, to the title
        // bar's finish callback.
        string tSearch = tItem.mFuntionName;

        if (MNpcManager.Self != null)
            MNpcManager.Self.Visible(false);

        // With a screen open, the handler runs from the title bar's tween callback set by
        // RetrunBack, so the new screen appears only after the old one has slid away.
        if (this.mNowUI != null)
        {
            this.mNowUI.UnShow();
            this.RetrunBack(gameObject, tSearch);
        }
        else
        {
            this.SendMessage(tSearch, SendMessageOptions.DontRequireReceiver);
        }

        // A doubled marquee shrinks to one line while a feature screen is open; ToLobby doubles it
        // again.
        if (GManData.bRecieveMsg)
        {
            MarqueeOriginalSize();
        }

        // Relies on Init having created the version and ID labels.
        mVersion.gameObject.SetActive(false);
        mManID.gameObject.SetActive(false);

        // The card package manager is freed on the game system's coroutine runner.
        if (TCardPackageManager.Self != null)
        {
            MGameSys.DoStartCoroutine(FreeCardPackageManager());
        }

        if (TKachaContenListManager.Self != null)
        {
            TKachaContenListManager.Self.mUI.ClearContent();
        }

        CloseCityUI();
    }

    /// <summary>
    /// Looks up the two light children of each of the six bottom buttons on every call, turns all
    /// twelve off, and when iShow is true lights the pair for iState. States without a bottom
    /// button, such as Trophy or Chat, leave every light off.
    /// </summary>
    void DownBtnShowLight(bool iShow, eLobby iState)
    {
        GameObject[] tLightAy = new GameObject[12];

        tLightAy[0] = mWarBtnEvent.FindChild("Light_1").gameObject;
        tLightAy[1] = mWarBtnEvent.FindChild("Light_2").gameObject;

        tLightAy[2] = mSoldierEvent.FindChild("Light_1").gameObject;
        tLightAy[3] = mSoldierEvent.FindChild("Light_2").gameObject;

        tLightAy[4] = mKachaBtnEvent.FindChild("Light_1").gameObject;
        tLightAy[5] = mKachaBtnEvent.FindChild("Light_2").gameObject;

        tLightAy[6] = mStoreBtnEvent.FindChild("Light_1").gameObject;
        tLightAy[7] = mStoreBtnEvent.FindChild("Light_2").gameObject;
        
        tLightAy[8] = mFriendBtnEvnet.FindChild("Light_1").gameObject;
        tLightAy[9] = mFriendBtnEvnet.FindChild("Light_2").gameObject;

        tLightAy[10] = mGuildBtnEvent.FindChild("Light_1").gameObject;
        tLightAy[11] = mGuildBtnEvent.FindChild("Light_2").gameObject;

        foreach (var go in tLightAy)
            go.SetActive(false);

        if (iShow)
        {
            switch (iState)
            {
                case eLobby.War:
                    tLightAy[0].SetActive(true);
                    tLightAy[1].SetActive(true);
                    break;
                case eLobby.Soldier:
                    tLightAy[2].SetActive(true);
                    tLightAy[3].SetActive(true);
                    break;
                case eLobby.Kacha:
                    tLightAy[4].SetActive(true);
                    tLightAy[5].SetActive(true);
                    break;
                case eLobby.Store:
                    tLightAy[6].SetActive(true);
                    tLightAy[7].SetActive(true);
                    break;
                case eLobby.Friend:
                    tLightAy[8].SetActive(true);
                    tLightAy[9].SetActive(true);
                    break;
                case eLobby.Guild:
                    tLightAy[10].SetActive(true);
                    tLightAy[11].SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Wraps TCardPackageManager.Free so OpenUI can start it through MGameSys.
    /// </summary>
    IEnumerator FreeCardPackageManager()
    {
        yield return MGameSys.DoStartCoroutine(TCardPackageManager.Free());
    }

    /// <summary>
    /// Builds the war screens on first use, then opens them: PvE needs the main war set and siege
    /// mode needs the friend-select set. Other modes do nothing.
    /// </summary>
    void WarBtnEvent()
    {
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (TMainWarUIManager.Self == null)
            {
                StartCoroutine(BuildPVEWar());
            }
            else
            {
                OpenWar();
            }
        }
        else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            if (TFriendSelectManager.Self == null)
            {
                StartCoroutine(BuildPVPWar());
            }
            else
            {
                OpenWar();
            }
        }
    }

    void BannerBtnEvent()
    {
        if (TBannerManager.Self == null)
        {
            StartCoroutine(BuildBannerUI());
        }
        else
        {
            OpenBannerUI();
        }
    }

    /// <summary>
    /// Loads the banner manager behind the connect indicator, then opens the banner list.
    /// </summary>
    System.Collections.IEnumerator BuildBannerUI()
    {
        TConnectManager.Self.Open(true, 1);
        yield return StartCoroutine(TBannerManager.Init());
        TConnectManager.Self.Open(false, 1);
        OpenBannerUI();
    }

    void OpenBannerUI()
    {
        TBannerManager.Self.mUI.gameObject.SetActive(true);
        TBannerManager.Self.mUI.ToBanner();
    }

    /// <summary>
    /// Opens the URL of web entry iIndex. When the entry is marked inline it opens in the embedded
    /// web view with the blocker and close button shown; otherwise GEtcetraMgr.OpenWeb handles it.
    /// </summary>
    public void BannerListBtnEvent(int iIndex)
    {
        if (TFileWeb.Self.IsInlineOpen(iIndex))
        {
            string cUrl = TFileWeb.Self.GetWebUrl(iIndex);
            WebViewMgr.instance.OpenWebView(cUrl, 0f, 0.0f, 1.0f, 0.84F);
            mCloseInlineWebBtn.gameObject.SetActive(true);
            mInlineWebBlock.gameObject.SetActive(true);
        }
        else
        {
            GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(iIndex));
        }
    }

    /// <summary>
    /// Before GameMark bit 1 is set, the novice teaching overlay is dropped first. If either the
    /// soldier menu or soldier list manager is missing, BuildSoldier runs before the screen opens.
    /// </summary>
    void SoldierBtnEvent()
    {
        if (!GManData.mPlayer.GameMark.Is(1))
        {
            TNewbieTeachMgr.Self.mUI.UnShowNoviceTeachWithoutAnim();
        }

        if (TSoldierMenuManager.Self == null || TSoldierListManager.Self == null)
        {
            StartCoroutine(BuildSoldier());
        }
        else
        {
            OpenSoldier();
        }
    }

    void FriendBtnEvent()
    {
        if (TFriendMenuManager.Self == null)
        {
            StartCoroutine(BuildFriend());
        }
        else
        {
            OpenFriend();
        }
    }

    /// <summary>
    /// Shares the mIsSTABtn gate with the energy and player-ID buttons.
    /// </summary>
    void OtherBtnEvent()
    {
        if(!mIsSTABtn)
        {
            return;
        }

        if (TCollectionMenuMgr.Self == null)
        {
            StartCoroutine(BuildOther());
        }
        else
        {
            OpenOther();
        }
    }

    /// <summary>
    /// Before GameMark bit 1 is set, the new-user guide hides its teaching UI. The Kacha screens
    /// are built on MGameSys's runner.
    /// </summary>
    void KachaBtnEvent()
    {
        if (!GManData.mPlayer.GameMark.Is(1))
        {
            MNewUserGuide.Self.HideTeachUI();
        }
        if (TKachaManager.Self == null || TKachaContentManager.Self == null)
        {
            MGameSys.DoStartCoroutine(BuildKacha());
        }
        else
        {
            OpenKacha();
        }
    }

    /// <summary>
    /// Public, so other code can open the gift screen; before GameMark bit 1 is set it also moves
    /// the new-user guide to its wait-for-battle step.
    /// </summary>
    public void GiftBtnEvent()
    {
        if(!GManData.mPlayer.GameMark.Is(1))
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_3;
        }

        if (TAwardManager.Self == null)
        {
            MGameSys.DoStartCoroutine(BuildAward());
        }
        else
        {
            OpenAward();
        }
    }

    void ChatBtnEvent()
    {
        if (TChatMgr.Self == null)
        {
            StartCoroutine(BuildChat());
        }
        else
        {
            OpenChat();
        }
    }

    /// <summary>
    /// Refused on the Kacha map, outside the lobby scene, and while mIsSTABtn is false.
    /// </summary>
    public void STABtnEvent()
    {
        if (MLobbyMap.sNowMapState == eMap.Kacha)
        {
            return;
        }

        if (MMapChanSys.Self.mScene != EScene.Lobby || !mIsSTABtn)
        {
            return;
        }

        if (TSTAInfoManager.Self == null)
        {
            StartCoroutine(BuildSTA());
        }
        else
        {
            OpenSTA();
        }
    }

    public void WarPrizeBtnEvent()
    {
        if (TWarPrizeManager.Self == null)
        {
            StartCoroutine(BuildWarPrize());
        }
        else
        {
            OpenWarPrize();
        }
    }

    void StoreBtnEvent()
    {
        if (TStoreManager.Self == null)
        {
            StartCoroutine(BuildStore());
        }
        else
        {
            OpenStore();
        }
    }

    /// <summary>
    /// Below the PVP level limit, the level event box opens in PVP mode instead, built on first
    /// use; otherwise the PVP screen is built or opened.
    /// </summary>
    void PVPBtnEvent()
    {
        if (GManData.mPlayer.LV < CSystem.sLimitPVPLV)
        {
            MLvEventBox.mLvMode = eLimitLvMode.PVP;
            if (MLvEventBox.Self == null)
            {
                StartCoroutine(BuildLvEvent());
            }
            else
            {
                MLvEventBox.Self.ShowLvEventUI();
            }
            return;
        }

        if (TPVPManager.Self == null)
        {
            StartCoroutine(BuildPVP());
        }
        else
        {
            OpenPVP();
        }
    }

    /// <summary>
    /// Builds the level event box, then shows it in whatever mode MLvEventBox.mLvMode holds.
    /// </summary>
    public IEnumerator BuildLvEvent()
    {
        yield return StartCoroutine(MLvEventBox.Init());
        MLvEventBox.Self.ShowLvEventUI();
    }

    /// <summary>
    /// Asks for fresh player data, enables the input blocker and shows the connect indicator, then
    /// opens the novice teaching screen; OpenNovice closes the indicator when done.
    /// </summary>
    void GiftBtn2Event()
    {
        GMsgCommon.Send_GetPlayerData_Msg(4);

        this.mActMaskBox.enabled = true;
        TConnectManager.Self.Open(true, 1);

        if (TNoviceTeachManager.Self == null)
        {
            MGameSys.DoStartCoroutine(BuildNovice());
        }
        else
        {
            MGameSys.DoStartCoroutine(OpenNovice());
        }
    }

    /// <summary>
    /// Refreshes player data, then sends the world-boss request; the reply is handled by GMsgPVP.
    /// </summary>
    void BossBtnEvent()
    {
        GMsgCommon.Send_GetPlayerData_Msg(4);

        GMsgPVP.Send_WorldBoss_Msg(2);
    }

    /// <summary>
    /// Cross-server PVP entry. In order it checks that the event is open, that the level limit is
    /// met and that a PvP team is set, each failure ending with a message. It then acts by server
    /// time: 21:05 to 21:19 and 21:20 to 21:34 are the two open windows. For example, at 21:10 with
    /// a rule already set, the player's order and winnings are shown. With no rule yet, both
    /// windows send request 5 instead.
    /// </summary>
    void DSPVPBtnEvent()
    {
        GMsgCommon.Send_GetPlayerData_Msg(4);

        if (!GMsgPVP.mDSPVPIsOpen)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200753), string.Empty, null);
            return;
        }

        if (GManData.mPlayer.LV < CSystem.sLimitCrossServerPVPLV)
        {
            MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), string.Empty, string.Empty, string.Format(TUITextManager.Self.GetUIText(200728), CSystem.sLimitCrossServerPVPLV), null, null, false, true, true, string.Empty, null));
            return;
        }

        if (GManData.mPlayer.PvPTeamIDX == 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200729), TUITextManager.Self.GetUIText(200088), null);
            return;
        }

        if (GManData.mSeverTime.DotNETDateTime.Hour == 21 && GManData.mSeverTime.DotNETDateTime.Minute >= 5 && GManData.mSeverTime.DotNETDateTime.Minute < 20)
        {
            if (MCrossServerPVPUI.mRule == 0)
            {
                GMsgPVP.Send_CrossServerPVP_Msg(5);
            }
            else
            {
                MInfoBox.Self.ShowMessage(string.Format(TUITextManager.Self.GetUIText(200730), GManData.mPlayer.DSPVP.PVPOrder.ToString(), MCrossServerPVPUI.GetRuleContent(), GMsgPVP.mWinnings), TUITextManager.Self.GetUIText(200762), null);
            }
        }
        else if (GManData.mSeverTime.DotNETDateTime.Hour == 21 && GManData.mSeverTime.DotNETDateTime.Minute >= 20 && GManData.mSeverTime.DotNETDateTime.Minute < 35)
        {
            if (MCrossServerPVPUI.mRule == 0)
            {
                GMsgPVP.Send_CrossServerPVP_Msg(5);
            }
            else
            {
                // Second window with a rule set: goes on to the cross-server PVP screen.
                ToCrossServerPVP();
            }
        }
        else
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200709), string.Empty, null);
        }
    }

    /// <summary>
    /// Repeats the 21:20 to 21:34 check, so callers outside that window get no effect; builds the
    /// screen on first use.
    /// </summary>
    public void ToCrossServerPVP()
    {
        if (GManData.mSeverTime.DotNETDateTime.Hour == 21 && GManData.mSeverTime.DotNETDateTime.Minute >= 20 && GManData.mSeverTime.DotNETDateTime.Minute < 35)
        {
            if (TCrossServerPVPManager.Self == null)
            {
                StartCoroutine(BuildCrossServerPVP());
            }
            else
            {
                OpenCrossServerPVPUI();
            }
        }
    }

    /// <summary>
    /// Loads the rank award data before the PVP manager, then opens PVP behind the connect
    /// indicator.
    /// </summary>
    IEnumerator BuildPVP()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TPVPRankAwardManager.Init());
        yield return StartCoroutine(TPVPManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenPVP();
    }

    /// <summary>
    /// Ten managers load in sequence before OpenWar. WarBtnEvent checks only TMainWarUIManager, so
    /// once it exists later presses skip this whole chain.
    /// </summary>
    IEnumerator BuildPVEWar()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TFileWar.Init());
        yield return StartCoroutine(TFileMBonusTime.Init());
        yield return StartCoroutine(TMainWarUIManager.Init());
        yield return StartCoroutine(TSecondWarManager.Init());
        yield return StartCoroutine(TFriendHelpManager.Init());
        yield return StartCoroutine(TSoldierInfoManager.Init());
        yield return StartCoroutine(TWarConfirmManager.Init());
        yield return StartCoroutine(TWarKindManager.Init());
        yield return StartCoroutine(TLubuWarManager.Init());
        yield return StartCoroutine(TCityManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenWar();
    }

    /// <summary>
    /// Siege mode's war set: friend select, PVP team building and the soldier list.
    /// </summary>
    IEnumerator BuildPVPWar()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TFriendSelectManager.Init());
        yield return StartCoroutine(TPVPTeamBuildManager.Init());
        yield return StartCoroutine(TSoldierListManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenWar();
    }

    IEnumerator BuildSoldier()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TSoldierMenuManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenSoldier();
    }

    /// <summary>
    /// All five friend screens load before the menu opens.
    /// </summary>
    IEnumerator BuildFriend()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TFriendMenuManager.Init());
        yield return StartCoroutine(TFriendMailManager.Init());
        yield return StartCoroutine(TFriendSearchManager.Init());
        yield return StartCoroutine(TFriendSearchEndManager.Init());
        yield return StartCoroutine(TFriendListManager.Init());
        TConnectManager.Self.Open(false, 1);

        OpenFriend();
    }

    IEnumerator BuildChat()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TChatMgr.Init());

        TConnectManager.Self.Open(false, 1);

        OpenChat();
    }

    /// <summary>
    /// The energy screen also loads the store, jewel store, VIP and secret store managers, on
    /// MGameSys's runner.
    /// </summary>
    public IEnumerator BuildSTA()
    {
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.DoStartCoroutine(TEnergyItemManager.Init());
        yield return MGameSys.DoStartCoroutine(TSTAInfoManager.Init());
        yield return MGameSys.DoStartCoroutine(TStoreManager.Init());
        yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Init());
        yield return MGameSys.DoStartCoroutine(TVIPInfoManager.Init());
        yield return MGameSys.DoStartCoroutine(TSecretStoreManager.Init());
        TConnectManager.Self.Open(false, 1);
        OpenSTA();
    }

    public IEnumerator BuildWarPrize()
    {
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.DoStartCoroutine(TWarPrizeManager.Init());
        yield return MGameSys.DoStartCoroutine(TWarPrizeDetailManager.Init());
        yield return MGameSys.DoStartCoroutine(TWarPrizeEndManager.Init());
        TConnectManager.Self.Open(false, 1);
        OpenWarPrize();
    }

    IEnumerator BuildOther()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TCollectionMenuMgr.Init());
        yield return StartCoroutine(TSoldierBookManager.Init());
        yield return StartCoroutine(TResetManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenOther();
    }

    IEnumerator BuildKacha()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TKachaContentManager.Init());
        yield return StartCoroutine(TKachaManager.Init());
        
        TConnectManager.Self.Open(false, 1);

        OpenKacha();

    }

    /// <summary>
    /// The payment managers loaded depend on the Android store flavour in CSystem.AndroidCash;
    /// other flavours load none of them. Store, VIP, secret store, award and bonus data load in
    /// every case. BuildStore uses the same sequence before opening the store instead.
    /// </summary>
    IEnumerator BuildAward()
    {
        TConnectManager.Self.Open(true, 1);
        if (CSystem.AndroidCash == eStoreVersion.AndroidDebug)
        {
            yield return MGameSys.DoStartCoroutine(TNineEightXCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TDragonCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Init());
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardBuyManager.Init());
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidGoogle)
        {
            yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardBuyManager.Init());
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidHK || CSystem.AndroidCash == eStoreVersion.AndroidTW)
        {
            yield return MGameSys.DoStartCoroutine(TNineEightXCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TDragonCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardBuyManager.Init());
        }

        yield return MGameSys.DoStartCoroutine(TStoreManager.Init());
        yield return MGameSys.DoStartCoroutine(TVIPInfoManager.Init());
        yield return MGameSys.DoStartCoroutine(TSecretStoreManager.Init());
        yield return MGameSys.DoStartCoroutine(TAwardManager.Init());
        yield return MGameSys.DoStartCoroutine(TFileBonus.Init());
        TConnectManager.Self.Open(false, 1);
        OpenAward();
    }

    IEnumerator BuildStore()
    {
        TConnectManager.Self.Open(true, 1);
        if (CSystem.AndroidCash == eStoreVersion.AndroidDebug)
        {
            yield return MGameSys.DoStartCoroutine(TNineEightXCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TDragonCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Init());
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardBuyManager.Init());
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidGoogle)
        {
            yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardBuyManager.Init());
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidHK || CSystem.AndroidCash == eStoreVersion.AndroidTW)
        {
            yield return MGameSys.DoStartCoroutine(TNineEightXCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TDragonCardManager.Init());
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Init());
            yield return MGameSys.DoStartCoroutine(TMyCardBuyManager.Init());
        }

        yield return MGameSys.DoStartCoroutine(TStoreManager.Init());
        yield return MGameSys.DoStartCoroutine(TVIPInfoManager.Init());
        yield return MGameSys.DoStartCoroutine(TSecretStoreManager.Init());
        yield return MGameSys.DoStartCoroutine(TAwardManager.Init());
        yield return MGameSys.DoStartCoroutine(TFileBonus.Init());
        TConnectManager.Self.Open(false, 1);
        OpenStore();
    }

    /// <summary>
    /// Loads the novice teaching manager and then shows it through OpenNovice, which closes the
    /// connect indicator GiftBtn2Event opened.
    /// </summary>
    public IEnumerator BuildNovice()
    {
        yield return MGameSys.DoStartCoroutine(TNoviceTeachManager.Init());
        yield return MGameSys.DoStartCoroutine(OpenNovice());
    }

    /// <summary>
    /// Requests award data first when TPVPTime.mAwardSec has run out. If the award window is still
    /// open and the button shows BtnIconPic_0001, set in Init, it claims the PVP bonus instead of
    /// opening the screen; otherwise it asks for PVP data and shows the PVP screen.
    /// </summary>
    void OpenPVP()
    {//PVP排名
        if (TPVPTime.mAwardSec <= 0)
        {
            GMsgPVP.Send_PVP_Msg(3, 0, false, 0);
        }

        if ((GTool.ConverDateTime(GManData.mPVPAwardDeadline).AddHours(GManData.mPVPAwardHour) > GManData.mSeverTime.DotNETDateTime) && (mPVPBtnPic.spriteName == "BtnIconPic_0001"))
        {
            GMsgGiftBouns.Send_PVPBonus_Msg();
        }
        else
        {
            GMsgPVP.Send_PVP_Msg(2, 0, true, 0);
            TPVPManager.Self.mUI.ToPVP();
        }
    }

    /// <summary>
    /// RetrunBack with a null target slides the title bar out with no follow-up call. Dragging the
    /// menu frame stays disabled until GameMark bit 1 is set.
    /// </summary>
    void OpenSoldier()
    {
        mNowUI = TSoldierMenuManager.Self.mUI;
        TSoldierMenuManager.Self.Visible(true);
        RetrunBack(null, null);
        TMainUIManger.Self.BackBtn("ToLobby", gameObject, TUITextManager.Self.GetUIText(10002));
        if(!GManData.mPlayer.GameMark.Is(1))
        {
            TSoldierMenuManager.Self.mUI.GetComponent<UIDraggablePanel>("Frame").enabled = false;
        }
        else
        {
            TSoldierMenuManager.Self.mUI.GetComponent<UIDraggablePanel>("Frame").enabled = true;
        }
    }

    /// <summary>
    /// Stops first when a team is over its leadership limit, since CheckPowerLeader shows its own
    /// box. It also stops when soldier or tool storage is over capacity; the lobby buttons and NPCs
    /// come back in that case. Then it opens the PvE war screens or, in siege mode, the
    /// friend-select screen, which becomes mNowUI.
    /// </summary>
    void OpenWar()
    {
        if (CheckPowerLeader())
        {
            return;
        }

        if (!CheckBoxNum())
        {
            RightTopThreeBtn(true);
            TMainUIManger.sLobbyState = eLobby.None;
            if (MNpcManager.Self != null)
                MNpcManager.Self.Visible(true);
            return;
        }

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            //若是新手教學步驟則跳過挑戰難度選擇介面直接進入戰鬥介面
            if (!GManData.mPlayer.GameMark.Is(1))
            {
                MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_3;

                mNowUI = TMainWarUIManager.Self.mUI;
                TMainWarUIManager.Self.mUI.Init();
                // War kind 1 is forced for this path through the main war screen.
                TFileWar.sNowWarKind = 1;
                TMainWarUIManager.Self.Visible(true);
            }
            else
            {
                TWarKindManager.Self.mUI.ToWarKind();
            }
        }
        else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            mNowUI = TFriendSelectManager.Self.mUI;
            TFriendSelectManager.Self.mUI.gameObject.SetActive(true);

            TFriendSelectManager.Self.mUI.LobbyToFriendSelect();
        }
    }

    void OpenFriend()
    {
        TFriendMenuManager.Self.mUI.gameObject.SetActive(true);
        TFriendMenuManager.Self.mUI.ToFriendMenu();
    }

    /// <summary>
    /// Chat opens on the chat root; lobby NPCs are hidden except on the Boss and GuildBoss maps,
    /// and the server is told the player is chatting.
    /// </summary>
    void OpenChat()
    {
        MGameSys.Self.mChatRoot.SetActive(true);
        MGameSys.Self.SetInfoBox();
        TChatMgr.Self.mChatUI.gameObject.SetActive(true);
        if (MLobbyMap.sNowMapState != eMap.Boss && MLobbyMap.sNowMapState != eMap.GuildBoss)
        {
            MNpcManager.Self.Visible(false);
        }
        TChatMgr.Self.mChatUI.LookNewMsg();
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Chat);
    }

    void OpenSTA()
    {
        TSTAInfoManager.Self.mUI.gameObject.SetActive(true);
        TSTAInfoManager.Self.mUI.ToSTAInfo();
    }

    void OpenWarPrize()
    {
        TWarPrizeManager.Self.mUI.gameObject.SetActive(true);
        TWarPrizeManager.Self.mUI.ToWarPrizeInfo();
    }

    /// <summary>
    /// When OpenDownloadSettingUI asked for it, opens the collection menu on its data download page
    /// and clears the request; otherwise opens the collection menu normally.
    /// </summary>
    void OpenOther()
    {
        if(mIsOpenDownloadSettingUI)
        {
            mIsOpenDownloadSettingUI = false;
            TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);
            TCollectionMenuMgr.Self.mUI.CollectionMenuToDataDownload();
        }
        else
        {
            TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);
            TCollectionMenuMgr.Self.mUI.ToCollectionMenu();
        }
    }

    /// <summary>
    /// Repeats the storage check because this method can also run after BuildKacha; on overflow the
    /// lobby state and buttons are restored and the Kacha screen stays closed.
    /// </summary>
    void OpenKacha()
    {
        if (!TMainUIManger.Self.mUI.CheckBoxNum())
        {
            RightTopThreeBtn(true);
            TMainUIManger.sLobbyState = eLobby.None;
            if (MNpcManager.Self != null)
                MNpcManager.Self.Visible(true);
            return;
        }
        TKachaManager.Self.mUI.gameObject.SetActive(true);
        TKachaManager.Self.mUI.ToKacha();
    }

    /// <summary>
    /// Dragging the award frame stays disabled until GameMark bit 1 is set.
    /// </summary>
    void OpenAward()
    {              
        TAwardManager.Self.mUI.gameObject.SetActive(true);
        TAwardManager.Self.mUI.ToAward();
        if(!GManData.mPlayer.GameMark.Is(1))
        {
            TAwardManager.Self.mUI.GetComponent<UIDraggablePanel>("Frame").enabled = false;
        }
        else
        {
            TAwardManager.Self.mUI.GetComponent<UIDraggablePanel>("Frame").enabled = true;
        }      
    }

    /// <summary>
    /// Clears the store badge. The jewel tab takes priority over the secret store, which takes
    /// priority over the store front; only the jewel flag is consumed here.
    /// </summary>
    void OpenStore()
    {
        SetStoreNum(false);
        TStoreManager.Self.mUI.gameObject.SetActive(true);

        if (mIsDiamondEvent)
        {
            TStoreManager.Self.mUI.JewelBtnEvent();
            mIsDiamondEvent = false;
        }
        else if(MKachaUI.mKachaMode == eKachaMode.SecretStore)
        {
            TStoreManager.Self.mUI.SecretBtnEvent();
        }
        else
        {
            TStoreManager.Self.mUI.ToStore();
        }
    }

    /// <summary>
    /// Waits for the novice screen to finish showing, fills in award text when bPVPAward is set,
    /// hides all three marquee lines and closes the connect indicator.
    /// </summary>
    public IEnumerator OpenNovice()
    {
        yield return MGameSys.DoStartCoroutine(TNoviceTeachManager.Self.mUI.ShowNoviceTeach());
        if(bPVPAward)
        {
            TNoviceTeachManager.Self.mUI.SetAwardText(0, 0);
        }
        for (int i = 0; i < mWordAy.Length; i++)
        {
            mWordAy[i].gameObject.SetActive(false);
        }
        TConnectManager.Self.Open(false, 1);
    }

    /// <summary>
    /// Resets the overlay, restores the 3D camera colour when needed without waiting for it,
    /// switches to the Boss map, loads the boss manager and hides the main UI.
    /// </summary>
    public IEnumerator OpenLimitActivity()
    {
        ReSetUI();
        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            MGameSys.Self.StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
        }
        yield return MGameSys.Self.StartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Boss));
        yield return MGameSys.Self.StartCoroutine(TBossManager.Init());

        HideMainUIObj();
    }

    /// <summary>
    /// When a puzzle exists, marks its PvP state complete and refreshes the lobby characters
    /// without changing map. Otherwise it moves to the GuildBoss map, hides the main UI and brings
    /// the title bar back.
    /// </summary>
    public IEnumerator OpenGuildActivity()
    {
        ReSetUI();
        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            MGameSys.Self.StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
        }
        if (Puzzle.Self != null)
        {
            Puzzle.Self.mPvPState = Puzzle.ePvPState.Complete;
            if (MNpcManager.Self != null)
            {
                yield return StartCoroutine(MNpcManager.Self.ChangeNpc());
            }
        }
        else
        {
            yield return StartCoroutine(MLobbyMap.Self.ChangeMap(eMap.GuildBoss));
            HideMainUIObj();
            mGreenBar.gameObject.SetActive(true);
        }
    }

    public void ShowSystem()
    {
        mSystemFrame.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the top bar, bottom row, title bar and top-right buttons for event maps and clears the
    /// lobby state. The system frame stays visible but moves 97.3981 units down from its original
    /// spot.
    /// </summary>
    public void HideMainUIObj()
    {
        this.FindChild("MainUi_Up").gameObject.SetActive(false);
        mAllBtn.gameObject.SetActive(false);
        TMainUIManger.sLobbyState = eLobby.None;
        mGreenBar.gameObject.SetActive(false);
        RightTopThreeBtn(false);
        mSystemFrame.gameObject.LocalPostion(new Vector3(mSystemFrameOriPos.x, mSystemFrameOriPos.y - 97.3981F, mSystemFrameOriPos.z));
        mSystemFrame.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns to the plain lobby. If the title bar is showing, it slides out and ShowNpc runs when
    /// it finishes; otherwise the lobby state is cleared and the top-right buttons return at once.
    /// It then restores the bottom row, forgets the current screen and resizes the marquee.
    /// </summary>
    public void ToLobby()
    {
        GMsgCommon.Send_GetPlayerData_Msg(4, 3, true);
        mBackPicObj.gameObject.SetActive(false);
        if (mNowUI != null)
        {
            mNowUI.UnShow();
        }
        if (mGreenBar.gameObject.activeSelf)
        {
            RetrunBack(gameObject, "ShowNpc");
        }
        else
        {
            TMainUIManger.sLobbyState = eLobby.None;
            RightTopThreeBtn(true);
        }
        SwitchAllBtn(true);
        mNowUI = null;

        if (GManData.bRecieveMsg)
        {
            MarqueeDoubleSize();
        }

        DownBtnShowLight(false, TMainUIManger.sLobbyState);
    }
    
    /// <summary>
    /// Fills the title bar for a chosen item and slides it in over 0.2 seconds from the hidden
    /// spot. iStar stars are lit and must not exceed the ten built; zero hides the number label and
    /// leaves the count label as it was.
    /// </summary>
    public void ShowBack(int iStar, byte iEMK, int iNo)
    {
        for (int i = 0; i < mStarAy.Length; i++)
        {
            mStarAy[i].SetActive(false);
        }

        if (iStar == 0)
        {
            mSoldierNo.gameObject.SetActive(false);
        }
        else
        {
            // Counts set bits among bits 0 to 7 of iEMK; a byte with three of them set shows
            // "(+3)".
            int tMarkN = 0;
            for (int i = 0; i < 8; i++)
            {
                if (iEMK.Is(i))
                    tMarkN++;
            }
            mFWPNum.text = "(+" + tMarkN + ")";
            
            mFWPNum.gameObject.SetActive(true);

            for (int i = 0; i < iStar; i++)
            {
                mStarAy[i].SetActive(true);
            }
            mSoldierNo.text = "NO." + iNo;
            mSoldierNo.gameObject.SetActive(true);
        }

        mGreenBar.transform.localPosition = mGreenBarHidePos;
        TweenPosition.Begin(mGreenBar.gameObject, 0.2F, mGreenBarShowPos);
    }

    /// <summary>
    /// Hides the stars and count, slides the title bar out over 0.2 seconds and names the method
    /// the tween calls on iTarget when it finishes; OpenUI and ToLobby use this to chain the next
    /// step. It also hides the PVP team build's auto-war button when that screen exists.
    /// </summary>
    public void RetrunBack(GameObject iTarget, string iFunName)
    {
        for (int i = 0; i < mStarAy.Length; i++)
        {
            mStarAy[i].SetActive(false);
        }
        mFWPNum.gameObject.SetActive(false);
        TweenPosition.Begin(mGreenBar.gameObject, 0.2F, mGreenBarHidePos);
        mGreenBar.eventReceiver = iTarget;
        mGreenBar.callWhenFinished = iFunName;
        if(TPVPTeamBuildManager.Self != null && TPVPTeamBuildManager.Self.mUI != null)
        {
            TPVPTeamBuildManager.Self.mUI.mStartAutoWarBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Points the right title button at iTarget's iFunName with caption iTitle; a null target hides
    /// the button. Background kind 0 and 1 pick the two sprites, and any other value keeps the
    /// current sprite.
    /// </summary>
    public void SetRightBtn(GameObject iTarget, string iFunName, string iTitle, int iRightBgKind = 0/*iRightBgKind = 0 => 深色; iRightBgKind = 1 => 淺色*/)
    {
        mRightBtnBg.gameObject.SetActive(true);
        mRightBtn.GetComponent<UISprite>("New").gameObject.SetActive(false);
        if (iTarget != null)
            mRightBtn.gameObject.SetActive(true);
        else
            mRightBtn.gameObject.SetActive(false);
        mRightBtn.target = iTarget;
        mRightBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mRightBtn.functionName = iFunName;
        mRightTitle.text = iTitle;
        if(iRightBgKind == 0)
        {
            mRightBtnBg.spriteName = "TitleFrameBtn_0003";
        }
        else if(iRightBgKind == 1)
        {
            mRightBtnBg.spriteName = "TitleFrameBtn_0002";
        }
    }

    /// <summary>
    /// Finish callback after ToLobby: rebuilds the lobby characters when the team or weapons
    /// changed, otherwise just shows them and clears the state; either way the title bar is hidden
    /// and the top-right buttons return.
    /// </summary>
    public void ShowNpc()
    {
        if (TeamCompare() || mIsWeapChange)
        {
            mIsWeapChange = false;
            MGameSys.DoStartCoroutine(BuildNpc());
        }
        else
        {
            if (MNpcManager.Self != null)
                MNpcManager.Self.Visible(true);
            TMainUIManger.sLobbyState = eLobby.None;
        }
        mGreenBar.gameObject.SetActive(false);
        RightTopThreeBtn(true);
    }

    /// <summary>
    /// On the Lobby map the team models are swapped; on other maps the NPC set is rebuilt. The
    /// lobby state is cleared only after the rebuild completes.
    /// </summary>
    IEnumerator BuildNpc()
    {
        TConnectManager.Self.Open(true, 1);
        if (MLobbyMap.sNowMapState == eMap.Lobby)
        {
            yield return MGameSys.DoStartCoroutine(MNpcManager.Self.ChangeTeam());
        }
        else
        {
            yield return MGameSys.DoStartCoroutine(MNpcManager.Self.ChangeNpc());
        }
        MNpcManager.Self.Visible(true);
        TMainUIManger.sLobbyState = eLobby.None;
        TConnectManager.Self.Open(false, 1);
    }

    /// <summary>
    /// Returns true and refreshes the snapshot when the fighting team index changed or any slot
    /// differs from the snapshot; otherwise false. The snapshot's slot array must be at least as
    /// long as the live team's.
    /// </summary>
    bool TeamCompare()
    {
        TTeamDataType2 tTeamData = GManData.mPlayer.TeamDataAy[GManData.mPlayer.FightTeamIDX];
        if (GManData.mPlayer.FightTeamIDX != mNowTeamIdx)
        {
            mNowTeamIdx = GManData.mPlayer.FightTeamIDX;
            mNowTeam = new TTeamDataType2(tTeamData.DataAy);
            return true;
        }

        int tLen = tTeamData.DataAy.Length;
        for (int i = 0; i < tLen; i++)
        {
            if (mNowTeam.DataAy[i] != tTeamData.DataAy[i])
            {
                mNowTeam = new TTeamDataType2(tTeamData.DataAy);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs every frame from Update and once from Init. The EXP bar is EXP over the table EXP for
    /// the current level, and the energy bar is Energy over MaxEnergy; 30 of 60 energy gives 0.5
    /// and the label "30/60".
    /// </summary>
    public void PlayerDataInit()
    {
        uint tExp = TPlayerStateAddData.Self.GetData((int)(GManData.mPlayer.LV)).EXP;
        mEXPBar.sliderValue = (float)GManData.mPlayer.EXP / tExp;
        mSTABar.sliderValue = (float)GManData.mPlayer.Energy / GManData.mPlayer.MaxEnergy;

        mCoinNum.text = GManData.mPlayer.Money.ToString();
        mJewelNum.text = GManData.mPlayer.KeepData.Diamond.ToString();
        mRankNum.text = GManData.mPlayer.LV.ToString();
        mSTANum.text = GManData.mPlayer.Energy + "/" + GManData.mPlayer.MaxEnergy;

        mPlayerName.text = GManData.mPlayer.Name;

        // The regen timer shows only below full energy. Minutes always get a leading zero and
        // seconds under 10 get one, so 4 minutes 7 seconds reads "04:07".
        if (GManData.mPlayer.Energy >= GManData.mPlayer.MaxEnergy)
        {
            mTimeNum.gameObject.SetActive(false);
        }
        else
        {
            mTimeNum.gameObject.SetActive(true);

            string s = MGameSys.Self.mEngeryTime.mNowShowTime.Seconds.ToString();
            if (MGameSys.Self.mEngeryTime.mNowShowTime.Seconds < 10)
                s = "0" + MGameSys.Self.mEngeryTime.mNowShowTime.Seconds;
            mTimeNum.text = "0" + MGameSys.Self.mEngeryTime.mNowShowTime.Minutes + ":" + s;
        }
    }

    /// <summary>
    /// The fight badge shows the letter N rather than a count; the soldier and store badges below
    /// work the same way.
    /// </summary>
    public void SetFightNum(bool iValue)
    {
        mFightNumFrame.gameObject.SetActive(iValue);
        mFightNum.text = "N";
        mFightNum.gameObject.SetActive(iValue);
    }

    /// <summary>
    /// Zero hides the friend badge; any other value is shown as a number.
    /// </summary>
    public void SetFriendNum(int iValue)
    {
        if (iValue == 0)
        {
            mFriendNumFrame.gameObject.SetActive(false);
            mFriendNum.gameObject.SetActive(false);
        }
        else
        {
            mFriendNumFrame.gameObject.SetActive(true);
            mFriendNum.text = iValue.ToString();
            mFriendNum.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The Other badge sums Edicts, FShip divided by 100 and SMoney divided by 1000; on the Castle
    /// map the sum is 0. With 3 edicts, 200 FShip and 5000 SMoney the badge reads 10; sums above 99
    /// read "N", and zero or less hides the badge even when iValue is true.
    /// </summary>
    public void SetOtherNum(bool iValue)
    {
        mOtherNumFrame.gameObject.SetActive(iValue);
        mOtherNum.gameObject.SetActive(iValue);

        long tOtherNum;
        if (MLobbyMap.sNowMapState == eMap.Castle)
        {
            tOtherNum = 0;
        }
        else
        {
            tOtherNum = Convert.ToInt64(GManData.mPlayer.Edicts) + Convert.ToInt64(GManData.mPlayer.FShip / 100) + Convert.ToInt64(GManData.mPlayer.SMoney / 1000);
        }

        if (tOtherNum > 99)
        {
            mOtherNum.text = "N";
        }
        else if (tOtherNum > 0)
        {
            mOtherNum.text = tOtherNum.ToString();
        }
        else
        {
            mOtherNumFrame.gameObject.SetActive(false);
            mOtherNum.gameObject.SetActive(false);
        }
    }

    public void SetSoldierNum(bool iValue)
    {
        mSoldierNumFrame.gameObject.SetActive(iValue);
        mSoldierNum.text = "N";
        mSoldierNum.gameObject.SetActive(iValue);
    }

    public void SetStoreNum(bool iValue)
    {
        mStoreNumFrame.gameObject.SetActive(iValue);
        mStoreNum.text = "N";
        mStoreNum.gameObject.SetActive(iValue);
    }

    /// <summary>
    /// Shows or hides the top-right button cluster for the current mode. PvE shows PVP, activity
    /// and go-fight buttons and slides the gift button in when a bonus is waiting. Siege mode shows
    /// attack and retreat instead and can start the auto war. False hides every button in the
    /// cluster. In all cases the banner is hidden when web entry 1 is not open.
    /// </summary>
    public void RightTopThreeBtn(bool iValue)
    {
        if (iValue)
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
            {
                mPVPBtnEvent.gameObject.SetActive(true);
                if (HaveBonus())
                {
                    // The gift button starts 320.7726 units above its resting spot and tweens down
                    // over 0.3 seconds, with a sound effect.
                    mGiftBtnEvent.LocalPostion(new Vector3(mGiftOriginalPos.x, mGiftOriginalPos.y + 320.7726f, mGiftOriginalPos.z));
                    mGiftBtnEvent.gameObject.SetActive(iValue);
                    TweenPosition.Begin(mGiftBtnEvent.gameObject, 0.3F, mGiftOriginalPos);

                    MGameSys.DoStartCoroutine(MGameSys.Self.mMusic.PlayEffFormStream("Get_NPC.mp3"));
                }
                ShowActivityGiftBtn();
                mGoFightBtnEvent.gameObject.SetActive(true);
                // The go-fight glow marks that the castle level limit has been reached.
                if (GManData.mPlayer.LV >= CSystem.sLimitCastleLV)
                {
                    mGoWarLight.SetActive(true);
                }
                else
                {
                    mGoWarLight.SetActive(false);
                }
                mAttackBtnEvent.gameObject.SetActive(false);
                mRetreatBtnEvent.gameObject.SetActive(false);
                mBannerBtn.gameObject.SetActive(true);
                if (mNewGuideBtnEvent != null)
                {
                    if (TFileWeb.Self.IsInlineOpen(23))
                        mNewGuideBtnEvent.gameObject.SetActive(true);
                }
            }
            else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
            {
                mAttackBtnEvent.gameObject.SetActive(true);
                if (HaveBonus())
                {
                    mGiftBtnEvent.LocalPostion(new Vector3(mGiftOriginalPos.x, mGiftOriginalPos.y + 320.7726f, mGiftOriginalPos.z));
                    mGiftBtnEvent.gameObject.SetActive(iValue);
                    TweenPosition.Begin(mGiftBtnEvent.gameObject, 0.3F, mGiftOriginalPos);

                    MGameSys.DoStartCoroutine(MGameSys.Self.mMusic.PlayEffFormStream("Get_NPC.mp3"));
                }
                mGiftBtn2Event.gameObject.SetActive(false);
                mPVPBtnEvent.gameObject.SetActive(false);
                mBossBtnEvent.gameObject.SetActive(false);
                mDSPVPBtnEvent.gameObject.SetActive(false);
                mGoFightBtnEvent.gameObject.SetActive(false);
                mRetreatBtnEvent.gameObject.SetActive(true);
                mBannerBtn.gameObject.SetActive(true);
                if (mNewGuideBtnEvent != null)
                {
                    if (TFileWeb.Self.IsInlineOpen(23))
                        mNewGuideBtnEvent.gameObject.SetActive(true);
                }
                // With siege auto mode on and the PVP team build loaded, its screen is shown and
                // the auto war starts straight away.
                if (PuzzleConst.SiegePvEAuto && TPVPTeamBuildManager.Self != null)
                {
                    TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);
                    TPVPTeamBuildManager.Self.mUI.StartAutoWarEvent();
                }
            }
        }
        else if (!iValue)
        {
            mGiftBtnEvent.gameObject.SetActive(false);
            mGiftBtn2Event.gameObject.SetActive(false);
            mPVPBtnEvent.gameObject.SetActive(false);
            mBossBtnEvent.gameObject.SetActive(false);
            mDSPVPBtnEvent.gameObject.SetActive(false);
            mGoFightBtnEvent.gameObject.SetActive(false);
            mAttackBtnEvent.gameObject.SetActive(false);
            mRetreatBtnEvent.gameObject.SetActive(false);
            mBannerBtn.gameObject.SetActive(false);
            if (mNewGuideBtnEvent != null)
            {
                mNewGuideBtnEvent.gameObject.SetActive(false);
            }
        }

        if(!TFileWeb.Self.IsOpen(1))
        {
            mBannerBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Below the castle level limit, the level event box opens in siege mode instead. Otherwise the
    /// overlay is reset and the mode flips: from PvE, PVPProcess moves to the castle; from siege
    /// mode, PVEProcess returns to the lobby.
    /// </summary>
    void ChangeWar()
    {
        if (GManData.mPlayer.LV < CSystem.sLimitCastleLV)
        {
            MLvEventBox.mLvMode = eLimitLvMode.SiegePvE;
            if (MLvEventBox.Self == null)
            {
                StartCoroutine(BuildLvEvent());
            }
            else
            {
                MLvEventBox.Self.ShowLvEventUI();
            }
            return;
        }
        ReSetUI();
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            MGameSys.DoStartCoroutine(PVPProcess());
        }
        else if(MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            MGameSys.DoStartCoroutine(PVEProcess());
        }
    }

    /// <summary>
    /// Moves from the PvE lobby to the Castle map and switches to siege mode. The fight button then
    /// calls OpenRestWar directly, and the Kacha slot becomes the trophy button; PVEProcess and
    /// GuildToLobbyScene undo these bindings.
    /// </summary>
    public IEnumerator PVPProcess()
    {
        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            MGameSys.Self.StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
        }
        yield return MGameSys.Self.StartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Castle));
        TMainUIManger.sLobbyState = eLobby.None;
        MMapChanSys.Self.mMode = ePuzzleMode.SiegePvE;
        // Disabling the title bar's tween component halts any slide in progress.
        mGreenBar.enabled = false;

        ChangeDownBtnPic(1);

        RightTopThreeBtn(true);
        mWarBtnEvent.functionName = "OpenRestWar";
        mKachaBtnEvent.GetComponent<MItem>().mFuntionName = "WarPrizeBtnEvent";
        mKachaBtnEvent.GetComponent<MItem>().mLobbyState = eLobby.Trophy;
        SetOtherNum(true);
    }

    /// <summary>
    /// Moves back to the Lobby map in PvE mode, waits for the camera colour restore, restores the
    /// lobby captions and pictures and the OpenUI bindings of the fight and Kacha buttons, then
    /// calls ToLobby.
    /// </summary>
    public IEnumerator PVEProcess()
    {
        yield return MGameSys.Self.StartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Lobby));
        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            yield return MGameSys.Self.StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
        }
        TMainUIManger.sLobbyState = eLobby.None;
        MMapChanSys.Self.mMode = ePuzzleMode.PvE;
        mGreenBar.enabled = false;
        
        ChangeDownBtnPic(2);

        TMainUIManger.Self.mUI.ToLobby();
        RightTopThreeBtn(true);
        mWarBtnEvent.functionName = "OpenUI";
        mKachaBtnEvent.GetComponent<MItem>().mFuntionName = "KachaBtnEvent";
        mKachaBtnEvent.GetComponent<MItem>().mLobbyState = eLobby.Kacha;
        SetOtherNum(true);
    }

    /// <summary>
    /// Kind 1 sets the siege captions and pictures; any other kind restores the lobby ones.
    /// </summary>
    void ChangeDownBtnPic(byte iKind)
    {
        if(iKind == 1)
        {
            mFightWord.text = TUITextManager.Self.GetUIText(201045);
            mKachaWord.text = TUITextManager.Self.GetUIText(201046);
            mKachBtnPic.spriteName = "PicBtn_0007";
            mWarBtnPic.spriteName = "PicBtn_0006";
        }
        else
        {
            mFightWord.text = TUITextManager.Self.GetUIText(201039);
            mKachaWord.text = TUITextManager.Self.GetUIText(201041);
            mKachBtnPic.spriteName = "PicBtn_0004";
            mWarBtnPic.spriteName = "PicBtn_0001";
        }
    }

    /// <summary>
    /// Frees the boss manager when present, brings back the top bar and bottom row, returns the
    /// system frame to its original spot, then loads the Lobby map in PvE mode and calls ToLobby.
    /// </summary>
    public IEnumerator BossBackToLobbyProcess()
    {
        if (TBossManager.Self != null)
            yield return StartCoroutine(TBossManager.Free());
        this.FindChild("MainUi_Up").gameObject.SetActive(true);
        mAllBtn.gameObject.SetActive(true);
        mSystemFrame.gameObject.LocalPostion(mSystemFrameOriPos);
        yield return MGameSys.Self.StartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Lobby));
        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            yield return MGameSys.Self.StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
        }
        TMainUIManger.sLobbyState = eLobby.None;
        MMapChanSys.Self.mMode = ePuzzleMode.PvE;
        mGreenBar.enabled = false;
        TMainUIManger.Self.mUI.ToLobby();
    }

    /// <summary>
    /// Describes the current push war and offers a reset. When NPID is 40001 a fixed message is
    /// shown instead. Otherwise GManData.PVPResetNeedDimond decides: -1 gives a plain message, 0
    /// offers a reset with the count NPNum/PVPResetCount, and any other value offers one showing
    /// the count and price. Confirming calls ResetWar.
    /// </summary>
    void OpenRestWar()
    {
        int tWarName = TFilePushWar.Self.mData.FindData(GManData.mPlayer.NPID).MWarNameID;
        int tSWarName = TFilePushWar.Self.mData.FindData(GManData.mPlayer.NPID).SWarNameID;

        string tText = TUITextManager.Self.GetUIText(200303) + "\n" + TUITextManager.Self.GetUIText(tWarName) + "," + TUITextManager.Self.GetUIText(tSWarName) + "\n";

        if (GManData.mPlayer.NPID == 40001)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200195), string.Empty, null);
        }
        else
        {
            int tNeedDimond = GManData.PVPResetNeedDimond();
            if (tNeedDimond == -1)
            {
                MInfoBox.Self.ShowMessage(tText + TUITextManager.Self.GetUIText(200050), string.Empty, null);
            }
            else if (tNeedDimond == 0)
            {
                tText += TUITextManager.Self.GetUIText(200103);
                MInfoBox.Self.ShowBox(tText + "\n" + GManData.mPlayer.NPNum + "/" + GManData.PVPResetCount(), string.Empty, TUITextManager.Self.GetUIText(100001), ResetWar);
            }
            else
            {
                tText += string.Format(TUITextManager.Self.GetUIText(200194), GManData.mPlayer.NPNum + "/" + GManData.PVPResetCount(), tNeedDimond);
                MInfoBox.Self.ShowBox(tText, string.Empty, TUITextManager.Self.GetUIText(100001), ResetWar);
            }
        }
    }

    /// <summary>
    /// Sends store-buy kind 6 with no price; the result arrives through GMsgStore.
    /// </summary>
    void ResetWar()
    {
        GMsgStore.Send_StoreBuy_Msg(6, 0);
    }

    void ToGame()
    {
        TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_FIGHT);
    }

    public void MarqueeDoubleSize()
    {
        mChatInfoFrame.LocalPostion(new Vector3(mChatInfoFramePos.x, mChatInfoFramePos.y + 23.510283F, mChatInfoFramePos.z));
        mChatInfoFrame.LocalScale(new Vector3(mChatInfoFrameScale.x, mChatInfoFrameScale.y * 2, mChatInfoFrameScale.z));
        mMarqueeBox.size = mChatInfoFrame.transform.localScale;
        mMarqueeBox.center = mChatInfoFrame.transform.localPosition;
        mWordAy[1].gameObject.SetActive(true);
        mWordAy[2].gameObject.SetActive(true);
    }

    public void MarqueeOriginalSize()
    {
        mChatInfoFrame.LocalPostion(new Vector3(mChatInfoFramePos.x, mChatInfoFramePos.y, mChatInfoFramePos.z));
        mChatInfoFrame.LocalScale(new Vector3(mChatInfoFrameScale.x, mChatInfoFrameScale.y, mChatInfoFrameScale.z));
        mMarqueeBox.size = mChatInfoFrame.transform.localScale;
        mMarqueeBox.center = mChatInfoFrame.transform.localPosition;
        mWordAy[1].gameObject.SetActive(false);
        mWordAy[2].gameObject.SetActive(false);
    }

    /// <summary>
    /// 檢查是否有新訊息
    /// </summary>
    public void CheckNewSecretMsg()
    {
        // The chat glow simply mirrors MChatUI.HaveNewMsg each time this runs.
        if (MChatUI.HaveNewMsg())
        {
            mChatShine.SetActive(true);
        }
        else
        {
            mChatShine.SetActive(false);
        }
    }

    /// <summary>
    /// True when GManData.mIsGift is set or any bonus entry's next target is met. The last three
    /// bonus entries are never scanned, and with fewer than three entries nothing is. Entries with
    /// a negative bonus level are skipped. For kind 3 with target 20, a level-25 player qualifies.
    /// Kind 9 never qualifies.
    /// </summary>
    bool HaveBonus()
    {
        if (GManData.mIsGift == true)
        {
            return true;
        }

        bool tIsBonus = false;
        int tMaxIndex = TFileBonus.Self.mData.Count - 3;
        for (int i = 0; i < tMaxIndex; i++)
        {
            TFileBonusPrizeDataC tBonus = TFileBonus.Self.mData.Items(i);
            int tBonusLevel = MAwardUI.GetBonusLevel(tBonus);
            if (tBonusLevel < 0)
            {
                continue;
            }

            switch (tBonus.RKind)
            {
                case 1:
                    if (GManData.mPlayer.ADay < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 2:
                    if (GManData.mPlayer.CDay < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 3:
                    if (GManData.mPlayer.LV < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 4:
                    if (GManData.mPlayer.KeepData.AddDia < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                // Kinds 5 and 11 to 14 compare with <=, so the player's value must be strictly
                // greater than the target.
                case 5:
                    if (GManData.mPlayer.NFID <= tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 6:
                    if (GManData.mPlayer.KeepData.VIP < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 7:
                    if (GManData.mPlayer.NowFNum < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 8:
                    if (GManData.SCollectNum() < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 9:
                    break;
                case 10:
                    if (GManData.mPlayer.Reputation < tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 11:
                    if (GManData.mPlayer.NPID <= tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 12:
                    if (GManData.mPlayer.SPID <= tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 13:
                    if (GManData.mPlayer.HPID <= tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 14:
                    if (GManData.mPlayer.HPID <= tBonus.ItemAy[tBonusLevel].RValue)
                    {
                        break;
                    }
                    return true;
                case 15:
                    if (GManData.mPlayer.KeepData.EverMark.Is(2))
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }
        }
        return tIsBonus;
    }

    /// <summary>
    /// Shows or hides the bottom row and the system frame together.
    /// </summary>
    public void SwitchAllBtn(bool iSwitch)
    {
        mAllBtn.SetActive(iSwitch);
        mSystemFrame.SetActive(iSwitch);
    }

    /// <summary>
    /// Opens the chat screen only when the chat manager and its UI already exist; nothing is built
    /// here.
    /// </summary>
    public void ToChatUI()
    {
        if (TChatMgr.Self == null)
        {
            return;
        }

        if (TChatMgr.Self.mChatUI == null)
        {
            return;
        }
        TChatMgr.Self.mChatUI.gameObject.SetActive(true);
        TChatMgr.Self.mChatUI.ToChatUI();
    }

    /// <summary>
    /// Returns true and shows a box when any team is over leadership. Nothing is checked before
    /// GameMark bit 1 is set. Each team's GVR total is compared with LeadPower, and below the
    /// castle level limit only the regular teams count. Above it, the three PvP teams are compared
    /// the same way, and the deck is compared against 1.5 times LeadPower (150 for LeadPower 100).
    /// A PvP or deck failure sends the box's callback to PVP team building; otherwise it goes to
    /// regular team building.
    /// </summary>
    public bool CheckPowerLeader()
    {
        if(!GManData.mPlayer.GameMark.Is(1))
        {
            return false;
        }

        bool tResult = false;
        bool tPVPCheck = false;
        string tIDString = string.Empty;
        int tGPValue = 0;

        //六隊備戰隊  單一上陣武魂GP
        for (int i = 0; i < GManData.mPlayer.TeamDataAy.Length; i++)
        {
            tGPValue = 0;
            for (int j = 0; j < GManData.mPlayer.TeamDataAy[i].DataAy.Length; j++)
            {
                if (GManData.mPlayer.TeamDataAy[i].DataAy[j] == 0)
                {
                    continue;
                }
                // A slot value of 0 is empty; any other value is a 1-based index into ItemAy.
                TSaveItem tSaveItem = GManData.mPlayer.ItemAy[GManData.mPlayer.TeamDataAy[i].DataAy[j] - 1];
                TFileMonsterDataC tMonsterData = TFileMonster.Self.mMonster.FindData(tSaveItem.ID);
                tGPValue += tMonsterData.GVR;
            }
            if (tGPValue > GManData.mPlayer.LeadPower)
            {
                tIDString += TUITextManager.Self.GetUIText(200229) + (i + 1) + ",";
                tResult = true;
            }
        }

        // Below the castle level limit, PvP teams and the deck are not checked.
        if (GManData.mPlayer.LV < CSystem.sLimitCastleLV)
        {
            if (tResult)
            {
                MInfoBox.Self.ShowMessage(tIDString + TUITextManager.Self.GetUIText(200131), string.Empty, new TOnEvent(this.ToTeamBuildForPowerLeader));
            }

            return tResult;
        }

        //對戰三隊 GP
        ushort[] tPVPTeamAy;
        for (int i = 0; i < 3; i++)
        {
            if (i == 1)
            {
                tPVPTeamAy = GManData.mPlayer.PvPTeam2;
            }
            else if (i == 2)
            {
                tPVPTeamAy = GManData.mPlayer.PvPTeam3;
            }
            else
            {
                tPVPTeamAy = GManData.mPlayer.PvPTeam;
            }

            tGPValue = 0;
            for (int j = 0; j < tPVPTeamAy.Length; j++)
            {
                if (tPVPTeamAy[j] == 0)
                {
                    continue;
                }
                TSaveItem tSaveItem = GManData.mPlayer.ItemAy[tPVPTeamAy[j] - 1];
                TFileMonsterDataC tMonsterData = TFileMonster.Self.mMonster.FindData(tSaveItem.ID);
                tGPValue += tMonsterData.GVR;
            }
            if (tGPValue > GManData.mPlayer.LeadPower)
            {
                tIDString += TUITextManager.Self.GetUIText(200216) + ",";
                tResult = true;
                tPVPCheck = true;
            }
        }

        //卡組武魂 GP
        tGPValue = 0;
        for (int j = 0; j < GManData.mPlayer.DBattleTeam.Length; j++)
        {
            if (GManData.mPlayer.DBattleTeam[j] == 0)
            {
                continue;
            }

            TSaveItem tSaveItem = GManData.mPlayer.ItemAy[GManData.mPlayer.DBattleTeam[j] - 1];
            TFileMonsterDataC tMonsterData = TFileMonster.Self.mMonster.FindData(tSaveItem.ID);
            tGPValue += tMonsterData.GVR;
        }
        if (tGPValue > (GManData.mPlayer.LeadPower * 1.5f).ToInt())
        {
            tIDString += TUITextManager.Self.GetUIText(200217) + ",";
            tResult = true;
            tPVPCheck = true;
        }

        if (tResult)
        {
            if (tPVPCheck)
            {
                MInfoBox.Self.ShowMessage(tIDString + TUITextManager.Self.GetUIText(200131), string.Empty, new TOnEvent(this.ToPVPTeamBuildForPowerLeader));
            }
            else
            {
                MInfoBox.Self.ShowMessage(tIDString + TUITextManager.Self.GetUIText(200131), string.Empty, new TOnEvent(this.ToTeamBuildForPowerLeader));
            }
        }
        return tResult;
    }

    /// <summary>
    /// Callback from the leadership box: closes the current screen, enters the soldier state and
    /// opens team building, loading the soldier menu first when needed.
    /// </summary>
    public void ToTeamBuildForPowerLeader()
    {
        if (mNowUI != null)
        {
            mNowUI.UnShow();
            RetrunBack(null, string.Empty);
        }
        TMainUIManger.sLobbyState = eLobby.Soldier;

        if (TSoldierMenuManager.Self != null)
        {
            TSoldierMenuManager.Self.mObj.SetActive(true);
            TSoldierMenuManager.Self.mUI.TeamBuildBtnEvent();
        }
        else
        {
            MGameSys.DoStartCoroutine(BuildTeamBuild());
        }
    }

    IEnumerator BuildTeamBuild()
    {
        yield return MGameSys.DoStartCoroutine(TSoldierMenuManager.Init());
        TSoldierMenuManager.Self.mObj.SetActive(true);
        TSoldierMenuManager.Self.mUI.TeamBuildBtnEvent();
    }

    /// <summary>
    /// Same as ToTeamBuildForPowerLeader, but opens PVP team building.
    /// </summary>
    public void ToPVPTeamBuildForPowerLeader()
    {
        if (mNowUI != null)
        {
            mNowUI.UnShow();
            RetrunBack(null, string.Empty);
        }
        TMainUIManger.sLobbyState = eLobby.Soldier;

        if (TSoldierMenuManager.Self != null)
        {
            TSoldierMenuManager.Self.mObj.SetActive(true);
            TSoldierMenuManager.Self.mUI.PVPTeamBuildBtnEvent();
        }
        else
        {
            MGameSys.DoStartCoroutine(BuildPVPTeamBuild());
        }
    }

    IEnumerator BuildPVPTeamBuild()
    {
        yield return MGameSys.DoStartCoroutine(TSoldierMenuManager.Init());
        TSoldierMenuManager.Self.mObj.SetActive(true);
        TSoldierMenuManager.Self.mUI.PVPTeamBuildBtnEvent();
    }

    /// <summary>
    /// False when soldier storage or, failing that, tool storage holds more than its maximum; the
    /// matching box is shown first. Only one box is shown even if both overflow.
    /// </summary>
    public bool CheckBoxNum()
    {
        if (GManData.mNowItemNum > GManData.mMaxItemNum)
        {
            ShowSoldierBox();
            return false;
        }
        else if (GManData.mNowEItemNum > GManData.mMaxEItemNum)
        {
            ShowToolBox();
            return false;
        }
        return true;
    }

    public void ShowSoldierBox()
    {
        ShowSoldierBox(null);
    }

    /// <summary>
    /// Offers to buy more soldier slots unless the purchase limit is reached, when only the way to
    /// the soldier list is offered. iEvent is chained after each button's action; a null iEvent
    /// leaves the action unchanged under delegate combination.
    /// </summary>
    public void ShowSoldierBox(TOnEvent iEvent)
    {
        if (GManData.mPlayer.KeepData.BuyBoxNum >= CSystem.sItemBuyLimit)
        {
            MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, string.Format(TUITextManager.Self.GetUIText(200136), GManData.SLatticeNeedDimand()).ToNewline(30), new TOnEvent(this.ToSoldierList) + iEvent, new TOnEvent(this.ToSoldierList) + iEvent, true, true, true, string.Empty, null));
        }
        else
        {
            MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, string.Format(TUITextManager.Self.GetUIText(200135), GManData.SLatticeNeedDimand()).ToNewline(30), new TOnEvent(this.BuyBox) + iEvent, new TOnEvent(this.ToSoldierList) + iEvent, true, true, true, string.Empty, null));
        }
    }

    public void ShowToolBox()
    {
        ShowToolBox(null);
    }

    /// <summary>
    /// Tool storage counterpart of ShowSoldierBox, with its own purchase limit, prices and texts.
    /// </summary>
    public void ShowToolBox(TOnEvent iEvent)
    {
        if (GManData.mPlayer.KeepData.BuyEBoxNum >= CSystem.sEItemBuyLimit)
        {
            MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, string.Format(TUITextManager.Self.GetUIText(200137), GManData.ELatticeNeedDimand()).ToNewline(30), new TOnEvent(this.ToToolList) + iEvent, new TOnEvent(this.ToToolList) + iEvent, true, true, true, string.Empty, null));
        }
        else
        {
            MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, string.Format(TUITextManager.Self.GetUIText(200134), GManData.ELatticeNeedDimand()).ToNewline(30), new TOnEvent(this.BuyEBox) + iEvent, new TOnEvent(this.ToToolList) + iEvent, true, true, true, string.Empty, null));
        }
    }

    /// <summary>
    /// Sends store-buy kind 3 with the current slot price in diamonds.
    /// </summary>
    void BuyBox()
    {
        GMsgStore.Send_StoreBuy_Msg(3, Convert.ToDouble(GManData.SLatticeNeedDimand()));
    }

    /// <summary>
    /// Sends store-buy kind 4 with the current tool slot price in diamonds.
    /// </summary>
    void BuyEBox()
    {
        GMsgStore.Send_StoreBuy_Msg(4, Convert.ToDouble(GManData.ELatticeNeedDimand()));
    }

    /// <summary>
    /// From the overflow box: not on the Kacha map. Closes the current screen, hides NPCs and the
    /// top-right buttons, enters the soldier state, opens the power-mix page and shrinks the
    /// marquee.
    /// </summary>
    void ToSoldierList()
    {
        if (MLobbyMap.sNowMapState == eMap.Kacha)
        {
            return;
        }

        if (mNowUI != null)
        {
            mNowUI.UnShow();
            RetrunBack(null, string.Empty);
        }
        if (MNpcManager.Self != null)
            MNpcManager.Self.Visible(false);
        RightTopThreeBtn(false);
        TMainUIManger.sLobbyState = eLobby.Soldier;

        if (TSoldierMenuManager.Self != null)
        {
            TSoldierMenuManager.Self.mObj.SetActive(true);
            TSoldierMenuManager.Self.mUI.PowerMixBtnEvent();
        }
        else
        {
            MGameSys.DoStartCoroutine(BuildSoldierList());
        }
        MarqueeOriginalSize();
    }

    IEnumerator BuildSoldierList()
    {
        yield return MGameSys.DoStartCoroutine(TSoldierMenuManager.Init());
        TSoldierMenuManager.Self.mObj.SetActive(true);
        TSoldierMenuManager.Self.mUI.PowerMixBtnEvent();
    }

    /// <summary>
    /// Like ToSoldierList but opens the tool page, and leaves the marquee size as it is.
    /// </summary>
    void ToToolList()
    {
        if (MLobbyMap.sNowMapState == eMap.Kacha)
        {
            return;
        }

        if (mNowUI != null)
        {
            mNowUI.UnShow();
            RetrunBack(null, string.Empty);
        }
        if (MNpcManager.Self != null)
            MNpcManager.Self.Visible(false);
        RightTopThreeBtn(false);
        TMainUIManger.sLobbyState = eLobby.Soldier;

        if (TSoldierMenuManager.Self != null)
        {
            TSoldierMenuManager.Self.mObj.SetActive(true);
            TSoldierMenuManager.Self.mUI.ToolBtnEvent();
        }
        else
        {
            MGameSys.DoStartCoroutine(BuildToolList());
        }
    }

    IEnumerator BuildToolList()
    {
        yield return MGameSys.DoStartCoroutine(TSoldierMenuManager.Init());
        TSoldierMenuManager.Self.mObj.SetActive(true);
        TSoldierMenuManager.Self.mUI.ToolBtnEvent();
    }

    /// <summary>
    /// Writes the PVP cooldown as "00:mm:ss", padding each part below 10: 5 minutes 7 seconds gives
    /// "00:05:07", 12 and 30 give "00:12:30". At exactly 00:00 the shine comes on.
    /// </summary>
    public void SetPVPCDTime(byte iMinute, byte iSecond)
    {
        string tMinuteStr = "00:";
        if (iMinute > 9)
        {
            tMinuteStr += iMinute;
        }
        else
        {
            tMinuteStr += "0" + iMinute;
        }

        tMinuteStr += ":";

        if (iSecond > 9)
        {
            tMinuteStr += iSecond;
        }
        else
        {
            tMinuteStr += "0" + iSecond;
        }
        mPVPCDTimeWord.text = tMinuteStr;
        if (iMinute == 0 && iSecond == 0)
        {
            mPVPBtnShine.SetActive(true);
        }
        else
        {
            mPVPBtnShine.SetActive(false);
        }
    }

    /// <summary>
    /// Same format for the second gift button, but the glow follows TActivityGiftTime.bTimeZero
    /// rather than a zero reading. Returns early while the labels are not yet wired.
    /// </summary>
    public void SetActivityGiftTime(byte iMinute, byte iSecond)
    {
        if (mGiftBtn2Time == null || mGiftBtn2Light == null)
        {
            return;
        }

        string tMinuteStr = "00:";
        if (iMinute > 9)
        {
            tMinuteStr += iMinute;
        }
        else
        {
            tMinuteStr += "0" + iMinute;
        }

        tMinuteStr += ":";

        if (iSecond > 9)
        {
            tMinuteStr += iSecond;
        }
        else
        {
            tMinuteStr += "0" + iSecond;
        }
        mGiftBtn2Time.text = tMinuteStr;
        if (TActivityGiftTime.bTimeZero)
        {
            mGiftBtn2Light.SetActive(true);
        }
        else
        {
            mGiftBtn2Light.SetActive(false);
        }
    }

    /// <summary>
    /// Picks which of the gift, boss and cross-server buttons shows for the current award mode,
    /// only in the plain lobby state. Each mode also sets its own bit, 0 to 6, in
    /// TActivityGiftTime.mStateMark the first time it is seen. Any mode not listed hides all three
    /// buttons.
    /// </summary>
    public void ShowActivityGiftBtn()
    {
        if (mGiftBtn2Event == null || mBossBtnEvent == null || mDSPVPBtnEvent == null || mGiftBtn2Time == null || mGiftBtn2Light == null)
        {
            return;
        }

        if (TMainUIManger.sLobbyState != eLobby.None)
        {
            return;
        }

        if (TActivityGiftTime.GetAwardMode() == eAwardMode.None)
        {
            mGiftBtn2Event.gameObject.SetActive(true);
            mGiftBtn2Time.gameObject.SetActive(true);
            mBossBtnEvent.gameObject.SetActive(false);
            mDSPVPBtnEvent.gameObject.SetActive(false);
            if (!TActivityGiftTime.mStateMark.Is(0))
            {
                GMark.Is(ref TActivityGiftTime.mStateMark, 0, true);
            }
        }
        else if (TActivityGiftTime.GetAwardMode() == eAwardMode.Evaluate)
        {
            mGiftBtn2Event.gameObject.SetActive(true);
            mGiftBtn2Time.gameObject.SetActive(false);
            mGiftBtn2Light.SetActive(true);
            mBossBtnEvent.gameObject.SetActive(false);
            mDSPVPBtnEvent.gameObject.SetActive(false);
            if (!TActivityGiftTime.mStateMark.Is(1))
            {
                GMark.Is(ref TActivityGiftTime.mStateMark, 1, true);
            }
        }
        else if (TActivityGiftTime.GetAwardMode() == eAwardMode.LimitActivity)
        {
            mGiftBtn2Event.gameObject.SetActive(true);
            mGiftBtn2Time.gameObject.SetActive(true);
            mBossBtnEvent.gameObject.SetActive(false);
            mDSPVPBtnEvent.gameObject.SetActive(false);
            if (TActivityGiftTime.mActivityEvent == eLimitActivityEvent.NoviceWelfare)
            {
                if (!TActivityGiftTime.mStateMark.Is(2))
                {
                    GMark.Is(ref TActivityGiftTime.mStateMark, 2, true);
                }
            }
            else
            {
                if (!TActivityGiftTime.mStateMark.Is(3))
                {
                    GMark.Is(ref TActivityGiftTime.mStateMark, 3, true);
                }
            }
        }
        else if (TActivityGiftTime.GetAwardMode() == eAwardMode.Boss)
        {
            mGiftBtn2Event.gameObject.SetActive(false);
            mBossBtnEvent.gameObject.SetActive(true);
            mDSPVPBtnEvent.gameObject.SetActive(false);
            if (TActivityGiftTime.mActivityEvent == eLimitActivityEvent.NoviceWelfare)
            {
                if (!TActivityGiftTime.mStateMark.Is(4))
                {
                    GMark.Is(ref TActivityGiftTime.mStateMark, 4, true);
                }
            }
            else
            {
                if (!TActivityGiftTime.mStateMark.Is(5))
                {
                    GMark.Is(ref TActivityGiftTime.mStateMark, 5, true);
                }
            }
        }
        else if (TActivityGiftTime.GetAwardMode() == eAwardMode.DSPVP)
        {
            mGiftBtn2Event.gameObject.SetActive(false);
            mBossBtnEvent.gameObject.SetActive(false);
            if (GMsgPVP.mDSPVPIsOpen)
            {
                mDSPVPBtnEvent.gameObject.SetActive(true);
            }
            else
            {
                mDSPVPBtnEvent.gameObject.SetActive(false);
            }
            if (!TActivityGiftTime.mStateMark.Is(6))
            {
                GMark.Is(ref TActivityGiftTime.mStateMark, 6, true);
            }
        }
        else
        {
            mGiftBtn2Event.gameObject.SetActive(false);
            mBossBtnEvent.gameObject.SetActive(false);
            mDSPVPBtnEvent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The slider value passed in is ignored: energy above 15 hides the particle, and 15 or less
    /// shows it.
    /// </summary>
    void SetSTAParticle(float aValue)
    {
        if (GManData.mPlayer.Energy > 15)
        {
            mSTAParticle.SetActive(false);
        }
        else
        {
            mSTAParticle.SetActive(true);
        }
    }

    /// <summary>
    /// Shares the mIsSTABtn gate; builds the player ID screen on first use.
    /// </summary>
    void OnPlayerIDInfoEvent()
    {
        if (!mIsSTABtn)
        {
            return;
        }

        if (TPlayerIDInfoManager.Self == null)
        {
            MGameSys.DoStartCoroutine(BuildPlayerIDInfo());
        }
        else
        {
            TPlayerIDInfoManager.Self.mUI.Show();
        }
    }

    IEnumerator BuildPlayerIDInfo()
    {
        yield return MGameSys.DoStartCoroutine(TPlayerIDInfoManager.Init());
        TPlayerIDInfoManager.Self.mUI.Show();
    }

    /// <summary>
    /// Counts friends i from 0 to 49 whose greet bit 50 + i is set and whose regard bit i is not.
    /// With greet bits 50 and 52 set and regard bit 0 set, only i = 2 counts, so the heart shows 1.
    /// Zero hides the heart and count.
    /// </summary>
    public void SetFriendGreetNum()
    {
        if (GManData.mPlayer.GreetFlag == null)
        {
            return;
        }

        if (GManData.mPlayer.RegardFlag == null)
        {
            return;
        }

        if (mFriendHeart == null || mRecieveFriendGreetCount == null)
        {
            return;
        }

        mFriendHeartNum = 0;
        for (int i = 0; i < 50; i++)
        {
            if (GManData.mPlayer.GreetFlag.Is(50 + i) && !GManData.mPlayer.RegardFlag.Is(i))
            {
                mFriendHeartNum++;
            }
        }
        mRecieveFriendGreetCount.text = mFriendHeartNum.ToString();
        if (mFriendHeartNum == 0)
        {
            mFriendHeart.gameObject.SetActive(false);
            mRecieveFriendGreetCount.gameObject.SetActive(false);
        }
        else
        {
            mFriendHeart.gameObject.SetActive(true);
            mRecieveFriendGreetCount.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the embedded web view and hides the blocker and close button shown with it.
    /// </summary>
    void CloseBannerInlineWebView()
    {
        WebViewMgr.instance.CloseWebView();
        mInlineWebBlock.gameObject.SetActive(false);
        mCloseInlineWebBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the jewel flag before opening the store, so OpenStore lands on the jewel tab.
    /// </summary>
    void DiamondBtnEvent()
    {
        mIsDiamondEvent = true;
        StoreBtnEvent();
    }

    /// <summary>
    /// Opens the Other screen through the Other button's MItem, so OpenUI's usual checks apply; if
    /// OpenUI refuses, the flag stays set until OpenOther or Init clears it. The settings are saved
    /// with NeedOpen set.
    /// </summary>
    public void OpenDownloadSettingUI()
    {
        mDownloadSettingUI.NeedOpen = true;
        mIsOpenDownloadSettingUI = true;
        OpenUI(mOtherBtnEvent.gameObject);
        XmlSaveLoad<DownloadSettingUI>.SaveXML(EXMLKind.InDataPath, mDownloadSettingUIXmlPath, mDownloadSettingUI, 0);
    }

    /// <summary>
    /// Builds and at once frees the clear reward manager, then shows NPCs again and clears the
    /// quick-raid flag.
    /// </summary>
    public IEnumerator OpenClearRewardUI()
    {
        yield return MGameSys.DoStartCoroutine(TClearRewardManager.Init());
        yield return MGameSys.DoStartCoroutine(TClearRewardManager.Free());
        MNpcManager.Self.Visible(true);
        GMsgWar.mQuickRaid = false;
    }

    /// <summary>
    /// Jumps from the find-source screen to the special war list for the material's first war ID.
    /// The YY war found supplies MWN, used 1-based to pick from the first war group.
    /// </summary>
    public void PowerMixProToYYWar()
    {
        TMainUIManger.sLobbyState = eLobby.War;
        TMainWarUIManager.Self.mUI.mNowState = eWarState.YY;
        TFileYYWarDataC tData = TFileYYWar.Self.FindWar(TFindSourceManager.Self.mUI.GetMaterialData().WarID[0]);
        TSecondWarManager.Self.Show(TFileYYWar.Self.mWarIDAy[0].War[tData.MWN - 1].SecondWarAy, TUITextManager.Self.GetUIText(tData.MNAID), 3);
        DownBtnShowLight(true, eLobby.War);
    }

    /// <summary>
    /// Scans every war group for the one whose first sub-war has the same WID as the material's
    /// war; the last match wins, and group 0 is used when none matches. WID is then used 1-based to
    /// pick the war list inside that group.
    /// </summary>
    public void PowerMixProToSpecilWar()
    {
        TMainUIManger.sLobbyState = eLobby.War;
        TMainWarUIManager.Self.mUI.mNowState = eWarState.Specil;
        TFileWarDataC tWarData = TFileWar.Self.FindWar(TFindSourceManager.Self.mUI.GetMaterialData().WarID[0]);
        int tIndexWarAy = 0;
        for (int i = 0; i < TFileWar.Self.mWarIDAy.Length; i++)
        {
            TFileWarDataC tData = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[i].War[0].SecondWarAy[0]);
            if (tData.WID == tWarData.WID)
            {
                tIndexWarAy = i;
            }
        }
        TSecondWarManager.Self.Show(TFileWar.Self.mWarIDAy[tIndexWarAy].War[tWarData.WID - 1].SecondWarAy, TUITextManager.Self.GetUIText(tWarData.MWNID), 4);
        DownBtnShowLight(true, eLobby.War);
    }

    /// <summary>
    /// Loads rank awards and the cross-server PVP manager on MGameSys's runner, then opens the
    /// screen.
    /// </summary>
    public IEnumerator BuildCrossServerPVP()
    {
        TConnectManager.Self.Open(true, 1);

        yield return MGameSys.DoStartCoroutine(TPVPRankAwardManager.Init());
        yield return MGameSys.DoStartCoroutine(TCrossServerPVPManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenCrossServerPVPUI();
    }

    /// <summary>
    /// Requests cross-server PVP data and shows the screen.
    /// </summary>
    public void OpenCrossServerPVPUI()
    {
        GMsgPVP.Send_CrossServerPVP_Msg(2, 0, true, 0);
        TCrossServerPVPManager.Self.mUI.ToCrossServerPVP();
    }

    public void ShowImportantMsg(string iString)
    {
        if (MLobbyMap.sNowMapState != eMap.Lobby)
        {
            return;
        }
        if (mMarqueeText == null || mMarqueeTweenPos == null || mMarqueeColor == null)
        {
            return;
        }

        if (mWordAy[0] != null)
        {
            mWordAy[0].gameObject.SetActive(false);
        }

        int tLen = Extension.GetBig5Len(iString);
        mMarqueeText.gameObject.LocalPostion(mMarqueeTextRightPos);
        mMarqueeText.text = iString;
        mMarqueeText.gameObject.SetActive(true);
        TweenPosition.Begin(mMarqueeText.gameObject, 7F + 0.11F * tLen, new Vector3(-323.1282F - 10f * tLen, mMarqueeTextRightPos.y, mMarqueeTextRightPos.z));
        mMarqueeColor.enabled = true;
        mMarqueeTweenPos.callWhenFinished = "FinishImportantMsg";
        mMarqueeTweenPos.eventReceiver = gameObject;
    }

    public void FinishImportantMsg()
    {
        if (mMarqueeText == null || mMarqueeTweenPos == null || mMarqueeColor == null)
        {
            return;
        }
        mMarqueeColor.enabled = false;
        mMarqueeText.gameObject.SetActive(false);
        mMarqueeText.gameObject.LocalPostion(mMarqueeTextRightPos);

        if (mWordAy[0] != null)
        {
            mWordAy[0].gameObject.SetActive(true);
            if (!GManData.bRecieveMsg)
            {
                RunMarquee();
            }
        }
    }

    /// <summary>
    /// Makes sure the guild upgrade data exists, loading it first when needed, then starts the
    /// guild flow.
    /// </summary>
    public void GuildEvent()
    {
        if (TGuildUpgradeManager.Self == null)
        {
            StartCoroutine(BuildGuildUpgrade());
        }
        else
        {
            StartGuildEvent();
        }
    }

    IEnumerator BuildGuildUpgradeData()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TGuildUpgradeManager.Init());

        TConnectManager.Self.Open(false, 1);
    }

    IEnumerator BuildGuildUpgrade()
    {
        yield return StartCoroutine(BuildGuildUpgradeData());

        StartGuildEvent();
    }

    /// <summary>
    /// A GangID of 0 opens the guild screen; any other value goes to the guild scene.
    /// </summary>
    void StartGuildEvent()
    {
        if (GManData.mPlayer.Gang.GangID == 0)
        {
            if (TGuildManager.Self == null)
            {
                StartCoroutine(BuildGuildUI());
            }
            else
            {
                OpenGuildUI();
            }
        }
        else
        {
            ToGuildScene();
        }
    }

    /// <summary>
    /// Sends the member-data and search guild messages; nothing here changes scene. sIsFlowerShow
    /// is cleared so a rebuilt overlay starts with the flower hidden.
    /// </summary>
    public void ToGuildScene()
    {       
        HideFlower();
        sIsFlowerShow = false;
        MGuildMemberUI.mMemberMode = eMemberMode.Main;
        GMsgGuild.Send_Guild_Msg((byte)GProto1.DefineCenter.MessageKind.Guild20_InMemberData);
        GMsgGuild.Send_Guild_Msg((byte)GProto1.DefineCenter.MessageKind.Guild14_Search);
    }

    /// <summary>
    /// Moves to the Guild map, then hides the top bar and bottom row and clears the lobby state;
    /// the system frame goes back to its original spot first.
    /// </summary>
    public IEnumerator GuildSceneProcess()
    {
        DownBtnShowLight(false, TMainUIManger.sLobbyState);
        ReSetUI();
        mSystemFrame.gameObject.LocalPostion(mSystemFrameOriPos);
        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
        }
        yield return StartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Guild));

        this.FindChild("MainUi_Up").gameObject.SetActive(false);
        this.FindChild("MainUi_Down").gameObject.SetActive(false);
        TMainUIManger.sLobbyState = eLobby.None;
    }

    /// <summary>
    /// Returns from the guild to the PvE lobby and undoes the siege bindings the same way
    /// PVEProcess does. The top bar and bottom row come back before the map loads, and the guild
    /// main UI is hidden afterwards.
    /// </summary>
    public IEnumerator GuildToLobbyScene()
    {
        ReSetUI();
        if (TCameraColorMgr.Self.GetCameraColorUI())
        {
            StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
        }

        this.FindChild("MainUi_Up").gameObject.SetActive(true);
        this.FindChild("MainUi_Down").gameObject.SetActive(true);
        MMapChanSys.Self.mMode = ePuzzleMode.PvE;
        yield return StartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Lobby));
        SwitchAllBtn(true);
        RightTopThreeBtn(true);
        TGuildMainManager.Self.mUI.gameObject.SetActive(false);
        mGreenBar.enabled = false;
        TMainUIManger.sLobbyState = eLobby.None;
        mNowUI = null;

        ChangeDownBtnPic(2);

        mWarBtnEvent.functionName = "OpenUI";
        mKachaBtnEvent.GetComponent<MItem>().mFuntionName = "KachaBtnEvent";
        mKachaBtnEvent.GetComponent<MItem>().mLobbyState = eLobby.Kacha;
        SetOtherNum(true);
    }

    /// <summary>
    /// Loads the guild manager behind the connect indicator, then opens it.
    /// </summary>
    IEnumerator BuildGuildUI()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TGuildManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenGuildUI();
    }

    void OpenGuildUI()
    {
        TGuildManager.Self.mUI.ToGuild();
    }

    public void ToGuildInfoUI()
    {
        if (TGuildInfoManager.Self == null)
        {
            StartCoroutine(BuildGuildInfoUI());
        }
        else
        {
            OpenGuildInfoUI();
        }
    }

    IEnumerator BuildGuildInfoUI()
    {
        TConnectManager.Self.Open(true, 1);

        yield return StartCoroutine(TGuildInfoManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenGuildInfoUI();
    }

    public void OpenGuildInfoUI()
    {
        TGuildInfoManager.Self.mUI.ToGuildInfo();
    }

    void GlobalBossEvent()
    {
        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201060), string.Empty, null);
    }

    /// <summary>
    /// Shown, the black frame moves to z -350; hidden, it returns to z 0.
    /// </summary>
    public void SetBlackFrame(bool iShow)
    {
        mBlackFrame.SetActive(iShow);
        if(iShow)
        {
            mBlackFrame.LocalPostion(new Vector3(-454.7236F, 670.0883F, -350.0F));
        }
        else
        {
            mBlackFrame.LocalPostion(new Vector3(-454.7236F, 670.0883F, 0.0F));
        }
    }

    public void ToSortFilterUI()
    {
        if (TSoldierFilterManager.Self != null)
        {
            OpenFilterUI();
        }
        else
        {
            MGameSys.DoStartCoroutine(BuildFilterUI());
        }
    }

    IEnumerator BuildFilterUI()
    {
        TConnectManager.Self.Open(true, 1);

        yield return MGameSys.DoStartCoroutine(TSoldierFilterManager.Init());

        TConnectManager.Self.Open(false, 1);

        OpenFilterUI();
    }

    void OpenFilterUI()
    {
        TSoldierFilterManager.Self.mUI.ToSortFilter();
    }

    /// <summary>
    /// Hides the city screen and resets and hides the Lubu war map when those managers exist.
    /// </summary>
    void CloseCityUI()
    {
        if (TCityManager.Self != null)
        {
            TCityManager.Self.mUI.gameObject.SetActive(false);
        }
        if (TLubuWarManager.Self != null)
        {
            TLubuWarManager.Self.mUI.ResetLubuMapSize();
            TLubuWarManager.Self.mUI.gameObject.SetActive(false);
        }
    }

    Vector3 mUpObjOriPos;
    /// <summary>
    /// Moves the top bar 400 units up to hide it, or back to the position captured at the end of
    /// Awake; the bar is found through TMainUIManger's overlay.
    /// </summary>
    public void MoveUpObj(bool iShow)
    {
        GameObject tUpObj = TMainUIManger.Self.mUI.FindChild("MainUi_Up").gameObject;
        if (iShow)
        {
            tUpObj.LocalPostion(new Vector3(mUpObjOriPos.x, mUpObjOriPos.y, mUpObjOriPos.z));
        }
        else
        {
            tUpObj.LocalPostion(new Vector3(mUpObjOriPos.x, mUpObjOriPos.y + 400.0f, mUpObjOriPos.z));
        }
    }

    /// <summary>
    /// Loading flower on the guild button, created in Awake.
    /// </summary>
    GameObject mLoadingFlower;

    public void ShowFlower()
    {
        mLoadingFlower.SetActive(true);
    }

    public void HideFlower()
    {
        mLoadingFlower.SetActive(false);
    }

    /// <summary>
    /// Static, so a newly created overlay starts with the flower as the last one left it; Awake
    /// reads it and ToGuildScene clears it.
    /// </summary>
    public static bool sIsFlowerShow;

    /// <summary>
    /// Opens the guide page from web entry 23 in the embedded view. A URL of "0" points instead to
    /// userteach.html in the downloaded asset folder, as a file URL. The blocker and close button
    /// are shown with it.
    /// </summary>
    public void NewGuideBtnEvent()
    {
        string tUrl = string.Empty;
        string cUrl = TFileWeb.Self.GetWebUrl(23);
        if (cUrl == "0")
        {
            tUrl = CSystem.cSavePath + "/" + GAssetDLoad.sSavePath + "/";
            cUrl = "file://" + tUrl + "userteach.html";
        }

        WebViewMgr.instance.OpenWebView(cUrl, 0f, 0.0f, 1.0f, 0.84F);

        mCloseInlineWebBtn.gameObject.SetActive(true);
        mInlineWebBlock.gameObject.SetActive(true);
    }
}
