using UnityEngine;

/// <summary>
/// Stamina screen: stamina now and max ("Word_Energy_Num"), the price of a refill and how many are
/// left today ("Word_Price_Num", "Word_Count_Num"; the daily count follows the VIP level), the
/// stamina items (TEnergyItemManager's panel). "BuyBtn" asks and buys a refill (store kind 1),
/// "VIPBtn" shows the VIP table.
/// </summary>
public class MSTAInfoUI : MBaseUI
{
	TextMesh mEnergyNum;
	TextMesh mPriceNum;
	TextMesh mCountNum;
	int mLastEnergy = -1;
	int mLastCount = -1;

	public void Init()
	{
		TextMesh aWord = this.GetComponent<TextMesh>("Word_Energy");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = (TUITextManager.Self.GetUIText(10008) + ":").ToHtmlColor("#66ff00");
		mEnergyNum = this.GetComponent<TextMesh>("Word_Energy_Num");
		TDynamicTextManager.Self.AddFont(mEnergyNum);
		mPriceNum = this.GetComponent<TextMesh>("Word_Price_Num");
		TDynamicTextManager.Self.AddFont(mPriceNum);
		mCountNum = this.GetComponent<TextMesh>("Word_Count_Num");
		TDynamicTextManager.Self.AddFont(mCountNum);

		SetButton("BuyBtn", "BuyEvent", TUITextManager.Self.GetUIText(100001));
		SetButton("VIPBtn", "VIPEvent", "VIP");
	}

	void SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		TextMesh aWord = this.GetComponent<TextMesh>(iPath + "/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = iText;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	public void ToSTAInfo()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		TMainUIManger.Self.BackBtn("STAInfoToLobby", gameObject, TUITextManager.Self.GetUIText(10008));
		if (TEnergyItemManager.Self != null && TEnergyItemManager.Self.mObj != null)
		{
			TEnergyItemManager.Self.ShowItems();
		}
		Refresh();
	}

	void STAInfoToLobby()
	{
		if (TEnergyItemManager.Self != null && TEnergyItemManager.Self.mObj != null)
		{
			TEnergyItemManager.Self.HideItems();
		}
		TMainUIManger.Self.mUI.ToLobby();
	}

	public override void UnShow()
	{
		if (TEnergyItemManager.Self != null && TEnergyItemManager.Self.mObj != null)
		{
			TEnergyItemManager.Self.HideItems();
		}
		base.UnShow();
	}

	void Update()
	{
		// A refill arrives as a stamina message; the screen follows the player data (once Init has run).
		if (mEnergyNum != null && (GManData.mPlayer.Energy != mLastEnergy || GManData.mPlayer.BEC != mLastCount))
		{
			Refresh();
		}
	}

	void Refresh()
	{
		mLastEnergy = GManData.mPlayer.Energy;
		mLastCount = GManData.mPlayer.BEC;
		mEnergyNum.text = (GManData.mPlayer.Energy.ToString() + "/" + GManData.mPlayer.MaxEnergy.ToString()).ToHtmlColor("#66ff00");
		mPriceNum.text = GManData.BuyEnergyNeedDiamond().ToString();
		int aLeft = GManData.BuyEnergeLimitCount() - GManData.mPlayer.BEC;
		mCountNum.text = (aLeft < 0 ? 0 : aLeft).ToString() + "/" + GManData.BuyEnergeLimitCount().ToString();
	}

	/// <summary>
	/// A refill fills the stamina; it is refused when the stamina is full, today's refills are
	/// used up or the diamonds are short.
	/// </summary>
	void BuyEvent()
	{
		if (GManData.mPlayer.Energy >= GManData.mPlayer.MaxEnergy)
		{
			return;
		}
		if (GManData.mPlayer.BEC >= GManData.BuyEnergeLimitCount())
		{
			return;
		}
		int aPrice = GManData.BuyEnergyNeedDiamond();
		if (GManData.mPlayer.KeepData.Diamond < aPrice)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), TUITextManager.Self.GetUIText(100009), null);
			return;
		}
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002),
			TUITextManager.Self.GetUIText(10008), TUITextManager.Self.GetUIText(10008) + " " + GManData.mPlayer.MaxEnergy.ToString() + " / " + aPrice.ToString(),
			new TOnEvent(DoBuy), null, true, true, false, string.Empty, null));
	}

	void DoBuy()
	{
		GMsgStore.Send_StoreBuy_Msg(1, GManData.BuyEnergyNeedDiamond());
	}

	void VIPEvent()
	{
		if (TVIPInfoManager.Self == null)
		{
			return;
		}
		// The VIP table returns to the store, which the stamina button builds too.
		TVIPInfoManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TVIPInfoManager.Self.mUI.gameObject, "StoreToVipInfo");
	}
}
