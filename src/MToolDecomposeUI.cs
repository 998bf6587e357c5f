using UnityEngine;
using System.Collections;

/// <summary>
/// Decompose screen: one tool ("ToolPic", name in "Word_Name") and the five crystals it gives
/// (crystal icons with their counts). "DecomposeBtn" asks and then sends the request; the success
/// box returns to the tool list (ToolDecomposeToToolList).
/// </summary>
public class MToolDecomposeUI : MBaseUI
{
	/// <summary>
	/// Index of the tool in the player's EItemAy.
	/// </summary>
	public int mIndexMain;
	/// <summary>
	/// Crystals of the five kinds the tool gives.
	/// </summary>
	public int[] mMaterialGet = new int[5];

	GameObject mToolPic;
	GameObject[] mCrystalAy;
	TextMesh mName;

	public void Init()
	{
		mToolPic = this.FindChild("ToolPic").gameObject;
		mName = this.GetComponent<TextMesh>("Word_Name");
		TDynamicTextManager.Self.AddFont(mName);
		TextMesh aWord = this.GetComponent<TextMesh>("Word_Get");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(200323);

		mCrystalAy = new GameObject[5];
		for (int i = 0; i < mCrystalAy.Length; i++)
		{
			mCrystalAy[i] = new GameObject("Crystal_" + i);
			mCrystalAy[i].transform.parent = transform;
			mCrystalAy[i].LocalScale(new Vector3(0.6f, 0.6f, 0.6f));
			mCrystalAy[i].LocalPostion(new Vector3(-196f + 80f * i, -8f, 0f));
		}

		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>("DecomposeBtn");
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = "DecomposeEvent";
		aWord = this.GetComponent<TextMesh>("DecomposeBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(200323);
	}

	/// <summary>
	/// Shows tool iIndex and what breaking it gives: its refine bonus plus the base amount of its
	/// star level (the flash table for flash tools), as the mass decompose counts it.
	/// </summary>
	public IEnumerator SetToolInfo(int iIndex)
	{
		mIndexMain = iIndex;
		TSaveEItem aItem = GManData.mPlayer.EItemAy[mIndexMain];
		TFileEquipDataC aEquip = TEquip.Self.mData.FindData(aItem.ID);
		TWeaponRefineStatusAdd aAdd = TWeaponRefineData.Self.mWeaponRefineData.FindData(aItem.AddLv);
		bool aFlash = GMark.Is(aItem.Mark, (int)EItemMark.eFlashString);
		for (int i = 0; i < mMaterialGet.Length; i++)
		{
			mMaterialGet[i] = aAdd.DecomposeBonus[i] + (aFlash
				? TWeaponRefineData.C_WeaponDecomposeGet_Flash[aEquip.StarLv - 1, i]
				: TWeaponRefineData.C_WeaponDecomposeGet[aEquip.StarLv - 1, i]);
		}

		mName.text = TUITextManager.Self.GetUIText(aEquip.NameID);
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mToolPic, aItem.ID, true, true, aItem.AddLv, (int)aItem.Mark));
		for (int i = 0; i < mCrystalAy.Length; i++)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mCrystalAy[i], 8011 + i, false, false, 0, 0));
			UILabel aNum = mCrystalAy[i].GetComponent<UILabel>("SoldierFrame_1/Num");
			aNum.gameObject.SetActive(true);
			aNum.text = "+" + mMaterialGet[i].ToString();
		}
	}

	/// <summary>
	/// Entered from the tool list.
	/// </summary>
	public void ToolListToToolDecompose()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("ToolDecomposeToToolList", gameObject, TUITextManager.Self.GetUIText(200323));
	}

	void DecomposeEvent()
	{
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002),
			TUITextManager.Self.GetUIText(200323), TUITextManager.Self.GetUIText(200323), new TOnEvent(DoDecompose), null, true, true, false, string.Empty, null));
	}

	void DoDecompose()
	{
		GMsgPowerMix.Send_ToolDecompose_Msg();
	}

	/// <summary>
	/// Back to the tool list (the back button, and the end of a decompose).
	/// </summary>
	public void ToolDecomposeToToolList()
	{
		TToolListManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TToolListManager.Self.mUI.gameObject, "ToolDecomposeToToolList");
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);
	}
}
