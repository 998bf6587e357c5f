/*
 * Drives the team-building screen for five teams: it keeps an editable copy of the player's team
 * slots, draws unit pictures into each team's slots, and totals cost, HP, recovery, per-element
 * attack and a fight-power rating for the shown team. Show runs ShowUI, which draws every team
 * once; SetTeamBtn then fills the numbers and highlights the page button. Tapping a slot
 * (ChoiceMonster) hides this screen and opens the soldier list, and ChangeToMonster writes
 * mItemIdx into the selected slot and redraws that team. Edits stay in mTempTeamDataAy until
 * TeamBuildToSoldierMenu calls CompareData, which sends one message per changed team and one more
 * if the shown team differs from the fight team.
 */
using UnityEngine;
using System.Collections;

public class MTeamBuildUI : MBaseUI
{
	/// <summary>
	/// Working copy of the five teams. Each slot holds a 1-based index into
	/// GManData.mPlayer.ItemAy, so value 5 means ItemAy[4], and 0 marks an empty slot. Slot 0 is
	/// treated specially: its skill is shown, and TeamAllUnload keeps it.
	/// </summary>
	public TTeamDataType2[] mTempTeamDataAy;
	/// <summary>
	/// Team currently shown. CompareData sends it as the new fight team when it differs from
	/// FightTeamIDX.
	/// </summary>
	public byte mNowShowTeamIdx;
	/// <summary>
	/// 0-based ItemAy index of the unit picked for mSelectIdx. ChoiceMonster resets it to -1, and a
	/// negative value makes ChangeToMonster empty the slot.
	/// </summary>
	public int mItemIdx;
	GameObject mCostObj;
	/// <summary>
	/// One container per team, each parented to this object and wrapped by the matching TTeamData.
	/// SetTeamBtn keeps only the shown team's container active.
	/// </summary>
	GameObject[] mTeamObjAy;
	TTeamData[] mTeamDataAy;
	/// <summary>
	/// Slot number tapped in ChoiceMonster and later written by ChangeToMonster.
	/// </summary>
	int mSelectIdx;
	/// <summary>
	/// Per-slot cost labels, indexed by slot number and hidden for empty slots.
	/// </summary>
	TextMesh[] mCostAy;
	UIButtonMessage[] mTeamBtnAy;
	UISprite[] mBtnGroundAy;
	TextMesh[] mBtnTextAy;
	TextMesh mTotalCostNum;
	TextMesh mTeamBloodNum;
	TextMesh mTeamHeartNum;
	TextMesh mTeamFireNum;
	TextMesh mTeamGreenNum;
	TextMesh mTeamLightNum;
	TextMesh mTeamDarkNum;
	TextMesh mTeamWaterNum;
	TextMesh mSkillName;
	TextMesh mSkillWord;
	TextMesh mSkillContent;
	/// <summary>
	/// Cost total of the last team passed to SetTeamBtn. ChoiceMonster uses it to work out the
	/// budget left for the soldier list.
	/// </summary>
	int mAllLeaderCos;
	TextMesh mFightPower;
	
	/// <summary>
	/// Set once SetAllTeamContent has drawn every team, so later ShowUI calls skip the full redraw.
	/// </summary>
	public bool mIsBuild;
	
