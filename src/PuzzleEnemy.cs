/*
 * Runs one enemy in the puzzle battle. It builds the 3D avatar and a 2D overlay that follows it
 * (blood bar, round counter, element arrows). It counts down to its attack, computes the damage to
 * the player, and plays its attack, death and reward animations. Awake creates every child object
 * hidden; a SetNPCID overload then fills the stats and calls BuildAvatar, which shows the overlay.
 * SubRound lowers mRemainRound, Attack stores damage in mAtkData and the player's hp, and
 * PlayAttack (only at a count of zero) animates those stored values and resets the countdown.
 * GoDie plays the death and a drop chosen from stage data when standalone or from the server
 * message otherwise.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PuzzleEnemy : PuzzleHum
{
    /// <summary>
    /// Length in seconds of the round-number shrink in RoundAnim; FlashCD and the count-up in
    /// TreasureGet reuse it as their time base.
    /// </summary>
    private const float ScaleAnimTime = 0.3f;
    /// <summary>
    /// Backing field of mRemainRound; assign through the property so the label refreshes and
    /// pulses.
    /// </summary>
    private byte _mRemainRound;
    /// <summary>
    /// Countdown value that mRemainRound is reset to after each attack in PlayAttack and when
    /// SetNPCID loads an enemy.
    /// </summary>
    public byte EachRoundAtk;
    /// <summary>
    /// Raised while TokenBorn, TokenGet or GetNpc animate a reward and lowered when each finishes.
    /// </summary>
    public bool mIsAnim;
    public int mTreasureMoney;
    public int mMoney;
    public ushort mTokenID;
    public bool IsDieNotFinish;
    /// <summary>
    /// Boss skills and their hp thresholds, matched by index; among the setters here only the
    /// TFileDMonsterDataC overload fills them, and Attack reads them only when both arrays are
    /// non-null.
    /// </summary>
    public TBossSkill[] mBossSkill;
    public TBossSkillBlood[] mBossSkillBlood;
    public bool mAlyPlayHit;

    public SangoAvatar mAvatar;
    public GameObject m2DPos;
    public UIFilledSprite mBloodSprite;
    public UISprite mBloodBackSprite;
    /// <summary>
    /// Reward models indexed by token slot: Awake fills 1 to 5 with crystals and 11 with the
    /// diamond and leaves the other slots null; mCrystalIdx picks the one TokenBorn and TokenGet
    /// move.
    /// </summary>
    public GameObject[] mCrystal;
    public byte mCrystalIdx;
    public GameObject mTreasure;
    public UILabel mTreasureText;
    public UILabel mRemainRoundText;
    public GameObject mRoundLabel;

    private GameObject mCatchBag;
    private BoxCollider mCollider;
    private GameObject mDropWeapon;

    /// <summary>
    /// Resting scale of the round number; RoundAnim starts it at twice this and shrinks it back.
    /// </summary>
    Vector3 OrigRoundSacle = new Vector3(25, 35, 1);

    private UISprite UpArrow;
    private UISprite DownArrow;


    /// <summary>
    /// Flight time in seconds for TokenGet and GetNpc and the text rise time in TreasureGet; it is
    /// static, so a change affects every enemy.
    /// </summary>
    static public float GetDropTime = 0.5f;

    /// <summary>
    /// Local start and peak of the crystal hop in TokenBorn; their y difference of 100 is the hop
    /// height.
    /// </summary>
    Vector3 TokenOrigPos = Vector3.zero;
    Vector3 TokenHighPos = new Vector3(0, 100, 0);
    /// <summary>
    /// Rest spot of the catch bag: CatchNpc lands it here and GetNpc starts its flight from here.
    /// </summary>
    Vector3 CatchBagOrigPos = new Vector3(0, 40, 0);
    /// <summary>
    /// Local path of the treasure amount label as TreasureGet lifts it from y 80 to y 155.
    /// </summary>
    Vector3 TreasureStart = new Vector3(0, 80, -50);
    Vector3 TreasureEnd = new Vector3(0, 155, -50);
    float TokenBornTime = 0.5f;

    /// <summary>
    /// PlayTouch picks from these at random: the G arrays for MG and LG bodies and the B arrays for
    /// MB and LB, using the Week variants when hp is below 20 percent.
    /// </summary>
    readonly eSangoAnim[] mAnimGWeekTouchAy = new eSangoAnim[] { eSangoAnim.Dizzy, eSangoAnim.Fear, eSangoAnim.Cry, eSangoAnim.Dull };
    readonly eSangoAnim[] mAnimGTouchAy = new eSangoAnim[] { eSangoAnim.Kiss, eSangoAnim.Shy, eSangoAnim.Cheer, eSangoAnim.Pride, eSangoAnim.Smile };
    readonly eSangoAnim[] mAnimBWeekTouchAy = new eSangoAnim[] { eSangoAnim.Dull, eSangoAnim.Fear, eSangoAnim.Orz, eSangoAnim.Dodge };
    readonly eSangoAnim[] mAnimBTouchAy = new eSangoAnim[] { eSangoAnim.Angry, eSangoAnim.Provoke, eSangoAnim.Surprise, eSangoAnim.Salute };

    #region mRemainRound
    /// <summary>
    /// Rounds left before this enemy attacks. Every assignment writes the label and restarts
    /// RoundAnim, even when the value is unchanged; when no label exists, as outside PvE in Awake,
    /// it only stores the value.
    /// </summary>
    public byte mRemainRound
    {
        get
        {
            return _mRemainRound;
        }
        set
        {
            _mRemainRound = value;
            if (mRemainRoundText != null)
            {
                mRemainRoundText.text = value.ToString();
                StartCoroutine(RoundAnim());
            }
        }
    }
    #endregion

    #region interface
    /// <summary>
    /// Builds every child the enemy needs up front and leaves them hidden; BuildAvatar shows them
    /// later. The round label, catch bag, collider and arrows are made only in PvE and stay null in
    /// other modes, which is why Clear, GoDie and BuildAvatar null-check mCollider and mRoundLabel.
    /// </summary>
    protected virtual void Awake()
    {
        mAvatar = this.AddComponent<SangoAvatar>();

        // Puts the enemy under the puzzle wall at a tiny scale and parks it at mEmptyPos until
        // UpdatePos or a drop moves it.
        transform.parent = Puzzle.Self.mWall.transform;
        transform.localScale = new Vector3(0.004F, 0.004F, 0.004F);
        transform.localPosition = mEmptyPos;

        // Screen-space anchor under the UI node that stands in for the 3D body; the blood bar,
        // round label, arrows and target marker hang from it, and Update2DPos keeps it aligned.
        m2DPos = new GameObject();
        m2DPos.name = "Enemy2DPos";
        m2DPos.transform.parent = Puzzle.Self.mUI.FindChild("Emeny");
        m2DPos.transform.localScale = Vector3.one;

        int i;

        // The blood bar prefab supplies mBlood as a slider plus its fill and back sprites;
        // BuildAvatar and SetBossBloodScale later swap the sprite names.
        GameObject vLoad = Resources.Load("Puzzle/MonsterBlood") as GameObject;
        GameObject vNow = GameObject.Instantiate(vLoad) as GameObject;
        mBlood = vNow.GetComponent<UISlider>();
        mBloodSprite = vNow.GetComponentInChildren<UIFilledSprite>();
        mBloodBackSprite = vNow.GetComponentInChildren<UISprite>();
        vNow.transform.parent = m2DPos.transform;
        // The blood bar's depth depends on the 3D NPC setting: z 10 when it is on, z -80 when it
        // is off.
        if (PuzzleConst.Is3DFightNPC)
        {
            vNow.transform.localPosition = new Vector3(0, -12, 10);
        }
        else
        {
            vNow.transform.localPosition = new Vector3(0, -12, -80);
        }
        vNow.transform.localScale = new Vector3(0.5F, 0.5F, 0.5F);
        vNow.SetActive(false);

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            vLoad = Resources.Load("Puzzle/RoundLabel") as GameObject;
            mRoundLabel = GameObject.Instantiate(vLoad) as GameObject;
            mRoundLabel.transform.parent = m2DPos.transform;
            mRoundLabel.transform.localPosition = PuzzleConst.EnemyRoundPos;
            mRoundLabel.transform.localScale = Vector3.one;
            mRemainRoundText = mRoundLabel.FindChild("Num").GetComponent<UILabel>();
            mRoundLabel.SetActive(false);
        }

        // The array has twelve slots so that index 11 can hold the diamond. The loop loads
        // Crystal_01 to Crystal_05 into slots 1 to 5, rotated 270 degrees on x and hidden.
        mCrystal = new GameObject[12];
        mCrystalIdx = 3;
        for (i = 1; i <= 5; ++i)
        {
            vLoad = Resources.Load("Puzzle/Crystal_0" + Convert.ToString(i)) as GameObject;
            mCrystal[i] = GameObject.Instantiate(vLoad) as GameObject;
            mCrystal[i].transform.parent = transform;
            mCrystal[i].transform.localPosition = TokenOrigPos;
            mCrystal[i].transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
            mCrystal[i].SetActive(false);
        }
        //鑽石
        vLoad = Resources.Load("Puzzle/Diamond") as GameObject;
        mCrystal[11] = GameObject.Instantiate(vLoad) as GameObject;
        mCrystal[11].transform.parent = transform;
        mCrystal[11].transform.localPosition = TokenOrigPos;
        mCrystal[11].transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
        mCrystal[11].SetActive(false);

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            vLoad = Resources.Load("Puzzle/catch bag") as GameObject;
            mCatchBag = GameObject.Instantiate(vLoad) as GameObject;
            mCatchBag.transform.parent = transform;
            mCatchBag.transform.localPosition = CatchBagOrigPos;
            mCatchBag.transform.localEulerAngles = Vector3.zero;
            mCatchBag.transform.localScale = new Vector3(80, 80, 80);
            mCatchBag.SetActive(false);
        }
        // The treasure box and its amount label exist in every mode; the label is turned 180
        // degrees on y, and TreasureGet drives its text and position.
        vLoad = Resources.Load("Puzzle/Treasure BOX") as GameObject;
        mTreasure = GameObject.Instantiate(vLoad) as GameObject;
        mTreasure.transform.parent = transform;
        mTreasure.transform.localPosition = Vector3.zero;
        mTreasure.transform.localEulerAngles = Vector3.zero;
        mTreasure.transform.localScale = new Vector3(100f, 100f, 100f);
        mTreasure.SetActive(false);
        vLoad = Resources.Load("Puzzle/Treasure Num") as GameObject;
        vNow = GameObject.Instantiate(vLoad) as GameObject;
        vNow.transform.parent = transform;
        vNow.transform.localPosition = Vector3.zero;
        vNow.transform.localEulerAngles = new Vector3(0, 180, 0);
        vNow.transform.localScale = new Vector3(35, 50, 1);
        vNow.SetActive(false);
        mTreasureText = vNow.GetComponent<UILabel>();

        // The collider starts solid; BuildAvatar makes it a trigger once the enemy is shown, and
        // Clear or DoDieButDoNotClear make it solid again.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            mCollider = this.AddComponent<BoxCollider>();
            mCollider.center = new Vector3(0, 100, 0);
            mCollider.size = new Vector3(100, 200, 100);
            mCollider.isTrigger = false;
        }
        // add EleArrow
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            // Two arrow sprites on the 2D anchor bob with a 0.5 s ping-pong tween: UpArrow at x 15
            // rises to y 39 and DownArrow at x -15 sinks to y 25. SetEleArrow shows them.
            vLoad = Resources.Load("Puzzle/Arrow") as GameObject;
            vNow = GameObject.Instantiate(vLoad) as GameObject;
            UpArrow = vNow.GetComponent<UISprite>();
            UpArrow.gameObject.name = "UpArrow";
            UpArrow.spriteName = "ArrowUp";
            UpArrow.transform.parent = m2DPos.transform;
            UpArrow.transform.localScale = new Vector3(30f, 30f, 1);
            TweenPosition t = UpArrow.gameObject.AddComponent<TweenPosition>();
            t.style = UITweener.Style.PingPong;
            t.duration = 0.5f;
            t.from = new Vector3(15, 32, 0);
            t.to = new Vector3(15, 39, 0);
            UpArrow.gameObject.SetActive(false);

            vLoad = Resources.Load("Puzzle/Arrow") as GameObject;
            vNow = GameObject.Instantiate(vLoad) as GameObject;
            DownArrow = vNow.GetComponent<UISprite>();
            DownArrow.gameObject.name = "DownArrow";
            DownArrow.spriteName = "ArrowDown";
            DownArrow.transform.parent = m2DPos.transform;
            DownArrow.transform.localScale = new Vector3(30f, 30f, 1);
            t = DownArrow.gameObject.AddComponent<TweenPosition>();
            t.style = UITweener.Style.PingPong;
            t.duration = 0.5f;
            t.from = new Vector3(-15, 32, 0);
            t.to = new Vector3(-15, 25, 0);
            DownArrow.gameObject.SetActive(false);
        }

        // The boss skill arrays start empty, so Attack skips the skill roll until the
        // TFileDMonsterDataC setter assigns them.
        mBossSkill = null;
        mBossSkillBlood = null;
    }

    /// <summary>
    /// Shows the arrow for how iEle relates to this enemy's element by Puzzle.GetRelation:
    /// Generation shows the up arrow, Inhibition the down arrow, and any other relation neither. It
    /// never hides an arrow; DisappearEleArrow does that. Nothing happens when no NPC is loaded.
    /// </summary>
    public void SetEleArrow(ePuzzleElement iEle)
    {
        if (mNpcID == 0) return;

        ePuzzleEleRelation rEle = Puzzle.GetRelation(iEle, mElement);
        switch (rEle)
        {
            case ePuzzleEleRelation.Generation:
                UpArrow.gameObject.SetActive(true);
                break;
            case ePuzzleEleRelation.Inhibition:
                DownArrow.gameObject.SetActive(true);
                break;
        }
    }

    public void DisappearEleArrow()
    {
        UpArrow.gameObject.SetActive(false);
        DownArrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Press handler that toggles this enemy as the player's chosen target. It counts only
    /// press-down events, only while the puzzle waits for a drag, and only for a living enemy.
    /// </summary>
    void OnPress(bool aPress)
    {
        if (!aPress) return;
        if (Puzzle.Self.mState != Puzzle.eState.WaitDrag) return;
        if (mHp == 0)
        {
            return;
        }

        // Until the tutorial mark is set, a tap works only in teaching step War_Step_3 and only on
        // enemy index 1 when it is not already the target. A tutorial tap can therefore only
        // select that enemy and never clears it.
        if (!GMark.Is(GManData.mPlayer.GameMark, GMark.eType.CV_WarCPbooleanHumanEnemyBtn_LK))
        {
            if (TNewbieTeachMgr.Self.mUI.mStep != MNewbieTeachUI.TeachStringAyStep.War_Step_3)
            {
                return;
            }

            if (mIndex != 1 || Puzzle.Self.mTargetIdx == mIndex)
            {
                return;
            }
        }

        // Pressing the current target again clears the selection (index -1) and hides the shared
        // marker.
        if (Puzzle.Self.mTargetIdx == mIndex)
        {
            Puzzle.Self.mTargetIdx = -1;
            Puzzle.Self.mTarget.SetActive(false);
            return;
        }
        PlayTouch();

        Puzzle.Self.mTargetIdx = mIndex;
        // Moves the shared target marker under this enemy's 2D anchor, 65 units above it.
        Puzzle.Self.mTarget.transform.parent = m2DPos.transform;
        Puzzle.Self.mTarget.transform.localPosition = new Vector3(0, 65, 0);
        Puzzle.Self.mTarget.transform.localScale = new Vector3(100, 100, 0);
        // Turning the marker off and then on makes Unity run its disable and enable handlers
        // again, even when it was already active over another enemy.
        Puzzle.Self.mTarget.SetActive(false);
        Puzzle.Self.mTarget.SetActive(true);
        if (!GMark.Is(GManData.mPlayer.GameMark, GMark.eType.CV_WarCPbooleanHumanEnemyBtn_LK))
        {
            // During the tutorial, a successful selection moves the user guide on to War_Step_5.
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_5;
        }
    }

    //減回合數
    public IEnumerator SubRound()
    {
        // At zero the count is clamped and nothing else happens, so the byte never wraps to 255 by
        // being decremented below zero.
        if (mRemainRound <= 0)
        {
            mRemainRound = 0;
            yield break;
        }

        //暗眠中
        if (PuzzleSkill.IsHaveBuffEff(this, (int)eBuffIdx.DARK_SLEEPING))
        {
            // With the DARK_SLEEPING buff the countdown is frozen for this turn, and only the
            // defend pose plays.
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Def));
            yield break;
        }

        // The decrement goes through the property, so the label updates and pulses. Example: with
        // EachRoundAtk 3 the count goes 3, 2, then at 1 the enemy walks forward by GetWalkForward
        // over 0.4 s and takes its ready pose; PlayAttack proceeds once the count reaches 0.
        --mRemainRound;
        if (mRemainRound == 1)
        {
            yield return StartCoroutine(Walk(transform.position + new Vector3(0, 0, PuzzleStage.Self.GetWalkForward()), 0.4F));
            PlayReady();
        }
        else if (Puzzle.Self.mStage.mRound == Puzzle.Self.mStage.mStageLen - 1)
        {
            // On the stage's last round (mRound equal to mStageLen - 1) the waiting pose is defend
            // instead of idle.
            PlayDef();
        }
        else
        {
            PlayIdle();
        }
    }

    /// <summary>
    /// Resolves this enemy's attack at once. It decides whether a boss skill fires, fills mAtkData,
    /// and for a damaging hit runs the value through the first PvE player's reductions and
    /// subtracts it from that player's hp. It also sets the shared leader and friend jump flags
    /// that PlayAttack reads to raise the pet buttons. PlayAttack only animates the numbers stored
    /// here.
    /// </summary>
    public void Attack()
    {
        TFileMonsterDataC rData = TFileMonster.Self.mMonster.FindData(mAvatar.mNPCID);
        mAtkData.IsSpAtk = false;

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            int iBossIdx = -1;
            bool useBossSkill = false;

            //是否觸發技能
            if (mBossSkill != null && mBossSkillBlood != null)
            {
                // Current hp as a percent, compared with each skill's BloodChance. Example: 300 of
                // 1000 hp gives 30, so a skill with BloodChance 50 is eligible and one with 20 is
                // not.
                float iHpValue = ((float)mHp / (float)mMaxHp) * 100;
                for (int i = 0; i < mBossSkill.Length; ++i)
                {
                    // In debug mode, a nonzero value from the main UI overwrites the chance and ID
                    // in the skill array itself, so the change stays for later attacks.
                    if (TMainUIManger.Self != null && DefineCenter.sDebugMode && TMainUIManger.Self.mUI.mBossSkillChanceID != 0)
                    {
                        mBossSkill[i].Chance = (ushort)TMainUIManger.Self.mUI.mBossSkillChanceID;
                        mBossSkill[i].ID = 9999;
                        if (mBossSkill[i].Chance != 0)
                            mBossSkillBlood[i].BloodChance = 100;
                    }

                    // Chance is out of 1000: Random.Range(0, 1000) returns 0 to 999, so Chance 150
                    // fires 15 percent of the time. Skills are tried in array order, the hp
                    // threshold must also be met, and the first success wins.
                    if (mBossSkill[i].ID != 0 && mBossSkill[i].Chance != 0 && iHpValue <= mBossSkillBlood[i].BloodChance && UnityEngine.Random.Range(0, 1000) < mBossSkill[i].Chance)
                    {
                        iBossIdx = i;
                        break;
                    }
                }
            }

            if (iBossIdx != -1)
            {
                // The chosen ID goes into mSkill before UseSkill is called. When UseSkill returns
                // false, the attack falls back to a normal hit with skill ID 0.
                mSkill = (ushort)mBossSkill[iBossIdx].ID;
                useBossSkill = UseSkill(true, true);
                if (useBossSkill)
                {
                    mAtkData.IsSpAtk = true;
                    mAtkData.mSkillID = mBossSkill[iBossIdx].ID;
                }
                else
                {
                    mAtkData.IsSpAtk = false;
                    mAtkData.mSkillID = 0;
                }
            }
        }


        // A plain hit puts the full attack value into slot 0. For a skill, the Atk kind keeps the
        // damage UseSkill already wrote. The Skill and Heal kinds zero slot 0 and return, which
        // skips the reductions and the hp change below. Any other kind uses the plain attack
        // value.
        if (!mAtkData.IsSpAtk)
        {
            mAtkData.AtkIdx = 0;
            mAtkData.AtkAfter[0] = mAtk;
        }
        else
        {
            switch (mAtkData.SkillKind)
            {
                case eSkillKind.Atk:
                    //do nothing, already handled in useskill!!
                    break;
                case eSkillKind.Skill:
                    mAtkData.AtkIdx = 0;
                    mAtkData.AtkAfter[0] = 0;
                    return;
                case eSkillKind.Heal:
                    mAtkData.AtkIdx = 0;
                    mAtkData.AtkAfter[0] = 0;
                    return;
                default:
                    mAtkData.AtkIdx = 0;
                    mAtkData.AtkAfter[0] = mAtk;
                    break;
            }
        }

        {
            float iPer;
            // This is evaluated on the player's hp before the hit. If it is true and the hit
            // brings hp to 0, the last block leaves the player at 1 hp.
            bool iIsDrop = Puzzle.Self.mPvEPlayer[0].IsAlmostDeadPassive(Puzzle.Self.mPvEPlayer[0].mHp);
            //0. reduce pet by ele
            {
                // Each reduction turns a fraction into the multiplier 1 - min(1, fraction), and
                // FloorToInt(x + 0.5) rounds half up. Example: attack 100 with an element
                // reduction of 0.25 gives 75; a fraction of 1 or more gives 0. When a reduction
                // applies, the flags record whether the leader or the friend supplied it.
                iPer = 1.0F - Mathf.Min(1.0F, Puzzle.Self.mPvEPlayer[0].GetPvEReduceHitPer(mElement));
                if (iPer != 1.0F)
                {
                    Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].IsLeaderReduceHitPer(mElement);
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].IsFriendReduceHitPer(mElement);
                }
                mAtkData.AtkAfter[0] = Mathf.FloorToInt(mAtkData.AtkAfter[0] * iPer + 0.5F);
            }
            //1. reduce pet by camp
            {
                // Camp reduction works on the previous result: 75 with 0.2 gives FloorToInt(60.5)
                // = 60.
                iPer = 1.0F - Mathf.Min(1.0F, Puzzle.Self.mPvEPlayer[0].GetCampReduceHitPer(mCamp));
                if (iPer != 1.0F)
                {
                    Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].IsLeaderCampReduceHitPer(mCamp);
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].IsFriendCampReduceHitPer(mCamp);
                }
                mAtkData.AtkAfter[0] = Mathf.FloorToInt(mAtkData.AtkAfter[0] * iPer + 0.5F);
            }
            //2. reduce pet by kind
            {
                // Kind reduction works the same way, keyed by this enemy's mKind.
                iPer = 1.0F - Mathf.Min(1.0F, Puzzle.Self.mPvEPlayer[0].GetKindReduceHitPer(mKind));
                if (iPer != 1.0F)
                {
                    Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].IsLeaderKindReduceHitPer(mKind);
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].IsFriendKindReduceHitPer(mKind);
                }
                mAtkData.AtkAfter[0] = Mathf.FloorToInt(mAtkData.AtkAfter[0] * iPer + 0.5F);
            }
            //3. reduce pet by item
            {
                // The BigAvoid item buff is another multiplier, but it leaves the jump flags
                // untouched.
                iPer = (1.0F - Mathf.Min(1.0F, Puzzle.Self.mPvEPlayer[0].mBuff[(int)eBuffIdx.BigAvoid]));
                mAtkData.AtkAfter[0] = Mathf.FloorToInt(mAtkData.AtkAfter[0] * iPer + 0.5F);
            }
            //4. reduce pet by tile
            {
                // SmallAvoid is a flat amount, rounded half up and subtracted from the damage;
                // damage that is not above it becomes 0. Example: 60 against 10.4 gives 50, and 60
                // against 60 or more gives 0.
                iPer = Puzzle.Self.mPvEPlayer[0].mBuff[(int)eBuffIdx.SmallAvoid];
                if (mAtkData.AtkAfter[0] > iPer)
                {
                    mAtkData.AtkAfter[0] -= Mathf.FloorToInt(iPer + 0.5F);
                }
                else
                {
                    mAtkData.AtkAfter[0] = 0;
                }
            }
            //5. ele buf(Original:Tile Conbo)
            {
                // Element buff multiplier from GetPvEBufReduceHitPer; it sets no jump flags.
                iPer = 1.0F - Mathf.Min(1.0F, Puzzle.Self.mPvEPlayer[0].GetPvEBufReduceHitPer(mElement));
                mAtkData.AtkAfter[0] = Mathf.FloorToInt(mAtkData.AtkAfter[0] * iPer + 0.5F);
            }
            //6. reduce by passive
            {
                // The passive BigAvoid always applies. BigAvoidF applies on top of it only while
                // the player is at full hp. The leader and friend passive arrays feed the jump
                // flags.
                iPer = 1.0F - Mathf.Min(1.0F, Puzzle.Self.mPvEPlayer[0].mPassive[(int)eBuffIdx.BigAvoid]);
                if (iPer != 1.0F)
                {
                    Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[(int)eBuffIdx.BigAvoid];
                    Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[(int)eBuffIdx.BigAvoid];
                }
                mAtkData.AtkAfter[0] = Mathf.FloorToInt(mAtkData.AtkAfter[0] * iPer + 0.5F);
                if (Puzzle.Self.mPvEPlayer[0].mHp == Puzzle.Self.mPvEPlayer[0].mMaxHp)
                {
                    iPer = 1.0F - Mathf.Min(1.0F, Puzzle.Self.mPvEPlayer[0].mPassive[(int)eBuffIdx.BigAvoidF]);
                    if (iPer != 1.0F)
                    {
                        Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[(int)eBuffIdx.BigAvoidF];
                        Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[(int)eBuffIdx.BigAvoidF];
                    }
                    mAtkData.AtkAfter[0] = Mathf.FloorToInt(mAtkData.AtkAfter[0] * iPer + 0.5F);
                }
            }
            // Damage lands here, before any animation, and RandomFightBack receives the final
            // number.
            Puzzle.Self.mPvEPlayer[0].mHp -= mAtkData.AtkAfter[0];
            Puzzle.Self.mPvEPlayer[0].RandomFightBack(mIndex, mAtkData.AtkAfter[0]);

            // Hp is clamped at 0. The recover roll runs only when hp is still zero or more after
            // the hit.
            if (Puzzle.Self.mPvEPlayer[0].mHp < 0)
            {
                Puzzle.Self.mPvEPlayer[0].mHp = 0;
            }
            else
            {
                Puzzle.Self.mPvEPlayer[0].BeHitRndRecover();
            }

            // A hit that brought hp to 0 leaves 1 hp when the passive was active before the hit,
            // and raises the jump flags for the Null142 passive.
            if (Puzzle.Self.mPvEPlayer[0].mHp == 0 && iIsDrop)
            {
                Puzzle.Self.mIsAskLeaderJump |= Puzzle.Self.mPvEPlayer[0].mLeaderPassive[(int)eBuffIdx.Null142];
                Puzzle.Self.mIsAskFriendJump |= Puzzle.Self.mPvEPlayer[0].mFriendPassive[(int)eBuffIdx.Null142];
                Puzzle.Self.mPvEPlayer[0].mHp = 1;
            }
        }
    }

    /// <summary>
    /// Animates the attack that Attack computed. It reads mAtkData for the skill kind, target and
    /// damage slots, so it shows whatever Attack last stored. It proceeds only when mRemainRound is
    /// 0, and it first resets the countdown to EachRoundAtk.
    /// </summary>
    public IEnumerator PlayAttack()
    {
        if (mRemainRound > 0)
            yield break;

        mRemainRound = EachRoundAtk;

        // The attack light starts 0.17 above the 2D anchor and 0.1 toward the camera. It flies to
        // the player's blood bar at that same depth, or to the healed ally for a Heal skill.
        Vector3 aSour = m2DPos.transform.position + new Vector3(0, 0, -0.1F);
        aSour = new Vector3(aSour.x, aSour.y + 0.17F, aSour.z);
        Vector3 aDest;
        if (mAtkData.SkillKind != eSkillKind.Heal)
        {
            aDest = Puzzle.Self.mPvEPlayer[0].BloodPos();
            aDest = new Vector3(aDest.x, aDest.y, aSour.z);
        }
        else
        {
            Vector3 vPos = mFriend[mAtkData.AtkIdx].transform.position;
            aDest = new Vector3(vPos.x, vPos.y, vPos.z);
        }

        // Each enemy index owns one attack light, tinted here with this enemy's element.
        Puzzle.Self.mAtkLight[mIndex].mElement = mElement;

        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(mAvatar.mNPCID);
        eSangoAnim aAnim = eSangoAnim.Atk1;
        // Outside the last round, SC bodies draw from all attack animations and other bodies from
        // the normal ones; on the last round every body draws from all. The pick is uniform
        // because Random.Range with int bounds excludes the upper bound.
        if (Puzzle.Self.mStage.mRound != Puzzle.Self.mStage.mStageLen - 1)
        {
            eSangoAnim[] aAtkAnim = mAvatar.GetNormalAtkAnimAry();
            switch (mAvatar.mBodyType)
            {
                case "LB":
                case "LG":
                case "MB":
                case "MG":
                    aAtkAnim = mAvatar.GetNormalAtkAnimAry();
                    break;
                case "SC":
                    aAtkAnim = mAvatar.GetAllAtkAnimAry();
                    break;
            }
            aAnim = aAtkAnim[UnityEngine.Random.Range(0, aAtkAnim.Length)];
        }
        if (Puzzle.Self.mStage.mRound == Puzzle.Self.mStage.mStageLen - 1)
        {
            eSangoAnim[] aAtkAnim = mAvatar.GetAllAtkAnimAry();
            aAnim = aAtkAnim[UnityEngine.Random.Range(0, aAtkAnim.Length)];
        }

        float aSpeed = 1.0F;
        // SiegePvE starts the animation at normal speed and moves on without waiting for it.
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            aSpeed = 1.0F;
            StartCoroutine(mAvatar.PlayAnim(aAnim, 0, aSpeed));
        }
        else
        {
            Vector3 aOldPos = Puzzle.Self.m3DCamera.transform.position;
            // A special attack runs a camera cut. It slides and fades, shows the skill name, and
            // hides the UI and 2D camera. It parents the 3D camera to this enemy at the boss
            // position for the war's FOV and waits for the full animation, then undoes each step.
            // Update2DPos does nothing while the camera is parented, so it is called again after
            // the restore.
            if (mAtkData.IsSpAtk)
            {
                yield return StartCoroutine(Puzzle.Self.PlayChgPlane(new Vector3(670, 0, 0), new Vector3(0, 0, 0), 0.15F));
                yield return StartCoroutine(Puzzle.Self.ChgPlaneFade(false, 0.5F));
                yield return StartCoroutine(Puzzle.Self.mBossSkillName.SetBossSkillName(mAtkData.mSkillID));

                Puzzle.Self.mUI.gameObject.SetActive(false);
                Puzzle.Self.m3DCamera.transform.parent = transform;
                TFileWarDataC aData = TFileWar.Self.mWar.FindData(TFileWar.sNowWarID);
                Puzzle.Self.m3DCamera.transform.localPosition = PuzzleConst.WarCameraControl[(int)aData.Fov].BossPos;
                Puzzle.Self.m3DCamera.transform.localEulerAngles = PuzzleConst.mBossAtkCameraRot;
                Puzzle.Self.m3DCamera.rect = new Rect(0, 0, 1, 1);
                mAvatar.SetBossParticleVisible(true);
                Puzzle.Self.m2DCamera.gameObject.SetActive(false);
                yield return StartCoroutine(mAvatar.PlayAnim(aAnim, 0, aSpeed));
                mAvatar.SetBossParticleVisible(false);
                Puzzle.Self.m2DCamera.gameObject.SetActive(true);
                yield return StartCoroutine(Puzzle.Self.PlayChgPlane(new Vector3(670, 0, 0), new Vector3(0, 0, 0), 0.15F));
                // Unparenting comes first so that aOldPos, a world position, is applied in world
                // space.
                Puzzle.Self.m3DCamera.transform.parent = null;
                Puzzle.Self.m3DCamera.transform.localPosition = aOldPos;
                Puzzle.Self.m3DCamera.transform.localEulerAngles = PuzzleConst.WalkRot;
                Puzzle.Self.m3DCamera.rect = PuzzleConst.WalkViewPort;
                Puzzle.Self.mUI.gameObject.SetActive(true);
                Update2DPos();
                yield return StartCoroutine(Puzzle.Self.ChgPlaneFade(false, 0.5F));
            }
            else
            {
                // Normal hits play at double speed unless auto play is on, and they are not
                // awaited, so the light flies while the animation plays.
                if (!Puzzle.Self.mIsPvEAutoPlay)
                {
                    aSpeed = 2.0F;
                }
                StartCoroutine(mAvatar.PlayAnim(aAnim, 0, aSpeed));
            }
        }
        yield return StartCoroutine(Puzzle.Self.mAtkLight[mIndex].DoJumpMove(aSour, aDest, Puzzle.Self.mAtkLightTime));
        if (mAtkData.IsSpAtk)
        {
            // Skill damage may spread over six slots, so the loss shown is their sum; a Heal shows
            // no loss on the player. A plain hit shows slot 0.
            int aAtkAfter = mAtkData.AtkAfter[0] + mAtkData.AtkAfter[1] + mAtkData.AtkAfter[2] + mAtkData.AtkAfter[3] + mAtkData.AtkAfter[4] + mAtkData.AtkAfter[5];
            if (mAtkData.SkillKind != eSkillKind.Heal)
            {
                StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-aAtkAfter));
            }
        }
        else
        {
            StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-mAtkData.AtkAfter[0]));
        }
        StartCoroutine(Puzzle.Self.mMusic.PlayEffFormStream("Under_attack.mp3"));

        // 受傷退後
        StartCoroutine(Puzzle.Self.mPvEPlayer[0].DoShockBlood());
        // The hit panel kind is the remaining hp in tenths, capped at 9. Example: 450 of 1000 hp
        // gives 4; full hp gives 10, which is capped to 9.
        int iKind = Mathf.Min((int)((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 10.0f), 9);
        StartCoroutine(Puzzle.Self.HitedPanelAppear(0, Puzzle.Self.mJumpHitTime, iKind));

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (PuzzleConst.Is3DFightNPC)
            {
                Puzzle.Self.JPSetAllPetAnim(eSangoAnim.Hited);
            }
            if (PuzzleConst.IsEleChange)
            {
                Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.Hit);
            }
        }

        // Only a blood bar refresh is requested here; the hp itself already changed in Attack.
        Puzzle.Self.mPvEPlayer[0].mRequestUpdateBlood = true;

        #region new JumpPanel jump
        // The leader's button (the first) or the friend's button (the last) rises when one of
        // their reductions applied during Attack. The coroutine then waits for the rise plus half
        // a second before resetting the pet poses.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (Puzzle.Self.mIsAskLeaderJump)
            {
                StartCoroutine(Puzzle.Self.mPetBtn[0].UpBtn(Puzzle.mBloodMoveTime));
            }
            if (Puzzle.Self.mIsAskFriendJump)
            {
                StartCoroutine(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].UpBtn(Puzzle.mBloodMoveTime));
            }
            yield return new WaitForSeconds(Puzzle.mBloodMoveTime + 0.5F);
        }
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (PuzzleConst.Is3DFightNPC)
            {
                Puzzle.Self.JPSetAllPetAnim(eSangoAnim.Ready);
            }
            if (PuzzleConst.IsEleChange)
            {
                Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.None);
            }
        }
        #endregion

        // Returns to the formation spot with a short hop (height 0.05 over 1 s) that is not
        // awaited.
        StartCoroutine(JumpBack(GetOrigPos(), 0.05F, 1.0F));
    }


    /// <summary>
    /// Pulses the round label. It starts at twice the resting scale and shrinks linearly to rest
    /// over ScaleAnimTime. Example: a resting x of 25 starts at 50 and loses 25 / 0.3, about 83 per
    /// second. The final assignment removes any overshoot from the last frame's step.
    /// </summary>
    public IEnumerator RoundAnim()
    {
        mRemainRoundText.transform.localScale = OrigRoundSacle * 2;
        Vector3 aSacleV = -OrigRoundSacle / ScaleAnimTime;
        float aTime = 0;
        yield return true;
        while (aTime < ScaleAnimTime)
        {
            aTime += Time.deltaTime;
            mRemainRoundText.transform.localScale += aSacleV * Time.deltaTime;
            yield return true;
        }
        mRemainRoundText.transform.localScale = OrigRoundSacle;
    }

    /// <summary>
    /// Flashes the round label by driving its green and blue channels with FunMono.Sin values up
    /// and back down, while red and alpha stay at 1. It loops while an NPC is loaded. Each half
    /// lasts 0.3 s times the remaining rounds capped at 5, so the flash quickens as the attack
    /// nears: 1.5 s at 5 or more rounds, 0.3 s at 1.
    /// </summary>
    public IEnumerator FlashCD()
    {
        if (mRemainRoundText == null)
        {
            yield break;
        }

        float aTime = ScaleAnimTime;
        Color aColor = new Color(1.0F, 1.0F, 1.0F, 1.0F);
        while (mNpcID != 0)
        {
            foreach (float aSin in FunMono.Sin(0, 90, aTime * Mathf.Min(mRemainRound, 5)))
            {
                aColor.g = aSin;
                aColor.b = aSin;
                mRemainRoundText.color = aColor;
                yield return true;
            }
            foreach (float aSin in FunMono.Sin(90, 0, aTime * Mathf.Min(mRemainRound, 5)))
            {
                aColor.g = aSin;
                aColor.b = aSin;
                mRemainRoundText.color = aColor;
                yield return true;
            }
        }
    }

    /// <summary>
    /// Plays the death, hides the overlay, then resolves the drop. Death speed by case: PvE with
    /// auto play uses 0.8 on the last round and 1.0 otherwise. PvE without auto play uses 1.0 on
    /// the last round and 2.0 otherwise. Other modes use 1.0.
    /// </summary>
    public override IEnumerator GoDie()
    {
        if (mRoundLabel != null)
        {
            mRoundLabel.SetActive(false);
        }
        if (mAvatar.IsPlaying(eSangoAnim.Hited))
        {
            //若敵人是被打死的，應等待被打完才可執行播死亡動畫
            yield return true;
        }

        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (Puzzle.Self.mIsPvEAutoPlay)
            {
                if (Puzzle.Self.mStage.mRound == Puzzle.Self.mStage.mStageLen - 1)
                {
                    mAvatar.StopAnim();
                    yield return StartCoroutine(mAvatar.CoPlayAnimSpeed(eSangoAnim.Die, 0.8F));
                }
                else
                {
                    mAvatar.StopAnim();
                    yield return StartCoroutine(mAvatar.CoPlayAnimSpeed(eSangoAnim.Die, 1.0F));
                }
            }
            else
            {
                if (Puzzle.Self.mStage.mRound == Puzzle.Self.mStage.mStageLen - 1)
                {
                    mAvatar.StopAnim();
                    yield return StartCoroutine(mAvatar.CoPlayAnimSpeed(eSangoAnim.Die, 1.0F));
                }
                else
                {
                    mAvatar.StopAnim();
                    yield return StartCoroutine(mAvatar.CoPlayAnimSpeed(eSangoAnim.Die, 2.0F));
                }
            }
        }
        else
        {
            mAvatar.StopAnim();
            yield return StartCoroutine(mAvatar.CoPlayAnimSpeed(eSangoAnim.Die, 1.0F));
        }
        // The shrink runs alongside the rest. DoDieButDoNotClear hides the overlay but keeps the
        // body, and UpdatePos snaps the body to its formation spot before the drop plays there.
        StartCoroutine(DieScale(2));
        DoDieButDoNotClear();
        UpdatePos();

        // The drop comes from the local stage table when running standalone and from the server
        // war message otherwise.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (CSystem.sStandaloneFlag)
            {
                yield return StartCoroutine(DoDisConnectPvEDrop());
            }
            else
            {
                yield return StartCoroutine(DoConnectPvEDrop());
            }
        }
        // SiegePvE online drops need the PuzzlePvPEnemy subclass; for any other runtime type the
        // cast throws InvalidCastException.
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE && !CSystem.sStandaloneFlag)
        {
            yield return StartCoroutine(((PuzzlePvPEnemy)this).DoConnectPvPDrop());
        }
    }

    /// <summary>
    /// Shrinks the avatar to 80 percent of its current scale over iTime seconds, and stops early if
    /// the role object is gone. The shadow receives the avatar's scale, not a scaled copy of its
    /// own.
    /// </summary>
    private IEnumerator DieScale(float iTime)
    {
        if (mAvatar.oRole == null) yield break;

        Vector3 aSour = mAvatar.oRole.transform.localScale;
        Vector3 aDest = aSour * 0.8f;

        foreach (Vector3 aScale in FunMono.Line(aSour, aDest, iTime))
        {
            if (mAvatar.oRole == null)
                break;

            mAvatar.oRole.transform.localScale = aScale;
            mAvatar.mShadow.transform.localScale = aScale;
            yield return null;
        }
    }

    /// <summary>
    /// Reports whether this enemy drops anything, split by mode and connection the same way as the
    /// drop step in GoDie. It returns false in other modes and in standalone SiegePvE.
    /// </summary>
    bool IsDrop()
    {
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (CSystem.sStandaloneFlag)
            {
                return IsDisConnectPvEDrop();
            }
            else
            {
                return IsConnectPvEDrop();
            }
        }
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE && !CSystem.sStandaloneFlag)
        {
            return ((PuzzlePvPEnemy)this).IsConnectPvPDrop();
        }
        return false;
    }

    bool IsDisConnectPvEDrop()
    {
        // Drop code from the stage data for the current round and this enemy's index; any nonzero
        // code counts as a drop.
        return PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Drop != 0;
    }

    IEnumerator DoDisConnectPvEDrop()
    {
        // Drop 2 catches the NPC, 1 shows a closed treasure box, and any other value parks the
        // enemy at mEmptyPos.
        switch (PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Drop)
        {
            case 2:
                yield return StartCoroutine(CatchNpc());
                break;
            case 1:
                mTreasure.SetActive(true);
                mTreasure.animation.Play("Treasure BOX CLOSE");
                break;
            default:
                transform.localPosition = mEmptyPos;
                break;
        }
    }

    bool IsConnectPvEDrop()
    {
        // MK from the server data for the current round and this index; any nonzero value counts
        // as a drop.
        return GMsgWar.mData.DataAy[PuzzleStage.Self.mRound].DataAy[mIndex].MK != 0;
    }

    IEnumerator DoConnectPvEDrop()
    {
        // The two marks are tested independently, so an enemy with both shows the treasure and
        // then also runs the second branch. In mIsLubuWar the second mark shows the treasure
        // instead of a catch.
        if (GMark.Is(GMsgWar.mData.DataAy[PuzzleStage.Self.mRound].DataAy[mIndex].MK, 0))
        {
            //0:Treasure
            TreasureAppear();
        }
        if (GMark.Is(GMsgWar.mData.DataAy[PuzzleStage.Self.mRound].DataAy[mIndex].MK, 1))
        {
            //1:Crystal
            //1:NPC
            if (GMsgWar.mIsLubuWar)
            {
                TreasureAppear();
            }
            else
            {
                yield return StartCoroutine(CatchNpc());
            }
        }
    }

    /// <summary>
    /// Shows a reward model and hops it up 100 units and down over TokenBornTime. iIndex maps to a
    /// slot: 1 to 3, 2 to 5, 3 to 1, 4 to 2, 5 to 4, and 11 to the diamond in 11. Any other value
    /// waits one frame and then reuses the slot already in mCrystalIdx.
    /// </summary>
    public IEnumerator TokenBorn(byte iIndex)
    {
        switch (iIndex)
        {
            case 1:
                mCrystalIdx = 3;
                break;
            case 2:
                mCrystalIdx = 5;
                break;
            case 3:
                mCrystalIdx = 1;
                break;
            case 4:
                mCrystalIdx = 2;
                break;
            case 5:
                mCrystalIdx = 4;
                break;
            case 11:
                mCrystalIdx = 11;
                break;
            default:
                yield return null;
                break;
        }
        mIsAnim = true;
        mCrystal[mCrystalIdx].transform.localPosition = TokenOrigPos;
        mCrystal[mCrystalIdx].gameObject.SetActive(true);
        // The game panel is refreshed as soon as the model is shown, before the hop starts.
        Puzzle.Self.mGamePanel.Refresh();
        yield return null;
        float aHigh = TokenHighPos.y - TokenOrigPos.y;
        foreach (float aSin in FunMono.Sin(0, 180, TokenBornTime))
        {
            mCrystal[mCrystalIdx].transform.localPosition = TokenOrigPos + new Vector3(0, aHigh * aSin, 0);
            yield return null;
        }
        mIsAnim = false;
    }

    /// <summary>
    /// Flies the current crystal from the enemy to the UI token counter along a quadratic curve in
    /// GetDropTime seconds. It then hides the crystal, parks the enemy at mEmptyPos and adds one to
    /// the token count.
    /// </summary>
    public IEnumerator TokenGet()
    {
        mIsAnim = true;
        mCrystal[mCrystalIdx].transform.localPosition = TokenOrigPos;
        yield return true;
        Vector3 aSour = mCrystal[mCrystalIdx].transform.position + new Vector3(0, 0, -0.1F);
        // The counter's 2D position passes through screen space back into a 3D world point at the
        // crystal's distance from the 3D camera, so start and end share a depth. The curve's
        // control point sits at the start's x and z and at the higher of the two heights.
        Vector3 aDest = Puzzle.Self.mTokenNumText.gameObject.transform.position;
        aDest = Puzzle.Self.m2DCamera.WorldToScreenPoint(aDest);
        aDest = Puzzle.Self.m3DCamera.ScreenToWorldPoint(new Vector3(aDest.x, aDest.y, Vector3.Distance(Puzzle.Self.m3DCamera.transform.position, aSour)));
        Vector3 aCurvePos = new Vector3(aSour.x, Mathf.Max(aSour.y, aDest.y), aSour.z);

        float aTime = 0.0F;
        yield return false;
        while (aTime < GetDropTime)
        {
            aTime += Time.deltaTime;
            // aTime / GetDropTime can pass 1 on the last frame; the assignment after the loop puts
            // the crystal exactly on the target.
            mCrystal[mCrystalIdx].transform.position = Extension.QuBezier(aSour, aDest, aCurvePos, aTime / GetDropTime);
            yield return false;
        }
        mCrystal[mCrystalIdx].transform.position = aDest;
        mCrystal[mCrystalIdx].gameObject.SetActive(false);
        transform.localPosition = mEmptyPos;
        Puzzle.Self.mTokenNum++;

        mIsAnim = false;
    }

    /// <summary>
    /// Captures a defeated enemy. The shared catch light moves onto this enemy, and the bag drops
    /// from y 100 to its rest spot over TokenBornTime. Clear then removes the avatar and overlay,
    /// and once the bag's idle clip ends the bag plays its next clip. GetNpc later flies the bag to
    /// the counter.
    /// </summary>
    public IEnumerator CatchNpc()
    {
        Puzzle.Self.mCatchBagLight.transform.parent = transform;
        Puzzle.Self.mCatchBagLight.transform.localPosition = Vector3.zero;
        Puzzle.Self.mCatchBagLight.transform.localScale = Vector3.one * 2;
        Puzzle.Self.mCatchBagLight.SetActive(true);

        StartCoroutine(Puzzle.Self.mMusic.PlayEffFormStream("Get_NPC.mp3"));
        mCatchBag.transform.localPosition = new Vector3(0, 100, 0);
        mCatchBag.transform.localEulerAngles = Vector3.zero;
        mCatchBag.SetActive(true);
        mCatchBag.animation.Play("catch idle");

        foreach (Vector3 aPos in FunMono.Line(new Vector3(0, 100, 0), CatchBagOrigPos, TokenBornTime))
        {
            mCatchBag.transform.localPosition = aPos;
            yield return null;
        }
        // Clear runs while the bag covers the spot, and it does nothing if mNpcID is already 0.
        Clear();

        while (mCatchBag.animation.IsPlaying("catch idle")) yield return null;

        Puzzle.Self.mCatchBagLight.SetActive(false);
        mCatchBag.transform.localEulerAngles = Vector3.zero;
        mCatchBag.animation.Play("catch tune on");
    }

    /// <summary>
    /// Same flight as TokenGet, but for the catch bag, which is hidden at the end; unlike TokenGet
    /// it leaves the enemy where it stands.
    /// </summary>
    public IEnumerator GetNpc()
    {
        mIsAnim = true;
        mCatchBag.transform.localPosition = CatchBagOrigPos;
        yield return true;
        Vector3 aSour = mCatchBag.transform.position;
        Vector3 aDest = Puzzle.Self.mTokenNumText.gameObject.transform.position;
        aDest = Puzzle.Self.m2DCamera.WorldToScreenPoint(aDest);
        aDest = Puzzle.Self.m3DCamera.ScreenToWorldPoint(new Vector3(aDest.x, aDest.y, Vector3.Distance(Puzzle.Self.m3DCamera.transform.position, aSour)));
        Vector3 aCurvePos = new Vector3(aSour.x, Mathf.Max(aSour.y, aDest.y), aSour.z);

        float aTime = 0.0F;
        yield return false;
        while (aTime < GetDropTime)
        {
            aTime += Time.deltaTime;
            mCatchBag.transform.position = Extension.QuBezier(aSour, aDest, aCurvePos, aTime / GetDropTime);
            yield return false;
        }
        mCatchBag.transform.position = aDest;
        mCatchBag.gameObject.SetActive(false);
        Puzzle.Self.mTokenNum++;

        mIsAnim = false;
    }

    /// <summary>
    /// Shows the closed treasure box. In mIsLubuWar the token count rises here, and TreasureGet
    /// then only hides the box, so the reward is counted once.
    /// </summary>
    void TreasureAppear()
    {
        mTreasure.SetActive(true);
        mTreasure.animation.Play("Treasure BOX CLOSE");
        if (GMsgWar.mIsLubuWar)
        {
            //呂布戰 顯示戰利品
            Puzzle.Self.mTokenNum++;
        }
    }

    /// <summary>
    /// Opens the box and shows the amount. The number counts from 0 to aMoney over ScaleAnimTime
    /// while the label rises over GetDropTime; both are then hidden and the enemy parks at
    /// mEmptyPos.
    /// </summary>
    public IEnumerator TreasureGet(int aMoney)
    {
        if (GMsgWar.mIsLubuWar)
        {
            mTreasure.SetActive(false);
            yield break;
        }
        float aTime = GetDropTime;

        mTreasure.SetActive(true);
        mTreasureText.gameObject.SetActive(true);
        mTreasure.animation.Play("Treasure BOX OPEN");
        StartCoroutine(TreasureMove(aMoney, ScaleAnimTime));

        foreach (Vector3 aPos in FunMono.Line(TreasureStart, TreasureEnd, aTime))
        {
            mTreasureText.transform.localPosition = aPos;
            yield return true;
        }
        mTreasure.SetActive(false);
        mTreasureText.gameObject.SetActive(false);
        transform.localPosition = mEmptyPos;
    }

    public IEnumerator TreasureMove(int aMoney, float aTime)
    {
        // Each value FunMono.Line yields is shown with a leading plus sign, one step per frame.
        foreach (int aM in FunMono.Line(0, aMoney, aTime))
        {
            mTreasureText.text = "+" + aM.ToString();
            yield return true;
        }
    }

    /// <summary>
    /// Moves the enemy in a straight line to aDest over aTime with the walk animation. It turns to
    /// the camera and moves the 2D anchor every frame, and returns to idle only if the enemy is
    /// still alive.
    /// </summary>
    public IEnumerator Walk(Vector3 aDest, float aTime)
    {
        Vector3 aSour = transform.position;
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Walk));
        foreach (Vector3 aPos in FunMono.Line(aSour, aDest, aTime))
        {
            transform.position = aPos;
            FaceCamera();
            Update2DPos();
            yield return true;
        }
        if (mHp > 0)
        {
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Idle));
        }
    }

    /// <summary>
    /// Hops along FunMono.SinY with peak aHigh, ending early if the puzzle singleton is gone. It
    /// settles into PlayIdle only if the enemy is still alive.
    /// </summary>
    public IEnumerator JumpBack(Vector3 aDest, float aHigh, float aTime)
    {
        Vector3 aSour = transform.position;
        StartCoroutine(mAvatar.PlayAnimTime(eSangoAnim.Jump, aTime));
        foreach (Vector3 aPos in FunMono.SinY(aSour, aDest, aHigh, aTime))
        {
            if (Puzzle.Self == null)
            {
                yield break;
            }
            transform.position = aPos;
            FaceCamera();
            Update2DPos();
            yield return true;
        }
        if (mHp > 0)
        {
            PlayIdle();
        }
    }

    #endregion

    #region UI tools

    public void CloseAllEleLight()
    {
    }
    #endregion

    #region interface

    /// <summary>
    /// Below 20 percent hp the weak pose replaces ready; at hp 0 the test is skipped and ready
    /// plays. Example: 150 of 1000 is 0.15, so weak plays.
    /// </summary>
    public void PlayReady()
    {
        if (mHp != 0 && ((float)mHp / (float)mMaxHp) < 0.2f)
        {
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Weak));
            return;
        }
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Ready));
    }

    /// <summary>
    /// Uses the same 20 percent threshold, but plays nothing at hp 0, leaving the death or current
    /// animation alone.
    /// </summary>
    public void PlayIdle()
    {
        if (mHp != 0)
        {
            if ((float)mHp / (float)mMaxHp < 0.2f)
            {
                StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Weak));
                return;
            }
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Idle));
        }
    }

    /// <summary>
    /// Plays weak below 20 percent hp and nothing at hp 0.
    /// </summary>
    public void PlayDef()
    {
        if (mHp != 0)
        {
            if ((float)mHp / (float)mMaxHp < 0.2f)
            {
                StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Weak));
                return;
            }
            //不死、幽魔族NPC防禦動作用idle
            if (mAvatar.mBodyType == "SC")
            {
                StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Idle));
            }
            else
            {
                StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Def));
            }
        }
    }

    /// <summary>
    /// Plays a tap reaction by body type. SC always plays its touch clip, even at 0 hp. MG/LG and
    /// MB/LB pick at random from their arrays, using the weak array below 20 percent hp, and play
    /// nothing at 0 hp. Other body types play nothing.
    /// </summary>
    public void PlayTouch()
    {
        if (mAvatar.mBodyType == "SC")
        {
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Playertouch));
            return;
        }
        else if (mAvatar.mBodyType == "MG" || mAvatar.mBodyType == "LG")
        {
            if (mHp != 0)
            {
                if ((float)mHp / (float)mMaxHp < 0.2f)
                {
                    int iSex = UnityEngine.Random.Range(0, mAnimGWeekTouchAy.Length);
                    StartCoroutine(mAvatar.PlayAnim(mAnimGWeekTouchAy[iSex]));
                    return;
                }
                int aSex = UnityEngine.Random.Range(0, mAnimGTouchAy.Length);
                StartCoroutine(mAvatar.PlayAnim(mAnimGTouchAy[aSex]));
                return;
            }
        }
        else if (mAvatar.mBodyType == "MB" || mAvatar.mBodyType == "LB")
        {
            if (mHp != 0)
            {
                if ((float)mHp / (float)mMaxHp < 0.2f)
                {
                    int iSex = UnityEngine.Random.Range(0, mAnimBWeekTouchAy.Length);
                    StartCoroutine(mAvatar.PlayAnim(mAnimBWeekTouchAy[iSex]));
                    return;
                }
                int aSex = UnityEngine.Random.Range(0, mAnimBTouchAy.Length);
                StartCoroutine(mAvatar.PlayAnim(mAnimBTouchAy[aSex]));
                return;
            }
        }
    }

    //戰鬥副本怪
    public virtual IEnumerator SetNPCID(TSaveItem aItem)
    {
        // ID 0 marks an empty slot: the coroutine ends without touching stats or visibility.
        if (aItem.ID == 0)
        {
            yield break;
        }

        gameObject.SetActive(true);

        base.SetNPCID(aItem);
        m2DPos.SetActive(true);

        // In PvE the attack interval is random, and Random.Range with int bounds excludes the
        // upper one: 2 to 5 on the last round, 6 to 11 otherwise. In other modes EachRoundAtk
        // keeps its previous value.
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            if (Puzzle.Self.mStage.mRound == Puzzle.Self.mStage.mStageLen - 1)
            {
                EachRoundAtk = (byte)UnityEngine.Random.Range(2, 6);
            }
            else
            {
                EachRoundAtk = (byte)UnityEngine.Random.Range(6, 12);
            }
        }

        mRemainRound = EachRoundAtk;

        yield return StartCoroutine(BuildAvatar(aItem.ID));
    }

    /// <summary>
    /// Preloads the model and then the weapon for this data in sequence through SangoAvatar,
    /// without building the avatar.
    /// </summary>
    public IEnumerator PreLoadNpcID(TFileMMonDataC aData)
    {
        yield return StartCoroutine(SangoAvatar.PreLoadNpcID(aData.MID));
        yield return StartCoroutine(SangoAvatar.PreLoadWeapon(aData.WID));
    }

    //世界魔王怪
    public IEnumerator PreLoadNpcID(TFileDMonsterDataC aData)
    {
        yield return StartCoroutine(SangoAvatar.PreLoadNpcID(aData.MID));
        yield return StartCoroutine(SangoAvatar.PreLoadWeapon(aData.WID));
    }

    /// <summary>
    /// aPower is a percentage applied to attack, hp and defence, each floored. Example: aPower 150
    /// with ATK 200 gives 300. The first countdown is ATR, and later ones use EachRoundAtk.
    /// EachRoundAtk is random from 2 to ATR, because Random.Range excludes ATR + 1, and it is 2
    /// whenever ATR is below 2.
    /// </summary>
    public virtual IEnumerator SetNPCID(TFileMMonDataC aData, ushort aPower)
    {
        if (aData.MID == 0)
        {
            yield break;
        }
        gameObject.SetActive(true);
        float aPowerScale = aPower / 100F;
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aData.MID);

        mElement = (ePuzzleElement)aMonsterData.EME;
        EachRoundAtk = (byte)UnityEngine.Random.Range(2, Mathf.Max(2, aData.ATR + 1));
        mRemainRound = aData.ATR;
        mNpcID = aData.MID;
        mAtk = Mathf.FloorToInt(aData.ATK * aPowerScale);
        mMaxHp = Mathf.FloorToInt(aData.HP * aPowerScale);
        mHp = mMaxHp;
        mDef = Mathf.FloorToInt(aData.DEF * aPowerScale);
        mTreasureMoney = aData.BMN;
        mMoney = aData.MN;
        mTokenID = aData.IID;
        mSex = (ePuzzleSex)aMonsterData.SEX;
        mCamp = (ePuzzleCamp)aMonsterData.GRP;
        mKind = (ePuzzleNpcKind)aMonsterData.SKD;

        yield return StartCoroutine(BuildAvatar(aData.MID));

        yield return StartCoroutine(mAvatar.SetWeapon(aData.WID, true));
    }

    //設置世界魔王MonsterData
    public virtual IEnumerator SetNPCID(TFileDMonsterDataC aData)
    {
        // Stats are used as stored, with no scaling. FAT sets the first countdown and ATR every
        // later one. Among the setters here this is the only one that loads boss skills, which
        // enables the skill roll in Attack.
        if (aData.MID == 0)
        {
            yield break;
        }
        gameObject.SetActive(true);
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aData.MID);

        mElement = (ePuzzleElement)aMonsterData.EME;
        EachRoundAtk = aData.ATR;
        mRemainRound = aData.FAT;
        mNpcID = aData.MID;
        mAtk = aData.ATK;
        mMaxHp = aData.HP;
        mHp = mMaxHp;
        mDef = aData.DEF;
        mTreasureMoney = aData.BMN;
        mMoney = aData.MN;
        mTokenID = aData.IID;
        mSex = (ePuzzleSex)aMonsterData.SEX;
        mBossSkill = aData.BSK;
        mBossSkillBlood = aData.BSKB;
        mCamp = (ePuzzleCamp)aMonsterData.GRP;
        mKind = (ePuzzleNpcKind)aMonsterData.SKD;

        yield return StartCoroutine(BuildAvatar(aData.MID));

        yield return StartCoroutine(mAvatar.SetWeapon(aData.WID, true));
    }

    public virtual IEnumerator SetNPCID(TFileDPushMapMonsterC iData)
    {
        yield return null;
    }

    /// <summary>
    /// Builds the avatar for iID, then shows it with its overlay. If the monster table has no entry
    /// (ID 0), it stops after the build and leaves the overlay hidden. Otherwise it places the
    /// enemy, projects the 2D anchor, and shows the blood bar and round label. It then makes the
    /// collider a trigger, starts FlashCD, and picks the boss bar on the last round.
    /// </summary>
    public IEnumerator BuildAvatar(int iID)
    {
        mBloodSprite.spriteName = PuzzleHum.mBloodColor[(byte)mElement];
        if (QualitySettings.GetQualityLevel() == 0)
        {
            yield return StartCoroutine(mAvatar.SetNPCID(iID));
        }
        else
        {
            yield return StartCoroutine(mAvatar.SetNPCID(iID));
        }
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iID);
        if (aMonsterData.ID == 0)
        {
            yield break;
        }

        UpdatePos();
        Vector3 aPos = Puzzle.Self.m3DCamera.WorldToScreenPoint(transform.position);
        m2DPos.transform.position = Puzzle.Self.m2DCamera.ScreenToWorldPoint(new Vector3(aPos.x, aPos.y, 0.2F));
        m2DPos.SetActive(true);
        mAvatar.oRole.SetActive(true);
        mBlood.gameObject.SetActive(true);
        if (mRoundLabel != null)
        {
            mRoundLabel.SetActive(true);
        }
        if (mCollider != null)
        {
            mCollider.isTrigger = true;
        }

        //低畫質武器下的粒子關閉
        if (QualitySettings.GetQualityLevel() == 0)
        {
            if (mAvatar.mWeapon != null)
            {
                int aNum = mAvatar.mWeapon.transform.GetChildCount();
                for (int i = 0; i < aNum; ++i)
                {
                    mAvatar.mWeapon.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        PlayIdle();
        StartCoroutine(FlashCD());
        mRequestUpdateBlood = true;

        if (Puzzle.Self.mStage.mRound == Puzzle.Self.mStage.mStageLen - 1)
        {
            SetBossBloodScale();
        }
        else
        {
            SetBloodScale();
        }
    }

    private void SetBloodScale()
    {
        // The blood bar width follows the BloodScale table, indexed by mEnemyNum; the height stays
        // 0.5.
        mBlood.transform.localScale = new Vector3(0.5f * PuzzleConst.BloodScale[Puzzle.Self.mEnemyNum], 0.5f, 0.5f);
    }

    private void SetBossBloodScale()
    {
        // Element values 0 to 6 each select a boss fill sprite. The back sprite switches to the
        // empty boss frame, and the width follows BossBloodScale by enemy count.
        string _vBossContainerTag = string.Empty;
        switch ((byte)mElement)
        {
            case 0:
                _vBossContainerTag = "MonsterBlood_Boss_Empty";
                break;
            case 1:
                _vBossContainerTag = "MonsterBlood_Boss_Filled_4";
                break;
            case 2:
                _vBossContainerTag = "MonsterBlood_Boss_Filled_1";
                break;
            case 3:
                _vBossContainerTag = "MonsterBlood_Boss_Filled_2";
                break;
            case 4:
                _vBossContainerTag = "MonsterBlood_Boss_Filled_5";
                break;
            case 5:
                _vBossContainerTag = "MonsterBlood_Boss_Filled_3";
                break;
            case 6:
                _vBossContainerTag = "MonsterBlood_Boss_Filled_6";
                break;
        }

        mBloodSprite.spriteName = _vBossContainerTag;
        mBlood.transform.localScale = new Vector3(0.5f * PuzzleConst.BossBloodScale[Puzzle.Self.mEnemyNum], 0.5f, 0.5f);
        mBloodBackSprite.spriteName = "MonsterBlood_Boss_Empty";
    }

    public IEnumerator BuildNpcBoss()
    {
        // Adds boss particles from the monster entry for mNpcID; PlayAttack makes them visible
        // only during the special-attack camera cut.
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(mNpcID);
        mAvatar.BuildBossParticle(aMonsterData);
        yield return null;
    }

    /// <summary>
    /// Removes the loaded NPC: base state, avatar and overlay. It stops FlashCD and makes the
    /// collider solid again, while the GameObject stays active. Nothing happens when no NPC is
    /// loaded.
    /// </summary>
    public override void Clear()
    {
        if (mNpcID == 0)
        {
            return;
        }
        base.Clear();
        gameObject.SetActive(true);
        mAvatar.Clear();
        StopCoroutine("FlashCD");
        m2DPos.SetActive(false);
        if (mCollider != null)
        {
            mCollider.isTrigger = false;
        }
    }

    /// <summary>
    /// Does only the overlay half of Clear. The avatar and base state stay, so the dying body can
    /// still shrink and host its drop.
    /// </summary>
    public void DoDieButDoNotClear()
    {
        StopCoroutine("FlashCD");
        m2DPos.SetActive(false);
        if (mCollider != null)
        {
            mCollider.isTrigger = false;
        }
    }
    #endregion

    public override void RoundInit()
    {
        base.RoundInit();
        mAlyPlayHit = false;
    }

    /// <summary>
    /// Reward values are zeroed, then Clear runs, and the enemy is parked at mEmptyPos until a new
    /// NPC is set.
    /// </summary>
    public override void StageInit()
    {
        base.StageInit();
        mTreasureMoney = 0;
        mMoney = 0;
        mTokenID = 0;

        Clear();
        transform.localPosition = mEmptyPos;
    }

    /// <summary>
    /// Places one pet's element effect on this enemy and plays it. The attack kind picks the Main,
    /// Weapon1 or Weapon2 table, indexed by pet and element; other kinds or an empty entry do
    /// nothing. Fire and Bright sit 0.1 above the anchor, Water and Dark 0.2 above, and other
    /// elements on it.
    /// </summary>
    public void SetEleEmit(int iPetIndex, ePuzzleElement aEle, eAttackKind aAtkKind)
    {
        MEffectController iEleLight = null;

        switch (aAtkKind)
        {
            case eAttackKind.Main:
                iEleLight = Puzzle.Self.mEleLight[iPetIndex, (int)aEle];
                break;
            case eAttackKind.Weapon1:
                iEleLight = Puzzle.Self.mEleLightSub[iPetIndex, (int)aEle];
                break;
            case eAttackKind.Weapon2:
                iEleLight = Puzzle.Self.mEleLightSub2nd[iPetIndex, (int)aEle];
                break;
        }
        if (iEleLight == null) return;

        iEleLight.transform.position = m2DPos.transform.position;
        switch (aEle)
        {
            case ePuzzleElement.Fire:
            case ePuzzleElement.Bright:
                iEleLight.transform.position = m2DPos.transform.position + new Vector3(0, 0.1f, 0);
                break;
            case ePuzzleElement.Water:
            case ePuzzleElement.Dark:
                iEleLight.transform.position = m2DPos.transform.position + new Vector3(0, 0.2f, 0);
                break;
        }
        iEleLight.transform.localScale = Vector3.one;
        iEleLight.Play();
    }

    /// <summary>
    /// World formation spot: PvE uses the camera-relative layout, and every other mode uses the
    /// fixed PvP row.
    /// </summary>
    public Vector3 GetOrigPos()
    {
        if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
        {
            return GetPvEOrigPos();
        }
        return GetPvPOrigPos();
    }

    /// <summary>
    /// Lays enemies along the step between the first two configured spots in the 3D camera's local
    /// space, then converts the result to world space. A single enemy sits two steps in. With more
    /// enemies, the start is 2 - (n / 2 - 0.5) steps (1 step for two enemies), and each index adds
    /// 5 / n steps.
    /// </summary>
    private Vector3 GetPvEOrigPos()
    {
        Vector3 aColOffset = PuzzleConst.SecondEnemyPos - PuzzleConst.FirstEnemyPos;
        Vector3 aPos;
        if (Puzzle.Self.mEnemyNum == 1)
        {
            aPos = PuzzleConst.FirstEnemyPos + aColOffset * 2.0F;
        }
        else
        {
            float aEndColl;
            if (Puzzle.Self.mEnemyNum == 2)
            {
                aEndColl = 1.0F;
            }
            else
            {
                aEndColl = 2.0F - (((float)Puzzle.Self.mEnemyNum / 2.0F) - 0.5F);
            }
            // 5 / mEnemyNum is integer division done before the float cast. Example: two enemies
            // start at 1 step with spacing 2. Three start at 2 - (1.5 - 0.5) = 1 with spacing 1,
            // since 5 / 3 = 1. Four start at 0.5 and five at 0, both with spacing 1.
            Vector3 aRowOffset = (float)(5 / Puzzle.Self.mEnemyNum) * aColOffset;
            Vector3 aOffsetPos = PuzzleConst.FirstEnemyPos + aEndColl * aColOffset;

            // Big-position stages override both start and spacing for each enemy count from 2 to
            // 5.
            if (PuzzleStage.Self.mBigPosition && Puzzle.Self.mEnemyNum == 2)
            {
                aOffsetPos = PuzzleConst.FirstEnemyPos + aColOffset * 1.2F;
                aRowOffset = 1.5F * aColOffset;
            }

            if (PuzzleStage.Self.mBigPosition && Puzzle.Self.mEnemyNum == 3)
            {
                aOffsetPos = PuzzleConst.FirstEnemyPos + aColOffset * 0.5F;
                aRowOffset = 1.5F * aColOffset;
            }

            if (PuzzleStage.Self.mBigPosition && Puzzle.Self.mEnemyNum == 4)
            {
                aOffsetPos = PuzzleConst.FirstEnemyPos + aColOffset * 0.2F;
                aRowOffset = 1.2F * aColOffset;
            }

            if (PuzzleStage.Self.mBigPosition && Puzzle.Self.mEnemyNum == 5)
            {
                aOffsetPos = PuzzleConst.FirstEnemyPos - aColOffset * 0.4F;
                aRowOffset = 1.2F * aColOffset;
            }

            aPos = aOffsetPos + aRowOffset * mIndex;
        }
        return Puzzle.Self.m3DCamera.transform.TransformPoint(aPos);
    }

    private Vector3 GetPvPOrigPos()
    {
        // Centres the row: each enemy fewer than MaxEmeny shifts it by half a row length, so one
        // fewer shifts it by 0.5. Index i then adds i row lengths. This spot is used as is, with
        // no camera conversion.
        Vector3 aPos = (PuzzleConst.MaxEmeny - Puzzle.Self.mEnemyNum) * 0.5F * PuzzleConst.PvPEnemyRowLen;
        Vector3 aItemPos = PuzzleConst.PvPEnemyOrigPos + aPos + mIndex * PuzzleConst.PvPEnemyRowLen;
        return aItemPos;
    }

    /// <summary>
    /// Reference point 0.17 above the 2D anchor, the same lift PlayAttack gives the start of its
    /// attack light.
    /// </summary>
    public override Vector3 mPosition()
    {
        return m2DPos.transform.position + new Vector3(0, 0.17f, 0);
    }

    /// <summary>
    /// Looks at the 3D camera and then keeps only the yaw, so the body turns without tilting.
    /// </summary>
    private void FaceCamera()
    {
        transform.LookAt(Puzzle.Self.m3DCamera.transform.position);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }


    /// <summary>
    /// Snaps the enemy to its formation spot, faces the camera and realigns the overlay; it is
    /// skipped when there is no puzzle or no NPC.
    /// </summary>
    public void UpdatePos()
    {
        if (Puzzle.Self == null)
        {
            return;
        }
        if (mNpcID == 0)
        {
            return;
        }

        transform.position = GetOrigPos();
        FaceCamera();
        Update2DPos();
    }

    /// <summary>
    /// Projects the body's world position through the 3D camera to the screen, then back out
    /// through the 2D camera at depth 0.1, to place the anchor. It is skipped while the 3D camera
    /// has a parent, as during the special-attack cut in PlayAttack.
    /// </summary>
    public void Update2DPos()
    {
        if (Puzzle.Self != null)
            if (Puzzle.Self.m3DCamera.transform.parent != null)
            {
                return;
            }

        Vector3 vPos = Puzzle.Self.m3DCamera.WorldToScreenPoint(transform.position + new Vector3(0, 0, 0));
        m2DPos.transform.position = Puzzle.Self.m2DCamera.ScreenToWorldPoint(new Vector3(vPos.x, vPos.y, 0.1F));
    }
}
