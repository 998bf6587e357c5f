/*
 * Runs an in-game store screen that lists diamond packs and sends the chosen pack to the payment
 * path for the current platform. Init sizes the pack table from Google IAB sku data, from
 * CSystem.productIdentifier, or keeps the six built-in entries. It then clones the first row into
 * one button row per pack, fills in their texts, and lays the rows out around two banner rows
 * whose visibility depends on player marks. A click carries the row's 1-based MItem.mID through
 * BuyJewelBtnEvent, an optional Korean confirmation box and SendBuyJewelMsg. For Google IAB,
 * ProcessPurchase posts the purchase to the web service, consumes it and records the outcome in
 * mAndroidBuyState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MJewelStoreUI : MBaseUI
{
	public bool isInit;

	/// <summary>
	/// Set in SendBuyJewelMsg, only when TalkingGame tracking is on, to the player's current
	/// diamonds plus the count parsed from the pack name.
	/// </summary>
	public static int keepDiamond;

	/// <summary>
	/// Pack ID held between showing the Korean confirmation box and its confirm callback
	/// SendBuyJewel, which reads it back.
	/// </summary>
	private int mTmpID;

	/// <summary>
	/// One entry per pack row; index i belongs to the row whose MItem.mID is i + 1, and index 0 is
	/// the scene row that all other rows are cloned from.
	/// </summary>
	private UIButtonMessage[] mBuyJewelBtnEventAy;

	private UIDraggablePanel mDragPanel;

	private TextMesh[] mPriceAy;

	private TextMesh[] mCountAy;

	private MItem[] mJewelBtnAy;

	private UIButtonMessage mBannerBtnEvent;

	private UIButtonMessage mBannerBtn150Event;

	/// <summary>
	/// Row count; 6 matches the built-in table and Init replaces it with the sku count or the
	/// productIdentifier length before any array is created.
	/// </summary>
	private int mMaxCount = 6;

	public MJewelStoreUI.eAndroidBuyState mAndroidBuyState;

	public List<GooglePurchase> purchases;

	/// <summary>
	/// Read by Init when Google IAB is used; if it is null or empty, the built-in six-entry table
	/// and count stay in place.
	/// </summary>
	public List<GoogleSkuInfo> skus;

	public int ConnectCntAndroid;

	private string payWay = string.Empty;

	/// <summary>
	/// Default table used when Init has no store-specific data: each entry gives product id,
	/// diamond count, price text, name and kind.
	/// </summary>
	private TJewelData[] mJewelDataAy = new TJewelData[]
	{
		new TJewelData(string.Empty, 64, "60", "鑽石", 1),
		new TJewelData(string.Empty, 150, "150", "鑽石", 2),
		new TJewelData(string.Empty, 336, "300", "鑽石", 3),
		new TJewelData(string.Empty, 540, "450", "鑽石", 4),
		new TJewelData(string.Empty, 958, "750", "鑽石", 5),
		new TJewelData(string.Empty, 4000, "2990", "鑽石", 6)
	};

	/// <summary>
	/// Template for the SDK store path: Init copies count, price, name and kind by index, so
	/// productIdentifier may have at most six entries. The names end in the diamond count, which
	/// SendBuyJewelMsg parses.
	/// </summary>
	private readonly TJewelData[] cJewelDataAy = new TJewelData[]
	{
		new TJewelData(string.Empty, 64, "60", "鑽石64", 1),
		new TJewelData(string.Empty, 150, "150", "鑽石150", 2),
		new TJewelData(string.Empty, 336, "300", "鑽石336", 3),
		new TJewelData(string.Empty, 540, "450", "鑽石540", 4),
		new TJewelData(string.Empty, 958, "750", "鑽石958", 5),
		new TJewelData(string.Empty, 4000, "2990", "鑽石4000", 6)
	};

	public static string orderId = string.Empty;

	private static Dictionary<string, int> bcp;

	public void Init()
	{
		this.isInit = true;
		// The template's own buy button collider is switched off, so clicks go to the collider
		// that covers the whole row.
		this.GetComponent<BoxCollider>("Frame/Frame/BuyBtn").enabled = false;
		if (CSystem.cUseGoogleIAB)
		{
			if (this.skus != null && this.skus.Count != 0)
			{
				this.mMaxCount = this.skus.Count;
				this.mJewelDataAy = new TJewelData[this.mMaxCount];
				for (int i = 0; i < this.mMaxCount; i++)
				{
					// Each sku title must contain "(", because the name is the text before its
					// first "(": "A (B)" gives "A ". Count is 0 because a sku supplies only price
					// and title.
					this.mJewelDataAy[i] = new TJewelData(string.Empty, 0, this.skus[i].price, this.skus[i].title.Substring(0, this.skus[i].title.IndexOf("(")), (byte)(i + 1));
				}
			}
		}
		else if (CSystem.cUseSdkStore)
		{
			this.mMaxCount = CSystem.productIdentifier.Length;
			this.mJewelDataAy = new TJewelData[CSystem.productIdentifier.Length];
			for (int j = 0; j < CSystem.productIdentifier.Length; j++)
			{
				this.mJewelDataAy[j] = new TJewelData(CSystem.productIdentifier[j], this.cJewelDataAy[j].Count, this.cJewelDataAy[j].Price, this.cJewelDataAy[j].Name, this.cJewelDataAy[j].Kind);
			}
		}
		// Created only after mMaxCount is final; BuildContent and SetContent fill every index from
		// 0 to mMaxCount - 1.
		this.mBuyJewelBtnEventAy = new UIButtonMessage[this.mMaxCount];
		this.mJewelBtnAy = new MItem[this.mMaxCount];
		this.mPriceAy = new TextMesh[this.mMaxCount];
		this.mCountAy = new TextMesh[this.mMaxCount];
		// Row 0 is the existing Frame/Frame object. Its added message sends BuyJewelBtnEvent with
		// the row object, and mID 1 maps to table index 0.
		this.mBuyJewelBtnEventAy[0] = this.AddComponent<UIButtonMessage>("Frame/Frame");
		this.mBuyJewelBtnEventAy[0].trigger = UIButtonMessage.Trigger.OnClick;
		this.mBuyJewelBtnEventAy[0].target = base.gameObject;
		this.mBuyJewelBtnEventAy[0].functionName = "BuyJewelBtnEvent";
		this.mJewelBtnAy[0] = this.mBuyJewelBtnEventAy[0].AddComponent<MItem>();
		this.mJewelBtnAy[0].mID = 1;
		this.mBuyJewelBtnEventAy[0].GetComponent<BoxCollider>().size = new Vector3(650f, 130f, 1f);
		this.mBuyJewelBtnEventAy[0].GetComponent<UIButtonOffset>("BuyBtn").enabled = false;
		this.mBuyJewelBtnEventAy[0].GetComponent<BoxCollider>("BuyBtn").enabled = false;
		// The first banner's OK button calls BannerBtnEvent, which buys pack 1.
		this.mBannerBtnEvent = this.AddComponent<UIButtonMessage>("Frame/Frame_Banner/OkBtn");
		this.mBannerBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		this.mBannerBtnEvent.target = base.gameObject;
		this.mBannerBtnEvent.functionName = "BannerBtnEvent";
		this.mBannerBtnEvent.GetComponent<UIButtonOffset>().enabled = false;
		this.mBannerBtnEvent.LocalScale(Vector3.one);
		this.mBannerBtnEvent.LocalPostion(new Vector3(14.54721f, -123.0886f, -23f));
		this.mBannerBtnEvent.transform.parent.GetComponent<BoxCollider>().size = new Vector3(650f, 350f, 1f);
		TextMesh word = this.mBannerBtnEvent.GetComponent<TextMesh>("Word");
		this.mBannerBtnEvent.LocalScale(Vector3.one);
		word.text = TUITextManager.Self.GetUIText(200315);
		TDynamicTextManager.Self.AddFont(word);
		this.GetComponent<UISlicedSprite>("Frame/Frame_Banner/Banner").spriteName = "Banner_2";
		// The second banner is a copy of the first, made after its OkBtn received a
		// UIButtonMessage. That is why the next lookup uses GetComponent rather than AddComponent
		// and only changes the target method.
		GameObject banner2Obj = GBuild.BuildGameObject(this.FindChild("Frame/Frame_Banner").gameObject);
		banner2Obj.name = "Frame_Banner2";
		this.FindChild("Frame").gameObject.AddChild(banner2Obj);
		banner2Obj.LocalScale(new Vector3(1f, 1f, 1f));
		this.mBannerBtn150Event = this.GetComponent<UIButtonMessage>("Frame/Frame_Banner2/OkBtn");
		this.mBannerBtn150Event.trigger = UIButtonMessage.Trigger.OnClick;
		this.mBannerBtn150Event.target = base.gameObject;
		this.mBannerBtn150Event.functionName = "BannerBtn150Event";
		this.mBannerBtn150Event.GetComponent<UIButtonOffset>().enabled = false;
		UnityEngine.Object.Destroy(this.mBannerBtn150Event.GetComponent<UIButtonColor>());
		this.mBannerBtn150Event.LocalScale(Vector3.one);
		this.mBannerBtn150Event.LocalPostion(new Vector3(14.54721f, -123.0886f, -23f));
		this.mBannerBtn150Event.transform.parent.GetComponent<BoxCollider>().size = new Vector3(650f, 350f, 1f);
		word = this.mBannerBtn150Event.GetComponent<TextMesh>("Word");
		word.text = TUITextManager.Self.GetUIText(200606);
		TDynamicTextManager.Self.AddFont(word);
		this.GetComponent<UISlicedSprite>("Frame/Frame_Banner2/Banner").spriteName = "Banner_150";
		this.mBannerBtn150Event.GetComponent<UISprite>("Background").color = new Color(1f, 1f, 1f, 1f);
		// Rows must be cloned before SetContent fills their texts, and both must finish before
		// layout.
		this.BuildContent();
		this.SetContent();
		this.SetWordPosition();
		this.mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
		this.mDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, -534.952f, 700f, 560f);
		this.mDragPanel.GetComponent<UIPanel>().Refresh();
		// CloseBanner uses mDragPanel, so it has to run after the panel lookup above.
		this.CloseBanner();
		this.CloseFirstRefill();
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Shows this screen, makes it the current UI and registers a back button under the name
	/// JewelStoreToStore, the method below that undoes these steps.
	/// </summary>
	public void StoreToJewelStore()
	{
		this.Show();
		TMainUIManger.Self.mUI.mNowUI = this;
		TMainUIManger.Self.BackBtn("JewelStoreToStore", base.gameObject, TUITextManager.Self.GetUIText(10178));
		TMainUIManger.Self.mUI.mManID.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the ManID object again, re-enables the store UI and hides this screen, the reverse of
	/// StoreToJewelStore.
	/// </summary>
	public void JewelStoreToStore()
	{
		TMainUIManger.Self.mUI.mManID.gameObject.SetActive(false);
		TStoreManager.Self.mUI.gameObject.SetActive(true);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TStoreManager.Self.mUI.gameObject, "ToStore");
	}

	/// <summary>
	/// iObj is the clicked row; its 1-based mID selects mJewelDataAy[mID - 1]. In Korean builds a
	/// confirmation box shows the name (KoreaGoogle) or count, plus the price, and its confirm
	/// button calls SendBuyJewel using mTmpID. Other languages buy at once.
	/// </summary>
	public void BuyJewelBtnEvent(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		int mID = iObj.GetComponent<MItem>().mID;
		if (CSystem.cLanguage == "KR")
		{
			this.mTmpID = mID;
			if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_KoreaGoogle)
			{
				MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, "아니오", "예", string.Empty, this.mJewelDataAy[mID - 1].Name + " 구입 시 " + this.mJewelDataAy[mID - 1].Price + "원이 결제됩니다. 진행하시겠습니까?", null, new TOnEvent(this.SendBuyJewel), true, true, true, string.Empty, null));
			}
			else
			{
				MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, "아니오", "예", string.Empty, string.Concat(new object[]
				{
					this.mJewelDataAy[mID - 1].Count,
					"영석 구입 시 ",
					this.mJewelDataAy[mID - 1].Price,
					"원이 결제됩니다. 진행하시겠습니까?"
				}), null, new TOnEvent(this.SendBuyJewel), true, true, true, string.Empty, null));
			}
		}
		else
		{
			this.SendBuyJewelMsg(mID);
		}
	}

	public void SendBuyJewel()
	{
		this.SendBuyJewelMsg(this.mTmpID);
	}

	/// <summary>
	/// iKind is 1-based. Google IAB receives the 0-based index, while the Daldario path first
	/// requires a logged-in member, then offers to resend a pending order, and only otherwise pays
	/// in TWD with a millisecond timestamp string.
	/// </summary>
	public void SendBuyJewelMsg(int iKind)
	{
		if (CSystem.cUseGoogleIAB)
		{
			TStoreKitManager.Buy_Android(iKind - 1);
		}
		else if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWDaldario)
		{
			if (MDaldarioConnector.memberId == string.Empty)
			{
				MDaldarioConnector.Login();
			}
			else if (MDaldarioConnector.Connector.CheckExistOrder())
			{
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200168), string.Empty, new TOnEvent(MDaldarioConnector.Connector.ReSend));
			}
			else
			{
				MDaldarioConnector.Pay(this.mJewelDataAy[iKind - 1].ProductId, this.mJewelDataAy[iKind - 1].Name, string.Empty, Convert.ToSingle(this.mJewelDataAy[iKind - 1].Price), "TWD", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
			}
		}
		// Not part of the else chain, so tracking runs after whichever payment path was taken.
		if (DefineCenter.sTalkingGame)
		{
			MJewelStoreUI.orderId = GManData.mPlayer.ManID.ToString() + DateTime.Now.ToString("yyyyMMddHHmmss");
			// Substring(2) drops the two-character prefix of the name: the cJewelDataAy entry for
			// 150 yields "150". A name without digits after that prefix makes int.Parse throw.
			int diamondCount = int.Parse(this.mJewelDataAy[iKind - 1].Name.Substring(2));
			MJewelStoreUI.keepDiamond = (int)GManData.mPlayer.KeepData.Diamond + diamondCount;
			TalkingDataSDK.onChargeRequest(MJewelStoreUI.orderId, this.mJewelDataAy[iKind - 1].Name, Convert.ToInt32(this.mJewelDataAy[iKind - 1].Price), "CNY", diamondCount, this.payWay);
			UnityEngine.Debug.Log("TalkingDataSDK.onChargeRequest" + MJewelStoreUI.keepDiamond);
		}
	}

	public IEnumerator ProcessPurchase(GooglePurchase purchase, bool iNotify)
	{
		// Coroutine: builds a signed form post from the purchase, waits for the web service reply,
		// and maps the reply to mAndroidBuyState and optional dialogs.
		string aSignature = purchase.signature;
		string aJson = purchase.originalJson;
		string aKey = "PURCHASE_HASH_KEY";
		string aUid = GManData.mPlayer.ManID.ToString();
		// Server number is the player ID modulo 100: ManID 12345 gives "45".
		string aServerno = (GManData.mPlayer.ManID % 100u).ToString();
		string aFlow = GManData.mDBID.ToString();
		// The hash covers the raw signature, while the posted signature has "+" replaced with "_".
		// Changing either side alone breaks the hash check.
		string aHash = (aUid + aServerno + aFlow + aSignature + aKey).ToMD5().ToLower();
		string aUrl = CSystem.WebServiceURL;
		UnityEngine.Debug.Log(aUrl);
		UnityEngine.Debug.Log(string.Concat(new string[]
		{
			"uid=",
			aUid,
			"&serverno=",
			aServerno,
			"&flow=",
			aFlow,
			"&signature=",
			aSignature.Replace("+", "_"),
			"&message=",
			aJson,
			"&hash=",
			aHash
		}));
		TBuyCode aData = new TBuyCode(string.Concat(new string[]
		{
			"uid=",
			aUid,
			"&serverno=",
			aServerno,
			"&flow=",
			aFlow,
			"&signature=",
			aSignature.Replace("+", "_"),
			"&message=",
			aJson,
			"&hash=",
			aHash
		}));
		// Sent as a POST body because a byte array is passed as form data.
		UnityEngine.WWW aWWW = new UnityEngine.WWW(aUrl, string.Concat(new string[]
		{
			"uid=",
			aUid,
			"&serverno=",
			aServerno,
			"&flow=",
			aFlow,
			"&signature=",
			aSignature.Replace("+", "_"),
			"&message=",
			aJson,
			"&hash=",
			aHash
		}).ToByteArray());
		// Consumed before the reply arrives, so the product is consumed whatever the server
		// answers.
		GoogleIAB.consumeProduct(purchase.productId);
		yield return aWWW;
		// On a network error, state and dialog change only when iNotify is set; otherwise
		// mAndroidBuyState keeps its earlier value.
		if (aWWW.error != null && aWWW.error != string.Empty)
		{
			if (iNotify)
			{
				this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseFail;
				TConnectManager.Self.Close();
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200400), TUITextManager.Self.GetUIText(100009), null);
			}
			if (aWWW.error == "couldn't connect to host")
			{
				UnityEngine.Debug.Log(aWWW.error);
			}
			else
			{
				UnityEngine.Debug.Log(aWWW.error);
			}
		}
		else if (!(aWWW.text == string.Empty) && !(aWWW.text.Substring(0, 1) == "<"))
		{
			string result = aWWW.text;
			switch (result)
			{
			// Success: player data is reloaded with mode 1 when notifying and mode 2 when silent.
			case "0":
				UnityEngine.Debug.Log("Suscess0");
				if (iNotify)
				{
					TConnectManager.Self.Close();
					GMsgCommon.Send_GetPlayerData_Msg(15, 1, true);
				}
				else
				{
					GMsgCommon.Send_GetPlayerData_Msg(15, 2, true);
				}
				this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseComplete;
				GoogleIAB.consumeProduct(purchase.productId);
				yield break;
			case "1":
				UnityEngine.Debug.Log("1: 購買資料有誤");
				this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseFail;
				if (iNotify)
				{
					TConnectManager.Self.Close();
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009), null);
				}
				yield break;
			// An existing order counts as complete: the product is consumed again and player data
			// reloaded.
			case "2":
				UnityEngine.Debug.Log("2: 此訂單已存在");
				if (iNotify)
				{
					TConnectManager.Self.Close();
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200399), TUITextManager.Self.GetUIText(100009), null);
				}
				this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseComplete;
				GoogleIAB.consumeProduct(purchase.productId);
				GMsgCommon.Send_GetPlayerData_Msg(15, 2, true);
				yield break;
			// Codes 3 and 4 fail, and their dialog offers TStoreKitManager.ReSendCode as its
			// button action.
			case "3":
				UnityEngine.Debug.Log("3: 伺服器維護中");
				this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseFail;
				if (iNotify)
				{
					TConnectManager.Self.Close();
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009), new TOnEvent(TStoreKitManager.ReSendCode));
				}
				yield break;
			case "4":
				UnityEngine.Debug.Log("4: 儲值失敗");
				this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseFail;
				if (iNotify)
				{
					TConnectManager.Self.Close();
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009), new TOnEvent(TStoreKitManager.ReSendCode));
				}
				yield break;
			}
			// Any other text counts as failure; the dialog shows the raw reply before the message,
			// and player data is still reloaded.
			this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseFail;
			if (iNotify)
			{
				TConnectManager.Self.Close();
				MInfoBox.Self.ShowMessage(result + TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009), null);
			}
			GMsgCommon.Send_GetPlayerData_Msg(15, 2, true);
		}
		else if (iNotify)
		{
			this.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ProcessPurchaseFail;
			TConnectManager.Self.Close();
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009), null);
			UnityEngine.Debug.Log("訊息是空的");
		}
		yield break;
	}

	/// <summary>
	/// Buys pack 1, the row that CloseBanner hides while this banner is shown.
	/// </summary>
	private void BannerBtnEvent()
	{
		this.SendBuyJewelMsg(1);
	}

	/// <summary>
	/// Buys pack 2, whose row stays hidden whenever the player has mark 2.
	/// </summary>
	private void BannerBtn150Event()
	{
		UnityEngine.Debug.Log("QQ");
		this.SendBuyJewelMsg(2);
	}

	/// <summary>
	/// Clones row 0 for indexes 1 to mMaxCount - 1 under the same parent. Each clone carries the
	/// click message and MItem, and only mID changes; positions are set later by CloseBanner.
	/// </summary>
	private void BuildContent()
	{
		for (int i = 1; i < this.mMaxCount; i++)
		{
			this.mBuyJewelBtnEventAy[i] = GBuild.BuildGameObject(this.mBuyJewelBtnEventAy[0].gameObject).GetComponent<UIButtonMessage>();
			this.mBuyJewelBtnEventAy[i].transform.parent = this.mBuyJewelBtnEventAy[0].transform.parent.transform;
			this.mBuyJewelBtnEventAy[i].LocalScale(Vector3.one);
			this.mJewelBtnAy[i] = this.mBuyJewelBtnEventAy[i].GetComponent<MItem>();
			this.mJewelBtnAy[i].mID = i + 1;
		}
	}

	/// <summary>
	/// The coin price text is cleared and the count hidden, so each row shows only its name, price
	/// label, buy text and the two label words.
	/// </summary>
	private void SetContent()
	{
		for (int i = 0; i < this.mMaxCount; i++)
		{
			this.mPriceAy[i] = this.mBuyJewelBtnEventAy[i].GetComponent<TextMesh>("Word_CoinsNum");
			TDynamicTextManager.Self.AddFont(this.mPriceAy[i]);
			this.mPriceAy[i].text = string.Empty;
			this.mCountAy[i] = this.mBuyJewelBtnEventAy[i].GetComponent<TextMesh>("Word_JewelNum");
			TDynamicTextManager.Self.AddFont(this.mCountAy[i]);
			this.mCountAy[i].text = this.mJewelDataAy[i].Count.ToString().ToHtmlColor("#FFFF99");
			this.mCountAy[i].gameObject.SetActive(false);
			// These arrays are recreated on every pass and only index i is used.
			TextMesh[] jewelWordAy = new TextMesh[this.mMaxCount];
			TextMesh[] priceWordAy = new TextMesh[this.mMaxCount];
			TextMesh[] buyWordAy = new TextMesh[this.mMaxCount];
			jewelWordAy[i] = this.mBuyJewelBtnEventAy[i].GetComponent<TextMesh>("Word_Jewel");
			TDynamicTextManager.Self.AddFont(jewelWordAy[i]);
			priceWordAy[i] = this.mBuyJewelBtnEventAy[i].GetComponent<TextMesh>("Word_Prize");
			TDynamicTextManager.Self.AddFont(priceWordAy[i]);
			buyWordAy[i] = this.mBuyJewelBtnEventAy[i].GetComponent<TextMesh>("BuyBtn/Word");
			TDynamicTextManager.Self.AddFont(buyWordAy[i]);
			jewelWordAy[i].text = this.mJewelDataAy[i].Name.ToHtmlColor("#FFFF99");
			// Price prefix: KoreaGoogle has no symbol because the sku price text is used, KR uses
			// "₩", languages other than TAI use "$", and TAI has no symbol.
			if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_KoreaGoogle)
			{
				priceWordAy[i].text = TUITextManager.Self.GetUIText(200146) + this.mJewelDataAy[i].Price;
			}
			else if (CSystem.cLanguage == "KR")
			{
				priceWordAy[i].text = TUITextManager.Self.GetUIText(200146) + "₩" + this.mJewelDataAy[i].Price;
			}
			else if (CSystem.cLanguage != "TAI")
			{
				priceWordAy[i].text = TUITextManager.Self.GetUIText(200146) + "$" + this.mJewelDataAy[i].Price;
			}
			else
			{
				priceWordAy[i].text = TUITextManager.Self.GetUIText(200146) + this.mJewelDataAy[i].Price;
			}
			buyWordAy[i].text = TUITextManager.Self.GetUIText(200147);
			// Narrows every row collider, including the 650-wide one set on the template in Init.
			this.mBuyJewelBtnEventAy[i].GetComponent<BoxCollider>().size = new Vector3(620f, 130f, 1f);
			TextMesh labelWord = this.mBuyJewelBtnEventAy[i].GetComponent<TextMesh>("Word_Label_1");
			labelWord.text = TUITextManager.Self.GetUIText(200317).ToHtmlColor("#FFFF00");
			TDynamicTextManager.Self.AddFont(labelWord);
			labelWord = this.mBuyJewelBtnEventAy[i].GetComponent<TextMesh>("Word_Label_2");
			labelWord.text = TUITextManager.Self.GetUIText(200318).ToHtmlColor("#FFFF00");
			TDynamicTextManager.Self.AddFont(labelWord);
		}
	}

	private void SetWordPosition()
	{
		for (int i = 0; i < this.mMaxCount; i++)
		{
			this.mBuyJewelBtnEventAy[i].GetComponent<UISprite>("Pic").LocalPostion(new Vector3(-284.596f, 47.56834f, -40f));
		}
	}

	/// <summary>
	/// Lays out banners and rows by player marks and needs at least two rows. Without mark 2, rows
	/// 0 and 1 are hidden and banner 1 sits at -421.3. With mark 2, banner 1 and row 1 are hidden
	/// and row 0 is shown.
	/// </summary>
	public void CloseBanner()
	{
		if (CSystem.cLanguage == "KR")
		{
			this.CloseBannerForKR();
			return;
		}
		if (!GMark.Is(GManData.mPlayer.KeepData.EverMark, 2))
		{
			this.mBuyJewelBtnEventAy[0].gameObject.SetActive(false);
			this.mBuyJewelBtnEventAy[1].gameObject.SetActive(false);
			this.mBannerBtnEvent.transform.parent.localPosition = new Vector3(0f, -421.3353f, 0f);
			if (!GMark.Is(GManData.mPlayer.KeepData.EverMark, 6))
			{
				this.mBannerBtn150Event.transform.parent.gameObject.SetActive(true);
				this.mBannerBtn150Event.transform.parent.localPosition = new Vector3(0f, -758.4601f, 0f);
				for (int i = 2; i < this.mMaxCount; i++)
				{
					// Rows start below the second banner: row 2 at -1000, row 3 at -1130, and so
					// on in steps of 130.
					this.mBuyJewelBtnEventAy[i].LocalPostion(new Vector3(0f, (float)(-1000 - 130 * (i - 2)), 0f));
				}
			}
			else
			{
				this.mBannerBtn150Event.transform.parent.gameObject.SetActive(false);
				for (int j = 2; j < this.mMaxCount; j++)
				{
					this.mBuyJewelBtnEventAy[j].LocalPostion(new Vector3(0f, -651.3353f - 130 * (j - 2), 0f));
				}
			}
		}
		else
		{
			this.mBuyJewelBtnEventAy[1].gameObject.SetActive(false);
			this.mBannerBtnEvent.transform.parent.gameObject.SetActive(false);
			this.mBuyJewelBtnEventAy[0].gameObject.SetActive(true);
			if (!GMark.Is(GManData.mPlayer.KeepData.EverMark, 6))
			{
				this.mBannerBtn150Event.transform.parent.gameObject.SetActive(true);
				this.mBannerBtn150Event.transform.parent.localPosition = new Vector3(0f, -421.3353f, 0f);
				// Row 1 is skipped and does not take a slot: rows 0, 2 and 3 land at -651.3,
				// -781.3 and -911.3.
				int row = 0;
				for (int k = 0; k < this.mMaxCount; k++)
				{
					if (k != 1)
					{
						this.mBuyJewelBtnEventAy[k].LocalPostion(new Vector3(0f, -651.3353f - 130 * row, 0f));
						row++;
					}
				}
			}
			else
			{
				this.mBannerBtn150Event.transform.parent.gameObject.SetActive(false);
				int row = 0;
				for (int l = 0; l < this.mMaxCount; l++)
				{
					if (l != 1)
					{
						this.mBuyJewelBtnEventAy[l].LocalPostion(new Vector3(0f, (float)(-281 - 130 * row), 0f));
						row++;
					}
				}
			}
			// Scrolls the panel back to the top after moving rows; the first branch does not do
			// this.
			this.mDragPanel.ResetPosition();
		}
	}

	/// <summary>
	/// Korean layout: both banners are hidden and every row is stacked from -281 in steps of 130,
	/// so row 5 sits at -931.
	/// </summary>
	private void CloseBannerForKR()
	{
		this.mBannerBtnEvent.transform.parent.gameObject.SetActive(false);
		this.mBannerBtn150Event.transform.parent.gameObject.SetActive(false);
		int row = 0;
		for (int i = 0; i < this.mMaxCount; i++)
		{
			this.mBuyJewelBtnEventAy[i].LocalPostion(new Vector3(0f, (float)(-281 - 130 * row), 0f));
			row++;
		}
		this.mDragPanel.ResetPosition();
	}

	/// <summary>
	/// With mark 1 set, every row loses its two labels and label words and switches to the plain
	/// frame sprite. Nothing here shows them again.
	/// </summary>
	public void CloseFirstRefill()
	{
		if (GMark.Is(GManData.mPlayer.KeepData.EverMark, 1))
		{
			for (int i = 0; i < this.mMaxCount; i++)
			{
				this.mBuyJewelBtnEventAy[i].FindChild("Label_1").gameObject.SetActive(false);
				this.mBuyJewelBtnEventAy[i].FindChild("Label_2").gameObject.SetActive(false);
				this.mBuyJewelBtnEventAy[i].FindChild("Word_Label_1").gameObject.SetActive(false);
				this.mBuyJewelBtnEventAy[i].FindChild("Word_Label_2").gameObject.SetActive(false);
				this.mBuyJewelBtnEventAy[i].GetComponent<UISlicedSprite>("WoodFrame").spriteName = "BigBtn";
			}
		}
	}

	/// <summary>
	/// Runs ProcessPurchase on the manager's UI instance, so the state changes land on
	/// TJewelStoreManager.Self.mUI.
	/// </summary>
	public void Resend_Android(GooglePurchase purchase, bool iNotify)
	{
		MGameSys.DoStartCoroutine(TJewelStoreManager.Self.mUI.ProcessPurchase(purchase, iNotify));
	}

	/// <summary>
	/// Only ProcessPurchaseComplete and ProcessPurchaseFail are set in the code shown.
	/// </summary>
	public enum eAndroidBuyState
	{
		Start,
		InitIABComplete,
		InitIABFail,
		QueryComplete,
		QueryFail,
		ResendComfirmed,
		ProcessPurchaseComplete,
		ProcessPurchaseFail,
		ComsumePurchaseComplete,
		ComsumePurchaseFail
	}
}
