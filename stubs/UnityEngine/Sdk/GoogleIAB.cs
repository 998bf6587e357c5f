// Stand-in for the Prime31 Google in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo), for
// running the game off-engine. Billing answers, but no payment can be made here: every purchase fails as unpaid. Only a
// test may set TestPurchasesArePaid to have purchases go through.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public sealed class GooglePurchase
{
	public string productId { get; internal set; }
	public string orderId { get; internal set; }
	public string developerPayload { get; internal set; }
	public string signature { get; internal set; }
	public string originalJson { get; internal set; }

	public override string ToString() { return "GooglePurchase " + productId + " order " + orderId; }
}

public sealed class GoogleSkuInfo
{
	public string productId { get; internal set; }
	public string title { get; internal set; }
	public string price { get; internal set; }
	public string description { get; internal set; }

	public override string ToString() { return "GoogleSkuInfo " + productId + " " + title + " " + price; }
}

public sealed class GoogleIABManager : AbstractManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported() { Answer<GoogleIABManager>(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }
	internal static void RaiseBillingNotSupported(string iError) { Answer<GoogleIABManager>(() => { if (billingNotSupportedEvent != null) billingNotSupportedEvent(iError); }); }
	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> iPurchases, List<GoogleSkuInfo> iSkus) { Answer<GoogleIABManager>(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(iPurchases, iSkus); }); }
	internal static void RaiseQueryInventoryFailed(string iError) { Answer<GoogleIABManager>(() => { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(iError); }); }
	internal static void RaisePurchaseSucceeded(GooglePurchase iPurchase) { Answer<GoogleIABManager>(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(iPurchase); }); }
	internal static void RaisePurchaseFailed(string iError) { Answer<GoogleIABManager>(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(iError); }); }
	internal static void RaiseConsumeSucceeded(GooglePurchase iPurchase) { Answer<GoogleIABManager>(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(iPurchase); }); }
	internal static void RaiseConsumeFailed(string iError) { Answer<GoogleIABManager>(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(iError); }); }
}

public static class GoogleIAB
{
	// Left false, every purchase answers as failed and unpaid. Only a test sets it, to have purchases go through.
	public static bool TestPurchasesArePaid = false;

	static bool sBound;
	static int sNextOrder = 1;
	// purchases made and not consumed yet, by product id
	static readonly Dictionary<string, GooglePurchase> sOwned = new Dictionary<string, GooglePurchase>();

	public static void init(string publicKey)
	{
		if (string.IsNullOrEmpty(publicKey))
		{
			GoogleIABManager.RaiseBillingNotSupported("A public key is needed to set up billing");
			return;
		}
		sBound = true;
		GoogleIABManager.RaiseBillingSupported();
	}

	// The owned purchases, and the requested products (the store's titles and prices are not known here).
	public static void queryInventory(string[] skus)
	{
		if (!sBound)
		{
			GoogleIABManager.RaiseQueryInventoryFailed("Billing has not been set up");
			return;
		}
		List<GooglePurchase> aPurchases = new List<GooglePurchase>(sOwned.Values);
		List<GoogleSkuInfo> aSkus = new List<GoogleSkuInfo>();
		foreach (string aSku in skus ?? new string[0])
		{
			GoogleSkuInfo aInfo = new GoogleSkuInfo();
			aInfo.productId = aSku;
			aInfo.title = aSku + " (Game)";
			aInfo.price = string.Empty;
			aInfo.description = string.Empty;
			aSkus.Add(aInfo);
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(aPurchases, aSkus);
	}

	public static void purchaseProduct(string sku) { purchaseProduct(sku, string.Empty); }

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!sBound)
		{
			GoogleIABManager.RaisePurchaseFailed("Billing has not been set up");
			return;
		}
		if (!TestPurchasesArePaid)
		{
			Debug.Log("GoogleIAB.purchaseProduct " + sku + ": not paid");
			GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " was not paid");
			return;
		}
		if (sOwned.ContainsKey(sku))
		{
			GoogleIABManager.RaisePurchaseFailed("Item already owned: " + sku);
			return;
		}
		GooglePurchase aPurchase = new GooglePurchase();
		aPurchase.productId = sku;
		aPurchase.orderId = "TEST." + (sNextOrder++).ToString("D6");
		aPurchase.developerPayload = developerPayload ?? string.Empty;
		// Only four fields are written here, while Google Play's purchase JSON also carries fields
		// such as packageName, purchaseTime and purchaseToken.
		aPurchase.originalJson = "{\"orderId\":\"" + aPurchase.orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0,\"developerPayload\":\"" + aPurchase.developerPayload + "\"}";
		// The signature is always empty here, while Google Play signs each purchase's JSON so that
		// the app can check it with its public key.
		aPurchase.signature = string.Empty;
		sOwned[sku] = aPurchase;
		GoogleIABManager.RaisePurchaseSucceeded(aPurchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase aPurchase;
		if (sku == null || !sOwned.TryGetValue(sku, out aPurchase))
		{
			GoogleIABManager.RaiseConsumeFailed("Item not owned: " + sku);
			return;
		}
		sOwned.Remove(sku);
		GoogleIABManager.RaiseConsumeSucceeded(aPurchase);
	}
}
