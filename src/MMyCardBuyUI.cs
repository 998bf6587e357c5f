/*
 * Builds a scrolling purchase list and sends the chosen entry to a transaction call. Init clones a
 * hidden template row into the drag panel: once as a text-only info box, then once per mInfos
 * entry as a clickable row tagged with its index. Clicking a row reaches OnBtnClick, which looks
 * up that index and passes the entry's price and name to MyCardConnector. ToMyCardList makes this
 * screen current and shows it, with a back button that leads to MyCardListToStore. Init must run
 * before CheckFirstPay or OnBtnClick, since both read mBtnAy.
 */
using UnityEngine;

public class MMyCardBuyUI : MBaseUI
{
	private GameObject mBannerBtn;
	private GameObject mBtnOrig;
	private GameObject mInfoBox;
	private UIDraggablePanel mDragPanel;
	private UIButtonMessage[] mBtnAy;
	
	/// <summary>
	/// Row order here is the on-screen order, top to bottom. Each row's index is stored in MItem.
	/// Price is the number sent to the transaction, and DisplayPrice is only shown after "$".
	/// </summary>
	private BtnInfo[] mInfos = new BtnInfo[]
	{
		new BtnInfo("53鑽石", "50", 50),
		new BtnInfo("168鑽石", "150", 150),
		new BtnInfo("336鑽石", "300", 300),
		new BtnInfo("403鑽石", "350", 350),
		new BtnInfo("480鑽石", "400", 400),
		new BtnInfo("540鑽石", "450", 450),
		new BtnInfo("600鑽石", "500", 500),
		new BtnInfo("1270鑽石", "1000", 1000),
		new BtnInfo("1460鑽石", "1150", 1150),
		new BtnInfo("2600鑽石", "2000", 2000),
		new BtnInfo("4000鑽石", "3000", 3000),
		new BtnInfo("6750鑽石", "5000", 5000),
	};

	public void Init()
	{
		mDragPanel = this.FindChild("Frame").GetComponent<UIDraggablePanel>();
		mBannerBtn = this.FindChild("Frame/Frame_Banner").gameObject;
		mBannerBtn.SetActive(false);
		mBtnOrig = this.FindChild("Frame/Frame").gameObject;
		mBtnOrig.FindChild("Label_1").gameObject.SetActive(false);
		mBtnOrig.FindChild("Label_2").gameObject.SetActive(false);
		mBtnOrig.FindChild("Word_Label_1").gameObject.SetActive(false);
		mBtnOrig.FindChild("Word_Label_2").gameObject.SetActive(false);
		// The template stays inactive and serves only as a source for clones, so it never shows as
		// a row itself.
		mBtnOrig.SetActive(false);

		// The info box reuses the template but hides every part except Word_Jewel and WoodFrame,
		// leaving a panel of plain text.
		mInfoBox = GBuild.BuildGameObject(mBtnOrig);
		mInfoBox.transform.parent = mDragPanel.transform;
		mInfoBox.transform.localPosition = mBtnOrig.transform.localPosition;
		mInfoBox.transform.localScale = mBtnOrig.transform.localScale;
		mInfoBox.FindChild("Bg").gameObject.SetActive(false);
		mInfoBox.FindChild("BuyBtn").gameObject.SetActive(false);
		mInfoBox.FindChild("Dress").gameObject.SetActive(false);
		mInfoBox.FindChild("InfoFrame_2").gameObject.SetActive(false);
		mInfoBox.FindChild("Pic").gameObject.SetActive(false);
		mInfoBox.FindChild("InfoFrame").gameObject.SetActive(false);
		mInfoBox.FindChild("Word_JewelNum").gameObject.SetActive(false);
		mInfoBox.FindChild("Word_CoinsNum").gameObject.SetActive(false);
		mInfoBox.FindChild("Word_Prize").gameObject.SetActive(false);
		// The frame is resized and moved so the five joined text lines below fit inside it.
		mInfoBox.FindChild("WoodFrame").localScale = new Vector3(616f, 200f, 1f);
		mInfoBox.FindChild("WoodFrame").localPosition = new Vector3(3f, -50f, 0f);
		TextMesh text_title = mInfoBox.FindChild("Word_Jewel").GetComponent<TextMesh>();
		TDynamicTextManager.Self.AddFont(text_title);
		text_title.text = 
			TUITextManager.Self.GetUIText(200644) + "\n"+
			TUITextManager.Self.GetUIText(200645) + "\n" +
			TUITextManager.Self.GetUIText(200646) + "\n" +
			TUITextManager.Self.GetUIText(200647) + "\n" +
			TUITextManager.Self.GetUIText(200648); 
		text_title.transform.localPosition = new Vector3(-240f, 22f, 0f);
		mInfoBox.SetActive(true);


		mBtnAy = new UIButtonMessage[mInfos.Length];
		for(int i = 0; i < mInfos.Length; ++i)
		{
			GameObject tNew = GBuild.BuildGameObject(mBtnOrig);
			tNew.transform.parent = mDragPanel.transform;
			// Rows start 540 below the panel origin and step 140 down each, so index 0 sits at y
			// -540 and index 2 at y -820.
			tNew.transform.localPosition = new Vector3(0f, -540f, 0f) + new Vector3(0f, -140f , 0f) * i;
			tNew.transform.localScale = mBtnOrig.transform.localScale;
			mBtnAy[i] = tNew.AddComponent<UIButtonMessage>();
			// The stored index is how OnBtnClick finds which mInfos entry was clicked.
			mBtnAy[i].AddComponent<MItem>().mIdx = i;
			mBtnAy[i].target = gameObject;
			mBtnAy[i].trigger = UIButtonMessage.Trigger.OnClick;
			// This string must match the handler's method name exactly, or clicks do nothing.
			mBtnAy[i].functionName = "OnBtnClick";
			TextMesh text = tNew.GetComponent<TextMesh>("Word_Prize");
			TDynamicTextManager.Self.AddFont(text);
			text.text = TUITextManager.Self.GetUIText(200146) + "$" + mInfos[i].DisplayPrice;
			TextMesh text2 = tNew.GetComponent<TextMesh>("Word_CoinsNum");
			TDynamicTextManager.Self.AddFont(text2);
			text2.text = string.Empty;
			TextMesh text3 = tNew.GetComponent<TextMesh>("Word_Jewel");
			TDynamicTextManager.Self.AddFont(text3);
			text3.text = mInfos[i].DisplayName.ToHtmlColor("#FFFF99");
			TextMesh text4 = tNew.GetComponent<TextMesh>("Word_JewelNum");
			TDynamicTextManager.Self.AddFont(text4);
			text4.text = string.Empty;
			tNew.SetActive(true);
		}
	}

