/*
 * Runs a Unity panel that combines one main soldier with up to five sub soldiers: it shows the
 * main soldier's stats and experience, previews the result, and starts the mix. Init must run
 * first, because it binds every label, button and slot object the other methods use. Callers fill
 * slots with SetSoldierInfo and SetSoldierInfo_Sub, which store ItemAy indexes in
 * mSoldierIndexMain and mSoldierIndexSub, with -1 meaning empty. They then call SetCost and
 * SetMixExp, which work out the predicted level, stats and EMK bits. Update switches the labels
 * between current and predicted values, and the mix buttons either send GMsgPowerMix messages or,
 * while the PowerMix game mark is unset, play a local animation coroutine.
 */
using System.Collections;
using System;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

/// <summary>
/// Both Show overloads are overridden so button visibility is refreshed before the MBaseUI show
/// logic runs; UnShow comes unchanged from the base class.
/// </summary>
public class MSoldierPowerMixUI : MBaseUI
{
    private const bool mDebug = true;

    #region
    /// <summary>
    /// Empty container made in Init at local position (-260, 105). SetMonterPic draws the main
    /// soldier into it, and it is deactivated whenever the main slot is empty.
    /// </summary>
    private GameObject mSoldierPicMain;

    /// <summary>
    /// Five containers made in Init in a row 120 units apart. Slot i pairs with mSoldierIndexSub[i]
    /// and mPercentWord[i].
    /// </summary>
    private GameObject[] mSoldierPicSub = null;
    #endregion

    #region Button
    /// <summary>
    /// There are three button sets: no suffix, _3 and _4. SetUiVipLevel activates only one set.
    /// SetMixButtonsEnabled toggles all nine message components together, turning them off while a
    /// mix is pending and back on when the panel returns or a message box is confirmed.
    /// </summary>
    private UIButtonMessage mAddBtnEvent;
    private TextMesh mAddBtnWord;

    private UIButtonMessage mMixBtnEvent;
    private TextMesh mMixBtnWord;

    private UIButtonMessage mAddBtn3Event;
    private TextMesh mAddBtn3Word;

    private UIButtonMessage mMixBtn3Event;
    private TextMesh mMixBtn3Word;

    private UIButtonMessage mVip3MixBtn3Event;
    private TextMesh mVip3MixBtn3Word;

    private UIButtonMessage mAddBtn4Event;
    private TextMesh mAddBtn4Word;

    private UIButtonMessage mMixBtn4Event;
    private TextMesh mMixBtn4Word;

    private UIButtonMessage mVip3MixBtn4Event;
    private TextMesh mVip3MixBtn4Word;

    private UIButtonMessage mVip5MixBtn4Event;
    private TextMesh mVip5MixBtn4Word;

    #endregion

    #region PIC
    private TextMesh mSoldierName;
    private TextMesh mSoldierLv;
    private TextMesh mSoldierLv_Num;

    private TextMesh mSoldierHp;
    private TextMesh mSoldierHp_Num;

    private TextMesh mSoldierAtk;
    private TextMesh mSoldierAtk_Num;

    private TextMesh mSoldierRhp;
    private TextMesh mSoldierRhp_Num;

    /// <summary>
    /// SetMixExp shows this when the chosen subs would add an EMK bit the main soldier lacks, or
    /// would give an unfixed main soldier a Fixed-marked sub of the same SEM.
    /// </summary>
    private UISprite mBreakThrough;

    private TextMesh mSoldierNowExp;
    private TextMesh mSoldierNowExp_Num;

    private TextMesh mSoldierNextLv;
    private TextMesh mSoldierNextLvNeed;

    private UISprite mSoldierExpBar_Back;
    /// <summary>
    /// Fill from 0 to 1 for progress inside the current level. SetSoldierInfo and SetMixExp both
    /// compute it from CalcExperience thresholds for Lv and Lv + 1.
    /// </summary>
    private UIFilledSprite mSoldierExpBar_Fore;

    private TextMesh mSoldierCost;
    private TextMesh mSoldierCost_Num;

    private TextMesh mSoldierSub_Word;
    private TextMesh mSoldierMixExp;
    private TextMesh mSoldierMixExp_Num;
    #endregion

    /// <summary>
    /// ItemAy index of the main soldier, or -1 when none is chosen. SetSoldierInfo writes it only
    /// after the picture coroutine finishes. ClearMain and an empty item reset it to -1.
    /// </summary>
    public int mSoldierIndexMain;
    /// <summary>
    /// ItemAy indexes of the five sub slots, with -1 for an empty slot. Init fills the array with
    /// zeros; only ClearSub and an empty item in SetSoldierInfo_Sub write -1.
    /// </summary>
    public int[] mSoldierIndexSub;
    /// <summary>
    /// Percentage text for each sub slot, taken from the sub's STAR value: 1 through 8 give "10%"
    /// through "80%". It is empty when the sub does not match the main soldier.
    /// </summary>
    public string[] mPercentWord;

    /// <summary>
    /// Only stored and shown by SetCost; nothing in this class reads it back.
    /// </summary>
    public int mCost;
    public int mMixExp;

    /// <summary>
    /// Current level and stats of the main soldier. SetSoldierInfo zeroes them and then fills them
    /// in. SetMixExp and FlashBaseInfo write them back to the labels during the preview cycle.
    /// </summary>
    private int mNowLv;
    private int mNowHp;
    private int mNowAtk;
    private int mNowRhp;
    /// <summary>
    /// The main soldier's EMK byte, copied in SetMixExp. Weapon sprites are green for the indexes
    /// where mNowEmk.Is(i) holds.
    /// </summary>
    private byte mNowEmk;

    /// <summary>
    /// Predicted values after the mix. mPredictLv == 0 means no level gain, and then FlashBaseInfo
    /// shows nothing predicted.
    /// </summary>
    private int mPredictLv;
    private int mPredictHp;
    private int mPredictAtk;
    private int mPredictRhp;
    /// <summary>
    /// OR of (main EMK XOR sub EMK) over every sub with the same SEM. A value of 0 makes
    /// FlashWeaponInfo do nothing.
    /// </summary>
    private byte mPredictEmk;

    /// <summary>
    /// Seconds gathered from Time.deltaTime. Update flashes and resets it once it goes over 2;
    /// SetMixExp sets it back to 0.
    /// </summary>
    private float mTimer;
    /// <summary>
    /// Selects which values the next flash tick shows: predicted when true, current when false.
    /// Update flips it after each tick.
    /// </summary>
    private bool mPredictOn;

    /// <summary>
    /// Eight sprites found as WeaponSort_1 to WeaponSort_8. Index i matches mNowEmk.Is(i) and
    /// mPredictEmk.Is(i) for i from 0 to 7.
    /// </summary>
    private UISprite[] mWeaponAy;

