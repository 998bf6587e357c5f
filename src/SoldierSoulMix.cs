/*
 * Runs a soldier soul-mix panel. One main soldier from the player's item array is shown with its
 * level, computed HP, attack and heal values, weapon-sort icons and up to three awakening skills,
 * and up to five material soldiers are shown in slots along the bottom. Init must run first,
 * because it looks up the child widgets, creates the picture holders and allocates the slot and
 * awakening arrays that the other methods read. SetSelectSoldier fills the slot arrays,
 * ClearChoose resets them, and CountMixChance, SendMixMessage and SoldierSoulMix_Coroutine read
 * them. The Open and Super buttons check the state and then build and send a mix packet;
 * SoldierSoulMix_Coroutine later plays the result animation, removes the material items and
 * empties the slots.
 */
using UnityEngine;
using System.Collections;

public class SoldierSoulMix : MBaseUI
{
    /// <summary>
    /// Holder for the main soldier's picture. Init creates it and SetSoldierInfo draws into it.
    /// </summary>
    GameObject mSoldierPic = null;
    /// <summary>
    /// The main soldier that SetSoldierInfo last accepted. mIndex is its position in
    /// GManData.mPlayer.ItemAy, which SendMixMessage and SoldierSoulMix_Coroutine use to read it
    /// back.
    /// </summary>
    public TSaveItem mItem;
    public int mIndex;

    //部隊名稱
    TextMesh mNameStr = null;

    //等級
    TextMesh mLvStr = null;
    TextMesh mLvNumStr = null;

    //體力
    TextMesh mHpStr = null;
    TextMesh mHpNumStr = null;

    //攻擊
    TextMesh mAtkStr = null;
    TextMesh mAtkNumStr = null;

    //回復
    TextMesh mHealStr = null;
    TextMesh mHealNumStr = null;

    //覺醒技能
    TextMesh mSkillStr_1 = null;
    TextMesh mSkillStr_2 = null;
    TextMesh mSkillStr_3 = null;  

    //標題
    TextMesh mTitleStr = null;

    //幾率
    TextMesh mChanceStr = null;
    TextMesh mChanceNumStr = null;

    //按鈕上的字
    TextMesh mAddBtnStr = null;
    TextMesh mMixBtnStr = null;
    TextMesh mDoubleBtnStr = null;

    /// <summary>
    /// Icons for the three awakening skills. Clear resets each one to AwakeIcon_0016, and
    /// SetOneSkill replaces it only when the skill's picture number is 1 to 16.
    /// </summary>
    UISprite mSkillPic_1 = null;
    UISprite mSkillPic_2 = null;
    UISprite mSkillPic_3 = null;



    //武器
    UISlicedSprite mWeaponPic_1 = null;
    UISlicedSprite mWeaponPic_2 = null;
    UISlicedSprite mWeaponPic_3 = null;
    UISlicedSprite mWeaponPic_4 = null;
    UISlicedSprite mWeaponPic_5 = null;
    UISlicedSprite mWeaponPic_6 = null;
    UISlicedSprite mWeaponPic_7 = null;
    UISlicedSprite mWeaponPic_8 = null;





    //被選擇的各種Picture

    GameObject[] mSelectPic = null;
    /// <summary>
    /// For each of the five material slots, this holds the index into GManData.mPlayer.ItemAy of
    /// the chosen soldier, or -1 when the slot is empty. After Init every entry is 0 until
    /// ClearChoose or SetSelectSoldier writes it. The send, mix-check and animation loops skip both
    /// -1 and 0.
    /// </summary>
    int[] mSelectPicIndex = null;

    
    //覺醒可否使用
    public bool[] mAwakeUse;



    void Start()
    {

    }





    //Update is called once per frame
    void Update()
    {

    }



    public void Free()
    {
        Destroy(this.gameObject);
    }







    //////

