using UnityEngine;
using System.Collections;

/// <summary>
/// Equipment of one soldier: its picture ("SoldierPic"), the four slots "Tool_1".."Tool_4"
/// (weapon, armour, item, sub-weapon; a tap opens the tool list on that slot), its stats with the
/// equipment ("Word_HP_Num", "Word_ATK_Num", "Word_ANA_Num") and "RemoveBtn", which takes every
/// piece off one after the other.
/// </summary>
public class MSoldierToolUI : MBaseUI
{
	const int cSlotCount = 4;

	static readonly eShowTool[] sSlotKindAy = new eShowTool[] { eShowTool.Weapon, eShowTool.Armor, eShowTool.Props, eShowTool.SubWeapon };
	static readonly eToolItem[] sSlotItemAy = new eToolItem[] { eToolItem.Weapon, eToolItem.Armor, eToolItem.Props, eToolItem.eSubWeapon };

	GameObject mSoldierPic;
	GameObject[] mSlotAy;
	TextMesh mHpNum;
	TextMesh mAtkNum;
	TextMesh mRhpNum;

	TSaveItem mItem;
	int mItemIdx = -1;
	eBackPath mBackPath = eBackPath.SoldierList;
	/// <summary>
	/// Slot whose take-off is waiting for the server, -1 for none.
	/// </summary>
	int mRemoveSlot = -1;

