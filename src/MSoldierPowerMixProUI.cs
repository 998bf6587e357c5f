/*
 * Shows one soldier's current stats beside the stats of the monster its data's PID points to, with
 * up to five required material soldiers, a cost, and a mix button. Init must run first: it binds
 * the static labels, keeps the number labels, wires the clickable frames and creates the picture
 * holders. After that, SetSoldierMainIndex or SetSoldierMainID runs the SetSoldierMain coroutine.
 * SetSoldierMain decodes the requirements, picks inventory items into mSubIndexAy and computes
 * mCost. The mix button checks money and materials and sends the request.
 * PowerMixProToPowerMixProAnimation_Coroutine later reads mSoldierIndexMain and mSubIndexAy to
 * play the animation and remove the chosen materials.
 */
using System;
using System.Collections;
using UnityEngine;

public class MSoldierPowerMixProUI : MBaseUI
{
	/// <summary>
	/// Must run before any SetSoldierMain call, because it creates mSoldierBefore, mSoldierAfter,
	/// the five mSoldierSub holders and the two index arrays that the coroutine writes to. Every
	/// label is registered with TDynamicTextManager before its text is set. The Frame_1 labels
	/// describe the current form, and the Frame_3 labels describe the PID form.
	/// </summary>
	public void Init()
	{
		TextMesh component = Extension.GetComponent<TextMesh>(base.gameObject, "MixBtn/Word");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(10028);
		// The button calls its handler by name through functionName, so renaming
		// PowerMixProToPowerMixProAnimation breaks the button with no compile error.
		this.mMixBtnEvent = Extension.AddComponent<UIButtonMessage>(base.gameObject, "MixBtn");
		this.mMixBtnEvent.target = base.gameObject;
        this.mMixBtnEvent.functionName = "PowerMixProToPowerMixProAnimation";
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_LV");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(10007);
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_HP");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(10033);
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_SLV");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(10032);
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_ATK");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(10034);
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_ANA");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(10035);
		this.mWord_Name = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_Name");
		TDynamicTextManager.Self.AddFont(this.mWord_Name);
		this.mWord_LvBefore = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_LV_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_LvBefore);
		this.mWord_HpBefore = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_HP_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_HpBefore);
		this.mWord_SLvBefore = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_SLV_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_SLvBefore);
		this.mWord_AtkBefore = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_ATK_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_AtkBefore);
		this.mWord_RHpBefore = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_1/Word_ANA_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_RHpBefore);
		// Each gradient frame gets a BoxCollider so its UIEventListener can receive clicks. The
		// Frame_1 pair opens the skills of the current form, and the Frame_3 pair opens the skills
		// of the PID form.
		BoxCollider boxCollider = Extension.AddComponent<BoxCollider>(this, "Frame_1/GradientFrame_1");
		boxCollider.center = new Vector3(0.5f, -0.5f, 0f);
		UIEventListener uieventListener = Extension.AddComponent<UIEventListener>(this, "Frame_1/GradientFrame_1");
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.BeforePromotionPVESkillEvent);
		boxCollider = Extension.AddComponent<BoxCollider>(this, "Frame_1/GradientFrame_2");
		boxCollider.center = new Vector3(0.5f, -0.5f, 0f);
		uieventListener = Extension.AddComponent<UIEventListener>(this, "Frame_1/GradientFrame_2");
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.BeforePromotionLeaderSkillEvent);
		component = Extension.GetComponent<TextMesh>(base.gameObject, "MixBtn/Word_Coins");
		TDynamicTextManager.Self.AddFont(component);
		component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10038), "#66ffff");
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_2/Word_Necessary");
		TDynamicTextManager.Self.AddFont(component);
        component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10045), "#000000") + Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200688), "#ff0000");
		this.mWord_Cost = Extension.GetComponent<TextMesh>(base.gameObject, "MixBtn/Word_Coins_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_Cost);
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_After");
		TDynamicTextManager.Self.AddFont(component);
		component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10255), "#FFFF99");
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_LV");
		TDynamicTextManager.Self.AddFont(component);
		component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10007), "#000000");
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_HP");
		TDynamicTextManager.Self.AddFont(component);
		component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10033), "#000000");
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_SLV");
		TDynamicTextManager.Self.AddFont(component);
		component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10032), "#000000");
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_ATK");
		TDynamicTextManager.Self.AddFont(component);
		component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10034), "#000000");
		component = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_ANA");
		TDynamicTextManager.Self.AddFont(component);
		component.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(10035), "#000000");
		this.mWord_LvAfter = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_LV_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_LvAfter);
		this.mWord_HpAfter = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_HP_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_HpAfter);
		this.mWord_SLvAfter = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_SLV_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_SLvAfter);
		this.mWord_AtkAfter = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_ATK_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_AtkAfter);
		this.mWord_RHpAfter = Extension.GetComponent<TextMesh>(base.gameObject, "Frame_3/Word_ANA_Num");
		TDynamicTextManager.Self.AddFont(this.mWord_RHpAfter);
		boxCollider = Extension.AddComponent<BoxCollider>(this, "Frame_3/GradientFrame_1");
		boxCollider.center = new Vector3(0.5f, -0.5f, 0f);
		uieventListener = Extension.AddComponent<UIEventListener>(this, "Frame_3/GradientFrame_1");
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.AfterPromotionPVESkillEvent);
		boxCollider = Extension.AddComponent<BoxCollider>(this, "Frame_3/GradientFrame_2");
		boxCollider.center = new Vector3(0.5f, -0.5f, 0f);
		uieventListener = Extension.AddComponent<UIEventListener>(this, "Frame_3/GradientFrame_2");
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.AfterPromotionLeaderSkillEvent);
		// These empty holders are scaled to 0.8, and SetMonterPic later builds the soldier
		// pictures under them. The before holder sits at y 148.9 and the after holder at y -179.6.
		this.mSoldierBefore = new GameObject("SoldierBefore");
		this.mSoldierBefore.transform.parent = base.transform;
		Extension.LocalScale(this.mSoldierBefore, new Vector3(0.8f, 0.8f, 0.8f));
		Extension.LocalPostion(this.mSoldierBefore, new Vector3(-196f, 148.9149f, 0f));
		this.mSoldierAfter = new GameObject("SoldierAfter");
		this.mSoldierAfter.transform.parent = base.transform;
		Extension.LocalScale(this.mSoldierAfter, new Vector3(0.8f, 0.8f, 0.8f));
		Extension.LocalPostion(this.mSoldierAfter, new Vector3(-196f, -179.6337f, 0f));
		this.mSoldierSub = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			this.mSoldierSub[i] = new GameObject("SoldierSubIcon_" + i);
			this.mSoldierSub[i].transform.parent = base.transform;
			Extension.LocalScale(this.mSoldierSub[i], new Vector3(0.8f, 0.8f, 0.8f));
			// x = -196 + 100 * i puts the five material holders in one row at -196, -96, 4, 104
			// and 204.
			Extension.LocalPostion(this.mSoldierSub[i], new Vector3(-196f + 100f * (float)i, 1.288482f, 0f));
		}
		this.mSubIndexAy = new int[5];
		this.mSubNumberAy = new int[5];
		// A value of -1 in mSubIndexAy means no inventory item has been picked for that slot.
		// Later code tests for exactly -1 or for a negative value.
		this.ClearIndexAy();
		this.mCost = 0;
	}

	public void Free()
	{
		// Destroys the whole UI object, so the TextMesh and GameObject fields no longer point at
		// live objects afterwards.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Resets every slot to -1 (nothing picked) and to a count of zero. SetSoldierMain calls this
	/// before re-picking, so the choices made for a previous soldier do not carry over.
	/// </summary>
	private void ClearIndexAy()
	{
		for (int i = 0; i < 5; i++)
		{
			this.mSubIndexAy[i] = -1;
			this.mSubNumberAy[i] = 0;
		}
	}

	/// <summary>
	/// Fills the screen for iItem. iIndex is iItem's slot in ItemAy and is skipped in the material
	/// search; -1 skips nothing. The method sets mCost, mSubIndexAy and mSubNumberAy, and it
	/// enables the mix button only when the current data has a nonzero PID.
	/// </summary>
	private IEnumerator SetSoldierMain(TSaveItem iItem, int iIndex)
	{
		int[] aRealUIDAy = new int[5];
		int[] aLvLimitAy = new int[5];
		int[] aExLimitAy = new int[5];
		int[] aNeededLv = new int[5];
		TFileMonsterDataC aDataOrig = TFileMonster.Self.mMonster.FindData((int)iItem.ID);
		this.mBeforeData = aDataOrig;
		TFileMonsterDataC aData;
		// With PID 0 there is no target form. A default struct with an all-zero UIDAy makes the
		// decode loop yield no required materials, and the after picture uses the default ID.
		if (aDataOrig.PID != 0)
		{
			aData = TFileMonster.Self.mMonster.FindData((int)aDataOrig.PID);
		}
		else
		{
			aData = default(TFileMonsterDataC);
			aData.UIDAy = new int[5];
		}
		// Each UIDAy entry packs three values. The millions part goes to aLvLimitAy, the
		// hundred-thousands digit goes to aExLimitAy, and the rest is the real monster ID. For
		// example, 3205123 gives a level limit of 3, an ex limit of 2 and ID 5123. The level limit
		// is then clamped to 0..9.
		for (int i = 0; i < 5; i++)
		{
			int aTempInt = aData.UIDAy[i];
			aLvLimitAy[i] = aTempInt / 1000000;
			aTempInt -= aLvLimitAy[i] * 1000000;
			aExLimitAy[i] = aTempInt / 100000;
			aTempInt -= aExLimitAy[i] * 100000;
			aRealUIDAy[i] = aTempInt % 100000;
			if (aLvLimitAy[i] > 9)
			{
				aLvLimitAy[i] = 9;
			}
			else if (aLvLimitAy[i] < 0)
			{
				aLvLimitAy[i] = 0;
			}
		}
		int aCount = GManData.mPlayer.ItemAy.Length;
		TSaveEItem aWeaponItem = default(TSaveEItem);
		TSaveEItem aEquipItem = default(TSaveEItem);
		TSaveEItem aItemItem = default(TSaveEItem);
		TSaveEItem aSubWeaponItem = default(TSaveEItem);
		TWeaponRefineStatusAdd aWeaponRefineData = default(TWeaponRefineStatusAdd);
		TWeaponRefineStatusAdd aEquipRefineData = default(TWeaponRefineStatusAdd);
		TWeaponRefineStatusAdd aItemRefineData = default(TWeaponRefineStatusAdd);
		TWeaponRefineStatusAdd aSubWeaponRefineData = default(TWeaponRefineStatusAdd);
		TFileEquipDataC aWeaponData = default(TFileEquipDataC);
		TFileEquipDataC aEquipData = default(TFileEquipDataC);
		TFileEquipDataC aItemData = default(TFileEquipDataC);
		TFileEquipDataC aSubWeaponData = default(TFileEquipDataC);
		// The four branches cover which of EquipAy[0] and Equip2 are set. Both are 1-based indexes
		// into EItemAy, and a value of 0 or less means empty. The after picture uses aData.ID at
		// level 1 with zero FWP and EMK, but it keeps iItem's Mark, Mark2 and bonus sum. Each
		// branch also loads the equipment data used for the ATK stat.
		if (iItem.EquipAy[0] <= 0 && iItem.Equip2 <= 0)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierBefore, (int)iItem.ID, true, true, iItem.Lv, Convert.ToUInt16(0), Convert.ToUInt16(0), iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierAfter, (int)aData.ID, true, true, 1, Convert.ToUInt16(0), Convert.ToUInt16(0), 0, 0, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
		}
		else if (iItem.EquipAy[0] <= 0 && iItem.Equip2 > 0)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierBefore, (int)iItem.ID, true, true, iItem.Lv, GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)].ID, Convert.ToUInt16(0), iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierAfter, (int)aData.ID, true, true, 1, GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)].ID, Convert.ToUInt16(0), 0, 0, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
			aSubWeaponData = TEquip.Self.mData.FindData((int)GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)].ID);
			aSubWeaponItem = GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)];
			aSubWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSubWeaponItem.AddLv);
		}
		else if (iItem.EquipAy[0] > 0 && iItem.Equip2 <= 0)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierBefore, (int)iItem.ID, true, true, iItem.Lv, GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)].ID, Convert.ToUInt16(0), iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierAfter, (int)aData.ID, true, true, 1, GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)].ID, Convert.ToUInt16(0), 0, 0, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
			aWeaponData = TEquip.Self.mData.FindData((int)GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)].ID);
			aWeaponItem = GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)];
			aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aWeaponItem.AddLv);
		}
		else
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierBefore, (int)iItem.ID, true, true, iItem.Lv, GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)].ID, GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)].ID, iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierAfter, (int)aData.ID, true, true, 1, GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)].ID, GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)].ID, 0, 0, iItem.Mark, iItem.Mark2, (int)(iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus)));
			aWeaponData = TEquip.Self.mData.FindData((int)GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)].ID);
			aWeaponItem = GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[0] - 1)];
			aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aWeaponItem.AddLv);
			aSubWeaponData = TEquip.Self.mData.FindData((int)GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)].ID);
			aSubWeaponItem = GManData.mPlayer.EItemAy[(int)(iItem.Equip2 - 1)];
			aSubWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSubWeaponItem.AddLv);
		}
		// EquipAy[1] and EquipAy[2] affect only the HP and third stat, not the pictures. When they
		// are zero, the default structs are passed to CalcToolStats.
		if (iItem.EquipAy[1] != 0)
		{
			aEquipData = TEquip.Self.mData.FindData((int)GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[1] - 1)].ID);
			aEquipItem = GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[1] - 1)];
			aEquipRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEquipItem.AddLv);
		}
		if (iItem.EquipAy[2] != 0)
		{
			aItemData = TEquip.Self.mData.FindData((int)GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[2] - 1)].ID);
			aItemItem = GManData.mPlayer.EItemAy[(int)(iItem.EquipAy[2] - 1)];
			aItemRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aItemItem.AddLv);
		}
		if (aDataOrig.PID != 0)
		{
			// Cost is STAR * 100 * MLLV of the current form. For example, STAR 4 and MLLV 50 give
			// 20000. With no PID the cost is 0.
			this.mCost = (int)aDataOrig.STAR * 100 * (int)aDataOrig.MLLV;
		}
		else
		{
			this.mCost = 0;
		}
		this.ClearIndexAy();
		// For each required slot, the code scans the whole inventory for items whose ID matches,
		// skipping iIndex. Setting aFlag rules a candidate out for this slot.
		for (int i = 0; i < 5; i++)
		{
			if (aRealUIDAy[i] > 0)
			{
				for (int j = 0; j < aCount; j++)
				{
					if ((int)GManData.mPlayer.ItemAy[j].ID == aRealUIDAy[i] && j != iIndex)
					{
						bool aFlag = false;
						// An item already picked by an earlier slot is excluded, so two slots that
						// require the same ID never share one item.
						for (int a = 0; a < i; a++)
						{
							if (this.mSubIndexAy[a] == j)
							{
								aFlag = true;
							}
						}
						// The team arrays store an item index plus one, hence the - 1. Any item
						// found in TeamDataAy, PvPTeam, PvPTeam2, PvPTeam3 or DBattleTeam is
						// excluded.
						for (int a = 0; a < 5; a++)
						{
							for (int b = 0; b < 5; b++)
							{
                                if (GManData.mPlayer.TeamDataAy[a].DataAy == null)
                                {
                                    continue;
                                }
								if ((int)(GManData.mPlayer.TeamDataAy[a].DataAy[b] - 1) == j)
								{
									aFlag = true;
								}
							}
						}
						for (int a = 0; a < GManData.mPlayer.PvPTeam.Length; a++)
						{
                            if (GManData.mPlayer.PvPTeam == null)
                            {
                                continue;
                            }
							if ((int)(GManData.mPlayer.PvPTeam[a] - 1) == j)
							{
								aFlag = true;
							}
						}
						for (int a = 0; a < GManData.mPlayer.PvPTeam2.Length; a++)
						{
                            if (GManData.mPlayer.PvPTeam2 == null)
                            {
                                continue;
                            }
							if ((int)(GManData.mPlayer.PvPTeam2[a] - 1) == j)
							{
								aFlag = true;
							}
						}
						for (int a = 0; a < GManData.mPlayer.PvPTeam3.Length; a++)
						{
                            if (GManData.mPlayer.PvPTeam3 == null)
                            {
                                continue;
                            }
							if ((int)(GManData.mPlayer.PvPTeam3[a] - 1) == j)
							{
								aFlag = true;
							}
						}
						for (int a = 0; a < GManData.mPlayer.DBattleTeam.Length; a++)
                        {
                            if (GManData.mPlayer.DBattleTeam == null)
                            {
                                continue;
                            }
							if ((int)(GManData.mPlayer.DBattleTeam[a] - 1) == j)
							{
								aFlag = true;
							}
						}
						TFileMonsterDataC aTempData = TFileMonster.Self.mMonster.FindData((int)GManData.mPlayer.ItemAy[j].ID);
						// Needed level: a limit of 0 gives 1. Otherwise it is min(NLLV + LLVR *
						// (limit - 1), MLLV), and a result of 0 is raised to 1. For example, NLLV
						// 10, LLVR 5, limit 3 and MLLV 50 give 20.
						if (aLvLimitAy[i] == 0)
						{
							aNeededLv[i] = 1;
						}
						else
						{
							aNeededLv[i] = Mathf.Min(aTempData.NLLV + aTempData.LLVR * (aLvLimitAy[i] - 1), (int)aTempData.MLLV);
							if (aNeededLv[i] == 0)
							{
								aNeededLv[i] = 1;
							}
						}
						if ((int)GManData.mPlayer.ItemAy[j].Lv < aNeededLv[i])
						{
							aFlag = true;
						}
						// An ex limit of 9 requires a strength level of at least 8 and Mark flag
						// 1. A limit from 1 to 8 requires a strength level of at least that value.
						// A limit of 0 adds no requirement.
						if (aExLimitAy[i] == 9)
						{
							if (GManData.GetStrengthLv(GManData.mPlayer.ItemAy[j].EMK) < 8)
							{
								aFlag = true;
							}
							if (!GMark.Is((ulong)GManData.mPlayer.ItemAy[j].Mark, 1))
							{
								aFlag = true;
							}
						}
						else if (1 <= aExLimitAy[i] && aExLimitAy[i] <= 8)
						{
							if (GManData.GetStrengthLv(GManData.mPlayer.ItemAy[j].EMK) < aExLimitAy[i])
							{
								aFlag = true;
							}
						}
						// Any candidate with Mark flag 0 set is excluded, whatever else it meets.
						if (GMark.Is((ulong)GManData.mPlayer.ItemAy[j].Mark, 0))
						{
							aFlag = true;
						}
						// mSubNumberAy counts the eligible candidates for the slot. The first
						// eligible item is taken. A later one replaces it only when IsItem1Greater
						// ranks the held item above the new one, so the slot ends up with the
						// lowest-ranked eligible item, and ties keep the earlier index.
						if (!aFlag)
						{
							this.mSubNumberAy[i]++;
							if (this.mSubNumberAy[i] >= 2)
							{
								if (this.mSubIndexAy[i] != -1 && this.IsItem1Greater(GManData.mPlayer.ItemAy[this.mSubIndexAy[i]], GManData.mPlayer.ItemAy[j]) > 0)
								{
									this.mSubIndexAy[i] = j;
								}
							}
							else if (this.mSubIndexAy[i] == -1)
							{
								this.mSubIndexAy[i] = j;
							}
						}
					}
				}
			}
		}
		// The second pass draws the slots. A slot with no required ID is hidden.
		for (int i = 0; i < 5; i++)
		{
			if (aRealUIDAy[i] <= 0)
			{
				this.mSoldierSub[i].SetActive(false);
			}
			else
			{
				// Recomputes the needed level from the required template. A slot with no pick uses
				// it both for the template picture and for its LV label.
				TFileMonsterDataC aTempData = TFileMonster.Self.mMonster.FindData(aRealUIDAy[i]);
                if (aLvLimitAy[i] == 0)
                {
                    aNeededLv[i] = 1;
                }
                else
                {
                    aNeededLv[i] = Mathf.Min(aTempData.NLLV + aTempData.LLVR * (aLvLimitAy[i] - 1), (int)aTempData.MLLV);
                    if (aNeededLv[i] == 0)
                    {
                        aNeededLv[i] = 1;
                    }
                }
				if (this.mSubIndexAy[i] < 0)
				{
					// The EMK argument comes from this table, indexed by aExLimitAy with index 8
					// used for a limit of 9. The Mark argument is 2 only when the ex limit is 9.
					byte[] aNumAy = new byte[]
					{
						0,
						1,
						3,
						7,
						15,
						31,
						63,
						127,
						byte.MaxValue
					};
					yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierSub[i], aRealUIDAy[i], true, true, Convert.ToByte(aNeededLv[i]), Convert.ToUInt16(0), Convert.ToUInt16(0), 0, (aExLimitAy[i] < 9) ? aNumAy[aExLimitAy[i]] : aNumAy[8], (aExLimitAy[i] < 9) ? Convert.ToByte(0) : Convert.ToByte(2), 0, 0));
					UILabel aLVLabel = Extension.GetComponent<UILabel>(this.mSoldierSub[i], "SoldierFrame_1/LV");
					aLVLabel.text = "LV" + aNeededLv[i];
				}
				else
				{
					// With an item picked, the slot shows that actual item's level, EMK, marks and
					// bonus sum.
					yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierSub[i], aRealUIDAy[i], true, true, GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].Lv, Convert.ToUInt16(0), Convert.ToUInt16(0), 0, GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].EMK, GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].Mark, GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].Mark2, (int)(GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].HpBonus + GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].AtkBonus + GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].RhpBonus)));
				}
				this.mSoldierSub[i].SetActive(true);
				// Clicking an icon sends MaterilSourceEvent, which reads mMaterialID, so the icon
				// carries the required ID even when the slot is darkened for having no pick.
				MSoldierIcon aIcon = Extension.AddComponent<MSoldierIcon>(this.mSoldierSub[i], "SoldierFrame_1");
				aIcon.Initialize();
				UIButtonMessage aMaterilSource = Extension.AddComponent<UIButtonMessage>(aIcon);
				aMaterilSource.trigger = UIButtonMessage.Trigger.OnClick;
				aMaterilSource.target = base.gameObject;
				aMaterilSource.functionName = "MaterilSourceEvent";
				aIcon.mMaterialID = aRealUIDAy[i];
				if (this.mSubIndexAy[i] < 0)
				{
					aIcon.SwitchDarken(true);
				}
			}
		}
		// Turns on the use icon for a material slot when its picked item index, plus one, appears
		// in any TeamDataAy slot.
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
                if (GManData.mPlayer.TeamDataAy[i].DataAy == null)
                {
                    continue;
                }
				for (int k = 0; k < this.mSubIndexAy.Length; k++)
				{
					if (this.mSubIndexAy[k] != -1 && (int)(GManData.mPlayer.TeamDataAy[i].DataAy[j] - 1) == this.mSubIndexAy[k])
					{
						Extension.GetComponent<MSoldierIcon>(this.mSoldierSub[k], "SoldierFrame_1").SwitchUseIcon(true);
					}
				}
			}
		}
		this.mWord_Name.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText((int)aDataOrig.NameID), "#FFFF99");
		this.mWord_LvBefore.text = iItem.Lv.ToString();
		// Before stats come from CalcStats on the current form at the item's level, plus the
		// item's own bonuses. Equipment is added per stat: EquipAy[1] for HP (kind 0), the weapon
		// and sub weapon for ATK (kind 1), and EquipAy[2] for the third stat (kind 2).
		int aStats = Puzzle.CalcStats(Convert.ToInt32(aDataOrig.HP), Convert.ToInt32(aDataOrig.MHP), Convert.ToInt32(aDataOrig.HPM), Convert.ToInt32(iItem.Lv), Convert.ToInt32(aDataOrig.MLV), iItem.Mark, iItem.HpBonus, 0) + Puzzle.CalcToolStats(aEquipData, aEquipRefineData, aEquipItem);
		this.mWord_HpBefore.text = aStats.ToString();
		aStats = Puzzle.CalcStats(Convert.ToInt32(aDataOrig.ATB), Convert.ToInt32(aDataOrig.MAT), Convert.ToInt32(aDataOrig.ATM), Convert.ToInt32(iItem.Lv), Convert.ToInt32(aDataOrig.MLV), iItem.Mark, iItem.AtkBonus, 1) + Puzzle.CalcToolStats(aWeaponData, aWeaponRefineData, aWeaponItem) + Puzzle.CalcToolStats(aSubWeaponData, aSubWeaponRefineData, aSubWeaponItem);
		this.mWord_AtkBefore.text = aStats.ToString();
		aStats = Puzzle.CalcStats(Convert.ToInt32(aDataOrig.REB), Convert.ToInt32(aDataOrig.MRE), Convert.ToInt32(aDataOrig.REM), Convert.ToInt32(iItem.Lv), Convert.ToInt32(aDataOrig.MLV), iItem.Mark, iItem.RhpBonus, 2) + Puzzle.CalcToolStats(aItemData, aItemRefineData, aItemItem);
		this.mWord_RHpBefore.text = aStats.ToString();
		this.mWord_SLvBefore.text = iItem.NSkillLv.ToString();
		// The after level comes from experience above CalcExperience(EXP, NLLV) of the current
		// form, passed to CalcCurrentLv with the target's EXP. A negative surplus gives level 1.
		int aExtraExp = Convert.ToInt32(iItem.Experience) - Puzzle.CalcExperience(Convert.ToInt32(aDataOrig.EXP), Convert.ToInt32(aDataOrig.NLLV));
		if (aExtraExp >= 0)
		{
			aStats = Puzzle.CalcCurrentLv(aExtraExp, Convert.ToInt32(aData.EXP));
		}
		else
		{
			aStats = 1;
		}
		this.mWord_LvAfter.text = Extension.ToHtmlColor(aStats.ToString(), "#000000");
		int aLvAfter = aStats;
		// After stats use the target form's bases at aLvAfter, with the same marks, bonuses and
		// equipment as the before column.
		aStats = Puzzle.CalcStats(Convert.ToInt32(aData.HP), Convert.ToInt32(aData.MHP), Convert.ToInt32(aData.HPM), aLvAfter, Convert.ToInt32(aData.MLV), iItem.Mark, iItem.HpBonus, 0) + Puzzle.CalcToolStats(aEquipData, aEquipRefineData, aEquipItem);
		this.mWord_HpAfter.text = Extension.ToHtmlColor(aStats.ToString(), "#000000");
		aStats = Puzzle.CalcStats(Convert.ToInt32(aData.ATB), Convert.ToInt32(aData.MAT), Convert.ToInt32(aData.ATM), aLvAfter, Convert.ToInt32(aData.MLV), iItem.Mark, iItem.AtkBonus, 1) + Puzzle.CalcToolStats(aWeaponData, aWeaponRefineData, aWeaponItem) + Puzzle.CalcToolStats(aSubWeaponData, aSubWeaponRefineData, aSubWeaponItem);
		this.mWord_AtkAfter.text = Extension.ToHtmlColor(aStats.ToString(), "#000000");
		aStats = Puzzle.CalcStats(Convert.ToInt32(aData.REB), Convert.ToInt32(aData.MRE), Convert.ToInt32(aData.REM), aLvAfter, Convert.ToInt32(aData.MLV), iItem.Mark, iItem.RhpBonus, 2) + Puzzle.CalcToolStats(aItemData, aItemRefineData, aItemItem);
		this.mWord_RHpAfter.text = Extension.ToHtmlColor(aStats.ToString(), "#000000");
		// The skill level is copied unchanged into the after column.
		this.mWord_SLvAfter.text = Extension.ToHtmlColor(iItem.NSkillLv.ToString(), "#000000");
		this.mWord_Cost.text = Extension.ToHtmlColor(this.mCost.ToString(), "#66ffff");
		if (aDataOrig.PID != 0)
		{
			this.mMixBtnEvent.enabled = true;
		}
		else
		{
			this.mMixBtnEvent.enabled = false;
		}
		yield break;
	}

	/// <summary>
	/// Records mSoldierIndexMain, which the mix button and the animation coroutine both read.
	/// Showing the soldier through this method is what makes mixing refer to the right item.
	/// </summary>
	public IEnumerator SetSoldierMainIndex(int iIndex)
	{
		TSaveItem aItem = GManData.mPlayer.ItemAy[iIndex];
		this.mSoldierIndexMain = iIndex;
		yield return MGameSys.DoStartCoroutine(this.SetSoldierMain(aItem, iIndex));
		yield break;
	}

	/// <summary>
	/// Previews a bare ID. It uses a new TSaveItem at level 1 and an iIndex of -1, so no inventory
	/// slot is skipped, and mSoldierIndexMain is left unchanged.
	/// </summary>
	public IEnumerator SetSoldierMainID(int iID)
	{
		TSaveItem aItem = new TSaveItem(true);
		aItem.Lv = 1;
		aItem.ID = Convert.ToUInt16(iID);
		yield return MGameSys.DoStartCoroutine(this.SetSoldierMain(aItem, -1));
		yield break;
	}

    /// <summary>
    /// Makes this the current UI and registers a back button that calls PowerMixProToSoldierList by
    /// name on this object.
    /// </summary>
    public void SoldierInfoToPowerMixPro()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        this.Show();
        TMainUIManger.Self.BackBtn("PowerMixProToSoldierList", base.gameObject, TUITextManager.Self.GetUIText(10028));
    }

    /// <summary>
    /// Reactivates the soldier list before RetrunBack uses it, hides this screen, and sends a
    /// player action of None.
    /// </summary>
    public void PowerMixProToSoldierList(GameObject iGO)
    {
        TSoldierListManager.Self.mObj.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "PowerMixProToSoldierList");
        UnShow();
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);
    }

    /// <summary>
    /// Only validates and sends the request; no money or items change here. Less money than mCost
    /// shows text 200116.
    /// </summary>
    public void PowerMixProToPowerMixProAnimation()
    {
        if (GManData.mPlayer.Money < mCost)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200116), string.Empty, null);
            return;
        }

        TFileMonsterDataC dataTarget = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[mSoldierIndexMain].ID);
        // The target data is reloaded through mSoldierIndexMain. A missing PID gives an all-zero
        // UIDAy, so the check below never blocks in that case.
        TFileMonsterDataC dataPre = (dataTarget.PID != 0) ? TFileMonster.Self.mMonster.FindData(dataTarget.PID) : new TFileMonsterDataC{ UIDAy = new int[5] };

        // Any slot with a positive packed UIDAy entry but no picked material shows text 10192 and
        // stops the request.
        for (int i = 0; i < 5; ++i)
        {
            if (this.mSubIndexAy[i] < 0 && dataPre.UIDAy[i] > 0)
            {
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(10192), string.Empty, null);
                return;
            }
        }

        GMsgPowerMix.Send_PowerMixPro_Msg();
    }

	/// <summary>
	/// Plays the animation and consumes the materials. The sub icons are set before any removal
	/// because they read ItemAy through mSubIndexAy. mSubCount on the animation UI is the number of
	/// slots that had a pick.
	/// </summary>
	public IEnumerator PowerMixProToPowerMixProAnimation_Coroutine()
	{
		int aCount = 0;
		TSoldierPowerMixManager.Self.mAnimationObj.SetActive(true);
		TSaveItem aItem = GManData.mPlayer.ItemAy[this.mSoldierIndexMain];
		TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData((int)aItem.ID);
		yield return MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mAnimationUI.SetSoldierInfo(aData.EID, aItem.Mark));
		yield return MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mAnimationUI.SetSoldier2Info(aData.ID, aItem.Mark));
		TSoldierPowerMixManager.Self.mAnimationUI.ClearSub();
		for (int i = 0; i < 5; i++)
		{
			if (this.mSubIndexAy[i] != -1)
			{
				yield return MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mAnimationUI.SetSoldierIconSub((int)GManData.mPlayer.ItemAy[this.mSubIndexAy[i]].ID, i));
				aCount++;
			}
		}
		TSoldierPowerMixManager.Self.mAnimationUI.mSubCount = aCount;
		// Each picked item is removed through GManData.RemoveItem, in slot order.
		for (int i = 0; i < 5; i++)
		{
			if (this.mSubIndexAy[i] != -1)
			{
				GManData.RemoveItem(this.mSubIndexAy[i]);
			}
		}
		// Refreshes the soldier list after the removals. Team build UIs that exist get mIsBuild
		// cleared.
		TSoldierListManager.Self.mUI.ClearMultiSelection();
		TSoldierListManager.Self.mUI.ResetIconState();
		TSoldierListManager.Self.mUI.UpdateBoxNum();
		TSoldierListManager.Self.mUI.UpdatePanel2Info_PowerMixChooseSub();
		if (TTeamBuildManager.Self != null)
		{
			TTeamBuildManager.Self.mUI.mIsBuild = false;
		}
		if (TPVPTeamBuildManager.Self != null)
		{
			TPVPTeamBuildManager.Self.mUI.mIsBuild = false;
		}
		TMainUIManger.Self.mUI.RetrunBack(TSoldierPowerMixManager.Self.mAnimationObj, "PowerMixProToPowerMixProAnimation");
		this.UnShow();
		yield break;
	}

	/// <summary>
	/// Returns 1 when iItem1 ranks higher, -1 when lower and 0 on a tie. Mark flag 1 decides first,
	/// then the count of EMK flags 0 through 7, then Lv. For example, with neither item flagged, 3
	/// EMK flags each, and Lv 20 against 15, the result is 1.
	/// </summary>
	private int IsItem1Greater(TSaveItem iItem1, TSaveItem iItem2)
	{
		int aStrLv1 = 0;
		int aStrLv2 = 0;
		bool aIsSoldier1 = false;
		bool aIsSoldier2 = false;
		aIsSoldier1 = GMark.Is((ulong)iItem1.Mark, 1);
		aIsSoldier2 = GMark.Is((ulong)iItem2.Mark, 1);
		if (aIsSoldier1 && !aIsSoldier2)
		{
			return 1;
		}
		if (!aIsSoldier1 && aIsSoldier2)
		{
			return -1;
		}
		for (int i = 0; i < 8; i++)
		{
			if (GMark.Is((ulong)iItem1.EMK, i))
			{
				aStrLv1++;
			}
			if (GMark.Is((ulong)iItem2.EMK, i))
			{
				aStrLv2++;
			}
		}
		if (aStrLv1 > aStrLv2)
		{
			return 1;
		}
		if (aStrLv1 == aStrLv2)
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

	private void MaterilSourceEvent(GameObject iObj)
	{
		// Stores the clicked icon's required ID for GetMaterialID. If either source manager is
		// missing, both are built before the find-source UI opens.
		this.mMaterialID = iObj.GetComponent<MSoldierIcon>().mMaterialID;
		if (TFindSourceManager.Self == null || TMaterialSourceManager.Self == null)
		{
			MGameSys.DoStartCoroutine(this.BuildFindSourceUI());
		}
		else
		{
			this.OpenFindSourceUI();
		}
	}

	private IEnumerator BuildFindSourceUI()
	{
		// The connect overlay stays open while both managers initialise in turn, then closes
		// before the UI is shown.
		TConnectManager.Self.Open(true, 1);
		yield return MGameSys.DoStartCoroutine(TMaterialSourceManager.Init());
		yield return MGameSys.DoStartCoroutine(TFindSourceManager.Init());
		TConnectManager.Self.Open(false, 1);
		this.OpenFindSourceUI();
		yield break;
	}

	private void OpenFindSourceUI()
	{
		TFindSourceManager.Self.mUI.ShowUI();
	}

	public int GetMaterialID()
	{
		// Holds the ID from the last material icon click, or 0 before any click.
		return this.mMaterialID;
	}

	private void BeforePromotionPVESkillEvent(GameObject iObj)
	{
		// Kind 0 reads the current form and kind 1 reads the PID form. The PVE handlers use NK and
		// the leader handlers use LK.
		MInfoBox.Self.OpenCloseInfoBoxObj();
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, TUITextManager.Self.GetUIText(10091), this.GetSkillContent(0, 0), null, null));
	}

	private void BeforePromotionLeaderSkillEvent(GameObject iObj)
	{
		MInfoBox.Self.OpenCloseInfoBoxObj();
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, TUITextManager.Self.GetUIText(10090), this.GetSkillContent(0, 1), null, null));
	}

	private void AfterPromotionPVESkillEvent(GameObject iObj)
	{
		MInfoBox.Self.OpenCloseInfoBoxObj();
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, TUITextManager.Self.GetUIText(10091), this.GetSkillContent(1, 0), null, null));
	}

	private void AfterPromotionLeaderSkillEvent(GameObject iObj)
	{
		MInfoBox.Self.OpenCloseInfoBoxObj();
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, TUITextManager.Self.GetUIText(10090), this.GetSkillContent(1, 1), null, null));
	}

	private string GetSkillContent(byte iPromoteKind, byte iSkillKind)
	{
		string aContent = string.Empty;
		// The soldier comes from TSoldierListManager's current selection, not from
		// mSoldierIndexMain.
		TSaveItem aItem = GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.mSoldierIconArray[TSoldierListManager.Self.mUI.mSelected].mIndex];
		TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData((int)aItem.ID);
		TFileMonsterDataC aDataPromote = TFileMonster.Self.mMonster.FindData((int)aData.PID);
		ushort aSkillID = 0;
		if (iPromoteKind == 0)
		{
			if (iSkillKind == 0)
			{
				aSkillID = aData.NK;
			}
			else if (iSkillKind == 1)
			{
				aSkillID = aData.LK;
			}
		}
		else if (iPromoteKind == 1)
		{
			if (iSkillKind == 0)
			{
				aSkillID = aDataPromote.NK;
			}
			else if (iSkillKind == 1)
			{
				aSkillID = aDataPromote.LK;
			}
		}
		int aFinalFR = 0;
		if (aSkillID != 0)
		{
			// The strength level, raised by 2 when Mark flag 1 is set, cuts the skill's base value
			// by EDSSD per level. The Min keeps the cut no larger than the base, and the Max
			// applies the floor. For example, FR 10, EDSSD 1 and strength 5 give 5, and a MinCD of
			// 3 leaves 5.
			int aTempInt = GManData.GetStrengthLv(aItem.EMK);
			bool AddOn = GMark.Is((ulong)aItem.Mark, 1);
			if (AddOn)
			{
				aTempInt += 2;
			}
			TFileSkillDataC aFileSkillData = TFileSkill.Self.mSkill.FindData((int)aSkillID);
			// sSLGGame selects STG with RAG as the floor; otherwise FR with MinCD is used.
			if (DefineCenter.sSLGGame)
			{
				aFinalFR = aFileSkillData.STG - Mathf.Min(aFileSkillData.EDSSD * aTempInt, (int)aFileSkillData.STG);
				aFinalFR = Mathf.Max(aFinalFR, (int)aFileSkillData.RAG);
			}
			else
			{
				aFinalFR = aFileSkillData.FR - Mathf.Min(aFileSkillData.EDSSD * aTempInt, (int)aFileSkillData.FR);
				aFinalFR = Mathf.Max(aFinalFR, (int)aFileSkillData.MinCD);
			}
			// Only the kind 0 skill appends text 200744 and the computed number. A skill ID of 0
			// shows text 200743 instead.
			if (iSkillKind == 0)
			{
				aContent = TUITextManager.Self.GetUIText((int)aFileSkillData.NameID) + ":\n" + TUITextManager.Self.GetUIText((int)aFileSkillData.DPTID) + "\n" + TUITextManager.Self.GetUIText(200744) + aFinalFR;
			}
			else if (iSkillKind == 1)
			{
				aContent = TUITextManager.Self.GetUIText((int)aFileSkillData.NameID) + ":\n" + TUITextManager.Self.GetUIText((int)aFileSkillData.DPTID);
			}
		}
		else
		{
			aContent = TUITextManager.Self.GetUIText(200743);
		}
		return aContent;
	}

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

	private GameObject[] mSoldierSub;

	private int mSubCount;

	public int mSoldierIndexMain;

	/// <summary>
	/// Inventory index picked for each of the five slots, or -1. The mix check and the animation
	/// coroutine both depend on it.
	/// </summary>
	public int[] mSubIndexAy;

	/// <summary>
	/// Number of eligible candidates found for each slot in the last SetSoldierMain run.
	/// </summary>
	public int[] mSubNumberAy;

	/// <summary>
	/// Price of the mix shown on the button and checked against the player's money.
	/// </summary>
	public int mCost;

	private int mMaterialID;

	private TFileMonsterDataC mBeforeData;
}