    public void Init()
    {
       
        // Each of the three buttons gets a click listener on the object that holds its
        // BoxCollider, which is aObj itself, and its UIButtonOffset is switched off.
        GameObject aObj = this.FindChild("AddBtn").gameObject;
        BoxCollider aCol = aObj.GetComponent<BoxCollider>();
        UIEventListener aListener = aCol.gameObject.AddComponent<UIEventListener>();
        aListener.onClick = OnAddClick;

        aObj.GetComponent<UIButtonOffset>().enabled = false;


        aObj = this.FindChild("OpenBtn").gameObject;
        aCol = aObj.GetComponent<BoxCollider>();
        aListener = aCol.gameObject.AddComponent<UIEventListener>();
        aListener.onClick = OnMixClick;

        aObj.GetComponent<UIButtonOffset>().enabled = false;


        aObj = this.FindChild("SuperBtn").gameObject;
        aCol = aObj.GetComponent<BoxCollider>();
        aListener = aCol.gameObject.AddComponent<UIEventListener>();
        aListener.onClick = OnDoubleClick;

        aObj.GetComponent<UIButtonOffset>().enabled = false;
       


        //部隊名稱
        mNameStr = FindChild("Word_Name").GetComponent<TextMesh>();

        //等級        
        mLvStr = FindChild("Word_LV").GetComponent<TextMesh>();
        mLvNumStr = FindChild("Word_LV_Num").GetComponent<TextMesh>();

        //體力
        mHpStr = FindChild("Word_HP").GetComponent<TextMesh>();
        mHpNumStr = FindChild("Word_HP_Num").GetComponent<TextMesh>();

        //攻擊
        mAtkStr = FindChild("Word_ATK").GetComponent<TextMesh>();
        mAtkNumStr = FindChild("Word_ATK_Num").GetComponent<TextMesh>();

        //回復
        mHealStr = FindChild("Word_ANA").GetComponent<TextMesh>();
        mHealNumStr = FindChild("Word_ANA_Num").GetComponent<TextMesh>();

        //覺醒技能
        mSkillStr_1 = FindChild("Word_Skill_1").GetComponent<TextMesh>();
        mSkillStr_2 = FindChild("Word_Skill_2").GetComponent<TextMesh>();
        mSkillStr_3 = FindChild("Word_Skill_3").GetComponent<TextMesh>();   


        //標題
        mTitleStr = FindChild("Word_Source").GetComponent<TextMesh>();

        //幾率
        mChanceStr = FindChild("Word_MixEXP").GetComponent<TextMesh>();
        mChanceNumStr = FindChild("Word_MixEXP_Num").GetComponent<TextMesh>();

        //按鈕上的字
        mAddBtnStr = FindChild("AddBtn/Word").GetComponent<TextMesh>();
        mMixBtnStr = FindChild("OpenBtn/Word").GetComponent<TextMesh>();
        mDoubleBtnStr = FindChild("SuperBtn/Word").GetComponent<TextMesh>();






        TDynamicTextManager.Self.AddFont(mNameStr);
        TDynamicTextManager.Self.AddFont(mLvStr);
        TDynamicTextManager.Self.AddFont(mLvNumStr);
        TDynamicTextManager.Self.AddFont(mHpStr);
        TDynamicTextManager.Self.AddFont(mHpNumStr);
        TDynamicTextManager.Self.AddFont(mAtkStr);
        TDynamicTextManager.Self.AddFont(mAtkNumStr);
        TDynamicTextManager.Self.AddFont(mHealStr);
        TDynamicTextManager.Self.AddFont(mHealNumStr);
        TDynamicTextManager.Self.AddFont(mSkillStr_1);
        TDynamicTextManager.Self.AddFont(mSkillStr_2);
        TDynamicTextManager.Self.AddFont(mSkillStr_3);        
        TDynamicTextManager.Self.AddFont(mTitleStr);
        TDynamicTextManager.Self.AddFont(mChanceStr);
        TDynamicTextManager.Self.AddFont(mChanceNumStr);
        TDynamicTextManager.Self.AddFont(mAddBtnStr);
        TDynamicTextManager.Self.AddFont(mMixBtnStr);
        TDynamicTextManager.Self.AddFont(mDoubleBtnStr);





        // Only the fixed captions get text here. The name, numbers and skill names are written per
        // soldier in SetSoldierInfo and SetOneSkill, and mChanceNumStr is written by
        // CountMixChance.
        mLvStr.text = TUITextManager.Self.GetUIText(10007);
        mHpStr.text = TUITextManager.Self.GetUIText(10033);
        mAtkStr.text = TUITextManager.Self.GetUIText(10034);
        mHealStr.text = TUITextManager.Self.GetUIText(10035);


        mTitleStr.text = TUITextManager.Self.GetUIText(70);
        mChanceStr.text = TUITextManager.Self.GetUIText(71);
        mAddBtnStr.text = TUITextManager.Self.GetUIText(10048);
        mMixBtnStr.text = TUITextManager.Self.GetUIText(65);
        mDoubleBtnStr.text = TUITextManager.Self.GetUIText(72);




       
        // The color wrap is applied to the text loaded just above, so this line must stay after
        // that GetUIText call.
        mTitleStr.text = mTitleStr.text.ToHtmlColor("#000000");




        mSkillPic_1 = FindChild("Pic_1").GetComponent<UISprite>();
        mSkillPic_2 = FindChild("Pic_2").GetComponent<UISprite>();
        mSkillPic_3 = FindChild("Pic_3").GetComponent<UISprite>();

        mWeaponPic_1 = FindChild("WeaponSort_1").GetComponent<UISlicedSprite>();
        mWeaponPic_2 = FindChild("WeaponSort_2").GetComponent<UISlicedSprite>();
        mWeaponPic_3 = FindChild("WeaponSort_3").GetComponent<UISlicedSprite>();
        mWeaponPic_4 = FindChild("WeaponSort_4").GetComponent<UISlicedSprite>();
        mWeaponPic_5 = FindChild("WeaponSort_5").GetComponent<UISlicedSprite>();
        mWeaponPic_6 = FindChild("WeaponSort_6").GetComponent<UISlicedSprite>();
        mWeaponPic_7 = FindChild("WeaponSort_7").GetComponent<UISlicedSprite>();
        mWeaponPic_8 = FindChild("WeaponSort_8").GetComponent<UISlicedSprite>();




        // Created at runtime under this panel at local position (-260, 110). SetSoldierInfo draws
        // the main soldier into it.
        mSoldierPic = new GameObject("SoldierPic");
        this.AddChild(mSoldierPic);

        
        mSoldierPic.LocalScale(Vector3.one);
        mSoldierPic.LocalPostion(new Vector3(-260.0f, 110.0f, 0f));


        //被選擇的各種Picture
        mSelectPic = new GameObject[5];
        mSelectPicIndex = new int[5];

        // Slot i sits at x = -260 + 120 * i and y = -144, so slot 0 is at x = -260 and slot 4 at x
        // = 220.
        for (int i = 0; i < 5; i++)
        {
            mSelectPic[i] = new GameObject("mSelectPic" + i);
            mSelectPic[i].transform.parent = this.transform;


            mSelectPic[i].transform.localScale = Vector3.one;
            mSelectPic[i].transform.localPosition = new Vector3(-260.0f, -144.0f, 0f) + new Vector3(120.0f, 0f, 0f) * i;
        }



        // Seven flags, but SetOneSkill only writes indexes 4 to 6, one per awakening skill. When
        // index 6 is true, the Add, Open and Super buttons are refused and CountMixChance shows
        // 0%.
        mAwakeUse = new bool[7] { false, false, false, false, false, false, false };
    }