    ///<summary> Init </summary> 
    public void Init()
    {
        #region Button
        // NGUI's UIButtonMessage calls functionName on target when clicked. All three Add buttons
        // send PowerMixToSoldierList_ChooseSub to this object.
        mAddBtnEvent = gameObject.FindChild("AddBtn").AddComponent<UIButtonMessage>();
        mAddBtnEvent.functionName = "PowerMixToSoldierList_ChooseSub";
        mAddBtnEvent.target = gameObject;

        // GetComponent with a path string is a helper on this object that finds the TextMesh on
        // the named child, "AddBtn/Word" here.
        mAddBtnWord = gameObject.GetComponent<TextMesh>("AddBtn/Word");
        TDynamicTextManager.Self.AddFont(mAddBtnWord);
        mAddBtnWord.text = TUITextManager.Self.GetUIText(10048);

        mAddBtn3Event = gameObject.FindChild("AddBtn_3").AddComponent<UIButtonMessage>();
        mAddBtn3Event.functionName = "PowerMixToSoldierList_ChooseSub";
        mAddBtn3Event.target = gameObject;

        mAddBtn3Word = gameObject.GetComponent<TextMesh>("AddBtn_3/Word");
        TDynamicTextManager.Self.AddFont(mAddBtn3Word);
        mAddBtn3Word.text = TUITextManager.Self.GetUIText(10048);

        mAddBtn4Event = gameObject.FindChild("AddBtn_4").AddComponent<UIButtonMessage>();
        mAddBtn4Event.functionName = "PowerMixToSoldierList_ChooseSub";
        mAddBtn4Event.target = gameObject;

        mAddBtn4Word = gameObject.GetComponent<TextMesh>("AddBtn_4/Word");
        TDynamicTextManager.Self.AddFont(mAddBtn4Word);
        mAddBtn4Word.text = TUITextManager.Self.GetUIText(10048);

        // All three Mix buttons call PowerMixToPowerMixAnimation, whichever set is visible.
        mMixBtnEvent = gameObject.FindChild("MixBtn").AddComponent<UIButtonMessage>();
        mMixBtnEvent.functionName = "PowerMixToPowerMixAnimation";
        mMixBtnEvent.target = gameObject;

        mMixBtnWord = gameObject.GetComponent<TextMesh>("MixBtn/Word");
        TDynamicTextManager.Self.AddFont(mMixBtnWord);
        mMixBtnWord.text = TUITextManager.Self.GetUIText(10047);

        mMixBtn3Event = gameObject.FindChild("MixBtn_3").AddComponent<UIButtonMessage>();
        mMixBtn3Event.functionName = "PowerMixToPowerMixAnimation";
        mMixBtn3Event.target = gameObject;

        mMixBtn3Word = gameObject.GetComponent<TextMesh>("MixBtn_3/Word");
        TDynamicTextManager.Self.AddFont(mMixBtn3Word);
        mMixBtn3Word.text = TUITextManager.Self.GetUIText(10047);

        mMixBtn4Event = gameObject.FindChild("MixBtn_4").AddComponent<UIButtonMessage>();
        mMixBtn4Event.functionName = "PowerMixToPowerMixAnimation";
        mMixBtn4Event.target = gameObject;

        mMixBtn4Word = gameObject.GetComponent<TextMesh>("MixBtn_4/Word");
        TDynamicTextManager.Self.AddFont(mMixBtn4Word);
        mMixBtn4Word.text = TUITextManager.Self.GetUIText(10047);

        // Both Perfect buttons call GoPowerMix_VIP3, which asks for a charge with argument 1.
        mVip3MixBtn3Event = gameObject.FindChild("PerfectBtn_3").AddComponent<UIButtonMessage>();
        mVip3MixBtn3Event.functionName = "GoPowerMix_VIP3";
        mVip3MixBtn3Event.target = gameObject;

        mVip3MixBtn3Word = gameObject.GetComponent<TextMesh>("PerfectBtn_3/Word");
        TDynamicTextManager.Self.AddFont(mVip3MixBtn3Word);
        mVip3MixBtn3Word.text = TUITextManager.Self.GetUIText(200581);

        mVip3MixBtn4Event = gameObject.FindChild("PerfectBtn_4").AddComponent<UIButtonMessage>();
        mVip3MixBtn4Event.functionName = "GoPowerMix_VIP3";
        mVip3MixBtn4Event.target = gameObject;

        mVip3MixBtn4Word = gameObject.GetComponent<TextMesh>("PerfectBtn_4/Word");
        TDynamicTextManager.Self.AddFont(mVip3MixBtn4Word);
        mVip3MixBtn4Word.text = TUITextManager.Self.GetUIText(200581);

        // Only the _4 set has this button. It calls GoPowerMix_VIP5, which asks for a charge with
        // argument 2.
        mVip5MixBtn4Event = gameObject.FindChild("SuccessBtn_4").AddComponent<UIButtonMessage>();
        mVip5MixBtn4Event.functionName = "GoPowerMix_VIP5";
        mVip5MixBtn4Event.target = gameObject;

        mVip5MixBtn4Word = gameObject.GetComponent<TextMesh>("SuccessBtn_4/Word");
        TDynamicTextManager.Self.AddFont(mVip5MixBtn4Word);
        mVip5MixBtn4Word.text = TUITextManager.Self.GetUIText(200582);
        #endregion

        #region PIC
        mSoldierName = gameObject.GetComponent<TextMesh>("Word_Name");
        TDynamicTextManager.Self.AddFont(mSoldierName);

        mSoldierLv = gameObject.GetComponent<TextMesh>("Word_LV");
        TDynamicTextManager.Self.AddFont(mSoldierLv);
        // Caption labels get fixed text plus ":". The matching _Num labels stay blank until
        // SetSoldierInfo or SetMixExp fills them.
        mSoldierLv.text = TUITextManager.Self.GetUIText(10007) + ":";

        mSoldierLv_Num = gameObject.GetComponent<TextMesh>("Word_LV_Num");
        TDynamicTextManager.Self.AddFont(mSoldierLv_Num);

        mSoldierHp = gameObject.GetComponent<TextMesh>("Word_HP");
        TDynamicTextManager.Self.AddFont(mSoldierHp);
        mSoldierHp.text = TUITextManager.Self.GetUIText(10033) + ":";

        mSoldierHp_Num = gameObject.GetComponent<TextMesh>("Word_HP_Num");
        TDynamicTextManager.Self.AddFont(mSoldierHp_Num);

        mSoldierAtk = gameObject.GetComponent<TextMesh>("Word_ATK");
        TDynamicTextManager.Self.AddFont(mSoldierAtk);
        mSoldierAtk.text = TUITextManager.Self.GetUIText(10034) + ":";

        mSoldierAtk_Num = gameObject.GetComponent<TextMesh>("Word_ATK_Num");
        TDynamicTextManager.Self.AddFont(mSoldierAtk_Num);

        mSoldierRhp = gameObject.GetComponent<TextMesh>("Word_ANA");
        TDynamicTextManager.Self.AddFont(mSoldierRhp);
        mSoldierRhp.text = TUITextManager.Self.GetUIText(10035) + ":";

        mSoldierRhp_Num = gameObject.GetComponent<TextMesh>("Word_ANA_Num");
        TDynamicTextManager.Self.AddFont(mSoldierRhp_Num);

        mBreakThrough = gameObject.GetComponent<UISprite>("BreakThrough");

        mSoldierNowExp = gameObject.GetComponent<TextMesh>("Word_NowEXP");
        TDynamicTextManager.Self.AddFont(mSoldierNowExp);
        mSoldierNowExp.text = TUITextManager.Self.GetUIText(10041) + ":";

        mSoldierNowExp_Num = gameObject.GetComponent<TextMesh>("Word_NowEXP_Num");
        TDynamicTextManager.Self.AddFont(mSoldierNowExp_Num);

        mSoldierNextLv = gameObject.GetComponent<TextMesh>("Word_NextLvUp");
        TDynamicTextManager.Self.AddFont(mSoldierNextLv);
        mSoldierNextLv.text = TUITextManager.Self.GetUIText(10042) + ":";

        mSoldierNextLvNeed = gameObject.GetComponent<TextMesh>("Word_Need");
        TDynamicTextManager.Self.AddFont(mSoldierNextLvNeed);
        // Shows a zero requirement until SetSoldierInfo writes the real remaining experience or
        // the text for the level cap.
        mSoldierNextLvNeed.text = TUITextManager.Self.GetUIText(10043) + "  0";

        mSoldierExpBar_Back = gameObject.GetComponent<UISprite>("Bar/Background");
        mSoldierExpBar_Fore = gameObject.GetComponent<UIFilledSprite>("Bar/Foreground");

        mSoldierCost = gameObject.GetComponent<TextMesh>("Word_Coin");
        TDynamicTextManager.Self.AddFont(mSoldierCost);
        mSoldierCost.text = TUITextManager.Self.GetUIText(10038) + ":";

        mSoldierCost_Num = gameObject.GetComponent<TextMesh>("Word_Coin_Num");
        TDynamicTextManager.Self.AddFont(mSoldierCost_Num);

        mSoldierSub_Word = gameObject.GetComponent<TextMesh>("Word_Source");
        TDynamicTextManager.Self.AddFont(mSoldierSub_Word);
        mSoldierSub_Word.text = TUITextManager.Self.GetUIText(10045).ToHtmlColor("#000000");

        mSoldierMixExp = gameObject.GetComponent<TextMesh>("Word_MixEXP");
        TDynamicTextManager.Self.AddFont(mSoldierMixExp);
        mSoldierMixExp.text = TUITextManager.Self.GetUIText(10039) + ":";

        mSoldierMixExp_Num = gameObject.GetComponent<TextMesh>("Word_MixEXP_Num");
        TDynamicTextManager.Self.AddFont(mSoldierMixExp_Num);
        #endregion

        // The containers are parented to this transform, so Free's Destroy also removes them.
        mSoldierPicMain = new GameObject("Soldier_Main");
        mSoldierPicMain.transform.parent = transform;
        mSoldierPicMain.transform.localScale = Vector3.one;
        mSoldierPicMain.transform.localPosition = new Vector3(-260, 105, 0);

        // Sub slot i goes to (-260 + 120*i, -144, 0); for example, i = 4 gives (220, -144, 0). The
        // count 5 is written into every loop in this class.
        mSoldierPicSub = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            mSoldierPicSub[i] = new GameObject("Soldier_" + i);
            mSoldierPicSub[i].transform.parent = transform;
            mSoldierPicSub[i].transform.localScale = Vector3.one;
            mSoldierPicSub[i].transform.localPosition = new Vector3(-260, -144, 0) + new Vector3(120, 0, 0) * i;
        }

