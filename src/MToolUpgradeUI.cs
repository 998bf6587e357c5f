/*
 * Builds and runs an equipment upgrade screen: it shows the chosen entry of the player's equipment
 * list before and after the upgrade, with the costs. SetToolInfo looks up the entry's static and
 * refine data and draws the before, after and material pictures. It computes stats through
 * Puzzle.CalcToolStats, checks five material counts and gold against the mUpgradeInfo row for the
 * item's star level, and picks one inventory soldier to consume. The mix button's target method is
 * then switched by name. Init must run first because it creates every label and icon holder the
 * later methods write to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MToolUpgradeUI : MBaseUI
{
	/// <summary>
	/// UIButtonMessage calls the method named in functionName on its target. Init sets it to
	/// ToolPowerMixEvent, and SetToolInfo replaces it with DoToolUpgrade, DoMaterialNotEnough or
	/// DoCannotUpgrade.
	/// </summary>
	private UIButtonMessage mMixBtnEvent;

	private TextMesh mWord_Name;

	private TextMesh mWord_LvBefore;

	private TextMesh mWord_HpBefore;

	private TextMesh mWord_SLvBefore;

	private TextMesh mWord_AtkBefore;

	private TextMesh mWord_RHpBefore;

	private TextMesh mWord_Cost;

	private TextMesh mWord_LvAfter;

	private TextMesh mWord_HpAfter;

	private TextMesh mWord_SLvAfter;

	private TextMesh mWord_AtkAfter;

	private TextMesh mWord_RHpAfter;

	private GameObject mSoldierBefore;

	private GameObject mSoldierAfter;

	/// <summary>
	/// Six icon holders: slots 0 to 4 show the material pictures 8011 to 8015, and slot 5 shows the
	/// soldier to be consumed.
	/// </summary>
	private GameObject[] mSoldierSub;

	private int mSubCount;

	/// <summary>
	/// Index into GManData.mPlayer.EItemAy of the item being upgraded, set by SetToolInfo.
	/// </summary>
	public int mIndexMain;

	public TSaveEItem mCurrent;

	public int mTargetLv;

	/// <summary>
	/// Required count per material slot, parallel to GManData.mPlayer.MtarialAy indices 0 to 4. A
	/// negative source value is stored as 256, so the slot reads as unaffordable.
	/// </summary>
	public int[] mMaterialCost;

	public int mCost;

	/// <summary>
	/// Index into GManData.mPlayer.ItemAy of the soldier picked as material, or -1 when no
	/// inventory soldier qualifies.
	/// </summary>
	public int mMaterialIndex;

	private UIButtonMessage mRightBtn;

	private UIButtonMessage mLeftBtn;

	/// <summary>
	/// Row n holds the requirements for star level n+1, read as mUpgradeInfo[StarLv - 1]. Only star
	/// levels 1 to 7 have a row. For example, star level 2 needs soldier 715 with strength level 2,
	/// no flash mark, crystals 150, 50, 0, 1 and 0, and 300000 gold.
	/// </summary>
	public MToolUpgradeUI.UpgradeInfo[] mUpgradeInfo = new MToolUpgradeUI.UpgradeInfo[]
	{
		new MToolUpgradeUI.UpgradeInfo(714, 1, false, 0, 100, 0, 0, 0, 0, 100000),
		new MToolUpgradeUI.UpgradeInfo(715, 2, false, 0, 150, 50, 0, 1, 0, 300000),
		new MToolUpgradeUI.UpgradeInfo(716, 4, false, 0, 200, 100, 50, 1, 0, 600000),
		new MToolUpgradeUI.UpgradeInfo(717, 8, false, 0, 255, 125, 75, 1, 0, 900000),
		new MToolUpgradeUI.UpgradeInfo(718, 8, true, 0, 255, 150, 100, 2, 0, 1500000),
		new MToolUpgradeUI.UpgradeInfo(719, 8, true, 0, 255, 175, 125, 10, 1, 2000000),
		new MToolUpgradeUI.UpgradeInfo(722, 8, true, 0, 255, 200, 150, 20, 2, 3000000)
	};

	/// <summary>
	/// Finds the child TextMesh objects by path, fills the static captions from the text table and
	/// registers each with the dynamic font manager. It keeps the number fields for later writes,
	/// hides the parts of both frames this screen does not use, and creates the picture holders.
	/// </summary>
	public void Init()
	{
		// Until SetToolInfo runs, the mix button routes to the confirmation box in
		// ToolPowerMixEvent.
		TextMesh component = base.gameObject.GetComponent<TextMesh>("MixBtn/Word");
		component.text = TUITextManager.Self.GetUIText(10253);
		TDynamicTextManager.Self.AddFont(component);
		this.mMixBtnEvent = base.gameObject.AddComponent<UIButtonMessage>("MixBtn");
		this.mMixBtnEvent.target = base.gameObject;
		this.mMixBtnEvent.functionName = "ToolPowerMixEvent";
		component = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_LV");
		component.text = TUITextManager.Self.GetUIText(10007);
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_HP");
		component.text = TUITextManager.Self.GetUIText(10033);
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_SLV");
		component.text = TUITextManager.Self.GetUIText(200326);
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_ATK");
		component.text = TUITextManager.Self.GetUIText(10034);
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_ANA");
		component.text = TUITextManager.Self.GetUIText(10035);
		TDynamicTextManager.Self.AddFont(component);
		this.mWord_Name = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_Name");
		TDynamicTextManager.Self.AddFont(this.mWord_Name);
		this.mWord_Name.anchor = TextAnchor.MiddleLeft;
		this.mWord_Name.transform.localPosition = new Vector3(-44f, -41f, -128f);
		this.mWord_LvBefore = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_LV_Num");
		this.mWord_HpBefore = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_HP_Num");
		this.mWord_SLvBefore = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_SLV_Num");
		this.mWord_AtkBefore = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_ATK_Num");
		this.mWord_RHpBefore = base.gameObject.GetComponent<TextMesh>("Frame_1/Word_ANA_Num");
		// Both the before frame and the after frame hide the same group of rows: two gradients,
		// the two skill labels, the third divider and the SLV caption.
		GameObject gameObject = this.FindChild("Frame_1/GradientFrame_1").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_1/GradientFrame_2").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_1/Word_LSK").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_1/Word_SK").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_1/LineFrame_1_3").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_1/Word_SLV").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_1/Word_SLV_Num").gameObject;
		gameObject.SetActive(false);
		component = base.gameObject.GetComponent<TextMesh>("MixBtn/Word_Coins");
		component.text = TUITextManager.Self.GetUIText(10038);
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_2/Word_Necessary");
		component.text = TUITextManager.Self.GetUIText(10254);
		TDynamicTextManager.Self.AddFont(component);
		this.mWord_Cost = base.gameObject.GetComponent<TextMesh>("MixBtn/Word_Coins_Num");
		component = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_LV");
		component.text = TUITextManager.Self.GetUIText(10007).ToHtmlColor("#0022FF");
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_HP");
		component.text = TUITextManager.Self.GetUIText(10033).ToHtmlColor("#0022FF");
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_SLV");
		component.text = TUITextManager.Self.GetUIText(25914).ToHtmlColor("#FF2200");
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_ATK");
		component.text = TUITextManager.Self.GetUIText(10034).ToHtmlColor("#0022FF");
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_ANA");
		component.text = TUITextManager.Self.GetUIText(10035).ToHtmlColor("#0022FF");
		TDynamicTextManager.Self.AddFont(component);
		component = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_After");
		component.text = TUITextManager.Self.GetUIText(10255).ToHtmlColor("#FFFFFF");
		TDynamicTextManager.Self.AddFont(component);
		this.mWord_LvAfter = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_LV_Num");
		this.mWord_HpAfter = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_HP_Num");
		this.mWord_SLvAfter = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_SLV_Num");
		// The after frame's SLV number stays hidden. The before frame's SLV number object is
		// hidden as well, yet SetTargetLV still writes the level cap text into it.
		this.mWord_SLvAfter.gameObject.SetActive(false);
		this.mWord_AtkAfter = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_ATK_Num");
		this.mWord_RHpAfter = base.gameObject.GetComponent<TextMesh>("Frame_3/Word_ANA_Num");
		gameObject = this.FindChild("Frame_3/GradientFrame_1").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_3/GradientFrame_2").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_3/Word_LSK").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_3/Word_SK").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_3/Word_SLV").gameObject;
		gameObject.SetActive(false);
		gameObject = this.FindChild("Frame_3/LineFrame_1_3").gameObject;
		gameObject.SetActive(false);
		// The before and after pictures share x = -196 and differ only in height (134 and -188).
		// Both are scaled to 0.8.
		this.mSoldierBefore = new GameObject("SoldierBefore");
		this.mSoldierBefore.transform.parent = base.transform;
		this.mSoldierBefore.LocalScale(new Vector3(0.8f, 0.8f, 0.8f));
		this.mSoldierBefore.LocalPostion(new Vector3(-196f, 134f, 0f));
		this.mSoldierAfter = new GameObject("SoldierAfter");
		this.mSoldierAfter.transform.parent = base.transform;
		this.mSoldierAfter.LocalScale(new Vector3(0.8f, 0.8f, 0.8f));
		this.mSoldierAfter.LocalPostion(new Vector3(-196f, -188f, 0f));
		this.mSoldierSub = new GameObject[6];
		// Holders are spaced 80 units apart from x = -196: slot 0 sits at -196 and slot 5 at 204,
		// all at y = -8 and scale 0.6.
		for (int i = 0; i < 6; i++)
		{
			this.mSoldierSub[i] = new GameObject("SoldierSubIcon_" + i.ToString());
			this.mSoldierSub[i].transform.parent = base.transform;
			this.mSoldierSub[i].LocalScale(new Vector3(0.6f, 0.6f, 0.6f));
			this.mSoldierSub[i].LocalPostion(new Vector3(-196f + 80f * (float)i, -8f, 0f));
		}
		// Resets the upgrade state that SetToolInfo and SetTargetLV fill in; -1 in mMaterialIndex
		// means no material soldier is chosen.
		this.mTargetLv = 0;
		this.mMaterialCost = new int[5];
		for (int j = 0; j < 5; j++)
		{
			this.mMaterialCost[j] = 0;
		}
		this.mCost = 0;
		this.mMaterialIndex = -1;
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Coroutine that fills the whole screen for equipment slot iIndex. Each picture is awaited in
	/// order, so the Num labels exist before the cost loop writes to them. The mix button handler
	/// is chosen only at the end.
	/// </summary>
	public IEnumerator SetToolInfo(int iIndex)
	{
		this.mIndexMain = iIndex;
		this.mCurrent = GManData.mPlayer.EItemAy[this.mIndexMain];
		TFileEquipDataC aDataCurrent = TEquip.Self.mData.FindData(this.mCurrent.ID);
		TWeaponRefineStatusAdd aRefineDataCurrent = TWeaponRefineData.Self.mWeaponRefineData.FindData((int)this.mCurrent.AddLv);
		// The before picture uses the item's own mark. The after picture further down is drawn
		// with mark value 2.
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(this.mSoldierBefore, this.mCurrent.ID, true, true, 0, (int)this.mCurrent.Mark));
		int aI = 0;
		while (aI < 5)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(this.mSoldierSub[aI], 8011 + aI, false, false, 0, 0));
			UILabel aLabel = this.mSoldierSub[aI].GetComponent<UILabel>("SoldierFrame_1/USE");
			// Clones each material icon's USE label into a sibling called Num, anchored bottom
			// right. The cost loop below looks it up by the path SoldierFrame_1/Num.
			GameObject aObj = GBuild.BuildGameObject(aLabel.gameObject);
			aObj.name = "Num";
			aObj.transform.parent = aLabel.transform.parent;
			aObj.transform.localScale = aLabel.transform.localScale;
			aLabel = aObj.GetComponent<UILabel>();
			aLabel.pivot = UIWidget.Pivot.BottomRight;
			aLabel.transform.localPosition = new Vector3(56f, -81f, -100f);
			aLabel.gameObject.SetActive(true);
			aI++;
		}
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(this.mSoldierAfter, this.mCurrent.ID, true, true, 0, 2));
		int aStats = 0;
		aStats = Puzzle.CalcToolStats(aDataCurrent, aRefineDataCurrent, this.mCurrent);
		this.mWord_Name.text = TUITextManager.Self.GetUIText(aDataCurrent.NameID);
		this.mWord_LvBefore.text = this.mCurrent.AddLv.ToString();
		// Kind picks which single column receives the computed stat: 1 fills attack, 2 fills HP, 3
		// fills the ANA row. Any other kind shows zero in all three.
		if (aDataCurrent.Kind == 1)
		{
			this.mWord_HpBefore.text = "0";
			this.mWord_AtkBefore.text = aStats.ToString();
			this.mWord_RHpBefore.text = "0";
		}
		else if (aDataCurrent.Kind == 2)
		{
			this.mWord_HpBefore.text = aStats.ToString();
			this.mWord_AtkBefore.text = "0";
			this.mWord_RHpBefore.text = "0";
		}
		else if (aDataCurrent.Kind == 3)
		{
			this.mWord_HpBefore.text = "0";
			this.mWord_AtkBefore.text = "0";
			this.mWord_RHpBefore.text = aStats.ToString();
		}
		else
		{
			this.mWord_HpBefore.text = "0";
			this.mWord_AtkBefore.text = "0";
			this.mWord_RHpBefore.text = "0";
		}
		// aCanMix starts true, and each failed check below clears it; the button defaults to
		// DoToolUpgrade until then.
		bool aCanMix = true;
		this.mMixBtnEvent.functionName = "DoToolUpgrade";
		this.mCost = 0;
		this.mMaterialIndex = -1;
		int aJ = 0;
		while (aJ < 5)
		{
			// The row index is StarLv - 1, so a star level outside 1 to 7 falls outside the table.
			int aInt = this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatCrystalCnt[aJ];
			if (aInt < 0)
			{
				aCanMix = false;
				aInt = 256;
			}
			this.mMaterialCost[aJ] = aInt;
			UILabel aLabel = this.mSoldierSub[aJ].GetComponent<UILabel>("SoldierFrame_1/Num");
			// Shows "required/owned", for example "150/90"; that label turns red and blocks the
			// mix because 90 < 150.
			aLabel.text = this.mMaterialCost[aJ].ToString() + "/" + GManData.mPlayer.MtarialAy[aJ].ToString();
			if ((int)GManData.mPlayer.MtarialAy[aJ] < this.mMaterialCost[aJ])
			{
				aLabel.color = Color.red;
				aCanMix = false;
			}
			else
			{
				aLabel.color = Color.white;
			}
			aJ++;
		}
		// Gold comes from the same star level row; too little money colours the cost red and
		// blocks the mix.
		this.mCost = this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatGold;
		if (GManData.mPlayer.Money < this.mCost)
		{
			this.mWord_Cost.text = this.mCost.ToString().ToHtmlColor("#FF2200");
			aCanMix = false;
		}
		else
		{
			this.mWord_Cost.text = this.mCost.ToString();
		}
		int aCnt = 0;
		int aK = 0;
		// Scans the inventory for soldiers of the required ID. aFlag marks a candidate as
		// excluded, and only unflagged ones are counted.
		while (aK < GManData.mPlayer.ItemAy.Length)
		{
			if ((int)GManData.mPlayer.ItemAy[aK].ID == this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierID)
			{
				bool aFlag = false;
				for (int aI2 = 0; aI2 < 5; aI2++)
				{
					// Team slots store an inventory index plus one, so subtracting one compares
					// the slot against aK. The normal teams, the three PvP teams and the
					// DBattleTeam are all checked.
					if (GManData.mPlayer.TeamDataAy[aI2].DataAy != null)
					{
						for (int aJ2 = 0; aJ2 < 5; aJ2++)
						{
							if ((int)(GManData.mPlayer.TeamDataAy[aI2].DataAy[aJ2] - 1) == aK)
							{
								aFlag = true;
							}
						}
					}
				}
				for (int i = 0; i < GManData.mPlayer.PvPTeam.Length; i++)
				{
					if (GManData.mPlayer.PvPTeam != null)
					{
						if ((int)(GManData.mPlayer.PvPTeam[i] - 1) == aK)
						{
							aFlag = true;
						}
					}
				}
				for (int j = 0; j < GManData.mPlayer.PvPTeam2.Length; j++)
				{
					if (GManData.mPlayer.PvPTeam2 != null)
					{
						if ((int)(GManData.mPlayer.PvPTeam2[j] - 1) == aK)
						{
							aFlag = true;
						}
					}
				}
				for (int k = 0; k < GManData.mPlayer.PvPTeam3.Length; k++)
				{
					if (GManData.mPlayer.PvPTeam3 != null)
					{
						if ((int)(GManData.mPlayer.PvPTeam3[k] - 1) == aK)
						{
							aFlag = true;
						}
					}
				}
				for (int l = 0; l < GManData.mPlayer.DBattleTeam.Length; l++)
				{
					if (GManData.mPlayer.DBattleTeam != null)
					{
						if ((int)(GManData.mPlayer.DBattleTeam[l] - 1) == aK)
						{
							aFlag = true;
						}
					}
				}
				// A candidate is also excluded when its strength level is below the row's
				// MatSoldierExtend, when the row needs mark bit 1 and the soldier lacks it, or
				// when mark bit 0 is set.
				if (GManData.GetStrengthLv(GManData.mPlayer.ItemAy[aK].EMK) < this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierExtend)
				{
					aFlag = true;
				}
				if (!GMark.Is(GManData.mPlayer.ItemAy[aK].Mark, 1) && this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierFlash)
				{
					aFlag = true;
				}
				if (GMark.Is(GManData.mPlayer.ItemAy[aK].Mark, 0))
				{
					aFlag = true;
				}
				// The first free candidate is taken outright. A later one replaces it when
				// IsItem1Greater ranks the current pick above it, so the lowest-ranked free
				// soldier ends up as material.
				if (!aFlag)
				{
					aCnt++;
					if (aCnt >= 2)
					{
						if (this.mMaterialIndex != -1 && this.IsItem1Greater(GManData.mPlayer.ItemAy[this.mMaterialIndex], GManData.mPlayer.ItemAy[aK]) > 0)
						{
							this.mMaterialIndex = aK;
						}
					}
					else if (this.mMaterialIndex == -1)
					{
						this.mMaterialIndex = aK;
					}
				}
			}
			aK++;
		}
		if (this.mMaterialIndex == -1)
		{
			// With no candidate, a placeholder picture of the required soldier is drawn and
			// darkened. Its EMK byte has bits 0 to MatSoldierExtend-1 set; for example, an extend
			// of 2 sets bits 0 and 1.
			byte aByte = 0;
			for (int aI3 = 0; aI3 < this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierExtend; aI3++)
			{
				GMark.Is(ref aByte, aI3, true);
			}
			if (this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierFlash)
			{
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierSub[5], this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierID, this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierFlash, true, 1, 0, 0, 0, aByte, 2, 0, 0));
				MSoldierIcon aIcon = this.mSoldierSub[5].AddComponent<MSoldierIcon>("SoldierFrame_1");
				aIcon.Initialize();
				aIcon.SwitchDarken(true);
			}
			else
			{
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierSub[5], this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierID, this.mUpgradeInfo[aDataCurrent.StarLv - 1].MatSoldierFlash, true, 1, 0, 0, 0, aByte, 0, 0, 0));
				MSoldierIcon aIcon = this.mSoldierSub[5].AddComponent<MSoldierIcon>("SoldierFrame_1");
				aIcon.Initialize();
				aIcon.SwitchDarken(true);
			}
		}
		else
		{
			// The chosen soldier is drawn with its real level, EMK and both mark bytes, and
			// without darkening.
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierSub[5], (int)GManData.mPlayer.ItemAy[this.mMaterialIndex].ID, GMark.Is(GManData.mPlayer.ItemAy[this.mMaterialIndex].Mark, 1), true, GManData.mPlayer.ItemAy[this.mMaterialIndex].Lv, 0, 0, 0, GManData.mPlayer.ItemAy[this.mMaterialIndex].EMK, GManData.mPlayer.ItemAy[this.mMaterialIndex].Mark, GManData.mPlayer.ItemAy[this.mMaterialIndex].Mark2, 0));
			MSoldierIcon aIcon = this.mSoldierSub[5].AddComponent<MSoldierIcon>("SoldierFrame_1");
			aIcon.Initialize();
		}
		// Sets mark bit 1 on aTemp and recomputes the stats, which gives the preview values for
		// the after column.
		TSaveEItem aTemp = this.mCurrent;
		GMark.Is(ref aTemp.Mark, 1, true);
		aStats = Puzzle.CalcToolStats(aDataCurrent, aRefineDataCurrent, aTemp);
		// The after level shows the current refine level unchanged, because this path does not
		// raise AddLv.
		this.mWord_LvAfter.text = this.mCurrent.AddLv.ToString().ToHtmlColor("#0022FF");
		if (aDataCurrent.Kind == 1)
		{
			this.mWord_HpAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = aStats.ToString().ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = "0".ToHtmlColor("#0022FF");
		}
		else if (aDataCurrent.Kind == 2)
		{
			this.mWord_HpAfter.text = aStats.ToString().ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = "0".ToHtmlColor("#0022FF");
		}
		else if (aDataCurrent.Kind == 3)
		{
			this.mWord_HpAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = aStats.ToString().ToHtmlColor("#0022FF");
		}
		else
		{
			this.mWord_HpAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = "0".ToHtmlColor("#0022FF");
		}
		// The checks run in order, so an item whose own mark bit 1 is already set ends on
		// DoCannotUpgrade even if materials are also short.
		if (!aCanMix)
		{
			this.mMixBtnEvent.functionName = "DoMaterialNotEnough";
		}
		if (GMark.Is(this.mCurrent.Mark, 1))
		{
			aCanMix = false;
			this.mMixBtnEvent.functionName = "DoCannotUpgrade";
		}
		yield break;
	}

	/// <summary>
	/// Previews a refine to level iLV using the cumulative cost and crystal totals of the refine
	/// table. It also sets which arrow buttons show and whether the mix button is enabled.
	/// </summary>
	private void SetTargetLV(int iLV)
	{
		bool aCanMix = true;
		this.mMixBtnEvent.enabled = aCanMix;
		// The range test reads the stored mTargetLv before it is replaced by iLV.
		if (this.mTargetLv >= 0 && this.mTargetLv <= 99)
		{
			this.mTargetLv = iLV;
		}
		else
		{
			this.mTargetLv = 0;
			aCanMix = false;
		}
		TFileEquipDataC aData = TEquip.Self.mData.FindData(this.mCurrent.ID);
		TWeaponRefineStatusAdd aDataCurrent = TWeaponRefineData.Self.mWeaponRefineData.FindData((int)this.mCurrent.AddLv);
		TWeaponRefineStatusAdd aDataTarget = TWeaponRefineData.Self.mWeaponRefineData.FindData(iLV);
		int aDiffBonus = 0;
		this.mCost = 0;
		aDiffBonus = aDataTarget.TotalBonus[0] - aDataCurrent.TotalBonus[0];
		// Costs are differences of cumulative totals. For example, TotalCost 500 at the target and
		// 200 at the current level gives a gold cost of 300.
		this.mCost = aDataTarget.TotalCost - aDataCurrent.TotalCost;
		int aStats = 0;
		aStats = Puzzle.CalcToolStats(aData, aDataTarget, this.mCurrent);
		this.mWord_LvAfter.text = iLV.ToString().ToHtmlColor("#0022FF");
		if (aData.Kind == 1)
		{
			this.mWord_HpAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = aStats.ToString().ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = "0".ToHtmlColor("#0022FF");
		}
		else if (aData.Kind == 2)
		{
			this.mWord_HpAfter.text = aStats.ToString().ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = "0".ToHtmlColor("#0022FF");
		}
		else if (aData.Kind == 3)
		{
			this.mWord_HpAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = aStats.ToString().ToHtmlColor("#0022FF");
		}
		else
		{
			this.mWord_HpAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_AtkAfter.text = "0".ToHtmlColor("#0022FF");
			this.mWord_RHpAfter.text = "0".ToHtmlColor("#0022FF");
		}
		this.mWord_Cost.text = this.mCost.ToString();
		for (int aI = 0; aI < 5; aI++)
		{
			// A negative difference becomes 256 and disables the mix; the label and colour rules
			// match those in SetToolInfo.
			int aCost = aDataTarget.TotalCrystalCost[aI] - aDataCurrent.TotalCrystalCost[aI];
			if (aCost < 0)
			{
				aCanMix = false;
				aCost = 256;
			}
			this.mMaterialCost[aI] = aCost;
			UILabel aLabel = this.mSoldierSub[aI].GetComponent<UILabel>("SoldierFrame_1/Num");
			aLabel.text = this.mMaterialCost[aI].ToString() + "/" + GManData.mPlayer.MtarialAy[aI].ToString();
			if ((int)GManData.mPlayer.MtarialAy[aI] < this.mMaterialCost[aI])
			{
				aLabel.color = Color.red;
				aCanMix = false;
			}
			else
			{
				aLabel.color = Color.white;
			}
		}
		// The minus arrow shows only while the target is at least two above the current level,
		// matching the guard in MinusLvEvent.
		if (this.mTargetLv > (int)this.mCurrent.AddLv + 1)
		{
			this.mLeftBtn.gameObject.SetActive(true);
		}
		else
		{
			this.mLeftBtn.gameObject.SetActive(false);
		}
		int aMaxLv;
		// Level ceiling by star level: 19, 39, 59 and 79 for stars 1 to 4, and 99 for stars 5 to
		// 10. Any other star level gets 0.
		switch (aData.StarLv)
		{
		case 1:
			aMaxLv = 19;
			break;
		case 2:
			aMaxLv = 39;
			break;
		case 3:
			aMaxLv = 59;
			break;
		case 4:
			aMaxLv = 79;
			break;
		case 5:
			aMaxLv = 99;
			break;
		case 6:
			aMaxLv = 99;
			break;
		case 7:
			aMaxLv = 99;
			break;
		case 8:
			aMaxLv = 99;
			break;
		case 9:
			aMaxLv = 99;
			break;
		case 10:
			aMaxLv = 99;
			break;
		default:
			aMaxLv = 0;
			break;
		}
		// The cap is the lower of player level and the ceiling. For example, star 3 at player
		// level 40 gives a cap of 40 and the text "40 / 59", and a target of 40 hides the plus
		// arrow.
		int aPlayerLvCap = Mathf.Min((int)GManData.mPlayer.LV, aMaxLv);
		if (this.mTargetLv < aPlayerLvCap)
		{
			this.mRightBtn.gameObject.SetActive(true);
		}
		else
		{
			this.mRightBtn.gameObject.SetActive(false);
		}
		// The enabled state set at the top is overwritten here with the result of every check made
		// above.
		this.mMixBtnEvent.enabled = aCanMix;
		this.mWord_SLvBefore.text = aPlayerLvCap + " / " + aMaxLv;
	}

	/// <summary>
	/// Opens this screen and registers ToolPowerMixToToolList as the back button handler on this
	/// object, titled with text 200902.
	/// </summary>
	public void ToolListToToolUpgrade()
	{
		TToolUpgradeManager.Self.mUI.Show();
		TMainUIManger.Self.mUI.mNowUI = this;
		TMainUIManger.Self.BackBtn("ToolPowerMixToToolList", base.gameObject, TUITextManager.Self.GetUIText(200902));
	}

	/// <summary>
	/// Reverses ToolListToToolUpgrade: it reactivates the tool list, hides this screen and
	/// unregisters the back handler by the same name.
	/// </summary>
	public void ToolPowerMixToToolList()
	{
		TToolListManager.Self.mUI.gameObject.SetActive(true);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TToolListManager.Self.mUI.gameObject, "ToolPowerMixToToolList");
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);
	}

	/// <summary>
	/// Steps down one level, but never below the current refine level plus one.
	/// </summary>
	public void MinusLvEvent()
	{
		if (this.mTargetLv > (int)this.mCurrent.AddLv + 1)
		{
			this.SetTargetLV(this.mTargetLv - 1);
		}
	}

	/// <summary>
	/// Only stops at 99. The star level and player level cap is applied indirectly, because
	/// SetTargetLV hides the plus arrow at that cap.
	/// </summary>
	public void PlusLvEvent()
	{
		if (this.mTargetLv < 99)
		{
			this.SetTargetLV(this.mTargetLv + 1);
		}
	}

	/// <summary>
	/// Two-button confirmation: OK sends the upgrade through DoToolUpgrade, and Cancel calls
	/// OnMsgBoxOk, which does nothing.
	/// </summary>
	public void ToolPowerMixEvent()
	{
		TInfoBoxData infoBoxData;
		infoBoxData.BoxType = eBoxType.TwoBtn;
		infoBoxData.OkText = TUITextManager.Self.GetUIText(100001);
		infoBoxData.CancelText = TUITextManager.Self.GetUIText(100002);
		infoBoxData.TitleText = TUITextManager.Self.GetUIText(200902);
		infoBoxData.IsTitle = true;
		infoBoxData.IsBlack = true;
		infoBoxData.IsTextMiddle = false;
		infoBoxData.ContentText = TUITextManager.Self.GetUIText(200904);
		infoBoxData.CancelEvent = new TOnEvent(this.OnMsgBoxOk);
		infoBoxData.OkEvent = new TOnEvent(this.DoToolUpgrade);
		infoBoxData.MiddleText = string.Empty;
		infoBoxData.MiddleEvent = null;
		MInfoBox.Self.ShowBox(infoBoxData);
	}

	/// <summary>
	/// Sends the upgrade request. Nothing on this screen changes until a reply is handled
	/// elsewhere.
	/// </summary>
	public void DoToolUpgrade()
	{
		GMsgPowerMix.Send_ToolUpgrade_Msg();
	}

	/// <summary>
	/// Single-button notice shown when a material or gold check failed; title and body use the same
	/// text entry.
	/// </summary>
	public void DoMaterialNotEnough()
	{
		TInfoBoxData infoBoxData;
		infoBoxData.BoxType = eBoxType.OnlyBtn;
		infoBoxData.OkText = TUITextManager.Self.GetUIText(100001);
		infoBoxData.CancelText = string.Empty;
		infoBoxData.TitleText = TUITextManager.Self.GetUIText(200336);
		infoBoxData.IsTitle = true;
		infoBoxData.IsBlack = true;
		infoBoxData.IsTextMiddle = false;
		infoBoxData.ContentText = TUITextManager.Self.GetUIText(200336);
		infoBoxData.CancelEvent = null;
		infoBoxData.OkEvent = null;
		infoBoxData.MiddleText = string.Empty;
		infoBoxData.MiddleEvent = null;
		MInfoBox.Self.ShowBox(infoBoxData);
	}

	/// <summary>
	/// Single-button notice shown when the item already carries mark bit 1.
	/// </summary>
	public void DoCannotUpgrade()
	{
		TInfoBoxData infoBoxData;
		infoBoxData.BoxType = eBoxType.OnlyBtn;
		infoBoxData.OkText = TUITextManager.Self.GetUIText(100001);
		infoBoxData.CancelText = string.Empty;
		infoBoxData.TitleText = TUITextManager.Self.GetUIText(200905);
		infoBoxData.IsTitle = true;
		infoBoxData.IsBlack = true;
		infoBoxData.IsTextMiddle = false;
		infoBoxData.ContentText = TUITextManager.Self.GetUIText(200905);
		infoBoxData.CancelEvent = null;
		infoBoxData.OkEvent = null;
		infoBoxData.MiddleText = string.Empty;
		infoBoxData.MiddleEvent = null;
		MInfoBox.Self.ShowBox(infoBoxData);
	}

	public void OnMsgBoxOk()
	{
	}

	/// <summary>
	/// Ranks two soldiers, returning 1 if the first ranks higher, -1 if lower and 0 if equal. Mark
	/// bit 1 decides first, then the count of EMK bits set among bits 0 to 7, then level. For
	/// example, two unmarked soldiers with 3 and 2 EMK bits return 1; with equal bits and levels 10
	/// and 12 they return -1.
	/// </summary>
	private int IsItem1Greater(TSaveItem iItem1, TSaveItem iItem2)
	{
		int aExtend1 = 0;
		int aExtend2 = 0;
		bool aFlash1 = false;
		bool aFlash2 = false;
		aFlash1 = GMark.Is(iItem1.Mark, 1);
		aFlash2 = GMark.Is(iItem2.Mark, 1);
		if (aFlash1 && !aFlash2)
		{
			return 1;
		}
		if (!aFlash1 && aFlash2)
		{
			return -1;
		}
		for (int aI = 0; aI < 8; aI++)
		{
			if (GMark.Is(iItem1.EMK, aI))
			{
				aExtend1++;
			}
			if (GMark.Is(iItem2.EMK, aI))
			{
				aExtend2++;
			}
		}
		if (aExtend1 > aExtend2)
		{
			return 1;
		}
		if (aExtend1 == aExtend2)
		{
			if (iItem1.Lv > iItem2.Lv)
			{
				return 1;
			}
			if (iItem1.Lv == iItem2.Lv)
			{
				return 0;
			}
			return -1;
		}
		return -1;
	}

	/// <summary>
	/// One table row of upgrade requirements. Its crystal counts are per material slot, in the same
	/// order as MtarialAy and the icons 8011 to 8015.
	/// </summary>
	public struct UpgradeInfo
	{
		public int MatSoldierID;

		/// <summary>
		/// Compared with GManData.GetStrengthLv of a candidate's EMK, and also sets how many low
		/// EMK bits the placeholder picture shows.
		/// </summary>
		public int MatSoldierExtend;

		public bool MatSoldierFlash;

		public int MatSoldierLv;

		public int[] MatCrystalCnt;

		public int MatGold;

		public UpgradeInfo(int iSoldierID, int iSoldierEXT, bool iSoldierFlash, int iSoldierLv, int iCryst_1, int iCryst_2, int iCryst_3, int iCryst_4, int iCryst_5, int iGold)
		{
			this.MatSoldierID = iSoldierID;
			this.MatSoldierExtend = iSoldierEXT;
			this.MatSoldierFlash = iSoldierFlash;
			this.MatSoldierLv = iSoldierLv;
			// A fresh five-slot array is built for each row, so the rows never share crystal
			// counts.
			this.MatCrystalCnt = new int[5];
			this.MatCrystalCnt[0] = iCryst_1;
			this.MatCrystalCnt[1] = iCryst_2;
			this.MatCrystalCnt[2] = iCryst_3;
			this.MatCrystalCnt[3] = iCryst_4;
			this.MatCrystalCnt[4] = iCryst_5;
			this.MatGold = iGold;
		}
	}
}
