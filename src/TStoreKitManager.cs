using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app billing of the jewel store (Google billing). Init hooks the billing events once; they
/// move the jewel store's buy state on, and a bought product is handed to the store to be
/// checked and credited by the web service.
/// </summary>
public class TStoreKitManager
{
	static bool sIsInit = false;

	/// <summary>
	/// The last product bought, kept so its credit can be asked for again.
	/// </summary>
	static GooglePurchase sLastPurchase;

	public static void Init()
	{
		if (sIsInit)
		{
			return;
		}
		sIsInit = true;

		GoogleIABManager.billingSupportedEvent += BillingSupported;
		GoogleIABManager.billingNotSupportedEvent += BillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailed;
	}

	/// <summary>
	/// Buys the iIndex-th jewel pack of the store's product list; the connect overlay waits for the
	/// answer.
	/// </summary>
	public static void Buy_Android(int iIndex)
	{
		if (TJewelStoreManager.Self == null || TJewelStoreManager.Self.mUI == null)
		{
			return;
		}

		string aProductID;
		List<GoogleSkuInfo> aSkus = TJewelStoreManager.Self.mUI.skus;
		if (aSkus != null && iIndex < aSkus.Count)
		{
			aProductID = aSkus[iIndex].productId;
		}
		else
		{
			aProductID = CSystem.productIdentifier[iIndex];
		}

		TConnectManager.Self.Open(true, 0);
		TJewelStoreManager.Self.mUI.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.Start;
		GoogleIAB.purchaseProduct(aProductID);
	}

	/// <summary>
	/// Asks the web service again for the credit of the last product bought.
	/// </summary>
	public static void ReSendCode()
	{
		if (sLastPurchase == null || TJewelStoreManager.Self == null || TJewelStoreManager.Self.mUI == null)
		{
			return;
		}

		TConnectManager.Self.Open(true, 0);
		TJewelStoreManager.Self.mUI.Resend_Android(sLastPurchase, true);
	}

	static void SetState(MJewelStoreUI.eAndroidBuyState iState)
	{
		if (TJewelStoreManager.Self != null && TJewelStoreManager.Self.mUI != null)
		{
			TJewelStoreManager.Self.mUI.mAndroidBuyState = iState;
		}
	}

	static void BillingSupported()
	{
		SetState(MJewelStoreUI.eAndroidBuyState.InitIABComplete);
	}

	static void BillingNotSupported(string iError)
	{
		Debug.Log("billing not supported: " + iError);
		SetState(MJewelStoreUI.eAndroidBuyState.InitIABFail);
	}

	static void QueryInventorySucceeded(List<GooglePurchase> iPurchases, List<GoogleSkuInfo> iSkus)
	{
		if (TJewelStoreManager.Self != null && TJewelStoreManager.Self.mUI != null)
		{
			TJewelStoreManager.Self.mUI.purchases = iPurchases ?? new List<GooglePurchase>();
			TJewelStoreManager.Self.mUI.skus = iSkus ?? new List<GoogleSkuInfo>();
		}
		SetState(MJewelStoreUI.eAndroidBuyState.QueryComplete);
	}

	static void QueryInventoryFailed(string iError)
	{
		Debug.Log("query inventory failed: " + iError);
		SetState(MJewelStoreUI.eAndroidBuyState.QueryFail);
	}

	/// <summary>
	/// A product is only credited after the web service accepts the purchase.
	/// </summary>
	static void PurchaseSucceeded(GooglePurchase iPurchase)
	{
		sLastPurchase = iPurchase;
		if (TJewelStoreManager.Self != null && TJewelStoreManager.Self.mUI != null)
		{
			TJewelStoreManager.Self.mUI.Resend_Android(iPurchase, true);
		}
	}

	static void PurchaseFailed(string iError)
	{
		Debug.Log("purchase failed: " + iError);
		SetState(MJewelStoreUI.eAndroidBuyState.ProcessPurchaseFail);
		if (TConnectManager.Self != null)
		{
			TConnectManager.Self.Close();
		}
		if (MInfoBox.Self != null)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009), null);
		}
	}

	static void ConsumePurchaseSucceeded(GooglePurchase iPurchase)
	{
		SetState(MJewelStoreUI.eAndroidBuyState.ComsumePurchaseComplete);
	}

	static void ConsumePurchaseFailed(string iError)
	{
		Debug.Log("consume failed: " + iError);
		SetState(MJewelStoreUI.eAndroidBuyState.ComsumePurchaseFail);
	}
}