        // Both arrays have length 5 to match the containers. mSoldierIndexSub starts at all zeros,
        // not -1.
        mSoldierIndexSub = new int[5];
        mPercentWord = new string[5];

        mWeaponAy = new UISprite[8];
        for (int i = 0; i < mWeaponAy.Length; i++)
        {
            // For i = 0 this finds "WeaponSort_1" and gives it sprite name "WeaponSort_10".
            // SetMixExp and FlashWeaponInfo build the same name with + 0, which gives the same
            // string.
            mWeaponAy[i] = this.GetComponent<UISprite>("WeaponSort_" + (i + 1));
            mWeaponAy[i].spriteName = "WeaponSort_" + (i + 1) + "0";
        }
    }

    ///<summary> Destory </summary> 
    public void Free()
    {
        // Destroys the whole panel object, including the soldier containers created in Init.
        Destroy(gameObject);
    }

    #region
    /// <summary>
    /// SetUiVipLevel runs before base.Show so the right button set is active when the panel
    /// appears. It passes "ShowFinish" as the method name given to the base show.
    /// </summary>
    public override void Show()
    {
        SetUiVipLevel();
        base.Show(gameObject, "ShowFinish");
    }

    /// <summary>
    /// Same as the parameterless Show, but the caller chooses the object and method name passed to
    /// base.Show.
    /// </summary>
    public override void Show(GameObject iObj, string iFuntionName)
    {
        SetUiVipLevel();
        base.Show(iObj, iFuntionName);
    }
    #endregion

    ///<summary> update Soldier Info </summary> 
    public void SoldierInfoToPowerMix()
    {
        // Makes this panel the current UI, shows it, turns the mix buttons back on and points the
        // back button at PowerMixToSoldierList.
        TMainUIManger.Self.mUI.mNowUI = this;
        Show(gameObject, "ShowFinish");

        SetMixButtonsEnabled(true);

        TMainUIManger.Self.BackBtn("PowerMixToSoldierList", gameObject, TUITextManager.Self.GetUIText(10027));
    }

    /// <summary>
    /// Back-button target. It reactivates the soldier list, returns to it under the name
    /// "PowerMixToSoldierList", hides this panel and sends a player action with StatusIcon.None.
    /// </summary>
    public void PowerMixToSoldierList(GameObject iGO)
    {
        TSoldierListManager.Self.mObj.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "PowerMixToSoldierList");

        UnShow();

        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);
    }

    /// <summary>
    /// Add-button target. It works like PowerMixToSoldierList but returns under the
    /// "PowerMixToSoldierList_ChooseSub" name and sends no player action message.
    /// </summary>
    public void PowerMixToSoldierList_ChooseSub(GameObject iGO)
    {
        TSoldierListManager.Self.mObj.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "PowerMixToSoldierList_ChooseSub");

        UnShow();
    }

    /// <summary>
    /// Entry when the list comes back after choosing subs. It uses the parameterless Show, so
    /// ShowFinish is passed as the method name.
    /// </summary>
    public void SoldierListToPowerMix_ChooseSub()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();

        SetMixButtonsEnabled(true);

        TMainUIManger.Self.BackBtn("PowerMixToSoldierList", gameObject, TUITextManager.Self.GetUIText(10027));
    }

    public void PowerMixToPowerMixAnimation()
    {
        // Counts filled sub slots. For example, {-1, 7, -1, -1, -1} gives num = 1 and the mix goes
        // ahead; all -1 returns with no effect.
        int num = 0;
        for (int i = 0; i < 5; i++)
        {
            if (mSoldierIndexSub[i] != -1)
                num++;
        }
        if (num <= 0)
            return;
        // In standalone mode it returns before the buttons are disabled, so the click does nothing
        // at all.
        if (CSystem.sStandaloneFlag)
        {
            return;
        }

        // Buttons turn off before either path. MixAnimationToPowerMix_OnFinish, OnMsgBoxOk or the
        // other entry methods turn them back on.
        SetMixButtonsEnabled(false);

        // While the PowerMix game mark is unset, the result is played locally at success level 1
        // with no server message. Otherwise a PowerMix message with 0 is sent; the VIP
        // confirmations send 1 and 2.
        if (!GManData.mPlayer.GameMark.Is((int)GameMark.PowerMix))
        {
            MNewUserGuide.Self.HideTeachUI();
            TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(1);
            MGameSys.DoStartCoroutine(PowerMixToPowerMixAnimation_Coroutine());
        }
        else
        {
            GMsgPowerMix.Send_PowerMix_Msg(0);
        }
    }

    /// <summary>
    /// Same empty-slot check as the plain mix, but with no standalone check. It asks for a charge
    /// with 1; OnVip3MixComfirm later sends the actual PowerMix message with 1.
    /// </summary>
    public void GoPowerMix_VIP3()
    {
        int num = 0;
        for (int i = 0; i < 5; i++)
        {
            if (mSoldierIndexSub[i] != -1)
                num++;
        }
        if (num <= 0)
            return;
        SetMixButtonsEnabled(false);

        GMsgPowerMix.Send_AskPowerMixCharge_Msg(1);
    }

    /// <summary>
    /// Same as GoPowerMix_VIP3 but uses 2 for both the charge request and, in OnVip5MixComfirm, the
    /// mix message.
    /// </summary>
    public void GoPowerMix_VIP5()
    {
        int num = 0;
        for (int i = 0; i < 5; i++)
        {
            if (mSoldierIndexSub[i] != -1)
                num++;
        }
        if (num <= 0)
            return;
        SetMixButtonsEnabled(false);

        GMsgPowerMix.Send_AskPowerMixCharge_Msg(2);
    }

    ///<summary> Play Animation </summary> 
    public IEnumerator PowerMixToPowerMixAnimation_Coroutine()
    {
        int subCount = 0;

        // Turns on the animation object and passes it the main soldier, waiting for SetSoldierInfo
        // on the animation UI to finish before the subs are added.
        TSoldierPowerMixManager.Self.mAnimationObj.SetActive(true);
        TSaveItem aItem = GManData.mPlayer.ItemAy[mSoldierIndexMain];
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(aItem.ID);
        yield return MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mAnimationUI.SetSoldierInfo(aItem.ID, aItem.Mark));

        // Clears the animation's sub icons and particle flag so nothing carries over from an
        // earlier mix.
        TSoldierPowerMixManager.Self.mAnimationUI.ClearSub();
        TSoldierPowerMixManager.Self.mAnimationUI.mShowParticleAfter = false;
        // Adds one icon per filled slot, waiting for each, and keeps the slot index i so icons
        // stay in their original positions. subCount ends as the number of filled slots.
        for (int i = 0; i < 5; i++)
        {
            if (mSoldierIndexSub[i] != -1)
            {
                TSaveItem aSubItem = GManData.mPlayer.ItemAy[mSoldierIndexSub[i]];
                TFileMonsterDataC aSubData = TFileMonster.Self.mMonster.FindData(aSubItem.ID);
                yield return MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mAnimationUI.SetSoldierIconSub((int)aSubItem.ID, i));
                subCount++;
                // Sets mShowParticleAfter when the main soldier lacks the Fixed mark and a sub
                // with the same SEM has it. This is the same Fixed-unlock case that shows
                // mBreakThrough in SetMixExp.
                if (!aItem.Mark.Is((int)StrengthMark.Fixed) &&
                    aSubData.SEM == aData.SEM &&
                    aSubItem.Mark.Is((int)StrengthMark.Fixed))
                {
                    TSoldierPowerMixManager.Self.mAnimationUI.mShowParticleAfter = true;
                }
            }
        }
        TSoldierPowerMixManager.Self.mAnimationUI.mSubCount = subCount;

        // Refreshes the main slot through the manager's panel reference before any sub items are
        // removed.
        yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Self.mUI.SetSoldierInfo( TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain ));

        // Removes each used sub item from player data. This must happen before ClearSub, because
        // ClearSub overwrites every index with -1 and the items could no longer be found.
        for (int i = 0; i < 5; i++)
        {
            if (TSoldierPowerMixManager.Self.mUI.mSoldierIndexSub[i] != -1)
            {
                GManData.RemoveItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexSub[i]);
            }
        }
        // Empties the sub slots. ClearSub also calls SetCost(0) and SetMixExp(0), which refreshes
        // the labels and marker.
        TSoldierPowerMixManager.Self.mUI.ClearSub();

        // Resets selection, icon state, box count and the sub-choice info in the soldier list,
        // since the items it showed are gone.
        TSoldierListManager.Self.mUI.ClearMultiSelection();
        TSoldierListManager.Self.mUI.ResetIconState();
        TSoldierListManager.Self.mUI.UpdateBoxNum();
        TSoldierListManager.Self.mUI.UpdatePanel2Info_PowerMixChooseSub();

        // Each team build manager may not exist, so Self is checked before its mIsBuild flag is
        // cleared.
        if (TTeamBuildManager.Self != null)
            TTeamBuildManager.Self.mUI.mIsBuild = false;
        if (TPVPTeamBuildManager.Self != null)
            TPVPTeamBuildManager.Self.mUI.mIsBuild = false;

        // Hands control to the animation object under the "PowerMixToPowerMixAnimation" name and
        // hides this panel. MixAnimationToPowerMix_OnFinish brings the panel back.
        TMainUIManger.Self.mUI.RetrunBack(TSoldierPowerMixManager.Self.mAnimationObj, "PowerMixToPowerMixAnimation");
        UnShow();
    }

    ///<summary> Animation OnFinish Event </summary> 
    public void MixAnimationToPowerMix_OnFinish()
    {
        // Called when the animation finishes. It restores this panel as the current UI with
        // buttons enabled and the back button pointing at PowerMixToSoldierList.
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();

        SetMixButtonsEnabled(true);

        TMainUIManger.Self.BackBtn("PowerMixToSoldierList", gameObject, TUITextManager.Self.GetUIText(10027));
    }

    ///<summary> SetSoldierInfo </summary> 
    public IEnumerator SetSoldierInfo(int iIndex)
    {
        TSaveItem aItem = GManData.mPlayer.ItemAy[iIndex];

        // Zeroed first so an empty item leaves the current values at 0 for SetMixExp and
        // FlashBaseInfo.
        mNowLv = 0;
        mNowHp = 0;
        mNowAtk = 0;
        mNowRhp = 0;

        // Empty Sprite.
        if (aItem.ID == 0)
        {
            // An ID of 0 marks an empty item: the picture is hidden, the main index becomes -1 and
            // nothing else is updated.
            mSoldierPicMain.SetActive(false);
            mSoldierIndexMain = -1;
            yield break;
        }

        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aItem.ID);

        // Empty objects stand in for unequipped slots, so every CalcToolStats call below gets an
        // object even when nothing is equipped.
        TSaveEItem aWeaponItem = new TSaveEItem();
        TSaveEItem aSubWeaponItem = new TSaveEItem();
        TWeaponRefineStatusAdd aWeaponRefineData = new TWeaponRefineStatusAdd();
        TWeaponRefineStatusAdd aSubWeaponRefineData = new TWeaponRefineStatusAdd();
        TFileEquipDataC aWeaponData = new TFileEquipDataC();
        TFileEquipDataC aSubWeaponData = new TFileEquipDataC();

        TSaveEItem aEquipItem = new TSaveEItem();
        TWeaponRefineStatusAdd aEquipRefineData = new TWeaponRefineStatusAdd();
        TFileEquipDataC aEquipData = new TFileEquipDataC();

        TSaveEItem aItemItem = new TSaveEItem();
        TWeaponRefineStatusAdd aItemRefineData = new TWeaponRefineStatusAdd();
        TFileEquipDataC aItemData = new TFileEquipDataC();

        // EquipAy[0] and Equip2 hold 1-based EItemAy indexes, with values ≤ 0 meaning empty. The
        // four branches cover each pair and pass 0 as the picture ID for an empty slot. For
        // example, EquipAy[0] = 3 reads EItemAy[2].
        if (aItem.EquipAy[0] <= 0 && aItem.Equip2 <= 0)
        {
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicMain,
                                                                              (int)aItem.ID,
                                                                              true,
                                                                              true,
                                                                              aItem.Lv,
                                                                              0,
                                                                              0,
                                                                              aItem.FWP,
                                                                              aItem.EMK,
                                                                              aItem.Mark,
                                                                              aItem.Mark2,
                                                                              aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
        }
        else if (aItem.EquipAy[0] <= 0 && aItem.Equip2 > 0)
        {
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicMain,
                                                                                (int)aItem.ID,
                                                                                true,
                                                                                true,
                                                                                aItem.Lv,
                                                                                0,
                                                                                GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID,
                                                                                aItem.FWP,
                                                                                aItem.EMK,
                                                                                aItem.Mark,
                                                                                aItem.Mark2,
                                                                                aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));

            // Equip2's data is kept only to add its tool stats to attack below.
            aSubWeaponData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID);
            aSubWeaponItem = GManData.mPlayer.EItemAy[aItem.Equip2 - 1];
            aSubWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSubWeaponItem.AddLv);
        }
        else if (aItem.EquipAy[0] > 0 && aItem.Equip2 <= 0)
        {
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicMain,
                                                                              (int)aItem.ID,
                                                                              true,
                                                                              true,
                                                                              aItem.Lv,
                                                                              GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID,
                                                                              0,
                                                                              aItem.FWP,
                                                                              aItem.EMK,
                                                                              aItem.Mark,
                                                                              aItem.Mark2,
                                                                              aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));

            aWeaponData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID);
            aWeaponItem = GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1];
            aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aWeaponItem.AddLv);
        }
        else
        {//EquipAy[0] > 0.
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicMain,
                                                              (int)aItem.ID,
                                                              true,
                                                              true,
                                                              aItem.Lv,
                                                              GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID,
                                                              GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID,
                                                              aItem.FWP,
                                                              aItem.EMK,
                                                              aItem.Mark,
                                                              aItem.Mark2,
                                                              aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));

            aWeaponData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID);
            aWeaponItem = GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1];
            aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aWeaponItem.AddLv);

            aSubWeaponData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID);
            aSubWeaponItem = GManData.mPlayer.EItemAy[aItem.Equip2 - 1];
            aSubWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSubWeaponItem.AddLv);
        }

        // EquipAy[1] adds to HP and EquipAy[2] adds to Rhp. These slots use != 0 as the test,
        // while the first two slots use ≤ 0.
        if (aItem.EquipAy[1] != 0)
        {
            aEquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.EquipAy[1] - 1].ID);
            aEquipItem = GManData.mPlayer.EItemAy[aItem.EquipAy[1] - 1];
            aEquipRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEquipItem.AddLv);
        }

        if (aItem.EquipAy[2] != 0)
        {
            aItemData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.EquipAy[2] - 1].ID);
            aItemItem = GManData.mPlayer.EItemAy[aItem.EquipAy[2] - 1];
            aItemRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aItemItem.AddLv);
        }

        mSoldierName.text = TUITextManager.Self.GetUIText(aMonsterData.NameID);

        mNowLv = aItem.Lv;
        mSoldierLv_Num.text = aItem.Lv.ToString();

        mSoldierPicMain.SetActive(true);
        // The index is stored only now, after every yield, so mSoldierIndexMain keeps its old
        // value while the picture is loading.
        mSoldierIndexMain = iIndex;

        // Each stat is CalcStats on the monster's base, max and growth values at the item's level,
        // plus tool stats. The final argument is 0 for HP, 1 for attack and 2 for Rhp.
        mNowHp = Puzzle.CalcStats(aMonsterData.HP, aMonsterData.MHP, aMonsterData.HPM, aItem.Lv, aMonsterData.MLV, aItem.Mark, aItem.HpBonus, 0)
               + Puzzle.CalcToolStats(aEquipData, aEquipRefineData, aEquipItem);

        // Attack adds tool stats from both EquipAy[0] and Equip2.
        mNowAtk = Puzzle.CalcStats(aMonsterData.ATB, aMonsterData.MAT, aMonsterData.ATM, aItem.Lv, aMonsterData.MLV, aItem.Mark, aItem.AtkBonus, 1)
                + Puzzle.CalcToolStats(aWeaponData, aWeaponRefineData, aWeaponItem)
                + Puzzle.CalcToolStats(aSubWeaponData, aSubWeaponRefineData, aSubWeaponItem);

        mNowRhp = Puzzle.CalcStats(aMonsterData.REB, aMonsterData.MRE, aMonsterData.REM, aItem.Lv, aMonsterData.MLV, aItem.Mark, aItem.RhpBonus, 2)
                + Puzzle.CalcToolStats(aItemData, aItemRefineData, aItemItem);

        mSoldierRhp_Num.text = mNowRhp.ToString();
        mSoldierAtk_Num.text = mNowAtk.ToString();
        mSoldierHp_Num.text = mNowHp.ToString();
        mSoldierNowExp_Num.text = aItem.Experience.ToString();

        // Counts the set bits of EMK over bits 0 to 7. For example, EMK = 5 (bits 0 and 2) gives
        // aCount = 2.
        int aCount = 0;
        for (int i = 0; i < 8; i++)
        {
            byte aByte = Convert.ToByte(Mathf.Pow(2, i));

            if ((aItem.EMK & aByte) != 0)
            {
                aCount++;
            }
        }

        // Level cap = NLLV + aCount * LLVR, limited to MLLV. With NLLV 30, LLVR 5 and aCount 2,
        // the result is 40; if MLLV is 35, it becomes 35.
        int aLV = aMonsterData.NLLV + aCount * aMonsterData.LLVR;
        aLV = Mathf.Min(aLV, aMonsterData.MLLV);

        // Below the cap, the text shows experience still needed for Lv + 1, and the bar shows
        // progress between the two thresholds.
        if (aItem.Lv < aLV)
        {
            int aNextExp = Puzzle.CalcExperience(Convert.ToInt32(aMonsterData.EXP),Convert.ToInt32(aItem.Lv + 1));
            int aDiffer = aNextExp - Convert.ToInt32(aItem.Experience);

            int aDiffer2 = aNextExp - Puzzle.CalcExperience(Convert.ToInt32(aMonsterData.EXP), Convert.ToInt32(aItem.Lv));

            // If CalcExperience gives 1000 for the next level and 600 for the current one, and
            // Experience is 800, then aDiffer = 200, aDiffer2 = 400 and the fill is 1 - 0.5 = 0.5.
            float aBarPos = 1 - Convert.ToSingle(aDiffer) / Convert.ToSingle(aDiffer2);

            mSoldierNextLvNeed.text = TUITextManager.Self.GetUIText(10043) + "  " + aDiffer.ToString();
            mSoldierExpBar_Fore.fillAmount = aBarPos;
        }
        else
        {
            // At or above the cap, the need text is replaced and the bar is shown full.
            mSoldierNextLvNeed.text = TUITextManager.Self.GetUIText(10221);
            mSoldierExpBar_Fore.fillAmount = 1;
        }
    }

    public IEnumerator SetSoldierInfo_Sub(int iIndex, int iSubIndex)
    {
        // Fills one sub slot. iSubIndex selects the container from 0 to 4, and iIndex is the
        // ItemAy entry.
        TSaveItem aItem = GManData.mPlayer.ItemAy[iIndex];

        // An empty item hides the slot and marks it -1 so the mix counts and loops skip it.
        if (aItem.ID == 0)
        {
            mSoldierPicSub[iSubIndex].SetActive(false);
            mSoldierIndexSub[iSubIndex] = -1;
            yield break;
        }

        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aItem.ID);
        // Sub pictures are drawn with no equipment, passing 0 for both weapon IDs.
        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicSub[iSubIndex],
                                                                            (int)aItem.ID,
                                                                            true,
                                                                            true,
                                                                            aItem.Lv,
                                                                            0,
                                                                            0,
                                                                            aItem.FWP,
                                                                            aItem.EMK,
                                                                            aItem.Mark,
                                                                            aItem.Mark2,
                                                                            aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));

        mSoldierPicSub[iSubIndex].SetActive(true);
        mSoldierIndexSub[iSubIndex] = iIndex;

        // Attaches a PingPongTweenAlpha to the frame's USE child, which holds the percentage
        // label.
        mSoldierPicSub[iSubIndex].AddComponent<PingPongTweenAlpha>("SoldierFrame_1/USE");
        // Reads the main soldier's data through mSoldierIndexMain, so the main slot must be filled
        // before any sub slot.
        TFileMonsterDataC aMainData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[mSoldierIndexMain].ID);
        // A sub matches when it shares a nonzero SEM with the main soldier, or when it is in the
        // Totem group with an equal EME. Only a match gets a percentage label here.
        if ((aMonsterData.SEM == aMainData.SEM && aMonsterData.SEM != 0) ||
            (aMonsterData.GRP == (int)ECardGroup.Totem && aMonsterData.EME == aMainData.EME))
        {
            string aStr;

            // The percentage is STAR times 10%, for STAR from 1 to 8. For example, STAR 3 gives
            // "30%"; any other value gives empty text.
            switch (aMonsterData.STAR)
            {
                case 1: aStr = "10%"; break;
                case 2: aStr = "20%"; break;
                case 3: aStr = "30%"; break;
                case 4: aStr = "40%"; break;
                case 5: aStr = "50%"; break;
                case 6: aStr = "60%"; break;
                case 7: aStr = "70%"; break;
                case 8: aStr = "80%"; break;
                default: aStr = string.Empty; break;
            }

            mPercentWord[iSubIndex] = aStr;

            // The label changes only if both the SoldierFrame_1 child and its USE label exist in
            // the drawn picture.
            Transform aTrans = mSoldierPicSub[iSubIndex].FindChild("SoldierFrame_1");

            if (aTrans != null)
            {
                UILabel aLabel = mSoldierPicSub[iSubIndex].GetComponent<UILabel>("SoldierFrame_1/USE");

                if (aLabel != null)
                {
                    aLabel.text = mPercentWord[iSubIndex];
                    aLabel.color = Color.cyan;

                    aLabel.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Takes the experience the chosen subs would give and rebuilds every preview value from the
    /// current slots. ClearSub calls it with 0 to reset the display.
    /// </summary>
    public void SetMixExp(int iExp)
    {
        mMixExp = iExp;
        mSoldierMixExp_Num.text = iExp.ToString();

        mPredictLv = 0;
        mPredictHp = 0;
        mPredictAtk = 0;
        mPredictRhp = 0;

        // The marker is hidden first and only shown again by the checks below. With no main
        // soldier it stays hidden, and only the experience label and zeroed predictions are
        // updated.
        mBreakThrough.gameObject.SetActive(false);

        bool aUnlockMark = false;

        if (mSoldierIndexMain != -1)
        {
            TSaveItem aItem = GManData.mPlayer.ItemAy[mSoldierIndexMain];
            TFileMonsterDataC aMonsterMainData = TFileMonster.Self.mMonster.FindData(aItem.ID);

            int aCount = 0;
            for (int i = 0; i < 8; i++)
            {
                byte aByte = System.Convert.ToByte(Mathf.Pow(2, i));

                if ((aItem.EMK & aByte) != 0)
                {
                    aCount++;
                }
            }

            // Same cap formula as in SetSoldierInfo, recomputed from the main item's current EMK.
            int aLV = aMonsterMainData.NLLV + aCount * aMonsterMainData.LLVR;
            aLV = Mathf.Min(aLV, aMonsterMainData.MLLV);

            if (aItem.Lv < aLV)
            {
                int aNextExp = Puzzle.CalcExperience(Convert.ToInt32(aMonsterMainData.EXP), Convert.ToInt32(aItem.Lv + 1));
                // Same bar formula as SetSoldierInfo, but iExp is added to Experience first. Using
                // the earlier numbers with iExp = 100, aDiffer = 100 and the fill is 0.75.
                int aDiffer = aNextExp - (Convert.ToInt32(aItem.Experience) + iExp);

                int aDiffer2 = aNextExp - Puzzle.CalcExperience(Convert.ToInt32(aMonsterMainData.EXP), Convert.ToInt32(aItem.Lv));

                float aBarPos = 1 - Convert.ToSingle(aDiffer) / Convert.ToSingle(aDiffer2);

                mSoldierExpBar_Fore.fillAmount = aBarPos;
            }
            else
            {
                // At the cap the bar is drawn empty here, while SetSoldierInfo draws it full.
                mSoldierExpBar_Fore.fillAmount = 0;
            }

            mNowEmk = aItem.EMK;
            // Rebuilt from zero on every call, so removing a sub also removes the EMK bits it
            // added.
            mPredictEmk = 0;

            for (int i = 0; i < mSoldierIndexSub.Length; i++)
            {
                if (mSoldierIndexSub[i] >= 0)
                {
                    TSaveItem aSubItem = GManData.mPlayer.ItemAy[mSoldierIndexSub[i]];
                    TFileMonsterDataC aMonsterSubData = TFileMonster.Self.mMonster.FindData(aSubItem.ID);

                    // Only subs with the same SEM add to the EMK prediction and the Fixed unlock,
                    // whether or not that SEM is 0.
                    if (aMonsterMainData.SEM == aMonsterSubData.SEM)
                    {
                        // XOR keeps bits where the two soldiers differ. For example, main 0b0011
                        // and sub 0b0110 give 0b0101, which is ORed into mPredictEmk.
                        byte aByte = Convert.ToByte(aItem.EMK ^ aSubItem.EMK);
                        if (aByte != 0)
                        {
                            mPredictEmk = Convert.ToByte(mPredictEmk | aByte);
                        }

                        // A Fixed-marked sub with the same SEM sets aUnlockMark, which later shows
                        // mBreakThrough if the main soldier is not already Fixed.
                        if (aSubItem.Mark.Is((int)StrengthMark.Fixed))
                        {
                            aUnlockMark = true;
                        }
                    }

                    // Recomputes every filled slot's percentage label with the same match rule as
                    // SetSoldierInfo_Sub. Non-matching subs have their label hidden and their text
                    // cleared.
                    if (mSoldierIndexMain != -1)
                    {
                        // USE
                        if ((aMonsterMainData.SEM == aMonsterSubData.SEM &&
                             aMonsterSubData.SEM != 0) ||
                            (aMonsterSubData.GRP == (int)ECardGroup.Totem &&
                             aMonsterMainData.EME == aMonsterSubData.EME))
                        {
                            string aStr;

                            switch (aMonsterSubData.STAR)
                            {
                                case 1: aStr = "10%"; break;
                                case 2: aStr = "20%"; break;
                                case 3: aStr = "30%"; break;
                                case 4: aStr = "40%"; break;
                                case 5: aStr = "50%"; break;
                                case 6: aStr = "60%"; break;
                                case 7: aStr = "70%"; break;
                                case 8: aStr = "80%"; break;
                                default: aStr = string.Empty; break;
                            }

                            mPercentWord[i] = aStr;

                            Transform aTrans = mSoldierPicSub[i].FindChild("SoldierFrame_1");

                            if (aTrans != null)
                            {
                                UILabel aLabel = mSoldierPicSub[i].GetComponent<UILabel>("SoldierFrame_1/USE");

                                if (aLabel != null)
                                {
                                    aLabel.text = mPercentWord[i];
                                    aLabel.color = Color.cyan;

                                    aLabel.gameObject.SetActive(true);
                                }
                            }
                        }
                        // !USE
                        else
                        {
                            mPercentWord[i] = string.Empty;

                            Transform aTrans = mSoldierPicSub[i].FindChild("SoldierFrame_1");

                            if (aTrans != null)
                            {
                                UILabel aLabel = mSoldierPicSub[i].GetComponent<UILabel>("SoldierFrame_1/USE");

                                if (aLabel != null)
                                {
                                    aLabel.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        mPercentWord[i] = string.Empty;
                    }
                }
            }

            // Shows the marker only if the prediction adds a bit the main soldier lacks. With main
            // 0b0011 and prediction 0b0101, the OR is 0b0111, so it shows; a prediction of 0b0001
            // adds nothing and it stays hidden.
            if ((mPredictEmk | mNowEmk) != mNowEmk)
            {
                if (mPredictEmk != 0)
                {
                    mBreakThrough.gameObject.SetActive(true);
                }
                else
                {
                    mBreakThrough.gameObject.SetActive(false);
                }
            }
            else
            {
                mBreakThrough.gameObject.SetActive(false);
            }

            // Checked after the EMK rule, so an unlockable Fixed mark shows the marker even when
            // no EMK bit is added.
            if (!aItem.Mark.Is((int)StrengthMark.Fixed) && aUnlockMark)
            {
                mBreakThrough.gameObject.SetActive(true);
            }

            // Resets weapon sprites to the current EMK so each preview cycle starts from the real
            // state.
            for (int i = 0; i < mWeaponAy.Length; i++)
            {
                mWeaponAy[i].spriteName = "WeaponSort_" + (i + 1) + 0;

                if (mNowEmk.Is(i))
                {
                    mWeaponAy[i].color = Color.green;
                }
                else
                {
                    mWeaponAy[i].color = Color.white;
                }
            }

            // Restores the current values on the labels; FlashBaseInfo then switches to predicted
            // values on later ticks.
            mSoldierLv_Num.text = mNowLv.ToString();
            mSoldierRhp_Num.text = mNowRhp.ToString();
            mSoldierAtk_Num.text = mNowAtk.ToString();
            mSoldierHp_Num.text = mNowHp.ToString();

            // The predicted level comes from total experience after the mix. For example, 800 +
            // 500 = 1300 is passed to CalcCurrentLv with the monster's EXP.
            int aExp = Convert.ToInt32(aItem.Experience) + iExp;
            mPredictLv = Puzzle.CalcCurrentLv(aExp, Convert.ToInt32(aMonsterMainData.EXP));

            // No level gain sets mPredictLv to 0 and returns before the timer reset.
            // FlashWeaponInfo can still show a nonzero mPredictEmk.
            if (mPredictLv <= aItem.Lv)
            {
                mPredictLv = 0;

                return;
            }

            // The prediction is limited to the cap; for example, a predicted 12 with cap 11
            // becomes 11. A soldier already at the cap gets no level preview.
            if (mPredictLv >= aLV)
            {
                if (aItem.Lv >= aLV)
                {
                    mPredictLv = 0;

                    return;
                }

                mPredictLv = aLV;
            }

            // Tool data is looked up from EquipAy[0], [1] and [2] only; Equip2's tool stats are
            // not added to the predicted attack here.
            TSaveEItem aWeaponItem = new TSaveEItem();
            TWeaponRefineStatusAdd aWeaponRefineData = new TWeaponRefineStatusAdd();
            TFileEquipDataC aWeaponData = new TFileEquipDataC();

            TSaveEItem aEquipItem = new TSaveEItem();
            TWeaponRefineStatusAdd aEquipRefineData = new TWeaponRefineStatusAdd();
            TFileEquipDataC aEquipData = new TFileEquipDataC();

            TSaveEItem aItemItem = new TSaveEItem();
            TWeaponRefineStatusAdd aItemRefineData = new TWeaponRefineStatusAdd();
            TFileEquipDataC aItemData = new TFileEquipDataC();

            if (aItem.EquipAy[0] != 0)
            {
                aWeaponData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID);
                aWeaponItem = GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1];
                aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aWeaponItem.AddLv);
            }

            if (aItem.EquipAy[1] != 0)
            {
                aEquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.EquipAy[1] - 1].ID);
                aEquipItem = GManData.mPlayer.EItemAy[aItem.EquipAy[1] - 1];
                aEquipRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEquipItem.AddLv);
            }

            if (aItem.EquipAy[2] != 0)
            {
                aItemData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aItem.EquipAy[2] - 1].ID);
                aItemItem = GManData.mPlayer.EItemAy[aItem.EquipAy[2] - 1];
                aItemRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aItemItem.AddLv);
            }

            // Same stat formulas as SetSoldierInfo, evaluated at mPredictLv instead of the item's
            // level.
            mPredictHp = Puzzle.CalcStats(Convert.ToInt32(aMonsterMainData.HP), Convert.ToInt32(aMonsterMainData.MHP),
                                  Convert.ToInt32(aMonsterMainData.HPM), mPredictLv, Convert.ToInt32(aMonsterMainData.MLV),
                                  aItem.Mark, aItem.HpBonus, 0)
                       + Puzzle.CalcToolStats(aEquipData, aEquipRefineData, aEquipItem);

            mPredictAtk = Puzzle.CalcStats(Convert.ToInt32(aMonsterMainData.ATB), Convert.ToInt32(aMonsterMainData.MAT),
                                  Convert.ToInt32(aMonsterMainData.ATM), mPredictLv, Convert.ToInt32(aMonsterMainData.MLV),
                                  aItem.Mark, aItem.AtkBonus, 1)
                        + Puzzle.CalcToolStats(aWeaponData, aWeaponRefineData, aWeaponItem);

            mPredictRhp = Puzzle.CalcStats(Convert.ToInt32(aMonsterMainData.REB), Convert.ToInt32(aMonsterMainData.MRE),
                                  Convert.ToInt32(aMonsterMainData.REM), mPredictLv, Convert.ToInt32(aMonsterMainData.MLV),
                                  aItem.Mark, aItem.RhpBonus, 2)
                        + Puzzle.CalcToolStats(aItemData, aItemRefineData, aItemItem);
            // Restarts the flash cycle with mPredictOn true. The current values stay up for about
            // two seconds, then the first tick shows the predicted values.
            mTimer = 0;
            mPredictOn = true;
        }
    }

    public void SetCost(int iCost)
    {
        mCost = iCost;
        mSoldierCost_Num.text = iCost.ToString();
    }

    /// <summary>
    /// Clears only the main slot. Sub slots and the preview values are left unchanged.
    /// </summary>
    public void ClearMain()
    {
        mSoldierPicMain.SetActive(false);
        mSoldierIndexMain = -1;
    }

    public void ClearSub()
    {
        // Hides all five sub slots and marks them -1, then resets cost and preview. SetMixExp(0)
        // then finds no sub with an index ≥ 0.
        for (int i = 0; i < 5; i++)
        {
            mSoldierPicSub[i].SetActive(false);
            mSoldierIndexSub[i] = -1;
        }

        SetCost(0);
        SetMixExp(0);
    }

    /// <summary>
    /// Runs every frame. Each time more than 2 seconds have built up, both flash methods run once
    /// and mPredictOn flips, so the display switches about every two seconds.
    /// </summary>
    void Update()
    {
        mTimer += Time.deltaTime;

        if (mTimer > 2)
        {
            FlashBaseInfo();
            FlashWeaponInfo();

            mTimer = 0;
            mPredictOn = !mPredictOn;
        }
    }

    /// <summary>
    /// Does nothing when there is no level gain. Otherwise it writes predicted values in a
    /// rich-text color tag or restores the plain current values, depending on mPredictOn.
    /// </summary>
    private void FlashBaseInfo()
    {
        if (mPredictLv == 0)
        {
            return;
        }

        if (mPredictOn)
        {
            mSoldierLv_Num.text = "<color=#80FC7A>" + mPredictLv + "</color>";
            mSoldierRhp_Num.text = "<color=#80FC7A>" + mPredictRhp + "</color>";
            mSoldierAtk_Num.text = "<color=#80FC7A>" + mPredictAtk + "</color>";
            mSoldierHp_Num.text = "<color=#80FC7A>" + mPredictHp + "</color>";
        }
        else
        {
            mSoldierLv_Num.text = mNowLv.ToString();
            mSoldierRhp_Num.text = mNowRhp.ToString();
            mSoldierAtk_Num.text = mNowAtk.ToString();
            mSoldierHp_Num.text = mNowHp.ToString();
        }
    }

    /// <summary>
    /// Does nothing when no EMK bit is predicted. In the predicted phase, a sprite is green if
    /// either the predicted or the current EMK has index i; otherwise only the current EMK counts.
    /// </summary>
    private void FlashWeaponInfo()
    {
        if (mPredictEmk == 0)
        {
            return;
        }

        if (mPredictOn)
        {
            for (int i = 0; i < mWeaponAy.Length; i++)
            {
                mWeaponAy[i].spriteName = "WeaponSort_" + (i + 1) + 0;

                if (mPredictEmk.Is(i) ||
                    mNowEmk.Is(i))
                {
                    mWeaponAy[i].color = Color.green;
                }
                else
                {
                    mWeaponAy[i].color = Color.white;
                }
            }
        }
        else
        {
            for (int i = 0; i < mWeaponAy.Length; i++)
            {
                mWeaponAy[i].spriteName = "WeaponSort_" + (i + 1) + 0;

                if (mNowEmk.Is(i))
                {
                    mWeaponAy[i].color = Color.green;
                }
                else
                {
                    mWeaponAy[i].color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Enables all Add and Mix button sets again.
    /// </summary>
    public void OnMsgBoxOk()
    {
        SetMixButtonsEnabled(true);
    }

    /// <summary>
    /// Changes only the enabled flag of the message components, not their visibility, so hidden
    /// sets are toggled too and stay in step with the visible one.
    /// </summary>
    private void SetMixButtonsEnabled(bool iEnabled)
    {
        mAddBtnEvent.enabled = iEnabled;
        mMixBtnEvent.enabled = iEnabled;
        mAddBtn3Event.enabled = iEnabled;
        mMixBtn3Event.enabled = iEnabled;
        mVip3MixBtn3Event.enabled = iEnabled;
        mAddBtn4Event.enabled = iEnabled;
        mMixBtn4Event.enabled = iEnabled;
        mVip3MixBtn4Event.enabled = iEnabled;
        mVip5MixBtn4Event.enabled = iEnabled;
    }

    /// <summary>
    /// Sends the PowerMix message with 1 after the charge asked for in GoPowerMix_VIP3 is
    /// confirmed. It does not check the sub slots again.
    /// </summary>
    public void OnVip3MixComfirm()
    {
        GMsgPowerMix.Send_PowerMix_Msg(1);
    }

    /// <summary>
    /// Sends the PowerMix message with 2 after the charge asked for in GoPowerMix_VIP5 is
    /// confirmed.
    /// </summary>
    public void OnVip5MixComfirm()
    {
        GMsgPowerMix.Send_PowerMix_Msg(2);
    }

    /// <summary>
    /// The method named in Show's base call. While the PowerMix game mark is unset, it moves the
    /// tutorial from step Run3_3 to Run3_4 or from Run3_5 to Run3_6; any other step is left as it
    /// is.
    /// </summary>
    public void ShowFinish()
    {
        if (!GManData.mPlayer.GameMark.Is((int)GameMark.PowerMix))
        {
            if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_3)
            {
                MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_4;
            }
            else if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_5)
            {
                MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_6;
            }
        }
    }

    /// <summary>
    /// Chooses one of the three button sets from the player's VIP level.
    /// </summary>
    private void SetUiVipLevel()
    {
        int aCellView = GManData.mPlayer.KeepData.VIP;
        // While the PowerMix game mark is unset, the level is treated as 0, so only the plain Add
        // and Mix buttons appear during the tutorial.
        if (!GManData.mPlayer.GameMark.Is((int)GameMark.PowerMix))
        {
            aCellView = 0;
        }

        // VIP 5 or more shows the _4 set with Add, Mix, Perfect and Success buttons. VIP 3 or 4
        // shows the _3 set without Success. Lower levels show the plain set. For example, VIP 4
        // gives the _3 set.
        if (aCellView >= 5)
        {
            mAddBtnEvent.gameObject.SetActive(false);
            mAddBtn3Event.gameObject.SetActive(false);
            mAddBtn4Event.gameObject.SetActive(true);

            mMixBtnEvent.gameObject.SetActive(false);
            mMixBtn3Event.gameObject.SetActive(false);
            mMixBtn4Event.gameObject.SetActive(true);

            mVip3MixBtn3Event.gameObject.SetActive(false);
            mVip3MixBtn4Event.gameObject.SetActive(true);

            mVip5MixBtn4Event.gameObject.SetActive(true);
        }
        else if (aCellView >= 3)
        {
            mAddBtnEvent.gameObject.SetActive(false);
            mAddBtn3Event.gameObject.SetActive(true);
            mAddBtn4Event.gameObject.SetActive(false);

            mMixBtnEvent.gameObject.SetActive(false);
            mMixBtn3Event.gameObject.SetActive(true);
            mMixBtn4Event.gameObject.SetActive(false);

            mVip3MixBtn3Event.gameObject.SetActive(true);
            mVip3MixBtn4Event.gameObject.SetActive(false);

            mVip5MixBtn4Event.gameObject.SetActive(false);
        }
        else
        {
            mAddBtnEvent.gameObject.SetActive(true);
            mAddBtn3Event.gameObject.SetActive(false);
            mAddBtn4Event.gameObject.SetActive(false);

            mMixBtnEvent.gameObject.SetActive(true);
            mMixBtn3Event.gameObject.SetActive(false);
            mMixBtn4Event.gameObject.SetActive(false);

            mVip3MixBtn3Event.gameObject.SetActive(false);
            mVip3MixBtn4Event.gameObject.SetActive(false);

            mVip5MixBtn4Event.gameObject.SetActive(false);
        }
    }
}
