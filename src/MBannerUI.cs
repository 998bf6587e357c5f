/*
 * Builds and runs a page of up to fifteen banner buttons. Init wires up the title, the cancel
 * button and each banner slot, creating any missing slot from the first one, then shows and lays
 * out only the banners that TFileWeb reports as open. A banner click either passes its index to
 * the main UI or, for point-web entries, makes sure five point managers exist and then fetches a
 * pipe-separated web reply that opens the point web or shows an error. ToBanner and CancelEvent
 * show and hide the shared black frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MBannerUI : MonoBehaviour{
	private Animation mAppearAnim = null;

    public void Init(){
		TextMesh aTitleTxt = this.GetComponent<TextMesh>("Word_Ttile");
		TDynamicTextManager.Self.AddFont(aTitleTxt);
		aTitleTxt.text = TUITextManager.Self.GetUIText(201095).ToHtmlColor("#000000");

		// UIButtonMessage calls its target by the string in functionName, so renaming CancelEvent
		// or BannerEvent breaks the click wiring without any compile error.
		UIButtonMessage aCancelBtn = this.AddComponent<UIButtonMessage>("CancelBtn");
		aCancelBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aCancelBtn.target = gameObject;
		aCancelBtn.functionName = "CancelEvent";
		TextMesh aCancelTxt = aCancelBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aCancelTxt);
		aCancelTxt.text = TUITextManager.Self.GetUIText(10);

		// There are fifteen slots, and each one gets an index from the sets 8–12, 15–19 and 25–29
		// along with its own sprite from the chain below.
		const int BannerCnt = 15;
		int aOrder = 8;
		int aCnt = 0;
		UIButtonMessage[] aOrderList = new UIButtonMessage[BannerCnt];
		UISprite[] aPicList = new UISprite[BannerCnt];
		MItem[] aItemList = new MItem[BannerCnt];

		for(int i=0; i<BannerCnt; i++){
			Transform aBannerUITemp = this.FindChild("BannerBtn_" + (i+1).ToString());
			if(aBannerUITemp == null){
				// A missing slot is copied from slot 0 and placed under the same parent with its
				// scale reset. Its MItem is read rather than added, so slot 0 must exist and
				// already carry one.
				aOrderList[i] = GBuild.BuildGameObject(aOrderList[0].gameObject).GetComponent<UIButtonMessage>();
				aOrderList[i].transform.parent = aOrderList[0].transform.parent;
				aOrderList[i].LocalScale(Vector3.one);
				aItemList[i] = aOrderList[i].GetComponent<MItem>();
			}
			else{
				aOrderList[i] = this.AddComponent<UIButtonMessage>("BannerBtn_" + (i+1).ToString());
				aItemList[i] = aOrderList[i].AddComponent<MItem>();
			}
			aOrderList[i].trigger = UIButtonMessage.Trigger.OnClick;
			aOrderList[i].target = gameObject;
			aOrderList[i].functionName = "BannerEvent";
			// Copies are renamed so that every slot carries the same BannerBtn_n name, whether it
			// was found or built.
			aOrderList[i].name = "BannerBtn_" + (i+1).ToString();
			aPicList[i] = aOrderList[i].GetComponent<UISprite>("Pic");

			if(i==0){
				aItemList[i].mIdx = 8;
				aPicList[i].spriteName = "Banner_3";
			}
			else if(i==1){
				aItemList[i].mIdx = 9;
				aPicList[i].spriteName = "Banner_6";
			}
			else if(i==2){
				aItemList[i].mIdx = 10;
				aPicList[i].spriteName = "Banner_7";
			}
			else if(i==3){
				aItemList[i].mIdx = 11;
				aPicList[i].spriteName = "Banner_8";
			}
			else if(i==4){
				aItemList[i].mIdx = 12;
				aPicList[i].spriteName = "Banner_9";
			}
			else if(i==5){
				aItemList[i].mIdx = 15;
				aPicList[i].spriteName = "Banner_10";
			}
			else if(i==6){
				aItemList[i].mIdx = 16;
				aPicList[i].spriteName = "Banner_11";
			}
			else if(i==7){
				aItemList[i].mIdx = 17;
				aPicList[i].spriteName = "Banner_12";
			}
			else if(i==8){
				aItemList[i].mIdx = 18;
				aPicList[i].spriteName = "Banner_13";
			}
			else if(i==9){
				aItemList[i].mIdx = 19;
				aPicList[i].spriteName = "Banner_14";
			}
			else if(i==10){
				aItemList[i].mIdx = 25;
				aPicList[i].spriteName = "Banner_20";
			}
			else if(i==11){
				aItemList[i].mIdx = 26;
				aPicList[i].spriteName = "Banner_21";
			}
			else if(i==12){
				aItemList[i].mIdx = 27;
				aPicList[i].spriteName = "Banner_22";
			}
			else if(i==13){
				aItemList[i].mIdx = 28;
				aPicList[i].spriteName = "Banner_23";
			}
			else if(i==14){
				aItemList[i].mIdx = 29;
				aPicList[i].spriteName = "Banner_24";
			}

			// aOrder follows the same sequence as mIdx: it starts at 8 and jumps from 13 to 15 and
			// from 20 to 25 below, so each slot is gated by its own index.
			if(TFileWeb.Self.IsOpen(aOrder)){
				aOrderList[i].gameObject.SetActive(true);
				// aCnt counts only visible banners, so closed ones leave no gap in the grid. The
				// grid has three columns 179 apart and rows 101 lower. For example, the fifth
				// visible banner has aCnt=4, which gives column 1 and row 1, so x = 79.88 and y =
				// 65.71.
				aOrderList[i].LocalPostion(new Vector3(-99.11993F+179*(aCnt%3), 166.7114F-101*(aCnt/3), -109.5061F));
				aCnt++;
			}
			else{
				aOrderList[i].gameObject.SetActive(false);
			}
			aOrder++;
			if(aOrder == 13){
				aOrder = 15;
			}
			else if(aOrder == 20){
				aOrder = 25;
			}
		}
		mAppearAnim = base.GetComponent<Animation>();
	}

	public void Free(){
		Destroy(base.gameObject);
	}

	/// <summary>
	/// Shows the shared black frame at z -200. CancelEvent hides it again and puts z back to 0.
	/// </summary>
	public void ToBanner(){
		TMainUIManger.Self.mUI.mBlackFrame.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.mBlackFrame.LocalPostion(new Vector3(-454.7236F, 670.0883F, -200F));
	}

	private void CancelEvent(){
		TMainUIManger.Self.mUI.mBlackFrame.gameObject.SetActive(false);
		TMainUIManger.Self.mUI.mBlackFrame.LocalPostion(new Vector3(-454.7236F, 670.0883F, 0F));
		OpenAnimation(true);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Indexes that IsGameUIOpen accepts go through the point-web request. All others are handed to
	/// the main UI's banner list handler, if the main UI exists.
	/// </summary>
	private void BannerEvent(GameObject iObj){
		int aOrder = iObj.GetComponent<MItem>().mIdx; 
		
		if(TFileWeb.Self.IsGameUIOpen(aOrder)){
			// If any of the five managers is missing, all five are initialised first, and
			// BuildPointWebUI then starts GetPoint itself.
			if(TPointWebManager.Self == null || TAutoSPGiftManager.Self == null || TSupplyGiftManager.Self == null || TPointActSpecialGiftManager.Self == null || TPointActDirectSendManager.Self == null){
				StartCoroutine(BuildPointWebUI());
			}
			else{
				StartCoroutine(GetPoint());
			}
		}
		else{
			if(TMainUIManger.Self != null){
				TMainUIManger.Self.mUI.BannerListBtnEvent(aOrder);
			}
		}
	}

	/// <summary>
	/// Runs the five manager Init coroutines one after another while connect indicator 1 is shown,
	/// then closes it and starts GetPoint.
	/// </summary>
	IEnumerator BuildPointWebUI(){
		TConnectManager.Self.Open(true, 1);
		yield return StartCoroutine(TPointActDirectSendManager.Init());
		yield return StartCoroutine(TPointActSpecialGiftManager.Init());
		yield return StartCoroutine(TSupplyGiftManager.Init());
		yield return StartCoroutine(TAutoSPGiftManager.Init());
		yield return StartCoroutine(TPointWebManager.Init());
		TConnectManager.Self.Open(false, 1);
		StartCoroutine(GetPoint());
	}

	/// <summary>
	/// Requests web URL 11 while connect indicator 0 is shown. A transport error, an empty body or
	/// a body containing "Error" shows text 200063 and closes the indicator. Otherwise the body is
	/// split on '|'. For example, 1|1|a|b|c opens the point web with a, b and c, and 2|n shows
	/// FailFactor(n). Any other first field shows text 200487 with that field appended.
	/// </summary>
	IEnumerator GetPoint(){
		TConnectManager.Self.Open(true, 0);
		string aUrl = TFileWeb.Self.GetWebUrl(11) + "&Order=1&Item=0";		
		WWW aWWW = new WWW(aUrl);
		Debug.Log(aWWW.url);

		yield return aWWW;

		string aError = string.Empty;
		if(aWWW.error != null && aWWW.error != string.Empty){
			aError = aWWW.error;			
			Debug.Log(aError);
			try{
				aWWW.Dispose();
			}
			catch{
			}
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200063), string.Empty, null);
			TConnectManager.Self.Open(false, 0);
			yield break;
		}

		if(aWWW.text.Contains("Error") || aWWW.text == string.Empty){
			TConnectManager.Self.Open(false, 0);
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200063), string.Empty, null);
			yield break;
		}

		TConnectManager.Self.Close();
		string[] aDataAy = aWWW.text.Split('|');		

		aError = string.Empty;
		switch(aDataAy[0]){
			case "1":
				switch(aDataAy[1]){
					case "1":
						TPointWebManager.Self.mUI.ToPointWeb(aDataAy[2], (aDataAy[3]), aDataAy[4]);
					break;
					default:
						Debug.Log("指令種類錯誤:" + aDataAy[1]);
					break;
				}
			break;
			case "2":
				FailFactor(aDataAy[1]);					
			break;
			default:
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200487) + "(" + aDataAy[0] + "錯誤)", string.Empty, null);
			break;
		}
	}

	/// <summary>
	/// Codes 0–11 each map to their own text, while 12–21 share one text with a WebNN suffix that
	/// names the code. Any other code leaves the message empty, but the box is still shown.
	/// </summary>
	public void FailFactor(string iFactor){
		string aWord = string.Empty;
		switch(iFactor){
			case "0":
   				aWord = TUITextManager.Self.GetUIText(310048);
			break;
			case "1":
   				aWord = TUITextManager.Self.GetUIText(310049);
			break;
			case "2":
   				aWord = TUITextManager.Self.GetUIText(310050);
			break;
			case "3":
   				aWord = TUITextManager.Self.GetUIText(310051);
			break;
			case "4":
   				aWord = TUITextManager.Self.GetUIText(310052);
			break;
			case "5":
   				aWord = TUITextManager.Self.GetUIText(310053);
			break;
			case "6":
   				aWord = TUITextManager.Self.GetUIText(310054);
			break;
			case "7":
   				aWord = TUITextManager.Self.GetUIText(310055);
			break;
			case "8":
   				aWord = TUITextManager.Self.GetUIText(310056);
			break;
			case "9":
   				aWord = TUITextManager.Self.GetUIText(310057);
			break;
			case "10":
   				aWord = TUITextManager.Self.GetUIText(310058);
			break;
			case "11":
   				aWord = TUITextManager.Self.GetUIText(310059);
			break;
			case "12":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web12";
			break;
			case "13":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web13";
			break;
			case "14":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web14";
			break;
			case "15":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web15";
			break;
			case "16":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web16";
			break;
			case "17":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web17";
			break;
			case "18":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web18";
			break;
			case "19":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web19";
			break;
			case "20":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web20";
			break;
			case "21":
   				aWord = TUITextManager.Self.GetUIText(200065) + "Web21";
			break;
		}
		MInfoBox.Self.ShowMessage(aWord, TUITextManager.Self.GetUIText(100009), null);
	}

	/// <summary>
	/// Init must have run first, because mAppearAnim is only assigned at the end of Init.
	/// </summary>
	public void OpenAnimation(bool iShow){
		mAppearAnim.enabled = iShow;
	}
}