    /// <summary>
    /// Hides every slot picture and marks every slot empty with -1. It depends on Init having
    /// created both arrays.
    /// </summary>
    public void ClearChoose()
    {
        for (int i = 0; i < mSelectPic.Length; ++i)
        {
            mSelectPic[i].SetActive(false);
            mSelectPicIndex[i] = -1;
        }
    }


    public IEnumerator SetSelectSoldier(int iSoldierIndex, int iChooseIndex)
    {
        // iSoldierIndex indexes the player's item array, and iChooseIndex picks one of the five
        // slots (0 to 4).
        TSaveItem aItem = GManData.mPlayer.ItemAy[iSoldierIndex];
        // An empty item (ID 0) clears the slot instead of drawing it.
        if (aItem.ID == 0)
        {
            mSelectPic[iChooseIndex].SetActive(false);
            mSelectPicIndex[iChooseIndex] = -1;

            yield break;
        }


        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aItem.ID);
        ushort aWeaponID = 0;
        ushort aSubWeaponID = 0;
        // The equipment fields hold 1-based positions in EItemAy, with 0 meaning nothing equipped.
        // For example, EquipAy[0] = 3 reads EItemAy[2].ID.
        if (aItem.EquipAy[0] > 0)
        {
            aWeaponID = GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID;
        }

        if (aItem.Equip2 > 0)
        {
            aSubWeaponID = GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID;
        }


