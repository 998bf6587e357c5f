/*
 * Turns the pet lineup in Puzzle.Self.mPetBtn into the PvE player's combined stats and HP bar, and
 * answers questions about the player's passive effects during battle. UpdateAttr sums the pets' HP
 * and heal, loads passives from the first pet's and the last pet's leader skills, then runs the
 * ReCount chains. Those chains scale each pet by the matching passive multiplier, add the gain to
 * the player's totals, and afterwards give the pets back their own values. UpdateBlood and
 * DoShockBlood share the mShockBlood flag: the first animates the HP label and clears the flag,
 * and the second shakes the bar for as long as the flag stays set. The remaining methods look up
 * damage reduction, counterattack, round-delay and recovery passives by fixed slot numbers in
 * mPassive, mBuff and the leader and friend flag arrays.
 */
using UnityEngine;
using System.Collections;

public class PuzzlePvEPlayer : PuzzleHum
{
    public float mShowBlood;

    /// <summary>
    /// While true, DoShockBlood keeps shaking the bar. UpdateBlood and RoundInit clear it, and that
    /// ends the shake on the next frame.
    /// </summary>
    public bool mShockBlood;

    public UILabel mBloodText;

    /// <summary>
    /// Particle controller attached in Awake to a HeartLight instance, which sits at the centre of
    /// the HP bar's parent.
    /// </summary>
    public ParticalController mHeartLight;

    /// <summary>
    /// Local position of the HP bar as it was in Awake. DoShockBlood shakes around this point and
    /// puts the bar back here.
    /// </summary>
    private Vector3 mBloodOrigPos;

    /// <summary>
    /// One flag per passive slot, for the leader skill of the first pet. AddPassive fills it in
    /// UpdateAttr, and the ReCount gates and the jump requests read it.
    /// </summary>
    public bool[] mLeaderPassive;

    /// <summary>
    /// Same layout as mLeaderPassive, filled from the leader skill of the last pet in mPetBtn. It
    /// tells whether the friend slot supplies a passive.
    /// </summary>
    public bool[] mFriendPassive;

