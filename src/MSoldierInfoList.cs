/*
 * Shows a detail panel for one soldier: a 3D model standing on its formation scene, plus its
 * stats, equipment, skills and awakening skills, with camera moves into and out of that view. Init
 * wires up the text meshes, picture slots and click targets before a soldier is shown. An entry
 * method or PointWebToSoldierInfoList then shows the panel, and SetContent fills it from the
 * soldier record and the monster, equipment, skill and awakening tables. SetContent also stores
 * the camera pose that UnShow restores, and sets bStartChange so Update alternates the stat block
 * between current and maximum values. Click handlers open info boxes or the awakening hint,
 * reading mItem and the bonus fields that SetContent stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Panel component derived from MBaseUI; its Show and UnShow drive entry and exit, and it keeps
/// per-soldier state between SetContent and the click handlers.
/// </summary>
public class MSoldierInfoList : MBaseUI
{
    // 內容
    private TFMonsterData mItem; // 士兵資料內容

    // 介面物件
    // 士兵
    private Avatar mModel; //模擬3D的士兵
    /// <summary>
    /// Animated model created in Init; Update, TouchNPC and SetContent act on it, and Update does
    /// nothing while it is null or inactive.
    /// </summary>
    public SangoAvatar mSoldier;
    /// <summary>
    /// Scene object built from the room bundle in SetContent; UnShow and Free destroy it so the
    /// next soldier gets a fresh one.
    /// </summary>
    public GameObject mFormation;
    /// <summary>
    /// Seconds since the last idle animation; reset by the entry methods and SetContent, so the
    /// first idle plays eight seconds after showing.
    /// </summary>
    private float mTimeCount;

    // 畫面座標、資訊
    public Vector3 mCameraPos;
    public Vector3 mCameraRot;

    // 色彩
    private eSangoAnim[] mAnimAy = {
        eSangoAnim.Smile, eSangoAnim.Wave,  eSangoAnim.Dull,      eSangoAnim.Cheer,
        eSangoAnim.Angry, eSangoAnim.Kiss,  eSangoAnim.SitDown,   eSangoAnim.Surprise, 
        eSangoAnim.Lol,   eSangoAnim.Pride
    };//AnimAy陣列以enum勇士動畫的方式設定每一項的圖片

    /// <summary>
    /// UI text ids indexed by the monster's GRP field; SetContent puts the looked-up text before
    /// the colon in the type line.
    /// </summary>
    private int[] mTypeAy = { 0, 200254, 200255, 200256, 200257, 200207, 200403, 200259, 200652 };

    /// <summary>
    /// UI text ids indexed by the monster's SKD field, giving the text after the colon in the type
    /// line.
    /// </summary>
    private int[] mSoldierKindAy = {
        0, 
        200260, 200261, 200246, 200262, 200263, 200264, 200258, 200402, 200403,
        89, 90, 91, 92, 93
    };

    private string[] mColorAy = {
        "<color=#FFFFFF>", "<color=#00FF34>", "<color=#FF0000>", "<color=#00A9FF>",
        "<color=#C2FFFF>", "<color=#FFEB04>", "<color=#FF63E9>", "<color=#778899>"
    };

    /// <summary>
    /// Reactions chosen at random when a soldier with body type MG, LG, MB or LB is clicked.
    /// </summary>
    private eSangoAnim[] mAnimTouchAy = {
        eSangoAnim.Kiss,  eSangoAnim.Shy,     eSangoAnim.Cheer,  eSangoAnim.Pride,
        eSangoAnim.Smile, eSangoAnim.Angry,   eSangoAnim.Provoke,eSangoAnim.Surprise,
        eSangoAnim.Salute,eSangoAnim.Atk1,    eSangoAnim.Atk2,   eSangoAnim.Bust,
        eSangoAnim.Cry,   eSangoAnim.Dash,    eSangoAnim.Dodge,  eSangoAnim.Fear,
        eSangoAnim.Jump,  eSangoAnim.Lol,     eSangoAnim.Orz,    eSangoAnim.Shy,
        eSangoAnim.sleep, eSangoAnim.SpAtk1,  eSangoAnim.SpAtk2, eSangoAnim.SpAtk3,
        eSangoAnim.Wave                               
    };//AnimAy陣列以enum勇士動畫的方式設定每一項的圖片

    /// <summary>
    /// Reactions chosen at random when a soldier with body type SC is clicked.
    /// </summary>
    private eSangoAnim[] mAnimMTouchAy = {
        eSangoAnim.Ready,     eSangoAnim.Playertouch,  eSangoAnim.Atk2,  
        eSangoAnim.Atk1,      eSangoAnim.SpAtk1                                     
    };//AnimAy陣列以enum勇士動畫的方式設定每一項的圖片

    // 圖案
    private TextMesh mSoldierType;

    /// <summary>
    /// Eight weapon sort icons in the title area; slot i is lit when bit i of the soldier's EMK
    /// mark is set.
    /// </summary>
    private UISprite[] mWeaponAy;
    private GameObject mSoldierPic;
    private GameObject mFormationPic;
    /// <summary>
    /// Four equipment frames: slots 0 to 2 mirror EDataAy, slot 3 shows Equip2.
    /// </summary>
    private GameObject[] mItemPicAy;

    /// <summary>
    /// Click targets for the formation, leader and NWar skill icons; their MItem.mIdx values 5, 0
    /// and 1 pick the branch in SkillContent.
    /// </summary>
    private UIEventListener mFormationSkillPic;
    private UIEventListener mSoldierSkillPic;
    private UIEventListener mNWarSkillPic;
    /// <summary>
    /// Four attack skill icons whose MItem.mIdx 0 to 3 index the awakening skill data in
    /// AwakeSkillPress.
    /// </summary>
    private UIEventListener[] mPWarSkillPicAy;

    // 文字物件
    private TextMesh mSoldierName;
    private TextMesh mHpNum;
    private TextMesh mAtkNum;
    private TextMesh mHeartNum;
    private TextMesh mLvNum;
    private TextMesh mMaxLvNum;
    private TextMesh mCosNum;
    /// <summary>
    /// Equipment bonus labels showing (+N) next to each base stat.
    /// </summary>
    private TextMesh mHpPlusNum;
    private TextMesh mAtkPlusNum;
    private TextMesh mHeartPlusNum;

    private TextMesh mLeadSkillName;
    private TextMesh mNWarSkillName;
    private TextMesh[] mPWarSkillNameAy;

    // 士兵參數
    private int mHp;
    private int mAtk;
    private int mHeart;
    private int mFight;
    private string mLV;
    /// <summary>
    /// Stat values at the level cap MLLV, shown in the alternate view that ChangeAbility writes.
    /// </summary>
    private int mLMaxHp;
    private int mLMaxAtk;
    private int mLMaxHeart;
    private int mLMaxFight;
    private int mLMaxLV;
    /// <summary>
    /// Stat totals added by equipped items, summed in SetContent and added to the stats before
    /// fight power is computed.
    /// </summary>
    private int mAtkPlus;
    private int mHpPlus;
    private int mHeartPlus;
    /// <summary>
    /// Per-soldier bonus counts; CheckAwakeSkillNeed sums all three and compares the sum with a
    /// skill's AwakeNum.
    /// </summary>
    private int mHpBonus;
    private int mAtkBonus;
    private int mRhpBonus;
    /// <summary>
    /// Bonus column for the maximum view, set to the monster's MLLV in SetContent.
    /// </summary>
    private int mMaxHpBonus;
    private int mMaxAtkBonus;
    private int mMaxRhpBonus;
    /// <summary>
    /// Turned on at the end of SetContent and off by the return methods; while it is on, Update
    /// calls ChangeAbility every two seconds.
    /// </summary>
    private bool bStartChange;
    /// <summary>
    /// Names the view the next ChangeAbility call writes: 1 for current values, 2 for maximum
    /// values. Each call flips it.
    /// </summary>
    private int mAbilityKind;
    private float mChangeTime;

    /// <summary>
    /// Label meshes whose text ChangeAbility swaps along with the numbers.
    /// </summary>
    private TextMesh mBloodWord;
    private TextMesh mAtkWord;
    private TextMesh mHeartWord;
    private TextMesh mLvWord;
    private TextMesh mMaxFightWord;

    // 覺醒技
    private UIButtonMessage[] mRTSkillBtn;
    private UISprite[] mRTSkillBtnPic;
    /// <summary>
    /// Popup frame for awakening skill details. AwakeSkillPress shows it, and a click anywhere on
    /// its large collider hides it.
    /// </summary>
    private GameObject mAwakeHint;
    private UISprite mAwakeHintTitlePic;
    private TextMesh mAwakeHintTitleStr;
    private TextMesh mAwakeHintInfo;
    /// <summary>
    /// Latest sum of the three bonuses, stored by CheckAwakeSkillNeed when a skill has an AwakeNum
    /// requirement.
    /// </summary>
    private int mAwakeNum;

    public MSoldierInfoList() { }

    /// <summary>
    /// Per-frame driver for two timers: an idle animation every eight seconds, and the stat view
    /// toggle every two seconds once bStartChange is on.
    /// </summary>
    void Update()
    {
        // With no soldier, or a hidden one, both timers stay paused, so nothing animates or
        // toggles behind other screens.
        if (mSoldier == null)
            return;
        if (mSoldier.gameObject.activeSelf == false)
            return;

        //閒置動作
        mTimeCount += Time.deltaTime;
        // After eight seconds a randomly picked entry of mAnimAy is played through MGameSys, and
        // the count restarts from zero.
        if (mTimeCount > 8)
        {
            int aRan = Random.Range(0, mAnimAy.Length - 1);
            MGameSys.DoStartCoroutine(mSoldier.PlayAnim(mAnimAy[aRan]));//閒置動作
            mTimeCount = 0;
        }

        // 能力更換
        if (bStartChange == true)
        {
            mChangeTime += Time.deltaTime;
            // Every two seconds ChangeAbility writes the other view, so the block alternates
            // between current, then max, then current again.
            if (mChangeTime > 2.0f)
            {
                ChangeAbility();
                mChangeTime = 0;
            }
        }
    }

    /// <summary>
    /// Rewrites the stat numbers and labels for the view named by mAbilityKind, then flips it. The
    /// {0,3} format pads the bonus to three characters, so mAtk 1200 with bonus 5 shows as "1200  @
    /// 5". In the maximum view every value and label is tinted, and each label gets text 200528 in
    /// front of the usual stat name.
    /// </summary>
    private void ChangeAbility()
    {
        // Current view: values from the soldier's own level and bonuses, with labels in white.
        if (mAbilityKind == 1)
        {
            mAtkNum.text = mAtk.ToString() + string.Format("  @{0,3}", mAtkBonus);
            mHpNum.text = mHp.ToString() + string.Format("  @{0,3}", mHpBonus);
            mHeartNum.text = mHeart.ToString() + string.Format("  @{0,3}", mRhpBonus);
            mLvNum.text = mLV;
            // The MaxLv slot holds fight power here, matching what SetContent writes into it.
            mMaxLvNum.text = mFight.ToString();

            mBloodWord.text = (TUITextManager.Self.GetUIText(200238) + ":").ToHtmlColor("#ffffff");
            mLvWord.text = (TUITextManager.Self.GetUIText(200162) + ":").ToHtmlColor("#ffffff");
            mMaxFightWord.text = (TUITextManager.Self.GetUIText(200228) + ":").ToHtmlColor("#ffffff");
            mHeartWord.text = (TUITextManager.Self.GetUIText(200247) + ":").ToHtmlColor("#ffffff");
            mAtkWord.text = (TUITextManager.Self.GetUIText(200246) + ":").ToHtmlColor("#ffffff");
            mAbilityKind = 2;
        }
        else if (mAbilityKind == 2)
        {
            // Maximum view: values computed at the level cap, with MLLV in the bonus column.
            mAtkNum.text = (mLMaxAtk.ToString() + string.Format("  @{0,3}", mMaxAtkBonus)).ToHtmlColor("#99eeff");
            mHpNum.text = (mLMaxHp.ToString() + string.Format("  @{0,3}", mMaxHpBonus)).ToHtmlColor("#99eeff");
            mHeartNum.text = (mLMaxHeart.ToString() + string.Format("  @{0,3}", mMaxRhpBonus)).ToHtmlColor("#99eeff");
            // Level shows the cap MLLV, and the fight slot shows fight power computed from the
            // maximum stats.
            mLvNum.text = (mLMaxLV.ToString()).ToHtmlColor("#99eeff");
            mMaxLvNum.text = (mLMaxFight.ToString()).ToHtmlColor("#99eeff");

            mBloodWord.text = (TUITextManager.Self.GetUIText(200528) + TUITextManager.Self.GetUIText(200238) + ":").ToHtmlColor("#88eeff");
            mLvWord.text = (TUITextManager.Self.GetUIText(200528) + TUITextManager.Self.GetUIText(200162) + ":").ToHtmlColor("#88eeff");
            mMaxFightWord.text = (TUITextManager.Self.GetUIText(200528) + TUITextManager.Self.GetUIText(200228) + ":").ToHtmlColor("#88eeff");
            mHeartWord.text = (TUITextManager.Self.GetUIText(200528) + TUITextManager.Self.GetUIText(200247) + ":").ToHtmlColor("#88eeff");
            mAtkWord.text = (TUITextManager.Self.GetUIText(200528) + TUITextManager.Self.GetUIText(200246) + ":").ToHtmlColor("#88eeff");
            mAbilityKind = 1;
        }
    }

    /// <summary>
    /// Builds and caches the panel's UI elements before any soldier is shown. Text meshes are found
    /// by child path and registered with TDynamicTextManager, and the 3D soldier is created hidden.
    /// Icon slots are cloned or created with click colliders, and the awakening hint and buttons
    /// are set up. SetContent and the handlers read these fields, so Init must run first.
    /// </summary>
    public void Init()
    {
        mLeadSkillName = this.GetComponent<TextMesh>("LeaderSkill/Word_Skill");
        Extension.LocalPostion(mLeadSkillName.gameObject
            , new Vector3(2.529648f, -40.01926f, -17.54318f));
        TDynamicTextManager.Self.AddFont(mLeadSkillName);

        mNWarSkillName = this.GetComponent<TextMesh>("WarSkill/Word_Skill");
        TDynamicTextManager.Self.AddFont(mNWarSkillName);

        // Four attack skill name meshes, Word_Skill_1 to Word_Skill_4, which SetAwakeSkill later
        // fills.
        mPWarSkillNameAy = new TextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            mPWarSkillNameAy[i] = this.GetComponent<TextMesh>("AttackSkill/Word_Skill_" + (i + 1));
            TDynamicTextManager.Self.AddFont(mPWarSkillNameAy[i]);
        }
        // The four names are spread about 86 units apart, matching the spacing of the attack skill
        // icons created below.
        Extension.LocalPostion(mPWarSkillNameAy[0].gameObject, new Vector3(-136.9762f, -40.01926f, -17.5399f));
        Extension.LocalPostion(mPWarSkillNameAy[1].gameObject, new Vector3(-51.05691f, -40.01926f, -17.5399f));
        Extension.LocalPostion(mPWarSkillNameAy[2].gameObject, new Vector3(33.83562f, -40.01926f, -17.5399f));
        Extension.LocalPostion(mPWarSkillNameAy[3].gameObject, new Vector3(120.7437f, -40.01926f, -17.5399f));

        mHpNum = this.GetComponent<TextMesh>("InfoList/Word_HP_Num");
        TDynamicTextManager.Self.AddFont(mHpNum);
        mAtkNum = this.GetComponent<TextMesh>("InfoList/Word_ATK_Num");
        TDynamicTextManager.Self.AddFont(mAtkNum);
        mHeartNum = this.GetComponent<TextMesh>("InfoList/Word_ANA_Num");
        TDynamicTextManager.Self.AddFont(mHeartNum);
        mLvNum = this.GetComponent<TextMesh>("InfoList/Word_LV_Num");
        TDynamicTextManager.Self.AddFont(mLvNum);
        mMaxLvNum = this.GetComponent<TextMesh>("InfoList/Word_MaxLV_Num");
        TDynamicTextManager.Self.AddFont(mMaxLvNum);
        mCosNum = this.GetComponent<TextMesh>("InfoList/Word_Cost_Num");
        TDynamicTextManager.Self.AddFont(mCosNum);

        mHpPlusNum = this.GetComponent<TextMesh>("InfoList/Word_HP_Num_Plus");
        TDynamicTextManager.Self.AddFont(mHpPlusNum);
        mAtkPlusNum = this.GetComponent<TextMesh>("InfoList/Word_ATK_Num_Plus");
        TDynamicTextManager.Self.AddFont(mAtkPlusNum);
        mHeartPlusNum = this.GetComponent<TextMesh>("InfoList/Word_ANA_Num_Plus");
        TDynamicTextManager.Self.AddFont(mHeartPlusNum);

        // The model root is created without a parent, outside this panel's hierarchy, so Free
        // destroys it separately from the panel object.
        mModel = new GameObject("Soldier").AddComponent<Avatar>();
        mSoldier = mModel.AddComponent<SangoAvatar>();
        // Kept hidden until SetContent, which also keeps Update idle until then.
        mSoldier.gameObject.SetActive(false);

        // The collider box is 100 wide and 200 tall, centred 100 up, so it spans from y 0 to 200
        // on the model; clicks on it reach TouchNPC.
        var collider = mSoldier.gameObject.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, 100, 0);
        collider.size = new Vector3(100, 200, 100);
        var se = mSoldier.gameObject.AddComponent<UIEventListener>();
        se.onClick += TouchNPC;

        mSoldierName = this.GetComponent<TextMesh>("TitleInfo/Word_Name");
        // Larger, centred name text placed in the title area.
        mSoldierName.characterSize = 10f;
        TDynamicTextManager.Self.AddFont(mSoldierName);
        mSoldierName.anchor = TextAnchor.MiddleCenter;
        Extension.LocalPostion(mSoldierName.gameObject, new Vector3(330.0f, 84.0f, -12.9f));

        var word03 = this.GetComponent<TextMesh>("TitleInfo/Word_Dress");
        // Moved 10 units up from its authored spot, like the first weapon icon below.
        Extension.LocalPostion(word03.gameObject, word03.transform.localPosition + new Vector3(0, 10, 0));
        TDynamicTextManager.Self.AddFont(word03);
        word03.text = TUITextManager.Self.GetUIText(200245) + ":"; //裝備

        mBloodWord = this.GetComponent<TextMesh>("InfoList/Word_HP");
        TDynamicTextManager.Self.AddFont(mBloodWord);
        // These initial labels match the current-value view that ChangeAbility writes when
        // mAbilityKind is 1.
        mBloodWord.text = TUITextManager.Self.GetUIText(200238) + ":";

        mLvWord = this.GetComponent<TextMesh>("InfoList/Word_LV");
        TDynamicTextManager.Self.AddFont(mLvWord);
        mLvWord.text = TUITextManager.Self.GetUIText(200162) + ":";

        mMaxFightWord = this.GetComponent<TextMesh>("InfoList/Word_MaxLV");
        TDynamicTextManager.Self.AddFont(mMaxFightWord);
        mMaxFightWord.text = TUITextManager.Self.GetUIText(200228) + ":";

        mHeartWord = this.GetComponent<TextMesh>("InfoList/Word_ANA");
        TDynamicTextManager.Self.AddFont(mHeartWord);
        mHeartWord.text = TUITextManager.Self.GetUIText(200247) + ":";

        mAtkWord = this.GetComponent<TextMesh>("InfoList/Word_ATK");
        TDynamicTextManager.Self.AddFont(mAtkWord);
        mAtkWord.text = TUITextManager.Self.GetUIText(200246) + ":";

        var word07 = this.GetComponent<TextMesh>("InfoList/Word_Cost");
        TDynamicTextManager.Self.AddFont(word07);
        word07.text = TUITextManager.Self.GetUIText(200223) + ":"; //成本

        var word08 = this.GetComponent<TextMesh>("LeaderSkill/Word_Title");
        TDynamicTextManager.Self.AddFont(word08);
        word08.text = TUITextManager.Self.GetUIText(200248); //領袖技

        var word09 = this.GetComponent<TextMesh>("WarSkill/Word_Title");
        TDynamicTextManager.Self.AddFont(word09);
        word09.text = TUITextManager.Self.GetUIText(200249); //必殺技

        var word10 = this.GetComponent<TextMesh>("AttackSkill/Word_Title");
        TDynamicTextManager.Self.AddFont(word10);
        word10.text = TUITextManager.Self.GetUIText(200815); //攻擊技

        mSoldierType = this.GetComponent<TextMesh>("TitleInfo/Word_SoldierType");
        TDynamicTextManager.Self.AddFont(mSoldierType);

        // Eight weapon icons: slot 0 is the authored sprite, raised 10 units, and the rest are
        // built from it.
        mWeaponAy = new UISprite[8];
        mWeaponAy[0] = this.GetComponent<UISprite>("TitleInfo/Weapon");
        Extension.LocalPostion(mWeaponAy[0].gameObject, mWeaponAy[0].transform.localPosition + new Vector3(0, 10, 0));

        var mFrame = this.FindChild("TitleInfo").gameObject;
        for (int i = 0; i < mWeaponAy.Length; i++)
        {
            if (i != 0)
            {
                // Each copy sits in the TitleInfo frame at scale 40 and steps 26 units right per
                // slot; slot 3, for example, is at slot 0's x plus 78.
                mWeaponAy[i] = GBuild.BuildGameObject(mWeaponAy[0].gameObject).GetComponent<UISprite>();
                Extension.AddChild(mFrame, mWeaponAy[i].gameObject);
                Extension.LocalScale(mWeaponAy[i], new Vector3(40.0f, 40.0f, 1.0f));
                Extension.LocalPostion(mWeaponAy[i], new Vector3(mWeaponAy[0].transform.localPosition.x + 26 * i, mWeaponAy[0].transform.localPosition.y, mWeaponAy[0].transform.localPosition.z));
            }
        }

        // Holder for the soldier portrait that SetMonterPic draws in SetContent.
        mSoldierPic = new GameObject("SoldierPic");
        Extension.AddChild(this, mSoldierPic);
        Extension.LocalScale(mSoldierPic, Vector3.one);
        Extension.LocalPostion(mSoldierPic, new Vector3(-242.4456f, -151.3835f, -95.82534f));

        // Holder for the formation picture, at the same spot as the formation skill click target
        // created below.
        mFormationPic = new GameObject("FormationPic");
        Extension.AddChild(this, mFormationPic);
        Extension.LocalScale(mFormationPic, Vector3.one);
        Extension.LocalPostion(mFormationPic, new Vector3(-108.2352f, -151.3835f, -95.82534f));

        // Four equipment holders at 0.8 scale, 86 units apart starting from x 12.53, so slot 3
        // lands near x 270.5.
        mItemPicAy = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            mItemPicAy[i] = new GameObject("ItemPic");
            Extension.AddChild(this, mItemPicAy[i]);
            Extension.LocalScale(mItemPicAy[i], new Vector3(0.8f, 0.8f, 1.0f));
            Extension.LocalPostion(mItemPicAy[i], new Vector3(12.53287f + 86 * i, -151.3835f, -95.82534f));
        }

        // Formation skill click target, sharing the formation picture's position; mIdx 5 makes
        // SkillContent read the formation record. Its collider is 100 by 100 with the centre
        // offset to z -140.
        mFormationSkillPic = new GameObject("mFormationSkillPic").AddComponent<UIEventListener>();
        var collider3 = mFormationSkillPic.AddComponent<BoxCollider>();
        collider3.size = new Vector3(100, 100, 1);
        collider3.center = new Vector3(0, 10, -140);
        mFormationSkillPic.onClick += SkillContent;
        mFormationSkillPic.AddComponent<MItem>().mIdx = 5;
        Extension.AddChild(this, mFormationSkillPic.gameObject);
        Extension.LocalScale(mFormationSkillPic, new Vector3(0.8f, 0.8f, 1.0f));
        Extension.LocalPostion(mFormationSkillPic, new Vector3(-108.2352f, -151.3835f, -95.82534f));

        // Leader skill click target, handled as mIdx 0 in SkillContent.
        mSoldierSkillPic = new GameObject("SoldierSkillPic").AddComponent<UIEventListener>();
        var collider1 = mSoldierSkillPic.AddComponent<BoxCollider>();
        collider1.size = new Vector3(100, 100, 1);
        collider1.center = new Vector3(0, 10, -140);
        mSoldierSkillPic.onClick += SkillContent;
        mSoldierSkillPic.AddComponent<MItem>().mIdx = 0;
        Extension.AddChild(this, mSoldierSkillPic.gameObject);
        Extension.LocalScale(mSoldierSkillPic, new Vector3(0.8f, 0.8f, 1.0f));
        Extension.LocalPostion(mSoldierSkillPic, new Vector3(-235.8054f, -403.635f, -95.82534f));

        // NWar skill click target, handled as mIdx 1 in SkillContent.
        mNWarSkillPic = new GameObject("NWarSkillPic").AddComponent<UIEventListener>();
        mNWarSkillPic.onClick += SkillContent;
        mNWarSkillPic.AddComponent<MItem>().mIdx = 1;
        var collider2 = mNWarSkillPic.AddComponent<BoxCollider>();
        collider2.size = new Vector3(100, 100, 1);
        collider2.center = new Vector3(0, 10, -140);
        Extension.AddChild(this, mNWarSkillPic.gameObject);
        Extension.LocalScale(mNWarSkillPic, new Vector3(0.8f, 0.8f, 1.0f));
        Extension.LocalPostion(mNWarSkillPic, new Vector3(-97.85827f, -403.635f, -95.82534f));

        // Four attack skill targets 86 units apart. They call AwakeSkillPress rather than
        // SkillContent, with mIdx 0 to 3 as the awakening skill index.
        mPWarSkillPicAy = new UIEventListener[4];
        for (int i = 0; i < 4; i++)
        {
            mPWarSkillPicAy[i] = new GameObject("PWarSkillPic").AddComponent<UIEventListener>();
            var collider4 = mPWarSkillPicAy[i].AddComponent<BoxCollider>();
            collider4.size = new Vector3(100, 100, 1);
            collider4.center = new Vector3(-10, 5, -140);
            mPWarSkillPicAy[i].onClick += AwakeSkillPress;
            mPWarSkillPicAy[i].AddComponent<MItem>().mIdx = i;
            Extension.AddChild(this, mPWarSkillPicAy[i].gameObject);
            Extension.LocalScale(mPWarSkillPicAy[i], new Vector3(0.8f, 0.8f, 1.0f));
            Extension.LocalPostion(mPWarSkillPicAy[i], new Vector3(19.68804f + 86 * i, -403.635f, -95.82534f));
        }

        // The SkillBtn's press scaling and button behaviour are both switched off.
        var btnObj = this.GetComponent<UIButtonScale>("SkillBtn");
        btnObj.enabled = false;
        var btnObj2 = this.GetComponent<UIButton>("SkillBtn");
        btnObj2.enabled = false;

        // Start at 1 so the first ChangeAbility call writes the current-value view.
        mAbilityKind = 1;

        #region 覺醒技
        // The awakening hint popup is placed and its background and border are resized. It then
        // stays hidden until AwakeSkillPress opens it.
        mAwakeHint = this.FindChild("Awake/Frame").gameObject;
        Extension.LocalPostion(mAwakeHint.gameObject, new Vector3(20.36346f, 166.0233f, 1));
        Extension.LocalScale(this.FindChild("Awake/Frame/Bg").GetComponent<UISprite>().gameObject,
            new Vector3(380, 316, 1));
        Extension.LocalScale(this.FindChild("Awake/Frame/Frame").GetComponent<UISprite>().gameObject,
            new Vector3(386.25f, 320.8594f, 1));
        
        mAwakeHint.gameObject.SetActive(false);

        // An 800 by 2000 collider on the popup catches a click anywhere over it and closes it
        // through CloseAwakeHintEvent.
        var mCollider = mAwakeHint.AddComponent<BoxCollider>();
        mCollider.size = new Vector3(800, 2000, 1);
        mCollider.center = new Vector3(0, 0, 0);
        var mSE = mAwakeHint.AddComponent<UIEventListener>();
        mSE.onClick += CloseAwakeHintEvent;

        
        // Three awakening icon buttons; the authored AwakeIconBtn becomes slot 0 with mIdx 4.
        mRTSkillBtn = new UIButtonMessage[3];
        mRTSkillBtnPic = new UISprite[3];
        var iconBtn = this.FindChild("Awake/AwakeIconBtn").gameObject;
        mRTSkillBtn[0] = iconBtn.GetComponent<UIButtonMessage>();
        // Press offset and scale effects are turned off on each button, and clicks go to
        // AwakeSkillPress.
        iconBtn.GetComponent<UIButtonOffset>().enabled = false;
        iconBtn.GetComponent<UIButtonScale>().enabled = false;
        Extension.LocalPostion(iconBtn, new Vector3(270, 190, 100));
        Extension.LocalScale(iconBtn, new Vector3(2.0f, 2.0f, 1.0f));
        var mCollider2 = iconBtn.GetComponent<BoxCollider>();
        mCollider2.size = new Vector3(40, 40, 0);
        var mSE2 = mCollider2.gameObject.AddComponent<UIEventListener>();
        mSE2.onClick += AwakeSkillPress;
        iconBtn.AddComponent<MItem>().mIdx = 4;
        mRTSkillBtnPic[0] = Extension.FindChild(iconBtn, "Background").GetComponent<UISprite>();

        // Slots 1 and 2 are built from the authored button, parented under Awake and stacked 100
        // units apart downward, at y 90 and y -10. Their mIdx becomes 5 and 6.
        for (int i = 1; i < 3; i++)
        {
            iconBtn = this.FindChild("Awake/AwakeIconBtn").gameObject;
            iconBtn = GBuild.BuildGameObject(iconBtn.gameObject);
            mRTSkillBtn[i] = iconBtn.gameObject.GetComponent<UIButtonMessage>();
            iconBtn.GetComponent<UIButtonOffset>().enabled = false;
            iconBtn.GetComponent<UIButtonScale>().enabled = false;
            Extension.AddChild(this.FindChild("Awake"), iconBtn.gameObject);
            Extension.LocalPostion(iconBtn, new Vector3(270, (190 - i * 100), 100));
            Extension.LocalScale(iconBtn, new Vector3(2.0f, 2.0f, 1.0f));
            mCollider2 = iconBtn.GetComponent<BoxCollider>();
            mCollider2.size = new Vector3(40, 40, 0);
            var mSE3 = mCollider2.gameObject.AddComponent<UIEventListener>();
            mSE3.onClick += AwakeSkillPress;
            iconBtn.GetComponent<MItem>().mIdx = 4 + i;
            mRTSkillBtnPic[i] = Extension.FindChild(iconBtn, "Background").GetComponent<UISprite>();
        }

        // Popup parts that AwakeSkillPress rewrites each time it opens.
        mAwakeHintTitlePic = this.FindChild("Awake/Frame/Icon").gameObject.GetComponent<UISprite>();
        mAwakeHintTitleStr = this.FindChild("Awake/Frame/Word_Title").gameObject.GetComponent<TextMesh>();
        mAwakeHintInfo = this.FindChild("Awake/Frame/Word").gameObject.GetComponent<TextMesh>();
        #endregion
    }

    /// <summary>
    /// Tears down the panel: the panel object, the separately rooted soldier and any formation
    /// scene. mSoldier is cleared afterwards, so Update stops at its null check.
    /// </summary>
    public void Free()
    {
        Destroy(gameObject);
        Destroy(mSoldier.gameObject);
        if (mFormation != null)
        {
            Destroy(mFormation.gameObject);
            mFormation = null;
        }
        mSoldier = null;
    }

    private void CloseAwakeHintEvent(GameObject go)
    {
        mAwakeHint.gameObject.SetActive(false);
    }

    /// <summary>
    /// Click handler on the soldier collider: picks a random reaction from the list that matches
    /// mBodyType and plays it on this component. SC uses the short list, and MG, LG, MB and LB use
    /// the longer one. Any other body type plays nothing.
    /// </summary>
    private void TouchNPC(GameObject go)
    {
        if (mSoldier.mBodyType == "SC")
        {
            int aRan = Random.Range(0, mAnimMTouchAy.Length - 1);
            StartCoroutine(mSoldier.PlayAnim(mAnimMTouchAy[aRan]));
        }
        else if (mSoldier.mBodyType == "MG" || mSoldier.mBodyType == "LG")
        {
            int aRan = Random.Range(0, mAnimTouchAy.Length - 1);
            StartCoroutine(mSoldier.PlayAnim(mAnimTouchAy[aRan]));
        }
        else if (mSoldier.mBodyType == "MB" || mSoldier.mBodyType == "LB")
        {
            int aRan = Random.Range(0, mAnimTouchAy.Length);
            StartCoroutine(mSoldier.PlayAnim(mAnimTouchAy[aRan]));
        }
    }

    #region 士兵資訊列表

    /// <summary>
    /// Entry from the soldier list: marks this panel as the current UI, restarts the idle timer and
    /// runs the show coroutine. The entry methods below differ only in which coroutine they start.
    /// </summary>
    public void SoldierListToSoldierInfoList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mTimeCount = 0; //閒置時間
        MGameSys.DoStartCoroutine(SoldierListShowUI());//動畫
    }

    public void FriendHelpToSoldierInfoList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mTimeCount = 0; //閒置時間
        MGameSys.DoStartCoroutine(FriendHelpShowUI());//動畫
    }

    public void SoldierBookToSoldierInfoList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mTimeCount = 0; //閒置時間
        MGameSys.DoStartCoroutine(SoldierBookShowUI());//動畫
    }

    /// <summary>
    /// Entry from the draw list. KachaShowUI loads the soldier itself, so SetKachaSoldierID must
    /// have put the id into mItem first.
    /// </summary>
    public void KachaToSoldierInfoList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mTimeCount = 0; //閒置時間
        MGameSys.DoStartCoroutine(KachaShowUI());//動畫
    }

    /// <summary>
    /// Waits 0.2 seconds and hides the cutscene UI in SiegePvE mode; UnShow shows it again. It then
    /// shows the panel with the MoveToSoldier step name and installs a back button. The first
    /// BackBtn argument matches SoldierInfoListToSoldierList, the return method for this entry,
    /// while the star rank, EMK and MCN come from the records.
    /// </summary>
    IEnumerator SoldierListShowUI()
    {
        yield return new WaitForSeconds(0.2f);
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            TCutsceneMgr.Self.mCutsceneUI.gameObject.SetActive(false);
        }
        Show(gameObject, "MoveToSoldier"); //Public
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(mItem.ID); //ItemData
        TMainUIManger.Self.BackBtn("SoldierInfoListToSoldierList", this.gameObject, "", aData.STAR, mItem.EMK, aData.MCN, "", null, "", 0);
    }

    /// <summary>
    /// Same steps as SoldierListShowUI, with SoldierInfoListToFriendHelp as the back target.
    /// </summary>
    IEnumerator FriendHelpShowUI()
    {
        yield return new WaitForSeconds(0.2f);
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            TCutsceneMgr.Self.mCutsceneUI.gameObject.SetActive(false);
        }
        Show(gameObject, "MoveToSoldier"); //Public
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(mItem.ID); //ItemData
        TMainUIManger.Self.BackBtn("SoldierInfoListToFriendHelp", this.gameObject, "", aData.STAR, mItem.EMK, aData.MCN, "", null, "", 0);
    }

    /// <summary>
    /// Same steps as SoldierListShowUI, with SoldierInfoListToSoldierBook as the back target.
    /// </summary>
    IEnumerator SoldierBookShowUI()
    {
        yield return new WaitForSeconds(0.2f);
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            TCutsceneMgr.Self.mCutsceneUI.gameObject.SetActive(false);
        }
        Show(gameObject, "MoveToSoldier"); //Public
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(mItem.ID); //ItemData
        TMainUIManger.Self.BackBtn("SoldierInfoListToSoldierBook", this.gameObject, "", aData.STAR, mItem.EMK, aData.MCN, "", null, "", 0);
    }

    /// <summary>
    /// Unlike the other show coroutines, this one first fills the panel through SetContent with a
    /// new TFMonsterData built from mItem.ID and 1. It waits for that to finish before the delay
    /// and Show.
    /// </summary>
    IEnumerator KachaShowUI()
    {
        yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Self.mUI
            .SetContent(new TFMonsterData(mItem.ID, 1)));
        yield return new WaitForSeconds(0.2f);

        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            TCutsceneMgr.Self.mCutsceneUI.gameObject.SetActive(false);
        }
        Show(gameObject, "MoveToSoldier"); //Public
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(mItem.ID); //ItemData
        TMainUIManger.Self.BackBtn("SoldierInfoListToKachaList", this.gameObject, "", aData.STAR, mItem.EMK, aData.MCN, "", null, "", 0);
    }

    /// <summary>
    /// Stores the soldier id that KachaShowUI later loads, writing the ID field of mItem.
    /// </summary>
    public void SetKachaSoldierID(int iSoldierID)
    {
        mItem.ID = iSoldierID;
    }

    /// <summary>
    /// Back handler for the draw entry: hides this panel and reopens the draw content list.
    /// </summary>
    void SoldierInfoListToKachaList()
    {
        UnShow();
        TKachaContenListManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TKachaContenListManager.Self.mUI.gameObject, "SoldierInfoListToKachaContentList");
    }

    /// <summary>
    /// Back handler for the soldier list. It stops the stat toggle, reactivates the list and hides
    /// this panel. Only when the list is in Origin mode does it switch the list to
    /// SoldierInfoListToSoldierList mode before RetrunBack.
    /// </summary>
    public void SoldierInfoListToSoldierList()
    {
        bStartChange = false;
        TSoldierListManager.Self.mObj.SetActive(true);
        UnShow();
        if (TSoldierListManager.Self.mUI.mListMode == MSoldierListUI.eListMode.Origin)
        {
            TSoldierListManager.Self.mUI.mListMode = MSoldierListUI.eListMode.SoldierInfoListToSoldierList;
        }
        TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "SoldierInfoListToSoldierList");
    }

    /// <summary>
    /// Back handler for the friend help entry; same order as the soldier list return, without the
    /// mode switch.
    /// </summary>
    public void SoldierInfoListToFriendHelp()
    {
        bStartChange = false;
        TFriendHelpManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TFriendHelpManager.Self.mUI.gameObject, "SoldierInfoListToFriendHelp");
    }

    /// <summary>
    /// Back handler for the soldier book entry; same order as the friend help return.
    /// </summary>
    public void SoldierInfoListToSoldierBook()
    {
        bStartChange = false;
        TSoldierBookManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierBookManager.Self.mUI.gameObject, "ToSoliderBook");
    }

    /// <summary>
    /// Undoes what SetContent and the show coroutines changed. It re-enables the STA button flag
    /// and the SiegePvE cutscene UI, halts coroutines on MGameSys.Self, and puts the camera back to
    /// fov 60 and the saved pose. It then hides the soldier, destroys the formation scene, shows
    /// the lobby map and unloads unused assets before the base class hides the panel.
    /// </summary>
    public override void UnShow()
    {
        TMainUIManger.Self.mUI.mIsSTABtn = true;
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            TCutsceneMgr.Self.mCutsceneUI.gameObject.SetActive(true);
        }
        // Coroutines are stopped before the reset below, so nothing still running on MGameSys.Self
        // moves the camera after it is restored.
        MGameSys.Self.StopAllCoroutines();
        MGameSys.Self.mCamera3D.fov = 60;
        MGameSys.Self.mCamera3D.transform.position = mCameraPos;
        MGameSys.Self.mCamera3D.transform.eulerAngles = mCameraRot;
        mSoldier.gameObject.SetActive(false);
        // Destroying and clearing the formation lets the next SetContent build its own.
        Destroy(mFormation);
        mFormation = null;
        MLobbyMap.Self.mMapObj.gameObject.SetActive(true);
        Resources.UnloadUnusedAssets();
        base.UnShow();

    }

    // 顯示兵的資料
    public IEnumerator SetContent(TFMonsterData iItem)
    {
        // Fills the panel for iItem in one sequence of awaited steps. The order is: formation
        // scene and camera, weapon icons, type line, 3D model, formation picture, equipment
        // pictures and bonuses, portrait, skill icons and names, awakening skills, idle pose, then
        // stats, level and fight power. The STA button flag is cleared here and set again by
        // UnShow.
        TMainUIManger.Self.mUI.mIsSTABtn = false;
        mTimeCount = 0; //閒置時間

        // The camera pose is saved before it is moved below, so UnShow can restore the view from
        // before the panel opened.
        mCameraPos = MGameSys.Self.mCamera3D.transform.position;
        mCameraRot = MGameSys.Self.mCamera3D.transform.eulerAngles;
        mItem = iItem;
        var aMonsterData = TFileMonster.Self.mMonster.FindData(mItem.ID);
        // Formation records are stored at FMT plus 9000, so an FMT of 3 reads monster record 9003.
        var aFormation = TFileMonster.Self.mMonster.FindData(aMonsterData.FMT + 9000);
        mSoldierName.text = TUITextManager.Self.GetUIText(aMonsterData.NameID).ToHtmlColor("#000000");

        // Loads the room bundle named by the formation's BDT. If nothing loaded, the coroutine
        // ends here with the rest of the panel left as it was and bStartChange unchanged.
        yield return MGameSys.DoStartCoroutine(PuzzleConst.LoadRoom(aFormation.BDT.ToString()));
        if (PuzzleConst.mBundleRoom == null) yield break;
        mFormation = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
        // Clearing the shared bundle slot after building means the null check above only reflects
        // a later load.
        PuzzleConst.mBundleRoom = null;
        // The formation is dropped to y -10 and the camera is placed facing it, near the spot
        // where the soldier is put at the end.
        mFormation.transform.position = new Vector3(mFormation.transform.position.x, -10f, mFormation.transform.position.z);
        MGameSys.Self.mCamera3D.transform.position = new Vector3(0.05945577f, -9.475364f, 4.982884f);
        MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(3.0f, 180.0f, 0.0f);
        // The lobby map is hidden while the panel shows; UnShow turns it back on.
        if (MLobbyMap.Self != null)
            MLobbyMap.Self.mMapObj.gameObject.SetActive(false);

        // Each of the eight weapon icons reads bit i of EMK. A set bit gives WeaponSort_ + (i+1) +
        // the element, and an unset bit uses 0 as the element. With i at 2 and EME at 4, the names
        // are WeaponSort_34 and WeaponSort_30.
        for (int i = 0; i < mWeaponAy.Length; i++)
        {
            if (GMark.Is(mItem.EMK, i))
            {
                mWeaponAy[i].spriteName = "WeaponSort_" + (i + 1) + aMonsterData.EME;
            }
            else
            {
                mWeaponAy[i].spriteName = "WeaponSort_" + (i + 1) + 0;
            }
        }

        // The type line is the GRP text and the SKD text joined by a colon, so GRP and SKD must
        // fall inside the two arrays.
        mSoldierType.text = TUITextManager.Self.GetUIText(mTypeAy[aMonsterData.GRP])
            + ":" + TUITextManager.Self.GetUIText(mSoldierKindAy[aMonsterData.SKD]);
        // The soldier is made visible before SetNPCID runs; SetNPCID gets Mark bit 1 as its second
        // argument.
        mSoldier.gameObject.SetActive(true);
        yield return MGameSys.DoStartCoroutine(mSoldier.SetNPCID(iItem.ID, GMark.Is(iItem.Mark, 1)));
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mFormationPic, aMonsterData.FMT + 9000));

        // Equipment bonuses restart from zero on each call, because they are accumulated with +=.
        mAtkPlus = 0;
        mHpPlus = 0;
        mHeartPlus = 0;
        // Slots 0, 1 and 2 of EDataAy add to attack, HP and heart, and slot 0 also puts the weapon
        // on the model. Each slot's CalcToolStats gets a TSaveEItem copied from the slot's ID,
        // AddLv, SLv and Mark, with the refine row looked up by AddLv.
        for (int i = 0; i < 3; i++)
        {
            if (iItem.EDataAy[i].ID != 0)
            {
                var aItmeData = TEquip.Self.mData.FindData(iItem.EDataAy[i].ID);
                var aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(iItem.EDataAy[i].AddLv);
                
                if (i == 0)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mItemPicAy[i].gameObject,
                        iItem.EDataAy[i].ID, true, true, iItem.EDataAy[i].AddLv, iItem.EDataAy[i].Mark));
                    yield return MGameSys.DoStartCoroutine(mSoldier.SetWeapon(iItem.EDataAy[i].ID, true));

                    TSaveEItem aEItem = new TSaveEItem();
                    aEItem.ID = iItem.EDataAy[i].ID;
                    aEItem.AddLv = iItem.EDataAy[i].AddLv;
                    aEItem.SLv = iItem.EDataAy[i].SLv;
                    aEItem.Mark = iItem.EDataAy[i].Mark;
                    mAtkPlus += Puzzle.CalcToolStats(aItmeData, aWeaponRefineData, aEItem);
                }
                else if (i == 1)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mItemPicAy[i].gameObject,
                        iItem.EDataAy[i].ID, true, true, iItem.EDataAy[i].AddLv, iItem.EDataAy[i].Mark));

                    TSaveEItem aEItem = new TSaveEItem();
                    aEItem.ID = iItem.EDataAy[i].ID;
                    aEItem.AddLv = iItem.EDataAy[i].AddLv;
                    aEItem.SLv = iItem.EDataAy[i].SLv;
                    aEItem.Mark = iItem.EDataAy[i].Mark;
                    mHpPlus += Puzzle.CalcToolStats(aItmeData, aWeaponRefineData, aEItem);
                }
                else if (i == 2)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mItemPicAy[i].gameObject,
                        iItem.EDataAy[i].ID, true, true, iItem.EDataAy[i].AddLv, iItem.EDataAy[i].Mark));

                    TSaveEItem aEItem = new TSaveEItem();
                    aEItem.ID = iItem.EDataAy[i].ID;
                    aEItem.AddLv = iItem.EDataAy[i].AddLv;
                    aEItem.SLv = iItem.EDataAy[i].SLv;
                    aEItem.Mark = iItem.EDataAy[i].Mark;
                    mHeartPlus += Puzzle.CalcToolStats(aItmeData, aWeaponRefineData, aEItem);
                }
            }
            else
            {
                // An empty slot draws an empty frame and adds nothing.
                yield return MGameSys.DoStartCoroutine(
                    TSoldierPicManager.Self.SetEquipPic(mItemPicAy[i], 0, false, true, 0, 0));
            }
        }

        // Equip2 fills the fourth frame and adds to attack, in the same way as slot 0.
        if (iItem.Equip2.ID != 0)
        {
            var aItmeData = TEquip.Self.mData.FindData(iItem.Equip2.ID);
            var aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(iItem.Equip2.AddLv);
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mItemPicAy[3].gameObject,
                iItem.Equip2.ID, true, true, iItem.Equip2.AddLv, iItem.Equip2.Mark));

            TSaveEItem aEItem = new TSaveEItem();
            aEItem.ID = iItem.Equip2.ID;
            aEItem.AddLv = iItem.Equip2.AddLv;
            aEItem.SLv = iItem.Equip2.SLv;
            aEItem.Mark = iItem.Equip2.Mark;
            mAtkPlus += Puzzle.CalcToolStats(aItmeData, aWeaponRefineData, aEItem);
        }
        else
        {
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mItemPicAy[3], 0, false, true, 0, 0));
            // With no Equip2 and Mark2 bit 2 unset, the Lock_2 overlay inside the fourth frame is
            // turned on.
            if (!GMark.Is(mItem.Mark2, 2))
            {
                var aObj = Extension.FindChild(mItemPicAy[3], "SoldierFrame_1/Lock_2").gameObject;
                aObj.SetActive(true);
            }
        }

        // The labels show totals such as (+120).
        mHpPlusNum.text = "(+" + mHpPlus.ToString() + ")";
        mHeartPlusNum.text = "(+" + mHeartPlus.ToString() + ")";
        mAtkPlusNum.text = "(+" + mAtkPlus.ToString() + ")";

        // The portrait gets the summed bonuses as its last argument.
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPic, iItem.ID, true, true, iItem.LV, iItem.EDataAy[0].ID, iItem.Equip2.ID
            , iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus));
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetSkillPic(mSoldierSkillPic.gameObject, aMonsterData.LK));
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetSkillPic(mNWarSkillPic.gameObject, aMonsterData.NK));

        // A skill id of 0 means none, and UI text 200231 is shown in its place; the same rule
        // holds for NK and ACK below.
        if (aMonsterData.LK != 0)
        {
            mLeadSkillName.text = TUITextManager.Self.GetUIText(TFileSkill.Self.mSkill.FindData(aMonsterData.LK).NameID);
        }
        else
        {
            mLeadSkillName.text = TUITextManager.Self.GetUIText(200231);
        }
        if (aMonsterData.NK != 0)
        {
            mNWarSkillName.text = TUITextManager.Self.GetUIText(TFileSkill.Self.mSkill.FindData(aMonsterData.NK).NameID);
        }
        else
        {
            mNWarSkillName.text = TUITextManager.Self.GetUIText(200231);
        }
        if (aMonsterData.ACK != 0)
        {
            mPWarSkillNameAy[0].text = TUITextManager.Self.GetUIText(TFileSkill.Self.mSkill.FindData(aMonsterData.ACK).NameID);
        }
        else
        {
            mPWarSkillNameAy[0].text = TUITextManager.Self.GetUIText(200231);
        }

        // Bonuses are stored before SetAwakeSkill because CheckAwakeSkillNeed sums mHpBonus,
        // mAtkBonus and mRhpBonus. Moving this below would test the previous soldier's values.
        mHpBonus = iItem.HpBonus;
        mRhpBonus = iItem.RhpBonus;
        mAtkBonus = iItem.AtkBonus;

        yield return MGameSys.DoStartCoroutine(SetAwakeSkill());

        // Idle pose first; then the model is placed in front of the formation at 0.005 of its
        // original scale.
        yield return MGameSys.DoStartCoroutine(mSoldier.PlayAnim(eSangoAnim.Idle)); //士兵Idle動作
        mSoldier.transform.position = new Vector3(0.08979602f, -9.918825f, -0.8375121f);
        mSoldier.transform.localScale = new Vector3(0.005f * mModel.mOrigScale.x, 0.005f * mModel.mOrigScale.y, 0.005f * mModel.mOrigScale.z);

        int MaxLv;
        // The level cap is NLLV raised by LLVR per strength level and capped at MLLV. For example,
        // NLLV 50, strength 2 and LLVR 5 give 60, which stays below an MLLV of 99.
        MaxLv = Mathf.Min(aMonsterData.NLLV + GManData.GetStrengthLv(iItem.EMK) * aMonsterData.LLVR, aMonsterData.MLLV);

        // Current attack uses the soldier's level, Mark and bonus. The max value uses level MLLV,
        // mark 2 and MLLV as the bonus. The last argument is 1 for attack here, and 0 for HP and 2
        // for heart below.
        mAtk = Puzzle.CalcStats(aMonsterData.ATB, aMonsterData.MAT, aMonsterData.ATM, iItem.LV, aMonsterData.MLV, iItem.Mark, iItem.AtkBonus, 1); //攻擊
        mLMaxAtk = Puzzle.CalcStats(aMonsterData.ATB, aMonsterData.MAT, aMonsterData.ATM, aMonsterData.MLLV, aMonsterData.MLV, 2, (int)aMonsterData.MLLV, 1);
        mAtkBonus = iItem.AtkBonus;
        mMaxAtkBonus = aMonsterData.MLLV;
        mAtkNum.text = mAtk.ToString() + string.Format("  @{0,3}", mAtkBonus);

        mHp = Puzzle.CalcStats(aMonsterData.HP, aMonsterData.MHP, aMonsterData.HPM, iItem.LV, aMonsterData.MLV, iItem.Mark, iItem.HpBonus, 0); //HP
        mLMaxHp = Puzzle.CalcStats(aMonsterData.HP, aMonsterData.MHP, aMonsterData.HPM, aMonsterData.MLLV, aMonsterData.MLV, 2, (int)aMonsterData.MLLV, 0);
        mHpBonus = iItem.HpBonus;
        mMaxHpBonus = aMonsterData.MLLV;
        mHpNum.text = mHp.ToString() + string.Format("  @{0,3}", mHpBonus);

        mHeart = Puzzle.CalcStats(aMonsterData.REB, aMonsterData.MRE, aMonsterData.REM, iItem.LV, aMonsterData.MLV, iItem.Mark, iItem.RhpBonus, 2); //愈心
        mLMaxHeart = Puzzle.CalcStats(aMonsterData.REB, aMonsterData.MRE, aMonsterData.REM, aMonsterData.MLLV, aMonsterData.MLV, 2, (int)aMonsterData.MLLV, 2);
        mRhpBonus = iItem.RhpBonus;
        mMaxRhpBonus = aMonsterData.MLLV;
        mHeartNum.text = mHeart.ToString() + string.Format("  @{0,3}", mRhpBonus);

        // At the cap the level reads as a red MAX. Otherwise it reads LV/MaxLv, or, with a
        // strength level above 0, LV/NLLV plus the raised cap in red brackets, such as 45/50(60).
        if (iItem.LV == MaxLv)
        {
            if (GManData.GetStrengthLv(iItem.EMK) > 0)
            { mLV = "MAX".ToHtmlColor("#ff0000"); }
            else
            { mLV = "MAX".ToHtmlColor("#ff0000"); }
        }
        else
        {
            if (GManData.GetStrengthLv(iItem.EMK) > 0)
            {
                mLV = iItem.LV + "/" + aMonsterData.NLLV + "(" + MaxLv.ToString().ToHtmlColor("#ff0000") + ")";
            }
            else
            {
                mLV = iItem.LV + "/" + MaxLv;
            }
        }
        mLvNum.text = mLV;//等級
        mLMaxLV = aMonsterData.MLLV;

        // Fight power adds the equipment bonuses to both the current and the max stats; the max
        // figure feeds the alternate view.
        mFight = GManData.GetFightPower(mAtk + mAtkPlus, mHeart + mHeartPlus, mHp + mHpPlus); //戰鬥力
        mLMaxFight = GManData.GetFightPower(mLMaxAtk + mAtkPlus, mLMaxHeart + mHeartPlus, mLMaxHp + mHpPlus);
        mMaxLvNum.text = mFight.ToString(); //戰鬥力
        mCosNum.text = aMonsterData.GVR.ToString();
        // Last step: enables the two-second stat toggle in Update.
        bStartChange = true;
    }

    /// <summary>
    /// Zooms in by moving fov to 29 and the camera height to -9.402264 over 1.5 seconds, with both
    /// coroutines running at once.
    /// </summary>
    private void MoveToSoldier()
    {
        MGameSys.DoStartCoroutine(MoveFov(1.5f, 29));
        MGameSys.DoStartCoroutine(MoveCameraY(1.5f, -9.402264f));
    }

    /// <summary>
    /// Assigns each value FunMono.Line yields between the current fov and iFov over iTime, one per
    /// frame; yielding true resumes the coroutine on the next frame.
    /// </summary>
    public IEnumerator MoveFov(float iTime, float iFov)
    {
        foreach (var aFov in FunMono.Line(MGameSys.Self.mCamera3D.fov, iFov, iTime))
        {
            MGameSys.Self.mCamera3D.fov = aFov;
            yield return true;
        }
    }

    /// <summary>
    /// Works like MoveFov but for camera height. x and z are reread every frame, so only y is
    /// driven.
    /// </summary>
    public IEnumerator MoveCameraY(float iTime, float iY)
    {
        Vector3 aPos = MGameSys.Self.mCamera3D.transform.position;
        foreach (var aY in FunMono.Line(aPos.y, iY, iTime))
        {
            MGameSys.Self.mCamera3D.transform.position = new Vector3(MGameSys.Self.mCamera3D.transform.position.x
            ,aY, MGameSys.Self.mCamera3D.transform.position.z);
            yield return true;
        }
    }
    #endregion

    /// <summary>
    /// Click handler for the leader, NWar and formation icons, branching on MItem.mIdx: 0 reads LK,
    /// 1 reads NK plus the cooldown from GetSkillCDRound, 2 reads ACK, and 5 reads the formation
    /// record. A branch with a nonzero id opens a box with the name as title and the description
    /// below, then returns. Any other case falls through to a box showing text 200231 twice.
    /// </summary>
    private void SkillContent(GameObject iObj)
    {
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(mItem.ID); //ItemData
        TFileSkillDataC aSkillData;

        var aMItemSC = iObj.GetComponent<MItem>();
        if (aMItemSC.mIdx == 0)
        {
            if (aMonsterData.LK != 0)
            {
                MInfoBox.Self.OpenCloseInfoBoxObj();
                aSkillData = TFileSkill.Self.mSkill.FindData(aMonsterData.LK);

                // For EN and KR the description is wrapped by ToNewline(36); other languages show
                // it unchanged.
                if(CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
                { 
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aSkillData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText(aSkillData.DPTID).ToNewline(36), null, null, false, false));
                }
                else
                {
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aSkillData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText(aSkillData.DPTID), null, null, false, false));
                }
                return;
            }
        }
        else if (aMItemSC.mIdx == 1)
        {
            if (aMonsterData.NK != 0)
            {
                MInfoBox.Self.OpenCloseInfoBoxObj();
                aSkillData = TFileSkill.Self.mSkill.FindData(aMonsterData.NK);

                if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
                {
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aSkillData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText(aSkillData.DPTID).ToNewline(36) + GetSkillCDRound(), null, null, false, false));
                }
                else
                {
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aSkillData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText(aSkillData.DPTID) + GetSkillCDRound(), null, null, false, false));
                }
                return;
            }
        }
        else if (aMItemSC.mIdx == 2)
        {
            if (aMonsterData.ACK != 0)
            {
                MInfoBox.Self.OpenCloseInfoBoxObj();
                aSkillData = TFileSkill.Self.mSkill.FindData(aMonsterData.ACK);

                if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
                {
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aSkillData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText(aSkillData.DPTID).ToNewline(36), null, null, false, false));
                }
                else
                {
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aSkillData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText(aSkillData.DPTID), null, null, false, false));
                }
                return;
            }
        }
        else if (aMItemSC.mIdx == 5)
        {
            if (aMonsterData.FMT != 0) //TeamSkill
            {
                MInfoBox.Self.OpenCloseInfoBoxObj();
                // The formation record is again read at FMT plus 9000, and its EXP field serves as
                // the text id of the description.
                aMonsterData = TFileMonster.Self.mMonster.FindData(aMonsterData.FMT + 9000);

                if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
                {
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aMonsterData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText((int)aMonsterData.EXP).ToNewline(36), null, null, false, false));
                }
                else
                {
                    MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(aMonsterData.NameID) + ":"
                    + "\n" + TUITextManager.Self.GetUIText((int)aMonsterData.EXP), null, null, false, false));
                }
                return;
            }
        }
        MInfoBox.Self.OpenCloseInfoBoxObj();

        MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, string.Empty, TUITextManager.Self.GetUIText(200231) + ":"
            + "\n" + TUITextManager.Self.GetUIText(200231), null, null, false, false));
    }

    /// <summary>
    /// Builds the cooldown line for the soldier's NK skill, or returns an empty string when NK is
    /// 0. The strength level from EMK, plus 2 when Mark bit 1 is set, times EDSSD is taken off the
    /// base cooldown. That reduction is capped so the result cannot go below zero, then raised to
    /// the floor value. With FR 10, EDSSD 1, level 3 and MinCD 4, the result is 10 - 3 = 7. With
    /// level 12, min(12, 10) leaves 0, which is raised to 4.
    /// </summary>
    string GetSkillCDRound()
    {
        var aStr = "";
        int aCD = 0;
        var aNK = TFileMonster.Self.mMonster.FindData(mItem.ID).NK;
        if (aNK != 0)
        {
            int aSLv = GManData.GetStrengthLv(mItem.EMK);
            bool bMark1 = GMark.Is(mItem.Mark, 1);
            if (bMark1)
            { aSLv = aSLv + 2; }

            var aSkill = TFileSkill.Self.mSkill.FindData(aNK);
            // SLG mode uses STG and RAG in place of FR and MinCD.
            if (DefineCenter.sSLGGame)
            {
                aCD = aSkill.STG - Mathf.Min((aSkill.EDSSD * aSLv), aSkill.STG);
                aCD = Mathf.Max(aCD, aSkill.RAG);
            }
            else
            {
                aCD = aSkill.FR - Mathf.Min((aSkill.EDSSD * aSLv), aSkill.FR);
                aCD = Mathf.Max(aCD, aSkill.MinCD);
            }

            aStr = "\n" + TUITextManager.Self.GetUIText(200744) + aCD.ToString();
        }

        return aStr;
    }

    /// <summary>
    /// Fills the four attack skill icons and names from the awakening record for mSoldier.mNPCID,
    /// and sets the three awakening button sprites. Without a record, or for an empty skill slot,
    /// the icon gets skill 0 and the name gets text 200231. A filled slot is drawn at full colour
    /// when CheckAwakeSkillNeed passes and dimmed to 0.6 when it does not.
    /// </summary>
    private IEnumerator SetAwakeSkill()
    {
        // Default record, replaced only when a real one is found; the loop checks IsHave again
        // before reading it.
        TAwakeSkillData aData = new TAwakeSkillData();
        if (mSoldier.mNPCID != 0)
        {
            if (TAwakeSkill.Self.mData.IsHave(mSoldier.mNPCID))
            {
                aData = TAwakeSkill.Self.mData.FindData(mSoldier.mNPCID);
                
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (!TAwakeSkill.Self.mData.IsHave(mSoldier.mNPCID))
            {
                yield return StartCoroutine(TSoldierPicManager.Self.SetSkillPic(mPWarSkillPicAy[i].gameObject, 0));
                mPWarSkillNameAy[i].text = TUITextManager.Self.GetUIText(200231);
            }
            else
            {
                if (aData.Skill[i].SkillID == 0)
                {
                    yield return StartCoroutine(TSoldierPicManager.Self.SetSkillPic(mPWarSkillPicAy[i].gameObject, 0));
                    mPWarSkillNameAy[i].text = TUITextManager.Self.GetUIText(200231);
                }
                else
                {
                    yield return StartCoroutine(TSoldierPicManager.Self.SetSkillPic(mPWarSkillPicAy[i].gameObject, aData.Skill[i].SkillID));
                    mPWarSkillNameAy[i].text = TUITextManager.Self.GetUIText(TFileSkill.Self.mSkill.FindData(aData.Skill[i].SkillID).NameID);

                    //is Awake
                    string aAwakeNumStr = string.Empty;
                    // Only the pass or fail result matters here; the count text is used by
                    // AwakeSkillPress.
                    var aCheck = CheckAwakeSkillNeed(i, ref aAwakeNumStr);
                    if (aCheck)
                    {
                        UISprite aPic = mPWarSkillPicAy[i].gameObject.GetComponent<UISprite>("SoldierFrame_1/Soldier");
                        aPic.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    }
                    else
                    {
                        UISprite aPic = mPWarSkillPicAy[i].gameObject.GetComponent<UISprite>("SoldierFrame_1/Soldier");
                        aPic.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
                    }

                }
            }
        }

        // Awakening buttons use indices 4 to 6, which map to mRTSkillBtnPic slots 0 to 2.
        for (int i = 4; i < 7; i++)
        {
            mRTSkillBtnPic[i - 4].spriteName = GetAwakeIconPicStr(i);
        }
    }

    /// <summary>
    /// Opens the hint popup for the clicked mIdx: 0 to 3 come from the attack icons and 4 to 6 from
    /// the awakening buttons. With no NPC id, no record or an empty slot, the title and text show
    /// 200231. Otherwise the title shows text 57 or 58 in brackets, depending on
    /// CheckAwakeSkillNeed, then the skill name. The body shows the awakening count line, the
    /// description and, for index 0 only, a cooldown line.
    /// </summary>
    private void AwakeSkillPress(GameObject iObj)
    {
        mAwakeHint.gameObject.SetActive(true);
        
        int aIdx = iObj.GetComponent<MItem>().mIdx;
        mAwakeHintInfo.text = string.Empty; 
        // The icon is set before the checks, so it shows even in the empty cases.
        mAwakeHintTitlePic.spriteName = GetAwakeIconPicStr(aIdx);

        TAwakeSkillData aSkillData;
        if (mSoldier.mNPCID != 0)
        {
            if (!TAwakeSkill.Self.mData.IsHave(mSoldier.mNPCID))
            {
                mAwakeHintTitleStr.text = "<color=#ffff00>" +  TUITextManager.Self.GetUIText(200231)  + "</color>";
                mAwakeHintInfo.text = TUITextManager.Self.GetUIText(200231);
                return;
            }
            else
            {
                aSkillData = TAwakeSkill.Self.mData.FindData(mSoldier.mNPCID);
                if (aSkillData.Skill[aIdx].SkillID == 0)
                {
                    mAwakeHintTitleStr.text = "<color=#ffff00>" + TUITextManager.Self.GetUIText(200231) + "</color>";
                    mAwakeHintInfo.text = TUITextManager.Self.GetUIText(200231);
                    return;
                }
            }
        }
        else
        {
            mAwakeHintTitleStr.text = "<color=#ffff00>" +  TUITextManager.Self.GetUIText(200231)  + "</color>";
            mAwakeHintInfo.text = TUITextManager.Self.GetUIText(200231);
            return;
        }

        var aSkill = TFileSkill.Self.mSkill.FindData(aSkillData.Skill[aIdx].SkillID);

        string aAwakeNumStr = string.Empty;
        var aCheck = CheckAwakeSkillNeed(aIdx, ref aAwakeNumStr);

        string aIsAwake = string.Empty;
        if (aCheck) { aIsAwake = "[" + TUITextManager.Self.GetUIText(57) + "]"; }
        else { aIsAwake = "[" + TUITextManager.Self.GetUIText(58) + "]"; }

        mAwakeHintTitleStr.text = "<color=#ffff00>" + aIsAwake + TUITextManager.Self.GetUIText(TFileSkill.Self.mSkill.FindData(aSkill.ID).NameID) + "</color>";
        mAwakeHintInfo.text = aAwakeNumStr + "\n";

        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
        { mAwakeHintInfo.text += TUITextManager.Self.GetUIText(aSkill.DPTID).ToNewline(36); }
        else
        { mAwakeHintInfo.text += TUITextManager.Self.GetUIText(aSkill.DPTID).ToNewline(36); }

        // The cooldown for index 0 uses the same strength-based reduction as GetSkillCDRound,
        // applied to this awakening skill.
        if (aIdx == 0)
        {
            int aSLv = GManData.GetStrengthLv(mItem.EMK);
            bool bMark1 = GMark.Is(mItem.Mark, 1);
            if (bMark1)
            { aSLv = aSLv + 2; }

            if (DefineCenter.sSLGGame)
            {
                int aCD = aSkill.STG - Mathf.Min((aSkill.EDSSD * aSLv), aSkill.STG);
                mAwakeHintInfo.text += "\n" + TUITextManager.Self.GetUIText(200744) + aCD.ToString();
            }
            else
            {
                int aCD = aSkill.FR - Mathf.Min((aSkill.EDSSD * aSLv), aSkill.FR);
                aCD = (byte)Mathf.Max(aCD, aSkill.MinCD);

                mAwakeHintInfo.text += "\n" + TUITextManager.Self.GetUIText(200744) + aCD.ToString();
            }
        }
    }

    /// <summary>
    /// Returns the sprite name for awakening icon iIndex. A Pic entry from 1 to 16 is zero-padded
    /// to four digits, so 7 gives AwakeIcon_0007 and 12 gives AwakeIcon_0012. Without a record,
    /// without Pic, or with an entry outside 1 to 16, the soldier's element picks a fixed icon. An
    /// element not listed returns an empty string.
    /// </summary>
    private string GetAwakeIconPicStr(int iIndex)
    {
        string aStr = string.Empty;
        var aMData = TFileMonster.Self.mMonster.FindData(mItem.ID);
        if (!TAwakeSkill.Self.mData.IsHave(mSoldier.mNPCID))
        {
            switch ((ePuzzleElement)aMData.EME)
            {
                case ePuzzleElement.Wood:
                    return "AwakeIcon_0004";
                case ePuzzleElement.Fire:
                    return "AwakeIcon_0001";
                case ePuzzleElement.Water:
                    return "AwakeIcon_0005";
                case ePuzzleElement.Dark:
                    return "AwakeIcon_0002";
                case ePuzzleElement.Bright:
                    return "AwakeIcon_0003";
                case ePuzzleElement.Heart:
                    return "AwakeIcon_0006";
            }
        }
        else
        {
            var aData = TAwakeSkill.Self.mData.FindData(mSoldier.mNPCID);
            if (aData.Pic == null)
            {
                switch ((ePuzzleElement)aMData.EME)
                {
                    case ePuzzleElement.Wood:
                        return "AwakeIcon_0004";
                    case ePuzzleElement.Fire:
                        return "AwakeIcon_0001";
                    case ePuzzleElement.Water:
                        return "AwakeIcon_0005";
                    case ePuzzleElement.Dark:
                        return "AwakeIcon_0002";
                    case ePuzzleElement.Bright:
                        return "AwakeIcon_0003";
                    case ePuzzleElement.Heart:
                        return "AwakeIcon_0006";
                }
            }
            else
            {
                if (aData.Pic[iIndex] >= 1 && aData.Pic[iIndex] <= 16)
                {
                    if (aData.Pic[iIndex] < 10)
                    { return "AwakeIcon_000" + aData.Pic[iIndex].ToString(); }
                    else
                    { return "AwakeIcon_00" + aData.Pic[iIndex].ToString(); }
                }
                else
                {
                    switch ((ePuzzleElement)aMData.EME)
                    {
                        case ePuzzleElement.Wood:
                            return "AwakeIcon_0004";
                        case ePuzzleElement.Fire:
                            return "AwakeIcon_0001";
                        case ePuzzleElement.Water:
                            return "AwakeIcon_0005";
                        case ePuzzleElement.Dark:
                            return "AwakeIcon_0002";
                        case ePuzzleElement.Bright:
                            return "AwakeIcon_0003";
                        case ePuzzleElement.Heart:
                            return "AwakeIcon_0006";
                    }
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// false = not enough, true = enough
    /// </summary>
    private bool CheckAwakeSkillNeed(int iAwakeSkillIdx, ref string iAwakeStr)
    {
        // Indices 0 to 3 pass only when every requirement that is set holds: the bonus sum is at
        // least AwakeNum, some EDataAy slot has the NeedEQ id, and Mark bit index+2 is set for
        // AwakeFlag. Indices 4 and up need only Mark2 bit index-4; for example, index 5 checks bit
        // 1, and AwakeNum there just fills the text. iAwakeStr gets the count line whenever
        // AwakeNum is nonzero, even when the result is false.
        TAwakeSkillData aData;
        int aMark = mItem.Mark;


        if (mSoldier.mNPCID != 0)
        {
            if (TAwakeSkill.Self.mData.IsHave(mSoldier.mNPCID))
            {
                aData = TAwakeSkill.Self.mData.FindData(mSoldier.mNPCID);
            }
            else
            {
                return false;
            }
        }
        else
        { 
            return false;
        }

        if (iAwakeSkillIdx >= 0 && iAwakeSkillIdx < 4)
        {
            if (aData.Skill[iAwakeSkillIdx].AwakeNum != 0)
            {

                // Text 60 is formatted with the current sum and the requirement. For example,
                // bonuses of 10, 5 and 3 sum to 18, which fails an AwakeNum of 20.
                mAwakeNum = mHpBonus + mAtkBonus + mRhpBonus;
                iAwakeStr = string.Format(TUITextManager.Self.GetUIText(60), mAwakeNum, aData.Skill[iAwakeSkillIdx].AwakeNum);
                
                if (mAwakeNum < aData.Skill[iAwakeSkillIdx].AwakeNum)
                {
                    return false;
                }
            }
            if (aData.Skill[iAwakeSkillIdx].NeedEQ != 0)
            {
                bool Flag = false;
                // Only the EDataAy slots are searched; Equip2 is not part of this check.
                for (int i = 0; i < mItem.EDataAy.Length; i++)
                {
                    if (mItem.EDataAy[i].ID == aData.Skill[iAwakeSkillIdx].NeedEQ)
                    { Flag = true; }
                }
                if (Flag == false)
                {
                    return false;
                }
            }
            if (aData.Skill[iAwakeSkillIdx].AwakeFlag != 0)
            {
                if(!GMark.Is(mItem.Mark, iAwakeSkillIdx + 2))
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            if (aData.Skill[iAwakeSkillIdx].AwakeNum != 0)
            {
                mAwakeNum = mHpBonus + mAtkBonus + mRhpBonus;
                iAwakeStr = string.Format(TUITextManager.Self.GetUIText(60), mAwakeNum, aData.Skill[iAwakeSkillIdx].AwakeNum);
            }
            if (!GMark.Is(mItem.Mark2, iAwakeSkillIdx - 4))
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Entry from the point web: shows the panel through the manager's instance, turns on the green
    /// bar and installs a back button to SoldierInfoListToPointWeb with EMK 0. iData is used only
    /// for the record lookup.
    /// </summary>
    public void PointWebToSoldierInfoList(TFMonsterData iData)
    {
        var aMData = TFileMonster.Self.mMonster.FindData(iData.ID);
        TMainUIManger.Self.mUI.mNowUI = this;
        TSoldierInfoListManager.Self.mUI.Show(TSoldierInfoListManager.Self.mUI.gameObject, "MoveToSoldier");
        TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(true);
        TMainUIManger.Self.BackBtn("SoldierInfoListToPointWeb", this.gameObject, "", aMData.STAR, 0, aMData.MCN, "", null, "", 0);
    }

    /// <summary>
    /// Back handler for the point web: hides the panel and turns the point web, banner, black frame
    /// and right-top buttons back on.
    /// </summary>
    void SoldierInfoListToPointWeb()
    {
        TSoldierInfoListManager.Self.mUI.UnShow();
        TPointWebManager.Self.mUI.gameObject.SetActive(true);
        TBannerManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RightTopThreeBtn(true);
        TMainUIManger.Self.mUI.RetrunBack(null, "");
    }
}