        // The three bonus counts are summed and passed to the picture as the awakening count. For
        // example, HpBonus 1, AtkBonus 2 and RhpBonus 0 give 3.
        int aAwakeNum = aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus;
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSelectPic[iChooseIndex], (int)aItem.ID, true, true, (int)aItem.Lv, aWeaponID, aSubWeaponID, aItem.FWP,
            aItem.EMK, aItem.Mark, aItem.Mark2, aAwakeNum));



        // The slot is shown and its index recorded only after the picture coroutine has finished.
        mSelectPic[iChooseIndex].SetActive(true);
        mSelectPicIndex[iChooseIndex] = iSoldierIndex;

        mSelectPic[iChooseIndex].AddComponent<PingPongTweenAlpha>("SoldierFrame_1/USE");
    }

    /// <summary>
    /// Counts the filled slots (any value other than -1) and multiplies by 7, unless awakening flag
    /// 6 is set, which forces 0. For example, three filled slots give 3 * 7 = 21 and the label
    /// reads "21%". Five slots give 35, which fits easily in a byte.
    /// </summary>
    private void CountMixChance()
    {
        System.Byte aNum = 0;
        string aChance = string.Empty;

        for (int i = 0; i < mSelectPic.Length; i++)
        {
            if (mSelectPicIndex[i] != -1)
            {
                aNum++;
            }
        }

        if (mAwakeUse[6])
        {
            aNum *= 0;
            aChance = aNum.ToString();
        }
        else if (mAwakeUse[5])
        {
            aNum *= 7;
            aChance = aNum.ToString();
        }
        else if (mAwakeUse[4])
        {
            aNum *= 7;
            aChance = aNum.ToString();
        }
        else
        {
            aNum *= 7;
            aChance = aNum.ToString();
        }

        mChanceNumStr.text = aChance + "%";
    }

    
    /// <summary>
    /// Makes this panel the current UI. The back button is given the name of the private
    /// SoldierSoulMixToOpenSoldierSoul method as a string, with caption text 65;
    /// SoldierListToSoldierSoulMix does the same.
    /// </summary>
    public void OpenSoldierSoulToSoldierSoulMix()
    {        
        TMainUIManger.Self.mUI.mNowUI = this;
        TMainUIManger.Self.BackBtn("SoldierSoulMixToOpenSoldierSoul", gameObject,
            TUITextManager.Self.GetUIText(65));
    }


    public void SoldierListToSoldierSoulMix()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        TMainUIManger.Self.BackBtn("SoldierSoulMixToOpenSoldierSoul", this.gameObject,
            TUITextManager.Self.GetUIText(65));
    }


    /// <summary>
    /// Moves the panel into place first, even for an empty item. An item with ID 0 then returns
    /// before mItem, mIndex or any display is changed, so the previous soldier stays on screen.
    /// </summary>
    public IEnumerator SetSoldierInfo(TSaveItem iItem, int iIndex)
    {
        this.gameObject.LocalPostion(new Vector3(26.70267f, 12.69676f, -150f));

        if (iItem.ID == 0)
        {
            yield break;
        }

        #region 顯示人物Picture


        mItem = iItem;
        mIndex = iIndex;

        // Clear resets the labels, icons and awakening flags, so any field a later step skips
        // keeps its reset value.
        Clear();



        ushort aWeaponID = 0;
        ushort aSubWeaponID = 0;
        if (iItem.EquipAy[0] > 0)
        {
            aWeaponID = GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID;
        }

        if (iItem.Equip2 > 0)
        {
            aSubWeaponID = GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID;
        }


        int aAwakeNum = iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus ;
        // The stats are filled in only after the main picture has finished.
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPic.gameObject, (int)iItem.ID, true, true, iItem.Lv, aWeaponID, aSubWeaponID, iItem.FWP, 
            iItem.EMK, iItem.Mark, iItem.Mark2, aAwakeNum));



        #endregion



        #region 顯示基本資料

        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iItem.ID);

        //部隊名稱
        mNameStr.text = TUITextManager.Self.GetUIText(aMonsterData.NameID);

        //等級
        mLvNumStr.text = iItem.Lv.ToString();

        int aTemp;

        //武器Pic
        SetWeaponPic(iItem, aMonsterData);

        //體力
        if (iItem.HpBonus == 0)
        {
            aTemp = Puzzle.CalcStats((int)aMonsterData.HP, (int)aMonsterData.MHP, (int)aMonsterData.HPM, (int)iItem.Lv, (int)aMonsterData.MLV, iItem.Mark);
        }
        else
        {
            aTemp = Puzzle.CalcStats((int)aMonsterData.HP, (int)aMonsterData.MHP, (int)aMonsterData.HPM, (int)iItem.Lv, (int)aMonsterData.MLV, iItem.Mark, (int)iItem.HpBonus, (byte)0);
        }
        mHpNumStr.text = aTemp.ToString();

        //攻擊
        if (iItem.AtkBonus == 0)
        {
            aTemp = Puzzle.CalcStats((int)aMonsterData.ATB, (int)aMonsterData.MAT, (int)aMonsterData.ATM, (int)iItem.Lv, (int)aMonsterData.MLV, iItem.Mark);
        }
        else
        {
            aTemp = Puzzle.CalcStats((int)aMonsterData.ATB, (int)aMonsterData.MAT, (int)aMonsterData.ATM, (int)iItem.Lv, (int)aMonsterData.MLV, iItem.Mark, (int)iItem.AtkBonus, (byte)1);
        }
        mAtkNumStr.text = aTemp.ToString();

        //回复
        if (iItem.RhpBonus == 0)
        {
            aTemp = Puzzle.CalcStats((int)aMonsterData.REB, (int)aMonsterData.MRE, (int)aMonsterData.REM, (int)iItem.Lv, (int)aMonsterData.MLV, iItem.Mark);
        }
        else
        {
            aTemp = Puzzle.CalcStats((int)aMonsterData.REB, (int)aMonsterData.MRE, (int)aMonsterData.REM, (int)iItem.Lv, (int)aMonsterData.MLV, iItem.Mark, (int)iItem.RhpBonus, (byte)2);
        }
        mHealNumStr.text = aTemp.ToString();

        #endregion




        #region 顯示技能



        TAwakeSkillData aData;
        // A soldier with no awakening-skill data returns here. The three skill slots then keep
        // Clear's blank text and icon, all awakening flags stay false, and CountMixChance is
        // skipped, so the chance label stays "0".
        if (TAwakeSkill.Self.mData.IsHave(iItem.ID))
        {
            aData = TAwakeSkill.Self.mData.FindData(iItem.ID);
        }
        else
        {
            yield break;
        }

        
        // Skill slots 1 to 3 use indexes 4, 5 and 6 into the skill data's Pic and Skill arrays and
        // into mAwakeUse.
        SetOneSkill(iItem, aData, mSkillPic_1, mSkillStr_1, 4, aAwakeNum);
        SetOneSkill(iItem, aData, mSkillPic_2, mSkillStr_2, 5, aAwakeNum);
        SetOneSkill(iItem, aData, mSkillPic_3, mSkillStr_3, 6, aAwakeNum);


        #endregion




        #region  顯示幾率

        // Runs after SetOneSkill so that the chance reflects the awakening flags just set.
        CountMixChance();

        #endregion
        
    }


    /// <summary>
    /// For each bit n (0 to 7) set in the item's EMK, weapon icon n+1 gets "WeaponSort_" + (n+1) +
    /// EME. For example, bit 2 set with EME 1 gives "WeaponSort_31". Icons for unset bits keep the
    /// suffix-0 name that Clear gave them.
    /// </summary>
    private void SetWeaponPic(TSaveItem iItem, TFileMonsterDataC iData)
    {
        if (GMark.Is(iItem.EMK, 0))
        {
            mWeaponPic_1.spriteName = "WeaponSort_1" + iData.EME.ToString();
        }

        if (GMark.Is(iItem.EMK, 1))
        {
            mWeaponPic_2.spriteName = "WeaponSort_2" + iData.EME.ToString();
        }

        if (GMark.Is(iItem.EMK, 2))
        {
            mWeaponPic_3.spriteName = "WeaponSort_3" + iData.EME.ToString();
        }

        if (GMark.Is(iItem.EMK, 3))
        {
            mWeaponPic_4.spriteName = "WeaponSort_4" + iData.EME.ToString();
        }

        if (GMark.Is(iItem.EMK, 4))
        {
            mWeaponPic_5.spriteName = "WeaponSort_5" + iData.EME.ToString();
        }

        if (GMark.Is(iItem.EMK, 5))
        {
            mWeaponPic_6.spriteName = "WeaponSort_6" + iData.EME.ToString();
        }


        if (GMark.Is(iItem.EMK, 6))
        {
            mWeaponPic_7.spriteName = "WeaponSort_7" + iData.EME.ToString();
        }


        if (GMark.Is(iItem.EMK, 7))
        {
            mWeaponPic_8.spriteName = "WeaponSort_8" + iData.EME.ToString();
        }
    }





    /// <summary>
    /// iIndex selects entry 4, 5 or 6 of the skill data and of mAwakeUse.
    /// </summary>
    private void SetOneSkill(TSaveItem iItem, TAwakeSkillData iData, UISprite iSkillPic, TextMesh iSkillName, byte iIndex, int iAwakeNum)
    {
        string aSkillPicName = string.Empty;

        bool aLock = false;

        // Picture numbers 1 to 16 are padded to four digits, so 7 becomes "AwakeIcon_0007" and 12
        // becomes "AwakeIcon_0012". Any other number leaves the icon unchanged.
        if ((iData.Pic[iIndex] >= 1) && (iData.Pic[iIndex] <= 16))
        {
            if (iData.Pic[iIndex] < 10)
            {
                aSkillPicName = "AwakeIcon_000" + iData.Pic[iIndex].ToString();
            }
            else
            {
                aSkillPicName = "AwakeIcon_00" + iData.Pic[iIndex].ToString();
            }

            iSkillPic.spriteName = aSkillPicName;
        }





        string aSkillName;
        // The lookup runs before the SkillID check, but its result is read only when the ID is not
        // 0.
        TFileSkillDataC aSkillData = TFileSkill.Self.mSkill.FindData(iData.Skill[iIndex].SkillID);

        if (iData.Skill[iIndex].SkillID != 0)
        {
            // The skill name is passed to ToNewline with 36 for EN and KR and with 26 for other
            // languages. A SkillID of 0 shows fixed text 200231 instead.
            if ((CSystem.cLanguage == "EN") || (CSystem.cLanguage == "KR"))
            {
                aSkillName = TUITextManager.Self.GetUIText(aSkillData.NameID).ToNewline(36);
            }
            else
            {
                aSkillName = TUITextManager.Self.GetUIText(aSkillData.NameID).ToNewline(26);
            }
        }
        else
        {
            aSkillName = TUITextManager.Self.GetUIText(200231);
        }



        iSkillName.text = aSkillName;




        #region 鎖住


        // Bit (iIndex - 4) of Mark2 sets the flag, so skill slots 1, 2 and 3 read bits 0, 1 and 2.
        if (GMark.Is(iItem.Mark2, (byte)(iIndex - 4)))
        {
            mAwakeUse[iIndex] = true;
        }
        else
        {
            mAwakeUse[iIndex] = false;
        }

        #endregion
    }





    /// <summary>
    /// Resets the main-soldier display to blanks and zeros and clears every awakening flag. The
    /// material slots are left as they are.
    /// </summary>
    public void Clear()
    {
        mSkillStr_1.text = string.Empty;
        mSkillStr_2.text = string.Empty;
        mSkillStr_3.text = string.Empty;

        mSkillPic_1.spriteName = "AwakeIcon_0016";
        mSkillPic_3.spriteName = "AwakeIcon_0016";
        mSkillPic_2.spriteName = "AwakeIcon_0016";


        //武器
        mWeaponPic_1.spriteName = "WeaponSort_10";
        mWeaponPic_2.spriteName = "WeaponSort_20";
        mWeaponPic_3.spriteName = "WeaponSort_30";
        mWeaponPic_4.spriteName = "WeaponSort_40";
        mWeaponPic_5.spriteName = "WeaponSort_50";
        mWeaponPic_6.spriteName = "WeaponSort_60";
        mWeaponPic_7.spriteName = "WeaponSort_70";
        mWeaponPic_8.spriteName = "WeaponSort_80";

        mLvNumStr.text = "0";
        mHpNumStr.text = "0";
        mAtkNumStr.text = "0";
        mHealNumStr.text = "0";
        mChanceNumStr.text = "0";



        for (int i = 0; i < mAwakeUse.Length; i++)
        {
            mAwakeUse[i] = false;
        }

    }




    //靈魂合成用
    private void SoldierSoulMixToOpenSoldierSoul()
    {
        // Hides this panel and reopens the soldier list in its SoldierSoul mode. The list's mode
        // field is set before InitListMode, the back button is pointed at
        // "SoldierListToSoldierMenu", and the list becomes the current UI before Show is called.
        gameObject.SetActive(false);
        TSoldierListManager.Self.mObj.SetActive(true);
        TSoldierListManager.Self.mUI.mListMode = MSoldierListUI.eListMode.SoldierMenuToSoldierList_SoldierSoul;
        TSoldierListManager.Self.mUI.InitListMode(MSoldierListUI.eListMode.SoldierMenuToSoldierList_SoldierSoul);
        TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", TSoldierListManager.Self.mUI.gameObject, TUITextManager.Self.GetUIText(10025));
        TMainUIManger.Self.mUI.mNowUI = TSoldierListManager.Self.mUI;
        TMainUIManger.Self.mUI.RetrunBack(null, string.Empty);
        TSoldierListManager.Self.mUI.Show();
    }





    /// <summary>
    /// Refused with message 78 while awakening flag 6 is set. Otherwise the soldier list is shown
    /// through RetrunBack with "SoldierSoulMixToSoldierList", and this panel is hidden.
    /// </summary>
    public virtual void OnAddClick(GameObject iGo)
    {
        if (mAwakeUse[6])
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(78), string.Empty, null);
            return;
        }


        TSoldierListManager.Self.mObj.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "SoldierSoulMixToSoldierList");

        gameObject.SetActive(false);
    }


    /// <summary>
    /// The checks run in this order: awakening flag 6 (message 78), then at least one slot holding
    /// an index other than -1 and 0 (message 76), then money against the list UI's mTotalEatCost
    /// (message 79). Only when all three pass is kind 1 sent.
    /// </summary>
    public virtual void OnMixClick(GameObject iGo)
    {
        if (mAwakeUse[6])
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(78), string.Empty, null);
            return;
        }

        bool aHaveSelect = false;
        for (int i = 0; i < mSelectPic.Length; i++)
        {
            if (mSelectPicIndex[i] != -1 && mSelectPicIndex[i] != 0)
            {
                aHaveSelect = true;
                break;
            }
        }

        if(!aHaveSelect)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(76), string.Empty, null);
            return;
        }
        



        if(GManData.mPlayer.Money < TSoldierListManager.Self.mUI.mTotalEatCost)
        {            
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(79), string.Empty, null);            
            return;
        }



        SendMixMessage(1);


        
    }



    /// <summary>
    /// Needs awakening flag 6 to be clear and VIP to be 4 or more. It then asks for confirmation in
    /// a two-button box whose text is formatted with 100, and confirming calls BuyDouble.
    /// </summary>
    public virtual void OnDoubleClick(GameObject iGo)
    {
        if (mAwakeUse[6])
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(78), string.Empty, null);
            return;
        }   


        if (GManData.mPlayer.KeepData.VIP < 4)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(73), string.Empty, null);
            return;
        }


        string aContent = string.Format(TUITextManager.Self.GetUIText(81), 100);

        TInfoBoxData aInfoBoxData = new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(10191),
            TUITextManager.Self.GetUIText(100002), string.Empty, aContent, BuyDouble, null, true, true, true, string.Empty, null);
        MInfoBox.Self.ShowBox(aInfoBoxData);
    }


    /// <summary>
    /// Checks for the same 100 diamonds when the player confirms. With fewer it shows message 80;
    /// otherwise it sends kind 2.
    /// </summary>
    private void BuyDouble()
    {
        if (GManData.mPlayer.KeepData.Diamond < 100u)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(80), string.Empty, null);
            return;
        }
        else
        {
            SendMixMessage(2);
        }
    }




    /// <summary>
    /// Packet layout: byte kind (1 for a normal mix, 2 from BuyDouble), word mIndex, dword main
    /// stack count, byte material count, then a word index and a dword stack count for each
    /// material. The counting loop and the writing loop skip the same values (-1 and 0), so the
    /// count byte matches the entries that follow. Convert.ToUInt16 throws OverflowException for an
    /// index outside 0 to 65535.
    /// </summary>
    private void SendMixMessage(System.Byte iKind)
    {
        if (TConnectManager.Self != null)
            TConnectManager.Self.Open(true, 0);

        GSocket.Clear();


        System.Byte aChoiceSoldierNum = 0;




        TPacket.PushByte((System.Byte)iKind);
        for (int i = 0; i < mSelectPic.Length; i++)
        {
            if (mSelectPicIndex[i] != -1 && mSelectPicIndex[i] != 0)
            {
                aChoiceSoldierNum++;
            }
        }


        TPacket.PushWord(System.Convert.ToUInt16(mIndex));
        TPacket.PushDWord(GManData.mPlayer.ItemAy[mIndex].NumStack);
        

        TPacket.PushByte(aChoiceSoldierNum);


        // The loop reads every slot from index 0 upward and sends only the slots counted above.
        for (int i = 0; i < mSelectPic.Length; i++)
        {
            if (mSelectPicIndex[i] == -1 || mSelectPicIndex[i] == 0)
                continue;
            TPacket.PushWord(System.Convert.ToUInt16(mSelectPicIndex[i]));
            TPacket.PushDWord(GManData.mPlayer.ItemAy[mSelectPicIndex[i]].NumStack);
        }




        // Sent with codes 3 and 18 only after every field has been pushed.
        GSocket.SendMsg(3, 18);
    }


    /// <summary>
    /// Handles a mix result, and iSuccess picks the success or the fail animation.
    /// </summary>
    public IEnumerator SoldierSoulMix_Coroutine(bool iSuccess)
    {
        int aCount = 0;
        bool aSubMark = false;

        // TSoldierPowerMixManager is set up on demand, with the connect indicator open only while
        // its Init coroutine runs.
        if (TSoldierPowerMixManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Init());
            TConnectManager.Self.Close();
        }

        SoldierSoulMixManager.Self.mAnimationObj.SetActive(true);

        TSaveItem aItem = GManData.mPlayer.ItemAy[mIndex];
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(aItem.ID);

        yield return MGameSys.Self.StartCoroutine(SoldierSoulMixManager.Self.mAnimationUI.SetSoldierInfo(aItem.ID, aItem.Mark));
        SoldierSoulMixManager.Self.mAnimationUI.ClearSub();

        SoldierSoulMixManager.Self.mAnimationUI.mShowParticleAfter = false;

        // The 5 matches the slot array size from Init. Each filled slot's icon is placed at its
        // own slot number i, while aCount counts only the filled slots. The particle flag is set
        // when the main soldier lacks Mark bit 1 and a material has the same SEM and has Mark bit
        // 1.
        for (int i = 0; i < 5; i++)
        {
            if (mSelectPicIndex[i] != -1 && mSelectPicIndex[i] != 0)
            {
                TSaveItem aSubItem = GManData.mPlayer.ItemAy[mSelectPicIndex[i]];
                TFileMonsterDataC aSubData = TFileMonster.Self.mMonster.FindData(aSubItem.ID);

                yield return MGameSys.Self.StartCoroutine(SoldierSoulMixManager.Self.mAnimationUI.SetSoldierIconSub(aSubItem.ID, i));
                aCount++;
                if (!GMark.Is(aItem.Mark, 1) && aSubData.SEM == aData.SEM && GMark.Is(aSubItem.Mark, 1))
                    SoldierSoulMixManager.Self.mAnimationUI.mShowParticleAfter = true;
            }
        }

        SoldierSoulMixManager.Self.mAnimationUI.mSubCount = aCount;


        // Removal comes after the icon loop, which still reads each material from ItemAy.
        // ClearChoose then marks every slot empty.
        for (int i = 0; i < 5; i++)
        {
            if (mSelectPicIndex[i] != -1 && mSelectPicIndex[i] != 0)
            {
                GManData.RemoveItem((int)mSelectPicIndex[i]);
            }
        }



        ClearChoose();
        TSoldierListManager.Self.mUI.ClearMultiSelection();
        TSoldierListManager.Self.mUI.ResetIconState();
        TSoldierListManager.Self.mUI.UpdateBoxNum();
        TSoldierListManager.Self.mUI.UpdatePanel2Info_PowerMixChooseSub();

        if (iSuccess)
        {
            TMainUIManger.Self.mUI.RetrunBack(SoldierSoulMixManager.Self.mAnimationObj, "SoldierSoulMixToSuccessAnimation");
        }
        else
        {
            TMainUIManger.Self.mUI.RetrunBack(SoldierSoulMixManager.Self.mAnimationObj, "SoldierSoulMixToFailAnimation");
        }

        UnShow();
    }

    /// <summary>
    /// Makes this panel current again after the animation. Once SoldierSoulMix_Coroutine has run
    /// ClearChoose, every slot is -1, so CountMixChance shows "0%". The panel is then moved back to
    /// the position SetSoldierInfo uses.
    /// </summary>
    public void MixAnimationToSoldierSoul_OnFinish()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        TMainUIManger.Self.BackBtn("SoldierSoulMixToOpenSoldierSoul", gameObject, TUITextManager.Self.GetUIText(65));
        CountMixChance();

        this.gameObject.LocalPostion(new Vector3(26.70267f, 12.69676f, -150f));
    }

}