	/// <summary>
	/// Binds the labels under Frame by path and registers each with TDynamicTextManager. It then
	/// builds five team containers, loads mTempTeamDataAy from the player's data and wires the five
	/// page buttons. Other methods index the arrays created here, so this must run first.
	/// </summary>
	public void Init ()
	{
		mIsBuild = false;
		TextMesh iWord;
			
		iWord = this.GetComponent<TextMesh> ("Frame/Word_Title_Leader");
		TDynamicTextManager.Self.AddFont (iWord);
		iWord.text = TUITextManager.Self.GetUIText (200218).ToHtmlColor ("#FFFF99");
			
		iWord = this.GetComponent<TextMesh> ("Frame/Word_Title_Solider");
		TDynamicTextManager.Self.AddFont (iWord);
		iWord.text = TUITextManager.Self.GetUIText (200205).ToHtmlColor ("#FFFF99");
		
		mSkillWord = this.GetComponent<TextMesh> ("Frame/Word_Title_LeaderSkill_1");
		TDynamicTextManager.Self.AddFont (mSkillWord);
		mSkillWord.text = (TUITextManager.Self.GetUIText (200219) + ":").ToHtmlColor ("#99CC33");
		
		mFightPower = this.GetComponent<TextMesh> ("Frame/Word_Title_TeamSkillList");
		TDynamicTextManager.Self.AddFont (mFightPower);
		mFightPower.text = (TUITextManager.Self.GetUIText (200228) + ":").ToHtmlColor ("#99CC33");
			
		iWord = this.GetComponent<TextMesh> ("Frame/Word_TotalCost");
		TDynamicTextManager.Self.AddFont (iWord);
		iWord.text = (TUITextManager.Self.GetUIText (200220) + ":").ToHtmlColor ("#FFFF99");
			
		iWord = this.GetComponent<TextMesh> ("Frame/Word_TotalHp");
		TDynamicTextManager.Self.AddFont (iWord);
		iWord.text = (TUITextManager.Self.GetUIText (200221) + ":").ToHtmlColor ("#FFFF99");
			
		mSkillName = this.GetComponent<TextMesh> ("Frame/Word_Title_LeaderSkill_2");
		TDynamicTextManager.Self.AddFont (mSkillName);
			
		mSkillContent = this.GetComponent<TextMesh> ("Frame/Word_Info");
		TDynamicTextManager.Self.AddFont (mSkillContent);
		
		// mCostAy is indexed by slot number, so a team must have no more than five slots. The team
		// count of five must also match mTempTeamDataAy and the page buttons.
		mTeamObjAy = new GameObject[5];
		mTeamDataAy = new TTeamData[5];
		for (int i = 0; i < 5; i++) {
			mTeamObjAy [i] = new GameObject ("Team" + i);
			this.AddChild (mTeamObjAy [i]);
			mTeamObjAy [i].LocalScale (Vector3.one);
			mTeamObjAy [i].LocalPostion (Vector3.zero);
			mTeamDataAy [i] = new TTeamData (mTeamObjAy [i]);
		}
		
		mTempTeamDataAy = new TTeamDataType2[5];
		// Must follow the array creation: it fills each entry from the player's saved teams and
		// sets the shown team to the fight team.
		ResetData ();
			
		mCostAy = new TextMesh[5];
		for (int i = 0; i < mCostAy.Length; i++) {
			mCostAy [i] = this.GetComponent<TextMesh> ("Frame/Word_Cost_" + (i + 1));
			TDynamicTextManager.Self.AddFont (mCostAy [i]);
		}
		
		mTeamBtnAy = new UIButtonMessage[5];
		mBtnGroundAy = new UISprite[5];
		mBtnTextAy = new TextMesh[5];
		for (int i = 0; i < mTeamBtnAy.Length; i++) {
			// Each page button calls ChangeTeamEvent by name on press; the MItem added below
			// carries the team number that handler reads.
			mTeamBtnAy [i] = this.AddComponent<UIButtonMessage> ("Frame/PageBtn_" + (i + 1));
			mTeamBtnAy [i].trigger = UIButtonMessage.Trigger.OnPress;
			mTeamBtnAy [i].target = this.gameObject;
			mTeamBtnAy [i].functionName = "ChangeTeamEvent";
			MItem iItem = mTeamBtnAy [i].AddComponent<MItem> ();
			iItem.mIdx = i;
			mBtnGroundAy [i] = mTeamBtnAy [i].GetComponent<UISprite> ("Background");
			mBtnTextAy [i] = mTeamBtnAy [i].GetComponent<TextMesh> ("Word");
			TDynamicTextManager.Self.AddFont (mBtnTextAy [i]);
			mBtnTextAy [i].text = TUITextManager.Self.GetUIText (200229) + (i + 1);
			// UIButton is turned off; SetTeamBtn sets the page sprite, colour and depth itself.
			mTeamBtnAy [i].GetComponent<UIButton> ().enabled = false;
		}
		
		mTotalCostNum = this.GetComponent<TextMesh> ("Frame/Word_TotalCost_Num");
		TDynamicTextManager.Self.AddFont (mTotalCostNum);
		
		mTeamBloodNum = this.GetComponent<TextMesh> ("Frame/Word_TotalHp_Num");
		TDynamicTextManager.Self.AddFont (mTeamBloodNum);
		
		mTeamHeartNum = this.GetComponent<TextMesh> ("Frame/Word_Heart_Num");
		TDynamicTextManager.Self.AddFont (mTeamHeartNum);
		
		mTeamFireNum = this.GetComponent<TextMesh> ("Frame/Word_Fire_Num");
		TDynamicTextManager.Self.AddFont (mTeamFireNum);
		
		mTeamGreenNum = this.GetComponent<TextMesh> ("Frame/Word_Green_Num");
		TDynamicTextManager.Self.AddFont (mTeamGreenNum);
		
		mTeamLightNum = this.GetComponent<TextMesh> ("Frame/Word_Light_Num");
		TDynamicTextManager.Self.AddFont (mTeamLightNum);
		
		mTeamDarkNum = this.GetComponent<TextMesh> ("Frame/Word_Dark_Num");
		TDynamicTextManager.Self.AddFont (mTeamDarkNum);
		
		mTeamWaterNum = this.GetComponent<TextMesh> ("Frame/Word_Water_Num");
		TDynamicTextManager.Self.AddFont (mTeamWaterNum);
	}

