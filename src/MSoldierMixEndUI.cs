using UnityEngine;
using System.Collections;

/// <summary>
/// Result panel of a mix: the soldier before ("Old") and after ("New"), each with its picture
/// ("SoldierPic"), level, HP, attack and heal ("Word_LV_Num", "Word_HP_Num", "Word_ATK_Num",
/// "Word_ANA_Num"); the new values that went up are shown in green.
/// </summary>
public class MSoldierMixEndUI : MBaseUI
{
	struct TMixInfo
	{
		public int Lv;
		public int HP;
		public int Atk;
		public int Heal;
	}

	TSaveItem mOldItem;
	TSaveItem mNewItem;
	TMixInfo mOldInfo;
	TMixInfo mNewInfo;

	public void Init()
	{
		string[] aSideAy = new string[] { "Old", "New" };
		for (int i = 0; i < aSideAy.Length; i++)
		{
			SetTitle(aSideAy[i] + "/Word_LV", 10007);
			SetTitle(aSideAy[i] + "/Word_HP", 10033);
			SetTitle(aSideAy[i] + "/Word_ATK", 10034);
			SetTitle(aSideAy[i] + "/Word_ANA", 10035);
			AddFont(aSideAy[i] + "/Word_LV_Num");
			AddFont(aSideAy[i] + "/Word_HP_Num");
			AddFont(aSideAy[i] + "/Word_ATK_Num");
			AddFont(aSideAy[i] + "/Word_ANA_Num");
		}
	}

	void SetTitle(string iPath, int iTextID)
	{
		TextMesh aWord = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = (TUITextManager.Self.GetUIText(iTextID) + ":").ToHtmlColor("#FFFF99");
	}

	void AddFont(string iPath)
	{
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>(iPath));
	}

	/// <summary>
	/// The soldier as it was before the mix.
	/// </summary>
	public void SetOldInfo(TSaveItem iItem)
	{
		mOldItem = iItem;
		mOldInfo = GetInfo(iItem);
	}

	/// <summary>
	/// The soldier the server sent back after the mix.
	/// </summary>
	public void SetNewInfo(TSaveItem iItem)
	{
		mNewItem = iItem;
		mNewInfo = GetInfo(iItem);
	}

	/// <summary>
	/// Fills both columns from the last SetOldInfo/SetNewInfo and hides the panel until the
	/// animation shows it.
	/// </summary>
	public void ResetState()
	{
		SetSide("Old", mOldInfo, mOldInfo);
		SetSide("New", mNewInfo, mOldInfo);
		gameObject.SetActive(false);
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		MGameSys.DoStartCoroutine(SetPictures());
		base.Show();
	}

	public override void UnShow()
	{
		gameObject.SetActive(false);
	}

	IEnumerator SetPictures()
	{
		yield return MGameSys.DoStartCoroutine(SetPicture(this.FindChild("Old/SoldierPic").gameObject, mOldItem));
		yield return MGameSys.DoStartCoroutine(SetPicture(this.FindChild("New/SoldierPic").gameObject, mNewItem));
	}

	static IEnumerator SetPicture(GameObject iObj, TSaveItem iItem)
	{
		ushort aWeapon = iItem.EquipAy[0] > 0 ? GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID : (ushort)0;
		ushort aSubWeapon = iItem.Equip2 > 0 ? GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID : (ushort)0;
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(iObj, (int)iItem.ID, true, true, iItem.Lv,
			aWeapon, aSubWeapon, iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus));
	}

	void SetSide(string iSide, TMixInfo iInfo, TMixInfo iBase)
	{
		SetNum(iSide + "/Word_LV_Num", iInfo.Lv, iBase.Lv);
		SetNum(iSide + "/Word_HP_Num", iInfo.HP, iBase.HP);
		SetNum(iSide + "/Word_ATK_Num", iInfo.Atk, iBase.Atk);
		SetNum(iSide + "/Word_ANA_Num", iInfo.Heal, iBase.Heal);
	}

	void SetNum(string iPath, int iValue, int iBase)
	{
		this.GetComponent<TextMesh>(iPath).text = iValue.ToString().ToHtmlColor(iValue > iBase ? "#66ff00" : "#ffffff");
	}

	/// <summary>
	/// The soldier's own level and stats (equipment not counted), as the info screens compute them.
	/// </summary>
	static TMixInfo GetInfo(TSaveItem iItem)
	{
		TMixInfo aInfo = new TMixInfo();
		TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(iItem.ID);
		aInfo.Lv = iItem.Lv;
		aInfo.HP = Puzzle.CalcStats((int)aData.HP, (int)aData.MHP, (int)aData.HPM, (int)iItem.Lv, (int)aData.MLV, iItem.Mark, iItem.HpBonus, 0);
		aInfo.Atk = Puzzle.CalcStats((int)aData.ATB, (int)aData.MAT, (int)aData.ATM, (int)iItem.Lv, (int)aData.MLV, iItem.Mark, iItem.AtkBonus, 1);
		aInfo.Heal = Puzzle.CalcStats((int)aData.REB, (int)aData.MRE, (int)aData.REM, (int)iItem.Lv, (int)aData.MLV, iItem.Mark, iItem.RhpBonus, 2);
		return aInfo;
	}
}
