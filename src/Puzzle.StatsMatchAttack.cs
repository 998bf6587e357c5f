/*
 * Holds the stat, cost and level formulas, plus the match, clear, attack and walk steps of a
 * battle turn. The static helpers turn levels and counts into numbers using power curves and
 * lookup tables. The instance code works on the lower half of a grid twice the board's height.
 * DetermineLine labels each group of lines of three or more matching cells with a combo number in
 * mComboResult, and Dispel clears the labelled cells combo by combo, parking their sprites above
 * the board. mComboResultCnt and mBigComboResultCnt, indexed by combo number, carry the cell
 * counts from matching into DoJumpCombo's pet and heal totals. The coroutines chain through mState
 * or by starting each other: DoComboDouble, then DoAtk, then DoEnemyAtk.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class Puzzle : MonoBehaviour
{
	/// <summary>
	/// Moves from aBase at level 1 toward aMax at aMaxLV along a curve with exponent aExp/10,
	/// rounding half up. It then adds a bonus weighted by aBonusType and scales the result by
	/// FlashCardTimes when mark 1 is set. Example: base 100, max 500, exp 10, level 5 of 9 gives
	/// (4/8)^1 × 400 = 200, so 300; bonus type 1 with bonus 3 adds 6, giving 306.
	/// </summary>
	public static int CalcStats(int aBase, int aMax, int aExp, int aCurrentLV, int aMaxLV, byte aMark, int aBonus, byte aBonusType)
	{
		int aResult = 0;
		// The level fraction divides by aMaxLV - 1, so a max level below 2 returns the base as is,
		// with no bonus or mark scaling.
		if (aMaxLV < 2)
		{
			return aBase;
		}
		float aGrow = (aMax - aBase) * Mathf.Pow((aCurrentLV - 1) / (float)(aMaxLV - 1), aExp / 10f);
		int aTmp = Mathf.FloorToInt(aGrow + 0.5f);
		aResult = aTmp + aBase;
		// Type 0 adds 5 per bonus point, type 1 adds 2 and type 2 adds 1; any other type adds
		// nothing.
		switch (aBonusType)
		{
		case 0:
			aResult += aBonus * 5;
			break;
		case 1:
			aResult += aBonus * 2;
			break;
		case 2:
			aResult += aBonus * 1;
			break;
		}
		if (GMark.Is(aMark, 1))
		{
			aResult = Mathf.FloorToInt(aResult * PuzzleConst.FlashCardTimes + 0.5f);
		}
		return aResult;
	}

	/// <summary>
	/// Charges 100 per eater level plus a per-bonus price from C_BonusCostEaterRank. A rank outside
	/// the table uses its last entry. Example: level 10 with 3 bonuses priced 50 costs 1000 + 150 =
	/// 1150.
	/// </summary>
	public static int CalcEatCost(int iEaterLV, int iEaterRank, int iBonusCount)
	{
		int aCostRank;
		if (iEaterRank < 0 || iEaterRank >= Puzzle.C_BonusCostEaterRank.Length)
		{
			aCostRank = Puzzle.C_BonusCostEaterRank[Puzzle.C_BonusCostEaterRank.Length - 1];
		}
		else
		{
			aCostRank = Puzzle.C_BonusCostEaterRank[iEaterRank];
		}
		float result = iEaterLV * 100 + iBonusCount * (float)aCostRank;
		int result2 = Mathf.FloorToInt(result);
		return result2;
	}

	/// <summary>
	/// Adds a flat 1000 per spirit on top of the three-argument cost.
	/// </summary>
	public static int CalcEatCost(int iEaterLV, int iEaterRank, int iBonusCount, int iSpiritCount)
	{
		int num = Puzzle.CalcEatCost(iEaterLV, iEaterRank, iBonusCount);
		num += iSpiritCount * 1000;
		return num;
	}

	/// <summary>
	/// Experience reached at a level is iTotalExperience/100000 × ((LV-1)×50/49)^2.5, so level 1
	/// gives 0. Example: level 50 gives 50^2.5 ≈ 17677.67, which floors to 17677 when the total is
	/// 100000. The product (LV-1)×50 is integer arithmetic before the float division.
	/// </summary>
	public static int CalcExperience(int iTotalExperience, int iCurrentLv)
	{
		float result = iTotalExperience / 100000f * Mathf.Pow((iCurrentLv - 1) * 50 / 49f, 2.5f);
		int result2 = Mathf.FloorToInt(result);
		return result2;
	}

	/// <summary>
	/// Multiplies level by eaten experience and by the C_EatSuccessLevel factor, and also by
	/// C_SameElementBonusFactor when the elements match. iSuccessLevel indexes the table directly,
	/// so it must be a valid index.
	/// </summary>
	public static int CalcEatExperience(int iCurrentLV, int iEatenExperience, bool iSameElement, int iSuccessLevel)
	{
		float result;
		if (iSameElement)
		{
			result = iCurrentLV * iEatenExperience * Puzzle.C_SameElementBonusFactor * Puzzle.C_EatSuccessLevel[iSuccessLevel];
		}
		else
		{
			result = iCurrentLV * iEatenExperience * Puzzle.C_EatSuccessLevel[iSuccessLevel];
		}
		int result2 = Mathf.FloorToInt(result);
		return result2;
	}

	/// <summary>
	/// Inverts CalcExperience as (cur×100000/total)^0.4 × 49/50 + 1, floored. Because
	/// CalcExperience floors, a round trip can land one level low: 17677 of 100000 gives just under
	/// 50, which floors to 49.
	/// </summary>
	public static int CalcCurrentLv(int iCurrentExperience, int iTotalExperience)
	{
		// A non-positive total would divide by zero, so 10000000 is used in its place.
		if (iTotalExperience <= 0)
		{
			iTotalExperience = 10000000;
		}
		float source = Convert.ToSingle(iCurrentExperience);
		float source2 = Convert.ToSingle(iTotalExperience);
		float num = source * 100000f / source2;
		float num2 = Mathf.Pow(num, 0.4f);
		float result = num2 * 49f / 50f + 1f;
		int result2 = Mathf.FloorToInt(result);
		return result2;
	}

	/// <summary>
	/// Kinds 1, 2 and 3 add TotalBonus slots 0, 1 and 2 to AValue, and any other kind yields 0.
	/// Mark 1 multiplies by 1.1 and floors rather than rounding, so 55 becomes 60.
	/// </summary>
	public static int CalcToolStats(TFileEquipDataC iData, TWeaponRefineStatusAdd iRefineData, TSaveEItem iItem)
	{
		int num = 0;
		if (iData.Kind == 1)
		{
			num = iData.AValue + iRefineData.TotalBonus[0];
		}
		else if (iData.Kind == 2)
		{
			num = iData.AValue + iRefineData.TotalBonus[1];
		}
		else if (iData.Kind == 3)
		{
			num = iData.AValue + iRefineData.TotalBonus[2];
		}
		if (GMark.Is(iItem.Mark, 1))
		{
			num = Mathf.FloorToInt(num * 1.1f);
		}
		return num;
	}

	/// <summary>
	/// mOldCombo keeps the first label of this pass so Dispel replays only the new combos. mCombo
	/// is not reset, so numbering continues across repeated passes. Each unlabelled cell that
	/// starts a match uses up one combo number.
	/// </summary>
	public void DetermineLine()
	{
		this.mOldCombo = this.mCombo;
		// Array.Clear counts elements across both dimensions, so this length zeroes every cell of
		// the doubled-height grid.
		Array.Clear(this.mComboResult, 0, PuzzleConst.MaxCol * PuzzleConst.MaxRow * 2);
		// Only rows MaxRow through 2×MaxRow-1 are scanned. The rows above hold sprites waiting to
		// drop in.
		for (int i = PuzzleConst.MaxRow; i < PuzzleConst.MaxRow * 2; i++)
		{
			for (int j = 0; j < PuzzleConst.MaxCol; j++)
			{
				if (this.mComboResult[j, i] == 0 && this.SearchLine(new sRange(j, i), this.mCombo))
				{
					this.mCombo++;
				}
			}
		}
	}

	/// <summary>
	/// Walks upward (decreasing row) from aStartRow and stops at MaxRow, returning the first row
	/// whose index-map slot is 255, or -1 if there is none.
	/// </summary>
	public int SearchEmptyIdx(int aCol, int aStartRow)
	{
		for (int i = aStartRow; i >= PuzzleConst.MaxRow; i--)
		{
			if (this.mIndexMap[aCol, i] == 255)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Unlike SearchEmptyIdx, this continues into the staging rows above the board, down to row 0.
	/// </summary>
	public int SearchNonEmptyIdx(int aCol, int aStartRow)
	{
		for (int i = aStartRow; i >= 0; i--)
		{
			if (this.mIndexMap[aCol, i] != 255)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Same walk as SearchEmptyIdx, but it tests mElement for None instead of the index map.
	/// </summary>
	public int SearchEmptyRow(int aCol, int aStartRow)
	{
		for (int i = aStartRow; i >= PuzzleConst.MaxRow; i--)
		{
			if (this.mElement[aCol, i] == ePuzzleElement.None)
			{
				return i;
			}
		}
		return -1;
	}

	public int SearchNonEmptyRow(int aCol, int aStartRow)
	{
		for (int i = aStartRow; i >= 0; i--)
		{
			if (this.mElement[aCol, i] != ePuzzleElement.None)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Flood-fills one combo. It counts same-element runs in four directions, labels this cell and
	/// any run that makes a line of three with aCombo, and tallies each newly labelled cell in
	/// mComboResultCnt. It then recurses into every counted neighbour, so crossing lines in L or T
	/// shapes share one combo.
	/// </summary>
	public bool SearchLine(sRange aRange, int aCombo)
	{
		int num = this.SearchUpCnt(aRange);
		int num2 = this.SearchDownCnt(aRange);
		int num3 = this.SearchLeftCnt(aRange);
		int num4 = this.SearchRightCnt(aRange);
		// A cell with no matching neighbour in any direction can never be part of a line.
		if (num == 0 && num2 == 0 && num3 == 0 && num4 == 0)
		{
			return false;
		}
		// Example: up 1 and down 1 make a vertical line of 3 and match; left 1 and right 0 make
		// only 2 horizontally. A cell already labelled by an outer call falls through even without
		// a line, so the recursion can continue from it.
		if (num + num2 + 1 >= 3 || num3 + num4 + 1 >= 3)
		{
			if (this.mComboResult[aRange.mCol, aRange.mRow] == 0)
			{
				this.mComboResult[aRange.mCol, aRange.mRow] = (byte)aCombo;
				this.mComboResultCnt[aCombo] += 1;
			}
		}
		else if (this.mComboResult[aRange.mCol, aRange.mRow] == 0)
		{
			return false;
		}
		// Only unlabelled cells are tallied, so each cell counts once toward its combo.
		if (num + num2 + 1 >= 3)
		{
			for (int i = 1; i <= num; i++)
			{
				if (this.mComboResult[aRange.mCol, aRange.mRow - i] == 0)
				{
					this.mComboResult[aRange.mCol, aRange.mRow - i] = (byte)aCombo;
					this.mComboResultCnt[aCombo] += 1;
				}
			}
			for (int i = 1; i <= num2; i++)
			{
				if (this.mComboResult[aRange.mCol, aRange.mRow + i] == 0)
				{
					this.mComboResult[aRange.mCol, aRange.mRow + i] = (byte)aCombo;
					this.mComboResultCnt[aCombo] += 1;
				}
			}
		}
		if (num3 + num4 + 1 >= 3)
		{
			for (int i = 1; i <= num3; i++)
			{
				if (this.mComboResult[aRange.mCol - i, aRange.mRow] == 0)
				{
					this.mComboResult[aRange.mCol - i, aRange.mRow] = (byte)aCombo;
					this.mComboResultCnt[aCombo] += 1;
				}
			}
			for (int i = 1; i <= num4; i++)
			{
				if (this.mComboResult[aRange.mCol + i, aRange.mRow] == 0)
				{
					this.mComboResult[aRange.mCol + i, aRange.mRow] = (byte)aCombo;
					this.mComboResultCnt[aCombo] += 1;
				}
			}
		}
		// The labels just written stop the run counters, so these calls look only at cells not yet
		// labelled.
		for (int i = 1; i <= num; i++)
		{
			this.SearchLine(new sRange(aRange.mCol, aRange.mRow - i), aCombo);
		}
		for (int i = 1; i <= num2; i++)
		{
			this.SearchLine(new sRange(aRange.mCol, aRange.mRow + i), aCombo);
		}
		for (int i = 1; i <= num3; i++)
		{
			this.SearchLine(new sRange(aRange.mCol - i, aRange.mRow), aCombo);
		}
		for (int i = 1; i <= num4; i++)
		{
			this.SearchLine(new sRange(aRange.mCol + i, aRange.mRow), aCombo);
		}
		return true;
	}

	/// <summary>
	/// Counts consecutive cells to the right whose element matches by ToOrigElement, stopping at a
	/// mismatch, a labelled cell or the board edge. Variant element values that map to the same
	/// original element therefore match each other.
	/// </summary>
	public int SearchRightCnt(sRange aRange)
	{
		ePuzzleElement ePuzzleElement = this.mElement[aRange.mCol, aRange.mRow];
		int num = 0;
		for (int i = aRange.mCol + 1; i < PuzzleConst.MaxCol; i++)
		{
			if (this.mComboResult[i, aRange.mRow] != 0)
			{
				break;
			}
			if (PuzzleConst.ToOrigElement(this.mElement[i, aRange.mRow]) == PuzzleConst.ToOrigElement(ePuzzleElement))
			{
				num++;
			}
			else
			{
				break;
			}
		}
		return num;
	}

	public int SearchLeftCnt(sRange aRange)
	{
		ePuzzleElement ePuzzleElement = this.mElement[aRange.mCol, aRange.mRow];
		int num = 0;
		for (int i = aRange.mCol - 1; i >= 0; i--)
		{
			if (this.mComboResult[i, aRange.mRow] != 0)
			{
				break;
			}
			if (PuzzleConst.ToOrigElement(this.mElement[i, aRange.mRow]) == PuzzleConst.ToOrigElement(ePuzzleElement))
			{
				num++;
			}
			else
			{
				break;
			}
		}
		return num;
	}

	/// <summary>
	/// The bound of 2×MaxRow is the bottom of the grid. SearchUpCnt stops at MaxRow, so the staging
	/// rows are never counted.
	/// </summary>
	public int SearchDownCnt(sRange aRange)
	{
		ePuzzleElement ePuzzleElement = this.mElement[aRange.mCol, aRange.mRow];
		int num = 0;
		for (int i = aRange.mRow + 1; i < PuzzleConst.MaxRow * 2; i++)
		{
			if (this.mComboResult[aRange.mCol, i] != 0)
			{
				break;
			}
			if (PuzzleConst.ToOrigElement(this.mElement[aRange.mCol, i]) == PuzzleConst.ToOrigElement(ePuzzleElement))
			{
				num++;
			}
			else
			{
				break;
			}
		}
		return num;
	}

	public int SearchUpCnt(sRange aRange)
	{
		ePuzzleElement ePuzzleElement = this.mElement[aRange.mCol, aRange.mRow];
		int num = 0;
		for (int i = aRange.mRow - 1; i >= PuzzleConst.MaxRow; i--)
		{
			if (this.mComboResult[aRange.mCol, i] != 0)
			{
				break;
			}
			if (PuzzleConst.ToOrigElement(this.mElement[aRange.mCol, i]) == PuzzleConst.ToOrigElement(ePuzzleElement))
			{
				num++;
			}
			else
			{
				break;
			}
		}
		return num;
	}

	/// <summary>
	/// Bright and Dark generate each other. Wood over Water, Water over Fire and Fire over Wood are
	/// Generation, while the reverse pairs are Inhibition. Same-element pairs and all other
	/// elements give None.
	/// </summary>
	public static ePuzzleEleRelation GetRelation(ePuzzleElement AtkEle, ePuzzleElement AtkedEle)
	{
		if (AtkEle == ePuzzleElement.Bright && AtkedEle == ePuzzleElement.Dark)
		{
			return ePuzzleEleRelation.Generation;
		}
		if (AtkEle == ePuzzleElement.Dark && AtkedEle == ePuzzleElement.Bright)
		{
			return ePuzzleEleRelation.Generation;
		}
		if (AtkEle == ePuzzleElement.Wood)
		{
			if (AtkedEle == ePuzzleElement.Water)
			{
				return ePuzzleEleRelation.Generation;
			}
			if (AtkedEle == ePuzzleElement.Fire)
			{
				return ePuzzleEleRelation.Inhibition;
			}
		}
		if (AtkEle == ePuzzleElement.Water)
		{
			if (AtkedEle == ePuzzleElement.Fire)
			{
				return ePuzzleEleRelation.Generation;
			}
			if (AtkedEle == ePuzzleElement.Wood)
			{
				return ePuzzleEleRelation.Inhibition;
			}
		}
		if (AtkEle == ePuzzleElement.Fire)
		{
			if (AtkedEle == ePuzzleElement.Wood)
			{
				return ePuzzleEleRelation.Generation;
			}
			if (AtkedEle == ePuzzleElement.Water)
			{
				return ePuzzleEleRelation.Inhibition;
			}
		}
		return ePuzzleEleRelation.None;
	}

	/// <summary>
	/// Checks only the first mEnemyNum enemies; with zero enemies it returns true.
	/// </summary>
	public bool IsEnemyAllKill()
	{
		for (int i = 0; i < this.mEnemyNum; i++)
		{
			if (this.mEnemy[i].mHp > 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Each button is cast to PuzzlePvPPet, so every entry must be that type or the cast throws. An
	/// empty array returns true.
	/// </summary>
	public bool IsPetAllKill()
	{
		PuzzlePetBtn[] array = this.mPetBtn;
		for (int i = 0; i < array.Length; i++)
		{
			PuzzlePetBtn puzzlePetBtn = array[i];
			if (((PuzzlePvPPet)(object)puzzlePetBtn).mHp > 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Picks the living, damaged entry with a non-zero mNpcID that has the lowest current hp, and
	/// keeps the earliest on ties. It returns -1 for a null or empty array or when no entry
	/// qualifies.
	/// </summary>
	public static int FindHealWho(PuzzleHum[] iHums)
	{
		if (iHums == null)
		{
			return -1;
		}
		if (iHums.Length == 0)
		{
			return -1;
		}
		int num = -1;
		for (int i = 0; i < iHums.Length; i++)
		{
			if (iHums[i].mNpcID != 0 && iHums[i].mHp != iHums[i].mMaxHp && iHums[i].mHp > 0)
			{
				if (num == -1)
				{
					num = i;
				}
				else if (iHums[i].mHp < iHums[num].mHp)
				{
					num = i;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Labels from the latest DetermineLine run from mOldCombo up to mCombo-1, so the last pass,
	/// where i equals mCombo, clears nothing and only waits 0.2 s. When mCombo is 0, nothing runs
	/// and mState stays as it was.
	/// </summary>
	public IEnumerator Dispel()
	{
		if (this.mCombo != 0)
		{
			// mReserveLen counts the cells cleared so far in each column. Each cleared sprite is
			// parked at row MaxRow minus that count: the first goes to MaxRow-1, the second to
			// MaxRow-2, stacking above the board.
			Array.Clear(this.mReserveLen, 0, this.mReserveLen.Length);
			for (int i = this.mOldCombo; i <= this.mCombo; i++)
			{
				int aCnt = 0;
				if (i != this.mCombo)
				{
					base.StartCoroutine(this.mMusic.PlayEffFormStream(this.mPvEComboSoundStr[UnityEngine.Random.Range(0, this.mPvEComboSoundStr.Length)], 0.7f));
				}
				for (int j = PuzzleConst.MaxRow; j < PuzzleConst.MaxRow * 2; j++)
				{
					for (int k = 0; k < PuzzleConst.MaxCol; k++)
					{
						if (this.mComboResult[k, j] == i)
						{
							PuzzleElement aElementBtn = this.mEleSprite[this.mIndexMap[k, j]];
							// The element-to-index maps here subtract Wood, so Wood must be
							// the first of the original colours.
							this.mClearColorAtkRate[PuzzleConst.ToOrigElement(aElementBtn.mElement) - ePuzzleElement.Wood] = true;
							aCnt++;
							// Both branches start DoJumpCombo once per combo, on its second cell
							// in row-by-row scan order.
							if (PuzzleConst.IsEleChange)
							{
								if (aCnt == 2)
								{
									base.StartCoroutine(this.DoJumpCombo(aElementBtn, (byte)i, aElementBtn.mElement));
								}
							}
							else if (aCnt == 2)
							{
								base.StartCoroutine(this.DoJumpCombo(aElementBtn, (byte)i, aElementBtn.mElement));
							}
							this.mClearP[PuzzleConst.ToOrigElement(aElementBtn.mElement) - ePuzzleElement.Wood].transform.position = aElementBtn.transform.position + new Vector3(0f, 0f, -1f);
							this.mClearP[PuzzleConst.ToOrigElement(aElementBtn.mElement) - ePuzzleElement.Wood].Emit();
							// In Auto mode without either element variant, a combo of at least
							// DelNumChgBigEle cells records its original element in mChangeBigEle.
							// Each cell valued above PurpleBright moves one count from the normal
							// tally to the big tally.
							if (MMapChanSys.Self.mMode == EMapSangoMode.Auto && !PuzzleConst.IsEleChange && !PuzzleConst.IsCuteEle)
							{
								if (this.mComboResultCnt[i] >= PuzzleConst.DelNumChgBigEle)
								{
									this.mChangeBigEle[i] = (byte)PuzzleConst.ToOrigElement(aElementBtn.mElement);
								}
								if (aElementBtn.mElement > ePuzzleElement.PurpleBright)
								{
									this.mBigComboResultCnt[i] += 1;
									this.mComboResultCnt[i] -= 1;
								}
							}
							base.StartCoroutine(aElementBtn.GoDisappear());
							this.mReserveLen[k] += 1;
							int aRow = PuzzleConst.MaxRow - this.mReserveLen[k];
							this.mElement[k, j] = ePuzzleElement.None;
							aElementBtn.MoveRange(k, aRow);
						}
					}
				}
				// Slot 1 of ElementDisappearTime is the auto-play delay and slot 0 is the manual
				// one.
				if (i != this.mCombo)
				{
					yield return new WaitForSeconds(PuzzleConst.ElementDisappearTime[(!this.mPvEAutoPlaying) ? 0 : 1]);
				}
				else
				{
					yield return new WaitForSeconds(0.2f);
				}
			}
			this.mState = Puzzle.eState.Down;
		}
		yield break;
	}

	/// <summary>
	/// Lights fly only to pets whose element equals the exact element, while the crediting loops
	/// below compare against ToOrigElement. The first combo waits mAtkLightTime before crediting;
	/// later combos show combo text at index aCombo-1 and credit at once.
	/// </summary>
	public IEnumerator DoJumpCombo(PuzzleElement aElementBtn, byte aCombo, ePuzzleElement aElement)
	{
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			if (this.mPetBtn[i].mElement == aElement)
			{
				this.mAtkLight[i].mElement = ePuzzleElement.None;
				base.StartCoroutine(this.mAtkLight[i].DoJumpMove(aElementBtn.transform.position, this.mPetBtn[i].gameObject.transform.position, this.mAtkLightTime));
			}
		}
		if (aElement == ePuzzleElement.Heart)
		{
			this.mAtkLight[0].mElement = ePuzzleElement.None;
			base.StartCoroutine(this.mAtkLight[0].DoJumpMove(aElementBtn.transform.position, this.mPvEPlayer[0].BloodPos(), this.mAtkLightTime));
		}
		if (aCombo == 1)
		{
			yield return new WaitForSeconds(this.mAtkLightTime);
		}
		else
		{
			if (DefineCenter.sIsJapan)
			{
				this.mComboText[aCombo - 1].SetPos(aElementBtn.transform.localPosition + new Vector3(0f, 0f, -5.1f));
			}
			else
			{
				this.mComboText[aCombo - 1].transform.localPosition = aElementBtn.transform.localPosition + new Vector3(0f, 0f, -5.1f);
			}
			base.StartCoroutine(this.mComboText[aCombo - 1].GoAppear());
		}
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			if (this.mPetBtn[i].mElement == PuzzleConst.ToOrigElement(aElement))
			{
				this.mPetBtn[i].AddEleNum(this.mComboResultCnt[aCombo], this.mBigComboResultCnt[aCombo]);
			}
		}
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			if (this.mPetBtn[i].mSubElement == PuzzleConst.ToOrigElement(aElement))
			{
				this.mPetBtn[i].AddSubEleNum(this.mComboResultCnt[aCombo], this.mBigComboResultCnt[aCombo]);
			}
		}
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			if (this.mPetBtn[i].mSubElement2nd == PuzzleConst.ToOrigElement(aElement))
			{
				this.mPetBtn[i].AddSubEleNum2nd(this.mComboResultCnt[aCombo], this.mBigComboResultCnt[aCombo]);
			}
		}
		if (aElement == ePuzzleElement.Heart)
		{
			this.AddBloodEleNum(this.mComboResultCnt[aCombo], this.mBigComboResultCnt[aCombo]);
		}
		Puzzle.Self.mTotalCombo.SetComboNum(aCombo);
		yield break;
	}

	/// <summary>
	/// Adds heart counts to the running totals and previews the heal with a combo argument of 1.
	/// </summary>
	private void AddBloodEleNum(int aNum, int aBigNum)
	{
		this.mBloodElementNum += aNum;
		this.mBigBloodElementNum += aBigNum;
		base.StartCoroutine(this.mPvEPlayer[0].SetBloodDeltaText(PuzzleHum.GetAtk(this.mPvEPlayer[0].mHeal, this.mBloodElementNum, 1, this.mBigBloodElementNum)));
	}

	/// <summary>
	/// Previews the heal change from combo aCombo-1 to combo aCombo, animated over
	/// mComboDisappearTime.
	/// </summary>
	private void AddBloodCombo(int aCombo)
	{
		base.StartCoroutine(this.mPvEPlayer[0].SetBloodDeltaText(PuzzleHum.GetAtk(this.mPvEPlayer[0].mHeal, this.mBloodElementNum, aCombo, this.mBigBloodElementNum), PuzzleHum.GetAtk(this.mPvEPlayer[0].mHeal, this.mBloodElementNum, aCombo - 1, this.mBigBloodElementNum), this.mComboDisappearTime));
	}

	/// <summary>
	/// Auto-play scales the heal by the player's level; manual play uses mCombo-1 as the combo
	/// argument. The heal is clamped to mMaxHp, and a heal of 0 skips every effect.
	/// </summary>
	private IEnumerator DoRecover()
	{
		int aRecover;
		if (this.mPvEAutoPlaying)
		{
			aRecover = PuzzleHum.GetPvEAutoAtk(this.mPvEPlayer[0].mHeal, this.mBloodElementNum, GManData.mPlayer.LV, this.mBigBloodElementNum);
		}
		else
		{
			aRecover = PuzzleHum.GetAtk(this.mPvEPlayer[0].mHeal, this.mBloodElementNum, this.mCombo - 1, this.mBigBloodElementNum);
		}
		if (aRecover != 0)
		{
			this.mPvEPlayer[0].mHp += aRecover;
			if (this.mPvEPlayer[0].mHp > this.mPvEPlayer[0].mMaxHp)
			{
				this.mPvEPlayer[0].mHp = this.mPvEPlayer[0].mMaxHp;
			}
			this.mPvEPlayer[0].mHeartLight.Emit();
			this.mPvEPlayer[0].mRequestUpdateBlood = true;
			yield return new WaitForSeconds(Puzzle.mBloodMoveTime);
			this.mPvEPlayer[0].mBloodDelta.gameObject.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// aBegin is 1 with IsEleChange and 2 otherwise, and each i from aBegin to mCombo-1 is one
	/// step. Example: mCombo 4 and aBegin 2 give steps 2 and 3. Each step adds the combo to the
	/// pets and heal preview, then waits for combo text i-1 to fade.
	/// </summary>
	public IEnumerator DoComboDouble()
	{
		this.mState = Puzzle.eState.Combo;
		base.StartCoroutine(Puzzle.Self.mTotalCombo.SetComboHint(0));
		if (this.mCombo == 0)
		{
			base.StartCoroutine(this.DoAtk());
		}
		else
		{
			base.StartCoroutine(this.CoverPanelAppear(0));
			int aBegin;
			if (PuzzleConst.IsEleChange)
			{
				aBegin = 1;
			}
			else
			{
				aBegin = 2;
			}
			// This early exit also skips the passive jump checks and the reset of the combo
			// display.
			if (this.mCombo < aBegin)
			{
				base.StartCoroutine(this.DoAtk());
				yield break;
			}
			for (int i = aBegin; i < this.mCombo; i++)
			{
				base.StartCoroutine(this.mMusic.PlayEffFormStream("ComboJump.mp3"));
				for (int j = 0; j < this.mPetBtn.Length; j++)
				{
					this.mPetBtn[j].AddCombo(i);
				}
				this.AddBloodCombo(i);
				yield return base.StartCoroutine(this.mComboText[i - 1].GoDisappear());
			}
			// The flags are cleared here and read only after the JumpAtkPassive calls, with no
			// yield between, so only requests raised during those calls count.
			this.mIsAskLeaderJump = false;
			this.mIsAskFriendJump = false;
			for (int i = 0; i < this.mPetBtn.Length; i++)
			{
				this.mPetBtn[i].JumpAtkPassive();
			}
			if (MMapChanSys.Self.mMode == EMapSangoMode.Auto)
			{
				if (this.mIsAskLeaderJump)
				{
					base.StartCoroutine(this.mPetBtn[0].UpBtn(this.mJumpHitTime));
					base.StartCoroutine(this.mMusic.PlayEffFormStream("Skill_Cold.mp3"));
				}
				if (this.mIsAskFriendJump)
				{
					base.StartCoroutine(this.mPetBtn[this.mPetBtn.Length - 1].UpBtn(this.mJumpHitTime));
					base.StartCoroutine(this.mMusic.PlayEffFormStream("Skill_Cold.mp3"));
				}
				if (this.mIsAskLeaderJump || this.mIsAskFriendJump)
				{
					yield return new WaitForSeconds(this.mJumpHitTime);
				}
			}
			base.StartCoroutine(this.DoAtk());
			Puzzle.Self.mTotalCombo.SetComboNum(0);
		}
		yield break;
	}

	/// <summary>
	/// AtkEmeny runs for every hitting pet before any playback starts, and DoRecover runs
	/// alongside. DoEnemyAtk starts only after the avatar animation, all pet main and sub playback,
	/// and every enemy's blood update have finished.
	/// </summary>
	public IEnumerator DoAtk()
	{
		this.mState = Puzzle.eState.Attack;
		bool aFound = false;
		eSangoAnim aAnim = eSangoAnim.Idle;
		this.mAlyPlayElementSound = new bool[7];
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			if (this.mPetBtn[i].mNewHit != 0 || this.mPetBtn[i].mNewSubHit != 0 || this.mPetBtn[i].mNewSubHit2nd != 0)
			{
				this.mPetBtn[i].AtkEmeny();
			}
		}
		base.StartCoroutine(this.DoRecover());
		if (this.mPvEAutoPlaying)
		{
			for (int i = 0; i < this.mPetBtn.Length; i++)
			{
				if (this.mPetBtn[i].mNewHit != 0 || this.mPetBtn[i].mNewSubHit != 0 || this.mPetBtn[i].mNewSubHit2nd != 0)
				{
					aFound = true;
					break;
				}
			}
		}
		if (this.mPvEAutoPlaying && aFound)
		{
			eSangoAnim[] aAnimAy = this.mAutoAvatar.GetAllAtkAnimAry();
			aAnim = aAnimAy[UnityEngine.Random.Range(0, aAnimAy.Length)];
			base.StartCoroutine(this.mAutoAvatar.PlayAnim(aAnim));
		}
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			if (this.mPetBtn[i].mNewHit != 0)
			{
				base.StartCoroutine(this.mPetBtn[i].PlayAtkEmeny());
			}
			if (this.mPetBtn[i].mNewSubHit != 0)
			{
				base.StartCoroutine(this.mPetBtn[i].PlaySubAtkEmeny());
			}
			if (this.mPetBtn[i].mNewSubHit2nd != 0)
			{
				base.StartCoroutine(this.mPetBtn[i].PlaySubAtkEmeny2nd());
			}
			// The 0.1 s stagger applies to every pet, including those with no hits.
			yield return new WaitForSeconds(0.1f);
		}
		if (this.mPvEAutoPlaying && aFound)
		{
			while (this.mAutoAvatar.IsPlaying(aAnim))
			{
				yield return null;
			}
		}
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			while (this.mPetBtn[i].mIsPlaying)
			{
				yield return null;
			}
		}
		for (int i = 0; i < this.mPetBtn.Length; i++)
		{
			while (this.mPetBtn[i].mIsSubPlaying)
			{
				yield return null;
			}
		}
		PuzzleEnemy[] array = this.mEnemy;
		for (int i = 0; i < array.Length; i++)
		{
			PuzzleEnemy aE = array[i];
			while (aE.mUpdateBlooding)
			{
				yield return null;
			}
		}
		base.StartCoroutine(this.DoEnemyAtk());
		yield break;
	}

	/// <summary>
	/// Every sprite is reactivated and eased to its correct position over mElementDownTime.
	/// Auto-play then attacks directly; otherwise the state returns to Determine for another match
	/// pass.
	/// </summary>
	public IEnumerator DoDownElement()
	{
		this.mState = Puzzle.eState.Downing;
		this.mIsEleDown = false;
		for (int i = 0; i < this.mEleSprite.Length; i++)
		{
			this.mEleSprite[i].gameObject.active = true;
			base.StartCoroutine(this.mEleSprite[i].MoveCorrectPos(this.mElementDownTime));
		}
		if (this.mIsEleDown && PuzzleConst.IsEleChange)
		{
			this.JPSetAllParticleAnim(eJPParticleAnim.Run);
		}
		yield return new WaitForSeconds(this.mElementDownTime);
		if (PuzzleConst.Is3DFightNPC)
		{
			this.JPSetAllPetAnim(eSangoAnim.Ready);
		}
		if (PuzzleConst.IsEleChange)
		{
			this.JPSetAllParticleAnim(eJPParticleAnim.None);
		}
		if (this.mPvEAutoPlaying)
		{
			for (int i = 0; i < this.mPetBtn.Length; i++)
			{
				this.mPetBtn[i].JumpAtkPassiveAuto();
			}
			base.StartCoroutine(this.DoAtk());
		}
		else if (PuzzleConst.IsEleChange)
		{
			this.mState = Puzzle.eState.Determine;
		}
		else
		{
			this.mState = Puzzle.eState.Determine;
		}
		yield break;
	}

	/// <summary>
	/// Living enemies run SubRound. Those whose remaining rounds have reached 0 attack in index
	/// order: a special attack waits for both its attack and its skill, while a normal one waits a
	/// fixed time. Afterwards, an hp of exactly 0 leads to DoShowDead, otherwise PlayPassiveSkill
	/// runs; DoBtnPtnRound runs in both cases.
	/// </summary>
	public IEnumerator DoEnemyAtk()
	{
		this.mState = Puzzle.eState.EnemyAtk;
		this.mAlyPlayElementSound = new bool[7];
		for (int i = 0; i < this.mEnemyNum; i++)
		{
			if (this.mEnemy[i].mHp > 0)
			{
				base.StartCoroutine(this.mEnemy[i].SubRound());
			}
		}
		for (int i = 0; i < this.mEnemyNum; i++)
		{
			if (this.mEnemy[i].mHp > 0 && this.mEnemy[i].mRemainRound == 0)
			{
				base.StartCoroutine(this.CoverPanelAppear(0));
				break;
			}
		}
		this.mIsAskLeaderJump = false;
		this.mIsAskFriendJump = false;
		bool aFound = false;
		for (int i = 0; i < this.mEnemyNum; i++)
		{
			if (this.mEnemy[i].mHp > 0 && this.mEnemy[i].mRemainRound == 0)
			{
				if (this.mPvEAutoPlaying)
				{
					base.StartCoroutine(this.mAutoAvatar.PlayAnim(eSangoAnim.Def));
				}
				if (MMapChanSys.Self.mMode == EMapSangoMode.Auto)
				{
					if (PuzzleConst.Is3DFightNPC)
					{
						this.JPSetAllPetAnim(eSangoAnim.Def);
					}
					if (PuzzleConst.IsEleChange)
					{
						this.JPSetAllParticleAnim(eJPParticleAnim.None);
					}
				}
				this.mEnemy[i].Attack();
				if (this.mEnemy[i].mAtkData.IsSpAtk)
				{
					yield return base.StartCoroutine(this.mEnemy[i].PlayAttack());
					yield return base.StartCoroutine(this.mEnemy[i].PlayUseSkill());
				}
				else
				{
					base.StartCoroutine(this.mEnemy[i].PlayAttack());
					yield return new WaitForSeconds(this.mJumpHitTime + this.mAtkLightTime + 0.5f);
				}
				aFound = true;
				// AtkBefore is indexed with this enemy's own index i.
				if (this.mEnemy[i].mAtkData.AtkBefore[i] != 0)
				{
					Puzzle.Self.mPvEPlayer[0].BeAtkRandomAddRc(i);
				}
			}
		}
		if (aFound && this.mPvEAutoPlaying)
		{
			base.StartCoroutine(this.mAutoAvatar.PlayAnim(eSangoAnim.Hited));
		}
		for (int i = 0; i < this.mEnemyNum; i++)
		{
			if (this.mEnemy[i].mHp > 0)
			{
				while (this.mEnemy[i].mAvatar.mDoAct)
				{
					yield return null;
				}
			}
		}
		if (Puzzle.Self.mPvEPlayer[0].mHp == 0)
		{
			if (this.mPvEAutoPlaying)
			{
				base.StartCoroutine(this.mAutoAvatar.PlayAnim(eSangoAnim.Die));
			}
			if (MMapChanSys.Self.mMode == EMapSangoMode.Auto)
			{
				if (PuzzleConst.Is3DFightNPC)
				{
					this.JPSetAllPetAnim(eSangoAnim.Die);
				}
				if (PuzzleConst.IsEleChange)
				{
					this.JPSetAllParticleAnim(eJPParticleAnim.None);
				}
				if (DefineCenter.sTalkingGame)
				{
					TalkingDataSDK.onFailed("野战", "血量不足");
				}
			}
			base.StartCoroutine(this.DoShowDead());
		}
		else
		{
			base.StartCoroutine(this.PlayPassiveSkill());
		}
		this.DoBtnPtnRound();
		yield break;
	}

	public IEnumerator DoBloodMove(float aTime)
	{
		yield return true;
		yield break;
	}

	/// <summary>
	/// Zooms the camera, then moves it one step per frame along FunMono.Line to the next room
	/// position or the boss position. On the final round it shows the boss; otherwise it sets
	/// StageLoad.
	/// </summary>
	public IEnumerator DoWalk()
	{
		this.mState = Puzzle.eState.Walk;
		base.StartCoroutine(this.CoverPanelAppear(0));
		if (this.mPvEAutoPlaying)
		{
			base.StartCoroutine(this.mMusic.PlayEffFormStream("MoreWap.mp3"));
			base.StartCoroutine(this.mAutoAvatar.PlayAnim(eSangoAnim.Run));
		}
		else
		{
			base.StartCoroutine(this.mMusic.PlayEffFormStream("battle_move.mp3", 0.5f));
			base.StartCoroutine(this.mMusic.PlayEffFormStream("battle_move1.mp3"));
		}
		if (MMapChanSys.Self.mMode == EMapSangoMode.Auto)
		{
			if (PuzzleConst.Is3DFightNPC)
			{
				this.JPSetAllPetAnim(eSangoAnim.Run);
			}
			if (PuzzleConst.IsEleChange)
			{
				this.JPSetAllParticleAnim(eJPParticleAnim.Run);
			}
		}
		bool aIsBoss = false;
		yield return base.StartCoroutine(this.Set3DCameraFovStoF(this.mWalkFov, this.mWalkFovTime));
		Vector3 aDestPos;
		if (this.mStage.mRound == this.mStage.mStageLen - 1)
		{
			aIsBoss = true;
			// Room numbers above 50 use the walk-in boss position and all others use the walk-out
			// one.
			if (this.mRoomNum > 50)
			{
				aDestPos = PuzzleConst.WalkInBossPos;
			}
			else
			{
				aDestPos = PuzzleConst.WalkOutBossPos;
			}
			if (this.mRoomOpenAnim != string.Empty)
			{
				this.mRoom.animation.Play(this.mRoomOpenAnim);
			}
		}
		else
		{
			MBattleStage.Self.Play(this.mStage.mRound + 1, this.mStage.mStageLen);
			// This branch runs only when mRound is below mStageLen-1, so the divisor is at least 1
			// for a non-negative round. Example: origin z 0, last z 40, stage length 5 and round 1
			// give 40/4 × 2 = 20.
			aDestPos = (PuzzleConst.WalkLastPos - this.mRoomOrigPos) / (this.mStage.mStageLen - 1) * (this.mStage.mRound + 1) + this.mRoomOrigPos;
		}
		foreach (Vector3 aPos in FunMono.Line(this.m3DCamera.transform.position, aDestPos, this.mWalkTime))
		{
			this.m3DCamera.transform.position = aPos;
			yield return true;
		}
		MBattleStage.Self.Stop();
		if (aIsBoss)
		{
			base.StartCoroutine(this.DoShowBoss());
		}
		else
		{
			this.mState = Puzzle.eState.StageLoad;
		}
		if (MMapChanSys.Self.mMode == EMapSangoMode.Auto)
		{
			if (PuzzleConst.Is3DFightNPC)
			{
				this.JPSetAllPetAnim(eSangoAnim.Ready);
			}
			if (PuzzleConst.IsEleChange)
			{
				this.JPSetAllParticleAnim(eJPParticleAnim.None);
			}
		}
		yield break;
	}
}