	public void Init()
	{
		mSoldierPic = this.FindChild("SoldierPic").gameObject;
		mSlotAy = new GameObject[cSlotCount];
		for (int i = 0; i < cSlotCount; i++)
		{
			mSlotAy[i] = this.FindChild("Tool_" + (i + 1)).gameObject;
			UIButtonMessage aBtn = mSlotAy[i].AddComponent<UIButtonMessage>();
			aBtn.trigger = UIButtonMessage.Trigger.OnClick;
			aBtn.target = gameObject;
			aBtn.functionName = "SlotEvent";
			mSlotAy[i].AddComponent<MItem>().mIdx = i;
		}

		SetTitle("Word_HP", 10033);
		SetTitle("Word_ATK", 10034);
		SetTitle("Word_ANA", 10035);
		mHpNum = this.GetComponent<TextMesh>("Word_HP_Num");
		TDynamicTextManager.Self.AddFont(mHpNum);
		mAtkNum = this.GetComponent<TextMesh>("Word_ATK_Num");
		TDynamicTextManager.Self.AddFont(mAtkNum);
		mRhpNum = this.GetComponent<TextMesh>("Word_ANA_Num");
		TDynamicTextManager.Self.AddFont(mRhpNum);

		UIButtonMessage aRemove = this.AddComponent<UIButtonMessage>("RemoveBtn");
		aRemove.trigger = UIButtonMessage.Trigger.OnClick;
		aRemove.target = gameObject;
		aRemove.functionName = "RemoveAllEvent";
		TextMesh aWord = this.GetComponent<TextMesh>("RemoveBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(10019);
	}

	void SetTitle(string iPath, int iTextID)
	{
		TextMesh aWord = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = (TUITextManager.Self.GetUIText(iTextID) + ":").ToHtmlColor("#FFFF99");
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	#region data
	/// <summary>
	/// Shows soldier iItem (one of the player's soldiers) and its equipment.
	/// </summary>
	public void SetData(TSaveItem iItem)
	{
		mItem = iItem;
		mItemIdx = FindItemIdx(iItem);
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(SetContent());
		}
		else
		{
			MGameSys.DoStartCoroutine(SetContent());
		}
	}

	/// <summary>
	/// The server accepted the take-off sent by RemoveBtn: the slot is emptied here too and the
	/// next equipped slot follows.
	/// </summary>
	public void SetDataChangeFinish()
	{
		if (mRemoveSlot < 0 || mItemIdx < 0)
		{
			return;
		}
		int aEquip = GetSlotEquip(GManData.mPlayer.ItemAy[mItemIdx], mRemoveSlot);
		if (aEquip != 0)
		{
			GMark.Is(ref GManData.mPlayer.EItemAy[aEquip - 1].Mark, (int)EItemMark.eTakeoff, false);
			if (mRemoveSlot < 3)
			{
				GManData.mPlayer.ItemAy[mItemIdx].EquipAy[mRemoveSlot] = 0;
			}
			else
			{
				GManData.mPlayer.ItemAy[mItemIdx].Equip2 = 0;
			}
		}
		mRemoveSlot = -1;
		TMainUIManger.Self.mUI.mIsWeapChange = true;
		if (TSoldierListManager.Self != null)
		{
			MGameSys.DoStartCoroutine(TSoldierListManager.Self.mUI.UpdateOne(mItemIdx));
		}
		SetData(GManData.mPlayer.ItemAy[mItemIdx]);
		RemoveNext();
	}

	/// <summary>
	/// The soldier's index among the player's soldiers, found by its serial (NumStack).
	/// </summary>
	static int FindItemIdx(TSaveItem iItem)
	{
		for (int i = 0; i < GManData.mPlayer.ItemAy.Length; i++)
		{
			if (GManData.mPlayer.ItemAy[i].ID != 0 && GManData.mPlayer.ItemAy[i].NumStack == iItem.NumStack)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The 1-based EItemAy index in slot iSlot (0 when empty).
	/// </summary>
	static int GetSlotEquip(TSaveItem iItem, int iSlot)
	{
		return iSlot < 3 ? iItem.EquipAy[iSlot] : iItem.Equip2;
	}

	IEnumerator SetContent()
	{
		TSaveItem aItem = mItem;
		TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(aItem.ID);
		ushort aWeapon = aItem.EquipAy[0] > 0 ? GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID : (ushort)0;
		ushort aSubWeapon = aItem.Equip2 > 0 ? GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID : (ushort)0;
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPic, (int)aItem.ID, true, true, aItem.Lv,
			aWeapon, aSubWeapon, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));

		int[] aToolStatAy = new int[cSlotCount];
		for (int i = 0; i < cSlotCount; i++)
		{
			int aEquip = GetSlotEquip(aItem, i);
			if (aEquip == 0)
			{
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mSlotAy[i], 0, false, true, 0, 0));
				continue;
			}
			TSaveEItem aEItem = GManData.mPlayer.EItemAy[aEquip - 1];
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mSlotAy[i], aEItem.ID, true, true, aEItem.AddLv, aEItem.Mark));
			TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(aEItem.ID);
			TWeaponRefineStatusAdd aRefine = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEItem.AddLv);
			aToolStatAy[i] = Puzzle.CalcToolStats(aEquipData, aRefine, aEItem);
		}

		// Weapons add attack, armour HP and items heal, as on the soldier info.
		int aHp = Puzzle.CalcStats((int)aData.HP, (int)aData.MHP, (int)aData.HPM, (int)aItem.Lv, (int)aData.MLV, aItem.Mark, aItem.HpBonus, 0) + aToolStatAy[1];
		int aAtk = Puzzle.CalcStats((int)aData.ATB, (int)aData.MAT, (int)aData.ATM, (int)aItem.Lv, (int)aData.MLV, aItem.Mark, aItem.AtkBonus, 1) + aToolStatAy[0] + aToolStatAy[3];
		int aRhp = Puzzle.CalcStats((int)aData.REB, (int)aData.MRE, (int)aData.REM, (int)aItem.Lv, (int)aData.MLV, aItem.Mark, aItem.RhpBonus, 2) + aToolStatAy[2];
		mHpNum.text = aHp.ToString();
		mAtkNum.text = aAtk.ToString();
		mRhpNum.text = aRhp.ToString();
	}
	#endregion

	#region flow
	/// <summary>
	/// Entered from the soldier list; the back button returns there.
	/// </summary>
	public void SoldierListToSoldierTool()
	{
		mBackPath = eBackPath.SoldierList;
		ToSoldierTool();
	}

	/// <summary>
	/// Entered from the tool list; the back button returns there.
	/// </summary>
	public void ToolListToSoldierTool()
	{
		if (TToolListManager.Self != null)
		{
			mBackPath = TToolListManager.Self.mUI.mBackPath;
		}
		ToSoldierTool();
	}

	void ToSoldierTool()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		// In the guide the soldier's tools come after its info: the weapon slot is next.
		if (!GMark.Is(GManData.mPlayer.GameMark, 1) && MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_7)
		{
			MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_8;
		}
		TMainUIManger.Self.BackBtn("SoldierToolBack", gameObject, TUITextManager.Self.GetUIText(10029));
	}

	void SoldierToolBack()
	{
		UnShow();
		if (mBackPath == eBackPath.SoldierList && TSoldierListManager.Self != null)
		{
			TSoldierListManager.Self.mObj.SetActive(true);
			TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "SoldierToolToSoldierList");
		}
		else
		{
			TToolListManager.Self.mUI.gameObject.SetActive(true);
			TToolListManager.Self.mUI.SetState(eShowTool.All);
			TMainUIManger.Self.mUI.RetrunBack(TToolListManager.Self.mUI.gameObject, "SoldierMenuToToolList");
		}
	}

	/// <summary>
	/// Opens the tool list on the tapped slot, where a piece can be put on or taken off.
	/// </summary>
	void SlotEvent(GameObject iObj)
	{
		if (mItemIdx < 0)
		{
			return;
		}
		int aSlot = iObj.GetComponent<MItem>().mIdx;
		MToolList aList = TToolListManager.Self.mUI;
		aList.SetSoldier(mItemIdx);
		aList.SetState(sSlotKindAy[aSlot]);
		aList.SetTab(aSlot);
		aList.mBackPath = mBackPath;
		aList.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(aList.gameObject, "SoldierMenuToToolList");
	}

	void RemoveAllEvent()
	{
		if (mRemoveSlot >= 0)
		{
			return;
		}
		RemoveNext();
	}

	/// <summary>
	/// Sends the take-off of the first slot still equipped; SetDataChangeFinish goes on.
	/// </summary>
	void RemoveNext()
	{
		if (mItemIdx < 0)
		{
			return;
		}
		for (int i = 0; i < cSlotCount; i++)
		{
			if (GetSlotEquip(GManData.mPlayer.ItemAy[mItemIdx], i) == 0)
			{
				continue;
			}
			mRemoveSlot = i;
			GMsgSoliderItem.Send_ItemEquip_Msg((ushort)mItemIdx, (byte)ItemOperationType.eTakeOff, (ushort)sSlotItemAy[i], 1);
			return;
		}
	}
	#endregion
}
