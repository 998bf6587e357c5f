/*
 * Runs the post-battle reward screen for two modes: a stage clear (bonus data, kind 0) and a
 * siege/PvP clear (siege bonus data, kind 1). Init builds the child objects once: a full-screen
 * click catcher, ten reward slots, six material slots in SiegePvE mode, five stat panels and two
 * avatars. SetContent then fills the titles, and ShowClearReward or ShowPVPClearReward runs as a
 * coroutine. The coroutine counts coins and experience up through the mLookMoney and mLookExp
 * setters, shows item pictures and waits for taps. It applies the rewards to GManData only at the
 * end. Taps reach NextEvent, which talks to the coroutines through the shared mCanNext and
 * mIsContinue flags.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Collections;

/// <summary>
/// Screen component built on MBaseUI. The path-based GetComponent, FindChild, AddChild and
/// LocalPostion helpers used below come from that base or from extensions. Init must run before any
/// other member, because every setter and coroutine writes to the objects Init creates.
/// </summary>
public class MClearRewardUI : MBaseUI { //View
    /// <summary>
    /// Handshake with the add-friend panel. ShowClearReward clears this flag and then spins each
    /// frame until other code sets it true.
    /// </summary>
    public bool mIsAddFriend;//是否加好友
    /// <summary>
    /// Set by NextEvent or by the two-second timeout in ShowClearReward. Each wait loop in the
    /// coroutines reads this flag and then clears it again.
    /// </summary>
    private bool mIsContinue;// 继续
    private UISlider mEXPBar;//经验进度
    private UIButtonMessage mWhiteBgEvent;// 点击屏幕
    private UIButtonMessage mWhiteBgEvent2;// 点击屏幕
    private TextMesh mMainWarName;// 主关卡题目
    private TextMesh mSecondWarName;// 次关卡题目
    private TextMesh mCoinsNum;//铜币数量
    private TextMesh mEXPNum;// 经验数量
    private TextMesh mNeedNum;//所需经验数量
    private TextMesh mCoinWord;//铜币数量
    private TextMesh mExpWord;// 经验数量
    private TextMesh mNeedWord;//所需经验数量
    //士兵列表
    private GameObject[] mMonsterObjAy;
    //升级动画
    private GameObject mLvAnim;
    // 人物列表
    private GameObject mSoldierObj;

    //辅材列表
    private GameObject[] mMtiralObjAy;
    private TextMesh[] mMtiralCountAy;
    private GameObject mMtiralObj;

    //字样列表
    private GameObject mWordObj_Stamina;
    private GameObject mWordObj_BoxNum;
    private GameObject mWordObj_EBoxNum;
    private GameObject mWordObj_Leadership;
    private GameObject mWordObj_FriendNum;
    //武将Avatar
    private SangoAvatar mSoldierAvatarL;
    private SangoAvatar mSoldierAvatarR;
    /// <summary>
    /// Adds up Time.deltaTime inside ShowClearReward's wait loops and forces a continue once it
    /// passes 2 seconds. Only Init and that timeout reset it, so time left over from one wait
    /// carries into the next.
    /// </summary>
    private float mTimeCount = 0;//点击屏幕时间控制器
    /// <summary>
    /// Public gate for the newbie guide. After a level-up, ShowClearReward waits in 1-second steps
    /// while this is true, so other code must set it false to resume. The coroutine sets it back to
    /// true afterwards.
    /// </summary>
    public bool bShowNewbieUI = true;

    // 获得铜币数量
    private int _mLookMoney = 0;
    /// <summary>
    /// The setter writes straight to mCoinsNum as black rich text, so it needs Init to have run.
    /// </summary>
    public int mLookMoney {
        set {
            _mLookMoney = value;
            mCoinsNum.text = (_mLookMoney.ToString()).ToHtmlColor("#000000");
        }
        get {
            return _mLookMoney;
        }
    }

    // 获得经验数量
    private ulong _mLookExp = 0;
    /// <summary>
    /// The number label always shows the bonus EXP, not the value being set. The bar is value /
    /// mNeedExp, and the "need" label is mNeedExp minus value, both cast to int. Example: need 500
    /// and value 120 give a bar of 0.24 and a label of 380.
    /// </summary>
    public ulong mLookExp {
        set {
            _mLookExp = value;
            mEXPNum.text = (GMsgWar.mBonusData.EXP.ToString()).ToHtmlColor("#000000");
            mEXPBar.sliderValue = (float)_mLookExp / (float)mNeedExp;
            mNeedNum.text = ((int)mNeedExp - (int)_mLookExp).ToString().ToHtmlColor("#66FFFF");
        }
        get {
            return _mLookExp;
        }
    }

    /// <summary>
    /// EXP needed for the current level, taken from TPlayerStateAddData by the mLV setter. It
    /// starts at 1, so a division made before mLV is set divides by 1.
    /// </summary>
    private ulong mNeedExp = 1;//需求经验值
    private int _mLV = 0;//当前等级
    /// <summary>
    /// Setting the level also refreshes mNeedExp, so mLV must be set before mLookExp for the bar
    /// and the "need" label to match. The level-up loop relies on this when it does mLV += 1.
    /// </summary>
    public int mLV {
        set {
            _mLV = value;
            mNeedExp = TPlayerStateAddData.Self.GetData(mLV).EXP;
        }
        get {
            return _mLV;
        }
    }
    /// <summary>
    /// mExp and mBarExp add up the EXP used by each level-up in ShowClearReward. SetContent resets
    /// mExp, and each exp-animation phase resets mBarExp.
    /// </summary>
    private ulong mExp = 0;
    private int mBarExp = 0;
    /// <summary>
    /// Snapshot of the player's stats taken before the first level-up. SetWords adds each level's
    /// gains to it, so a multi-level jump shows a chain of before → after values.
    /// </summary>
    private ushort mTmpEnergy;
    private ushort mTmpMaxBoxNum;
    private ushort mTmpMaxEBoxNum;
    private ushort mTmpLeadPower;
    private ushort mTmpMaxFNum;

    /// <summary>
    /// Gates taps. While it is false, a tap only speeds the game up to 3x. While it is true, a tap
    /// ends the current wait.
    /// </summary>
    private bool mCanNext = false;
    //初始化接口
    public void Init() {
        mTimeCount = 0;

        mCoinWord = GetComponent<TextMesh>("CoinFrame/Word_Coins");
        mExpWord = GetComponent<TextMesh>("EXPFrame/Word_EXP");
        mNeedWord = GetComponent<TextMesh>("Word_Need");
        // Every TextMesh given text at runtime is passed to TDynamicTextManager.AddFont after its
        // text is set, as done throughout this class.
        mNeedWord.text = (TUITextManager.Self.GetUIText(10075) + ":").ToHtmlColor("#66FFFF");
        TDynamicTextManager.Self.AddFont(mNeedWord);
        //升级动画赋值
        mLvAnim = this.FindChild("LvUp").gameObject;
        GameObject.Destroy(mLvAnim.GetComponent<UIPanel>());
        mLvAnim.SetActive(false);

        //设置初始化Flag
        mIsContinue = false;

        //经验条赋值
        mEXPBar = GetComponent<UISlider>("EXPBar");

        //设定点击屏幕事件
        GameObject mWhiteBg = new GameObject("WhiteBg");
        this.AddChild(mWhiteBg);
        mWhiteBgEvent = mWhiteBg.AddComponent<UIButtonMessage>();
        mWhiteBgEvent.AddComponent<BoxCollider>().size = new Vector3(2f, 3f, 0);
        mWhiteBgEvent.target = this.gameObject;
        mWhiteBgEvent.functionName = "NextEvent";
        mWhiteBgEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mWhiteBgEvent.LocalPostion(new Vector3(-25.22461f, 0, -177.2743f));
        //设置经验条和铜币的初始赋值
        mMainWarName = GetComponent<TextMesh>("Word_MainWar");
        mSecondWarName = GetComponent<TextMesh>("Word_SecondWar");
        mCoinsNum = GetComponent<TextMesh>("CoinFrame/Word_Coins_Num");
        mEXPNum = GetComponent<TextMesh>("EXPFrame/Word_EXP_Num");
        mNeedNum = GetComponent<TextMesh>("Word_Need_Num");

        //人物
        mSoldierObj = new GameObject("AllSoilder");
        AddChild(mSoldierObj);
        mSoldierObj.LocalPostion(Vector3.zero);
        mSoldierObj.LocalScale(Vector3.one);
        // Ten slots in a four-column grid: x = -190.027 + 114·(i%4) and y = -138.5443 − 130·(i/4).
        // Example: i = 5 is column 1, row 1, at (-76.027, -268.5443). The rows hold 4, 4 and 2
        // slots.
        mMonsterObjAy = new GameObject[10];
        for (int aCount = 0; aCount < mMonsterObjAy.Length; aCount++) {
            mMonsterObjAy[aCount] = new GameObject("Soilder");
            mSoldierObj.AddChild(mMonsterObjAy[aCount]);
            mMonsterObjAy[aCount].LocalScale(Vector3.one);
            mMonsterObjAy[aCount].LocalPostion(new Vector3(-190.027f + 114 * (aCount % 4), -138.5443f - 130 * (aCount / 4), 0));
        }

        // Material slots exist only in SiegePvE mode. In other modes mMtiralObj and both material
        // arrays stay null, yet SetContent(1), ShowPVPClearReward, SetMtrialPic and the quick-raid
        // branch of SetEquipPic all use them.
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE) {
            //辅材
            mMtiralObj = new GameObject("AllMtiral");
            AddChild(mMtiralObj);
            mMtiralObj.LocalPostion(Vector3.zero);
            mMtiralObj.LocalScale(Vector3.one);
            // Six slots in a three-column grid spaced 200 by 180. Example: i = 4 sits at (-25,
            // -357). Each count label is a copy of mNeedNum placed about 43 units right and 3.7 up
            // from its slot.
            mMtiralCountAy = new TextMesh[6];
            mMtiralObjAy = new GameObject[6];
            for (int aCount = 0; aCount < mMtiralObjAy.Length; aCount++) {
                mMtiralObjAy[aCount] = new GameObject("Mtiral");
                mMtiralObj.AddChild(mMtiralObjAy[aCount]);
                mMtiralObjAy[aCount].LocalScale(Vector3.one);
                mMtiralObjAy[aCount].LocalPostion(new Vector3(-225f + 200 * (aCount % 3), -177f - 180 * (aCount / 3), 0));

                // Because the labels are built from mNeedNum, they take on its current text
                // styling until SetMtrialPic overwrites the text.
                mMtiralCountAy[aCount] = GBuild.BuildGameObject(mNeedNum.gameObject).GetComponent<TextMesh>();
                mMtiralCountAy[aCount].name = "Count" + aCount;
                mMtiralObj.AddChild(mMtiralCountAy[aCount].gameObject);
                mMtiralCountAy[aCount].gameObject.LocalScale(new Vector3(1F, 1F, 1F));
                mMtiralCountAy[aCount].gameObject.LocalPostion(new Vector3(-181.9026f + 200 * (aCount % 3), -173.31664f - 180 * (aCount / 3), 0));
            }
        }

        //字样
        mWordObj_Stamina = this.gameObject.FindChild("Word_1").gameObject;
        mWordObj_BoxNum = this.gameObject.FindChild("Word_2").gameObject;
        mWordObj_EBoxNum = this.gameObject.FindChild("Word_3").gameObject;
        mWordObj_Leadership = this.gameObject.FindChild("Word_5").gameObject;
        mWordObj_FriendNum = this.gameObject.FindChild("Word_4").gameObject;
        // Swaps the world positions of the Word_4 (friend count) and Word_5 (leadership) panels,
        // so the two trade places in the layout.
        Vector3 aTmp = mWordObj_FriendNum.transform.position;
        mWordObj_FriendNum.transform.position = mWordObj_Leadership.transform.position;
        mWordObj_Leadership.transform.position = aTmp;

        // Each panel's Word_Title gets its label text here. SetWords later fills Word_Num_1,
        // Word_Num_2 and ArrowUp under the same panels.
        TextMesh aTextMesh = GetComponent<TextMesh>(mWordObj_Stamina, "Word_Title");
        aTextMesh.text = TUITextManager.Self.GetUIText(10078);
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh = GetComponent<TextMesh>(mWordObj_BoxNum, "Word_Title");
        aTextMesh.text = TUITextManager.Self.GetUIText(10079);
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh = GetComponent<TextMesh>(mWordObj_EBoxNum, "Word_Title");
        aTextMesh.text = TUITextManager.Self.GetUIText(10080);
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh = GetComponent<TextMesh>(mWordObj_FriendNum, "Word_Title");
        aTextMesh.text = TUITextManager.Self.GetUIText(10076);
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh = GetComponent<TextMesh>(mWordObj_Leadership, "Word_Title");
        aTextMesh.text = TUITextManager.Self.GetUIText(10077);
        TDynamicTextManager.Self.AddFont(aTextMesh);

        // Two avatar holders at scale 1.5, turned 160° and 200° about Y so they face each other,
        // at x -265 and 200. SetSoldier fills them later. ShowClearReward destroys them at its
        // end.
        GameObject aTmpAvatarObj_L = new GameObject("SoldierAvatarL");
        aTmpAvatarObj_L.transform.parent = this.transform;
        aTmpAvatarObj_L.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        aTmpAvatarObj_L.transform.localRotation = Quaternion.Euler(new Vector3(0, 160, 0));
        aTmpAvatarObj_L.transform.localPosition = new Vector3(-265, -460, -100);
        aTmpAvatarObj_L.AddComponent<Avatar>();
        mSoldierAvatarL = aTmpAvatarObj_L.AddComponent<SangoAvatar>();
        GameObject aTmpAvatarObj_R = new GameObject("SoldierAvatarR");
        aTmpAvatarObj_R.transform.parent = this.transform;
        aTmpAvatarObj_R.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        aTmpAvatarObj_R.transform.localRotation = Quaternion.Euler(new Vector3(0, 200, 0));
        aTmpAvatarObj_R.transform.localPosition = new Vector3(200, -460, -100);
        aTmpAvatarObj_R.AddComponent<Avatar>();
        mSoldierAvatarR = aTmpAvatarObj_R.AddComponent<SangoAvatar>();

        // The stat panels stay hidden until a level-up shows them.
        SetWordsActive(false);
    }

    //释放内存接口
    public void Free() {
        // NextEvent may have left the game running at 3x, so normal speed is restored before the
        // screen is destroyed.
        Time.timeScale = 1f;
        UnityEngine.GameObject.Destroy(gameObject);
    }

    public void SetContent(int aKind) {
        // Kind 0 reads GMsgWar.mBonusData and kind 1 reads GMsgWar.mSiegeBonusData. If the chosen
        // data has WID 0, or the kind is neither value, titles and labels keep their old text, but
        // the level, coin and exp values below are still reset.
        TMainUIManger.sLobbyState = eLobby.ClearMission;
        //人物位置
        mSoldierObj.LocalPostion(new Vector3(850f, 0f, 0));

        if (GMsgWar.mBonusData.WID != 0 && aKind == 0) {
            //标题
            if (GMsgWar.mBonusData.WID >= 30000 && GMsgWar.mBonusData.WID < 40000) {
                mMainWarName.text = ("~" + TUITextManager.Self.GetUIText(TFileYYWar.Self.mWar.FindData(GMsgWar.mBonusData.WID).MNAID)).ToHtmlColor("#000000");
                mSecondWarName.text = (TUITextManager.Self.GetUIText(TFileYYWar.Self.mWar.FindData(GMsgWar.mBonusData.WID).SNAID) + "~").ToHtmlColor("#000000");
            } else {
                mMainWarName.text = ("~" + TUITextManager.Self.GetUIText(TFileWar.Self.mWar.FindData(GMsgWar.mBonusData.WID).MWNID)).ToHtmlColor("#000000");
                mSecondWarName.text = (TUITextManager.Self.GetUIText(TFileWar.Self.mWar.FindData(GMsgWar.mBonusData.WID).SWNID) + "~").ToHtmlColor("#000000");
            }
            TDynamicTextManager.Self.AddFont(mMainWarName);
            TDynamicTextManager.Self.AddFont(mSecondWarName);

            mCoinWord.text = TUITextManager.Self.GetUIText(10071);
            mExpWord.text = TUITextManager.Self.GetUIText(10072);
            TDynamicTextManager.Self.AddFont(mCoinWord);
            TDynamicTextManager.Self.AddFont(mExpWord);
            mEXPBar.gameObject.SetActive(true);
            mNeedNum.gameObject.SetActive(true);
            mNeedWord.gameObject.SetActive(true);
        } else if (GMsgWar.mSiegeBonusData.WID != 0 && aKind == 1) {
            // 逻辑提前放在前面，为了那些从资源上层调出这个界面的行为
            mMtiralObj.LocalPostion(new Vector3(850f, 0f, 0));
            //标题
            mMainWarName.text = ("~" + TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(GMsgWar.mSiegeBonusData.WID).MWarNameID)).ToHtmlColor("#000000");
            mSecondWarName.text = (TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(GMsgWar.mSiegeBonusData.WID).SWarNameID) + "~").ToHtmlColor("#000000");

            mCoinWord.text = TUITextManager.Self.GetUIText(10073);
            mExpWord.text = TUITextManager.Self.GetUIText(10074);
            TDynamicTextManager.Self.AddFont(mMainWarName);
            TDynamicTextManager.Self.AddFont(mSecondWarName);
            TDynamicTextManager.Self.AddFont(mCoinWord);
            TDynamicTextManager.Self.AddFont(mExpWord);
            // The siege screen hides the EXP bar and the "need" parts. The exp counter is reused
            // to show Reputation.
            mEXPBar.gameObject.SetActive(false);
            mNeedNum.gameObject.SetActive(false);
            mNeedWord.gameObject.SetActive(false);
        }

        //当前等级
        mLV = GManData.mPlayer.LV;
        //真正显示的铜币数
        mLookMoney = 0;
        //真正显示的经验数
        mLookExp = GManData.mPlayer.EXP;


        // The mLookExp setter just above wrote the bonus EXP into this label, so the label is
        // reset to "0" here. The bar is then set again from the player's stored EXP.
        mEXPNum.text = ("0").ToHtmlColor("#000000");
        mExp = 0;
        //经验条进度
        mEXPBar.sliderValue = (float)GManData.mPlayer.EXP / (float)mNeedExp;
    }
    //只在Pve关卡内调用以显示战后结算界面的Coroutine

    public IEnumerator ShowClearReward() {
        // Flow: fill content, wait a frame, close the battle UI, then show the avatars (on a
        // level-up), the items, the coin count, the exp count with any level-ups, the tap wait,
        // the reward commit and the friendship points.
        SetContent(0);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
        mCanNext = false;
        yield return true;

        //隐藏非战斗角色界面ui , 战斗结算UI界面的显示可能不是最前面 如：好友助战申请界面
        TMainUIManger.Self.mUI.FinishWar();

        this.gameObject.SetActive(true);

        // A level-up is coming when the player's EXP plus the bonus is greater than the current
        // need. Only then are the avatars loaded and shown.
        if ((int)mNeedExp < GMsgWar.mBonusData.EXP + (int)GManData.mPlayer.EXP) {
            SetAvatarActive(true);
            yield return MGameSys.DoStartCoroutine(SetSoldierAvatars());
        }
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.ChangeLoadPic());
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);
        yield return MGameSys.DoStartCoroutine(SetMonsterPic());
        yield return new WaitForSeconds(0.5f);
        // Coins count from 0 (set in SetContent) up to the bonus money over 0.8 s.
        yield return MGameSys.DoStartCoroutine(DoMoneyMove(0.8f, GMsgWar.mBonusData.MN));
        mBarExp = 0;
        // Without a level-up, the bar simply animates from the player's EXP to EXP + bonus.
        if ((int)mNeedExp > GMsgWar.mBonusData.EXP + (int)GManData.mPlayer.EXP) {
            yield return MGameSys.DoStartCoroutine(DoExpMove(0.8f, (int)GManData.mPlayer.EXP, GMsgWar.mBonusData.EXP + (int)GManData.mPlayer.EXP));
        } else {
            int aEndExp = 0;
            // The stats are captured before any level-up, so SetWords can show each level's before
            // → after values.
            mTmpEnergy = GManData.mPlayer.Energy;
            mTmpMaxBoxNum = GManData.mPlayer.MaxBoxNum;
            mTmpMaxEBoxNum = GManData.mPlayer.MaxEBoxNum;
            mTmpLeadPower = GManData.mPlayer.LeadPower;
            mTmpMaxFNum = GManData.mPlayer.MaxFNum;
            int aLv = GManData.mPlayer.LV + 1;
            int aPlayerExp = (int)GManData.mPlayer.EXP;
            int aBonus = GMsgWar.mBonusData.EXP;
            // Each pass fills the bar to the need, shows that level's stat gains, then starts the
            // next level at 0. Example: need 500, EXP 400, bonus 250: animate 400 → 500, bonus
            // left 150, level +1. If the next need is 300, the loop ends and the last step
            // animates 0 → 150.
            while ((int)mNeedExp < aPlayerExp + aBonus) {
                aEndExp = (int)mNeedExp - aPlayerExp;
                yield return MGameSys.DoStartCoroutine(DoExpMove(0.8f, aPlayerExp, (int)mNeedExp));
                aBonus = aBonus - aEndExp;
                //播放升级动画
                mLvAnim.SetActive(true);
                SetWords(true, aLv);
                SetWordsActive(true);
                // The animations and the sound are started without being awaited, so they play
                // during the 3-second wait.
                MGameSys.DoStartCoroutine(mSoldierAvatarL.PlayAnim(eSangoAnim.Cheer));
                MGameSys.DoStartCoroutine(mSoldierAvatarR.PlayAnim(eSangoAnim.Kiss));
                MGameSys.DoStartCoroutine(MGameSys.Self.mMusic.PlayEffFormStream("Lvup.mp3"));
                yield return new WaitForSeconds(3f);

                //等待玩家点击屏幕
                mCanNext = true;
                // Resets timeScale every frame so an earlier speed-up tap doesn't carry on.
                // Continues on a tap or after more than 2 seconds of adding up deltaTime.
                while (!mIsContinue) {
                    Time.timeScale = 1f;
                    mTimeCount += Time.deltaTime;
                    if (mTimeCount > 2f) {
                        mTimeCount = 0;
                        mIsContinue = true;
                    }
                    yield return true;
                }
                mIsContinue = false;
                mCanNext = false;
                // When GMark.Is reports flag 1 unset on GameMark, the newbie-guide step is chosen
                // by WarStepTmp (3 or less gives RewardStep_1) and the coroutine waits for
                // bShowNewbieUI to turn false. If it is already false, no step is set and no wait
                // happens.
                if (!GMark.Is(GManData.mPlayer.GameMark, 1)) {
                    if (bShowNewbieUI) {
                        if (MNewUserGuide.Self.WarStepTmp <= 3) {
                            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.RewardStep_1;
                        } else {
                            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.RewardStep_2;
                        }
                    }
                    while (bShowNewbieUI) {
                        yield return new WaitForSeconds(1f);
                    }
                    bShowNewbieUI = true;
                }
                //隐藏动画
                mLvAnim.SetActive(false);
                SetWordsActive(false);
                //修改当前等级
                mLV += 1;
                aLv += 1;
                //修改当前经验
                mExp += (ulong)aEndExp;
                mBarExp += aEndExp;
                mEXPBar.sliderValue = 0;
                aPlayerExp = 0;
            }

            // After the loop, aPlayerExp is 0 if any level was gained, and aBonus holds what is
            // left.
            SetAvatarActive(false);
            yield return MGameSys.DoStartCoroutine(DoExpMove(0.8f, aPlayerExp, aBonus));
        }
        // Slides the reward slots in from x 850 over 0.4 s, then waits before committing money and
        // EXP. GManData changes only once the screen reaches this point.
        TweenPosition.Begin(mSoldierObj, 0.4f, Vector3.zero);
        yield return new WaitForSeconds(0.8f);
        SetData(GMsgWar.mBonusData);
        //玩家虽然可以点击，但是要在动画之后
        mCanNext = true;
        // Same wait rule as in the level-up loop: a tap, or more than 2 seconds, ends it.
        while (!mIsContinue) {
            Time.timeScale = 1f;
            mTimeCount += Time.deltaTime;
            if (mTimeCount > 2f) {
                mTimeCount = 0;
                mIsContinue = true;
            }
            yield return true;
        }
        mIsContinue = false;
        this.gameObject.SetActive(false);



        //这些武将如果有友好度要显示,如果好友助阵那组有两个可点击，收到自己助攻要显示,自己好友默认选择的ManID
        uint aManID = 0;
        // The helper's ManID is 0 when MFriendHelpUI.sShowData is null or empty. Otherwise it
        // comes from the entry at sFriendSelectedIdx.
        if (MFriendHelpUI.sShowData == null) {
            aManID = 0;

        }
        if (MFriendHelpUI.sShowData != null) {
            if (MFriendHelpUI.sShowData.Count == 0) {
                aManID = 0;
            } else {
                TFMonsterInfoData aMonster = MFriendHelpUI.sShowData[MFriendHelpUI.sFriendSelectedIdx];
                aManID = aMonster.Friend.ManID;
            }
        }
        // Friendship points are only given in RegularPvE mode.
        if (MMapChanSys.Self.mMode == ePuzzleMode.RegularPvE) {
            // Indexes below 3 with a helper, on a WID outside 30000–40000, give a flat 5 points.
            // The add-friend panel opens only while the friend list is below MaxFNum.
            if (MFriendHelpUI.sFriendSelectedIdx < 3 && aManID != 0
                && (GMsgWar.mBonusData.WID < 30000 || GMsgWar.mBonusData.WID > 40000)) {
                GManData.AddFShip(5);

                //增加好友逻辑
                if (GManData.mFriendData.Count < GManData.mPlayer.MaxFNum) {
                    TAddFriendManager.Self.mUI.gameObject.SetActive(true);
                    TAddFriendManager.Self.mUI.SetContent();
                    //等待界面关闭
                    mIsAddFriend = false;
                    while (!mIsAddFriend) {
                        yield return true;
                    }
                    mIsAddFriend = false;
                }
                //end 增加好友逻辑
            } else if (aManID != 0) {
                for (int i = 0; i < GManData.mPlayer.FriendAy.Length; i++) {
                    if (GManData.mPlayer.FriendAy[i].ManID == aManID) {
                        System.TimeSpan aTime = (GManData.mSeverTime.DotNETDateTime - GManData.mPlayer.FriendAy[i].LastUT.DotNETDateTime);
                        if (aTime.TotalHours >= 1 && aTime.TotalHours < 11) {
                            GManData.AddFShip(10);
                            GManData.mPlayer.FriendAy[i].LastUT = GManData.mSeverTime;
                        } else if (aTime.TotalHours >= 11 && aTime.TotalHours < 21) {
                            GManData.AddFShip(15);
                            GManData.mPlayer.FriendAy[i].LastUT = GManData.mSeverTime;
                        } else if (aTime.TotalHours >= 21) {
                            GManData.AddFShip(20);
                            GManData.mPlayer.FriendAy[i].LastUT = GManData.mSeverTime;
                        }
                        break;
                    }
                }
            } else {
                // With no helper at all, a flat 5 points is given.
                GManData.AddFShip(5);
            }
        }

        // The avatars are created only in Init and destroyed only here.
        GameObject.Destroy(mSoldierAvatarL.gameObject);
        GameObject.Destroy(mSoldierAvatarR.gameObject);
        TMainUIManger.Self.mUI.FinishWar2();
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        // Clears the bonus-pending flag after the screen finishes.
        GMsgWar.mIsGetBonus = false;
    }

    public IEnumerator ShowPVPClearReward() {
        // Siege flow: the material slots and item slots are filled, silver counts up, then
        // Reputation counts up on the exp counter over 0.2 s.
        SetContent(1);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
        mCanNext = false;
        yield return true;
        TMainUIManger.Self.mUI.FinishWar();
        this.gameObject.SetActive(true);
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.ChangeLoadPic());
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);
        yield return MGameSys.DoStartCoroutine(SetMtrialPic());
        yield return MGameSys.DoStartCoroutine(SetEquipPic());
        yield return new WaitForSeconds(0.5f);
        yield return MGameSys.DoStartCoroutine(DoMoneyMove(0.8f, GMsgWar.mSiegeBonusData.SMN));
        mBarExp = 0;
        yield return MGameSys.DoStartCoroutine(DoExpMove(0.2f, 0, GMsgWar.mSiegeBonusData.Reputation));
        // A negative selected index skips the friendship bonus. Unlike ShowClearReward, there is
        // no 10-point tier: only 11 to under 21 hours (15) and 21 or more (20) award points and
        // update LastUT.
        if (MFriendSelect.sFriendSelectedIdx >= 0) {
            for (int i = 0; i < GManData.mPlayer.FriendAy.Length; i++) {
                uint aManID = GManData.mPlayer.FriendAy[i].ManID;
                TFriendPVPTeamInfoData aMonster = MFriendSelect.sPVPShowData[MFriendSelect.sFriendSelectedIdx];
                if (aManID == aMonster.Friend.ManID) {
                    System.TimeSpan aTime = (GManData.mSeverTime.DotNETDateTime - GManData.mPlayer.FriendAy[i].LastUT.DotNETDateTime);
                    if (aTime.TotalHours >= 11 && aTime.TotalHours < 21) {
                        GManData.AddFShip(15);
                        GManData.mPlayer.FriendAy[i].LastUT = GManData.mSeverTime;
                    } else if (aTime.TotalHours >= 21) {
                        GManData.AddFShip(20);
                        GManData.mPlayer.FriendAy[i].LastUT = GManData.mSeverTime;
                    }
                    break;
                }
            }
        }
        yield return new WaitForSeconds(0.2f);
        // The material panel slides in. This wait has no timeout and does not reset timeScale, so
        // only a tap that reaches NextEvent while mCanNext is true restores the speed.
        TweenPosition.Begin(mMtiralObj, 0.4f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        mIsContinue = false;
        mCanNext = true;
        while (!mIsContinue) {
            yield return true;
        }
        // When the first item has a nonzero ID, the materials slide out to x -1000 and the item
        // slots slide in, and a second tap is needed.
        if (GMsgWar.mSiegeBonusData.ITAy[0].ID != 0) {
            mCanNext = false;
            TweenPosition.Begin(mMtiralObj, 0.4f, new Vector3(-1000f, 0f, 0));
            TweenPosition.Begin(mSoldierObj, 0.4f, Vector3.zero);
            yield return new WaitForSeconds(0.5f);
            mCanNext = true;
            mIsContinue = false;
            while (!mIsContinue) {
                yield return true;
            }
        }

        mIsContinue = false;
        // Silver, reputation, diamonds and materials are committed only after the taps.
        SetPVPData(GMsgWar.mSiegeBonusData);
        this.gameObject.SetActive(false);
        TMainUIManger.Self.mUI.FinishWar2();
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        GMsgWar.mIsGetBonus = false;
    }

    private static Dictionary<string, int> sLookup;
    // 播放经验或着铜币增加动画
    public IEnumerator DoMoneyMove(float iTime, int iGetMoney) {
        // Each value from the Line extension (start, target, duration) passes through the setter,
        // one per frame, so the label updates as it counts.
        foreach (int aMoney in mLookMoney.Line(iGetMoney, iTime)) {
            mLookMoney = aMoney;
            yield return true;
        }
    }

    public IEnumerator DoExpMove(float iTime, int iSour, int iDest) {
        // Same stepping as DoMoneyMove, but through mLookExp, so the bar and the "need" label move
        // along with it.
        foreach (int aExp in iSour.Line(iDest, iTime)) {
            mLookExp = (ulong)aExp;
            yield return true;
        }
    }

    /// <summary>
    /// Called by the click catcher's UIButtonMessage. Before taps are allowed, a tap sets timeScale
    /// to 3, which shortens the WaitForSeconds waits. Example: the 3-second level-up pause takes
    /// about 1 second of real time.
    /// </summary>
    private void NextEvent() {
        if (mCanNext) {
            mIsContinue = true;
            Time.timeScale = 1f;
        } else {
            Time.timeScale = 3f;
        }
    }

    private void SetData(TMissonResultSave iBonus) {
        // Passes the bonus money and EXP to GManData. It runs after the counting animation in
        // ShowClearReward.
        GManData.SetMoney(iBonus.MN);
        GManData.SetExp(iBonus.EXP);
    }

    private void SetPVPData(TPMissonResult iBonus) {
        GManData.AddSilver(iBonus.SMN);
        GManData.AddReputation(iBonus.Reputation);
        GManData.AddDimond(iBonus.Diamond);
        GManData.AddMtarial(iBonus.MaterialAy);
    }

    private IEnumerator SetMonsterPic() {
        // All ten slots are hidden first, then items with a nonzero ID fill slots from index 0 in
        // order.
        int aCount = 0;
        byte aMark = 0;
        TMissonResultItem[] mItemAy = GMsgWar.mBonusData.ITAy;
        for (int i = 0; i < mMonsterObjAy.Length; i++) {
            mMonsterObjAy[i].SetActive(false);
        }

        for (int i = 0; i < mItemAy.Length; i++) {
            if (mItemAy[i].ID == 0) {
                continue;
            }
            // aEmk starts at 0 and is passed by reference to GMark.Is with index EQK − 1 only when
            // EQK is positive, so EQK 0 leaves it 0.
            byte aEmk = 0;
            if (mItemAy[i].EQK > 0) {
                GMark.Is(ref aEmk, mItemAy[i].EQK - 1, true);
            }
            Debug.Log(mItemAy[i].EQK);
            // aMark is not reset for each item, so once an item with Mark 1 appears, that item and
            // every later one get 2.
            if (mItemAy[i].Mark == 1) {
                aMark = 2;
            }
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mMonsterObjAy[aCount], (int)mItemAy[i].ID, true, true, mItemAy[i].LV, 0, 0, 0, mItemAy[i].EQK, aEmk, aMark, 0));
            mMonsterObjAy[aCount].SetActive(true);
            aCount++;
        }
    }

    private IEnumerator SetEquipPic() {
        int aCount = 0;
        byte aMark = 0;
        TMissonResultItem[] mItemAy = GMsgWar.mSiegeBonusData.ITAy;
        for (int i = 0; i < mMonsterObjAy.Length; i++) {
            mMonsterObjAy[i].SetActive(false);
        }

        for (int i = 0; i < mItemAy.Length; i++) {
            // Quick raid shows only the first entry: a fixed picture in slot 0 with a cloned count
            // label "X" plus that entry's ID. An ID of 0 shows nothing. The label is copied from
            // mMtiralCountAy[0], so it needs the SiegePvE objects.
            if (GMsgWar.mQuickRaid) {
                if (mItemAy[0].ID == 0) {
                    break;
                }
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mMonsterObjAy[0], 9021, false, false, 0, aMark));
                mMonsterObjAy[0].SetActive(true);
                TextMesh aText = GBuild.BuildGameObject(mMtiralCountAy[0].gameObject).GetComponent<TextMesh>();
                aText.transform.parent = mMonsterObjAy[0].gameObject.transform;
                aText.gameObject.LocalScale(Vector3.one);
                aText.gameObject.LocalPostion(new Vector3(54.19495f, 2.881989f, 0));
                aText.text = "X" + GMsgWar.mSiegeBonusData.ITAy[0].ID;
                break;
            } else {
                // Without quick raid, the slots are packed from 0 as in SetMonsterPic, and the
                // same carry-over rule applies to aMark.
                if (mItemAy[i].ID == 0) {
                    continue;
                }
                if (mItemAy[i].Mark == 1) {
                    aMark = 2;
                }
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mMonsterObjAy[aCount], mItemAy[i].ID, true, true, mItemAy[i].LV, aMark));
                mMonsterObjAy[aCount].SetActive(true);
                aCount++;
            }

        }
    }

    private IEnumerator SetMtrialPic() {
        // Fills all six material slots. Slots 0–4 use picture 8011 + i with MaterialAy[i]
        // (example: i = 2 gives 8013 and MaterialAy[2]). Slot 5 uses 8001 with the Diamond count.
        for (int i = 0; i < mMtiralObjAy.Length; i++) {
            if (i < 5) {
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mMtiralObjAy[i], 8011 + i, false, false, 0, 0));
                mMtiralCountAy[i].text = "X" + GMsgWar.mSiegeBonusData.MaterialAy[i];
            } else {
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mMtiralObjAy[i], 8001, false, false, 0, 0));
                mMtiralCountAy[i].text = "X" + GMsgWar.mSiegeBonusData.Diamond;
            }
        }
    }

    //因为无法判断玩家升级没有，此表一定要战后结算界面的刷新等级表格，后清任务模块的等级变化一致
    private void SetWords(bool iLvUp, int iLv) {
        int tmpIntData;

        // For each stat, Word_Num_1 shows the value before and Word_Num_2 the value after. A zero
        // gain repeats the value in white with the ArrowDown sprite. A gain shows before + gain in
        // #FFFF99 with ArrowUp. The snapshot then grows by the gain, so the next level starts from
        // it. Example: energy 50 and POG 2 show 50 → 52, and the snapshot becomes 52.
        if (iLvUp) {
            TFilePlayerStatusAddC mData = TPlayerStateAddData.Self.GetData(iLv);
            //体力
            tmpIntData = mTmpEnergy;
            GetComponent<TextMesh>(mWordObj_Stamina, "Word_Num_1").text = tmpIntData.ToString();
            if (mData.POG == 0) {
                GetComponent<TextMesh>(mWordObj_Stamina, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
                GetComponent<UISprite>(mWordObj_Stamina, "ArrowUp").spriteName = "ArrowDown";
            } else {
                GetComponent<TextMesh>(mWordObj_Stamina, "Word_Num_2").text = ((mData.POG + tmpIntData).ToString()).ToHtmlColor("#FFFF99");
                GetComponent<UISprite>(mWordObj_Stamina, "ArrowUp").spriteName = "ArrowUp";
            }
            mTmpEnergy += mData.POG;
            //仓库
            tmpIntData = mTmpMaxBoxNum;
            GetComponent<TextMesh>(mWordObj_BoxNum, "Word_Num_1").text = tmpIntData.ToString();
            if (mData.SLG == 0) {
                GetComponent<TextMesh>(mWordObj_BoxNum, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
                GetComponent<UISprite>(mWordObj_BoxNum, "ArrowUp").spriteName = "ArrowDown";
            } else {
                GetComponent<TextMesh>(mWordObj_BoxNum, "Word_Num_2").text = ((mData.SLG + tmpIntData).ToString()).ToHtmlColor("#FFFF99");
                GetComponent<UISprite>(mWordObj_BoxNum, "ArrowUp").spriteName = "ArrowUp";
            }
            mTmpMaxBoxNum += mData.SLG;
            //元宝仓库
            tmpIntData = mTmpMaxEBoxNum;
            GetComponent<TextMesh>(mWordObj_EBoxNum, "Word_Num_1").text = tmpIntData.ToString();
            if (mData.EQG == 0) {
                GetComponent<TextMesh>(mWordObj_EBoxNum, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
                GetComponent<UISprite>(mWordObj_EBoxNum, "ArrowUp").spriteName = "ArrowDown";
            } else {
                GetComponent<TextMesh>(mWordObj_EBoxNum, "Word_Num_2").text = ((mData.EQG + tmpIntData).ToString()).ToHtmlColor("#FFFF99");
                GetComponent<UISprite>(mWordObj_EBoxNum, "ArrowUp").spriteName = "ArrowUp";
            }
            mTmpMaxEBoxNum += mData.EQG;
            //统帅力
            tmpIntData = mTmpLeadPower;
            GetComponent<TextMesh>(mWordObj_Leadership, "Word_Num_1").text = tmpIntData.ToString();
            if (mData.LPG == 0) {
                GetComponent<TextMesh>(mWordObj_Leadership, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
                GetComponent<UISprite>(mWordObj_Leadership, "ArrowUp").spriteName = "ArrowDown";
            } else {
                GetComponent<TextMesh>(mWordObj_Leadership, "Word_Num_2").text = ((mData.LPG + tmpIntData).ToString()).ToHtmlColor("#FFFF99");
                GetComponent<UISprite>(mWordObj_Leadership, "ArrowUp").spriteName = "ArrowUp";
            }
            mTmpLeadPower += mData.LPG;
            //好友数量
            tmpIntData = mTmpMaxFNum;
            GetComponent<TextMesh>(mWordObj_FriendNum, "Word_Num_1").text = tmpIntData.ToString();
            if (mData.FRG == 0) {
                GetComponent<TextMesh>(mWordObj_FriendNum, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
                GetComponent<UISprite>(mWordObj_FriendNum, "ArrowUp").spriteName = "ArrowDown";
            } else {
                GetComponent<TextMesh>(mWordObj_FriendNum, "Word_Num_2").text = ((mData.FRG + tmpIntData).ToString()).ToHtmlColor("#FFFF99");
                GetComponent<UISprite>(mWordObj_FriendNum, "ArrowUp").spriteName = "ArrowUp";
            }
            mTmpMaxFNum += mData.FRG;
        } else {
            //体力
            tmpIntData = GManData.mPlayer.Energy;
            GetComponent<TextMesh>(mWordObj_Stamina, "Word_Num_1").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<TextMesh>(mWordObj_Stamina, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<UISprite>(mWordObj_Stamina, "ArrowUp").spriteName = "ArrowDown";
            //仓库
            tmpIntData = GManData.mPlayer.MaxBoxNum;
            GetComponent<TextMesh>(mWordObj_BoxNum, "Word_Num_1").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<TextMesh>(mWordObj_BoxNum, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<UISprite>(mWordObj_BoxNum, "ArrowUp").spriteName = "ArrowDown";
            //元宝仓库
            tmpIntData = GManData.mPlayer.MaxEBoxNum;
            GetComponent<TextMesh>(mWordObj_EBoxNum, "Word_Num_1").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<TextMesh>(mWordObj_EBoxNum, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<UISprite>(mWordObj_EBoxNum, "ArrowUp").spriteName = "ArrowDown";
            //统帅力
            tmpIntData = GManData.mPlayer.LeadPower;
            GetComponent<TextMesh>(mWordObj_Leadership, "Word_Num_1").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<TextMesh>(mWordObj_Leadership, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<UISprite>(mWordObj_Leadership, "ArrowUp").spriteName = "ArrowDown";
            //好友数量
            tmpIntData = GManData.mPlayer.MaxFNum;
            GetComponent<TextMesh>(mWordObj_FriendNum, "Word_Num_1").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<TextMesh>(mWordObj_FriendNum, "Word_Num_2").text = (tmpIntData.ToString()).ToHtmlColor("#ffffffff");
            GetComponent<UISprite>(mWordObj_FriendNum, "ArrowUp").spriteName = "ArrowDown";
        }
    }

    private void SetWordsActive(bool iActive) {
        // Shows or hides all five stat panels together.
        mWordObj_Stamina.SetActive(iActive);
        mWordObj_BoxNum.SetActive(iActive);
        mWordObj_EBoxNum.SetActive(iActive);
        mWordObj_Leadership.SetActive(iActive);
        mWordObj_FriendNum.SetActive(iActive);
    }

    #region SetSoldiers
    /// <summary>
    /// 设置武将组，根据标号来设置
    /// </summary>
    private IEnumerator SetSoldierAvatars() {
        // Flags are checked in the order 3, 2, 4, 12 and the first one set wins, mapping to groups
        // 2, 1, 3 and 4. With none set, the default pair 160 (left) and 158 (right) is used.
        int aGroup = 0;
        if (GMark.Is(GManData.mPlayer.GameMark, 3)) {
            aGroup = 2;
        } else if (GMark.Is(GManData.mPlayer.GameMark, 2)) {
            aGroup = 1;
        } else if (GMark.Is(GManData.mPlayer.GameMark, 4)) {
            aGroup = 3;
        } else if (GMark.Is(GManData.mPlayer.GameMark, 12)) {
            aGroup = 4;
        }
        switch (aGroup) {
        case 1:
            yield return MGameSys.DoStartCoroutine(SetSoldier(9, mSoldierAvatarL));
            yield return MGameSys.DoStartCoroutine(SetSoldier(310, mSoldierAvatarR));
            break;
        case 2:
            yield return MGameSys.DoStartCoroutine(SetSoldier(5, mSoldierAvatarL));
            yield return MGameSys.DoStartCoroutine(SetSoldier(308, mSoldierAvatarR));
            break;
        case 3:
            yield return MGameSys.DoStartCoroutine(SetSoldier(1, mSoldierAvatarL));
            yield return MGameSys.DoStartCoroutine(SetSoldier(103, mSoldierAvatarR));
            break;
        case 4:
            yield return MGameSys.DoStartCoroutine(SetSoldier(10028, mSoldierAvatarL));
            yield return MGameSys.DoStartCoroutine(SetSoldier(10037, mSoldierAvatarR));
            break;
        default:
            yield return MGameSys.DoStartCoroutine(SetSoldier(160, mSoldierAvatarL));
            yield return MGameSys.DoStartCoroutine(SetSoldier(158, mSoldierAvatarR));
            break;
        }
    }

    private void SetAvatarActive(bool iActve) {
        // Shows or hides both avatar holders together.
        mSoldierAvatarL.gameObject.SetActive(iActve);
        mSoldierAvatarR.gameObject.SetActive(iActve);
    }

    //设置武将的方式(缺失动作)
    private IEnumerator SetSoldier(int iID, SangoAvatar iAvatar) {
        // Waits for the model to load before reading mBodyType. LB/LG take LSacle and MB/MG/SC
        // take MScale from NPCLevelInfo[STAR − 1], so STAR must be at least 1 (example: STAR 3
        // reads index 2). Any other body type keeps 160.
        yield return MGameSys.Self.StartCoroutine(iAvatar.SetNPCID(iID));
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iID);
        float aSacle = 160f;
        switch (iAvatar.mBodyType) {
        case "LB":
        case "LG": {
            aSacle = PuzzleConst.NPCLevelInfo[aMonsterData.STAR - 1].LSacle;
            break;
        }
        case "MB":
        case "MG":
        case "SC": {
            aSacle = PuzzleConst.NPCLevelInfo[aMonsterData.STAR - 1].MScale;
            break;
        }
        }

        var aOrigScale = iAvatar.mAvatar.mOrigScale;
        // The chosen factor multiplies each axis of the avatar's original scale, then the
        // coroutine waits for the Idle animation.
        iAvatar.oRole.transform.localScale = new Vector3(aSacle * aOrigScale.x, aSacle * aOrigScale.y, aSacle * aOrigScale.z);
        yield return MGameSys.Self.StartCoroutine(iAvatar.PlayAnim(eSangoAnim.Idle));
    }
    #endregion
}
