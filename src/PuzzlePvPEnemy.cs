/*
 * Drives one enemy unit in the PvP and boss puzzle battles. Awake builds its damage labels,
 * hit-number pools and attack lights once, and the SetNPCID and SetBossNPCID variants load its
 * stats and look. During a round the AddMainEle, AddSubEle and AddSubEle2nd overrides grow the
 * running main, first-sub and second-sub damage totals, and the mNewHit, mNewSubHit and
 * mNewSubHit2nd setters mirror those totals into labels that hide at zero. AtkPet turns the totals
 * into hits on the opposing pets, halving all-target attacks and applying mode-specific boosts,
 * and PlayAtkEmeny then animates them through one PlayAtkLightAndShowHit coroutine per nonzero
 * total. Those coroutines share the mIsShowHit and mIsPlaying flags with code that waits on them,
 * and RoundInit clears the totals and mIsShowHit for a new round.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class PuzzlePvPEnemy : PuzzleEnemy
{
    /// <summary>
    /// Labels are parented under m2DPos in Awake, shown only while their total is nonzero, and
    /// tinted with their element's colour once stats load.
    /// </summary>
    protected UILabel mHitBlood;							// 主屬性的傷血量
    protected UILabel mSubHitBlood;						// 副屬性1的傷血量
    protected UILabel mSubHitBlood2nd;						// 副屬性2的傷血量

    /// <summary>
    /// Backing values of the three totals; write them through the properties so the labels stay in
    /// step.
    /// </summary>
    int _mNewHit;								// 這回合最終的傷害
    int _mNewSubHit;							// 這回合最終的副屬性1傷害
    int _mNewSubHit2nd;							// 這回合最終的副屬性2傷害

    /// <summary>
    /// Per-pet pools of MaxPet hit numbers, indexed by the same target index used for mEnemy and
    /// mPetBtn, so each target gets its own number.
    /// </summary>
    PuzzleHitNum[] mHitNum = null;				// 主屬性的傷害數字
    PuzzleHitNum[] mSubHitNum = null;				// 副屬性1的傷害數字
    PuzzleHitNum[] mSubHitNum2nd = null;				// 副屬性2的傷害數字

    /// <summary>
    /// Light effects parented to this object, one per attack kind, so up to three can fly at once.
    /// </summary>
    PuzzleAtkLight mMainHitLight = null;				// 主屬性的攻撃動畫
    PuzzleAtkLight mSubHitLight = null;				// 副屬性1的攻撃動畫
    PuzzleAtkLight mSubHitLight2nd = null;				// 副屬性2的攻撃動畫

    /// <summary>
    /// Offsets in m2DPos space: a lone main label rests at y 10 and bounces up to y 60, while in
    /// multi-element mode the three labels sit stacked at y 65, 35 and 5 so they don't overlap.
    /// </summary>
    Vector3 JumpHitOrigPos = new Vector3(0, 10f, 0);
    Vector3 JumpHitJumpPos = new Vector3(0, 60f, 0);
    /// <summary>
    /// Base label scale; the pulse coroutines multiply it and restore it when they finish.
    /// </summary>
    Vector3 JumpHitOrigScale = new Vector3(50, 60, 1);
    Vector3 JumpHitMainPos = new Vector3(0, 65, 0);
    Vector3 JumpHitSubPos = new Vector3(0, 35, 0);
    Vector3 JumpHitSubPos2nd = new Vector3(0, 5, 0);

    /// <summary>
    /// True for the whole of PlayAtkEmeny once it has something to play; public so other code can
    /// wait on it.
    /// </summary>
    public bool mIsPlaying = false;				// 是否播放的動畫
    /// <summary>
    /// Raised by PlayAtkLightAndShowHit while it runs and cleared at its end or by RoundInit;
    /// PlayAtkEmeny waits on it.
    /// </summary>
    public bool mIsShowHit = false;				// 是否播放的動畫(傷害)

    /// <summary>
    /// Setting zero hides the label instead of showing 0; any other value, negative included, is
    /// shown as text, so 0 hides it and 120 shows "120".
    /// </summary>
    public int mNewHit
    {
        set
        {
            _mNewHit = value;
            if (value == 0)
                mHitBlood.gameObject.SetActive(false);
            else
            {
                mHitBlood.text = value.ToString();
                mHitBlood.gameObject.SetActive(true);
            }
        }
        get
        {
            return _mNewHit;
        }
    }

    /// <summary>
    /// Same rule as mNewHit, applied to the first sub-element label.
    /// </summary>
    public int mNewSubHit
    {
        set
        {
            _mNewSubHit = value;
            if (value == 0)
                mSubHitBlood.gameObject.SetActive(false);
            else
            {
                mSubHitBlood.text = value.ToString();
                mSubHitBlood.gameObject.SetActive(true);
            }
        }
        get
        {
            return _mNewSubHit;
        }
    }

    /// <summary>
    /// Same rule as mNewHit, applied to the second sub-element label.
    /// </summary>
    public int mNewSubHit2nd
    {
        set
        {
            _mNewSubHit2nd = value;
            if (value == 0)
                mSubHitBlood2nd.gameObject.SetActive(false);
            else
            {
                mSubHitBlood2nd.text = value.ToString();
                mSubHitBlood2nd.gameObject.SetActive(true);
            }
        }
        get
        {
            return _mNewSubHit2nd;
        }
    }

    /// <summary>
    /// Builds every UI piece once; m2DPos must already exist when base.Awake returns, since every
    /// label is parented there right after.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // NGUI labels need a panel to render through, hence the UIPanel; the tiny 0.005 scale of
        // this object is why child effects use large local scales such as 100 and 30.
        m2DPos.AddComponent<UIPanel>();
        gameObject.transform.localScale = new Vector3(0.005F, 0.005F, 0.005F);

        // 主屬性的傷害數字和攻撃動畫
        var aObj = Resources.Load("Puzzle/HitNum") as GameObject;

        // The HitNum prefab is used here for its UILabel; the pools further down take the
        // PuzzleHitNum component from the same prefab.
        var aObj2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
        mHitBlood = aObj2.GetComponent<UILabel>();
        aObj2.name = "JumpHum";
        aObj2.transform.parent = m2DPos.transform;
        aObj2.transform.localPosition = JumpHitOrigPos;
        aObj2.transform.localScale = JumpHitOrigScale;

        // 副屬性的傷害數字
        aObj2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
        mSubHitBlood = aObj2.GetComponent<UILabel>();
        aObj2.name = "JumpSubHum";
        aObj2.transform.parent = m2DPos.transform;
        aObj2.transform.localPosition = JumpHitSubPos;
        aObj2.transform.localScale = JumpHitOrigScale;

        // The second sub label sits lowest, at JumpHitSubPos2nd.
        aObj2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
        mSubHitBlood2nd = aObj2.GetComponent<UILabel>();
        aObj2.name = "JumpSubHum2nd";
        aObj2.transform.parent = m2DPos.transform;
        aObj2.transform.localPosition = JumpHitSubPos2nd;
        aObj2.transform.localScale = JumpHitOrigScale;

        //// 主屬性的攻撃動畫
        aObj = Resources.Load("Puzzle/AtkLight") as GameObject;
        // Each light gets a fresh PuzzleAtkLight component added at run time; the z scale of 0
        // flattens it.
        var aEffect = UnityEngine.Object.Instantiate(aObj) as GameObject;
        aEffect.name = "mMainHitLight";
        mMainHitLight = aEffect.AddComponent<PuzzleAtkLight>();
        aEffect.transform.parent = gameObject.transform;
        aEffect.transform.localScale = new Vector3(100F, 100F, 0);

        //// 副屬性的攻撃動畫
        aEffect = UnityEngine.Object.Instantiate(aObj) as GameObject;
        aEffect.name = "mSubHitLight";
        mSubHitLight = aEffect.AddComponent<PuzzleAtkLight>();
        aEffect.transform.parent = gameObject.transform;
        aEffect.transform.localScale = new Vector3(100F, 100F, 0);

        // 副屬性的攻撃動畫
        aEffect = UnityEngine.Object.Instantiate(aObj) as GameObject;
        aEffect.name = "mSubHitLight2nd";
        mSubHitLight2nd = aEffect.AddComponent<PuzzleAtkLight>();
        aEffect.transform.parent = gameObject.transform;
        aEffect.transform.localScale = new Vector3(100F, 100F, 0);

        // 連續攻撃用
        mContinueAtkNum = new PuzzleHitNum[PuzzleConst.MaxContinueAtkArray];
        // Pool for continuous-attack numbers; PlayAtkLightAndShowHit uses at most
        // MaxContinueAtkArray of these per hit, one per split of the damage.
        aObj = Resources.Load("Puzzle/HitNum") as GameObject;
        for (int i = 0; i < PuzzleConst.MaxContinueAtkArray; i++)
        {
            var aEffect2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
            aEffect2.name = "mContinueAtkNum" + i;
            mContinueAtkNum[i] = aEffect2.GetComponent<PuzzleHitNum>();
            mContinueAtkNum[i].transform.parent = gameObject.transform;
            mContinueAtkNum[i].transform.localScale = new Vector3(30F, 30F, 0);
        }

        // 連續攻撃用
        mContinueAtkSubNum = new PuzzleHitNum[PuzzleConst.MaxContinueAtkArray];
        aObj = Resources.Load("Puzzle/HitNum") as GameObject;
        for (int i = 0; i < PuzzleConst.MaxContinueAtkArray; i++)
        {
            var aEffect2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
            aEffect2.name = "mContinueAtkSubNum" + i;
            mContinueAtkSubNum[i] = aEffect2.GetComponent<PuzzleHitNum>();
            mContinueAtkSubNum[i].transform.parent = gameObject.transform;
            mContinueAtkSubNum[i].transform.localScale = new Vector3(30F, 30F, 0);
        }

        // 攻撃單隻
        mHitNum = new PuzzleHitNum[PuzzleConst.MaxPet];
        // The three per-pet pools share the prefab loaded here; unlike the continuous pools, their
        // objects keep the default clone name.
        aObj = Resources.Load("Puzzle/HitNum") as GameObject;
        for (int i = 0; i < PuzzleConst.MaxPet; i++)
        {
            var aEffect2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
            mHitNum[i] = aEffect2.GetComponent<PuzzleHitNum>();
            mHitNum[i].transform.parent = gameObject.transform;
            mHitNum[i].transform.localScale = new Vector3(30F, 30F, 0);
        }

        // 攻撃單隻
        mSubHitNum = new PuzzleHitNum[PuzzleConst.MaxPet];
        for (int i = 0; i < PuzzleConst.MaxPet; i++)
        {
            var aEffect2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
            mSubHitNum[i] = aEffect2.GetComponent<PuzzleHitNum>();
            mSubHitNum[i].transform.parent = gameObject.transform;
            mSubHitNum[i].transform.localScale = new Vector3(30F, 30F, 0);
        }

        // 攻撃單隻
        mSubHitNum2nd = new PuzzleHitNum[PuzzleConst.MaxPet];
        for (int i = 0; i < PuzzleConst.MaxPet; i++)
        {
            var aEffect2 = UnityEngine.Object.Instantiate(aObj) as GameObject;
            mSubHitNum2nd[i] = aEffect2.GetComponent<PuzzleHitNum>();
            mSubHitNum2nd[i].transform.parent = gameObject.transform;
            mSubHitNum2nd[i].transform.localScale = new Vector3(30F, 30F, 0);
        }

        // 血量增減文字
        aObj = Resources.Load("Puzzle/NGUILabel") as GameObject;
        // Heal or damage delta label under m2DPos, green and hidden at start; PlayHeal drives it
        // through SetBloodDeltaText, and PlayAtkEmeny hides it again.
        var aEffect1 = UnityEngine.Object.Instantiate(aObj) as GameObject;
        mBloodDelta = aEffect1.GetComponent<UILabel>();
        aEffect1.transform.parent = m2DPos.transform;
        aEffect1.transform.localPosition = new Vector3(0, -32, -0.5f);
        aEffect1.transform.localScale = new Vector3(30F, 30F, 1F);
        mBloodDelta.color = new Color(0, 1, 0, 1);
        mBloodDelta.gameObject.SetActive(false);

    }

    /// <summary>
    /// Zeroing through the properties also hides all three labels, so a new round starts with empty
    /// totals and no hit display pending.
    /// </summary>
    public override void RoundInit()
    {
        base.RoundInit();
        mIsShowHit = false;
        mNewHit = 0;
        mNewSubHit = 0;
        mNewSubHit2nd = 0;
    }

    /// <summary>
    /// Bounces the main label while counting its number to aDestHit over mJumpHitTime seconds. The
    /// count moves at a fixed rate, and the height follows the sine of an angle running from 0 to
    /// pi, so the label rises from y 10 to y 60 and falls back. For example, from 0 to 300 with
    /// mJumpHitTime 0.5, the number grows by 600 per second and the label peaks at 0.25 s.
    /// </summary>
    public IEnumerator PlayJumpHit(int aDestHit)
    {
        var aBloodVelocity = (aDestHit - mNewHit) / Puzzle.Self.mJumpHitTime;
        var aTime = 0.0f;
        var aAngleVelocity = Mathf.PI / Puzzle.Self.mJumpHitTime;
        var aNewAngle = 0.0f;
        var aNewHit = (float)mNewHit;
        // Reassigning the current value refreshes the label through the setter before the first
        // frame.
        mNewHit = Mathf.FloorToInt(aNewHit);

        mHitBlood.gameObject.transform.localPosition = JumpHitOrigPos;

        yield return null;

        while (aTime < Puzzle.Self.mJumpHitTime)
        {
            // A skip request is consumed here and the coroutine ends at once, without the final
            // assignments below, so the label keeps its in-between number and height.
            if (Puzzle.Self.mCanSkip)
            {
                Puzzle.Self.mCanSkip = false;
                yield break;
            }

            aTime += Time.deltaTime;
            aNewAngle += aAngleVelocity * Time.deltaTime;
            // The float accumulator keeps the fractional progress that FloorToInt drops for
            // display.
            aNewHit += aBloodVelocity * Time.deltaTime;

            mHitBlood.gameObject.transform.localPosition = JumpHitOrigPos + new Vector3(0, (JumpHitJumpPos.y - JumpHitOrigPos.y) * Mathf.Sin(aNewAngle), 0);
            mNewHit = Mathf.FloorToInt(aNewHit);
            yield return null;
        }
        // Snaps to the exact target, since frame steps rarely land on it, and puts the label back
        // at rest.
        mNewHit = aDestHit;
        mHitBlood.gameObject.transform.localPosition = JumpHitOrigPos;
    }

    /// <summary>
    /// Multi-element counterpart of PlayJumpHit: the label stays in its stacked slot while its own
    /// scale pulse runs alongside, and the number steps through the values FunMono.Line yields from
    /// the current total to iDestHit over mJumpHitTime.
    /// </summary>
    public IEnumerator MainJumpHit(int iDestHit)
    {
        mHitBlood.gameObject.transform.localPosition = JumpHitMainPos;
        StartCoroutine(MainJumpHitScale(1));
        foreach (var aHit in FunMono.Line(mNewHit, iDestHit, Puzzle.Self.mJumpHitTime))
        {
            mNewHit = aHit;
            yield return true;
        }
    }

    /// <summary>
    /// Pulses the main label's scale as JumpHitOrigScale times a base factor plus each FunMono.Sin
    /// value. The base starts at GetHitScale(iCombo - 1), never below 1, and grows by the gap to
    /// GetHitScale(iCombo) across mJumpHitTime. With iCombo 1, which the callers here pass, the
    /// base stays fixed. The scale is reset to JumpHitOrigScale at the end.
    /// </summary>
    public IEnumerator MainJumpHitScale(int iCombo)
    {
        float aV;
        if (iCombo == 1)
            aV = 0;
        else
            aV = (GetHitScale(iCombo) - GetHitScale(iCombo - 1)) / Puzzle.Self.mJumpHitTime;
        var aNew = Mathf.Max(GetHitScale(iCombo - 1), 1f);
        foreach (var aSinScale in FunMono.Sin(0, 180, Puzzle.Self.mJumpHitTime))
        {
            mHitBlood.gameObject.transform.localScale = JumpHitOrigScale * (aNew + aSinScale);
            aNew += aV * Time.deltaTime;
            yield return true;
        }
        mHitBlood.gameObject.transform.localScale = JumpHitOrigScale;
    }

    /// <summary>
    /// Same as MainJumpHit, for the first sub-element label and total.
    /// </summary>
    public IEnumerator SubJumpHit(int iDestHit)
    {
        mSubHitBlood.gameObject.transform.localPosition = JumpHitSubPos;
        StartCoroutine(SubJumpHitScale(1));
        foreach (var aHit in FunMono.Line(mNewSubHit, iDestHit, Puzzle.Self.mJumpHitTime))
        {
            mNewSubHit = aHit;
            yield return true;
        }
    }

    /// <summary>
    /// Same as MainJumpHitScale, applied to the first sub-element label.
    /// </summary>
    public IEnumerator SubJumpHitScale(int iCombo)
    {
        float aV;
        if (iCombo == 1)
            aV = 0;
        else
            aV = (GetHitScale(iCombo) - GetHitScale(iCombo - 1)) / Puzzle.Self.mJumpHitTime;
        var aNew = Mathf.Max(GetHitScale(iCombo - 1), 1f);
        foreach (var aSinScale in FunMono.Sin(0, 180, Puzzle.Self.mJumpHitTime))
        {
            mSubHitBlood.gameObject.transform.localScale = JumpHitOrigScale * (aNew + aSinScale);
            aNew += aV * Time.deltaTime;
            yield return true;
        }
        mSubHitBlood.gameObject.transform.localScale = JumpHitOrigScale;
    }

    /// <summary>
    /// Same as MainJumpHit, for the second sub-element label and total.
    /// </summary>
    public IEnumerator SubJumpHit2nd(int iDestHit)
    {
        mSubHitBlood2nd.gameObject.transform.localPosition = JumpHitSubPos2nd;
        StartCoroutine(SubJumpHitScale2nd(1));
        foreach (var aHit in FunMono.Line(mNewSubHit2nd, iDestHit, Puzzle.Self.mJumpHitTime))
        {
            mNewSubHit2nd = aHit;
            yield return true;
        }
    }

    /// <summary>
    /// Same as MainJumpHitScale, applied to the second sub-element label.
    /// </summary>
    public IEnumerator SubJumpHitScale2nd(int iCombo)
    {
        float aV;
        if (iCombo == 1)
            aV = 0;
        else
            aV = (GetHitScale(iCombo) - GetHitScale(iCombo - 1)) / Puzzle.Self.mJumpHitTime;
        var aNew = Mathf.Max(GetHitScale(iCombo - 1), 1f);
        foreach (var aSinScale in FunMono.Sin(0, 180, Puzzle.Self.mJumpHitTime))
        {
            mSubHitBlood2nd.gameObject.transform.localScale = JumpHitOrigScale * (aNew + aSinScale);
            aNew += aV * Time.deltaTime;
            yield return true;
        }
        mSubHitBlood2nd.gameObject.transform.localScale = JumpHitOrigScale;
    }

    // 攻撃怪獣
    public override bool AddMainEle(ePuzzleElement iEle)
    {
        // The display changes only when the base accepts the element. The target total is
        // recomputed with PuzzleHum.GetPvPAtk from mAtk and mAddMainEle, so each call animates
        // from the shown total to the new one.
        bool aRet = base.AddMainEle(iEle);

        if (aRet)
        {
            // With both sub attacks at zero, only the main label is in use, so it gets the
            // bouncing animation; otherwise all three labels stay in their stacked slots.
            if (mSubAtk == 0 && mSubAtk2nd == 0)    // 如果是單屬性
                StartCoroutine(PlayJumpHit(PuzzleHum.GetPvPAtk(mAtk, mAddMainEle)));
            else                                    // 如果是多屬性
                StartCoroutine(MainJumpHit(PuzzleHum.GetPvPAtk(mAtk, mAddMainEle)));
        }

        return aRet;
    }

    // 攻撃怪獣(副屬性)
    public override bool AddSubEle(ePuzzleElement iEle)
    {
        // A unit with no first sub attack returns false here without calling the base.
        if (mSubAtk == 0)
            return false;

        bool aRet = base.AddSubEle(iEle);

        if (aRet)
            StartCoroutine(SubJumpHit(PuzzleHum.GetPvPAtk(mSubAtk, mAddSubEle)));

        return aRet;
    }

    // 攻撃怪獣(副屬性2nd)
    public override bool AddSubEle2nd(ePuzzleElement iEle)
    {
        // Same guard for the second sub attack; its amount comes from GetPvPSubWeponAtk rather
        // than GetPvPAtk.
        if (mSubAtk2nd == 0)
            return false;

        bool aRet = base.AddSubEle2nd(iEle);

        if (aRet)
            StartCoroutine(SubJumpHit2nd(PuzzleHum.GetPvPSubWeponAtk(mSubAtk2nd, mAddSubEle2nd)));

        return aRet;
    }

    /// <summary>
    /// Waits for the base load to finish so the element fields are set before the labels are tinted
    /// and the pools tagged.
    /// </summary>
    public override IEnumerator SetNPCID(TSaveItem aItem)
    {
        yield return StartCoroutine(base.SetNPCID(aItem));
        mHitBlood.color = PuzzleConst.EleColor[(int)mElement];
        mSubHitBlood.color = PuzzleConst.EleColor[(int)mSubElement];
        mSubHitBlood2nd.color = PuzzleConst.EleColor[(int)mSubElement2nd];
        foreach (var aHitNum in mHitNum)
            aHitNum.mElement = mElement;

        foreach (var aHitNum in mSubHitNum)
            aHitNum.mElement = mSubElement;

        foreach (var aHitNum in mSubHitNum2nd)
            aHitNum.mElement = mSubElement2nd;

        foreach (var aHitNum in mContinueAtkNum)
            aHitNum.mElement = mElement;

        foreach (var aHitNum in mContinueAtkSubNum)
            aHitNum.mElement = mSubElement;
    }

    /// <summary>
    /// Loads a map monster from table rows; an MID of 0 leaves the object as it is, including its
    /// active state.
    /// </summary>
    public override IEnumerator SetNPCID(TFileDPushMapMonsterC iData)
    {
        if (iData.MID == 0)
            yield break;

        this.gameObject.SetActive(true);

        // The monster table supplies the element and the camp, and the rest comes from iData. Only
        // the main element is set here, so only the main label, main pool, main light and
        // continuous main pool are updated.
        var aMonsterData = TFileMonster.Self.mMonster.FindData(iData.MID);

        mElement = (ePuzzleElement)aMonsterData.EME;

        mHitBlood.color = PuzzleConst.EleColor[(int)mElement];
        foreach (var aHitNum in mHitNum)
            aHitNum.mElement = mElement;
        mMainHitLight.mElement = mElement;
        foreach (var aHitNum in mContinueAtkNum)
            aHitNum.mElement = mElement;

        mRemainRound = iData.SFR;
        mEachSkillRound = iData.SRD;
        mNpcID = iData.MID;
        mAtk = iData.ATK;
        mMaxHp = iData.HP;
        // The unit starts at full health.
        mHp = mMaxHp;
        mHeal = iData.REB;
        mDef = iData.DEF;
        mTreasureMoney = iData.BMN;
        mTokenID = iData.DAK;
        mCamp = (ePuzzleCamp)TFileMonster.Self.mMonster.FindData(iData.MID).GRP;
        // Fresh passive table with 255 slots, all zero.
        mPassive = new float[255];


        // 武器
        mWeapon = new TSaveEItem();
        mWeapon.ID = iData.WID;

        // 怪獣的外觀
        yield return StartCoroutine(BuildAvatar(iData.MID));
        // SetWeapon runs only after BuildAvatar completes, since it works on the avatar just
        // built.
        yield return StartCoroutine(mAvatar.SetWeapon(iData.WID, true));

        // Idle plays only for a living unit.
        if (mHp > 0)
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Idle));
    }

    /// <summary>
    /// Loads a player-side fighter as this enemy; ID 0 hides the object and stops. Stats come from
    /// a call made through a PuzzleHum cast, which resolves through the PuzzleHum type rather than
    /// picking this method.
    /// </summary>
    public IEnumerator SetNPCID(TPushFightHum iItem)
    {
        gameObject.SetActive(!(iItem.ID == 0));
        if (iItem.ID == 0)
            yield break;

        ((PuzzleHum)this).SetNPCID(iItem);
        // m2DPos is switched on explicitly, since the labels and the delta text live under it.
        m2DPos.SetActive(true);
        mHitBlood.color = PuzzleConst.EleColor[(int)mElement];
        mSubHitBlood.color = PuzzleConst.EleColor[(int)mSubElement];
        mSubHitBlood2nd.color = PuzzleConst.EleColor[(int)mSubElement2nd];
        foreach (var aHitNum in mHitNum)
            aHitNum.mElement = mElement;
        foreach (var aHitNum in mSubHitNum)
            aHitNum.mElement = mSubElement;
        foreach (var aHitNum in mSubHitNum2nd)
            aHitNum.mElement = mSubElement2nd;
        mMainHitLight.mElement = mElement;
        mSubHitLight.mElement = mSubElement;
        mSubHitLight2nd.mElement = mSubElement2nd;
        foreach (var aHitNum in mContinueAtkNum)
            aHitNum.mElement = mElement;
        foreach (var aHitNum in mContinueAtkSubNum)
            aHitNum.mElement = mSubElement;

        // 怪獣的外觀
        yield return StartCoroutine(BuildAvatar(iItem.ID));
        // The weapon ID is read from mWeapon as set by the stat load above, not from iItem.
        yield return StartCoroutine(mAvatar.SetWeapon(mWeapon.ID, true));
    }

    /// <summary>
    /// 怪獣攻撃
    /// </summary>
    public void AtkPet()
    {
        // Works out this turn's three damage amounts from the element counts and applies them to
        // the opposing pets.
        int mAttack = 0;
        int mSubAttack = 0;
        int mSubAttack2nd = 0;
        mAttack = PuzzleHum.GetPvPAtk(mAtk, mAddMainEle);
        mSubAttack = PuzzleHum.GetPvPAtk(mSubAtk, mAddSubEle);
        mSubAttack2nd = PuzzleHum.GetPvPSubWeponAtk(mSubAtk2nd, mAddSubEle2nd);

        // IsSpAtk is reset for all three kinds first, so it reflects only this call; PlayAtkEmeny
        // reads mAtkData.IsSpAtk to choose a special animation.
        mAtkData.IsSpAtk = false;
        mSubAtkData.IsSpAtk = false;
        mSubAtkData2nd.IsSpAtk = false;

        // An all-target attack deals half per target, rounded half up: 7 becomes floor(3.5 + 0.5)
        // = 4, 6 becomes 3 and 1 stays 1, so only a zero amount ends at zero.
        if (mAtkData.AllAtk)
            mAttack = Mathf.FloorToInt(((float)mAttack) / 2f + 0.5f);
        if (mSubAtkData.AllAtk)
            mSubAttack = Mathf.FloorToInt(((float)mSubAttack) / 2f + 0.5f);
        if (mSubAtkData2nd.AllAtk)
            mSubAttack2nd = Mathf.FloorToInt(((float)mSubAttack2nd) / 2f + 0.5f);

        // GM戦屬性剋制
        if (GManData.mPVPKind == 5 || GManData.mPVPKind == 6)
        {
            // Only PvP kinds 5 and 6 pass the three amounts to DSPVPChangeAtk, which can rewrite
            // them through ref.
            PuzzlePvP.DSPVPChangeAtk(mElement, mSubElement, mSubElement2nd, mCamp, ref mAttack, ref mSubAttack, ref mSubAttack2nd);
        }
        // Awake-skill boosts apply only in PvP and Boss modes; the single-unit pass runs first and
        // the team pass works on its result.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss)
        {
            //主屬性
            mAttack = GetOneAwakeSkillAddAtk(mAttack, mElement, false);
            mSubAttack = GetOneAwakeSkillAddAtk(mSubAttack, mSubElement, true);
            mSubAttack2nd = GetOneAwakeSkillAddAtk(mSubAttack2nd, mSubElement2nd, true);

            mAttack = GetTeamAwakeSkillAddAtk(mAttack, mElement, false);
            mSubAttack = GetTeamAwakeSkillAddAtk(mSubAttack, mSubElement, true);
            mSubAttack2nd = GetTeamAwakeSkillAddAtk(mSubAttack2nd, mSubElement2nd, true);

        }


        // 主屬性攻撃
        if (mAttack != 0)
        {
            // An amount of zero skips that attack entirely. All-target attacks mark IsSpAtk and
            // hit each of the first MaxPet enemies; otherwise GetAtkTacticIdx picks one target by
            // element, and -1 means nothing is hit.
            if (mAtkData.AllAtk)
            {
                mAtkData.IsSpAtk = true;
                for (int i = 0; i < PuzzleConst.MaxPet; i++)
                    AtkHum(mAttack, mEnemy[i]);// 攻撃所有HUM
            }
            else
            {
                // AtkIdx is stored in mAtkData because PlayAtkLightAndShowHit later aims the light
                // and the numbers at that same index.
                mAtkData.AtkIdx = GetAtkTacticIdx(mElement);  // 取得該主屬性應該打誰
                if (mAtkData.AtkIdx != -1)
                    AtkHum(mAttack, mEnemy[mAtkData.AtkIdx]);
            }
        }

        // 副屬性1st攻撃
        if (mSubAttack != 0)
        {
            if (mSubAtkData.AllAtk)
            {
                mSubAtkData.IsSpAtk = true;
                for (int i = 0; i < mEnemy.Length; i++)
                    SubAtkHum(mSubAttack, mEnemy[i]);// 攻撃所有HUM
            }
            else
            {
                mSubAtkData.AtkIdx = GetAtkTacticIdx(mSubElement);  // 取得該主屬性應該打誰
                if (mSubAtkData.AtkIdx != -1)
                    SubAtkHum(mSubAttack, mEnemy[mSubAtkData.AtkIdx]);
            }
        }

        // 副屬性2nd攻撃
        if (mSubAttack2nd != 0)
        {
            if (mSubAtkData2nd.AllAtk)
            {
                mSubAtkData2nd.IsSpAtk = true;
                for (int i = 0; i < mEnemy.Length; i++)
                    SubAtkHum2nd(mSubAttack2nd, mEnemy[i]);// 攻撃所有HUM
            }
            else
            {
                mSubAtkData2nd.AtkIdx = GetAtkTacticIdx(mSubElement2nd);  // 取得該主屬性應該打誰
                if (mSubAtkData2nd.AtkIdx != -1)
                    SubAtkHum2nd(mSubAttack2nd, mEnemy[mSubAtkData2nd.AtkIdx]);
            }
        }
    }

    /// <summary>
    /// 玩家隊覺知技能提升怪獣的攻擊力
    /// </summary>
    /// <param name="iAtk">攻撃量</param>
    /// <param name="iEle">哪一個屬性</param>
    /// <param name="aSubEle">是否為副屬性</param>
    /// <returns>覺知後的攻撃量</returns>
    int GetOneAwakeSkillAddAtk(int iAtk, ePuzzleElement iEle, bool aSubEle)
    {
        // Scans the team's PvP awake skills and scales iAtk by 1 + Value when a skill applies,
        // truncating toward zero: 200 with Value 0.25 gives 250. Each match recomputes from the
        // original iAtk, so matches don't stack and the last matching skill in the array decides
        // the result; with no match, iAtk comes back unchanged.
        int value = iAtk;

        for (int i = 0; i < mPVPAwakeSkill.Length; i++)
        {
            switch ((eAwakeSkillID)mPVPAwakeSkill[i].ID)
            {
                // Applies only when aSubEle is false; sub attacks pass through unchanged.
                case eAwakeSkillID.MainAtkDef://影響本體與副體攻撃傷害 

                    if (!aSubEle)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));

                    break;

                // The single-element skills below boost any main attack, but boost a sub attack
                // only when ToOrigElement maps its element to the skill's element (Wood here, then
                // Water, Fire, Bright and Dark).
                case eAwakeSkillID.NatureElementAtkDef:

                    if (!aSubEle)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    else
                    {
                        if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Wood)
                            value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    }

                    break;

                case eAwakeSkillID.ClearElementAtkDef:

                    if (!aSubEle)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    else
                    {
                        if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Water)
                            value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    }
                    break;

                case eAwakeSkillID.EnthusiasmElementAtkDef:

                    if (!aSubEle)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    else
                    {
                        if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Fire)
                            value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    }
                    break;

                case eAwakeSkillID.GraceElementAtkDef:

                    if (!aSubEle)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    else
                    {
                        if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright)
                            value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    }
                    break;

                case eAwakeSkillID.DarkElementAtkDef:

                    if (!aSubEle)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    else
                    {
                        if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark)
                            value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));
                    }
                    break;

                // The three-element skills ignore aSubEle and boost main and sub attacks alike
                // when the mapped element is in their set.
                case eAwakeSkillID.GoodnessElementAtkDef:

                    if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Wood || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Water || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Fire)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));

                    break;

                case eAwakeSkillID.TraditionElementAtkDef:

                    if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Wood || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));

                    break;

                case eAwakeSkillID.PowerElementAtkDef:

                    if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Water || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));

                    break;

                case eAwakeSkillID.SpeedElementAtkDef:

                    if (PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Fire || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright || PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark)
                        value = (int)(iAtk * (1f + mPVPAwakeSkill[i].Value));

                    break;

                default:
                    // Any skill ID not listed is skipped, and the scan goes on with the next
                    // skill in mPVPAwakeSkill.
                    break;
            }
        }

        return value;
    }

    /// <summary>
    /// 玩家隊隊伍覺知技能提升怪獣的攻擊力
    /// </summary>
    /// <param name="iAtk">攻撃量</param>
    /// <param name="iEle">哪一個屬性</param>
    /// <param name="aSubEle">是否為副屬性</param>
    /// <returns>覺知後的攻撃量</returns>
    int GetTeamAwakeSkillAddAtk(int iAtk, ePuzzleElement iEle, bool aSubEle)
    {
        int value = iAtk;

        return value;
    }

    /// <summary>
    /// 怪獣攻撃動畫(小隊)
    /// </summary>
    public override IEnumerator PlayAtkEmeny()
    {
        // 死亡的話，不播放了
        if (mHp <= 0)
            yield break;

        // The delta label is hidden before the attack. With all three totals at zero there is
        // nothing to show, so the coroutine ends without touching mIsPlaying.
        mBloodDelta.gameObject.SetActive(false);
        if (mNewHit == 0 && mNewSubHit == 0 && mNewSubHit2nd == 0)
            yield break;

        mIsPlaying = true;
        var aMonsterData = TFileMonster.Self.mMonster.FindData(mAvatar.mNPCID);
        eSangoAnim aAnim;
        float aSpeed = 1f;

        // A special attack plays at double speed only in SiegePvE while KeepData.AddDia is above
        // 0. Body type SC always uses SpAtk1; other bodies use the SpAtk number from the monster
        // table, and anything but 1 to 3 falls back to SpAtk1. A normal attack picks from the
        // avatar's normal attack list, and Random.Range with int bounds excludes the upper bound,
        // so every index can come up.
        if (mAtkData.IsSpAtk)
        {
            if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE && GManData.mPlayer.KeepData.AddDia > 0)
                aSpeed = 2f;

            if (mAvatar.mBodyType == "SC")
                aAnim = eSangoAnim.SpAtk1;
            else
            {
                switch (TFileMonster.Self.GetSpAtk(mAvatar.mNPCID))
                {
                    case 1:
                        aAnim = eSangoAnim.SpAtk1;
                        break;
                    case 2:
                        aAnim = eSangoAnim.SpAtk2;
                        break;
                    case 3:
                        aAnim = eSangoAnim.SpAtk3;
                        break;
                    default:
                        aAnim = eSangoAnim.SpAtk1;
                        break;
                }
            }
        }
        else
        {
            var aAtkAnim = mAvatar.GetNormalAtkAnimAry();
            aAnim = aAtkAnim[UnityEngine.Random.Range(0, aAtkAnim.Length)];
        }

        // The body animation runs in parallel with the lights below and is not awaited.
        StartCoroutine(mAvatar.CoPlayAnimSpeed(aAnim, aSpeed));

        // 主屬性攻撃動畫+傷害
        if (mNewHit != 0)
            StartCoroutine(PlayAtkLightAndShowHit(PuzzleHum.eAttackKind.Main, mAtkData, mMainHitLight, mHitNum));

        // 副屬性攻撃動畫+傷害
        if (mNewSubHit != 0)
            StartCoroutine(PlayAtkLightAndShowHit(PuzzleHum.eAttackKind.Weapon1, mSubAtkData, mSubHitLight, mSubHitNum));

        // 副屬性儀2nd攻撃動畫+傷害
        if (mNewSubHit2nd != 0)
            StartCoroutine(PlayAtkLightAndShowHit(PuzzleHum.eAttackKind.Weapon2, mSubAtkData2nd, mSubHitLight2nd, mSubHitNum2nd));

        // Waits for the hit display and then the avatar's action before clearing mIsPlaying.
        while (mIsShowHit)
            yield return null;

        while (mAvatar.mDoAct)
            yield return null;

        mIsPlaying = false;
    }

    /// <summary>
    /// Flies one attack light and then shows the hit numbers for one attack kind. Every source
    /// starts at m2DPos's world position, and GetAtkLightPos fills in the source and destination
    /// for each target. Once the light lands, the kind's total is zeroed, which hides its label,
    /// and the numbers take over.
    /// </summary>
    public IEnumerator PlayAtkLightAndShowHit(PuzzleHum.eAttackKind iAtkKind, TAtkData iAtkData, PuzzleAtkLight iAtkLight, PuzzleHitNum[] iHitNum)
    {
        mIsShowHit = true;
        var aDest = new Vector3[PuzzleConst.MaxPet];			// 目的地
        var aSour = new Vector3[PuzzleConst.MaxPet];			// 原點

        for (int i = 0; i < aSour.Length; i++)
            aSour[i] = m2DPos.transform.position;

        if (!iAtkData.AllAtk)
        {
            // With no target, only this kind's label is cleared and the light never moves.
            if (iAtkData.AtkIdx == -1)
            {
                switch (iAtkKind)
                {
                    case PuzzleHum.eAttackKind.Main:
                        mNewHit = 0;
                        break;
                    case PuzzleHum.eAttackKind.Weapon1:
                        mNewSubHit = 0;
                        break;
                    case PuzzleHum.eAttackKind.Weapon2:
                        mNewSubHit2nd = 0;
                        break;
                }
                mIsPlaying = false;
                yield break;
            }
            GetAtkLightPos(iAtkData.AtkIdx, ref aSour[iAtkData.AtkIdx], ref aDest[iAtkData.AtkIdx]);

            // The sound uses the main element for every kind.
            PuzzleHum.PlayAtkSound(mElement);
            // For a single target, the coroutine waits for the light's Bezier flight to end before
            // any number appears.
            yield return StartCoroutine(iAtkLight.DoBezierMove(aSour[iAtkData.AtkIdx], aDest[iAtkData.AtkIdx], Puzzle.Self.mAtkLightTime));
        }
        else
        {
            // For all targets, positions are filled only for pets whose AtkBefore is nonzero, the
            // light flies to a fixed point, and the wait happens only when at least one pet was
            // hit.
            var aFound = false;
            for (int i = 0; i < PuzzleConst.MaxPet; i++)
            {
                if (iAtkData.AtkBefore[i] != 0)
                {
                    aFound = true;
                    GetAtkLightPos(i, ref aSour[i], ref aDest[i]);
                }
            }
            StartCoroutine(iAtkLight.DoBezierMove(aSour[0], new Vector3(0, 0.6f, 0.1f), Puzzle.Self.mAtkLightTime));
            if (aFound)
                yield return new WaitForSeconds(Puzzle.Self.mAtkLightTime);
        }

        switch (iAtkKind)
        {
            case PuzzleHum.eAttackKind.Main:
                mNewHit = 0;
                break;
            case PuzzleHum.eAttackKind.Weapon1:
                mNewSubHit = 0;
                break;
            case PuzzleHum.eAttackKind.Weapon2:
                mNewSubHit2nd = 0;
                break;
        }

        if (!iAtkData.AllAtk)
        {
            var aIdx = iAtkData.AtkIdx;
            // The number's velocity covers the source-to-destination distance over three
            // light-flight times.
            if (!iAtkData.ContinueAtk)
                StartCoroutine(iHitNum[aIdx].PlayHitNum((aDest[aIdx] - aSour[aIdx]) / (Puzzle.Self.mAtkLightTime * 3f), aDest[aIdx], iAtkData.AtkBefore[aIdx], iAtkData.AtkAfter[aIdx], iAtkData.Relation[aIdx], 0.3f));
            else
            {
                // 連續攻撃
                for (int i = 0; i < PuzzleConst.PvPContinueAtk; i++)
                {
                    // PvPContinueAtk numbers are shown, capped at the MaxContinueAtkArray pool
                    // size. Each is offset by a further -0.05 on x and y, so they fan out
                    // diagonally, and each shows its share of the damage rounded half up:
                    // AtkBefore 100 over 3 hits gives floor(33.33 + 0.5) = 33 each. They start 0.1
                    // s apart.
                    if (i >= PuzzleConst.MaxContinueAtkArray)
                        break;

                    var aVelocity = (aDest[aIdx] - aSour[aIdx]) / (Puzzle.Self.mAtkLightTime * 3f);
                    var aMove = (i + 1) * (-0.05f);
                    var aNewPos = aDest[aIdx] + new Vector3(aMove, aMove, 0);
                    var aAtkBefore = (float)iAtkData.AtkBefore[aIdx] / PuzzleConst.PvPContinueAtk;
                    var aAtkAfter = (float)iAtkData.AtkAfter[aIdx] / PuzzleConst.PvPContinueAtk;
                    StartCoroutine(
                    mContinueAtkNum[i].PlayHitNum(aVelocity, aNewPos, Mathf.FloorToInt(aAtkBefore + 0.5f), Mathf.FloorToInt(aAtkAfter + 0.5f),
                        iAtkData.Relation[aIdx], 0.3f));
                    yield return new WaitForSeconds(0.1f);
                }
            }
            ((PuzzlePvPPet)mEnemy[iAtkData.AtkIdx]).DoShock();
            // The target shakes in any case; its blood bar and the hit panel update only while its
            // mNewHp is nonzero.
            if (mEnemy[iAtkData.AtkIdx].mNewHp != 0)
            {
                mEnemy[iAtkData.AtkIdx].mRequestUpdateBlood = true;
                Puzzle.Self.StopCoroutine("HitedPanelAppear");
                // The panel kind is this unit's health in tenths, capped at 9: 450 of 1000 gives
                // 4, and full health would give 10, which is capped to 9.
                var iKind = Mathf.Min((int)((float)mHp / (float)mMaxHp * 10f), 9);
                Puzzle.Self.StartCoroutine(Puzzle.Self.HitedPanelAppear(0, Puzzle.mBloodMoveTime, iKind));
            }
        }
        else
        {
            // Walks every pet button; iHitNum holds MaxPet entries, so this relies on mPetBtn
            // having no more buttons than that. Numbers here travel over 2.5 light-flight times
            // and last mJumpHitTime.
            var aFound = false;
            for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
            {
                if (iAtkData.AtkBefore[i] != 0)
                {
                    var aVelocity = (aDest[i] - aSour[i]) / (Puzzle.Self.mAtkLightTime * 2.5f);
                    StartCoroutine(iHitNum[i].PlayHitNum(aVelocity, aDest[i], iAtkData.AtkBefore[i], iAtkData.AtkAfter[i], iAtkData.Relation[i], Puzzle.Self.mJumpHitTime));

                    ((PuzzlePvPPet)Puzzle.Self.mPetBtn[i]).DoShock();
                    if (((PuzzlePvPPet)Puzzle.Self.mPetBtn[i]).mNewHp != 0)
                    {
                        aFound = true;
                        Puzzle.Self.mPetBtn[i].mRequestUpdateBlood = true;
                    }
                }
            }
            // The sound and hit panel play once for the whole sweep, and only when some hit pet
            // still has nonzero mNewHp.
            if (aFound)
            {
                PuzzleHum.PlayAtkSound(mElement);

                Puzzle.Self.StopCoroutine("HitedPanelAppear");
                var iKind = Mathf.Min((int)((float)mHp / (float)mMaxHp * 10f), 9);
                Debug.Log("4:" + iKind);
                Puzzle.Self.StartCoroutine(Puzzle.Self.HitedPanelAppear(0, Puzzle.mBloodMoveTime, iKind));
            }
        }

        // Keeps mIsShowHit true long enough for the numbers to finish before PlayAtkEmeny can move
        // on.
        yield return new WaitForSeconds(Puzzle.Self.mJumpHitTime + 0.3f);
        mIsShowHit = false;
    }

    /// <summary>
    /// Starts the delta text and flags the bar for refresh, then waits the bar's move time, so a
    /// caller awaiting this resumes after the bar settles.
    /// </summary>
    public IEnumerator PlayHeal(int aHeal)
    {
        StartCoroutine(SetBloodDeltaText(aHeal));
        mRequestUpdateBlood = true;
        yield return new WaitForSeconds(Puzzle.mBloodMoveTime);
    }

    /// <summary>
    /// True when this unit's MK entry in the siege war data for the current round is nonzero;
    /// PuzzleStage.Self.mRound and mIndex must be valid indices into those arrays.
    /// </summary>
    public bool IsConnectPvPDrop()
    {
        return !(GMsgWar.mSiegeWarData.DataAy[PuzzleStage.Self.mRound].DataAy[mIndex].MK == 0);
    }

    public IEnumerator DoConnectPvPDrop()
    {
        // MK is tested per flag, so one unit can drop both a treasure box (flag 0) and a crystal
        // (flag 1). The crystal uses mTokenID cast to byte, which keeps only its low 8 bits unless
        // checked arithmetic is on.
        if (GMark.Is(GMsgWar.mSiegeWarData.DataAy[PuzzleStage.Self.mRound].DataAy[mIndex].MK, 0))
        {
            mTreasure.SetActive(true);
            mTreasure.animation.Play("Treasure BOX CLOSE");
        }

        if (GMark.Is(GMsgWar.mSiegeWarData.DataAy[PuzzleStage.Self.mRound].DataAy[mIndex].MK, 1))
            yield return StartCoroutine(CrystalBorn((byte)mTokenID));
        yield return null;
    }

    /// <summary>
    /// Thin wrapper that waits for TokenBorn with the given type.
    /// </summary>
    public IEnumerator CrystalBorn(byte iType)
    {
        yield return StartCoroutine(TokenBorn(iType));
    }

    /// <summary>
    /// 小隊版的Ready動畫
    /// </summary>
    public void DoReady()
    {
        // Dead units skip the ready pose.
        if (mHp <= 0) return;
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Ready));
    }

    /// <summary>
    /// 小隊版的Def動畫
    /// </summary>
    public void DoDef()
    {
        // Dead units skip the defend pose.
        if (mHp <= 0) return;
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Def));
    }

    /// <summary>
    /// BOSS戦會用到的，用來處理副屬性
    /// </summary>
    /// <param name="iItem">BOSS怪獣的Socket設定</param>
    public IEnumerator SetBossNPCID(TPushFightHum iItem)
    {
        // ID 0 returns before anything changes, so the SetActive below always receives true.
        if (iItem.ID == 0)
            yield break;

        this.gameObject.SetActive(!(iItem.ID == 0));
        // The element fields read next must be set by the time base.SetBossNPCID returns, since it
        // is not waited on.
        base.SetBossNPCID(iItem);

        m2DPos.SetActive(true);
        mHitBlood.color = PuzzleConst.EleColor[(int)mElement];
        mSubHitBlood.color = PuzzleConst.EleColor[(int)mSubElement];
        mSubHitBlood2nd.color = PuzzleConst.EleColor[(int)mSubElement2nd];
        foreach (var aHitNum in mHitNum)
            aHitNum.mElement = mElement;
        foreach (var aHitNum in mSubHitNum)
            aHitNum.mElement = mSubElement;
        foreach (var aHitNum in mSubHitNum2nd)
            aHitNum.mElement = mSubElement2nd;
        mMainHitLight.mElement = mElement;
        mSubHitLight.mElement = mSubElement;
        mSubHitLight2nd.mElement = mSubElement2nd;
        foreach (var aHitNum in mContinueAtkNum)
            aHitNum.mElement = mElement;
        foreach (var aHitNum in mContinueAtkSubNum)
            aHitNum.mElement = mSubElement;

        // 怪獣的外觀
        yield return StartCoroutine(BuildAvatar(iItem.ID));
        yield return StartCoroutine(mAvatar.SetWeapon(mWeapon.ID, true));

        // Model scale grows with MBossUI.mBossLv: 650 at level 1, then 800, 950 and 1100, then 100
        // more per level from 1200 at level 5 up to 1700 at level 10; any other level, 0 included,
        // gets 1700.
        Vector3 aScale = new Vector3(650f, 650f, 650f);

        switch (MBossUI.mBossLv)
        {
            case 1:
                aScale = new Vector3(650f, 650f, 650f);
                break;
            case 2:
                aScale = new Vector3(800f, 800f, 800f);
                break;
            case 3:
                aScale = new Vector3(950f, 950f, 950f);
                break;
            case 4:
                aScale = new Vector3(1100f, 1100f, 1100f);
                break;
            case 5:
                aScale = new Vector3(1200f, 1200f, 1200f);
                break;
            case 6:
                aScale = new Vector3(1300f, 1300f, 1300f);
                break;
            case 7:
                aScale = new Vector3(1400f, 1400f, 1400f);
                break;
            case 8:
                aScale = new Vector3(1500f, 1500f, 1500f);
                break;
            case 9:
                aScale = new Vector3(1600f, 1600f, 1600f);
                break;
            case 10:
                aScale = new Vector3(1700f, 1700f, 1700f);
                break;
            default:
                aScale = new Vector3(1700f, 1700f, 1700f);
                break;
        }

        var aMonsterData = TFileMonster.Self.mMonster.FindData(iItem.ID);
        // The body type code is the first two characters of the eBodyAnimes name for the monster's
        // BDT, so that name must be at least two characters long or Substring throws.
        string mBodyAnimStr = ((eBodyAnimes)aMonsterData.BDT).ToString().Substring(0, 2);

        // SC, MB and MG bodies get 50 more on each axis, and 50 more again from level 5: a level 6
        // MB boss ends at 1300 + 50 + 50 = 1400.
        if (mBodyAnimStr == "SC" || mBodyAnimStr == "MB" || mBodyAnimStr == "MG")
        {
            // 第三型, 手臂容易穿帮，放大3%
            aScale += new Vector3(50f, 50f, 50f);
            if (MBossUI.mBossLv >= 5)
                aScale += new Vector3(50f, 50f, 50f);
        }

        // The scale goes on the avatar's role object, which BuildAvatar created above.
        mAvatar.oRole.gameObject.transform.localScale = aScale;
    }
}
