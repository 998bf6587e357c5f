using UnityEngine;
using System.Collections;

/// <summary>
/// Confirmation of a sale: the pictures of up to ten soldiers ("Soldier_1".."Soldier_10"), how many
/// and the coins they bring ("Word_Info"), "OkBtn" (bound by the list) and "CancelBtn".
/// </summary>
public class MSoldierSellComfirmUI : MBaseUI
{
	const int cMaxCount = MSoldierListUI.C_SellMax;

	GameObject[] mSoldierPicAy;
	TextMesh mInfo;
	UIButtonMessage mOkBtn;
	int mCount;
	int mTotalGet;

	public void Init()
	{
		mSoldierPicAy = new GameObject[cMaxCount];
		for (int i = 0; i < cMaxCount; i++)
		{
			mSoldierPicAy[i] = this.FindChild("Soldier_" + (i + 1)).gameObject;
		}
		mInfo = this.GetComponent<TextMesh>("Word_Info");
		TDynamicTextManager.Self.AddFont(mInfo);

		mOkBtn = this.AddComponent<UIButtonMessage>("OkBtn");
		mOkBtn.trigger = UIButtonMessage.Trigger.OnClick;
		TextMesh aWord = this.GetComponent<TextMesh>("OkBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100001);

		UIButtonMessage aCancel = this.AddComponent<UIButtonMessage>("CancelBtn");
		aCancel.trigger = UIButtonMessage.Trigger.OnClick;
		aCancel.target = gameObject;
		aCancel.functionName = "CancelEvent";
		aWord = this.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100002);
		Clear();
	}

	/// <summary>
	/// Empties the rows before a new list is filled.
	/// </summary>
	public void Clear()
	{
		mCount = 0;
		mTotalGet = 0;
		for (int i = 0; i < mSoldierPicAy.Length; i++)
		{
			mSoldierPicAy[i].SetActive(false);
		}
	}

	/// <summary>
	/// Row iRow shows the player's soldier iItemIdx; its price (SEC per level) adds to the total.
	/// </summary>
	public IEnumerator SetSoldier(int iRow, int iItemIdx)
	{
		if (iRow < 0 || iRow >= mSoldierPicAy.Length)
		{
			yield break;
		}
		TSaveItem aItem = GManData.mPlayer.ItemAy[iItemIdx];
		mSoldierPicAy[iRow].SetActive(true);
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicAy[iRow], (int)aItem.ID, true, true, aItem.Lv,
			(ushort)0, (ushort)0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
		mCount++;
		mTotalGet += TFileMonster.Self.mMonster.FindData(aItem.ID).SEC * aItem.Lv;
	}

	public void SetOkBtnEvent(GameObject iTarget, string iFunctionName)
	{
		mOkBtn.target = iTarget;
		mOkBtn.functionName = iFunctionName;
	}

	public override void Show()
	{
		mInfo.text = string.Format(TUITextManager.Self.GetUIText(UIText.Soldier_Sell_Hint_1), mCount, mTotalGet).ToHtmlColor("#000000");
		gameObject.SetActive(true);
		base.Show();
	}

	void CancelEvent()
	{
		UnShow();
	}
}
