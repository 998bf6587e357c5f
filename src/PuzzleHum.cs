/*
 * Models one fighter on the puzzle battlefield, either a player pet or an enemy, with its stats,
 * skills, damage, healing and HP bar. A SetNPCID overload is called after mIndex is set. It clears
 * the fighter, loads base stats from the monster table, applies awake skills and guild upgrades,
 * then adds equipment, which SiegePvE, PvP and Boss modes rescale by star and kind tables.
 * StageInit prepares buff storage for each stage, and RoundInit clears the per-round orb counts
 * that the Add methods fill and that the static GetAtk, GetPvEAutoAtk and GetPvPAtk formulas turn
 * into damage. UseSkill is called with iIsUse false to test a skill and with true to apply it into
 * mAtkData, and PlayUseSkill then plays the matching animation. HP changes are immediate numbers;
 * raising mRequestUpdateBlood lets Update start UpdateBlood, which animates the bar toward mHp and
 * calls GoDie at zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclass behaviour is chosen by type tests on this instance. PuzzlePetBtn gets guild upgrades
/// and picks its own skill targets. PuzzleEnemy gets PvP guild upgrades and the PvE special-attack
/// redirect in AtkHum. PuzzlePvPPet versus PuzzlePvPEnemy decides which team awake-skill array is
/// written and read. The base PlayAtkEmeny, PlaySubAtkEmeny, PlaySubAtkEmeny2nd and GoDie only
/// yield once.
/// </summary>
public class PuzzleHum : MonoBehaviour
{
    /// <summary>
    /// Slot of this fighter in its own team. It indexes the per-target arrays of every TAtkData,
    /// the GMsgWar team entries, the team awake-skill slots (two per fighter) and
    /// Puzzle.Self.mPetBtn, so it must be set before any SetNPCID call.
    /// </summary>
    public int mIndex;
    public int mNpcID;
    /// <summary>
    /// Set by UpdateBlood once the displayed HP reaches 0. AtkHum skips a target only when it is at
    /// 0 HP and this flag is set, so a fighter whose bar is still draining can still be recorded as
    /// hit.
    /// </summary>
    public bool mIsDied;
    public string mAvatarID;
    public ePuzzleWeapType mWeapType;           //武器種類 
    public ePuzzleWeapType mSubWeapType;        //副武器種類
    /// <summary>
    /// mWeapon is equipment slot 0 and mWeapon2nd the separate Equip2 item. A nonzero ID is what
    /// gives the fighter a sub element and a sub attack, and skill effect 29 checks mWeapon.ID
    /// before it can fire.
    /// </summary>
    public TSaveEItem mWeapon;                  //武器
    public TSaveEItem mWeapon2nd;               //副武器
    /// <summary>
    /// ReCountMainAttr reads this as a 1-based index into PuzzleConst.mStarAddHp, so a 3-star
    /// monster uses entry 2.
    /// </summary>
    public byte mSTAR;                          //當星數大於因為被動而獲得特効 PuzzleHum, CountStar 數值計算時使用
    /// <summary>
    /// Effects 85 and 86 scale their damage by this level.
    /// </summary>
    public int mLevel;                          //人物等級
    public int mFormationID;                    //陣型代碼
    /// <summary>
    /// GetFormationLv sets it to 1 plus mStrengLv, plus 2 more with a flash card, so strength 3
    /// with a flash card gives 6.
    /// </summary>
    public byte mFormationLv;                   //陣型等級 所有人只要有面板次數加1 
    /// <summary>
    /// Besides the formation level, it shortens the skill cooldown in the save-item setup. A value
    /// of 8 together with mFlashCard makes ReCountSubAttr read PuzzleConst.mPvPEqAddAttr_2 instead
    /// of the first table.
    /// </summary>
    public byte mStrengLv;                      //強化等級      PvE Puzzle 
    /// <summary>
    /// Taken from flag 1 of the item Mark; it adds 2 to the cooldown-reduction level and to the
    /// formation level.
    /// </summary>
    public bool mFlashCard;                     //是否有閃卡
    public int mFMT;
    /// <summary>
    /// mHp stays within 0..mMaxHp: AtkHum subtracts at most the current HP, and AddHeal clamps to
    /// mMaxHp. Each SetNPCID variant ends by setting mHp to the final mMaxHp, so the fighter starts
    /// full, except SetBossNPCID, which loads the boss's current HP.
    /// </summary>
    public int mMaxHp;
    public int mHp;
    /// <summary>
    /// Per-round PvP tallies for the main, sub and second sub element. AddMainEle, AddSubEle and
    /// AddSubEle2nd fill them one orb at a time, GetPvPAtk weighs them, and RoundInit replaces
    /// them.
    /// </summary>
    protected sAddEleData mAddMainEle;
    protected sAddEleData mAddSubEle;
    protected sAddEleData mAddSubEle2nd;
    /// <summary>
    /// Count tallies for the GetAtk and GetPvEAutoAtk formulas. The Big fields hold big-orb counts
    /// separately because those formulas weigh them higher. RoundInit zeroes all six.
    /// </summary>
    protected int mEleNum;                      //某玩家這一輪拉到幾個主屬性珠
    protected int mBigEleNum;
    protected int mSubEleNum;                   //某玩家這一輪拉到幾個副屬性珠
    protected int mBigSubEleNum;
    protected int mSubEleNum2nd;                //某玩家這一輪拉到幾個副副屬性珠 用於SLG
    protected int mBigSubEleNum2nd;
    public ePuzzleElement mElement;             //當玩家發送攻擊時所使用的的屬性   PuzzleHum
    public ePuzzleElement mSubElement;
    public ePuzzleElement mSubElement2nd;       //PVP新增第二個副屬性
    public ePuzzleCamp mCamp;                   //PuzzleHum
    public int mAtk;            //攻擊力
    public int mSubAtk;         //副屬性3個珠子產生的傷害 (20 * 小傷害加乘)
    public int mSubAtk2nd;      //副屬性3個珠子產生的傷害 (20 * 小傷害加乘)
    public int mHeal;           //回血量
    /// <summary>
    /// AtkHum subtracts this from incoming damage when iCalDef is set. Equipment attribute index 4
    /// adds to it, and SetBossNPCID replaces it with the boss value.
    /// </summary>
    public int mDef = 0;
    /// <summary>
    /// Float so UpdateBlood can move it by a fraction each frame. SetNPCID sets it to 0, so the
    /// first refresh fills the bar from empty up to mHp.
    /// </summary>
    public float mNewHp;        //目前顯示的ＨＰ數值
    public ushort mSkill;       //技能代碼
    /// <summary>
    /// mEachSkillRound is the full cooldown from the skill table. mSkillRound starts at that value,
    /// UsePvPSkill lowers it by one per call, and a successful UseSkill sets it back to
    /// mEachSkillRound. Both are 0 when the fighter has no skill.
    /// </summary>
    public byte mEachSkillRound;   //技能回合
    public byte mSkillRound;    //距離技能發動剩餘多少場比賽...開始計算 歸零後可發動技能 如果為Combo技能則以Combo為單位
    public ushort mLeaderSkill; //隊長技能代碼
    /// <summary>
    /// Three slots, of which setup fills only index 0, from the monster's ACK value.
    /// </summary>
    public ushort[] mSiegeSkill; //攻城戰主動技能代碼
    public ePuzzleNpcKind mKind;
    public ePuzzleSex mSex;
    /// <summary>
    /// Result records for the main, sub and second sub attacks. Their per-target arrays (HpBefore,
    /// AtkBefore, AtkAfter, HpAfter, Relation) are indexed by the target's mIndex, and heal skills
    /// reuse AtkAfter for the heal amount. Clear and RoundInit replace all three records; UseSkill
    /// replaces the first two.
    /// </summary>
    public TAtkData mAtkData;
    public TAtkData mSubAtkData;
    public TAtkData mSubAtkData2nd;
    /// <summary>
    /// Opponent and ally teams. Target search, tactics, buffs and damage loops run over these
    /// arrays. Effects 27 and 30 to 33 cast each selected mEnemy entry to PuzzleEnemy.
    /// </summary>
    public PuzzleHum[] mEnemy;
    public PuzzleHum[] mFriend;
    public ePuzzleElement mTacticElement;       //策略屬性，功能函數外用來  傳參數到功能函數內
    public ePuzzleAtkTactic mAtkTactic;
    public ePuzzleHealTactic mHealTactic;
    /// <summary>
    /// Allocated with 255 entries by SetNPCID. The passive getters read the array of
    /// Puzzle.Self.mPvEPlayer[0] at fixed indexes, so the party-wide passive values live on player
    /// slot 0.
    /// </summary>
    public float[] mPassive;    //Puzzle Player 被動技能效果值
    /// <summary>
    /// Allocated with 255 entries by StageInit. AtkHum reads entries 110 and 179 of the target, so
    /// StageInit must have run on every fighter that can be hit.
    /// </summary>
    public float[] mBuff;       //Puzzle Player 得到BUFF技能效果值
    /// <summary>
    /// Six slots, created fresh by StageInit.
    /// </summary>
    public PuzzleBuff[] mSkillBuff;

    public bool mIsAnim;                        //說明PuzzleBtn上面是否有特效正在播放
    /// <summary>
    /// Cleared when UpdateBlood finishes.
    /// </summary>
    public bool mShock = false;
    public float mShowBloodDelta;               //要顯示多少扣血Delta  接收含BossShowBloodDelta，最終外部
    public bool mRequestUpdateBlood;            //從外部設定爲true, 告訴內部刷新血條信號 UpdateBlood
    /// <summary>
    /// Update checks this so a second refresh is not started on top of a running one. A request
    /// that arrives meanwhile is consumed and dropped, not queued.
    /// </summary>
    public bool mUpdateBlooding;                //內部刷新血條過程中

    public enum eAttackKind { Main, Weapon1, Weapon2 }
    public UISlider mBlood;
    public UIFilledSprite mBloodSprite;
    public UILabel mBloodDelta;                 //秀出扣了幾滴血文字
    public PuzzleHitNum[] mEmenyHit;            //玩家拖出很多珠子攻擊時 若拉到階段數 會秀出hit
    public PuzzleHitNum[] mSubHit;              //副屬性
    public PuzzleHitNum[] mSubHit2nd;           //副副屬性
    public TextMesh mNowHpStr;                  //現在HP數字的 3d text
    public PuzzleHitNum[] mContinueAtkNum;      //PVP 連續攻擊 文字
    public PuzzleHitNum[] mContinueAtkSubNum;   //PVP 連續攻擊 連擊文字    
    /// <summary>
    /// Allocated with seven entries by SetNPCID before any CheckAwakeSkillNeed call writes into it.
    /// </summary>
    public bool[] mIsAwakeSkill;                //覺醒技能開啟     0-1可能為被動    2-3為隊長技    4-5為隊友覺醒技能

    /// <summary>
    /// Entry 0 holds awake index 4 and entry 1 holds index 5. The array is allocated only in PvP
    /// and Boss mode, which are also the only modes in which AwakeSkillDecDmg reads it.
    /// </summary>
    public TPVPAwakeSkill[] mPVPAwakeSkill;     //覺醒技能 被動效果 就只有4、5
    public static Vector3 mEmptyPos = new Vector3(100f, 0f, 0f);
    /// <summary>
    /// Sprite names for the blood bar; entry 0 is the empty bar.
    /// </summary>
    public static string[] mBloodColor = {
        "MonsterBlood_Empty", 
        "MonsterBlood_Filled_4", 
        "MonsterBlood_Filled_1", 
        "MonsterBlood_Filled_2",
        "MonsterBlood_Filled_5",
        "MonsterBlood_Filled_3",
        "MonsterBlood_Filled_6"
    };

    /// <summary>
    /// Rebuilds the fighter from monster id aID at level aLv. It loads base stats through
    /// Puzzle.CalcStats, the skill and leader skill (possibly replaced by awake skills), the
    /// cooldown, weapon type, kind and sex, then adds guild-upgrade bonuses by mode. aMark feeds
    /// the stat formula. The three bonus bytes raise stats and also count toward awake
    /// requirements. iEqID lists equipped ids for those requirements. iMark gates awake indexes 0
    /// to 3 and iMark2 gates indexes 4 and 5.
    /// </summary>
    public void SetNPCID(int aID, int aLv, byte aMark, byte aHpBonus = 0, byte aAtkBonus = 0, byte aRhpBonus = 0, int[] iEqID = null, byte iMark = 0, byte iMark2 = 0)
    {
        // Clear runs first so nothing from a previous monster survives. With aID 0 the method
        // stops right after it, leaving a cleared fighter without the mIsAwakeSkill and mEleDecAtk
        // arrays.
        Clear();
        mNpcID = aID;
        if (aID == 0)
        {
            return;
        }
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(aID);
        mSTAR = aData.STAR;
        mLevel = aLv;
        mAvatarID = aData.BDT;
        mElement = (ePuzzleElement)aData.EME;                       //珠子的屬性
        mCamp = (ePuzzleCamp)aData.GRP;   
        TAwakeSkillData aSkillData;
        // The order is HP, attack, recovery. CheckAwakeSkillNeed uses only the sum, compared
        // against an awake skill's AwakeNum.
        int[] aBonus = { aHpBonus, aAtkBonus, aRhpBonus };
        // Both arrays must exist before the awake checks below and before any AwakeSkillDecDmg
        // call. CheckAwakeSkillNeed writes mIsAwakeSkill[iSkillIdx] for indexes up to 5, and
        // mEleDecAtk is indexed by element value.
        mIsAwakeSkill = new bool[7];
        mEleDecAtk = new int[PuzzleConst.EleName.Length];


        // A zero bonus uses the plain CalcStats form. A nonzero bonus passes the bonus and a stat
        // selector: 0 for HP, 1 for attack and 2 for recovery, as the three blocks here use them.
        if (aHpBonus == 0)
        {
            mMaxHp = Puzzle.CalcStats(aData.HP, aData.MHP, aData.HPM, aLv, aData.MLV, aMark);                              //計算出隊長或是被動技能沒有提升的HP數值
        }
        else
        {
            mMaxHp = Puzzle.CalcStats(aData.HP, aData.MHP, aData.HPM, aLv, aData.MLV, aMark, aHpBonus, (byte)0);     //ApltitudeType  0 = hp   1 = atk  2 = recovery
        }
        // Start at full HP; with mNewHp at 0, the first UpdateBlood animates the bar up from
        // empty.
        mHp = mMaxHp;
        mNewHp = 0;

        if (aAtkBonus == 0)
        {
            mAtk = Puzzle.CalcStats(aData.ATB, aData.MAT, aData.ATM, aLv, aData.MLV, aMark);
        }
        else
        {
            mAtk = Puzzle.CalcStats(aData.ATB, aData.MAT, aData.ATM, aLv, aData.MLV, aMark, aAtkBonus, (byte)1);
        }

        if (aRhpBonus == 0)
        {
            mHeal = Puzzle.CalcStats(aData.REB, aData.MRE, aData.REM, aLv, aData.MLV, aMark);
        }
        else
        {
            mHeal = Puzzle.CalcStats(aData.REB, aData.MRE, aData.REM, aLv, aData.MLV, aMark, aRhpBonus, (byte)2);
        }

        mSkill = aData.NK;                                          //技能ID    用來發動技能時跳到技能檔案尋找會用哪個功能函數
        mFormationID = aData.FMT;
        //算out battle 出現的技能紅色 dot 數量    技能未開啟不檢查技能臨時轉換修改回合
        PuzzleSkill.AddAwakeSkillNum(this, 2, aBonus, iEqID, iMark);
        PuzzleSkill.AddAwakeSkillNum(this, 3, aBonus, iEqID, iMark);

        //算battle中技能
        if (CheckAwakeSkillNeed(0, aBonus, iEqID, iMark))
        {
            aSkillData = TAwakeSkill.Self.mData.FindData(mNpcID);
            mSkill = (ushort)aSkillData.Skill[0].SkillID;
        }
        // SLG games read the cooldown from STG and others from FR. mSkillRound starts at the full
        // cooldown, so the countdown begins full; with no skill both values stay 0.
        if (mSkill != 0)                                            //檢查技能
        {                              
            TFileSkillDataC aSkillDataC = TFileSkill.Self.mSkill.FindData(mSkill);
            if (DefineCenter.sSLGGame)
                mEachSkillRound = (byte)aSkillDataC.STG;                          //該技能回合
            else
                mEachSkillRound = aSkillDataC.FR;

            mSkillRound = mEachSkillRound;
        }
        else
        {
            mEachSkillRound = 0;
            mSkillRound = 0;
        }


        // A fresh array of zeros for each setup.
        mPassive = new float[255];
        mLeaderSkill = aData.LK;                                    //隊長技能ID     以此計算隊長技能數值
        // Awake index 1 swaps the leader skill in the same way.
        if (CheckAwakeSkillNeed(1, aBonus, iEqID, iMark))
        {
            aSkillData = TAwakeSkill.Self.mData.FindData(mNpcID);
            mLeaderSkill = (ushort)aSkillData.Skill[1].SkillID;
        }

        mSiegeSkill = new ushort[3];
        mSiegeSkill[0] = aData.ACK;                                 //攻城技能    
        mWeapType = ePuzzleWeapType.un;
        // The monster's own WID gives an initial weapon type; the item-based overloads overwrite
        // it from the equipped weapon.
        if (aData.WID != 0)
        {
            mWeapType = (ePuzzleWeapType)TEquip.Self.mData.FindData(aData.WID).AKind;
        }
        if (mBloodDelta != null)
        {
            mBloodDelta.gameObject.SetActive(false);
        }
        mKind = (ePuzzleNpcKind)aData.SKD;
        mSex = (ePuzzleSex)aData.SEX;

        //算PvP的battle中覺醒技能
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss)
        {
            mPVPAwakeSkill = new TPVPAwakeSkill[2];
            CheckAwakeSkillNeed(4, aBonus, iEqID, iMark2);
            CheckAwakeSkillNeed(5, aBonus, iEqID, iMark2);
        }

        // Guild upgrades add flat HP, attack and recovery. In PvE, pets in slots below 5 get the
        // player's levels. In SiegePvE, every slot gets them when MFriendSelect.sFriendSelectedIdx
        // is -1, otherwise only slots below 5. In PvP and Boss, each slot uses its own
        // GMsgWar.mPlayerTeam entry. Enemies get their GMsgWar.mEnemyTeam levels only in PvP. Each
        // branch refills mHp after raising mMaxHp.
        if (this is PuzzlePetBtn)
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvE) 
            {
                if (mIndex < 5)
                {
                    mMaxHp += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.HPLV).Hp;
                    mHp = mMaxHp;
                    mAtk += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.ATKLV).Atk;
                    mHeal += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.RHPLV).Recovery;
                }
            }
            else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
            {
                if (MFriendSelect.sFriendSelectedIdx == -1)//先切换成笔友，所以这样写
                {
                    mMaxHp += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.HPLV).Hp;
                    mHp = mMaxHp;
                    mAtk += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.ATKLV).Atk;
                    mHeal += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.RHPLV).Recovery;
                }
                else
                {
                    if (mIndex < 5)
                    {
                        mMaxHp += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.HPLV).Hp;
                        mHp = mMaxHp;
                        mAtk += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.ATKLV).Atk;
                        mHeal += TGuildUpgradeManager.Self.GetData(GManData.mPlayer.RHPLV).Recovery;
                    }
                }
            }
            else if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss)
            {
                mMaxHp += TGuildUpgradeManager.Self.GetData(GMsgWar.mPlayerTeam[mIndex].MHPLV).Hp;
                mHp = mMaxHp;
                mAtk += TGuildUpgradeManager.Self.GetData(GMsgWar.mPlayerTeam[mIndex].ATKLV).Atk;
                mHeal += TGuildUpgradeManager.Self.GetData(GMsgWar.mPlayerTeam[mIndex].RHPLV).Recovery;
            }
        }
        else if (this is PuzzleEnemy)
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.PvP)
            {
                mMaxHp += TGuildUpgradeManager.Self.GetData(GMsgWar.mEnemyTeam[mIndex].MHPLV).Hp;
                mHp = mMaxHp;
                mAtk += TGuildUpgradeManager.Self.GetData(GMsgWar.mEnemyTeam[mIndex].ATKLV).Atk;
                mHeal += TGuildUpgradeManager.Self.GetData(GMsgWar.mEnemyTeam[mIndex].RHPLV).Recovery;
            }
        }
    }

    /// <summary>
    /// Sets up a player-owned monster from its save record. Equipment ids are resolved through
    /// GManData.GetItem for the awake checks, and the base overload builds the monster. Then the
    /// record's HPLv, RHPLv and ATKLv bonuses, both weapons, the strength level, the flash card and
    /// the equipment stats are added.
    /// </summary>
    public virtual void SetNPCID(TSaveItem iItem)
    {
        int[] aEquipID = new int[3];
        aEquipID[0] = GManData.GetItem(iItem.EquipAy[0]).ID;
        aEquipID[1] = GManData.GetItem(iItem.EquipAy[1]).ID;
        aEquipID[2] = GManData.GetItem(iItem.EquipAy[2]).ID;
        SetNPCID(iItem.ID, iItem.Lv, iItem.Mark, iItem.HpBonus, iItem.AtkBonus, iItem.RhpBonus, aEquipID, iItem.Mark, iItem.Mark2);
        // With id 0 the base overload has only cleared the fighter, so nothing more is applied.
        if (iItem.ID == 0)
        {
            return;
        }

        ///////////////////以上時計算 隊長和被動技能
        ///////////////////以下是計算 200 精靈技能 

        mMaxHp += iItem.HPLv;
        mHp = mMaxHp;
        mNewHp = 0;
        mHeal += iItem.RHPLv;
        mAtk += iItem.ATKLv;
        mWeapon = GManData.GetWeapon(iItem);
        mWeapon2nd = GManData.GetSubWeapon(iItem);
        // Strength comes from the EMK field and the flash card from flag 1 of Mark. Both must be
        // set before ReCountSubAttr runs, because it checks for strength 8 with a flash card.
        mStrengLv = (byte)GManData.GetStrengthLv(iItem.EMK);
        mFlashCard = GMark.Is(iItem.Mark, 1);
        // The cooldown is shortened by EDSSD rounds per level, where the level is mStrengLv plus 2
        // with a flash card. Mathf.Min keeps the subtraction from going below zero, and Mathf.Max
        // applies the table floor. Example: FR 10, EDSSD 1 and strength 3 with a flash card give
        // level 5, so 10 - 5 = 5; with MinCD 6 the result is 6.
        if (mSkill != 0)
        {
            int aLv = mStrengLv;
            if (mFlashCard)
            {
                aLv += 2;
            }
            TFileSkillDataC aSkillData = TFileSkill.Self.mSkill.FindData(mSkill);
            if (DefineCenter.sSLGGame)
            {
                // SLG games use STG as the base and RAG as the floor, instead of FR and MinCD.
                mEachSkillRound = (byte)(aSkillData.STG - Mathf.Min(aSkillData.EDSSD * aLv, aSkillData.STG));
                mEachSkillRound = (byte)Mathf.Max(mEachSkillRound, aSkillData.RAG);
            }
            else
            {
                mEachSkillRound = (byte)(aSkillData.FR - Mathf.Min(aSkillData.EDSSD * aLv, aSkillData.FR));   //技能回合
                mEachSkillRound = (byte)Mathf.Max(mEachSkillRound, aSkillData.MinCD);
            }

            mSkillRound = mEachSkillRound;
        }
        else
        {
            mEachSkillRound = 0;
            mSkillRound = 0;
        }
        // GetFormationLv gets the values just set.
        mFormationLv = GetFormationLv(mStrengLv, mFlashCard);
        //強化則沒有隊長技 搜寻次属性
        if (mWeapon.ID != 0)
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr((TPushFightEquip)mWeapon);
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(mWeapon.ID);
            mWeapType = (ePuzzleWeapType)aEquipData.AKind;
            mSubElement = (ePuzzleElement)aEquipData.Status;
            mSubAtk = aWeaponArg[1];
        }
        // The separate Equip2 item supplies the second sub element, its attack and the sub weapon
        // type in the same way.
        if (mWeapon2nd.ID != 0)
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr((TPushFightEquip)mWeapon2nd);
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(mWeapon2nd.ID);
            mSubElement2nd = (ePuzzleElement)aEquipData.Status;
            mSubAtk2nd = aWeaponArg[1];
            mSubWeapType = (ePuzzleWeapType)aEquipData.AKind;
        }

        int aEquipAttr;
        // In SiegePvE, PvP and Boss the stats are recounted. HP is star-scaled first. Then every
        // equipped slot, the weapon included, adds its defense, and through ReCountSubAttr its
        // kind-scaled HP, recovery and sub attack; Equip2 then goes through ReCountSubAttr as
        // well. mSubAtk and mSubAtk2nd have to be set above, because ReCountSubAttr rescales only
        // the one whose value equals the item's attack.
        if (IsReCountAllAttr())
        {
            ReCountMainAttr();
            for (aEquipAttr = 0; aEquipAttr < iItem.EquipAy.Length; aEquipAttr++)
            {
                if (iItem.EquipAy[aEquipAttr] != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr((TPushFightEquip)GManData.GetItem(iItem.EquipAy[aEquipAttr]));
                    mDef += aArg[4];
                    // The arguments are HP (attribute index 2), attack (index 1) and recovery
                    // (index 3).
                    ReCountSubAttr(aArg[2], aArg[1], aArg[3]);
                }
            }
            int[] aArgOP = TEquip.Self.GetEquipAttr((TPushFightEquip)GManData.GetItem(iItem.Equip2));
            ReCountSubAttr(aArgOP[2], aArgOP[1], aArgOP[3]);
        }
        else
        {
            // Other modes start at slot 1, so the weapon in slot 0 adds nothing to HP, recovery or
            // defense; its attack reaches the fighter only as mSubAtk.
            for (aEquipAttr = 1; aEquipAttr < iItem.EquipAy.Length; aEquipAttr++)
            {
                if (iItem.EquipAy[aEquipAttr] != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr((TPushFightEquip)GManData.GetItem(iItem.EquipAy[aEquipAttr]));
                    mMaxHp += aArg[2];
                    mHeal += aArg[3];
                    mDef += aArg[4];
                }
            }
        }

        // Refill once all equipment HP is in.
        mHp = mMaxHp;
    }

    /// <summary>
    /// The same build for a monster whose equipment entries are carried in the record itself
    /// (EDataAy and Equip2).
    /// </summary>
    public virtual void SetNPCID(TFMonsterData iItem)
    {
        int[] aEquipID = new int[3];
        aEquipID[0] = iItem.EDataAy[0].ID;
        aEquipID[1] = iItem.EDataAy[1].ID;
        aEquipID[2] = iItem.EDataAy[2].ID;
        SetNPCID(iItem.ID, iItem.LV, iItem.Mark, iItem.HpBonus, iItem.AtkBonus, iItem.RhpBonus, aEquipID, iItem.Mark, iItem.Mark2);
        // The fresh items hold only the ids; Mark and AddLv keep their defaults.
        mWeapon = new TSaveEItem();
        mWeapon2nd = new TSaveEItem();
        mWeapon.ID = iItem.EDataAy[0].ID;
        mWeapon2nd.ID = iItem.Equip2.ID;
        // Strength and flash card are set before the recount, because ReCountSubAttr reads them.
        mStrengLv = (byte)GManData.GetStrengthLv(iItem.EMK);
        mFlashCard = GMark.Is(iItem.Mark, 1);
        mFormationLv = GetFormationLv(mStrengLv, mFlashCard);

        //強化則沒有隊長技 搜寻次属性
        if (iItem.EDataAy[0].ID != 0)   //武器的ID
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr((TPushFightEquip)iItem.EDataAy[0]);      //index 0:使用編號 1:atk 2:hp 3:rhp  4:def 5:強化度 6:發動率 7:閃卡 8:基礎漲價 9:價格
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(mWeapon.ID);
            mWeapType = (ePuzzleWeapType)aEquipData.AKind;
            mSubElement = (ePuzzleElement)aEquipData.Status;                    //次屬性
            mSubAtk = aWeaponArg[1];
        }
        if (iItem.Equip2.ID != 0)       //第二把武器的ID
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr((TPushFightEquip)iItem.Equip2);      //index 0:使用編號 1:atk 2:hp 3:rhp  4:def 5:強化度 6:發動率 7:閃卡 8:基礎漲價 9:價格
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(mWeapon2nd.ID);
            mSubElement2nd = (ePuzzleElement)aEquipData.Status;                    //次屬性
            mSubAtk2nd = aWeaponArg[1];
            mSubWeapType = (ePuzzleWeapType)aEquipData.AKind;
        }

        int aEquipAttr;
        if (IsReCountAllAttr())
        {
            ReCountMainAttr();
            for (aEquipAttr = 0; aEquipAttr < iItem.EDataAy.Length; aEquipAttr++)
            {
                if (iItem.EDataAy[aEquipAttr].ID != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr((TPushFightEquip)iItem.EDataAy[aEquipAttr]);
                    mDef += aArg[4];
                    ReCountSubAttr(aArg[2], aArg[1], aArg[3]);
                }
            }
            // Equip2 is recounted only when its id is nonzero.
            if (iItem.Equip2.ID != 0)
            {
                int[] aArgOP = TEquip.Self.GetEquipAttr((TPushFightEquip)iItem.Equip2);
                ReCountSubAttr(aArgOP[2], aArgOP[1], aArgOP[3]);
            }
        }
        else
        {
            for (aEquipAttr = 1; aEquipAttr < iItem.EDataAy.Length; aEquipAttr++)
            {
                if (iItem.EDataAy[aEquipAttr].ID != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr((TPushFightEquip)iItem.EDataAy[aEquipAttr]);
                    mMaxHp += aArg[2];
                    mHeal += aArg[3];
                    mDef += aArg[4];
                }
            }
        }



        mHp = mMaxHp;
    }

    /// <summary>
    /// Build from a fight record. The weapon id, Mark and AddLv are copied into mWeapon and
    /// mWeapon2nd.
    /// </summary>
    public virtual void SetNPCID(TPushFightHum iItem)
    {
        int[] aEquipID = new int[3];
        aEquipID[0] = iItem.EquipAy[0].ID;
        aEquipID[1] = iItem.EquipAy[1].ID;
        aEquipID[2] = iItem.EquipAy[2].ID;
        SetNPCID(iItem.ID, iItem.Lv, iItem.Mark, iItem.HpBonus, iItem.AtkBonus, iItem.RhpBonus, aEquipID, iItem.Mark, iItem.Mark2);
        mStrengLv = (byte)GManData.GetStrengthLv(iItem.EMK);
        mFlashCard = GMark.Is(iItem.Mark, 1);
        mWeapon = new TSaveEItem();
        mWeapon2nd = new TSaveEItem();
        mFormationLv = GetFormationLv(mStrengLv, mFlashCard);

        //強化則沒有隊長技 搜寻次属性
        if (iItem.EquipAy[0].ID != 0)   //武器的ID
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr(iItem.EquipAy[0]);      //index 0:使用編號 1:atk 2:hp 3:rhp  4:def 5:強化度 6:發動率 7:閃卡 8:基礎漲價 9:價格
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(iItem.EquipAy[0].ID);
            mWeapType = (ePuzzleWeapType)aEquipData.AKind;
            mSubElement = (ePuzzleElement)aEquipData.Status;                    //次屬性
            mSubAtk = aWeaponArg[1];
            mWeapon.ID = iItem.EquipAy[0].ID;
            mWeapon.Mark = iItem.EquipAy[0].Mark;
            mWeapon.AddLv = iItem.EquipAy[0].AddLv;
        }
        if (iItem.Equip2.ID != 0)       //第二把武器的ID
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr(iItem.Equip2);      //index 0:使用編號 1:atk 2:hp 3:rhp  4:def 5:強化度 6:發動率 7:閃卡 8:基礎漲價 9:價格
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(iItem.Equip2.ID);
            mSubElement2nd = (ePuzzleElement)aEquipData.Status;                    //次屬性
            mSubAtk2nd = aWeaponArg[1];
            // The second weapon's kind becomes the weapon type only when the first weapon left it
            // at the enum default.
            if (mWeapType == default(ePuzzleWeapType))
            {
                mWeapType = (ePuzzleWeapType)aEquipData.AKind;
            }
            mWeapon2nd.ID = iItem.Equip2.ID;
            mWeapon2nd.Mark = iItem.Equip2.Mark;
            mWeapon2nd.AddLv = iItem.Equip2.AddLv;
        }

        int aEquipAttr;
        if (IsReCountAllAttr())
        {
            ReCountMainAttr();
            for (aEquipAttr = 0; aEquipAttr < iItem.EquipAy.Length; aEquipAttr++)
            {
                if (iItem.EquipAy[aEquipAttr].ID != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr(iItem.EquipAy[aEquipAttr]);
                    mDef += aArg[4];
                    ReCountSubAttr(aArg[2], aArg[1], aArg[3]);
                }
            }
            int[] aArgOP = TEquip.Self.GetEquipAttr(iItem.Equip2);
            ReCountSubAttr(aArgOP[2], aArgOP[1], aArgOP[3]);
        }
        else
        {
            for (aEquipAttr = 1; aEquipAttr < iItem.EquipAy.Length; aEquipAttr++)
            {
                if (iItem.EquipAy[aEquipAttr].ID != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr(iItem.EquipAy[aEquipAttr]);
                    mMaxHp += aArg[2];
                    mHeal += aArg[3];
                    mDef += aArg[4];
                }
            }
        }

        mHp = mMaxHp;
    }

    /// <summary>
    /// Example: strength 3 without a flash card gives 4; strength 8 with a flash card gives 11.
    /// </summary>
    public static byte GetFormationLv(byte iStrengLv, bool iFlashCard)
    {
        byte aFormationLv = 1;
        aFormationLv += iStrengLv;
        if (iFlashCard)
        {
            aFormationLv += 2;
        }
        return aFormationLv;
    }

    /// <summary>
    /// Resets identity, stats, skills, weapons, sub elements and the three attack records. mIndex,
    /// the teams, camp, kind, sex, the passive and buff arrays and the UI references are left as
    /// they are; SetNPCID and StageInit overwrite what they need.
    /// </summary>
    public virtual void Clear()
    {
        mNpcID = 0;
        mAvatarID = "";
        mElement = ePuzzleElement.None;
        mMaxHp = 0;
        mHp = 0;
        mNewHp = 0;
        mAtk = 0;
        mHeal = 0;
        mDef = 0;
        mSkill = 0;
        mSkillRound = 0;
        mEachSkillRound = 0;
        mWeapon = new TSaveEItem();
        mWeapon2nd = new TSaveEItem();
        mSubElement = ePuzzleElement.None;
        mSubElement2nd = ePuzzleElement.None;
        mSubAtk = 0;
        mSubAtk2nd = 0;
        mLeaderSkill = 0;
        mStrengLv = 0;
        mFlashCard = false;
        mIsDied = false;

        mAtkData = new TAtkData(true);
        mSubAtkData = new TAtkData(true);
        mSubAtkData2nd = new TAtkData(true);
    }

    /// <summary>
    /// Resets per-stage state: buffs, the blood-bar flag and, in SiegePvE, the HP of living
    /// fighters.
    /// </summary>
    public virtual void StageInit()//Stage開始的時候
    {
        this.StopCoroutine("UpdateBlood");
        // Cleared so Update can start a new bar refresh for this stage.
        mUpdateBlooding = false;
        // Fresh buff storage. AtkHum reads the target's mBuff, so this must run before any attack
        // in the stage.
        mSkillBuff = new PuzzleBuff[6];
        mBuff = new float[255];

        // SiegePvE refills living fighters between stages, while a fighter at 0 HP stays down.
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE && mHp != 0)
        {
            mHp = mMaxHp;
        }

        // The refresh is requested only while the object is active, because Update, which turns
        // the request into an UpdateBlood run, is not called on inactive objects.
        if (this.gameObject.activeInHierarchy)
        {
            mRequestUpdateBlood = true;
        }
    }

    /// <summary>
    /// Clears everything gathered in one round: the attack records, the damage text, the orb counts
    /// and the PvP tallies. It then ticks buff durations.
    /// </summary>
    public virtual void RoundInit()//回合開始時
    {
        //清掉這一輪的拉到多少數值
        mAtkData = new TAtkData(true);
        mSubAtkData = new TAtkData(true);
        mSubAtkData2nd = new TAtkData(true);
        if (mBloodDelta != null)
        {
            mBloodDelta.gameObject.SetActive(false);
        }

        mEleNum = 0;
        mSubEleNum = 0;
        mSubEleNum2nd = 0;
        mBigEleNum = 0;
        mBigSubEleNum = 0;
        mBigSubEleNum2nd = 0;
        mAddMainEle = new sAddEleData();
        mAddSubEle = new sAddEleData();
        mAddSubEle2nd = new sAddEleData();
        // Buff rounds drop once per RoundInit call.
        PuzzleSkill.ReduceBuffRound(this);                          //減少技能持續回合數
    }

    /// <summary>
    /// For a living fighter that has a skill, lowers the cooldown by one per call, stopping at 0.
    /// It performs no skill itself.
    /// </summary>
    public virtual IEnumerator UsePvPSkill()
    {
        if (mHp <= 0)
        {
            yield break;
        }
        if (mSkill == 0)
        {
            yield break;
        }
        if (mSkillRound > 0)
        {
            mSkillRound--;
        }
    }

    /// <summary>
    /// Emits the element particle from mClearP at the fighter, slightly forward on z, then waits
    /// half a second. mClearP is indexed by mElement minus one.
    /// </summary>
    public System.Collections.IEnumerator PreUseSkillLight()
    {
        Puzzle.Self.mClearP[(int)mElement - 1].gameObject.transform.position = this.mPosition() + new Vector3(0, 0, -0.1f);
        Puzzle.Self.mClearP[(int)mElement - 1].Emit();
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Checks or fires the active skill. With iIsUse false it reports whether the skill could be
    /// used now, and most attack effects return true before touching anything. With iIsUse true it
    /// applies the effect, fills mAtkData with the target and amount for PlayUseSkill, and on
    /// success resets the cooldown. Seal buffs on this fighter return false in both modes; they can
    /// apply per element, per kind, or as effect 337.
    /// </summary>
    public virtual bool UseSkill(bool iIsUse, bool iIsSpAtk = false)
    {
        TFileSkillDataC aSkillData = TFileSkill.Self.mSkill.FindData(mSkill);
        // Fresh records for this use; mSubAtkData2nd is kept.
        mAtkData = new TAtkData(true);
        mSubAtkData = new TAtkData(true);
        int aAtk;
        int aHeal;
        // Stays false for effect codes with no case and for 62, so those never count as used.
        bool aIsValidSkill = false;
        int aPetCnt = 0;

        //屬性影響
        if (iIsSpAtk)
        {
            mAtkData.IsSpAtk = iIsSpAtk;
        }
        // Debug builds can substitute the effect and modulus set on Puzzle.Self (only when both
        // are nonzero) and the round count set in the main UI.
        if (DefineCenter.sDebugMode)
        {
            if (Puzzle.Self.mSkillEffID != 0 && Puzzle.Self.mSkillModID != 0)
            {
                aSkillData.Effect = (ushort)Puzzle.Self.mSkillEffID;
                aSkillData.Modulus = Puzzle.Self.mSkillModID;
            }
            if(TMainUIManger.Self != null
                && TMainUIManger.Self.mUI.mBossSkillRoundID != 0)
            {
                aSkillData.RC = TMainUIManger.Self.mUI.mBossSkillRoundID;
            }			
        }
        // Element seals: each element has its own list of buff effects that block the skill. 349
        // is in every list, 348 in all but Dark, 347 in Wood, Water and Fire, 346 in Wood and
        // Water, 344 in Water and Fire, and 345 in Bright and Dark.
        switch (this.mElement)
        {
            case ePuzzleElement.Wood:
                if (PuzzleSkill.IsHaveBuffEff(this, 311)
                    || PuzzleSkill.IsHaveBuffEff(this, 346)
                    || PuzzleSkill.IsHaveBuffEff(this, 347)
                    || PuzzleSkill.IsHaveBuffEff(this, 348)
                    || PuzzleSkill.IsHaveBuffEff(this, 349))
                {
                    return false;
                }
                break;
            case ePuzzleElement.Water:
                if (PuzzleSkill.IsHaveBuffEff(this, 310)
                    || PuzzleSkill.IsHaveBuffEff(this, 344)
                    || PuzzleSkill.IsHaveBuffEff(this, 346)
                    || PuzzleSkill.IsHaveBuffEff(this, 347)
                    || PuzzleSkill.IsHaveBuffEff(this, 348)
                    || PuzzleSkill.IsHaveBuffEff(this, 349))
                {
                    return false;
                }
                break;
            case ePuzzleElement.Fire:
                if (PuzzleSkill.IsHaveBuffEff(this, 309)
                    || PuzzleSkill.IsHaveBuffEff(this, 344)
                    || PuzzleSkill.IsHaveBuffEff(this, 347)
                    || PuzzleSkill.IsHaveBuffEff(this, 348)
                    || PuzzleSkill.IsHaveBuffEff(this, 349))
                {
                    return false;
                }
                break;
            case ePuzzleElement.Bright:
                if (PuzzleSkill.IsHaveBuffEff(this, 312)
                    || PuzzleSkill.IsHaveBuffEff(this, 345)
                    || PuzzleSkill.IsHaveBuffEff(this, 348)
                    || PuzzleSkill.IsHaveBuffEff(this, 349))
                {
                    return false;
                }
                break;
            case ePuzzleElement.Dark:
                if (PuzzleSkill.IsHaveBuffEff(this, 313)
                    || PuzzleSkill.IsHaveBuffEff(this, 345)
                    || PuzzleSkill.IsHaveBuffEff(this, 349))
                {
                    return false;
                }
                break;
        }

        //種族影響
        switch (this.mKind)
        {
            case ePuzzleNpcKind.Average:
                if (PuzzleSkill.IsHaveBuffEff(this, 331))
                {
                    return false;
                }
                break;
            case ePuzzleNpcKind.Support:
                if (PuzzleSkill.IsHaveBuffEff(this, 334))
                {
                    return false;
                }
                break;
            case ePuzzleNpcKind.Attack:
                if (PuzzleSkill.IsHaveBuffEff(this, 332))
                {
                    return false;
                }
                break;
            case ePuzzleNpcKind.Defence:
                if (PuzzleSkill.IsHaveBuffEff(this, 333))
                {
                    return false;
                }
                break;
            case ePuzzleNpcKind.Spirit:
                if (PuzzleSkill.IsHaveBuffEff(this, 330))
                {
                    return false;
                }
                break;
            case ePuzzleNpcKind.Evolution:
                if (PuzzleSkill.IsHaveBuffEff(this, 335))
                {
                    return false;
                }
                break;
            case ePuzzleNpcKind.Strong:
                if (PuzzleSkill.IsHaveBuffEff(this, 336))
                {
                    return false;
                }
                break;
        }

        if (PuzzleSkill.IsHaveBuffEff(this, 337))
        {
            return false;
        }

        // Dispatch on the effect code. Direct attacks mostly return true at once in probe mode.
        // Orb conversions pass iIsUse to Puzzle.Self so the board decides. Buff effects pass
        // iIsUse to PuzzleSkill.AddBuff together with the chosen targets.
        switch (aSkillData.Effect)
        {
            case 1:
                if (!iIsUse)
                    return true;
                // When GMark.Is reports flag 1 of the player's GameMark as unset, the hit is a
                // fixed 9999 and the guide's teaching UI is hidden. Otherwise the damage is attack
                // times Modulus.
                if (!GMark.Is(GManData.mPlayer.GameMark, 1))
                {
                    MNewUserGuide.Self.HideTeachUI();
                    aAtk = 9999;
                }
                else
                {
                    // FloorToInt(x + 0.5) rounds to the nearest integer with halves going up; this
                    // rounding is used throughout. Attack 800 with Modulus 2.5 gives 2000, and 801
                    // gives 2002.5, which rounds to 2003.
                    aAtk = Mathf.FloorToInt(mAtk * aSkillData.Modulus + 0.5f);
                }

                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 2:
                if (!iIsUse)
                    return true;
                // Flat damage equal to Modulus, truncated, to all enemies.
                aAtk = Mathf.FloorToInt(aSkillData.Modulus);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 3:
                // Orb conversion between the two given elements. The last argument is the
                // conversion slot, 1 here, which PlayUseSkill shows with PlayTransEle.
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Heart, ePuzzleElement.Fire, 1);
                break;
            case 4:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Heart, ePuzzleElement.Water, 1);
                break;
            case 5:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Heart, ePuzzleElement.Wood, 1);
                break;
            case 6:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Heart, ePuzzleElement.Bright, 1);
                break;
            case 7:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Heart, ePuzzleElement.Dark, 1);
                break;
            case 8:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Heart, 1);
                break;
            case 9:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Heart, 1);
                break;
            case 10:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Heart, 1);
                break;
            case 11:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.Heart, 1);
                break;
            case 12:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.Heart, 1);
                break;
            case 13:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Heart, 1);
                // Two conversions use slots 1 and 2, played by PlayTransEle and PlayTransEle_2.
                // The |= makes the skill valid when either conversion succeeds.
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Heart, 2);
                break;
            case 14:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Heart, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Heart, 2);
                break;
            case 15:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Heart, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Heart, 2);
                break;
            case 16:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Heart, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.Heart, 2);
                break;
            case 17:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Heart, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.Heart, 2);
                break;
            case 18:
                aIsValidSkill = Puzzle.Self.DoRandEle(iIsUse);
                break;
            case 19:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Fire, 1);
                break;
            case 20:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Water, 1);
                break;
            case 21:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Wood, 1);
                break;
            case 22:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.Bright, 1);
                break;
            case 23:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.Dark, 1);
                break;
            case 24:
                aHeal = Mathf.FloorToInt(aSkillData.Modulus);
                aIsValidSkill = SkillHeal(iIsUse, aHeal);
                break;
            case 25:
                // The base SkillHealMaxHp returns false.
                aIsValidSkill = SkillHealMaxHp(iIsUse);
                break;
            case 26:
                // The heal is Modulus times recovery: recovery 400 with Modulus 1.5 heals 600.
                aHeal = Mathf.FloorToInt(aSkillData.Modulus * mHeal + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, aHeal);
                break;
            case 27:
                if (!iIsUse)
                    return true;
                // After a particle at the fighter, adds Modulus rounds, cast to byte, to the
                // mRemainRound of each enemy still alive.
                Puzzle.Self.mClearP[(int)mElement - 1].gameObject.transform.position = this.mPosition() + new Vector3(-0.02f, 0, 0);
                Puzzle.Self.mClearP[(int)mElement - 1].Emit();
                foreach (PuzzleHum aHum in mEnemy)
                {
                    if (aHum.mHp != 0)
                    {
                        ((PuzzleEnemy)aHum).mRemainRound += (byte)aSkillData.Modulus;
                    }
                }
                aIsValidSkill = true;
                break;
            case 28:
                // The heal also scales with the player's NowFNum: 3 × 0.5 × recovery 400 = 600.
                aHeal = Mathf.FloorToInt(GManData.mPlayer.NowFNum * aSkillData.Modulus * mHeal + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, aHeal);
                break;
            // Unlike the others, this probe returns true only when a weapon is equipped, because
            // the damage comes from mSubAtk. With no weapon the probe returns false.
            case 29:
                if (!iIsUse)
                {
                    return mWeapon.ID != 0;
                }
                // A pet without a chosen target picks one through its attack tactic and gives up
                // when no enemy qualifies. The same block recurs in the other single-target
                // attacks.
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                // Damage comes from the weapon's sub attack rather than mAtk. ContinueAtk and the
                // shared PuzzleConst.PvPContinueAtk of 5 mark it as a continued attack.
                aAtk = Mathf.FloorToInt(mSubAtk * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                mAtkData.ContinueAtk = true;
                PuzzleConst.PvPContinueAtk = 5;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 30:
                if (!iIsUse)
                    return true;
                // Selects enemies whose camp differs from this fighter's, alive or not, unlike
                // effect 27, which skips dead ones.
                foreach (PuzzleHum aHum in mEnemy)
                {
                    if (aHum.mCamp != this.mCamp)
                    {
                        ((PuzzleEnemy)aHum).mRemainRound += (byte)aSkillData.Modulus;
                    }
                }
                aIsValidSkill = true;
                break;
            case 31:
                if (!iIsUse)
                    return true;
                // Effects 31 to 33 do the same for female, male and animal enemies.
                foreach (PuzzleHum aHum in mEnemy)
                {
                    if (aHum.mSex == ePuzzleSex.Woman)
                    {
                        ((PuzzleEnemy)aHum).mRemainRound += (byte)aSkillData.Modulus;
                    }
                }
                aIsValidSkill = true;
                break;
            case 32:
                if (!iIsUse)
                    return true;
                foreach (PuzzleHum aHum in mEnemy)
                {
                    if (aHum.mSex == ePuzzleSex.Man)
                    {
                        ((PuzzleEnemy)aHum).mRemainRound += (byte)aSkillData.Modulus;
                    }
                }
                aIsValidSkill = true;
                break;
            case 33:
                if (!iIsUse)
                    return true;
                foreach (PuzzleHum aHum in mEnemy)
                {
                    if (aHum.mSex == ePuzzleSex.Animal)
                    {
                        ((PuzzleEnemy)aHum).mRemainRound += (byte)aSkillData.Modulus;
                    }
                }
                aIsValidSkill = true;
                break;
            case 34:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                // In PvE, SkillAtk replaces AtkIdx with FindAtkEmeny, which still returns
                // mTargetIdx while that enemy lives.
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                aAtk = Mathf.FloorToInt(mAtk * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 35:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                // Flat Modulus damage to one target.
                aAtk = Mathf.FloorToInt(aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 36:
                // Wood picks Water, Fire picks Wood, Water picks Fire, Dark picks Bright and
                // Bright picks Dark; any other element cannot use the skill.
                ePuzzleElement aDestEle;
                if (mElement == ePuzzleElement.Wood)
                    aDestEle = ePuzzleElement.Water;
                else if (mElement == ePuzzleElement.Fire)
                    aDestEle = ePuzzleElement.Wood;
                else if (mElement == ePuzzleElement.Water)
                    aDestEle = ePuzzleElement.Fire;
                else if (mElement == ePuzzleElement.Dark)
                    aDestEle = ePuzzleElement.Bright;
                else if (mElement == ePuzzleElement.Bright)
                    aDestEle = ePuzzleElement.Dark;
                else
                    return false;
                // The probe succeeds when any enemy, alive or not, has the chosen element.
                if (!iIsUse)
                {
                    foreach (PuzzleHum aHum in mEnemy)
                    {
                        if (aHum.mElement == aDestEle)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                // Each living enemy is hit separately: those of the chosen element take Modulus
                // and the rest take 1. Setting mTargetIdx to the enemy makes the PvE targeting
                // inside SkillAtk land on it.
                foreach (PuzzleHum aHum in mEnemy)
                {
                    if (aHum.mHp == 0)
                    {
                        continue;
                    }
                    if (aHum.mElement == aDestEle)
                    {
                        Puzzle.Self.mTargetIdx = aHum.mIndex;
                        aAtk = Mathf.FloorToInt(aSkillData.Modulus + 0.5f);
                        mAtkData.AllAtk = false;
                        mAtkData.AtkIdx = aHum.mIndex;
                        mAtkData.EleRestraint = aDestEle;
                        this.SkillAtk(aAtk);
                    }
                    else
                    {
                        Puzzle.Self.mTargetIdx = aHum.mIndex;
                        aAtk = 1;
                        mAtkData.AllAtk = false;
                        mAtkData.AtkIdx = aHum.mIndex;
                        mAtkData.EleRestraint = aDestEle;
                        this.SkillAtk(aAtk);
                    }
                }
                // Left as an all-target record once every enemy has been hit.
                mAtkData.AllAtk = true;
                aIsValidSkill = true;
                break;
            case 37:
                // Effects 37 to 43, 50 and 52 put a buff on player slot 0.
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 38:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 39:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 40:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 41:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 42:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 43:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 44:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                aAtk = Mathf.FloorToInt(mAtk * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                mAtkData.ContinueAtk = true;
                PuzzleConst.PvPContinueAtk = 5;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 45:
                // Buff through the enemy team array.
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 46:
                if (!iIsUse)
                    return true;
                // Counts occupied pet buttons that share this fighter's camp, leaving out the last
                // button; effect 47 counts every button. At least 1 is used. Example: 3 matches,
                // Modulus 0.5 and attack 1000 give 1500 damage to all enemies.
                for (int aLm = 0; aLm < Puzzle.Self.mPetBtn.Length - 1; aLm++)
                {
                    if (Puzzle.Self.mPetBtn[aLm].mNpcID != 0 && mCamp == Puzzle.Self.mPetBtn[aLm].mCamp)
                    {
                        aPetCnt++;
                    }
                }
                if (aPetCnt < 1)
                {
                    aPetCnt = 1;
                }
                aAtk = Mathf.FloorToInt(aPetCnt * aSkillData.Modulus * mAtk + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 47:
                if (!iIsUse)
                    return true;
                for (int aLm = 0; aLm < Puzzle.Self.mPetBtn.Length; aLm++)
                {
                    if (Puzzle.Self.mPetBtn[aLm].mNpcID != 0 && mCamp == Puzzle.Self.mPetBtn[aLm].mCamp)
                    {
                        aPetCnt++;
                    }
                }
                if (aPetCnt < 1)
                {
                    aPetCnt = 1;
                }
                aAtk = Mathf.FloorToInt(aPetCnt * aSkillData.Modulus * mAtk + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 48:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 49:
                // Modulus is turned into an amount before the buff: 0.3 × attack 1000 = 300.
                aSkillData.Modulus *= mAtk;
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 50:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 51:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                aAtk = Mathf.FloorToInt(mAtk * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 52:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPvEPlayer[0], aSkillData, mIndex);
                break;
            case 53:
                if (!iIsUse)
                    return true;
                mAtkData.AllAtk = true;
                // Every enemy loses Modulus times its own current HP, with defense and element
                // ignored.
                aIsValidSkill = RatioHpAtk(aSkillData.Modulus, false, false);
                break;
            case 54:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }                
                // Damage scales with NowFNum; unlike effect 34, the chosen index is not copied
                // into AtkIdx here.
                aAtk = Mathf.FloorToInt(GManData.mPlayer.NowFNum * aSkillData.Modulus * mAtk + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 55:
                if (!iIsUse)
                    return true;
                aAtk = Mathf.FloorToInt(GManData.mPlayer.NowFNum * aSkillData.Modulus * mAtk + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 56:
                if (!iIsUse)
                    return true;
                // Effects 56 and 59 choose a target for any fighter type, not only pets.
                if (Puzzle.Self.mTargetIdx == -1)
                {
                    Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                }
                if (Puzzle.Self.mTargetIdx == -1)
                {
                    return false;
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                float aRandRate;
                // Random.Range with float bounds returns a value from 0 to Modulus, so the
                // multiplier runs from 1 to Modulus + 1: Modulus 3 with attack 500 deals 500 to
                // 2000. Below 1 the multiplier is fixed at 1.
                if (aSkillData.Modulus < 1)
                    aRandRate = 1;
                else
                    aRandRate = Random.Range(0, aSkillData.Modulus) + 1;
                aAtk = Mathf.FloorToInt(mAtk * aRandRate + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 57:
                if (!iIsUse)
                    return true;
                float aRate = 0;
                // Damage is 10000 plus Modulus times the player's missing HP fraction: Modulus
                // 5000 at 40% HP adds 3000, for 13000.
                aRate = aSkillData.Modulus * (1f - (float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp);
                aAtk = Mathf.FloorToInt(10000 + aRate + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 58:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }                
                // The attack here; PlayUseSkill later heals half of the damage dealt.
                aAtk = Mathf.FloorToInt(aSkillData.Modulus * mAtk + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 59:
                if (!iIsUse)
                    return true;
                if (Puzzle.Self.mTargetIdx == -1)
                {
                    Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                }
                if (Puzzle.Self.mTargetIdx == -1)
                {
                    return false;
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                if (aSkillData.Modulus < 1)
                    aRandRate = 1;
                else
                    aRandRate = Random.Range(0, aSkillData.Modulus) + 1;
                aAtk = Mathf.FloorToInt(mAtk * aRandRate + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 60:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }                
                // Damage is Modulus times the summed recovery of every occupied pet button: 5
                // buttons of 300 with Modulus 0.5 deal 750.
                aHeal = 0;
                for (int aLm = 0; aLm < Puzzle.Self.mPetBtn.Length; aLm++)
                {
                    if (Puzzle.Self.mPetBtn[aLm].mNpcID != 0)
                    {
                        aHeal += Puzzle.Self.mPetBtn[aLm].mHeal;
                    }
                }
                aAtk = Mathf.FloorToInt(aSkillData.Modulus * aHeal + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 61:
                // A zero round count makes the skill invalid in both modes.
                if (aSkillData.RC == 0)
                {
                    return false;
                }
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 62:
                // No action; aIsValidSkill stays false.
                break;
            case 63:
                aSkillData.Modulus *= mHeal;
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 64:
                // RC is forced to 5 before the check. The heal is Modulus × recovery. After a
                // successful use, a buff goes on this fighter's own pet button with RC 4 and
                // Modulus × recovery. Example: recovery 500 and Modulus 0.2 heal 100 now and give
                // the buff 100.
                aSkillData.RC = 5;
                if (aSkillData.RC < 1)
                    return false;
                aHeal = Mathf.FloorToInt(aSkillData.Modulus * mHeal + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, aHeal);
                if (iIsUse && aIsValidSkill)
                {
                    aSkillData.RC--;
                    aSkillData.Modulus *= mHeal;
                    aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, (PuzzleHum)Puzzle.Self.mPetBtn[mIndex], aSkillData, mIndex);
                }
                break;
            case 65:
                aSkillData.Modulus *= mHeal;
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 66:
                // Effects 66 to 75 convert two elements into a third, using slots 1 and 2.
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Wood, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.Wood, 2);
                break;
            case 67:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Wood, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.Wood, 2);
                break;
            case 68:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Water, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.Water, 2);
                break;
            case 69:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Water, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.Water, 2);
                break;
            case 70:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Fire, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.Fire, 2);
                break;
            case 71:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Fire, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.Fire, 2);
                break;
            case 72:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Bright, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Bright, 2);
                break;
            case 73:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Bright, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.Bright, 2);
                break;
            case 74:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.Dark, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.Dark, 2);
                break;
            case 75:
                aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.Dark, 1);
                aIsValidSkill |= Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.Dark, 2);
                break;
            case 81:
                if (!iIsUse)
                    return true;
                // Flat damage to all enemies with defense and element relation turned off.
                aAtk = Mathf.FloorToInt(aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk, false, false);
                break;
            case 82:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                // Executes the target when its HP percentage is at most Modulus. 1500 of 10000 is
                // 15, so Modulus 20 hits for 9999999 and Modulus 10 fails. A dead target fails.
                int aTargetHp = mEnemy[Puzzle.Self.mTargetIdx].mHp;
                int aTargetMaxHp = mEnemy[Puzzle.Self.mTargetIdx].mMaxHp;
                if (aTargetHp == 0)
                {
                    return false;
                }
                else if ((((float)aTargetHp / aTargetMaxHp) * 100) > aSkillData.Modulus)
                {
                    return false;
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                aAtk = 9999999;
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 83:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                // Effects 83 and 84 scale with this fighter's current HP.
                aAtk = Mathf.FloorToInt(mHp * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 84:
                if (!iIsUse)
                    return true;
                aAtk = Mathf.FloorToInt(mHp * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 85:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                // Effects 85 and 86 scale with level: level 50 × Modulus 20 = 1000.
                aAtk = Mathf.FloorToInt(mLevel * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 86:
                if (!iIsUse)
                    return true;
                aAtk = Mathf.FloorToInt(mLevel * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 88:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                mAtkData.AtkIdx = Puzzle.Self.mTargetIdx;
                // Recovery is divided by Modulus as a float and multiplied by RC: 600 / 3 × 2 =
                // 400.
                aAtk = Mathf.FloorToInt((mHeal / aSkillData.Modulus * aSkillData.RC) + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 89:
                if (!iIsUse)
                    return true;
                aAtk = Mathf.FloorToInt((mHeal / aSkillData.Modulus * aSkillData.RC) + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 90:
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                // Damage comes from the team's fight power for this slot, using the same division
                // and RC product.
                float aPower = MWarConfirmUI.GetPvETeamFightPower(GManData.mPlayer.FightTeamIDX, mIndex);
                aAtk = Mathf.FloorToInt((aPower / aSkillData.Modulus * aSkillData.RC) + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 91:
                if (!iIsUse)
                    return true;
                aPower = MWarConfirmUI.GetPvETeamFightPower(GManData.mPlayer.FightTeamIDX, mIndex);
                aAtk = Mathf.FloorToInt((aPower / aSkillData.Modulus * aSkillData.RC) + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 93:
                // This check comes before the probe, so a fighter without a sub attack fails the
                // probe too.
                if (mSubAtk == 0)
                {
                    return false;
                }
                if (!iIsUse)
                    return true;
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                aAtk = Mathf.FloorToInt(mSubAtk * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 94:
                if (mSubAtk == 0)
                {
                    return false;
                }
                if (!iIsUse)
                    return true;
                aAtk = Mathf.FloorToInt(mSubAtk * aSkillData.Modulus + 0.5f);
                mAtkData.AllAtk = true;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 102:
                // Normal orbs become their big form only while PuzzleConst.IsEleChange is off;
                // otherwise the skill is invalid.
                if (!PuzzleConst.IsEleChange)
                    aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Fire, ePuzzleElement.BigFire, 1);
                else
                    return false;
                break;
            case 103:
                if (!PuzzleConst.IsEleChange)
                    aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Water, ePuzzleElement.BigWater, 1);
                else
                    return false;
                break;
            case 104:
                if (!PuzzleConst.IsEleChange)
                    aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Wood, ePuzzleElement.BigWood, 1);
                else
                    return false;
                break;
            case 105:
                if (!PuzzleConst.IsEleChange)
                    aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Bright, ePuzzleElement.BigBright, 1);
                else
                    return false;
                break;
            case 106:
                if (!PuzzleConst.IsEleChange)
                    aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, ePuzzleElement.Dark, ePuzzleElement.BigDark, 1);
                else
                    return false;
                break;
            case 301:
                // Effects 301 to 303 buff the fighter's own team.
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mFriend, aSkillData, mIndex);
                break;
            case 302:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mFriend, aSkillData, mIndex);
                break;
            case 303:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mFriend, aSkillData, mIndex);
                break;
            case 304:
                if (!iIsUse)
                    return true;
                // RC is tested only on use, so the probe passes even with RC 0.
                if (aSkillData.RC == 0)
                {
                    return false;
                }
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mFriend, aSkillData, mIndex);
                break;
            case 305:
                if (!iIsUse)
                    return true;
                // Converts orbs of the first enemy's element into the element given in each case.
                // The result stays false when that slot is empty or its element has no case.
                if (mEnemy[0] != null && mEnemy[0].mNpcID != 0)
                {
                    switch (mEnemy[0].mElement)
                    {
                        case ePuzzleElement.Wood:
                            aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, mEnemy[0].mElement, ePuzzleElement.Fire, 1); // 火克木
                            break;
                        case ePuzzleElement.Fire:
                            aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, mEnemy[0].mElement, ePuzzleElement.Water, 1); // 水克火
                            break;
                        case ePuzzleElement.Water:
                            aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, mEnemy[0].mElement, ePuzzleElement.Wood, 1); // 木克水
                            break;
                        case ePuzzleElement.Dark:
                            aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, mEnemy[0].mElement, ePuzzleElement.Bright, 1); // 光克暗
                            break;
                        case ePuzzleElement.Bright:
                            aIsValidSkill = Puzzle.Self.DoTransEle(iIsUse, mEnemy[0].mElement, ePuzzleElement.Dark, 1); // 暗克光
                            break;
                        default:
                            aIsValidSkill = false;
                            break;
                    }
                }
                break;
            case 306:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy[0], aSkillData, mIndex);
                break;
            case 308:
                aIsValidSkill = true;
                break;
            case 309:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 310:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 311:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 312:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 313:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 314:
                // Effects 314 to 318 heal ally slot 0 to 4 by Modulus percent of its max HP. They
                // fail when the slot is empty, full or dead.
                if (!iIsUse)
                    return true;
                if (mFriend == null)
                {
                    return false;
                }
                if (mFriend[0].mNpcID == 0)
                {
                    return false;
                }
                if (mFriend[0].mHp == mFriend[0].mMaxHp)
                {
                    return false;
                }
                if (mFriend[0].mHp == 0)
                {
                    return false;
                }
                // mMaxHp / 100 is integer division done before the float multiply: max HP 1234
                // with Modulus 10 gives 12 × 10 = 120.
                aHeal = Mathf.FloorToInt(mFriend[0].mMaxHp / 100 * aSkillData.Modulus + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, mFriend[0], aHeal);
                break;
            case 315:
                if (!iIsUse)
                    return true;
                if (mFriend == null)
                {
                    return false;
                }
                if (mFriend[1].mNpcID == 0)
                {
                    return false;
                }
                if (mFriend[1].mHp == mFriend[1].mMaxHp)
                {
                    return false;
                }
                if (mFriend[1].mHp == 0)
                {
                    return false;
                }
                aHeal = Mathf.FloorToInt(mFriend[1].mMaxHp / 100 * aSkillData.Modulus + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, mFriend[1], aHeal);
                break;
            case 316:
                if (!iIsUse)
                    return true;
                if (mFriend == null)
                {
                    return false;
                }
                if (mFriend[2].mNpcID == 0)
                {
                    return false;
                }
                if (mFriend[2].mHp == mFriend[2].mMaxHp)
                {
                    return false;
                }
                if (mFriend[2].mHp == 0)
                {
                    return false;
                }
                aHeal = Mathf.FloorToInt(mFriend[2].mMaxHp / 100 * aSkillData.Modulus + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, mFriend[2], aHeal);
                break;
            case 317:
                if (!iIsUse)
                    return true;
                if (mFriend == null)
                {
                    return false;
                }
                if (mFriend[3].mNpcID == 0)
                {
                    return false;
                }
                if (mFriend[3].mHp == mFriend[3].mMaxHp)
                {
                    return false;
                }
                if (mFriend[3].mHp == 0)
                {
                    return false;
                }
                aHeal = Mathf.FloorToInt(mFriend[3].mMaxHp / 100 * aSkillData.Modulus + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, mFriend[3], aHeal);
                break;
            case 318:
                if (!iIsUse)
                    return true;
                if (mFriend == null)
                {
                    return false;
                }
                if (mFriend[4].mNpcID == 0)
                {
                    return false;
                }
                if (mFriend[4].mHp == mFriend[4].mMaxHp)
                {
                    return false;
                }
                if (mFriend[4].mHp == 0)
                {
                    return false;
                }
                aHeal = Mathf.FloorToInt(mFriend[4].mMaxHp / 100 * aSkillData.Modulus + 0.5f);
                aIsValidSkill = SkillHeal(iIsUse, mFriend[4], aHeal);
                break;
            case 320:
                // Effects 320 to 324 are always valid; the board change happens in PlayUseSkill
                // through PlayTransAllEleRandomPic.
                aIsValidSkill = true;
                break;
            case 321:
                aIsValidSkill = true;
                break;
            case 322:
                aIsValidSkill = true;
                break;
            case 323:
                aIsValidSkill = true;
                break;
            case 324:
                aIsValidSkill = true;
                break;
            case 326:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 330:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 331:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 332:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 333:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 334:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 335:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 336:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 337:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 338:
                // Buff on this fighter itself.
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, this, aSkillData, mIndex);
                break;
            case 344:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 345:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 346:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 347:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 348:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 349:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 350:
                aIsValidSkill = PuzzleSkill.AddBuff(iIsUse, mEnemy, aSkillData, mIndex);
                break;
            case 366:
                if (!iIsUse)
                    return true;
                // Counts pet buttons with this fighter's element, itself included when it is one
                // of them. Damage is player max HP / 100 × Modulus × count: 20000 HP, Modulus 5
                // and 3 matches give 3000.
                aPetCnt = 0;
                for (int aLm = 0; aLm < Puzzle.Self.mPetBtn.Length; aLm++)
                {
                    if (this.mElement == Puzzle.Self.mPetBtn[aLm].mElement)
                    {
                        aPetCnt++;
                    }
                }
                if (!iIsUse)
                {
                    if (aPetCnt == 0)
                    {
                        return false;
                    }
                    return true;
                }
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                aAtk = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mMaxHp / 100f * aSkillData.Modulus * aPetCnt + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 367:
                if (!iIsUse)
                    return true;
                aPetCnt = 0;
                // Effect 367 counts by camp and 368 by kind, with the same formula.
                for (int aLm = 0; aLm < Puzzle.Self.mPetBtn.Length; aLm++)
                {
                    if (this.mCamp == Puzzle.Self.mPetBtn[aLm].mCamp)
                    {
                        aPetCnt++;
                    }
                }
                if (!iIsUse)
                {
                    if (aPetCnt == 0)
                    {
                        return false;
                    }
                    return true;
                }
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                aAtk = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mMaxHp / 100f * aSkillData.Modulus * aPetCnt + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 368:
                if (!iIsUse)
                    return true;
                aPetCnt = 0;
                for (int aLm = 0; aLm < Puzzle.Self.mPetBtn.Length; aLm++)
                {
                    if (this.mKind == Puzzle.Self.mPetBtn[aLm].mKind)
                    {
                        aPetCnt++;
                    }
                }
                if (!iIsUse)
                {
                    if (aPetCnt == 0)
                    {
                        return false;
                    }
                    return true;
                }
                if (this is PuzzlePetBtn)
                {
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        Puzzle.Self.mTargetIdx = GetAtkTacticIdx(mElement);
                    }
                    if (Puzzle.Self.mTargetIdx == -1)
                    {
                        return false;
                    }
                }
                aAtk = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mMaxHp / 100f * aSkillData.Modulus * aPetCnt + 0.5f);
                mAtkData.AllAtk = false;
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 371:
                if (!iIsUse)
                    return true;
                // Effect 371 uses Modulus percent of the player's max HP and 372 of the current
                // HP: 8000 current HP with Modulus 10 deals 800.
                aAtk = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mMaxHp / 100f * aSkillData.Modulus + 0.5f);
                aIsValidSkill = SkillAtk(aAtk);
                break;
            case 372:
                if (!iIsUse)
                    return true;
                aAtk = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mHp / 100f * aSkillData.Modulus + 0.5f);
                aIsValidSkill = SkillAtk(aAtk);
                break;
            default:
                break;
        }
        // The probe result is returned unchanged.
        if (!iIsUse)
            return aIsValidSkill;
        if (aIsValidSkill)
        {
            // The cooldown restarts only after a successful use; a failed use keeps mSkillRound.
            mSkillRound = mEachSkillRound;
            // SkillAtk marks the record Atk and SkillHeal marks it Heal; anything else is tagged
            // Skill.
            if (mAtkData.SkillKind == default(eSkillKind))
                mAtkData.SkillKind = eSkillKind.Skill;
            return true;
        }
        else
        {
            return false;
        }
    }

    //功能函數內的演出 與 PuzzleBtn類似一輪output演出
    public virtual IEnumerator PlayUseSkill()
    {
        // Plays the visuals for the effect UseSkill just applied. It looks up the same skill and
        // honours the same debug effect override, so the two switches need matching codes.
        TFileSkillDataC aSkillData = TFileSkill.Self.mSkill.FindData(mSkill);
        int aHeal = 0;
        if (DefineCenter.sDebugMode && Puzzle.Self.mSkillEffID != 0 && Puzzle.Self.mSkillModID != 0)
        {
            aSkillData.Effect = (ushort)Puzzle.Self.mSkillEffID;
            aSkillData.Modulus = Puzzle.Self.mSkillModID;
        }
        ePuzzleElement[] aElement;
        switch (aSkillData.Effect)
        {
            case 1:
            case 2:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                yield return StartCoroutine(Puzzle.Self.PlayTransEle());
                break;
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
                yield return StartCoroutine(Puzzle.Self.PlayTransEle());
                yield return StartCoroutine(Puzzle.Self.PlayTransEle_2());
                break;
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
                yield return StartCoroutine(Puzzle.Self.PlayTransEle());
                break;
            case 24:
            case 25:
            case 26:
                yield return StartCoroutine(PlaySkillHeal());
                break;
            case 27:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 28:
                yield return StartCoroutine(PlaySkillHeal());
                break;
            case 29:
                yield return StartCoroutine(PlaySkillContinueAtk());
                break;
            case 30:
            case 31:
            case 32:
            case 33:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 34:
            case 35:
            case 36:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 44:
                yield return StartCoroutine(PlaySkillContinueAtk());
                break;
            case 45:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 46:
            case 47:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 48:
            case 49:
            case 50:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 51:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 52:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 58:
                yield return StartCoroutine(PlaySkillAtk());
                // In AtkHum a PvE enemy's special attack moves its damage into slot 0, so the heal
                // reads that slot.
                if (mAtkData.IsSpAtk)
                    mAtkData.AtkIdx = 0;
                // Half of the damage, with integer division first: 1501 damage heals 750.
                // SkillHeal applies it before the heal animation plays.
                aHeal = Mathf.FloorToInt(mAtkData.AtkAfter[mAtkData.AtkIdx] / 2 + 0.5f);
                SkillHeal(true, aHeal);
                yield return StartCoroutine(PlaySkillHeal());
                break;
            case 59:
            case 60:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 61:
                break;
            case 62:
                break;
            case 63:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 64:
                yield return StartCoroutine(PlaySkillHeal());
                break;
            case 65:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 66:
            case 67:
            case 68:
            case 69:
            case 70:
            case 71:
            case 72:
            case 73:
            case 74:
            case 75:
                yield return StartCoroutine(Puzzle.Self.PlayTransEle());
                yield return StartCoroutine(Puzzle.Self.PlayTransEle_2());
                break;
            case 81:
            case 82:
            case 83:
            case 84:
            case 85:
            case 86:
            case 88:
            case 89:
            case 90:
            case 91:
            case 93:
            case 94:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            case 102:
            case 103:
            case 104:
            case 105:
            case 106:
                yield return StartCoroutine(Puzzle.Self.PlayTransEle());
                break;
            case 301:
            case 303:
            case 304:
            case 305:
            case 308:
            case 309:
            case 310:
            case 311:
            case 312:
            case 313:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 314:
            case 315:
            case 316:
            case 317:
            case 318:
                yield return StartCoroutine(PlaySkillHeal());
                break;
            case 320:
                yield return StartCoroutine(Puzzle.Self.PlayTransAllEleRandomPic(null));
                break;
            case 321:
                // Effects 321 to 323 pass fixed sets of three elements.
                aElement = new ePuzzleElement[3];
                aElement[0] = ePuzzleElement.Fire;
                aElement[1] = ePuzzleElement.Water;
                aElement[2] = ePuzzleElement.Heart;
                yield return StartCoroutine(Puzzle.Self.PlayTransAllEleRandomPic(aElement));
                break;
            case 322:
                aElement = new ePuzzleElement[3];
                aElement[0] = ePuzzleElement.Bright;
                aElement[1] = ePuzzleElement.Heart;
                aElement[2] = ePuzzleElement.Wood;
                yield return StartCoroutine(Puzzle.Self.PlayTransAllEleRandomPic(aElement));
                break;
            case 323:
                aElement = new ePuzzleElement[3];
                aElement[0] = ePuzzleElement.Dark;
                aElement[1] = ePuzzleElement.Water;
                aElement[2] = ePuzzleElement.Heart;
                yield return StartCoroutine(Puzzle.Self.PlayTransAllEleRandomPic(aElement));
                break;
            case 324:
                aElement = new ePuzzleElement[3];
                // Picks three consecutive element values from 1 to 6, wrapping around: a roll of 5
                // gives 5, 6, 1, and a roll of 6 gives 6, 1, 2.
                int aRandom = Random.Range(1, 7);
                aElement[0] = (ePuzzleElement)aRandom;
                if (aRandom + 1 > 6)
                    aRandom = aRandom - 6;
                aElement[1] = (ePuzzleElement)aRandom + 1;
                if (aRandom + 2 > 6)
                    aRandom = aRandom - 6;
                aElement[2] = (ePuzzleElement)aRandom + 2;
                yield return StartCoroutine(Puzzle.Self.PlayTransAllEleRandomPic(aElement));
                break;
            case 326:
            case 330:
            case 331:
            case 332:
            case 333:
            case 334:
            case 335:
            case 336:
            case 337:
            case 338:
            case 344:
            case 345:
            case 346:
            case 347:
            case 348:
            case 349:
            case 350:
                yield return StartCoroutine(PreUseSkillLight());
                break;
            case 366:
            case 367:
            case 368:
            case 371:
            case 372:
                yield return StartCoroutine(PlaySkillAtk());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 原始二進位檔 具體數值
    /// </summary>
    /// <param name="aAtk"></param>
    /// <param name="aEleNum"></param>
    /// <param name="aCombo"></param>
    /// <param name="iBigNum"></param>
    /// <returns></returns>
    public static int GetAtk(int aAtk, int aEleNum, int aCombo, int iBigNum)
    {
        // Returns 0 below the orb threshold: one orb while IsEleChange is on, otherwise three
        // counting big orbs. The rate starts at 1, gains 0.25 per orb beyond three (and loses it
        // below three), 0.5 per big orb and 0.25 per combo beyond the first. Example: 5 orbs, 1
        // big and combo 2 give 1 + 0.5 + 0.5 + 0.25 = 2.25, so attack 100 deals 225.
        if (PuzzleConst.IsEleChange)
        {
            if (aEleNum < 1)
                return 0;
        }
        else
        {
            if (aEleNum + iBigNum < 3)
            {
                return 0;
            }
        }

        float aRate = 1f;
        aEleNum -= 3;
        aRate += 0.25f * (float)aEleNum;
        aRate += 0.5f * iBigNum;
        aCombo--;
        aRate += 0.25f * (float)aCombo;
        return Mathf.FloorToInt(aAtk * aRate + 0.5f);
    }

    /// <summary>
    /// 70% of GetAtk, rounded again: 225 becomes 158.
    /// </summary>
    public static int GetSubWeponAtk(int iAtk, int iEleNum, int iCombo, int iBigNum)
    {
        return Mathf.FloorToInt(0.7f * (float)GetAtk(iAtk, iEleNum, iCombo, iBigNum) + 0.5f);
    }

    /// <summary>
    /// One row of the auto-attack table: minimum level, base rate and rate per extra orb.
    /// </summary>
    public struct sPvEAutoAtk
    {
        public int Level;
        public float BaseAtk;
        public float EleNumAtk;

        public sPvEAutoAtk(int iLevel, float iBaseAtk, float iEleNumAtk)
        {
            Level = iLevel;
            BaseAtk = iBaseAtk;
            EleNumAtk = iEleNumAtk;
        }
    }
    /// <summary>
    /// Rows ascend by Level. GetPvEAutoAtk searches from the last row down and uses the first row
    /// whose Level is at or below the fighter's.
    /// </summary>
    public static readonly sPvEAutoAtk[] mPvEAutoAtk = {
        //LV,     BaseAtk,   EleNumAtk
        new sPvEAutoAtk(  1, 0.50f, 0.25f),
        new sPvEAutoAtk( 20, 0.55f, 0.26f),
        new sPvEAutoAtk( 40, 0.60f, 0.27f),
        new sPvEAutoAtk( 60, 0.65f, 0.28f),
        new sPvEAutoAtk( 80, 0.70f, 0.29f),
        new sPvEAutoAtk(100, 0.72f, 0.30f),        
        new sPvEAutoAtk(120, 0.74f, 0.30f),
        new sPvEAutoAtk(140, 0.76f, 0.30f),
        new sPvEAutoAtk(160, 0.78f, 0.30f),
        new sPvEAutoAtk(180, 0.80f, 0.30f),
        new sPvEAutoAtk(200, 0.82f, 0.30f),
        new sPvEAutoAtk(220, 0.84f, 0.30f),
        new sPvEAutoAtk(240, 0.86f, 0.30f),
        new sPvEAutoAtk(260, 0.88f, 0.30f),
        new sPvEAutoAtk(280, 0.90f, 0.30f),
        new sPvEAutoAtk(300, 0.92f, 0.30f),
    };

    public static int GetPvEAutoAtk(int aAtk, int aEleNum, int aLv, int iBigNum)
    {
        // At least one orb of either kind is needed.
        if (aEleNum + iBigNum < 1)
        {
            return 0;
        }
        // Example: level 45 uses the level-40 row (0.60, 0.27). With 4 orbs and 2 big orbs the
        // rate is 0.60 + 3 × 0.27 + 1 × 0.47 = 1.88, so attack 1000 deals 1880.
        for (int i = mPvEAutoAtk.Length - 1; i >= 0; i--)
        {
            if (aLv >= mPvEAutoAtk[i].Level)
            {
                float aBaseAtk = 0f;
                aBaseAtk = mPvEAutoAtk[i].BaseAtk;

                float aEleNumAtk = 0f;
                // The first orb is covered by the base rate. Each further orb adds EleNumAtk, and
                // each further big orb adds EleNumAtk plus 0.2.
                if (aEleNum > 1)
                {
                    aEleNumAtk = ((aEleNum - 1) * (mPvEAutoAtk[i].EleNumAtk));
                }

                float aBigEleNumAtk = 0f;
                if (iBigNum > 1)
                {
                    aBigEleNumAtk = ((iBigNum - 1) * (mPvEAutoAtk[i].EleNumAtk + 0.2f));
                }

                float aRate = aBaseAtk + aEleNumAtk + aBigEleNumAtk;
                return Mathf.FloorToInt(aAtk * aRate + 0.5f);
            }
        }
        // Reached only for levels below 1.
        return 0;
    }

    /// <summary>
    /// 70% of the auto-attack value.
    /// </summary>
    public static int GetPvEAutoSubWeponAtk(int iAtk, int iEleNum, int iLv, int iBigNum)
    {
        return Mathf.FloorToInt(0.7f * (float)GetPvEAutoAtk(iAtk, iEleNum, iLv, iBigNum) + 0.5f);
    }

    public static int GetPvPAtk(int aAtk, sAddEleData iData)
    {
        // Weights per PvP orb: 1 per element orb, 1.5 per big orb, 1.25 per camp orb and 0.8 per
        // small camp orb. Example: 3 element orbs, 1 big orb and 2 small camp orbs give 6.1, so
        // attack 200 deals 1220.
        float aRate = 0;
        aRate += iData.mEle;
        aRate += iData.mBigEle * 1.5f;
        aRate += iData.mCamp * 1.25f;
        aRate += iData.mSmallCamp * 0.8f;
        return Mathf.FloorToInt(aAtk * aRate + 0.5f);
    }

    public static int GetPvPSubWeponAtk(int iAtk, sAddEleData iData)
    {
        // 70% of GetPvPAtk.
        return Mathf.FloorToInt(0.7f * (float)GetPvPAtk(iAtk, iData) + 0.5f);
    }

    public float GetPvEPassiveEleAtkPer(ePuzzleElement iElement)
    {
        // Reads the element passive of player slot 0 at indexes 100 to 104. None gives 1; other
        // elements log an error and give 1. Mathf.Max keeps the result at 1 or above, so an unset
        // passive of 0 leaves attack unchanged.
        float aRate = 1;
        switch (iElement)
        {
            case ePuzzleElement.None:
                aRate = 1;
                break;
            case ePuzzleElement.Fire:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[100];
                break;
            case ePuzzleElement.Water:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[101];
                break;
            case ePuzzleElement.Wood:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[102];
                break;
            case ePuzzleElement.Dark:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[103];
                break;
            case ePuzzleElement.Bright:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[104];
                break;
            default:
                Debug.LogError("NpcID:" + mNpcID + " main element passive cant find");
                aRate = 1;
                break;
        }
        return Mathf.Max(1, aRate);
    }

    public bool IsLeaderPassiveEleAtkPer(ePuzzleElement iElement)
    {
        // Whether the leader's flags include the element entry at the same indexes; the friend
        // version below reads the friend's flags.
        switch (iElement)
        {
            case ePuzzleElement.None:
                return false;
            case ePuzzleElement.Fire:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[100];
            case ePuzzleElement.Water:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[101];
            case ePuzzleElement.Wood:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[102];
            case ePuzzleElement.Dark:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[103];
            case ePuzzleElement.Bright:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[104];
            default:
                Debug.LogError("NpcID:" + mNpcID + " Leader Passive Ele Atk Per cant find");
                return false;
        }
    }

    public bool IsFriendPassiveEleAtkPer(ePuzzleElement iElement)
    {
        switch (iElement)
        {
            case ePuzzleElement.None:
                return false;
            case ePuzzleElement.Fire:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[100];
            case ePuzzleElement.Water:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[101];
            case ePuzzleElement.Wood:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[102];
            case ePuzzleElement.Dark:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[103];
            case ePuzzleElement.Bright:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[104];
            default:
                Debug.LogError("NpcID:" + mNpcID + " Friend Passive Ele Atk Per cant find");
                return false;
        }
    }

    public float GetPvEPassiveCampAtk(ePuzzleCamp iCamp)
    {
        // Camp passives: Shu, Wei and Wu read indexes 125 to 127, and any other camp reads 128.
        // The result is never below 1.
        float aRate = 1;
        switch (iCamp)
        {
            case ePuzzleCamp.Shu:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[125];
                break;
            case ePuzzleCamp.Wei:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[126];
                break;
            case ePuzzleCamp.Wu:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[127];
                break;
            default:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[128];
                break;
        }
        return Mathf.Max(1, aRate);
    }

    public bool IsLeaderPassiveCampAtk(ePuzzleCamp iCamp)
    {
        // Leader flags at the same camp indexes; the friend version below mirrors it.
        switch (iCamp)
        {
            case ePuzzleCamp.Shu:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[125];
            case ePuzzleCamp.Wei:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[126];
            case ePuzzleCamp.Wu:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[127];
            default:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[128];
        }
    }

    public bool IsFriendPassiveCampAtk(ePuzzleCamp iCamp)
    {
        switch (iCamp)
        {
            case ePuzzleCamp.Shu:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[125];
            case ePuzzleCamp.Wei:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[126];
            case ePuzzleCamp.Wu:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[127];
            default:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[128];
        }
    }

    public float GetPvEPassiveKindAtk(ePuzzleNpcKind iKind)
    {
        // Kind passives at indexes 163 to 169; None and unknown kinds give 1.
        float aRate = 1;
        switch (iKind)
        {
            case ePuzzleNpcKind.None:
                break;
            case ePuzzleNpcKind.Average:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[163];
                break;
            case ePuzzleNpcKind.Support:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[164];
                break;
            case ePuzzleNpcKind.Attack:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[165];
                break;
            case ePuzzleNpcKind.Defence:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[166];
                break;
            case ePuzzleNpcKind.Spirit:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[167];
                break;
            case ePuzzleNpcKind.Evolution:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[168];
                break;
            case ePuzzleNpcKind.Strong:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[169];
                break;
            default:
                break;
        }
        return Mathf.Max(1, aRate);
    }

    public float GetPvEPassiveSexAtk(ePuzzleSex iSex)
    {
        // Sex passives at 215 (Man), 216 (Woman) and 217 (Animal). When one exceeds 1, the flags
        // at index 213 raise mIsAskFriendJump.
        float aRate = 1;
        switch (iSex)
        {
            case ePuzzleSex.Woman:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[216];
                if (aRate > 1)
                {
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[213];
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[213];
                }
                break;
            case ePuzzleSex.Man:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[215];
                if (aRate > 1)
                {
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[213];
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[213];
                }
                break;
            case ePuzzleSex.Animal:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[217];
                if (aRate > 1)
                {
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[213];
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[213];
                }
                break;
            default:
                break;
        }
        return Mathf.Max(1, aRate);
    }

    public float GetPvEPassiveKind4Atk()
    {
        // Passive 219 applies only when its value is not exactly 1 and every entry of
        // Puzzle.Self.mPassive4Kind is nonzero; otherwise the rate is 1. When it applies and
        // exceeds 1, the flags at 219 are raised.
        float aRate = 1;
        if (Puzzle.Self.mPvEPlayer[0].mPassive[219] == 1)
        {
            return aRate;
        }
        for (int i = 0; i < Puzzle.Self.mPassive4Kind.Length; i++)
        {
            if (Puzzle.Self.mPassive4Kind[i] == 0)
            {
                return aRate;
            }
        }

        aRate = Puzzle.Self.mPvEPlayer[0].mPassive[219];
        if (aRate > 1)
        {
            Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[219];
            Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[219];
        }

        return Mathf.Max(1, aRate);
    }

    public bool IsLeaderPassiveKindAtk(ePuzzleNpcKind iKind)
    {
        // Leader flags at the kind indexes; the friend version below mirrors it.
        switch (iKind)
        {
            case ePuzzleNpcKind.None:
                return false;
            case ePuzzleNpcKind.Average:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[163];
            case ePuzzleNpcKind.Support:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[164];
            case ePuzzleNpcKind.Attack:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[165];
            case ePuzzleNpcKind.Defence:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[166];
            case ePuzzleNpcKind.Spirit:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[167];
            case ePuzzleNpcKind.Evolution:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[168];
            case ePuzzleNpcKind.Strong:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[169];
            default:
                return false;
        }
    }

    public bool IsFriendPassiveKindAtk(ePuzzleNpcKind iKind)
    {
        switch (iKind)
        {
            case ePuzzleNpcKind.None:
                return false;
            case ePuzzleNpcKind.Average:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[163];
            case ePuzzleNpcKind.Support:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[164];
            case ePuzzleNpcKind.Attack:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[165];
            case ePuzzleNpcKind.Defence:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[166];
            case ePuzzleNpcKind.Spirit:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[167];
            case ePuzzleNpcKind.Evolution:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[168];
            case ePuzzleNpcKind.Strong:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[169];
            default:
                return false;
        }
    }

    /// <summary>
    /// 被動技能 滿HP時拉珠攻擊力加倍
    /// </summary>
    /// <returns></returns>
    public float GetPvEPassiveFullHpDmg(int iHp)
    {
        // Passive 148 applies only when iHp equals the player's max HP, the leader or friend holds
        // it, and its value exceeds 1; the holders' jump flags are then raised.
        if (Puzzle.Self.mPvEPlayer[0].mMaxHp != iHp)
        {
            return 1;
        }
        if (!Puzzle.Self.mPvEPlayer[0].mLeaderPassive[148] && !Puzzle.Self.mPvEPlayer[0].mFriendPassive[148])
        {
            return 1;
        }
        if (Puzzle.Self.mPvEPlayer[0].mPassive[148] <= 1)
        {
            return 1;
        }
        Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[148];
        Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[148];
        return Puzzle.Self.mPvEPlayer[0].mPassive[148];
    }

    /// <summary>
    /// 被動技能 HP低於{性能函數}%時{拉珠攻撃力加倍}
    /// </summary>
    /// <param name="iPer"></param>
    /// <param name="iHp"></param>
    /// <returns></returns>
    public float GetPvEHpReducePerAtkAdd(int iPer, int iHp)
    {
        // The percent must be 1 to 100, and the leader or friend must hold passive 180. Example:
        // player max HP 10000 with iHp 2500 is 25%, so iPer 30 applies the passive and iPer 20
        // does not.
        if (iPer == 0)
        {
            return 1;
        }
        else if (iPer > 100)
        {
            return 1;
        }
        if (!Puzzle.Self.mPvEPlayer[0].mLeaderPassive[180] && !Puzzle.Self.mPvEPlayer[0].mFriendPassive[180])
        {
            return 1;
        }
        float aCurrentHpPer = (float)iHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f;
        if (aCurrentHpPer > iPer)
        {
            return 1;
        }
        Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[180];
        Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[180];
        return Puzzle.Self.mPvEPlayer[0].mPassive[180];
    }

    /// <summary>
    /// 被動技能 所有角色XX屬性武器攻擊XXX%
    /// </summary>
    /// <param name="iElement"></param>
    /// <returns></returns>
    public float GetEleWeaponAtkRate(ePuzzleElement iElement)
    {
        // Weapon element passives at indexes 181 to 185, never below 1. Jump flags are raised only
        // when the value exceeds 1.
        float aRate = 1;
        switch (iElement)
        {
            case ePuzzleElement.None:
                aRate = 1;
                break;
            case ePuzzleElement.Fire:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[181];
                break;
            case ePuzzleElement.Water:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[182];
                break;
            case ePuzzleElement.Wood:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[183];
                break;
            case ePuzzleElement.Dark:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[184];
                break;
            case ePuzzleElement.Bright:
                aRate = Puzzle.Self.mPvEPlayer[0].mPassive[185];
                break;
            default:
                aRate = 1;
                break;
        }
        if (aRate > 1)
        {
            Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveEleWeaponAtkRate(iElement);
            Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveEleWeaponAtkRate(this.mElement);
        }
        return Mathf.Max(1, aRate);
    }

    public bool IsLeaderPassiveEleWeaponAtkRate(ePuzzleElement iElement)
    {
        // Leader flags at indexes 181 to 185; the friend version below mirrors it.
        switch (iElement)
        {
            case ePuzzleElement.None:
                return false;
            case ePuzzleElement.Fire:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[181];
            case ePuzzleElement.Water:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[182];
            case ePuzzleElement.Wood:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[183];
            case ePuzzleElement.Dark:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[184];
            case ePuzzleElement.Bright:
                return Puzzle.Self.mPvEPlayer[0].mLeaderPassive[185];
            default:
                return false;
        }
    }

    public bool IsFriendPassiveEleWeaponAtkRate(ePuzzleElement iElement)
    {
        switch (iElement)
        {
            case ePuzzleElement.None:
                return false;
            case ePuzzleElement.Fire:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[181];
            case ePuzzleElement.Water:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[182];
            case ePuzzleElement.Wood:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[183];
            case ePuzzleElement.Dark:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[184];
            case ePuzzleElement.Bright:
                return Puzzle.Self.mPvEPlayer[0].mFriendPassive[185];
            default:
                return false;
        }
    }

    /// <summary>
    /// 被動技能 場上消除某色珠攻擊加倍
    /// </summary>
    /// <param name="iEleColor"></param>
    /// <returns></returns>
    public float GetClearEleColorAtkRate(byte iEleColor)
    {
        // Color counts 3, 4 and 5 map to passives 186, 187 and 188, each gated by the matching
        // flag set in CountClearEleColor. Other counts, or a passive held by neither the leader
        // nor the friend, give 1. The raw passive value is returned without a floor of 1.
        if (Puzzle.Self == null)
        {
            return 1;
        }
        byte PassiveNo;
        switch (iEleColor)
        {
            case 3:
                if (!Puzzle.Self.mClear3ColorAtkRate)
                {
                    return 1;
                }
                PassiveNo = 186;
                break;
            case 4:
                if (!Puzzle.Self.mClear4ColorAtkRate)
                {
                    return 1;
                }
                PassiveNo = 187;
                break;
            case 5:
                if (!Puzzle.Self.mClear5ColorAtkRate)
                {
                    return 1;
                }
                PassiveNo = 188;
                break;
            default:
                return 1;
        }
        if (!Puzzle.Self.mPvEPlayer[0].mLeaderPassive[(int)PassiveNo] && !Puzzle.Self.mPvEPlayer[0].mFriendPassive[(int)PassiveNo])
        {
            return 1;
        }
        Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[(int)PassiveNo];
        Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[(int)PassiveNo];
        return Puzzle.Self.mPvEPlayer[0].mPassive[(int)PassiveNo];
    }

    /// <summary>
    /// 被動技能 場上消除某色珠副攻擊加倍
    /// </summary>
    /// <param name="iEleColor"></param>
    /// <returns></returns>
    public float GetClearEleColorSubAtkRate(byte iEleColor)
    {
        // Same as the main version, using passives 206 to 208.
        if (Puzzle.Self == null)
        {
            return 1;
        }
        byte PassiveNo;
        switch (iEleColor)
        {
            case 3:
                if (!Puzzle.Self.mClear3ColorAtkRate)
                {
                    return 1;
                }
                PassiveNo = 206;
                break;
            case 4:
                if (!Puzzle.Self.mClear4ColorAtkRate)
                {
                    return 1;
                }
                PassiveNo = 207;
                break;
            case 5:
                if (!Puzzle.Self.mClear5ColorAtkRate)
                {
                    return 1;
                }
                PassiveNo = 208;
                break;
            default:
                return 1;
        }
        if (!Puzzle.Self.mPvEPlayer[0].mLeaderPassive[(int)PassiveNo] && !Puzzle.Self.mPvEPlayer[0].mFriendPassive[(int)PassiveNo])
        {
            return 1;
        }
        Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[(int)PassiveNo];
        Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[(int)PassiveNo];
        return Puzzle.Self.mPvEPlayer[0].mPassive[(int)PassiveNo];
    }

    /// <summary>
    /// 被動技能 消除3色珠攻擊加倍
    /// </summary>
    public void CountClearEleColor()
    {
        // Counts the true entries of mClearColorAtkRate and raises the 3-, 4- and 5-color flags
        // cumulatively: 4 colors set the 3 and 4 flags. The flags are only set here, never
        // cleared.
        byte aCnt = 0;
        if (Puzzle.Self != null)
        {
            for (int i = 0; i < Puzzle.Self.mClearColorAtkRate.Length; i++)
            {
                if (Puzzle.Self.mClearColorAtkRate[i])
                {
                    aCnt++;
                }
            }
        }
        if (aCnt >= 3)
        {
            Puzzle.Self.mClear3ColorAtkRate = true;
        }
        if (aCnt >= 4)
        {
            Puzzle.Self.mClear4ColorAtkRate = true;
        }
        if (aCnt >= 5)
        {
            Puzzle.Self.mClear5ColorAtkRate = true;
        }
    }

    /// <summary>
    /// 被動技能 XX連鎖攻撃力加倍
    /// </summary>
    /// <param name="iCombos"></param>
    /// <param name="iJump"></param>
    /// <returns></returns>
    public float GetCombosAtkRate(int iCombos, bool iJump)
    {
        // Passives 189, 190, 191 and 192 sit at positions 3, 4, 7 and 10, and each applies once
        // iCombos - 1 reaches its position; applying values multiply. Example: 5 combos reach
        // positions 3 and 4, so values 1.2 and 1.5 give a rate of 1.8. A zero passive is skipped,
        // and iJump controls whether jump flags are raised.
        float aRate = 1;
        if (iCombos < 3)
        {
            aRate = 1;
        }

        byte aMaxNo = 11;
        byte[] aPassiveNo = new byte[aMaxNo];
        aPassiveNo[3] = 189;
        aPassiveNo[4] = 190;
        aPassiveNo[7] = 191;
        aPassiveNo[10] = 192;
        for (int i = 0; i < aMaxNo; i++)
        {
            if (aPassiveNo[i] != 0)
            {
                if ((iCombos - 1) >= i)
                {
                    if (Puzzle.Self.mPvEPlayer[0].mPassive[aPassiveNo[i]] != 0)
                    {
                        aRate *= Puzzle.Self.mPvEPlayer[0].mPassive[aPassiveNo[i]];
                        if (iJump)
                        {
                            Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[aPassiveNo[i]];
                            Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[aPassiveNo[i]];
                        }
                    }

                }
            }
        }
        return aRate;
    }

    public float GetHitScale(int aCombo)
    {
        // 1 plus 0.1 per combo beyond the first, capped at 2: combo 5 gives 1.4, and combo 11 or
        // more gives 2.
        float aScale = 1f + 0.1f * (aCombo - 1);
        return Mathf.Min(aScale, 2f);
    }

    public virtual void AddEleNum(int iNum, int iBigNum)
    {
        // All-target mode is set when this single call adds 5 or more orbs. Counts from earlier
        // calls are not included, unlike AddPvEAutoEleNum, which checks the running total.
        if ((iNum + iBigNum) >= 5)
        {
            mAtkData.AllAtk = true;
        }
        mEleNum += iNum;
        mBigEleNum += iBigNum;
    }

    public virtual void AddSubEleNum(int iNum, int iBigNum)
    {
        if ((iNum + iBigNum) >= 5)
        {
            mSubAtkData.AllAtk = true;
        }
        mSubEleNum += iNum;
        mBigSubEleNum += iBigNum;
    }

    public virtual void AddSubEleNum2nd(int iNum, int iBigNum)
    {
        if ((iNum + iBigNum) >= 5)
        {
            mSubAtkData2nd.AllAtk = true;
        }
        mSubEleNum2nd += iNum;
        mBigSubEleNum2nd += iBigNum;
    }

    public virtual bool AddMainEle(ePuzzleElement iEle)
    {
        // Big orbs are mapped to their base element. An orb counts when it matches the main
        // element or the element tied to this fighter's camp, and it may count for both. Example:
        // with main element Fire, a big Fire orb raises mBigEle, and a plain orb of the camp
        // element raises mCamp.
        ePuzzleElement aEle = PuzzleConst.ToOrigElement(iEle);
        if (aEle != this.mElement && aEle != PuzzleConst.ToEPuzzleElement(this.mCamp))
        {
            return false;
        }

        if (aEle == this.mElement)
        {
            if (iEle == this.mElement)
            {
                mAddMainEle.mEle++;
            }
            else
            {
                mAddMainEle.mBigEle++;
            }
        }

        if (aEle == PuzzleConst.ToEPuzzleElement(this.mCamp))
        {
            if (iEle == PuzzleConst.ToEPuzzleElement(this.mCamp))
            {
                mAddMainEle.mCamp++;
            }
            else
            {
                mAddMainEle.mSmallCamp++;
            }
        }
        // Recomputed for each orb: three or more tallied orbs switch the main attack to all
        // targets.
        mAtkData.AllAtk = (mAddMainEle.GetSum() >= 3);

        return true;
    }

    /// <summary>
    /// The same tally for the first sub element and mSubAtkData.
    /// </summary>
    public virtual bool AddSubEle(ePuzzleElement iEle)
    {
        ePuzzleElement aEle = PuzzleConst.ToOrigElement(iEle);
        if (aEle != mSubElement && aEle != PuzzleConst.ToEPuzzleElement(this.mCamp))
        {
            return false;
        }

        if (aEle == mSubElement)
        {
            if (iEle == mSubElement)
            {
                mAddSubEle.mEle++;
            }
            else
            {
                mAddSubEle.mBigEle++;
            }
        }

        if (aEle == PuzzleConst.ToEPuzzleElement(this.mCamp))
        {
            if (iEle == PuzzleConst.ToEPuzzleElement(this.mCamp))
            {
                mAddSubEle.mCamp++;
            }
            else
            {
                mAddSubEle.mSmallCamp++;
            }
        }
        mSubAtkData.AllAtk = (mAddSubEle.GetSum() >= 3);

        return true;
    }

    /// <summary>
    /// The same tally for the second sub element and mSubAtkData2nd.
    /// </summary>
    public virtual bool AddSubEle2nd(ePuzzleElement iEle)
    {
        ePuzzleElement aEle = PuzzleConst.ToOrigElement(iEle);
        if (aEle != mSubElement2nd && aEle != PuzzleConst.ToEPuzzleElement(this.mCamp))
        {
            return false;
        }

        if (aEle == mSubElement2nd)
        {
            if (iEle == mSubElement2nd)
            {
                mAddSubEle2nd.mEle++;
            }
            else
            {
                mAddSubEle2nd.mBigEle++;
            }
        }

        if (aEle == PuzzleConst.ToEPuzzleElement(this.mCamp))
        {
            if (iEle == PuzzleConst.ToEPuzzleElement(this.mCamp))
            {
                mAddSubEle2nd.mCamp++;
            }
            else
            {
                mAddSubEle2nd.mSmallCamp++;
            }
        }
        mSubAtkData2nd.AllAtk = (mAddSubEle2nd.GetSum() >= 3);

        return true;
    }

    public virtual void AddPvEAutoEleNum(int iNum, int iBigNum)
    {
        // Running totals; all-target mode starts once the round total of normal and big orbs
        // reaches 5.
        mEleNum += iNum;
        mBigEleNum += iBigNum;
        if ((mEleNum + mBigEleNum) >= 5)
        {
            mAtkData.AllAtk = true;
        }
    }

    public virtual void AddPvEAutoSubEleNum(int iNum, int iBigNum)
    {
        mSubEleNum += iNum;
        mBigSubEleNum += iBigNum;
        if ((mSubEleNum + mBigSubEleNum) >= 5)
        {
            mSubAtkData.AllAtk = true;
        }
    }

    public virtual void AddPvEAutoSubEleNum2nd(int iNum, int iBigNum)
    {
        mSubEleNum2nd += iNum;
        mBigSubEleNum2nd += iBigNum;
        if ((mSubEleNum2nd + mBigSubEleNum2nd) >= 5)
        {
            mSubAtkData2nd.AllAtk = true;
        }
    }

    /// <summary>
    /// 處理Player or enemy主系攻擊
    /// </summary>
    /// <param name="iAtk"></param>
    /// <param name="iHum"></param>
    public void AtkHum(int iAtk, PuzzleHum iHum)
    {
        // Main attack with this fighter's element, applying both defense and element relation.
        AtkHum(iAtk, this.mElement, iHum, ref this.mAtkData, true, true);
    }

    /// <summary>
    /// Applies one hit of iAtk to iHum and records it in iAtkData at the target's index. The steps
    /// are: element relation (×0.5, ×1 or ×1.5), the PvP/Boss awake reductions, defense with a
    /// minimum of 1, and then the HP change. Example: 1000 with Generation becomes 1500, and
    /// defense 200 leaves 1300.
    /// </summary>
    public void AtkHum(int iAtk, ePuzzleElement iElement, PuzzleHum iHum,
                            ref TAtkData iAtkData, bool iCalDef, bool iCalEle)
    {
        // An empty slot takes no hit and leaves no record.
        if (iHum.mNpcID == 0)
        {
            return;
        }

        // A target is skipped only when it is at 0 HP and already marked dead.
        if (iHum.mHp == 0 && iHum.mIsDied)
        {
            return;
        }

        // The before-values are stored at the target's index so the change can be shown later.
        iAtkData.HpBefore[iHum.mIndex] = iHum.mHp;
        iAtkData.AtkBefore[iHum.mIndex] = iAtk;
        iAtkData.Relation[iHum.mIndex] = ePuzzleEleRelation.None;
        if (iCalEle)
        {
            iAtkData.Relation[iHum.mIndex] = Puzzle.GetRelation(iElement, iHum.mElement);
        }

        switch (iAtkData.Relation[iHum.mIndex])
        {
            case ePuzzleEleRelation.Inhibition:             //關係弱
                iAtkData.AtkAfter[iHum.mIndex] = Mathf.FloorToInt(iAtk * 0.5f + 0.5f);
                break;
            case ePuzzleEleRelation.None:
                iAtkData.AtkAfter[iHum.mIndex] = iAtk;
                break;
            case ePuzzleEleRelation.Generation:             //關係強
                iAtkData.AtkAfter[iHum.mIndex] = Mathf.FloorToInt(iAtk * 1.5f + 0.5f);
                break;
        }
        //依玩家覺醒技能重新計算拉的珠子產生的傷害
        iAtkData.AtkAfter[iHum.mIndex] = AwakeSkillDecDmg(iAtkData.AtkAfter[iHum.mIndex], iHum, iElement);

        if (iCalDef)
        {
            // Buff 110 multiplies defense and buff 179 subtracts from it. When defense is applied,
            // damage never drops below 1. Example: defense 200, buff 110 of 0.5 and buff 179 of 30
            // leave a defense of 70.
            int aDef = iHum.mDef;
            if (iHum.mBuff[110] != 0)
            {
                aDef = Mathf.FloorToInt(iHum.mDef * iHum.mBuff[110] + 0.5f);
            }
            if (iHum.mBuff[179] != 0)
            {
                aDef = aDef - Mathf.FloorToInt(iHum.mBuff[179]);
            }
            iAtkData.AtkAfter[iHum.mIndex] = Mathf.Max(iAtkData.AtkAfter[iHum.mIndex] - aDef, 1);
        }

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            // A PvE enemy's special attack leaves iHum's HP alone. It records player slot 0's HP
            // after the hit, and damage aimed at another slot is moved into AtkAfter[0].
            if (this is PuzzleEnemy)
            {
                if (iAtkData.IsSpAtk)
                {
                    if (Puzzle.Self != null)
                    {
                        int aHp = Puzzle.Self.mPvEPlayer[0].mHp;
                        aHp = aHp - Mathf.Min(aHp, iAtkData.AtkAfter[iHum.mIndex]);
                        iAtkData.HpAfter[iHum.mIndex] = aHp;
                        if (iHum.mIndex != 0)
                        {
                            iAtkData.AtkAfter[0] += iAtkData.AtkAfter[iHum.mIndex];
                            iAtkData.AtkAfter[iHum.mIndex] = 0;
                        }
                        
                    }
                }
                else
                {
                    iHum.mHp = iHum.mHp - Mathf.Min(iHum.mHp, iAtkData.AtkAfter[iHum.mIndex]);			//避免 攻擊力過大 導致hp變負值
                    iAtkData.HpAfter[iHum.mIndex] = iHum.mHp;
                }
            }
            else
            {
                iHum.mHp = iHum.mHp - Mathf.Min(iHum.mHp, iAtkData.AtkAfter[iHum.mIndex]);			//避免 攻擊力過大 導致hp變負值
                iAtkData.HpAfter[iHum.mIndex] = iHum.mHp;
            }
        }
        else
        {
            iHum.mHp = iHum.mHp - Mathf.Min(iHum.mHp, iAtkData.AtkAfter[iHum.mIndex]);			//避免 攻擊力過大 導致hp變負值
            iAtkData.HpAfter[iHum.mIndex] = iHum.mHp;
        }

        // Writes the attacker slot, element, damage, target slot and target HP to the file log.
        if(Puzzle.IsFileLog)
        {
            string[] aLog = new string[1];
            string aTarget;
            if(this is PuzzlePvPPet)
            {
                aLog[0] += "Btn";
                aTarget   = "Up";
            }
            else
            {
                aLog[0] += "Up";
                aTarget   = "Btn";
            }
            aLog[0] += (mIndex + " Ele:" + iElement.ToString() +
                            " Atk:" + iAtkData.AtkAfter[iHum.mIndex]);
            aLog[0] += (" to"+ aTarget + iHum.mIndex +" Hp:" + iHum.mHp);
            
            Puzzle.AddFileLog(aLog);
        }
    }

    public void SubAtkHum(int iAtk, PuzzleHum iHum)
    {
        // Sub attacks use the weapon's element and their own record.
        AtkHum(iAtk, this.mSubElement, iHum, ref this.mSubAtkData, true, true);
    }

    public void SubAtkHum2nd(int iAtk, PuzzleHum iHum)
    {
        AtkHum(iAtk, this.mSubElement2nd, iHum, ref this.mSubAtkData2nd, true, true);
    }

    /// <summary>
    /// Per-element reduction sum, indexed by base element value. AwakeSkillDecDmg fills it and
    /// zeroes it again within one call.
    /// </summary>
    private int[] mEleDecAtk;
    private int AwakeSkillDecDmg(int iAtk, PuzzleHum iHum, ePuzzleElement iEnemyEle)
    {
        // Only PvP and Boss apply awake reductions.
        if (MMapChanSys.Self.mMode != ePuzzleMode.PvP && MMapChanSys.Self.mMode != ePuzzleMode.Boss)
        {
            return iAtk;
        }

        //Step1  單一覺醒技能 減傷
        //Step2  全隊覺醒技能 减傷
        //Step3  累計減傷後扣除
        int aAtk;
        byte aEnmIdx = (byte)(int)PuzzleConst.ToOrigElement(iEnemyEle);
        aAtk = iAtk;
        // Each reduction is measured against the same incoming value rather than chained; the
        // reductions are summed and taken off once. Example: 1000 with slot 4 at 0.2 (−200), slot
        // 5 at 0.1 (−100) and team 919 at 50 (−50) leaves 650. Results below 0 become 0.
        aAtk = CountOneAwakeSkillDecDmg(iAtk, iHum, iEnemyEle, 4);
        mEleDecAtk[aEnmIdx] += (iAtk - aAtk);

        aAtk = iAtk;
        aAtk = CountOneAwakeSkillDecDmg(iAtk, iHum, iEnemyEle, 5);
        mEleDecAtk[aEnmIdx] += (iAtk - aAtk);

        aAtk = iAtk;
        aAtk = CountTeamAwakeSkillDecDmg(iAtk, iHum, iEnemyEle);
        mEleDecAtk[aEnmIdx] += (iAtk - aAtk);

        aAtk = iAtk;
        aAtk -= mEleDecAtk[aEnmIdx];
        mEleDecAtk[aEnmIdx] = 0;

        if (aAtk <= 0)
		{
			aAtk = 0;
		}

        return aAtk;
    }

    private int CountOneAwakeSkillDecDmg(int iAtk, PuzzleHum iHum, ePuzzleElement iEnemyEle, byte iIndex)
    {
        //這邊進來的是計算後的傷害值
        int aAtk = iAtk;
		// Awake indexes 4 and 5 map to entries 0 and 1 of the defender's mPVPAwakeSkill.
		int aIndex = iIndex - 4;
        if (iHum.mPVPAwakeSkill[aIndex].ID == 0)
        {
            return aAtk;
        }
        switch (iHum.mPVPAwakeSkill[aIndex].ID)
        {
            // 907 applies when the attack's element equals the defender's. 908 to 913 also apply
            // to one listed element, 914 to 917 to two listed elements, and 918 applies to
            // everything. The reduced value is truncated: 1000 × (1 − 0.25) = 750.
            case 907:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle))
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 908:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Wood)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 909:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Water)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 910:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Fire)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 911:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Bright)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 912:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Dark)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 913:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Heart)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 914:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Wood || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Water)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 915:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Wood || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Fire)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 916:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Water || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Fire)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 917:
                if (PuzzleConst.ToOrigElement(iHum.mElement) == PuzzleConst.ToOrigElement(iEnemyEle) || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Bright || PuzzleConst.ToOrigElement(iEnemyEle) == ePuzzleElement.Dark)
                {
                    aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                }
                break;
            case 918:
                aAtk = (int)(iAtk * (1.0f - iHum.mPVPAwakeSkill[aIndex].Value));
                break;
            default:
                return aAtk;
        }
        return aAtk;
    }

    private int CountTeamAwakeSkillDecDmg(int iAtk, PuzzleHum iHum, ePuzzleElement iEnemyEle)
    {
        TPVPAwakeSkill[] aTeamAwakeSkill;
        // The team array is chosen by the attacker's type: a PuzzlePvPPet reads mTeamAwakeSkill,
        // and any other type reads mTeamEnemyAwakeSkill.
        if (this is PuzzlePvPPet)
        {
            aTeamAwakeSkill = Puzzle.Self.mTeamAwakeSkill;
        }
        else
        {
            aTeamAwakeSkill = Puzzle.Self.mTeamEnemyAwakeSkill;
        }

        int aAtk = iAtk;
        for (int aLp = 0; aLp < aTeamAwakeSkill.Length; aLp++)
        {
            // Entries with a zero ID or value are skipped. 919 subtracts its value, stopping at 0.
            // Any other nonzero ID ends the scan and returns the value reached so far.
            if (aTeamAwakeSkill[aLp].ID != 0 && aTeamAwakeSkill[aLp].Value != 0)
            {
                switch (aTeamAwakeSkill[aLp].ID)
                {
                    case 919:
                        if (iAtk - aTeamAwakeSkill[aLp].Value > 0)
                        {
                            iAtk = (int)(iAtk - aTeamAwakeSkill[aLp].Value);
                        }
                        else
                        {
                            iAtk = 0;
                        }
                        break;
                    default:
                        return iAtk;
                }
            }
        }

        return iAtk;
    }

    /// <summary>
    /// Comparator for the target searches: 1 means the first fighter should replace the current
    /// pick, −1 keeps the pick, and 0 is a tie passed on to the next comparator.
    /// </summary>
    delegate sbyte CompareFun(PuzzleHum aHum1, PuzzleHum aHum2);

    public int GetAtkTacticIdx(ePuzzleElement iElement)
    {
        // The element is stored for CompareByEleRelation, which reads it from the field. Returns
        // −1 for an unknown tactic or when every enemy is at 0 HP.
        mTacticElement = iElement;
        switch (this.mAtkTactic)
        {
            case ePuzzleAtkTactic.EleRelation:
                return AtkWhoByWeakness();
            case ePuzzleAtkTactic.Atk:
                return AtkWhoByPower();
            case ePuzzleAtkTactic.LowHp:
                return AtkWhoByLowHp();
            case ePuzzleAtkTactic.SkillCD:
                return AtkWhoBySkillCD();
            case ePuzzleAtkTactic.Heal:
                return AtkWhoByHeal();
            default:
                return -1;
        }
    }

    /// <summary>
    /// Best element relation first, then lowest HP on a tie.
    /// </summary>
    public int AtkWhoByWeakness()
    {
        int aWho = -1;
        aWho = FindWho(mEnemy, CompareByEleRelation,
                               CompareByLowHp);
        return aWho;
    }

    /// <summary>
    /// CompareByAtk favours the lower attack, with lowest HP as the tie-break.
    /// </summary>
    public int AtkWhoByPower()
    {
        int aWho = -1;
        aWho = FindWho(mEnemy, CompareByAtk,
                               CompareByLowHp);
        return aWho;
    }

    /// <summary>
    /// Lowest HP first, then element relation on a tie.
    /// </summary>
    public int AtkWhoByLowHp()
    {
        int aWho = -1;
        aWho = FindWho(mEnemy, CompareByLowHp,
                               CompareByEleRelation);
        return aWho;
    }

    /// <summary>
    /// Shortest full cooldown first, then lowest HP.
    /// </summary>
    public int AtkWhoBySkillCD()
    {
        int aWho = -1;
        aWho = FindWho(mEnemy, CompareBySkillCD,
                               CompareByLowHp);
        return aWho;
    }

    /// <summary>
    /// Highest recovery, then element relation, then lowest HP.
    /// </summary>
    public int AtkWhoByHeal()
    {
        int aWho = -1;
        aWho = FindWho(mEnemy, CompareByHeal,
                               CompareByEleRelation,
                               CompareByLowHp);
        return aWho;
    }

    public int GetHealTacticIdx()
    {
        // Picks a wounded ally by the heal tactic; −1 when the tactic is unknown or no living ally
        // is below max HP.
        switch (this.mHealTactic)
        {
            case ePuzzleHealTactic.LowHp:
                return HealWhoByLowHp();
            case ePuzzleHealTactic.Atk:
                return HealWhoByAtk();
            case ePuzzleHealTactic.LowHpPer:
                return HealWhoByLowHpPer();
            case ePuzzleHealTactic.SkillCD:
                return HealWhoBySkillCD();
            case ePuzzleHealTactic.Wei:
                return HealWhoByWei();
            case ePuzzleHealTactic.Wu:
                return HealWhoByWu();
            case ePuzzleHealTactic.Shu:
                return HealWhoByShu();
            case ePuzzleHealTactic.Other:
                return HealWhoByOther();
            default:
                return -1;
        }
    }

    public int HealWhoByLowHp()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareByLowHp);
        return aWho;
    }

    /// <summary>
    /// Lower attack first, then lowest HP.
    /// </summary>
    public int HealWhoByAtk()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareByAtk,
                                    CompareByLowHp);
        return aWho;
    }

    /// <summary>
    /// Lowest HP fraction first, then lowest HP.
    /// </summary>
    public int HealWhoByLowHpPer()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareByLowHpPer,
                                    CompareByLowHp);
        return aWho;
    }

    public int HealWhoBySkillCD()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareBySkillCD,
                                    CompareByLowHp);
        return aWho;
    }

    /// <summary>
    /// The camp comparators move the pick away from a fighter of the named camp to one outside it;
    /// lowest HP breaks ties.
    /// </summary>
    public int HealWhoByWei()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareByWei,
                                    CompareByLowHp);
        return aWho;
    }

    public int HealWhoByWu()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareByWu,
                                    CompareByLowHp);
        return aWho;
    }

    public int HealWhoByShu()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareByShu,
                                    CompareByLowHp);
        return aWho;
    }

    public int HealWhoByOther()
    {
        int aWho = -1;
        aWho = FindHealWho(mFriend, CompareByOther,
                                    CompareByLowHp);
        return aWho;
    }

    /// <summary>
    /// A linear scan over living fighters. The first becomes the pick, and each later one runs
    /// through the comparators in order until one returns 1 (switch) or −1 (keep). Ties on every
    /// comparator keep the earlier fighter. Example with LowHp: HP 500, 300, 300 picks index 1.
    /// </summary>
    private int FindWho(PuzzleHum[] aHumAy, params CompareFun[] aFunAy)
    {
        int aWho = -1;
        if (aHumAy != null)
        {
            for (int i = 0; i < aHumAy.Length; i++)
            {
                if (i == aWho)
                {
                    continue;
                }
                if (aHumAy[i].mHp == 0)
                {
                    continue;
                }
                if (aWho == -1)
                {
                    aWho = i;
                }
                else
                {
                    sbyte aRes = 0;
                    for (int j = 0; j < aFunAy.Length; j++)
                    {
                        aRes = aFunAy[j](aHumAy[i], aHumAy[aWho]);
                        if (aRes == 1)
                        {
                            aWho = i;
                            break;
                        }
                        else if (aRes == -1)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return aWho;
    }

    private int FindHealWho(PuzzleHum[] aHumAy, params CompareFun[] aFunAy)
    {
        // The same scan, also skipping allies at full HP, so −1 means no one needs healing.
        int aWho = -1;
        if (aHumAy != null)
        {
            for (int i = 0; i < aHumAy.Length; i++)
            {
                if (i == aWho)
                {
                    continue;
                }
                if (aHumAy[i].mHp == 0)
                {
                    continue;
                }
                if (aHumAy[i].mHp == aHumAy[i].mMaxHp)
                {
                    continue;
                }
                if (aWho == -1)
                {
                    aWho = i;
                }
                else
                {
                    sbyte aRes = 0;
                    for (int j = 0; j < aFunAy.Length; j++)
                    {
                        aRes = aFunAy[j](aHumAy[i], aHumAy[aWho]);
                        if (aRes == 1)
                        {
                            aWho = i;
                            break;
                        }
                        else if (aRes == -1)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return aWho;
    }

    private sbyte CompareByAtk(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        // Returns 1 when aHum1 has the lower attack.
        if (aHum1.mAtk < aHum2.mAtk)
        {
            return 1;
        }
        else if (aHum1.mAtk == aHum2.mAtk)
        {
            return 0;
        }
        return -1;
    }

    private sbyte CompareBySkillCD(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        // Returns 1 when aHum1 has the shorter full cooldown.
        if (aHum1.mEachSkillRound < aHum2.mEachSkillRound)
        {
            return 1;
        }
        else if (aHum1.mEachSkillRound == aHum2.mEachSkillRound)
        {
            return 0;
        }
        return -1;
    }

    private sbyte CompareByHeal(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        // Returns 1 when aHum1 heals more.
        if (aHum1.mHeal > aHum2.mHeal)
        {
            return 1;
        }
        else if (aHum1.mHeal == aHum2.mHeal)
        {
            return 0;
        }
        return -1;
    }

    private sbyte CompareByLowHp(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        // Returns 1 when aHum1 has less HP.
        if (aHum1.mHp < aHum2.mHp)
        {
            return 1;
        }
        else if (aHum1.mHp == aHum2.mHp)
        {
            return 0;
        }
        return -1;
    }

    private sbyte CompareByLowHpPer(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        // HP as a fraction of max HP; the lower fraction wins.
        float aPer1 = (float)aHum1.mHp / aHum1.mMaxHp;
        float aPer2 = (float)aHum2.mHp / aHum2.mMaxHp;
        if (aPer1 < aPer2)
        {
            return 1;
        }
        else if (aPer1 == aPer2)
        {
            return 0;
        }
        return -1;
    }

    private sbyte CompareByEleRelation(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        // Compares the relation of the stored tactic element against each fighter; the higher enum
        // value wins.
        ePuzzleEleRelation aRa1 = Puzzle.GetRelation(mTacticElement, aHum1.mElement);
        ePuzzleEleRelation aRa2 = Puzzle.GetRelation(mTacticElement, aHum2.mElement);
        if (aRa1 > aRa2)
        {
            return 1;
        }
        else if (aRa1 == aRa2)
        {
            return 0;
        }
        return -1;
    }

    private sbyte CompareByWei(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        // Returns 1 only when the current pick is Wei and the challenger is not; otherwise 0 hands
        // the decision to the next comparator.
        if (aHum2.mCamp == ePuzzleCamp.Wei && aHum1.mCamp != ePuzzleCamp.Wei)
        {
            return 1;
        }
        return 0;
    }

    private sbyte CompareByWu(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        if (aHum2.mCamp == ePuzzleCamp.Wu && aHum1.mCamp != ePuzzleCamp.Wu)
        {
            return 1;
        }
        return 0;
    }

    private sbyte CompareByShu(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        if (aHum2.mCamp == ePuzzleCamp.Shu && aHum1.mCamp != ePuzzleCamp.Shu)
        {
            return 1;
        }
        return 0;
    }

    private sbyte CompareByOther(PuzzleHum aHum1, PuzzleHum aHum2)
    {
        if (aHum2.mCamp == ePuzzleCamp.Other && aHum1.mCamp != ePuzzleCamp.Other)
        {
            return 1;
        }
        return 0;
    }

    private bool RatioHpAtk(float aRatio, bool iCalDef, bool iCalEle)
    {
        // In PvE the single target comes from FindAtkEmeny. In all-target mode each enemy loses
        // aRatio of its own current HP: 0.1 of 5000 is 500. Returns true in every case.
        mAtkData.Target = mEnemy;
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            //優先攻擊被Focus的敵人 若打死自動轉移 否則判斷相剋 血量低者攻擊
            mAtkData.AtkIdx = FindAtkEmeny(mElement);
        }
        int aAtk;
        if (mAtkData.AllAtk)
        {
            for (int jj = 0; jj < mEnemy.Length; jj++)
            {
                aAtk = Mathf.FloorToInt(mEnemy[jj].mHp * aRatio + 0.5f);
                AtkHum(aAtk, this.mElement, mEnemy[jj], ref mAtkData, iCalDef, iCalEle);
            }
        }
        else
        {
            aAtk = Mathf.FloorToInt(mEnemy[mAtkData.AtkIdx].mHp * aRatio + 0.5f);
            AtkHum(aAtk, this.mElement, mEnemy[mAtkData.AtkIdx], ref mAtkData, iCalDef, iCalEle);
        }
        return true;
    }

    public virtual bool SkillAtk(int iAtk)
    {
        return SkillAtk(iAtk, true, true);
    }

    public virtual bool SkillAtk(int iAtk, bool iCalDef, bool iCalEle)
    {
        // Marks the record as an attack and hits either every enemy or the one at AtkIdx. In
        // single-target mode with AtkIdx −1 no hit happens, yet the result is still true. Enemies
        // holding buff 338 or 326 take 0, which AtkHum raises to 1 when defense applies.
        mAtkData.Target = this.mEnemy;
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            //優先攻擊被Focus的敵人 若打死自動轉移 否則判斷相剋 血量低者攻擊
            mAtkData.AtkIdx = FindAtkEmeny(mElement);
        }
        mAtkData.SkillKind = eSkillKind.Atk;

        int aAtk;
        if (mAtkData.AllAtk)
        {
            for (int jj = 0; jj < mEnemy.Length; jj++)
            {
                aAtk = iAtk;
                if (PuzzleSkill.IsHaveBuffEff(mEnemy[jj], 338))       //無敵功能
                    aAtk = 0;
                if (PuzzleSkill.IsHaveBuffEff(mEnemy[jj], 326))       //死神封印
                    aAtk = 0;
                AtkHum(aAtk, this.mElement, mEnemy[jj], ref mAtkData, iCalDef, iCalEle);
            }
        }
        else if (mAtkData.AtkIdx != -1)
        {
            aAtk = iAtk;
            if (PuzzleSkill.IsHaveBuffEff(mEnemy[mAtkData.AtkIdx], 338))
                aAtk = 0;
            if (PuzzleSkill.IsHaveBuffEff(mEnemy[mAtkData.AtkIdx], 326))      //死神
                aAtk = 0;
            AtkHum(aAtk, this.mElement, mEnemy[mAtkData.AtkIdx], ref mAtkData, iCalDef, iCalEle);
        }
        return true;
    }

    public IEnumerator PlaySkillAtk()
    {
        // The skill light, then the attack animation; a PuzzlePvPEnemy also waits frame by frame
        // while its mIsPlaying is set.
        yield return StartCoroutine(PreUseSkillLight());
        yield return StartCoroutine(PlayAtkEmeny());
        if (this is PuzzlePvPEnemy)
        {
            while (((PuzzlePvPEnemy)this).mIsPlaying)
            {
                yield return false;
            }
        }
    }

    public IEnumerator PlaySkillContinueAtk()
    {
        // The same sequence as PlaySkillAtk.
        yield return StartCoroutine(PreUseSkillLight());
        yield return StartCoroutine(PlayAtkEmeny());
        if (this is PuzzlePvPEnemy)
        {
            while (((PuzzlePvPEnemy)this).mIsPlaying)
            {
                yield return false;
            }
        }
    }

    public int FindAtkEmeny(ePuzzleElement iElement)
    {
        // In PvE a focused target (Puzzle.Self.mTargetIdx) wins while it lives. Otherwise the
        // living enemy with the best relation to iElement wins, then the lowest HP, and ties keep
        // the earlier index. Returns −1 when all enemies are at 0 HP.
        int aIdx = -1;
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (Puzzle.Self.mTargetIdx != -1 && Puzzle.Self.mEnemy[Puzzle.Self.mTargetIdx].mHp != 0)
            {
                return Puzzle.Self.mTargetIdx;
            }
        }
        for (int jj = 0; jj < mEnemy.Length; jj++)
        {
            if (mEnemy[jj].mHp == 0)
            {
                continue;
            }
            else if (aIdx == -1)
            {
                aIdx = jj;
            }
            else
            {
                ePuzzleEleRelation aRel = Puzzle.GetRelation(iElement, mEnemy[jj].mElement);
                ePuzzleEleRelation aBstRel = Puzzle.GetRelation(iElement, mEnemy[aIdx].mElement);
                if (aRel > aBstRel)
                {
                    aIdx = jj;
                }
                else if (aRel < aBstRel)
                {
                    continue;
                }
                else if (mEnemy[jj].mHp < mEnemy[aIdx].mHp)
                {
                    aIdx = jj;
                }
                else
                {
                    continue;
                }
            }
        }
        return aIdx;
    }

    public virtual IEnumerator PlayAtkEmeny()
    {
        yield return null;
    }

    public virtual IEnumerator PlaySubAtkEmeny()
    {
        yield return null;
    }

    public virtual IEnumerator PlaySubAtkEmeny2nd()
    {
        yield return null;
    }

    public static void PlayAtkSound(ePuzzleElement aElement)
    {
        // The element is marked as played before the file is chosen, so later calls for it return
        // early. Elements without a case, such as Heart, set the mark without playing a sound.
        string aFileName = string.Empty;
        if (Puzzle.Self.mAlyPlayElementSound[(byte)aElement])
        {
            return;
        }
        Puzzle.Self.mAlyPlayElementSound[(byte)aElement] = true;
        switch (aElement)
        {
            case ePuzzleElement.Wood:
                aFileName = "Attack_1.mp3";
                break;
            case ePuzzleElement.Fire:
                aFileName = "Attack_0.mp3";
                break;
            case ePuzzleElement.Water:
                aFileName = "Attack_2.mp3";
                break;
            case ePuzzleElement.Dark:
                aFileName = "Attack_3.mp3";
                break;
            case ePuzzleElement.Bright:
                aFileName = "Attack_4.mp3";
                break;
        }
        if (aFileName != string.Empty)
        {
            MGameSys.DoStartCoroutine(Puzzle.Self.mMusic.PlayEffFormStream(aFileName));
        }
    }

    public virtual bool SkillHealMaxHp(bool iIsUse)
    {
        return false;
    }

    /// <summary>
    /// Heals one ally chosen by Puzzle.FindHealWho and stores the target and amount in mAtkData for
    /// PlaySkillHeal. In all-target mode it only tags the record and returns false. Otherwise the
    /// result is AddHeal's, which is false when the target is at full HP.
    /// </summary>
    public virtual bool SkillHeal(bool iIsUse, int iHeal)
    {
        Debug.Log("PuzzleHum.SkillHeal");
        if (mFriend == null)
        {
            return false;
        }
        if (!mAtkData.AllAtk)
        {
            //找出需要治療的角色
            int aHealWho = Puzzle.FindHealWho(mFriend);
            if (aHealWho == -1)
            {
                return false;
            }
            mAtkData.AtkIdx = aHealWho;
            mAtkData.AtkAfter[aHealWho] = iHeal;
            mAtkData.SkillKind = eSkillKind.Heal;
            return mFriend[aHealWho].AddHeal(iIsUse, iHeal);
        }
        else
        {
            mAtkData.SkillKind = eSkillKind.Heal;
            return false;
        }
    }

    public virtual bool SkillHeal(bool iIsUse, PuzzleHum iHum, int iHeal)
    {
        // Heals the given ally, looked up in mFriend by that ally's mIndex.
        Debug.Log("PuzzleHum.SkillHeal");
        if (mFriend == null)
        {
            return false;
        }

        if (mAtkData.AllAtk)
        {
            return false;
        }
        mAtkData.AtkIdx = iHum.mIndex;
        mAtkData.AtkAfter[iHum.mIndex] = iHeal;
        return mFriend[iHum.mIndex].AddHeal(iIsUse, iHeal);

    }

    /// <summary>
    /// 治療隊友動畫
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator PlaySkillHeal()
    {
        // Enemies pick their heal target again, and keep AtkIdx when nobody is wounded any more.
        int aWhoIdx = mAtkData.AtkIdx;
        if (this is PuzzleEnemy)
        {
            int aFoundIdx = Puzzle.FindHealWho(mFriend);
            if (aFoundIdx != -1)
            {
                aWhoIdx = aFoundIdx;
            }
        }
        // The heal amount stored by SkillHeal drives the heart light from this fighter to the ally
        // and the ally's heal display.
        int aHead = mAtkData.AtkAfter[aWhoIdx];
        Vector3 aSour = this.mPosition();
        Vector3 aDest = mFriend[aWhoIdx].mPosition();
        aDest = new Vector3(aDest.x, aDest.y, aSour.z);
        Puzzle.Self.mAtkLight[aWhoIdx].mElement = ePuzzleElement.Heart;

        Puzzle.Self.mClearP[5].gameObject.transform.position = mPosition();
        Puzzle.Self.mClearP[5].Emit();
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(Puzzle.Self.mAtkLight[aWhoIdx].DoJumpMove(aSour, aDest, Puzzle.Self.mAtkLightTime));
        yield return StartCoroutine(mFriend[aWhoIdx].PlayAddHeal(aHead));

    }

    public void AddHealNum(int aNum)
    {
        int a = 0;
        this.AddHeal(true, a);
    }

    public bool AddHeal(bool iIsUse, int iHeal)
    {
        // Full HP fails in both modes. Otherwise the probe succeeds, and a use adds iHeal capped
        // at mMaxHp.
        if (mMaxHp == mHp)
        {
            return false;
        }
        if (!iIsUse)
        {
            return true;
        }
        mHp += iHeal;
        mHp = Mathf.Min(mHp, mMaxHp);
        return true;
    }

    public virtual IEnumerator PlayAddHeal(int iHeal)
    {
        // The displayed delta is capped at the gap left to max HP at the time of the call.
        if (mBloodDelta != null)
        {
            StartCoroutine(SetBloodDeltaText(Mathf.Min(iHeal, mMaxHp - mHp)));
        }
        if (mBlood != null)
        {
            // Requests a bar refresh and waits for the bar's move time.
            mRequestUpdateBlood = true;
            yield return new WaitForSeconds(Puzzle.mBloodMoveTime);
        }
    }

    public virtual IEnumerator UpdateBlood()
    {
        // Animates the displayed HP, mNewHp, toward mHp. When both are 0 the bar empties at once,
        // and equal values only redraw it; otherwise the bar moves at a constant speed.
        if (mBlood == null)
        {
            yield break;
        }
        mUpdateBlooding = true;
        if (mHp == 0 && mNewHp == 0)
        {
            mBlood.sliderValue = 0;
            mUpdateBlooding = false;
            yield break;
        }
        if (mHp == mNewHp)
        {
            mBlood.sliderValue = ((float)mNewHp) / mMaxHp;
            if (mNowHpStr != null)
            {
                mNowHpStr.text = System.Convert.ToString(mHp);
            }
            mUpdateBlooding = false;
            yield break;
        }

        // The speed is the whole gap over mBloodMoveTime: going from 1000 to 400 in 0.5 s is −1200
        // HP per second. The loop ends when the value crosses mHp, after at most 100000 frames.
        float aV = (mHp - mNewHp) / Puzzle.mBloodMoveTime;
        float aFHp = mNewHp;
        for (int i = 0; i < 100000; i++)
        {
            aFHp += Time.deltaTime * aV;
            if (aV > 0)
            {
                if (aFHp >= mHp)
                {
                    mNewHp = mHp;
                    break;
                }
            }
            else
            {
                if (aFHp <= mHp)
                {
                    mNewHp = mHp;
                    break;
                }
            }
            mNewHp = Mathf.FloorToInt(aFHp);

            mBlood.sliderValue = aFHp / mMaxHp;
            if (mNowHpStr != null)
            {
                mNowHpStr.text = System.Convert.ToString(mHp);
            }
            yield return null;
        }

        // Snap to the exact value afterwards.
        mNewHp = mHp;
        mBlood.sliderValue = ((float)mNewHp) / mMaxHp;
        if (mNowHpStr != null)
        {
            mNowHpStr.text = System.Convert.ToString(mHp);
        }
        // Reaching 0 HP marks the fighter dead and runs GoDie before the refresh flag clears.
        if (mHp <= 0)
        {
            mIsDied = true;
            yield return StartCoroutine(GoDie());
        }
        mUpdateBlooding = false;
        mShock = false;
    }

    public virtual IEnumerator GoDie()
    {
        yield return null;
    }

    /// <summary>
    /// Counts from 0 to aDelta over the bar's move time.
    /// </summary>
    public IEnumerator SetBloodDeltaText(int aDelta)
    {
        yield return StartCoroutine(SetBloodDeltaText(aDelta, 0, Puzzle.mBloodMoveTime));
    }

    public IEnumerator SetBloodDeltaText(int aDelta, int aStartDelta, float aTime)
    {
        // A zero delta shows nothing. Positive deltas show green with '+', negative ones red, and
        // the number steps through FunMono.Line each frame. SiegePvE hides the text afterwards.
        if (aDelta == 0)
        {
            yield break;
        }
        mBloodDelta.gameObject.SetActive(true);
        StartCoroutine(SetBloodScale(0.6f));
        string aSign = string.Empty;
        if (aDelta > 0)
        {
            mBloodDelta.color = new Color(0, 1, 0, 1);
            aSign = "+";
        }
        else
        {
            mBloodDelta.color = new Color(1, 0, 0, 1);
        }
        foreach (int aD in FunMono.Line(aStartDelta, aDelta, aTime))
        {
            mBloodDelta.text = aSign + aD;
            yield return null;
        }

        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            mBloodDelta.gameObject.SetActive(false);
        }

    }

    public IEnumerator SetBloodScale(float iTime)
    {
        // Scales the damage text by 60 times each value FunMono.Sin yields for 45 to 135 over
        // iTime, one value per frame.
        foreach (float aD in FunMono.Sin(45, 135, iTime))
        {
            float aScaleF = 30f * aD * 2;
            Vector3 aScaleV = new Vector3(
                        aScaleF,
                        aScaleF,
                        1);
            mBloodDelta.gameObject.transform.localScale = aScaleV;
            yield return null;
        }
    }

    /// <summary>
    /// Position used for every light and particle placement here.
    /// </summary>
    public virtual  Vector3 mPosition()
    {
        return this.gameObject.transform.position;
    }

    /// <summary>
    /// Where an attack light flies for target iIdx: from this fighter to the opponent mEnemy[iIdx],
    /// at this fighter's depth.
    /// </summary>
    protected void GetAtkLightPos(int iIdx, ref Vector3 iSour, ref Vector3 iDest)
    {
        iSour = this.mPosition();
        Vector3 aDest = mEnemy[iIdx].mPosition();
        iDest = new Vector3(aDest.x, aDest.y, iSour.z);
    }

    public void FileHumLog()
    {
        // Writes stats to the file log only when logging is on and the slot holds a monster.
        if(!Puzzle.IsFileLog)
        {
            return;
        }
        if (mNpcID == 0)
        {
            return;
        }
        TFileMonsterDataC aMonster = TFileMonster.Self.mMonster.FindData(mNpcID);
        string aName = TUITextManager.Self.GetUIText(aMonster.NameID);

        List<string> aLogList = new List<string>();
        aLogList.Add(mIndex + " " + aName +
                                " Ele:" + mElement +
                                " Atk:" + mAtk +
                                " Hp:" + mMaxHp +
                                " Heal:" + mHeal);
        aLogList.Add("SubEle:" + mSubElement +
                                " SubAtk:" + mSubAtk);
        aLogList.Add("SubEle2:" + mSubElement2nd +
                                " SubAtk2:" + mSubAtk2nd);
        Puzzle.AddFileLog(aLogList.ToArray());
        aLogList.Clear();
        aLogList = null;
    }

    private void Update()
    {
        // A request is consumed every frame; if a refresh is already running, the request is
        // dropped rather than queued.
        if (mRequestUpdateBlood)
        {
            mRequestUpdateBlood = false;
            if (!mUpdateBlooding)
            {
                mUpdateBlooding = true;
                StartCoroutine(UpdateBlood());
            }
        }
    }

    public bool IsReCountAllAttr()
    {
        // True for SiegePvE, PvP and Boss, the modes that recount attributes.
        if (MMapChanSys.Self.mMode != ePuzzleMode.SiegePvE
               && MMapChanSys.Self.mMode != ePuzzleMode.PvP
               && MMapChanSys.Self.mMode != ePuzzleMode.Boss)
        {
            return false;
        }
        return true;
    }

    private void ReCountMainAttr()
    {
        // Scales max HP by the star table entry for mSTAR. The table is skipped for the Evolution,
        // Exp and Gold camps, for empty slots and when it is absent, and ratios under 1 are raised
        // to 1. Example: entry 1.1 turns 1000 into 1100.
        if (MMapChanSys.Self.mMode != ePuzzleMode.SiegePvE
                && MMapChanSys.Self.mMode != ePuzzleMode.PvP
                && MMapChanSys.Self.mMode != ePuzzleMode.Boss)
        {
            return;
        }
        float aRatio = 1.0f;
        if(PuzzleConst.mStarAddHp == null || mSTAR > PuzzleConst.mStarAddHp.Length || mNpcID == 0 || mCamp == ePuzzleCamp.Evolution || mCamp == ePuzzleCamp.Exp || mCamp == ePuzzleCamp.Gold)
        {
            aRatio = 1.0f;
        }
        else
        {
            aRatio = PuzzleConst.mStarAddHp[mSTAR - 1];
        }
        if (aRatio < 1)
        {
            aRatio = 1;
        }
        mMaxHp = Mathf.FloorToInt(mMaxHp * aRatio + 0.5f);
    }

    /// <summary>
    /// Adds one equipment item's HP and recovery, scaled by the kind table entry for mKind (index
    /// mKind − 1); the second table is used at strength 8 with a flash card. The attack ratio is
    /// applied to mSubAtk or mSubAtk2nd only when its current value equals iSubAtk: ratio 1.2 turns
    /// a matching 500 into 600. Ratios under 1 become 1.
    /// </summary>
    private void ReCountSubAttr(int iEqAddHp, int iSubAtk, int iEqAddHeal)
    {
        if (MMapChanSys.Self.mMode != ePuzzleMode.SiegePvE
                && MMapChanSys.Self.mMode != ePuzzleMode.PvP
                && MMapChanSys.Self.mMode != ePuzzleMode.Boss)
        {
            return;
        }
        float aRatio = 1.0f;
        float bRatio = 1.0f;
        float cRatio = 1.0f;
        if (PuzzleConst.mPvPEqAddAttr== null || (byte)this.mKind > PuzzleConst.mPvPEqAddAttr.Length || mNpcID == 0 || mCamp == ePuzzleCamp.Evolution || mCamp == ePuzzleCamp.Exp || mCamp == ePuzzleCamp.Gold)
        {
            aRatio = 1.0f;
            bRatio = 1.0f;
            cRatio = 1.0f;
        }
        else
        {
            aRatio = PuzzleConst.mPvPEqAddAttr[(byte)this.mKind - 1].Atk;
            bRatio = PuzzleConst.mPvPEqAddAttr[(byte)this.mKind - 1].MHP;
            cRatio = PuzzleConst.mPvPEqAddAttr[(byte)this.mKind - 1].Heal; 
            if(mStrengLv == 8 && mFlashCard)
            {
                aRatio = PuzzleConst.mPvPEqAddAttr_2[(byte)this.mKind - 1].Atk;
                bRatio = PuzzleConst.mPvPEqAddAttr_2[(byte)this.mKind - 1].MHP;
                cRatio = PuzzleConst.mPvPEqAddAttr_2[(byte)this.mKind - 1].Heal; 
            }
        }
        if (aRatio < 1)
        {
            aRatio = 1;
        }
        if (bRatio < 1)
        {
            bRatio = 1;
        }
        if (cRatio < 1)
        {
            cRatio = 1;
        }
        // Matching is by value, so if both weapons carry the same attack, both are scaled.
        if ( mSubAtk == iSubAtk)
        {
            mSubAtk = Mathf.FloorToInt(iSubAtk * aRatio + 0.5f);
        }
        if( mSubAtk2nd == iSubAtk)
        {
            mSubAtk2nd = Mathf.FloorToInt(iSubAtk * aRatio + 0.5f);
        }
        mMaxHp += Mathf.FloorToInt(iEqAddHp * bRatio + 0.5f);
        mHeal += Mathf.FloorToInt(iEqAddHeal * cRatio + 0.5f);
    }

    /// <summary>
    /// Boss setup from a fight record. Equipment is processed as in the other overloads, then HP,
    /// max HP and defense are replaced.
    /// </summary>
    public virtual void SetBossNPCID(TPushFightHum iItem)
    {
        
        int[] aEquipID = new int[3];
        aEquipID[0] = iItem.EquipAy[0].ID;
        aEquipID[1] = iItem.EquipAy[1].ID;
        aEquipID[2] = iItem.EquipAy[2].ID;
        SetNPCID((int)iItem.ID, (int)iItem.Lv, iItem.Mark, iItem.HpBonus, iItem.AtkBonus, iItem.RhpBonus, aEquipID, iItem.Mark, iItem.Mark2);
        mStrengLv = (byte)GManData.GetStrengthLv(iItem.EMK);
        mFlashCard = GMark.Is(iItem.Mark, 1);
        mWeapon = new TSaveEItem();
        mFormationLv = GetFormationLv(mStrengLv, mFlashCard);

        //強化則沒有隊長技 搜寻次属性
        if (iItem.EquipAy[0].ID != 0)   //武器的ID
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr(iItem.EquipAy[0]);      //index 0:使用編號 1:atk 2:hp 3:rhp  4:def 5:強化度 6:發動率 7:閃卡 8:基礎漲價 9:價格
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(iItem.EquipAy[0].ID);
            mWeapType = (ePuzzleWeapType)aEquipData.AKind;
            mSubElement = (ePuzzleElement)aEquipData.Status;                    //次屬性
            mSubAtk = aWeaponArg[1];
            mWeapon.ID = iItem.EquipAy[0].ID;
            mWeapon.Mark = iItem.EquipAy[0].Mark;
            mWeapon.AddLv = iItem.EquipAy[0].AddLv;
        }
        if (iItem.Equip2.ID != 0)       //第二把武器的ID
        {
            int[] aWeaponArg = TEquip.Self.GetEquipAttr(iItem.Equip2);      //index 0:使用編號 1:atk 2:hp 3:rhp  4:def 5:強化度 6:發動率 7:閃卡 8:基礎漲價 9:價格
            TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(iItem.Equip2.ID);
            mSubElement2nd = (ePuzzleElement)aEquipData.Status;                    //次屬性
            mSubAtk2nd = aWeaponArg[1];
            mSubWeapType = (ePuzzleWeapType)aEquipData.AKind;
            mWeapon2nd.ID = iItem.Equip2.ID;
            mWeapon2nd.Mark = iItem.Equip2.Mark;
            mWeapon2nd.AddLv = iItem.Equip2.AddLv;
        }

        int aEquipAttr;
        if (IsReCountAllAttr())
        {
            ReCountMainAttr();
            for (aEquipAttr = 0; aEquipAttr < iItem.EquipAy.Length; aEquipAttr++)
            {
                if (iItem.EquipAy[aEquipAttr].ID != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr(iItem.EquipAy[aEquipAttr]);
                    mDef += aArg[4];
                    ReCountSubAttr(aArg[2], aArg[1], aArg[3]);
                }
            }
            int[] aArgOP = TEquip.Self.GetEquipAttr(iItem.Equip2);
            ReCountSubAttr(aArgOP[2], aArgOP[1], aArgOP[3]);
        }
        else
        {
            for (aEquipAttr = 1; aEquipAttr < iItem.EquipAy.Length; aEquipAttr++)
            {
                if (iItem.EquipAy[aEquipAttr].ID != 0)
                {
                    int[] aArg = TEquip.Self.GetEquipAttr(iItem.EquipAy[aEquipAttr]);
                    mMaxHp += aArg[2];
                    mHeal += aArg[3];
                    mDef += aArg[4];
                }
            }
        }

        // The boss's current HP, max HP and defense come from GMsgWar and replace every HP and
        // defense figure computed above.
        mHp = GMsgWar.mBossNowHp;
        mMaxHp = GMsgWar.mBossMaxHp;
        mDef = GMsgWar.mBossDefense;
    }

    /// <summary>
    /// Tests whether awake skill iSkillIdx is unlocked and, if so, records it in mIsAwakeSkill. The
    /// requirements are: a monster with awake data, three bonus values and three equipment ids, a
    /// bonus sum of at least AwakeNum, NeedEQ among the equipment, and the mark flag when AwakeFlag
    /// is set. In PvP and Boss, indexes 4 and 5 also load their effect for damage reduction.
    /// </summary>
    public bool CheckAwakeSkillNeed(int iSkillIdx, int[] iBonus, int[] iEqID, byte iMark)
    {
        if (mNpcID == 0)
        {
            return false;
        }
        if (!TAwakeSkill.Self.mData.IsHave(mNpcID))
        {
            return false;
        }
        if (iBonus.Length != 3)
        {
            return false;
        }
        if (iEqID.Length != 3)
        {
            return false;
        }
        TAwakeSkillData aSkill = TAwakeSkill.Self.mData.FindData(mNpcID);
        if (aSkill.Skill[iSkillIdx].AwakeNum != 0)
        {
            int aBonusSum = iBonus[0] + iBonus[1] + iBonus[2];
            if (aBonusSum < aSkill.Skill[iSkillIdx].AwakeNum)
            {
                return false;
            }
        }
        if (aSkill.Skill[iSkillIdx].NeedEQ != 0)
        {
            bool aIsHaveEquip = false;
            for (int i = 0; i < iEqID.Length; i++)
            {
                if (iEqID[i] == aSkill.Skill[iSkillIdx].NeedEQ)
                {
                    aIsHaveEquip = true;
                }
            }
            if (!aIsHaveEquip)
            {
                return false;
            }
        }
        if (aSkill.Skill[iSkillIdx].AwakeFlag != 0)
        {
            // Indexes 0 to 3 check mark flags 2 to 5, and indexes 4 and 5 check flags 0 and 1; for
            // example, index 1 needs flag 3.
            if (iSkillIdx >= 0
                && iSkillIdx <= 3)
            {
                if (!GMark.Is(iMark, iSkillIdx + 2))
                {
                    return false;
                }
            }
            else
            {
                if (!GMark.Is(iMark, iSkillIdx - 4))
                {
                    return false;
                }
            }
        }

        mIsAwakeSkill[iSkillIdx] = true;

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss)
        {
            if (iSkillIdx == 4 || iSkillIdx == 5)
            {
                TAwakeSkillData aAwakeSkill = TAwakeSkill.Self.mData.FindData(mNpcID);
                if (aAwakeSkill.Skill[iSkillIdx].SkillID != 0)
                {
                    TFileSkillDataC aSkillData = TFileSkill.Self.mSkill.FindData(aAwakeSkill.Skill[iSkillIdx].SkillID);
                    // Two team slots per fighter: mIndex 2 with index 5 uses slot 5.
                    byte aIndex = (byte)(mIndex * 2 + (iSkillIdx - 4));
                    bool aIsPVPPet = false;

                    bool isTeamSkill = false;
                    // Skill 919 is treated as a team skill and stored in a shared array; any other
                    // skill goes to this fighter's own mPVPAwakeSkill.
                    switch (aSkill.Skill[iSkillIdx].SkillID)
                    {
                        case 919:
                            isTeamSkill = true;
                            break;
                    }

                    if (isTeamSkill)
                    {
                        // A PuzzlePvPEnemy writes mTeamEnemyAwakeSkill; a PuzzlePvPPet or any
                        // other type writes mTeamAwakeSkill.
                        if (this is PuzzlePvPPet)
                        {
                            aIsPVPPet = false;
                        }
                        else if (this is PuzzlePvPEnemy)
                        {
                            aIsPVPPet = true;
                        }

                        if (Puzzle.Self != null)
                        {
                            if (!aIsPVPPet)
                            {
                                Puzzle.Self.mTeamAwakeSkill[aIndex].ID = aSkillData.Effect;
                                Puzzle.Self.mTeamAwakeSkill[aIndex].Value = aSkillData.Modulus;
                                Puzzle.Self.mTeamAwakeSkill[aIndex].Round = aSkillData.RC;
                            }
                            else
                            {
                                Puzzle.Self.mTeamEnemyAwakeSkill[aIndex].ID = aSkillData.Effect;
                                Puzzle.Self.mTeamEnemyAwakeSkill[aIndex].Value = aSkillData.Modulus;
                                Puzzle.Self.mTeamEnemyAwakeSkill[aIndex].Round = aSkillData.RC;
                            }
                        }
                    }
                    else
                    {
                        mPVPAwakeSkill[iSkillIdx - 4].ID = aSkillData.Effect;
                        mPVPAwakeSkill[iSkillIdx - 4].Value = aSkillData.Modulus;
                        mPVPAwakeSkill[iSkillIdx - 4].Round = aSkillData.RC;
                    }
                }
            }
        }
        mIsAwakeSkill[iSkillIdx] = true;
        return true;
    }
}