	public void Free ()
	{
		GameObject.Destroy (this.gameObject);
	}
    
    public void SoldierMenuToTeamBuild()
    {
        Show();
    }
    
    /// <summary>
    /// Refreshes only the shown team after a soldier-list pick; see ChangeMonsterShowUI.
    /// </summary>
    public void SoldierListToTeamBuild()
    {
        MGameSys.Self.StartCoroutine(ChangeMonsterShowUI());
    }
    
    /// <summary>
    /// Leaves the screen: reactivates the soldier menu and hides this one. CompareData then sends
    /// any edits before the main UI returns to the menu.
    /// </summary>
    public void TeamBuildToSoldierMenu()
    {
        TSoldierMenuManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        CompareData();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierMenuManager.Self.mUI.gameObject, "SoldierListToSoldierMenu");
    }
    
    /// <summary>
    /// Draws every slot of every team one picture at a time, waiting for each SetMonterPic
    /// coroutine before the next. Empty slots get the default picture. For filled slots, the four
    /// branches pass 0 for a missing EquipAy[0] or Equip2, and otherwise the ID read from EItemAy
    /// at that 1-based index minus one. Every slot then gets a click collider so ChoiceMonster can
    /// be reached.
    /// </summary>
    public IEnumerator SetAllTeamContent()
    {
        for (int i = 0; i < mTempTeamDataAy.Length; i++) {
            for (int j = 0; j < mTeamDataAy[i].SoldierAy.Length; j++) {
                if (mTempTeamDataAy [i].DataAy [j] == 0) {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [i].SoldierAy [j]));
                    SetMonsterPicEvent(mTeamDataAy [i].SoldierAy [j].gameObject);
                } else {
                    // Slot value minus one gives the ItemAy index: value 3 reads ItemAy[2].
                    TSaveItem aItem = GManData.mPlayer.ItemAy [mTempTeamDataAy [i].DataAy [j] - 1];
                    if (aItem.EquipAy [0] == 0 && aItem.Equip2 == 0) {
                        // The last argument is the sum of the three bonus fields: HpBonus 2,
                        // AtkBonus 1 and RhpBonus 0 pass 3.
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [i].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, 0, 0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                    } else if (aItem.EquipAy [0] == 0 && aItem.Equip2 != 0) {
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [i].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, 0, GManData.mPlayer.EItemAy [aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                    } else if (aItem.EquipAy [0] != 0 && aItem.Equip2 == 0) {
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [i].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy [aItem.EquipAy [0] - 1].ID, 0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                    } else {
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [i].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy [aItem.EquipAy [0] - 1].ID, GManData.mPlayer.EItemAy [aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                    }
                    SetMonsterPicEvent(mTeamDataAy [i].SoldierAy [j].gameObject);
                }
            }
        }
    }
    
    /// <summary>
    /// Same drawing as SetAllTeamContent for one team only; iIdx must be a valid team number, 0 to
    /// 4.
    /// </summary>
    public IEnumerator SetTeamContent(int iIdx)
    {
        for (int j = 0; j < mTeamDataAy[iIdx].SoldierAy.Length; j++) {
            if (mTempTeamDataAy [iIdx].DataAy [j] == 0) {
                yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [iIdx].SoldierAy [j]));
                SetMonsterPicEvent(mTeamDataAy [iIdx].SoldierAy [j].gameObject);
            } else {
                TSaveItem aItem = GManData.mPlayer.ItemAy [mTempTeamDataAy [iIdx].DataAy [j] - 1];
                if (aItem.EquipAy [0] == 0 && aItem.Equip2 == 0) {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [iIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, 0, 0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                } else if (aItem.EquipAy [0] == 0 && aItem.Equip2 != 0) {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [iIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, 0, GManData.mPlayer.EItemAy [aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                } else if (aItem.EquipAy [0] != 0 && aItem.Equip2 == 0) {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [iIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy [aItem.EquipAy [0] - 1].ID, 0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                } else {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [iIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy [aItem.EquipAy [0] - 1].ID, GManData.mPlayer.EItemAy [aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                }
                SetMonsterPicEvent(mTeamDataAy [iIdx].SoldierAy [j].gameObject);
            }
        }
    }
	
	/// <summary>
	/// Path back from the soldier list: redraw the shown team, refresh totals and page buttons,
	/// make this the current UI and show it. The two footer buttons call TeamBuildToSoldierMenu and
	/// ChoiceTeamMonster by name, so those methods must keep their names.
	/// </summary>
	public IEnumerator ChangeMonsterShowUI ()
	{
		TMainUIManger.Self.mUI.mIsTeamBuild = true;
        yield return MGameSys.DoStartCoroutine(SetTeamContent(mNowShowTeamIdx));
		SetTeamBtn (mNowShowTeamIdx);
		TMainUIManger.Self.mUI.mNowUI = this;
        base.Show();
		TMainUIManger.Self.BackBtn ("TeamBuildToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText (200230), "ChoiceTeamMonster", this.gameObject, TUITextManager.Self.GetUIText (200215));
	}
	
	/// <summary>
	/// Path from the soldier menu: draws all teams only on the first call, guarded by mIsBuild,
	/// then fills the same totals and buttons as ChangeMonsterShowUI.
	/// </summary>
	public IEnumerator ShowUI ()
	{
		TMainUIManger.Self.mUI.mIsTeamBuild = true;
		
		
		if (!mIsBuild) {
            yield return MGameSys.DoStartCoroutine(SetAllTeamContent());
			mIsBuild = true;
		}
	
		SetTeamBtn (mNowShowTeamIdx);
		TMainUIManger.Self.mUI.mNowUI = this;
        base.Show();
		TMainUIManger.Self.BackBtn ("TeamBuildToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText (200230), "ChoiceTeamMonster", this.gameObject, TUITextManager.Self.GetUIText (200215));
	}
	
	/// <summary>
	/// Makes a slot picture clickable with a BoxCollider sized around the picture and a
	/// UIButtonMessage that calls ChoiceMonster on click. Components already present are reused, so
	/// repeated redraws do not stack them.
	/// </summary>
	void SetMonsterPicEvent (GameObject iObj)
	{
		BoxCollider iBox = iObj.GetComponent<BoxCollider> ();
		if (iBox == null) {
			iBox = iObj.AddComponent<BoxCollider> ();
		}	
		iBox.center = new Vector3 (-2, -10, 0);
		iBox.size = new Vector3 (110, 110, 0);
		// An existing UIButtonMessage is reused; one is added only when the object has none.
		UIButtonMessage iBtn = iObj.GetComponent<UIButtonMessage> ();
		if (iBtn == null) {
			iBtn = iObj.AddComponent<UIButtonMessage> ();
		}
		iBtn.trigger = UIButtonMessage.Trigger.OnClick;
		iBtn.target = this.gameObject;
		iBtn.functionName = "ChoiceMonster";
	}
	
	/// <summary>
	/// Opens the soldier list for the tapped slot; the object must carry an MItem whose mIdx is the
	/// slot number. The budget passed to SetCos is LeadPower minus the team's cost, plus the cost
	/// of the unit being replaced. For example, LeadPower 50, a team cost of 40 and a replaced unit
	/// costing 8 give 18.
	/// </summary>
	void ChoiceMonster (GameObject iObj)
	{
		mSelectIdx = iObj.gameObject.GetComponent<MItem> ().mIdx;
		int iCostOffset = 0;
		if (mTempTeamDataAy [mNowShowTeamIdx].DataAy [mSelectIdx] != 0) {
			iCostOffset = TFileMonster.Self.mMonster.FindData (GManData.mPlayer.ItemAy [mTempTeamDataAy [mNowShowTeamIdx].DataAy [mSelectIdx] - 1].ID).GVR;
		}
		TSoldierListManager.Self.mUI.gameObject.SetActive (true);
		UnShow ();
		TSoldierListManager.Self.mUI.SetCos (GManData.mPlayer.LeadPower - mAllLeaderCos + iCostOffset);
		// Slot 0 uses its own return route name; the other slots share one.
		if (mSelectIdx == 0) {
			TMainUIManger.Self.mUI.RetrunBack (TSoldierListManager.Self.mUI.gameObject, "TeamBuildToSoldierListForLeader");
		} else {
			TMainUIManger.Self.mUI.RetrunBack (TSoldierListManager.Self.mUI.gameObject, "TeamBuildToSoldierList");
		}
		// Cleared so that ChangeToMonster empties the slot unless a pick sets mItemIdx again.
		mItemIdx = -1;
	}
	
	/// <summary>
	/// Applies the pick. A negative mItemIdx clears the slot. Otherwise the 1-based value is
	/// stored, unless some slot of the shown team already holds it; then the screen is reshown
	/// unchanged. Both writing paths redraw only the shown team.
	/// </summary>
	void ChangeToMonster ()
	{
		if (mItemIdx < 0) {
			mTempTeamDataAy [mNowShowTeamIdx].DataAy [mSelectIdx] = 0;
			SoldierListToTeamBuild ();
			return;
		}
		// mItemIdx 4 is stored as 5.
		ushort iData = (ushort)(mItemIdx + 1);
		int iLen = mTempTeamDataAy [mNowShowTeamIdx].DataAy.Length;
		// The check also covers the selected slot itself, so picking the unit already in that slot
		// counts as a duplicate.
		for (int i = 0; i < iLen; i++) {
			if (mTempTeamDataAy [mNowShowTeamIdx].DataAy [i] == iData) {
				Debug.Log ("不能使用同一隻的武將出征");
				SoldierMenuToTeamBuild ();
				return;
			}
		}
		
		mTempTeamDataAy [mNowShowTeamIdx].DataAy [mSelectIdx] = iData;
		SoldierListToTeamBuild();
	}
	
	public override void UnShow ()
	{
		base.UnShow ();
	}
	
	/// <summary>
	/// Starts ShowUI on MGameSys; the screen becomes visible when that coroutine reaches base.Show.
	/// </summary>
	public override void Show ()
	{
		MGameSys.Self.StartCoroutine(ShowUI());
	}
	
	/// <summary>
	/// Sends one Send_TeamBuild_Msg for each team whose slots differ from the player's saved team.
	/// The break stops at the first differing slot, so each team is sent at most once.
	/// Send_ChangeTeam_Msg follows if the shown team is not the fight team.
	/// </summary>
	public void CompareData ()
	{
		int iLen = mTempTeamDataAy.Length;
		
		for (int i = 0; i < iLen; i++) {
			for (int j = 0; j < mTempTeamDataAy[i].DataAy.Length; j++) {
				if (mTempTeamDataAy [i].DataAy [j] != GManData.mPlayer.TeamDataAy [i].DataAy [j]) {
					GMsgSoliderItem.Send_TeamBuild_Msg ((byte)i, mTempTeamDataAy [i]);
					break;
				}
			}
		}
		
		if (mNowShowTeamIdx != GManData.mPlayer.FightTeamIDX) {
			GMsgSoliderItem.Send_ChangeTeam_Msg (mNowShowTeamIdx);
		}
	}
	
	/// <summary>
	/// Passes each edited team, with its team number, to GManData.ChangeTeamContent.
	/// </summary>
	public void ChangeTeamShowData ()
	{
		for (int i = 0; i < mTempTeamDataAy.Length; i++) {
			GManData.ChangeTeamContent (mTempTeamDataAy [i], i);
		}
	}
	
	public void ChangeTeamShowIdxData ()
	{
		GManData.ChangeTeam (mNowShowTeamIdx);
	}
	
	/// <summary>
	/// Page-button handler: it ignores the team already shown, and otherwise recalculates and
	/// highlights the new one. SetTeamBtn takes the index directly, so it can run before
	/// mNowShowTeamIdx is updated.
	/// </summary>
	void ChangeTeamEvent (GameObject iObj)
	{
		int iIndex = iObj.GetComponent<MItem> ().mIdx;
		if (iIndex == mNowShowTeamIdx) {
			return;
		}
		SetTeamBtn (iIndex);
		mNowShowTeamIdx = (byte)iIndex;
	}
	
	/// <summary>
	/// Recomputes the figures for team iIndex from mTempTeamDataAy, shows that team's container,
	/// hides the others and styles the page buttons. For each filled slot it adds base stats from
	/// Puzzle.CalcStats plus equipment stats from Puzzle.CalcToolStats: HP with EquipAy[1],
	/// recovery with EquipAy[2] and attack with EquipAy[0]. It also stores the cost total in
	/// mAllLeaderCos.
	/// </summary>
	void SetTeamBtn (int iIndex)
	{
		ushort iCost = 0;
		int iHpTotal = 0;
		int iRhp = 0;
		
		// Attack per element, indexed by the unit's EME or the weapon's Status. Only entries 1 to
		// 5 are shown, but every entry counts toward iAtkTotal.
		int[] iAtkStatusAy = { 0, 0, 0, 0, 0, 0, 0, 0 };
		int iAtkTotal = 0;
		for (int i = 0; i < mTempTeamDataAy[iIndex].DataAy.Length; i++) {
			// An empty slot hides its cost label and adds nothing to any total.
			if (mTempTeamDataAy [iIndex].DataAy [i] == 0) {
				mCostAy [i].gameObject.SetActive (false);
				continue;
			} else {
				TSaveItem iData = GManData.mPlayer.ItemAy [mTempTeamDataAy [iIndex].DataAy [i] - 1];
				TFileMonsterDataC iMaster = TFileMonster.Self.mMonster.FindData (iData.ID);
				iHpTotal += Puzzle.CalcStats (iMaster.HP, iMaster.MHP, iMaster.HPM, iData.Lv, iMaster.MLV, iData.Mark, iData.HpBonus, 0);
				if (iData.EquipAy[1] != 0) {
					TSaveEItem iEData = GManData.mPlayer.EItemAy[iData.EquipAy[1] - 1];
					TFileEquipDataC iSData = TEquip.Self.mData.FindData(iEData.ID);
					TWeaponRefineStatusAdd iSData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(iEData.AddLv);
                    iHpTotal += Puzzle.CalcToolStats(iSData, iSData2, iEData);
				}
				iRhp += Puzzle.CalcStats (iMaster.REB, iMaster.MRE, iMaster.REM, iData.Lv, iMaster.MLV, iData.Mark, iData.RhpBonus, 2);
				if (iData.EquipAy[2] != 0) {
					TSaveEItem iEData = GManData.mPlayer.EItemAy[iData.EquipAy[2] - 1];
					TFileEquipDataC iSData = TEquip.Self.mData.FindData(iEData.ID);
					TWeaponRefineStatusAdd iSData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(iEData.AddLv);
					iRhp += Puzzle.CalcToolStats(iSData, iSData2, iEData);
				}
                int iAtkA = Puzzle.CalcStats(iMaster.ATB, iMaster.MAT, iMaster.ATM, iData.Lv, iMaster.MLV, iData.Mark, iData.AtkBonus, 1);
				iAtkStatusAy [iMaster.EME] += iAtkA;
				iAtkTotal += iAtkA;
                if (iData.EquipAy[0] != 0)
				{
					TSaveEItem iEData = GManData.mPlayer.EItemAy[iData.EquipAy[0] - 1];
					TFileEquipDataC iSData = TEquip.Self.mData.FindData(iEData.ID);
					TWeaponRefineStatusAdd iSData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(iEData.AddLv);
                    int iAtkB = Puzzle.CalcToolStats(iSData, iSData2, iEData);
					iAtkStatusAy[iSData.Status] += iAtkB;
					iAtkTotal += iAtkB;
				}
				
				mCostAy [i].text = TUITextManager.Self.GetUIText (200223) + ":" + iMaster.GVR;
				mCostAy [i].gameObject.SetActive (true);
				iCost += iMaster.GVR;
				// Slot 0 supplies the leader skill; LK 0 shows a fixed text instead.
				if (i == 0) {
					TFileSkillDataC iSkillData = TFileSkill.Self.mSkill.FindData (iMaster.LK);
					if (iMaster.LK != 0) {
						mSkillName.text = TUITextManager.Self.GetUIText (iSkillData.NameID).ToHtmlColor ("#99CC33ff");
                        // EN and KR text is wrapped by ToNewline at 66, other languages at 56.
                        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
                        {
                            mSkillContent.text = TUITextManager.Self.GetUIText(iSkillData.DPTID).ToNewline(66);
                        }
                        else
                        {
                            mSkillContent.text = TUITextManager.Self.GetUIText(iSkillData.DPTID).ToNewline(56);
                        }
					} else {
						mSkillName.text = TUITextManager.Self.GetUIText (200231).ToHtmlColor ("#99CC33ff");
						mSkillContent.text = TUITextManager.Self.GetUIText (200231);
					}
					// The skill name label is hidden; its text is appended to mSkillWord instead.
					mSkillName.gameObject.SetActive (false);
					mSkillWord.text = (TUITextManager.Self.GetUIText (200219) + ":").ToHtmlColor ("#99CC33") + mSkillName.text;
				}
			}
		}
		mTeamObjAy [iIndex].SetActive (true);
		for (int i = 0; i < mTeamBtnAy.Length; i++) {
			if (i == iIndex) {
				mBtnGroundAy [i].color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				mBtnGroundAy [i].depth = 5;
				mBtnGroundAy [i].spriteName = "PageBtn2";
			} else {
				mTeamObjAy [i].SetActive (false);
				mBtnGroundAy [i].color = new Color (0.47058824f, 0.47058824f, 0.47058824f, 1.0f);
				mBtnGroundAy [i].depth = -1;
				mBtnGroundAy [i].spriteName = "PageBtn";
			}
		}
		mTotalCostNum.text = (iCost.ToString () + "/" + GManData.mPlayer.LeadPower.ToString ()).ToHtmlColor ("#FFFF99");
		mTeamBloodNum.text = iHpTotal.ToString ().ToHtmlColor ("#FFFF99");
		mTeamHeartNum.text = iRhp.ToString ();
		mTeamGreenNum.text = iAtkStatusAy [1].ToString ();
		mTeamFireNum.text = iAtkStatusAy [2].ToString ();
		mTeamWaterNum.text = iAtkStatusAy [3].ToString ();
		mTeamDarkNum.text = iAtkStatusAy [4].ToString ();
		mTeamLightNum.text = iAtkStatusAy [5].ToString ();
		
		mAllLeaderCos = iCost;
		
		int iFPower = GManData.GetFightPower(iAtkTotal , iRhp , iHpTotal);
		
		// iLevel counts the thresholds in CSystem.sFightRangeAy reached in order, stopping at the
		// first one above iFPower. Thresholds {100, 500, 1000} with power 600 give level 2.
		// sEvaluateAy needs one more entry than sFightRangeAy for the case where every threshold
		// is reached.
		int iLevel = 0;
		for (int i = 0; i < CSystem.sFightRangeAy.Length; i++) {
			if(iFPower >= CSystem.sFightRangeAy[i])
			{
				iLevel++;
				continue;
			}
			break;
		}
        
		mFightPower.text = (TUITextManager.Self.GetUIText(200233) + ":").ToHtmlColor("#99CC33")
			+ CSystem.sEvaluateAy[iLevel] + "                                         " 
				+ (TUITextManager.Self.GetUIText(200232) + ":" + iFPower).ToHtmlColor("#99CC33");
        
		// Overwrites the earlier cost label, showing it in red when the team's cost exceeds
		// LeadPower.
		if (iCost > GManData.mPlayer.LeadPower) {
			mTotalCostNum.text = (iCost.ToString () + "/" + GManData.mPlayer.LeadPower.ToString ()).ToHtmlColor ("#FF0000");
		} else {
			mTotalCostNum.text = (iCost.ToString () + "/" + GManData.mPlayer.LeadPower.ToString ()).ToHtmlColor ("#FFFF99");
		}
		// The panel is refreshed only when the button sprite belongs to one.
		if (mBtnGroundAy [0].panel != null) {
			mBtnGroundAy [0].panel.Refresh ();
		}
	}
	
	/// <summary>
	/// Discards edits: rebuilds each working team from the player's saved slots and shows the fight
	/// team. The player's TeamDataAy needs at least as many entries as mTempTeamDataAy.
	/// </summary>
	public void ResetData ()
	{
		for (int i = 0; i < mTempTeamDataAy.Length; i++) {
			mTempTeamDataAy [i] = new TTeamDataType2 (GManData.mPlayer.TeamDataAy [i].DataAy);
		}
		mNowShowTeamIdx = GManData.mPlayer.FightTeamIDX;
	}
	
	/// <summary>
	/// Empties every slot of the shown team except slot 0, then starts a redraw without waiting for
	/// it to finish.
	/// </summary>
	void TeamAllUnload ()
	{
		for (int i = 1; i < mTempTeamDataAy[mNowShowTeamIdx].DataAy.Length; i++) {
			mTempTeamDataAy [mNowShowTeamIdx].DataAy [i] = 0;
		}
        MGameSys.DoStartCoroutine(SetNowTeamContent());
	}
    
    /// <summary>
    /// Redraws only from slot 1 upward, since TeamAllUnload leaves slot 0 alone, then refreshes the
    /// totals once all pictures are set.
    /// </summary>
    IEnumerator SetNowTeamContent()
    {
        for (int j = 1; j < mTeamDataAy[mNowShowTeamIdx].SoldierAy.Length; j++) {
            if (mTempTeamDataAy [mNowShowTeamIdx].DataAy [j] == 0) {
                yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [mNowShowTeamIdx].SoldierAy [j]));
                SetMonsterPicEvent(mTeamDataAy [mNowShowTeamIdx].SoldierAy [j].gameObject);
            } else {
                TSaveItem aItem = GManData.mPlayer.ItemAy [mTempTeamDataAy [mNowShowTeamIdx].DataAy [j] - 1];
                if (aItem.EquipAy [0] == 0 && aItem.Equip2 == 0) {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [mNowShowTeamIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, 0, 0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                } else if (aItem.EquipAy [0] == 0 && aItem.Equip2 != 0) {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [mNowShowTeamIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, 0, GManData.mPlayer.EItemAy [aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                } else if (aItem.EquipAy [0] != 0 && aItem.Equip2 == 0) {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [mNowShowTeamIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy [aItem.EquipAy [0] - 1].ID, 0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                } else {
                    yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mTeamDataAy [mNowShowTeamIdx].SoldierAy [j], (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy [aItem.EquipAy [0] - 1].ID, GManData.mPlayer.EItemAy [aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, (aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus)));
                }
                SetMonsterPicEvent(mTeamDataAy [mNowShowTeamIdx].SoldierAy [j].gameObject);
            }
        }
        SetTeamBtn (mNowShowTeamIdx);
    }
	
	/// <summary>
	/// Opens the soldier list with the team-wide return route, without choosing a slot.
	/// </summary>
	void ChoiceTeamMonster ()
	{
		TSoldierListManager.Self.mUI.gameObject.SetActive (true);
		UnShow ();
		TMainUIManger.Self.mUI.RetrunBack (TSoldierListManager.Self.mUI.gameObject, "TeamBuildToSoldierListForTeam");
	}
	
	/// <summary>
	/// Replaces the shown team with the given 0-based ItemAy indices in order, storing each plus
	/// one: {3, 7} gives 4 and 8, then zeros. mIdxAy must not be longer than the slot array, or the
	/// write goes out of range.
	/// </summary>
	public void ChangeTeamData (int[] mIdxAy)
	{
		for (int i = 0; i < mTempTeamDataAy[mNowShowTeamIdx].DataAy.Length; i++) {
			mTempTeamDataAy [mNowShowTeamIdx].DataAy [i] = 0;
		}
		for (int i = 0; i < mIdxAy.Length; i++) {
			mTempTeamDataAy [mNowShowTeamIdx].DataAy [i] = (ushort)(mIdxAy [i] + 1);
		}
	}
}