	/// <summary>
	/// Looks up the HP bar, its text label and its delta label under the "Blood" UI node, and
	/// spawns the heart light under the bar's parent. It also stores the bar's resting position
	/// before any shake can move it.
	/// </summary>
	protected virtual void Awake()
    {
        this.gameObject.name = this.GetType().ToString();

        mNpcID = 1;

        GameObject aBlood = Puzzle.Self.mUI.FindChild("Blood").gameObject;
        mBlood = aBlood.FindChild("BloodBar").GetComponent<UISlider>();
        mBloodText = aBlood.FindChild("Word_1").GetComponent<UILabel>();
        mBloodDelta = aBlood.FindChild("BloodDelta").GetComponent<UILabel>();

        GameObject aHeartLight = Resources.Load("EleLight/HeartLight") as GameObject;
        // The loaded prefab is instantiated, so each player gets its own heart light. The
        // ParticalController is added at runtime, not taken from the prefab.
        GameObject aBigHeartLightOb = Object.Instantiate(aHeartLight) as GameObject;
        mHeartLight = aBigHeartLightOb.AddComponent<ParticalController>();
        aBigHeartLightOb.transform.parent = mBlood.transform.parent;
        aBigHeartLightOb.transform.localPosition = Vector3.zero;

        // This must be read before DoShockBlood ever runs. Otherwise a shaken position could
        // become the rest point.
        mBloodOrigPos = mBlood.transform.localPosition;

        // In SiegePvE mode the mBlood slider component is destroyed, but the references found
        // above are kept.
        if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            Object.DestroyObject(mBlood);
        }
	}

    /// <summary>
    /// Clearing mShockBlood here stops any shake that is still running when a new round starts.
    /// </summary>
    public override void RoundInit()
    {
        base.RoundInit();
        mShockBlood = false;
    }

    /// <summary>
    /// Rebuilds mMaxHp and mHeal from scratch on each call, sets the current HP to full, and
    /// applies the leader and friend stat passives. Each pet's mMaxHp and mHeal are saved first and
    /// restored at the end. The ReCount methods raise those pet fields in place so that later
    /// multipliers build on earlier ones, but only the player totals keep the bonus. Without the
    /// restore, the next call would sum already multiplied pet values and the bonus would grow on
    /// every call.
    /// </summary>
    public void UpdateAttr()
    {
        // The totals start at zero because the loop below adds every pet to them. Nothing from a
        // previous call carries over.
        mMaxHp = 0;
        mHeal = 0;

        int i;

        // 記錄還沒更新前的數值
        int[] sOldMaxHp = new int[Puzzle.Self.mPetBtn.Length];
        int[] sOldMaxHeal = new int[Puzzle.Self.mPetBtn.Length];
        // For example, pets with 1000, 800 and 0 HP give mMaxHp 1800, and each value is saved by
        // slot for the restore at the end.
        for (i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            mMaxHp += Puzzle.Self.mPetBtn[i].mMaxHp;
            sOldMaxHp[i] = Puzzle.Self.mPetBtn[i].mMaxHp;

            mHeal += Puzzle.Self.mPetBtn[i].mHeal;
            sOldMaxHeal[i] = Puzzle.Self.mPetBtn[i].mHeal;
        }

        // HP starts full. The ReCount methods only ever raise mHp up to the new maximum.
        mHp = mMaxHp;
        // The passive and buff arrays are created only the first time. Later calls reuse the
        // existing arrays rather than allocating new ones.
        if (mPassive == null)
        {
            mPassive = new float[255];
        }
        if (mBuff == null)
        {
            mBuff = new float[255];
        }
        if (mSkillBuff == null)
        {
            mSkillBuff = new PuzzleBuff[6];
        }
        if (mLeaderPassive == null)
        {
            mLeaderPassive = new bool[255];
        }
        if (mFriendPassive == null)
        {
            mFriendPassive = new bool[255];
        }

        // The first pet counts as the leader and the last pet as the friend. Their passive values
        // go into the shared mPassive array, and their flags go into separate arrays, so later
        // code can tell which side owns each effect.
        PuzzleSkill.AddPassive(Puzzle.Self.mPetBtn[0], Puzzle.Self.mPetBtn[0].mLeaderSkill, ref this.mPassive, ref this.mLeaderPassive);
        PuzzleSkill.AddPassive(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1], Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mLeaderSkill, ref this.mPassive, ref this.mFriendPassive);

        //cal basic max hp
        ReCountMaxHp();
        //cal basic max heal
        ReCountMaxHeal();

        // Puts back the per-pet HP and heal saved above. Only mMaxHp, mHp and mHeal on the player
        // keep the multiplied results.
        for (int index = 0; index < Puzzle.Self.mPetBtn.Length; index++)
        {
            Puzzle.Self.mPetBtn[index].mMaxHp = sOldMaxHp[index];
            Puzzle.Self.mPetBtn[index].mHeal = sOldMaxHeal[index];
        }
    }


    //屬性類型份開計算原因:
    //	1. 方便未來掛npc男女等屬性(列舉)
    //	2. 加強code可讀性
    //
    //PVE屬性類型
    //	1. 元素
    //	2. 陣營
    //	3. 屬性

    public void ReCountMaxHp()
    {
        // The order matters because each step multiplies the pet HP already raised by the step
        // before. For example, 1000 HP with an element multiplier of 1.5 becomes 1500, and a camp
        // multiplier of 1.2 then makes it 1800. That adds 500 and then 300 to mMaxHp.
        ReCountEleMaxHp();
        ReCountCampMaxHp();
        ReCountKindMaxHp();
        ReCountSexMaxHp();
        ReCountKind4MaxHp();
    }

    /// <summary>
    /// Same chained order as ReCountMaxHp, but on mHeal. ReCountKind4MaxHeal relies on the kind
    /// counts that ReCountKind4MaxHp leaves in Puzzle.Self.mPassive4Kind, so this chain has to run
    /// after the HP chain.
    /// </summary>
    public void ReCountMaxHeal()
    {
        ReCountEleMaxHeal();
        ReCountCampMaxHeal();
        ReCountKindMaxHeal();
        ReCountSexMaxHeal();
        ReCountKind4MaxHeal();
    }

    /// <summary>
    /// Applies the element HP multiplier in slots 115 to 119, matched to each pet's element. A
    /// pet's gain is added to mMaxHp and written into the pet's mMaxHp.
    /// </summary>
    public void ReCountEleMaxHp()
    {
        // The method returns early unless either the leader or the friend supplies one of the five
        // element HP passives.
        if (mLeaderPassive[115] == false &&
            mLeaderPassive[116] == false &&
            mLeaderPassive[117] == false &&
            mLeaderPassive[118] == false &&
            mLeaderPassive[119] == false &&
            mFriendPassive[115] == false &&
            mFriendPassive[116] == false &&
            mFriendPassive[117] == false &&
            mFriendPassive[118] == false &&
            mFriendPassive[119] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHp;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];

            // Pets with no HP, such as empty slots, are skipped. A multiplier on zero would add
            // nothing anyway.
            if (aNpc.mMaxHp == 0)
            {
                continue;
            }

            index = 0;
            // Fire, Water, Wood, Dark and Bright map to slots 115 to 119 in that order. Any other
            // element leaves the index at 0.
            switch (aNpc.mElement)
            {
                case ePuzzleElement.Fire:
                    index = 115;
                    break;
                case ePuzzleElement.Water:
                    index = 116;
                    break;
                case ePuzzleElement.Wood:
                    index = 117;
                    break;
                case ePuzzleElement.Dark:
                    index = 118;
                    break;
                case ePuzzleElement.Bright:
                    index = 119;
                    break;
                default:
                    break;
            }

            // A multiplier of 1 or more is applied and truncated toward zero. For example, 1234 ×
            // 1.25 = 1542.5, which becomes 1542.
            iMaxHp = aNpc.mMaxHp;
            if (index >= 0 && index <= 255)
            {
                if (mPassive[index] >= 1)
                {
                    iMaxHp = (int)(aNpc.mMaxHp * mPassive[index]);
                }
            }

            // Only increases are kept, so the pet and the total never drop here. The added amount
            // is the difference, 1542 − 1234 = 308 in the example above.
            if (iMaxHp > aNpc.mMaxHp)
            {
                mMaxHp += iMaxHp - aNpc.mMaxHp;
                aNpc.mMaxHp = iMaxHp;
            }
        }

        // Raising the maximum also raises the current HP to match, keeping the player at full
        // after the bonus.
        if (mMaxHp > mHp)
        {
            mHp = mMaxHp;
        }

    }

    /// <summary>
    /// Camp HP multiplier in slots 129 to 132. Shu, Wei and Wu use 129 to 131, and every other camp
    /// falls to 132.
    /// </summary>
    public void ReCountCampMaxHp()
    {
        //陣營計算
        if (mLeaderPassive[129] == false &&
            mLeaderPassive[130] == false &&
            mLeaderPassive[131] == false &&
            mLeaderPassive[132] == false &&
            mFriendPassive[129] == false &&
            mFriendPassive[130] == false &&
            mFriendPassive[131] == false &&
            mFriendPassive[132] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHp;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];
            if (aNpc.mMaxHp == 0)
            {
                continue;
            }

            index = 0;
            // The default branch gives any camp outside the three named ones slot 132, not 0.
            switch (aNpc.mCamp)
            {
                case ePuzzleCamp.Shu:
                    index = 129;
                    break;
                case ePuzzleCamp.Wei:
                    index = 130;
                    break;
                case ePuzzleCamp.Wu:
                    index = 131;
                    break;
                default:
                    index = 132;
                    break;
            }

            iMaxHp = aNpc.mMaxHp;

            if (index >= 0 && index <= 255)
            {
                if (mPassive[index] >= 1)
                {
                    iMaxHp = (int)(aNpc.mMaxHp * mPassive[index]);
                }
            }

            if (iMaxHp > aNpc.mMaxHp)
            {
                mMaxHp += iMaxHp - aNpc.mMaxHp;
                aNpc.mMaxHp = iMaxHp;
            }
        }

        if (mMaxHp > mHp)
        {
            mHp = mMaxHp;
        }
    }

    /// <summary>
    /// Kind HP multiplier in slots 149 to 155, one slot per kind from Average to Strong.
    /// </summary>
    public void ReCountKindMaxHp()
    {
        //屬性計算
        if (mLeaderPassive[149] == false &&
            mLeaderPassive[150] == false &&
            mLeaderPassive[151] == false &&
            mLeaderPassive[152] == false &&
            mLeaderPassive[153] == false &&
            mLeaderPassive[154] == false &&
            mLeaderPassive[155] == false &&
            mFriendPassive[149] == false &&
            mFriendPassive[150] == false &&
            mFriendPassive[151] == false &&
            mFriendPassive[152] == false &&
            mFriendPassive[153] == false &&
            mFriendPassive[154] == false &&
            mFriendPassive[155] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHp;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];

            if (aNpc.mMaxHp == 0)
            {
                continue;
            }

            index = 0;
            // The None kind leaves the index at 0, and the index > 0 check below then skips the
            // multiplier.
            switch (aNpc.mKind)
            {
                case ePuzzleNpcKind.None:
                    break;
                case ePuzzleNpcKind.Average:
                    index = 149;
                    break;
                case ePuzzleNpcKind.Support:
                    index = 150;
                    break;
                case ePuzzleNpcKind.Attack:
                    index = 151;
                    break;
                case ePuzzleNpcKind.Defence:
                    index = 152;
                    break;
                case ePuzzleNpcKind.Spirit:
                    index = 153;
                    break;
                case ePuzzleNpcKind.Evolution:
                    index = 154;
                    break;
                case ePuzzleNpcKind.Strong:
                    index = 155;
                    break;
                default:
                    break;
            }

            iMaxHp = aNpc.mMaxHp;
            if (index > 0 && index < 255)
            {
                // This check uses a strict > 1. A multiplier of exactly 1 changes nothing, so the
                // result matches the >= 1 check used for element and camp.
                if (mPassive[index] > 1)
                {
                    iMaxHp = (int)(aNpc.mMaxHp * mPassive[index]);
                }
            }

            if (iMaxHp > aNpc.mMaxHp)
            {
                mMaxHp += iMaxHp - aNpc.mMaxHp;
                aNpc.mMaxHp = iMaxHp;
            }
        }

        if (mMaxHp > mHp)
        {
            mHp = mMaxHp;
        }
    }

    /// <summary>
    /// Sex HP multiplier. Man maps to 209, Woman to 210 and Animal to 211, with any other value
    /// left at index 0 and skipped.
    /// </summary>
    public void ReCountSexMaxHp()
    {
        if (mLeaderPassive[209] == false &&
            mLeaderPassive[210] == false &&
            mLeaderPassive[211] == false &&
            mFriendPassive[209] == false &&
            mFriendPassive[210] == false &&
            mFriendPassive[211] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHp;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];
            if (aNpc.mMaxHp == 0)
            {
                continue;
            }

            index = 0;
            switch (aNpc.mSex)
            {
                case ePuzzleSex.Woman:
                    index = 210;
                    break;
                case ePuzzleSex.Man:
                    index = 209;
                    break;
                case ePuzzleSex.Animal:
                    index = 211;
                    break;
                default:
                    break;
            }

            iMaxHp = aNpc.mMaxHp;
            if (index > 0 && index < 255)
            {
                if (mPassive[index] > 1)
                {
                    iMaxHp = (int)(aNpc.mMaxHp * mPassive[index]);
                }
            }

            if (iMaxHp > aNpc.mMaxHp)
            {
                mMaxHp += iMaxHp - aNpc.mMaxHp;
                aNpc.mMaxHp = iMaxHp;
            }
        }

        if (mMaxHp > mHp)
        {
            mHp = mMaxHp;
        }
    }

    /// <summary>
    /// Applies the HP multiplier in slot 220 to every pet, but only when the lineup covers each
    /// counted kind.
    /// </summary>
    public void ReCountKind4MaxHp()
    {
        PuzzleHum aNpc;
        int iMaxHp;
        byte index = 0;

        if (mLeaderPassive[220] == false &&
            mFriendPassive[220] == false)
        {
            return;
        }

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];
            // This counting pass filters on mNpcID rather than mMaxHp. Any pet with an id is
            // counted even if its HP is zero.
            if (aNpc.mNpcID == 0)
            {
                continue;
            }

            if (Puzzle.Self.mPetBtn[i].mKind == ePuzzleNpcKind.Average ||
                Puzzle.Self.mPetBtn[i].mKind == ePuzzleNpcKind.Defence ||
                Puzzle.Self.mPetBtn[i].mKind == ePuzzleNpcKind.Support ||
                Puzzle.Self.mPetBtn[i].mKind == ePuzzleNpcKind.Attack)
            {
                // Each Average, Defence, Support or Attack pet adds one to the counter at its
                // kind's numeric value minus one. The counters are only incremented here, never
                // reset.
                Puzzle.Self.mPassive4Kind[((byte)Puzzle.Self.mPetBtn[i].mKind) - 1]++;
            }
        }

        // The method returns as soon as any counter is zero, so one missing kind cancels the bonus
        // for the whole team.
        for (int i = 0; i < Puzzle.Self.mPassive4Kind.Length; i++)
        {
            if (Puzzle.Self.mPassive4Kind[i] == 0)
            {
                return;
            }
        }

        // Every pet with HP gets the same slot 220 multiplier, whatever its own kind.
        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];
            if (aNpc.mMaxHp == 0)
            {
                continue;
            }

            index = 220;

            iMaxHp = aNpc.mMaxHp;
            if (index > 0 && index < 255)
            {
                if (mPassive[index] > 1)
                {
                    iMaxHp = (int)(aNpc.mMaxHp * mPassive[index]);
                }
            }

            if (iMaxHp > aNpc.mMaxHp)
            {
                mMaxHp += iMaxHp - aNpc.mMaxHp;
                aNpc.mMaxHp = iMaxHp;
            }
        }

        if (mMaxHp > mHp)
        {
            mHp = mMaxHp;
        }
    }

    /// <summary>
    /// Element heal multiplier in slots 120 to 124, the heal counterpart of slots 115 to 119.
    /// Unlike the HP chain, it does not touch mHp.
    /// </summary>
    public void ReCountEleMaxHeal()
    {
        //屬性計算
        if (mLeaderPassive[120] == false &&
            mLeaderPassive[121] == false &&
            mLeaderPassive[122] == false &&
            mLeaderPassive[123] == false &&
            mLeaderPassive[124] == false &&
            mFriendPassive[120] == false &&
            mFriendPassive[121] == false &&
            mFriendPassive[122] == false &&
            mFriendPassive[123] == false &&
            mFriendPassive[124] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHeal;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];

            // Pets with no heal value are skipped.
            if (aNpc.mHeal == 0)
            {
                continue;
            }

            index = 0;
            switch (aNpc.mElement)
            {
                case ePuzzleElement.Fire:
                    index = 120;
                    break;
                case ePuzzleElement.Water:
                    index = 121;
                    break;
                case ePuzzleElement.Wood:
                    index = 122;
                    break;
                case ePuzzleElement.Dark:
                    index = 123;
                    break;
                case ePuzzleElement.Bright:
                    index = 124;
                    break;
                default:
                    break;
            }


            iMaxHeal = aNpc.mHeal;
            if (index >= 0 && index <= 255)
            {
                if (mPassive[index] >= 1)
                {
                    iMaxHeal = (int)(aNpc.mHeal * mPassive[index]);
                }
            }

            // For example, a heal of 200 × 1.3 = 260 adds 60 to mHeal and sets the pet's heal to
            // 260 until UpdateAttr restores it.
            if (iMaxHeal > aNpc.mHeal)
            {
                mHeal += iMaxHeal - aNpc.mHeal;
                aNpc.mHeal = iMaxHeal;
            }
        }
    }

    /// <summary>
    /// Camp heal multiplier in slots 133 to 136. Any camp other than Shu, Wei or Wu uses 136.
    /// </summary>
    public void ReCountCampMaxHeal()
    {
        //陣營計算
        if (mLeaderPassive[133] == false &&
            mLeaderPassive[134] == false &&
            mLeaderPassive[135] == false &&
            mLeaderPassive[136] == false &&
            mFriendPassive[133] == false &&
            mFriendPassive[134] == false &&
            mFriendPassive[135] == false &&
            mFriendPassive[136] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHeal;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];

            if (aNpc.mHeal == 0)
            {
                continue;
            }

            index = 0;
            switch (aNpc.mCamp)
            {
                case ePuzzleCamp.Shu:
                    index = 133;
                    break;
                case ePuzzleCamp.Wei:
                    index = 134;
                    break;
                case ePuzzleCamp.Wu:
                    index = 135;
                    break;
                default:
                    index = 136;
                    break;
            }

            iMaxHeal = aNpc.mHeal;
            if (index >= 0 && index <= 255)
            {
                if (mPassive[index] >= 1)
                {
                    iMaxHeal = (int)(aNpc.mHeal * mPassive[index]);
                }
            }

            if (iMaxHeal > aNpc.mHeal)
            {
                mHeal += iMaxHeal - aNpc.mHeal;
                aNpc.mHeal = iMaxHeal;
            }
        }
    }

    /// <summary>
    /// Kind heal multiplier in slots 156 to 162. The None kind keeps index 0 and is skipped.
    /// </summary>
    public void ReCountKindMaxHeal()
    {
        //屬性計算
        if (mLeaderPassive[156] == false &&
            mLeaderPassive[157] == false &&
            mLeaderPassive[158] == false &&
            mLeaderPassive[159] == false &&
            mLeaderPassive[160] == false &&
            mLeaderPassive[161] == false &&
            mLeaderPassive[162] == false &&
            mFriendPassive[156] == false &&
            mFriendPassive[157] == false &&
            mFriendPassive[158] == false &&
            mFriendPassive[159] == false &&
            mFriendPassive[160] == false &&
            mFriendPassive[161] == false &&
            mFriendPassive[162] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHeal;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];

            if (aNpc.mHeal == 0)
            {
                continue;
            }

            index = 0;
            switch (aNpc.mKind)
            {
                case ePuzzleNpcKind.None:
                    break;
                case ePuzzleNpcKind.Average:
                    index = 156;
                    break;
                case ePuzzleNpcKind.Support:
                    index = 157;
                    break;
                case ePuzzleNpcKind.Attack:
                    index = 158;
                    break;
                case ePuzzleNpcKind.Defence:
                    index = 159;
                    break;
                case ePuzzleNpcKind.Spirit:
                    index = 160;
                    break;
                case ePuzzleNpcKind.Evolution:
                    index = 161;
                    break;
                case ePuzzleNpcKind.Strong:
                    index = 162;
                    break;
                default:
                    break;
            }

            iMaxHeal = aNpc.mHeal;
            if (index > 0 && index < 255)
            {
                if (mPassive[index] > 1)
                {
                    iMaxHeal = (int)(aNpc.mHeal * mPassive[index]);
                }
            }

            if (iMaxHeal > aNpc.mHeal)
            {
                mHeal += iMaxHeal - aNpc.mHeal;
                aNpc.mHeal = iMaxHeal;
            }
        }
    }

    /// <summary>
    /// Sex heal multiplier. Man maps to 212, Woman to 213 and Animal to 214.
    /// </summary>
    public void ReCountSexMaxHeal()
    {
        if (mLeaderPassive[212] == false &&
            mLeaderPassive[213] == false &&
            mLeaderPassive[214] == false &&
            mFriendPassive[212] == false &&
            mFriendPassive[213] == false &&
            mFriendPassive[214] == false)
        {
            return;
        }

        PuzzleHum aNpc;
        int iMaxHeal;
        byte index = 0;

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];
            if (aNpc.mHeal == 0)
            {
                continue;
            }

            index = 0;
            switch (aNpc.mSex)
            {
                case ePuzzleSex.Woman:
                    index = 213;
                    break;
                case ePuzzleSex.Man:
                    index = 212;
                    break;
                case ePuzzleSex.Animal:
                    index = 214;
                    break;
                default:
                    break;
            }

            iMaxHeal = aNpc.mHeal;
            if (index > 0 && index < 255)
            {
                if (mPassive[index] > 1)
                {
                    iMaxHeal = (int)(aNpc.mHeal * mPassive[index]);
                }
            }

            if (iMaxHeal > aNpc.mHeal)
            {
                mHeal += iMaxHeal - aNpc.mHeal;
                aNpc.mHeal = iMaxHeal;
            }
        }
    }

    /// <summary>
    /// Heal version of the four-kind bonus, in slot 221. It does not count kinds itself but reads
    /// the counters ReCountKind4MaxHp left in Puzzle.Self.mPassive4Kind.
    /// </summary>
    public void ReCountKind4MaxHeal()
    {
        PuzzleHum aNpc;
        int iMaxHeal;
        byte index = 0;

        if (mLeaderPassive[221] == false &&
            mFriendPassive[221] == false)
        {
            return;
        }

        // If any kind counter is zero, no pet gets the heal bonus.
        for (int i = 0; i < Puzzle.Self.mPassive4Kind.Length; i++)
        {
            if (Puzzle.Self.mPassive4Kind[i] == 0)
            {
                return;
            }
        }

        for (int i = 0; i < Puzzle.Self.mPetBtn.Length; i++)
        {
            aNpc = Puzzle.Self.mPetBtn[i];
            // A pet must have both HP and heal to receive the slot 221 multiplier.
            if (aNpc.mMaxHp == 0)
            {
                continue;
            }

            if (aNpc.mHeal == 0)
            {
                continue;
            }

            index = 221;

            iMaxHeal = aNpc.mHeal;
            if (index > 0 && index < 255)
            {
                if (mPassive[index] > 1)
                {
                    iMaxHeal = (int)(aNpc.mHeal * mPassive[index]);
                }
            }

            if (iMaxHeal > aNpc.mHeal)
            {
                mHeal += iMaxHeal - aNpc.mHeal;
                aNpc.mHeal = iMaxHeal;
            }
        }
    }

    /// <summary>
    /// Runs the base bar animation as a separate coroutine. Meanwhile it rewrites the HP label each
    /// frame for 0.1 s longer than the bar move, then ends the shake.
    /// </summary>
    public override IEnumerator UpdateBlood()
    {
        // The base animation is started rather than yielded on, so the label loop below runs
        // alongside it.
        StartCoroutine(base.UpdateBlood());

        // The extra 0.1 s lets the label keep updating until the bar has finished moving.
        float aAnimTime = Puzzle.mBloodMoveTime + 0.1f;
        float aTime = 0.0f;

        //update to new
        while (aTime < aAnimTime)
        {
            aTime += Time.deltaTime;
            // The label shows the current animated HP, rounded down, over the maximum. For
            // example, an mNewHp of 752.6 with a maximum of 1800 shows "752/1800".
            mBloodText.text = Mathf.FloorToInt(mNewHp).ToString() + "/" + mMaxHp.ToString();
            yield return null;
        }

        // Clearing the flag here ends the loop in DoShockBlood, which then resets the bar.
        mShockBlood = false;
        yield break;
    }

    /// <summary>
    /// Shakes the HP bar every frame until mShockBlood is cleared, and in Story mode it shows every
    /// element sprite as hit while shaking.
    /// </summary>
    public IEnumerator DoShockBlood()
    {
        // The text and delta labels are moved up to the bar's parent so the shake, which moves
        // only the bar, leaves them still.
        mBloodText.transform.parent = mBlood.transform.parent;
        mBloodDelta.transform.parent = mBlood.transform.parent;

        mShockBlood = true;

        //shock enemy
		if( MMapChanSys.Self.mMode == ePuzzleMode.Story)
		{
	        foreach (PuzzleElement aEle in Puzzle.Self.mEleSprite)
	        {
	            aEle.mState = PuzzleElement.eState.Hited;
	        }
		}

        // The loop yields before each move. If the flag is cleared in the meantime, no further
        // offset is applied.
        while (mShockBlood)
        {
			yield return null;
            // Each frame the bar is moved by up to 10 units horizontally and up to 5 vertically
            // from its stored rest position, so the offsets never build up.
            mBlood.transform.localPosition = mBloodOrigPos + new Vector3(Random.Range(-10.0f, 10.0f), Random.Range(-5.0f, 5.0f), 0.0f);
        }

        // Returns the bar to rest once the shake ends.
        mBlood.transform.localPosition = mBloodOrigPos;

        //unshock enemy
		if( MMapChanSys.Self.mMode == ePuzzleMode.Story)
		{
	        foreach (PuzzleElement aEle in Puzzle.Self.mEleSprite)
	        {
	            aEle.mState = PuzzleElement.eState.Normal;
	        }
		}

        // The labels are put under the bar once the shaking is over.
        mBloodText.transform.parent = mBlood.transform;
        mBloodDelta.transform.parent = mBlood.transform;
    }

    //屬性型passive start
    //取得掛屬性類備份後PVE player當下這回合減傷per
    public float GetPvEReduceHitPer(ePuzzleElement iElement)
    {
        // Returns the damage reduction value in mPassive slots 105 to 109 for the given element.
        // These slots hold the combined leader and friend value.
        switch (iElement)
        {
            case ePuzzleElement.Fire:
                return mPassive[(byte)105];
            case ePuzzleElement.Water:
                return mPassive[(byte)106];
            case ePuzzleElement.Wood:
                return mPassive[(byte)107];
            case ePuzzleElement.Dark:
                return mPassive[(byte)108];
            case ePuzzleElement.Bright:
                return mPassive[(byte)109];
        }

        // Any element other than the five listed is logged as an error and gets no reduction.
        Debug.LogError("NpcID:" + mNpcID + " main element passive cant find");
        return 0.0f;
    }

    // 取得PVE player伙伴屬性passive屬性份開
    public bool IsLeaderReduceHitPer(ePuzzleElement iElement)
    {
        // Tells whether the leader supplied the element reduction in the same slots, 105 to 109.
        // An unknown element logs an error and returns false.
        switch (iElement)
        {
            case ePuzzleElement.Fire:
                return mLeaderPassive[(byte)105];
            case ePuzzleElement.Water:
                return mLeaderPassive[(byte)106];
            case ePuzzleElement.Wood:
                return mLeaderPassive[(byte)107];
            case ePuzzleElement.Dark:
                return mLeaderPassive[(byte)108];
            case ePuzzleElement.Bright:
                return mLeaderPassive[(byte)109];
        }

        Debug.LogError("NpcID:" + mNpcID + " Leader Reduce Hit Per cant find");
        return false;
    }

    // 取得PVE player友伴屬性passive屬性份開
    public bool IsFriendReduceHitPer(ePuzzleElement iElement)
    {
        // Friend counterpart of IsLeaderReduceHitPer, reading mFriendPassive slots 105 to 109.
        switch (iElement)
        {
            case ePuzzleElement.Fire:
                return mFriendPassive[(byte)105];
            case ePuzzleElement.Water:
                return mFriendPassive[(byte)106];
            case ePuzzleElement.Wood:
                return mFriendPassive[(byte)107];
            case ePuzzleElement.Dark:
                return mFriendPassive[(byte)108];
            case ePuzzleElement.Bright:
                return mFriendPassive[(byte)109];
        }

        Debug.LogError("NpcID:" + mNpcID + " Friend Reduce Hit Per cant find");
        return false;
    }

    //取得掛屬性類備份後PVE player當下這回合減傷per
    public float GetPvEBufReduceHitPer(ePuzzleElement iElement)
    {
        // Same element-to-slot mapping as GetPvEReduceHitPer, but it reads the mBuff array instead
        // of mPassive.
        switch (iElement)
        {
            case ePuzzleElement.Fire:
                return mBuff[105];
            case ePuzzleElement.Water:
                return mBuff[106];
            case ePuzzleElement.Wood:
                return mBuff[107];
            case ePuzzleElement.Dark:
                return mBuff[108];
            case ePuzzleElement.Bright:
                return mBuff[109];
        }

        Debug.LogError("NpcID:" + mNpcID + " main element passive cant find");
        return 0.0f;
    }

    public float GetCampReduceHitPer(ePuzzleCamp iCamp)
    {
        // Camp damage reduction in slots 138 to 141. Any camp outside Shu, Wei and Wu reads 141
        // instead of logging an error.
        switch (iCamp)
        {
            case ePuzzleCamp.Shu:
                return mPassive[138];
            case ePuzzleCamp.Wei:
                return mPassive[139];
            case ePuzzleCamp.Wu:
                return mPassive[140];
            default:
                return mPassive[141];
        }
    }

    // 伙伴:陣營減傷
    public bool IsLeaderCampReduceHitPer(ePuzzleCamp iCamp)
    {
        // Whether the leader supplied the camp reduction, using the same slots as
        // GetCampReduceHitPer.
        switch (iCamp)
        {
            case ePuzzleCamp.Shu:
                return mLeaderPassive[138];
            case ePuzzleCamp.Wei:
                return mLeaderPassive[139];
            case ePuzzleCamp.Wu:
                return mLeaderPassive[140];
            default:
                return mLeaderPassive[141];
        }
    }

    public bool IsFriendCampReduceHitPer(ePuzzleCamp iCamp)
    {
        // Friend counterpart of IsLeaderCampReduceHitPer, reading mFriendPassive slots 138 to 141.
        switch (iCamp)
        {
            case ePuzzleCamp.Shu:
                return mFriendPassive[138];
            case ePuzzleCamp.Wei:
                return mFriendPassive[139];
            case ePuzzleCamp.Wu:
                return mFriendPassive[140];
            default:
                return mFriendPassive[141];
        }
    }

    //取得掛屬性類備份後PVE player當下這回合減傷per
    public float GetKindReduceHitPer(ePuzzleNpcKind iKind)
    {
        // Kind damage reduction in slots 170 to 176. The None kind and unlisted values give 0
        // without logging.
        switch (iKind)
        {
            case ePuzzleNpcKind.None:
                return 0.0f;
            case ePuzzleNpcKind.Average:
                return mPassive[170];
            case ePuzzleNpcKind.Support:
                return mPassive[171];
            case ePuzzleNpcKind.Attack:
                return mPassive[172];
            case ePuzzleNpcKind.Defence:
                return mPassive[173];
            case ePuzzleNpcKind.Spirit:
                return mPassive[174];
            case ePuzzleNpcKind.Evolution:
                return mPassive[175];
            case ePuzzleNpcKind.Strong:
                return mPassive[176];
            default:
                return 0.0f;
        }
    }

    // 伙伴:屬性減傷
    public bool IsLeaderKindReduceHitPer(ePuzzleNpcKind iKind)
    {
        // Whether the leader supplied the kind reduction, using slots 170 to 176. The None kind
        // gives false.
        switch (iKind)
        {
            case ePuzzleNpcKind.None:
                return false;
            case ePuzzleNpcKind.Average:
                return mLeaderPassive[170];
            case ePuzzleNpcKind.Support:
                return mLeaderPassive[171];
            case ePuzzleNpcKind.Attack:
                return mLeaderPassive[172];
            case ePuzzleNpcKind.Defence:
                return mLeaderPassive[173];
            case ePuzzleNpcKind.Spirit:
                return mLeaderPassive[174];
            case ePuzzleNpcKind.Evolution:
                return mLeaderPassive[175];
            case ePuzzleNpcKind.Strong:
                return mLeaderPassive[176];
            default:
                return false;
        }
    }

    // 友伴:屬性減傷
    public bool IsFriendKindReduceHitPer(ePuzzleNpcKind iKind)
    {
        // Friend counterpart of IsLeaderKindReduceHitPer, reading mFriendPassive slots 170 to 176.
        switch (iKind)
        {
            case ePuzzleNpcKind.None:
                return false;
            case ePuzzleNpcKind.Average:
                return mFriendPassive[170];
            case ePuzzleNpcKind.Support:
                return mFriendPassive[171];
            case ePuzzleNpcKind.Attack:
                return mFriendPassive[172];
            case ePuzzleNpcKind.Defence:
                return mFriendPassive[173];
            case ePuzzleNpcKind.Spirit:
                return mFriendPassive[174];
            case ePuzzleNpcKind.Evolution:
                return mFriendPassive[175];
            case ePuzzleNpcKind.Strong:
                return mFriendPassive[176];
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true only when slot 142 is set and the old HP is above 0 and no more than
    /// mPvEPlayer[0]'s maximum. The HP fraction must also be at least the slot 142 value. For
    /// example, with a maximum of 1000 and a threshold of 0.5, 600 HP (0.6) gives true and 400 HP
    /// (0.4) gives false.
    /// </summary>
    public bool IsAlmostDeadPassive(int iOldHp)
    {
        if (mPassive[142] == 0.0f)
        {
            return false;
        }

        if (iOldHp > Puzzle.Self.mPvEPlayer[0].mMaxHp)
        {
            return false;
        }

        if (iOldHp <= 0)
        {
            return false;
        }

        // Float division keeps the fraction exact. Integer division would turn every value below
        // the maximum into 0.
        float per = (float)iOldHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp;
        if (per < mPassive[142])
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks the enemy index and the damage, then rolls each of three counterattack passives
    /// separately, so more than one can fire for a single hit. Slot 147 hits back with 10 times the
    /// damage and slot 146 with 5 times. In both, the slot value is the chance.
    /// </summary>
    public void RandomFightBack(int iEnemyIndex, int iDamage)
    {
        // 判斷enemy index
        if (iEnemyIndex < 0 || iEnemyIndex > PuzzleConst.MaxEmeny)
        {
            return;
        }

        // 判斷傷害需大於0
        if (iDamage <= 0)
        {
            return;
        }

        byte iAttrIndex = 147;
        if (Puzzle.Self.mPvEPlayer[0].mPassive[iAttrIndex] != 0)
        {
            RandomFightBack(iEnemyIndex, iDamage, iAttrIndex, 10, Puzzle.Self.mPvEPlayer[0].mPassive[iAttrIndex]);
        }

        iAttrIndex = 146;
        if (Puzzle.Self.mPvEPlayer[0].mPassive[iAttrIndex] != 0)
        {
            RandomFightBack(iEnemyIndex, iDamage, iAttrIndex, 5, Puzzle.Self.mPvEPlayer[0].mPassive[iAttrIndex]);
        }

        // In slot 177 the passive value is the damage multiplier, and the chance comes from
        // NowFNum as a percent. For example, a NowFNum of 40 gives a 0.4 chance.
        iAttrIndex = 177;
        if (Puzzle.Self.mPvEPlayer[0].mPassive[iAttrIndex] != 0)
        {
            RandomFightBack(iEnemyIndex, iDamage, iAttrIndex, Puzzle.Self.mPvEPlayer[0].mPassive[iAttrIndex], GManData.mPlayer.NowFNum / 100f);
        }
    }

    /// <summary>
    /// Rolls the slot 218 passive as a whole percent. For example, 25 succeeds on rolls 0 to 24. A
    /// success adds 5 to the struck enemy's remaining rounds and requests the leader or friend jump
    /// for whichever side owns the passive.
    /// </summary>
    public void BeAtkRandomAddRc(int iEnemyIndex)
    {
        // 判斷enemy
        if (iEnemyIndex < 0 || iEnemyIndex > PuzzleConst.MaxEmeny)
        {
            return;
        }

        if (Puzzle.Self.mPvEPlayer[0].mPassive[218] != 0)
        {
            float iChance = Puzzle.Self.mPvEPlayer[0].mPassive[218];
            // Random.Range with integer bounds returns 0 to 99, so the chance is compared here
            // without scaling, unlike the fraction used by the private RandomFightBack.
            int iDice = Random.Range(0, 100);
            if (iDice < iChance)
            {
                Puzzle.Self.mEnemy[iEnemyIndex].mRemainRound += 5;
                Puzzle.Self.mIsAskLeaderJump = Puzzle.Self.mIsAskLeaderJump || Puzzle.Self.mPvEPlayer[0].mLeaderPassive[218];
                Puzzle.Self.mIsAskFriendJump = Puzzle.Self.mIsAskFriendJump || Puzzle.Self.mPvEPlayer[0].mFriendPassive[218];
            }
        }
    }

    /// <summary>
    /// The chance here is a fraction scaled to a percent. For example, 0.3 becomes 30, so rolls 0
    /// to 29 succeed. The leader pet, mPetBtn[0], and the friend pet, mPetBtn[5], counterattack
    /// each on its own when it owns the passive.
    /// </summary>
    private void RandomFightBack(int iEnemyIndex, int iDamage, byte iAttrIndex, float iRate, float iChance)
    {
        if (Random.Range(0, 100) < iChance * 100)
        {
            if (Puzzle.Self.mPvEPlayer[0].mLeaderPassive[iAttrIndex])
            {
                Puzzle.Self.mIsAskLeaderJump = Puzzle.Self.mIsAskLeaderJump || Puzzle.Self.mPvEPlayer[0].mLeaderPassive[iAttrIndex];
                Puzzle.Self.mPetBtn[0].mAtkData.AllAtk = false;
                // A single-target strike aimed at the enemy that caused the damage. It only goes
                // ahead while that pet still has an enemy reference.
                Puzzle.Self.mPetBtn[0].mAtkData.AtkIdx = iEnemyIndex;
                if (Puzzle.Self.mPetBtn[0].mAtkData.AtkIdx != -1 && Puzzle.Self.mPetBtn[0].mEnemy != null)
                {
                    // The damage is rounded to the nearest whole number. For example, 123 damage
                    // with a rate of 5 gives 615.5, which is floored to 615.
                    Puzzle.Self.mPetBtn[0].SkillAtk(Mathf.FloorToInt(iDamage * iRate + 0.5f));
                    StartCoroutine(Puzzle.Self.mPetBtn[0].PlaySkillAtk());
                }
            }
            // The friend pet is checked separately, so when both own the passive they both strike
            // back.
            if (Puzzle.Self.mPvEPlayer[0].mFriendPassive[iAttrIndex])
            {
                Puzzle.Self.mIsAskFriendJump = Puzzle.Self.mIsAskFriendJump || Puzzle.Self.mPvEPlayer[0].mFriendPassive[iAttrIndex];
                Puzzle.Self.mPetBtn[5].mAtkData.AllAtk = false;
                Puzzle.Self.mPetBtn[5].mAtkData.AtkIdx = iEnemyIndex;
                if (Puzzle.Self.mPetBtn[5].mAtkData.AtkIdx != -1 && Puzzle.Self.mPetBtn[5].mEnemy != null)
                {
                    Puzzle.Self.mPetBtn[5].SkillAtk(Mathf.FloorToInt(iDamage * iRate + 0.5f));
                    StartCoroutine(Puzzle.Self.mPetBtn[5].PlaySkillAtk());
                }
            }
        }
    }

    // 每次被攻擊隨機恢復血
    public void BeHitRndRecover()
    {
        // Heals the player after a hit with a chance tied to NowFNum. It skips when slot 143 is
        // empty, when NowFNum is 0, or when HP is already full.
        if (mPassive[143] == 0)
        {
            return;
        }

        if (GManData.mPlayer.NowFNum == 0)
        {
            return;// 魂魄為0
        }

        if (Puzzle.Self.mPvEPlayer[0].mMaxHp == Puzzle.Self.mPvEPlayer[0].mHp)
        {
            return;// 已經回到滿血
        }

        // The heal fails only when the roll is above NowFNum, so rolls 0 to NowFNum succeed. For
        // example, a NowFNum of 30 succeeds on 31 of the 100 possible rolls.
        if (Random.Range(0, 100) > GManData.mPlayer.NowFNum)
        {
            return;// 觸發機率
        }

        int iRecoverVal; // 恢復血量           
        byte iFNum = GManData.mPlayer.NowFNum;
        float iRate = mPassive[143];
        int iPlayerHeal = Puzzle.Self.mPvEPlayer[0].mHeal;

        // The heal is mHeal × rate × NowFNum, rounded. For example, 500 × 0.01 × 30 gives 150.
        iRecoverVal = Mathf.FloorToInt(iPlayerHeal * iRate * iFNum + 0.5f);
        // The jump requests are raised only when AddHeal reports that a heal took place.
        if (Puzzle.Self.mPvEPlayer[0].AddHeal(true, iRecoverVal))
        {
            Puzzle.Self.mIsAskLeaderJump =
            Puzzle.Self.mIsAskLeaderJump ||
            Puzzle.Self.mPvEPlayer[0].mLeaderPassive[143];

            Puzzle.Self.mIsAskFriendJump =
            Puzzle.Self.mIsAskFriendJump ||
            Puzzle.Self.mPvEPlayer[0].mFriendPassive[143];
        }
    }

    /// <summary>
    /// World position of the HP bar's parent, which is the same point the heart light sits on.
    /// </summary>
    public Vector3 BloodPos()
    {
        return mBlood.gameObject.transform.parent.transform.position;
    }
}