	public void CheckFirstPay()//判斷廠商獎勵 如果有購買過就會把文字隱藏
	{
		// When the flag is not set, the rows are left unchanged.
		if(GMark.Is(GManData.mPlayer.KeepData.EverMark, EFlag.FirstMyCard))
		{
			for(int i = 0; i < mInfos.Length; ++i)
			{
				mBtnAy[i].FindChild("Label_1").gameObject.SetActive(false);
				mBtnAy[i].FindChild("Label_2").gameObject.SetActive(false);
				mBtnAy[i].FindChild("Word_Label_1").gameObject.SetActive(false);
				mBtnAy[i].FindChild("Word_Label_2").gameObject.SetActive(false);
			}
		}
	}
	
	private void OnBtnClick(GameObject iObj)
	{
		MItem item = iObj.GetComponent<MItem>();
		// mIdx was set from the same array, so it is always a valid index here.
		MyCardConnector.mSelf.MakeTransaction(mInfos[item.mIdx].Price, mInfos[item.mIdx].DisplayName);
	}
	
	public void Free()
	{
		Destroy(gameObject);
	}
	
	public void ToMyCardList()
	{
		// Setting mNowUI before Show makes this screen the current UI.
		TMainUIManger.Self.mUI.mNowUI = this;
		CheckFirstPay();
		Show();
		// The back button calls MyCardListToStore by name on this object; its label joins two UI
		// texts.
		TMainUIManger.Self.BackBtn("MyCardListToStore", gameObject, TUITextManager.Self.GetUIText(200418) + TUITextManager.Self.GetUIText(10295));
	}
	
	public void MyCardListToStore()
	{
		TMainUIManger.Self.mUI.mManID.gameObject.SetActive(false);
		TStoreManager.Self.mUI.gameObject.SetActive(true);
		this.UnShow();
		// Registers "ToStore" on the store object as its return target.
		TMainUIManger.Self.mUI.RetrunBack(TStoreManager.Self.mUI.gameObject, "ToStore");
	}
	
	private struct BtnInfo
	{
		public string	DisplayName;
		public string	DisplayPrice;
		public int		Price;

		/// <summary>
		/// The parameters map to fields by position: name is the shown label, count is the shown
		/// price, and num is the charged amount.
		/// </summary>
		public BtnInfo(string name, string count, int num)
		{
			DisplayName = name;
			DisplayPrice = count;
			Price = num;
		}
	}
}
