/*
 * Lets the player choose how far to raise one tool's refine level and shows what that costs.
 * SetToolInfo loads the tool and crystal pictures, then calls SetTargetLV, which recomputes stats,
 * crystal and coin costs, the arrow buttons and whether the mix is allowed; the arrows step the
 * target through SetTargetLV again. The mix button leads to a confirm box when everything is
 * affordable and to DoMaterialNotEnough otherwise.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Enchant screen: raises the refine level (AddLv) of one tool. "Frame_1" shows the tool now,
/// "Frame_3" at the target level; "LeftBtn"/"RightBtn" lower and raise the target (capped by the
/// tool's stars and the player's level); the five crystal icons show needed/owned, "MixBtn/
/// Word_Coins_Num" the coins. Costs are the differences of the cumulative refine table between
/// the target and the current level.
/// </summary>
public class MToolPowerMixUI : MBaseUI
{
	/// <summary>
	/// Index of the tool in the player's EItemAy.
	/// </summary>
	public int mIndexMain;
	public TSaveEItem mCurrent;
	/// <summary>
	/// The chosen refine level, kept within 0 to 99 by SetTargetLV.
	/// </summary>
	public int mTargetLv;
	/// <summary>
	/// Crystals of the five kinds the enchant takes.
	/// </summary>
	public int[] mMaterialCost = new int[5];
	/// <summary>
	/// Coins the enchant takes from the current to the target level.
	/// </summary>
	public int mCost;

	UIButtonMessage mMixBtnEvent;
	UIButtonMessage mLeftBtn;
	UIButtonMessage mRightBtn;
	TextMesh mWord_Name;
	TextMesh mWord_LvBefore;
	TextMesh mWord_HpBefore;
	TextMesh mWord_AtkBefore;
	TextMesh mWord_RHpBefore;
	TextMesh mWord_LvAfter;
	TextMesh mWord_HpAfter;
	TextMesh mWord_AtkAfter;
	TextMesh mWord_RHpAfter;
	TextMesh mWord_Cost;
	GameObject mToolBefore;
	GameObject mToolAfter;
	GameObject[] mCrystalAy;
	/// <summary>
	/// Decides whether the mix button asks to confirm or reports missing materials; only
	/// SetTargetLV sets it.
	/// </summary>
	bool mCanMix;

	public void Init()
	{
		mMixBtnEvent = SetButton("MixBtn", "ToolPowerMixEvent", TUITextManager.Self.GetUIText(10253));
		mLeftBtn = SetButton("LeftBtn", "MinusLvEvent", string.Empty);
		mRightBtn = SetButton("RightBtn", "PlusLvEvent", string.Empty);

		SetText("Frame_1/Word_LV", TUITextManager.Self.GetUIText(10007));
		SetText("Frame_1/Word_HP", TUITextManager.Self.GetUIText(10033));
		SetText("Frame_1/Word_ATK", TUITextManager.Self.GetUIText(10034));
		SetText("Frame_1/Word_ANA", TUITextManager.Self.GetUIText(10035));
		SetText("Frame_3/Word_LV", TUITextManager.Self.GetUIText(10007).ToHtmlColor("#0022FF"));
		SetText("Frame_3/Word_HP", TUITextManager.Self.GetUIText(10033).ToHtmlColor("#0022FF"));
		SetText("Frame_3/Word_ATK", TUITextManager.Self.GetUIText(10034).ToHtmlColor("#0022FF"));
		SetText("Frame_3/Word_ANA", TUITextManager.Self.GetUIText(10035).ToHtmlColor("#0022FF"));
		SetText("Frame_3/Word_After", TUITextManager.Self.GetUIText(10255));
		SetText("MixBtn/Word_Coins", TUITextManager.Self.GetUIText(10038));
		SetText("Frame_2/Word_Necessary", TUITextManager.Self.GetUIText(10254));

		mWord_Name = GetText("Frame_1/Word_Name");
		mWord_LvBefore = GetText("Frame_1/Word_LV_Num");
		mWord_HpBefore = GetText("Frame_1/Word_HP_Num");
		mWord_AtkBefore = GetText("Frame_1/Word_ATK_Num");
		mWord_RHpBefore = GetText("Frame_1/Word_ANA_Num");
		mWord_LvAfter = GetText("Frame_3/Word_LV_Num");
		mWord_HpAfter = GetText("Frame_3/Word_HP_Num");
		mWord_AtkAfter = GetText("Frame_3/Word_ATK_Num");
		mWord_RHpAfter = GetText("Frame_3/Word_ANA_Num");
		mWord_Cost = GetText("MixBtn/Word_Coins_Num");

		mToolBefore = NewHolder("ToolBefore", new Vector3(-196f, 134f, 0f), 0.8f);
		mToolAfter = NewHolder("ToolAfter", new Vector3(-196f, -188f, 0f), 0.8f);
		mCrystalAy = new GameObject[5];
		for (int i = 0; i < mCrystalAy.Length; i++)
		{
			// Crystal holders sit in a row 80 units apart, at x = -196, -116, -36, 44 and 124.
			mCrystalAy[i] = NewHolder("Crystal_" + i, new Vector3(-196f + 80f * i, -8f, 0f), 0.6f);
		}
		mTargetLv = 0;
		mCost = 0;
	}

	UIButtonMessage SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		// Empty text skips the label, as for the arrow buttons.
		if (iText != string.Empty)
		{
			SetText(iPath + "/Word", iText);
		}
		return aBtn;
	}

	void SetText(string iPath, string iText)
	{
		GetText(iPath).text = iText;
	}

	TextMesh GetText(string iPath)
	{
		TextMesh aWord = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(aWord);
		return aWord;
	}

	GameObject NewHolder(string iName, Vector3 iPos, float iScale)
	{
		GameObject aObj = new GameObject(iName);
		aObj.transform.parent = transform;
		aObj.LocalScale(new Vector3(iScale, iScale, iScale));
		aObj.LocalPostion(iPos);
		return aObj;
	}

	/// <summary>
	/// Shows tool iIndex with the target one level above its current one.
	/// </summary>
	public IEnumerator SetToolInfo(int iIndex)
	{
		mIndexMain = iIndex;
		mCurrent = GManData.mPlayer.EItemAy[mIndexMain];
		TFileEquipDataC aData = TEquip.Self.mData.FindData(mCurrent.ID);
		TWeaponRefineStatusAdd aRefine = TWeaponRefineData.Self.mWeaponRefineData.FindData((int)mCurrent.AddLv);

		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mToolBefore, mCurrent.ID, true, true, mCurrent.AddLv, (int)mCurrent.Mark));
		// The lower picture previews the tool one refine level up, matching the first target.
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mToolAfter, mCurrent.ID, true, true, mCurrent.AddLv + 1, (int)mCurrent.Mark));
		for (int i = 0; i < mCrystalAy.Length; i++)
		{
			// 8011 to 8015 are the pictures of the five crystals.
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mCrystalAy[i], 8011 + i, false, false, 0, 0));
			mCrystalAy[i].GetComponent<UILabel>("SoldierFrame_1/Num").gameObject.SetActive(true);
		}

		mWord_Name.text = TUITextManager.Self.GetUIText(aData.NameID);
		mWord_LvBefore.text = mCurrent.AddLv.ToString();
		SetStats(aData.Kind, Puzzle.CalcToolStats(aData, aRefine, mCurrent), mWord_HpBefore, mWord_AtkBefore, mWord_RHpBefore, "#ffffff");
		// Texts change only after every picture has loaded; the first target is one level above
		// the current one.
		SetTargetLV((int)mCurrent.AddLv + 1);
	}

	/// <summary>
	/// Kind 1 (weapon) shows attack, 2 (armour) HP, 3 (item) heal.
	/// </summary>
	static void SetStats(int iKind, int iStats, TextMesh iHp, TextMesh iAtk, TextMesh iRhp, string iColor)
	{
		// Example: kind 1 with stats 120 writes 120 to iAtk and 0 to iHp and iRhp; a kind outside
		// 1 to 3 writes 0 to all three.
		iHp.text = (iKind == 2 ? iStats : 0).ToString().ToHtmlColor(iColor);
		iAtk.text = (iKind == 1 ? iStats : 0).ToString().ToHtmlColor(iColor);
		iRhp.text = (iKind == 3 ? iStats : 0).ToString().ToHtmlColor(iColor);
	}

	/// <summary>
	/// Highest refine level of a tool with iStar stars.
	/// </summary>
	static int GetMaxLv(int iStar)
	{
		switch (iStar)
		{
			case 1: return 19;
			case 2: return 39;
			case 3: return 59;
			case 4: return 79;
			// Any star count outside 1 to 10 gives 0, which makes the cap 0, so no target can be
			// mixed.
			default: return iStar >= 5 && iStar <= 10 ? 99 : 0;
		}
	}

	void SetTargetLV(int iLV)
	{
		TFileEquipDataC aData = TEquip.Self.mData.FindData(mCurrent.ID);
		// Example: player level 30 with a 3-star tool gives a cap of min(30, 59) = 30.
		int aCap = Mathf.Min((int)GManData.mPlayer.LV, GetMaxLv(aData.StarLv));
		// The mix starts as allowed only for a target above the current level and within the cap;
		// every later check can only turn it off.
		mCanMix = iLV > (int)mCurrent.AddLv && iLV <= aCap;
		// The clamp keeps table lookups within 0 to 99, while mCanMix above was judged on the
		// unclamped value.
		mTargetLv = Mathf.Clamp(iLV, 0, 99);

		TWeaponRefineStatusAdd aNow = TWeaponRefineData.Self.mWeaponRefineData.FindData((int)mCurrent.AddLv);
		TWeaponRefineStatusAdd aTarget = TWeaponRefineData.Self.mWeaponRefineData.FindData(mTargetLv);
		// The refine table is cumulative, so the cost is a difference: TotalCost 500 at the
		// current level and 800 at the target gives 300.
		mCost = aTarget.TotalCost - aNow.TotalCost;
		mWord_LvAfter.text = mTargetLv.ToString().ToHtmlColor("#0022FF");
		SetStats(aData.Kind, Puzzle.CalcToolStats(aData, aTarget, mCurrent), mWord_HpAfter, mWord_AtkAfter, mWord_RHpAfter, "#0022FF");

		for (int i = 0; i < mMaterialCost.Length; i++)
		{
			int aCost = aTarget.TotalCrystalCost[i] - aNow.TotalCrystalCost[i];
			// A crystal total lower at the target than now forbids the mix and shows 256 as the
			// need.
			if (aCost < 0)
			{
				mCanMix = false;
				aCost = 256;
			}
			mMaterialCost[i] = aCost;
			UILabel aLabel = mCrystalAy[i].GetComponent<UILabel>("SoldierFrame_1/Num");
			// The label reads "needed/owned" and turns red when the player owns fewer than needed.
			aLabel.text = mMaterialCost[i].ToString() + "/" + GManData.mPlayer.MtarialAy[i].ToString();
			if ((int)GManData.mPlayer.MtarialAy[i] < mMaterialCost[i])
			{
				aLabel.color = Color.red;
				mCanMix = false;
			}
			else
			{
				aLabel.color = Color.white;
			}
		}
		if (GManData.mPlayer.Money < mCost)
		{
			mWord_Cost.text = mCost.ToString().ToHtmlColor("#FF2200");
			mCanMix = false;
		}
		else
		{
			mWord_Cost.text = mCost.ToString();
		}

		// Left shows only while the target is at least two above the current level, and Right only
		// below the cap; MinusLvEvent checks the same bound as Left, while PlusLvEvent checks only
		// 99.
		mLeftBtn.gameObject.SetActive(mTargetLv > (int)mCurrent.AddLv + 1);
		mRightBtn.gameObject.SetActive(mTargetLv < aCap);
		// Retargeting the existing button message decides what a click does without rebuilding the
		// button.
		mMixBtnEvent.functionName = mCanMix ? "ToolPowerMixEvent" : "DoMaterialNotEnough";
	}

	public void MinusLvEvent()
	{
		if (mTargetLv > (int)mCurrent.AddLv + 1)
		{
			SetTargetLV(mTargetLv - 1);
		}
	}

	public void PlusLvEvent()
	{
		if (mTargetLv < 99)
		{
			SetTargetLV(mTargetLv + 1);
		}
	}

	/// <summary>
	/// Asks first; OK sends the enchant.
	/// </summary>
	public void ToolPowerMixEvent()
	{
		// OK in the two-button box runs DoToolPowerMix, which sends the enchant.
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002),
			TUITextManager.Self.GetUIText(200902), TUITextManager.Self.GetUIText(200904), new TOnEvent(DoToolPowerMix), null, true, true, false, string.Empty, null));
	}

	public void DoToolPowerMix()
	{
		GMsgPowerMix.Send_ToolPowerMix_Msg();
	}

	public void DoMaterialNotEnough()
	{
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200336), TUITextManager.Self.GetUIText(200336), null);
	}

	/// <summary>
	/// Entered from the tool list.
	/// </summary>
	public void ToolListToToolPowerMix()
	{
		// Makes this the current screen and points the back button at ToolPowerMixToToolList on
		// this object.
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("ToolPowerMixToToolList", gameObject, TUITextManager.Self.GetUIText(200902));
	}

	public void ToolPowerMixToToolList()
	{
		// The tool list is made active again before this screen hides; RetrunBack then gets the
		// same function name registered on entry, and a player action of None is sent.
		TToolListManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TToolListManager.Self.mUI.gameObject, "ToolPowerMixToToolList");
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);
	}
}
