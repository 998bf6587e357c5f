/*
 * Builds and runs a paged points-exchange window: Init wires tab buttons and five pages, then
 * fills the special-gift, supply-gift, direct-send and auto-gift rows from manager tables, cloning
 * a template row for each extra entry. ToPointWeb must run before any exchange, because it loads
 * the current points and the per-gift exchange counts that the detail popup and exchange checks
 * read. A gift click stores a URL in mUrl and shows a confirmation box, whose OK callback runs
 * Exchange. Exchange sends the request and parses a pipe-separated reply. On success it lowers the
 * shown points locally and, for supply gifts, bumps that gift's exchange count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MPointWebUI : MonoBehaviour
{ 
    /// <summary>
    /// One row per supply gift. Element i is built from TSupplyGiftManager.Self.mData[i], and its
    /// MItem index is i.
    /// </summary>
    GameObject[] mPointGiftObj;
    /// <summary>
    /// Parsed from the web string in SetPoint. Exchange lowers it locally after a successful
    /// exchange, and the detail-page checks compare it against each gift's Point.
    /// </summary>
    int mNowPoint;
    int mTotalPoint;
    /// <summary>
    /// Holds one count per supply gift, in the order of the comma list given to ToPointWeb. It is
    /// indexed by mPointGiftIndex and by the item index in the server reply, so the list must be at
    /// least as long as the supply-gift table before a detail page opens.
    /// </summary>
    List<int> mExchangeNumber;
    TextMesh mNowPointText;
    TextMesh mTotalPointText;
    //滑頁，也就是頁面
    GameObject[] mPage;
    //滑動效果
    UIDraggablePanel[] mPageDrag;
    //選項按鈕底圖
    UISlicedSprite[] mInfoOptionPic;
    //頁數
    int mPageCount;
    //網址
    string mUrl;
    /// <summary>
    /// Detail popup for one supply gift. It stays hidden until SetPointGiftContent fills it, and
    /// PointGiftCancelEvent hides it again.
    /// </summary>
    GameObject mPointGiftContentPage;
    //滑頁的目前頁面
    int mPageIndex;
    //實體禮品的index
    int mPointGiftIndex;
    //各種圖的Atlas
    UIAtlas mSharingAtlas;
    UIAtlas mSharing_1Atlas;
    UIAtlas mSharingLanguageAtlas;
    UIAtlas mThingPicAtlas;
    //UI淡入淡出效果
    Animation mTitleAnim;
    Animation mPageAnim;
    //實體禮物頁
    TextMesh mGiftName;
    TextMesh mGiftNeedPoint;
    TextMesh mGiftMaxExchangeNumber;
    TextMesh mGiftNowExchangeNumber;
    //特殊禮物的按鈕資料
    MItem[] mMItem;
    #region 能用所需點數替代的物品名稱
	/// <summary>
	/// SetPic picks sprite names from this table by fixed position, so inserting or reordering
	/// entries shifts every kind that uses a later index. Index 18 is the placeholder for secret
	/// monsters.
	/// </summary>
	string[] mKindToGiftStr = {
		"BtnIconPic_0011",      //禮券(500點)
		"ThingPic_0012",        //木箱
		"ThingPic_0013",        //銀箱
		"ThingPic_0014",        //金箱
		"ThingPic_0015",        //白令石箱
		"ThingPic_0016",        //精靈石箱
		"STAPlusTool_0001",     //兌換券抽獎    
		"STAPlusTool_0002",     //兌換券1      
		"STAPlusTool_0003",     //兌換券2        
		"ThingPic_0002",        //道具提示小
		"ThingPic_0021",        //道具重生小
		"ThingPic_0005",        //經驗值攻略小
		"ThingPic_0001",        //策略地圖小
		"DayAward_1",           //報酬小
		"ThingPic_0006",        //怪物土地換庫存小
		"ThingPic_0045",        //部隊欄位解鎖小
		"ThingPic_0036",        //地雷鍛造小
		"ThingPic_0042",        //推薦碼修改
		"UnknowSolider"
	};
	#endregion
    #region 初始化
    /// <summary>
    /// Coroutine that must finish before ToPointWeb shows the window. It yields while gift pictures
    /// load, so any field it sets is unset until it completes. It ends with the window inactive.
    /// </summary>
    public IEnumerator Init()
    {
        // Starts empty so SetGiftNowExchangeNumber has a list to index. Before ToPointWeb fills
        // it, any index lookup into it fails.
        mExchangeNumber = new List<int>();
        mUrl = string.Empty;
        mPageIndex = 0;
        //圖的Atlas先設定完畢
        mSharingAtlas = this.GetComponent<UISlicedSprite>("PageAll/BgFrame").atlas;
        mSharing_1Atlas = this.GetComponent<UISprite>("PageAll/Page_4/Frame/Frame_2/Pic").atlas;
        mSharingLanguageAtlas = this.GetComponent<UISprite>("PageAll/Page_2/Frame/Frame/Pic").atlas;
        mThingPicAtlas = this.GetComponent<UISprite>("PageAll/Page_3/Frame/Frame/Pic/Pic").atlas;
        //怪物的圖片大小
        Vector3 aSoldierPicSize = new Vector3(0.9f, 0.9f, 0.9f);
        //做甚麼都行的Witch
        BoxCollider aMaskBox = this.AddComponent<BoxCollider>();
        // Gives the root object a large touch area, 1000 by 2000 units, offset from its centre.
        aMaskBox.size = new Vector3(1000, 2000, 1.0f);
        aMaskBox.center = new Vector3(100, 0, 150);
        //動畫
        mTitleAnim = this.GetComponent<Animation>("TitleFrame");
        mPageAnim = this.GetComponent<Animation>("PageAll");
        //返回按鈕
        UIButtonMessage aBackEvent = this.AddComponent<UIButtonMessage>("TitleFrame/BackBtn");
        // Clicking sends the BackEvent message to this object.
        aBackEvent.trigger = UIButtonMessage.Trigger.OnClick;
        aBackEvent.target = gameObject;
        aBackEvent.functionName = "BackEvent";
        UILabel aBackWord = aBackEvent.GetComponent<UILabel>("Word");
        aBackWord.text = TUITextManager.Self.GetUIText(5);
        //主標題
        TextMesh aTitleWord = this.GetComponent<TextMesh>("TitleFrame/Word");
        TDynamicTextManager.Self.AddFont(aTitleWord);
        aTitleWord.text = ((string)TUITextManager.Self.GetUIText(310008)).ToHtmlColor("#000000");
        //目前點數文字
        mNowPointText = this.GetComponent<TextMesh>("PageAll/Main/InfoFrame/Word_2");
        TDynamicTextManager.Self.AddFont(mNowPointText);
        mNowPointText.text = ((string)TUITextManager.Self.GetUIText(310010)).ToHtmlColor("#000000");
        //總點數文字
        mTotalPointText = this.GetComponent<TextMesh>("PageAll/Main/InfoFrame/Word_1");
        TDynamicTextManager.Self.AddFont(mTotalPointText);
        mTotalPointText.text = ((string)TUITextManager.Self.GetUIText(310009)).ToHtmlColor("#000000");
        #region 選項按鈕
        //選項按鈕的數量，因為按鈕會有風景一致的部份，所以直接固定數量5個，個別塑造
        int aInfoOptionCount = 5;
        mInfoOptionPic = new UISlicedSprite[aInfoOptionCount];
        UIButtonMessage[] aInfoOptionEvent = new UIButtonMessage[aInfoOptionCount];
        TextMesh[] aInfoText = new TextMesh[aInfoOptionCount];
        {
            // Each of the five tab buttons gets an MItem whose mIdx is its tab number.
            // InfoOptionEvent uses that number directly as the index into mPage, mPageDrag and
            // mInfoOptionPic. Tab 0 starts with the highlighted sprite to match mPageIndex 0.
            for (int i = 0; i < aInfoOptionCount; i++)
            {
                //按鈕事件
                aInfoOptionEvent[i] = this.AddComponent<UIButtonMessage>("PageAll/Main/Btn_" + (i + 1).ToString());
                aInfoOptionEvent[i].AddComponent<MItem>().mIdx = i;
                aInfoOptionEvent[i].trigger = UIButtonMessage.Trigger.OnClick;
                aInfoOptionEvent[i].target = gameObject;
                aInfoOptionEvent[i].functionName = "InfoOptionEvent";
                aInfoText[i] = aInfoOptionEvent[i].GetComponent<TextMesh>("Word");
                TDynamicTextManager.Self.AddFont(aInfoText[i]);
                mInfoOptionPic[i] = aInfoOptionEvent[i].GetComponent<UISlicedSprite>("Background");
                if (i == 0)
                {
                    mInfoOptionPic[i].spriteName = "InfoFrameBtn2";
                }
                else
                {
                    mInfoOptionPic[i].spriteName = "InfoFrameBtn";
                }
            }
        }
        aInfoText[0].text = TUITextManager.Self.GetUIText(310011);
        aInfoText[1].text = TUITextManager.Self.GetUIText(310012);
        aInfoText[2].text = TUITextManager.Self.GetUIText(310013);
        aInfoText[3].text = TUITextManager.Self.GetUIText(310014);
        aInfoText[4].text = TUITextManager.Self.GetUIText(310015);
        #endregion
        //一個頁面的東西都是一致的，但是內容會依頁面不同，所以給它一個按鈕事件，給按鈕時，隱藏其他頁面，開啟該頁，以達到轉頁效果
        mPageCount = 5;
        mPage = new GameObject[mPageCount];
        mPageDrag = new UIDraggablePanel[mPageCount];
        #region 活動規則
        //活動規則
        mPage[0] = this.FindChild("PageAll/Page_1").gameObject;
        mPageDrag[0] = this.GetComponent<UIDraggablePanel>("PageAll/Page_1");
        //活動規則頁面的大標題
        TextMesh aPage1Title = mPage[0].GetComponent<TextMesh>("Frame/Word");
        TDynamicTextManager.Self.AddFont(aPage1Title);
        aPage1Title.text = ((string)TUITextManager.Self.GetUIText(310019)).ToHtmlColor("#000000");
        //活動規則文字版面
        TextMesh aActMethod = mPage[0].GetComponent<TextMesh>("Frame/LineWord_1");
        TDynamicTextManager.Self.AddFont(aActMethod);
        aActMethod.text = TUITextManager.Self.GetUIText(310020) + "\n" + TUITextManager.Self.GetUIText(310021);

        // Counts newline characters in the rules text. When there are four or more, four are
        // subtracted, and the rest move the attention sprite and text 30 units down and stretch
        // the background 30 units each. Example: 6 newlines give 2, so the sprite's y becomes -377
        // - 60 = -437. Counts below four are used as they are.
        int aLineCount = 0;
        char[] aCharAy = aActMethod.text.ToCharArray();
        for (int i = 0; i < aCharAy.Length; i++)
        {
            if (aCharAy[i].ToString() == "\n")
            {
                aLineCount++;
            }
        }
        if (aLineCount >= 4)
        {
            aLineCount -= 4;
        }
        //活動注意事項圖
        UISprite aAttentionPic = this.GetComponent<UISprite>("PageAll/Page_1/Frame/LinePic_2");
        aAttentionPic.LocalPostion(new Vector3(2, -377 - 30 * aLineCount, -15));
        //活動注意事項
        TextMesh aActAttention = mPage[0].GetComponent<TextMesh>("Frame/LineWord_2");
        TDynamicTextManager.Self.AddFont(aActAttention);
        aActAttention.text = TUITextManager.Self.GetUIText(310022);
        aActAttention.gameObject.LocalPostion(new Vector3(-266.4103f, -442.7228f - 30 * aLineCount, -44.54624f));
        //活動規則底圖
        UISlicedSprite aBGPic = this.GetComponent<UISlicedSprite>("PageAll/Page_1/Frame/Bg");
        aBGPic.LocalScale(new Vector3(598.8912f, 842.4077f + 30 * aLineCount, 1.0f));
        //活動規則，是第一個頁面，所以開啟
        mPage[0].SetActive(true);
        #endregion
        #region 特殊禮物
        //特殊禮物
        mPage[1] = this.FindChild("PageAll/Page_2").gameObject;
        mPageDrag[1] = this.GetComponent<UIDraggablePanel>("PageAll/Page_2/Frame");
        //該類型的禮物個數
        int aSpecialGiftCount = 0;
        {
            // A special gift counts only when the Kind of its first DataAy entry is nonzero.
            for (int i = 0; i < TPointActSpecialGiftManager.Self.mData.Length; i++)
            {
                if (TPointActSpecialGiftManager.Self.mData[i].DataAy[0].Kind != 0)
                {
                    aSpecialGiftCount++;
                }
            }
        }
        // Keeps at least one slot, because mMItem[0] is assigned just below even when no special
        // gift exists.
        mMItem = new MItem[Mathf.Max(aSpecialGiftCount, 1)];
        //給主角的怪物圖先獨立處理
        //創造一個主角怪物圖組
        GameObject aMasterSoldierPic = new GameObject("MasterSoldierPic");
        aMasterSoldierPic.transform.parent = this.FindChild("PageAll");
        aMasterSoldierPic.LocalScale(Vector3.one);
        aMasterSoldierPic.LocalPostion(new Vector3(-206.4081f, -1538.071f, -39.23053f));
        //給主角怪物可以調整Witch的大小
        BoxCollider aSoldierBox = aMasterSoldierPic.AddComponent<BoxCollider>();
        aSoldierBox.size = new Vector3(100, 100, 1.0f);
        aSoldierBox.center = new Vector3(-10, 10, 0);
        //主角怪物需要事件
        UIButtonMessage aSoldierInfoEvent = aMasterSoldierPic.AddComponent<UIButtonMessage>();
        aSoldierInfoEvent.trigger = UIButtonMessage.Trigger.OnClick;
        aSoldierInfoEvent.target = gameObject;
        aSoldierInfoEvent.functionName = "SoldierInfoEvent";
        // The main button always stands for special gift 0. SpecialGiftEvent reads its mIdx of 0
        // to build the request.
        UIButtonMessage aSpecialGiftEvent = this.AddComponent<UIButtonMessage>("PageAll/Main/Btn");
        aSpecialGiftEvent.trigger = UIButtonMessage.Trigger.OnClick;
        aSpecialGiftEvent.target = gameObject;
        aSpecialGiftEvent.functionName = "SpecialGiftEvent";
        mMItem[0] = aSpecialGiftEvent.AddComponent<MItem>();
        mMItem[0].mIdx = 0;
        //先做主角的怪物圖
        //有可能為沒有可兌換IP的禮物喔
        if (aSpecialGiftCount != 0)
        {
            // Waits for the monster picture of entry 0, using its first ValueAy value, before the
            // text setup goes on. With no special gifts no picture is requested.
            yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(aMasterSoldierPic, TPointActSpecialGiftManager.Self.mData[0].DataAy[0].ValueAy[0]));
        }
        //怪物名稱，主角怪物的名稱
        TextMesh aSoldierName = this.GetComponent<TextMesh>("PageAll/Main/InfoFrame/Word_3");
        TDynamicTextManager.Self.AddFont(aSoldierName);
        if (aSpecialGiftCount != 0)
        {
            aSoldierName.text = GetGiftName(TPointActSpecialGiftManager.Self.mData[0].DataAy[0].Kind, TPointActSpecialGiftManager.Self.mData[0].DataAy[0].ValueAy[0]);
        }
        else
        {
            aSoldierName.text = string.Empty;
        }
        //兌換所需的點數
        TextMesh aNeedPoint = this.GetComponent<TextMesh>("PageAll/Main/Btn/Word");
        TDynamicTextManager.Self.AddFont(aNeedPoint);
        if (aSpecialGiftCount != 0)
        {
            aNeedPoint.text = TUITextManager.Self.GetUIText(310031) + TPointActSpecialGiftManager.Self.mData[0].Point;
        }
        else
        {
            aNeedPoint.text = string.Empty;
        }
        //注意事項
        TextMesh aReport = this.GetComponent<TextMesh>("PageAll/Main/InfoFrame/Word_4");
        TDynamicTextManager.Self.AddFont(aReport);
        if (aSpecialGiftCount != 0)
        {
            aReport.text = ((string)TUITextManager.Self.GetUIText(310016)).ToHtmlColor("#000000");
        }
        else
        {
            aReport.text = string.Empty;
        }

        //根據特殊禮物的數量做禮物兌換物品
        //需要先前一個，但是剩餘的總數需要-1
        if (aSpecialGiftCount > 1)
        {
            // Entry 0 is shown on the main panel, so only entries 1 and up get rows on page 2. Row
            // i shows mData[i + 1], and its MItem gets mIdx i + 1. Example: 3 special gifts give 2
            // rows, the second placed 130 units below the template.
            int aCount = aSpecialGiftCount - 1;
            GameObject[] aSpecialGiftObj = new GameObject[aCount];
            TextMesh[] aSpecialGiftName = new TextMesh[aCount];
            TextMesh[] aSpecialGiftPoint = new TextMesh[aCount];
            aSpecialGiftObj[0] = mPage[1].FindChild("Frame/Frame").gameObject;
            for (int i = 0; i < aCount; i++)
            {
                // Row 0 is the template taken from the prefab and receives new components. Later
                // rows are clones of it made after that, so they already carry the UIButtonMessage
                // and MItem and only need GetComponent.
                if (aSpecialGiftObj[i] == null)
                {
                    //複製第一個製作
                    aSpecialGiftObj[i] = GBuild.BuildGameObject(aSpecialGiftObj[0]);
                    aSpecialGiftObj[i].transform.parent = aSpecialGiftObj[0].transform.parent;
                    aSpecialGiftObj[i].LocalScale(Vector3.one);
                    //位置需要把y軸下移一段距離
                    Vector3 aPos = aSpecialGiftObj[0].transform.localPosition;
                    aSpecialGiftObj[i].LocalPostion(new Vector3(aPos.x, aPos.y - 130 * i, aPos.z));
                    aSpecialGiftEvent = aSpecialGiftObj[i].GetComponent<UIButtonMessage>("Btn");
                    mMItem[i + 1] = aSpecialGiftObj[i].GetComponent<MItem>("Btn");
                }
                else
                {
                    //直接製作
                    aSpecialGiftEvent = aSpecialGiftObj[i].AddComponent<UIButtonMessage>("Btn");
                    mMItem[i + 1] = aSpecialGiftObj[i].AddComponent<MItem>("Btn");
                }
                mMItem[i + 1].mIdx = i + 1;
                Transform aTran = aSpecialGiftObj[i].FindChild("SoldierPic");
                aSpecialGiftEvent.trigger = UIButtonMessage.Trigger.OnClick;
                aSpecialGiftEvent.target = gameObject;
                aSpecialGiftEvent.functionName = "SpecialGiftEvent";
                UISprite aPic = aSpecialGiftObj[i].GetComponent<UISprite>("Pic");
                aPic.atlas = mSharingAtlas;
                aPic.spriteName = "ThingPic_0024";
                aSpecialGiftName[i] = aSpecialGiftObj[i].GetComponent<TextMesh>("Word_1");
                TDynamicTextManager.Self.AddFont(aSpecialGiftName[i]);
                aSpecialGiftName[i].text = TUITextManager.Self.GetUIText(TPointActSpecialGiftManager.Self.mData[i + 1].DataAy[0].TextID);
                aSpecialGiftPoint[i] = aSpecialGiftObj[i].GetComponent<TextMesh>("Word_2");
                TDynamicTextManager.Self.AddFont(aSpecialGiftPoint[i]);
                aSpecialGiftPoint[i].text = TUITextManager.Self.GetUIText(310031) + TPointActSpecialGiftManager.Self.mData[i + 1].Point.ToString();
                TextMesh aExchangeWord = aSpecialGiftObj[i].GetComponent<TextMesh>("Btn/Word");
                TDynamicTextManager.Self.AddFont(aExchangeWord);
                aExchangeWord.text = TUITextManager.Self.GetUIText(310027);
            }
        }
        //特殊禮物，一開始關閉
        mPage[1].SetActive(false);
        #endregion
        #region 實體道具
        //實體道具
        mPage[2] = this.FindChild("PageAll/Page_3").gameObject;
        mPageDrag[2] = this.GetComponent<UIDraggablePanel>("PageAll/Page_3/Frame");
        //IP數量
        int aPointGiftCount = 0;
        //該類型的禮物個數且為沒有公會資訊的禮物
        int aMaxCount = 0;
        {
            // Counts supply gifts whose first DataAy entry has a nonzero Kind. That count sets how
            // many grid cells are built.
            for (int i = 0; i < TSupplyGiftManager.Self.mData.Length; i++)
            {
                if (TSupplyGiftManager.Self.mData[i].DataAy[0].Kind != 0)
                {
                    aMaxCount++;
                }
            }
        }
        mPointGiftObj = new GameObject[aMaxCount];
        // The template cell is looked up only when at least one supply gift exists. Otherwise the
        // loop below does not run.
        if (aMaxCount > 0)
        {
            mPointGiftObj[0] = mPage[2].FindChild("Frame/Frame").gameObject;
        }
        {
            for (int i = 0; i < aMaxCount; i++)
            {
                UIButtonMessage aPointGiftEvent;
                // Clones copy the components added to cell 0 in the first pass, so only the MItem
                // index is rewritten. That index is what PointGiftEvent stores in mPointGiftIndex.
                if (mPointGiftObj[i] == null)
                {
                    //複製第一個製作
                    mPointGiftObj[i] = GBuild.BuildGameObject(mPointGiftObj[0]);
                    mPointGiftObj[i].transform.parent = mPointGiftObj[0].transform.parent;
                    mPointGiftObj[i].LocalScale(Vector3.one);
                    aPointGiftEvent = mPointGiftObj[i].GetComponent<UIButtonMessage>();
                    mPointGiftObj[i].GetComponent<MItem>().mIdx = i;
                }
                else
                {
                    //直接製作
                    aPointGiftEvent = mPointGiftObj[i].AddComponent<UIButtonMessage>();
                    mPointGiftObj[i].AddComponent<MItem>().mIdx = i;
                }
                //排版位置
                mPointGiftObj[i].LocalPostion(new Vector3((-240 + 120 * (aPointGiftCount % 5)), (70 - 120 * (aPointGiftCount / 5)), 0));
                Transform aTran = mPointGiftObj[i].FindChild("SoldierPic");
                //怪物圖的遊戲物件取得，但是如果怪物圖在實體資料的部份已經做成圖的話，就要把怪物圖的部份先做成空框框，等需要時才塞入圖
                GameObject aSoldierPic;
                // Cell 0 may lack a SoldierPic child, so an empty holder is created. Clones made
                // afterwards copy that holder, so FindChild finds it on them.
                if (aTran == null)
                {
                    aSoldierPic = new GameObject("SoldierPic");
                    aSoldierPic.transform.parent = mPointGiftObj[i].transform;
                    aSoldierPic.LocalScale(Vector3.one);
                    aSoldierPic.LocalPostion(new Vector3(8.986435f, -9.17572f, 0f));
                }
                else
                {
                    aSoldierPic = aTran.gameObject;
                }
                aPointGiftEvent.trigger = UIButtonMessage.Trigger.OnClick;
                aPointGiftEvent.target = gameObject;
                aPointGiftEvent.functionName = "PointGiftEvent";
                //觸碰Witch調整
                mPointGiftObj[i].GetComponent<BoxCollider>().size = new Vector3(120.0f, 120.0f, 1.0f);
                // Page 3 tells SetPic that the sprite lives at Pic/Pic under the cell. Each cell
                // waits for its picture before the next cell is built.
                yield return StartCoroutine(SetPic(aSoldierPic, TSupplyGiftManager.Self.mData[i].DataAy[0].Kind,
                                                TSupplyGiftManager.Self.mData[i].DataAy[0].ValueAy[0],
                                                TSupplyGiftManager.Self.mData[i].DataAy[0].ValueAy[1],
                                                TSupplyGiftManager.Self.mData[i].DataAy[0].ValueAy[2],
                                                3));
                // Always equals i at this point, and it drives the grid position above.
                aPointGiftCount++;
            }
        }
        //滑頁，一開始關閉
        mPage[2].SetActive(false);
        #endregion
        #region 實體兌換
        //實體兌換
        mPointGiftContentPage = this.FindChild("PageAll/Page_3_1").gameObject;
        //按鈕事件
        UIButtonMessage aPointGiftExchangeEvent = mPointGiftContentPage.AddComponent<UIButtonMessage>("CancelBtn");
        aPointGiftExchangeEvent.trigger = UIButtonMessage.Trigger.OnClick;
        aPointGiftExchangeEvent.target = gameObject;
        aPointGiftExchangeEvent.functionName = "PointGiftExchangeEvent";
        UIButtonMessage aPointGiftCancelEvent = mPointGiftContentPage.AddComponent<UIButtonMessage>("OkBtn");
        aPointGiftCancelEvent.trigger = UIButtonMessage.Trigger.OnClick;
        aPointGiftCancelEvent.target = gameObject;
        aPointGiftCancelEvent.functionName = "PointGiftCancelEvent";
        //封印聯點器
        BoxCollider aBGBox = mPointGiftContentPage.AddComponent<BoxCollider>("Bg_2");
        aBGBox.center = new Vector3(0.5f, -0.5f, 0);
        //文字
        TextMesh aText = mPointGiftContentPage.GetComponent<TextMesh>("Word_Title");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ((string)TUITextManager.Self.GetUIText(310063)).ToHtmlColor("#000000");
        aText = mPointGiftContentPage.GetComponent<TextMesh>("Word_1");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310028);
        aText = mPointGiftContentPage.GetComponent<TextMesh>("Word_2");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310029);
        aText = mPointGiftContentPage.GetComponent<TextMesh>("Word_3");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310064);
        aText = mPointGiftContentPage.GetComponent<TextMesh>("CancelBtn/Word");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310027);
        aText = mPointGiftContentPage.GetComponent<TextMesh>("OkBtn/Word");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(10);
        //禮物兌換遊戲物件
        mGiftName = mPointGiftContentPage.GetComponent<TextMesh>("Word_Name");
        // The four value fields start empty and are filled by SetPointGiftContent each time a cell
        // is clicked.
        TDynamicTextManager.Self.AddFont(mGiftName);
        mGiftName.text = string.Empty;
        mGiftNeedPoint = mPointGiftContentPage.GetComponent<TextMesh>("Word_4");
        TDynamicTextManager.Self.AddFont(mGiftNeedPoint);
        mGiftNeedPoint.text = string.Empty;
        mGiftMaxExchangeNumber = mPointGiftContentPage.GetComponent<TextMesh>("Word_5");
        TDynamicTextManager.Self.AddFont(mGiftMaxExchangeNumber);
        mGiftMaxExchangeNumber.text = string.Empty;
        mGiftNowExchangeNumber = mPointGiftContentPage.GetComponent<TextMesh>("Word_6");
        TDynamicTextManager.Self.AddFont(mGiftNowExchangeNumber);
        mGiftNowExchangeNumber.text = string.Empty;
        //兌換頁，一開始關閉
        mPointGiftContentPage.SetActive(false);
        #endregion
        #region 直購禮包
        //直購禮包
        mPage[3] = this.FindChild("PageAll/Page_4").gameObject;
        mPageDrag[3] = this.GetComponent<UIDraggablePanel>("PageAll/Page_4/Frame");
        //直購禮包
        //indexAr一個，因為是其他人一月就購買的禮包，全球玩家共用
        //indexAr二個，因為是玩家登入時獲得的禮包，各玩家只有一個禮物
        //indexAr三個，因為是當購買禮物時，可額外獲得的禮包，購買者，專屬案件購買
        //公會直購禮包
        int aCount1 = TPointActDirectSendManager.Self.mData.Length;
        int aCount2 = 0;
        {
            for (int i = 0; i < aCount1; i++)
            {
                if (TPointActDirectSendManager.Self.mData[i].IsOpen == 1)
                {
                    aCount2++;
                }
            }
        }

        if (aCount2 > 0)
        {
            GameObject[] aDirectSendObj = new GameObject[aCount2];
            // Same template-and-clone pattern as the other pages. Each clone is placed 140 units
            // below the template per index. Example: row 2 sits 280 units lower.
            aDirectSendObj[0] = mPage[3].FindChild("Frame/Frame_0").gameObject;
            for (int i = 0; i < aCount2; i++)
            {
                if (aDirectSendObj[i] == null)
                {
                    //複製第一個製作
                    aDirectSendObj[i] = GBuild.BuildGameObject(aDirectSendObj[0]);
                    aDirectSendObj[i].transform.parent = aDirectSendObj[0].transform.parent;
                    Vector3 aPos = aDirectSendObj[0].transform.localPosition;
                    aDirectSendObj[i].LocalPostion(new Vector3(aPos.x, aPos.y - 140 * i, aPos.z));
                    aDirectSendObj[i].LocalScale(Vector3.one);
                }
                //[公會禮物]、[活動禮物]、[登場禮物]
                TextMesh aText1 = mPage[3].GetComponent<TextMesh>("Frame/Aframe/Word");
                TDynamicTextManager.Self.AddFont(aText1);
                aText1.text = ((string)TUITextManager.Self.GetUIText(310067)).ToHtmlColor("#000000");
                //禮物
                aText1 = aDirectSendObj[i].GetComponent<TextMesh>("Word_2");
                TDynamicTextManager.Self.AddFont(aText1);
                aText1.text = TUITextManager.Self.GetUIText(TPointActDirectSendManager.Self.mData[i].NameID);
                //所需的點數
                aText1 = aDirectSendObj[i].GetComponent<TextMesh>("Word_4");
                TDynamicTextManager.Self.AddFont(aText1);
                aText1.text = TUITextManager.Self.GetUIText(310031) + ":" + TPointActDirectSendManager.Self.mData[i].PointNeed.ToString();
                //購買帳號日
                aText1 = aDirectSendObj[i].GetComponent<TextMesh>("Word_3");
                TDynamicTextManager.Self.AddFont(aText1);
                aText1.text = TUITextManager.Self.GetUIText(TPointActDirectSendManager.Self.mData[i].DateID);
                Transform aTran1 = aDirectSendObj[i].FindChild("SoldierPic");
                //怪物圖的遊戲物件取得，但是如果怪物圖在實體資料的部份已經做成圖的話，就要把怪物圖的部份先做成空框框，等需要時才塞入圖
                GameObject aSoldierPic1;
                if (aTran1 == null)
                {
                    aSoldierPic1 = new GameObject("SoldierPic");
                    aSoldierPic1.transform.parent = mPage[3].FindChild("Frame/Frame_0");
                    aSoldierPic1.LocalScale(aSoldierPicSize);
                    aSoldierPic1.LocalPostion(new Vector3(-213.4567f, -75.61167f, 0.0f));
                }
                else
                {
                    aSoldierPic1 = aTran1.gameObject;
                }
                // Page 4 makes SetPic use the Pic sprite directly under the row. IsSecretSoldier
                // lets a monster gift show the placeholder sprite instead of the monster.
                yield return StartCoroutine(SetPic(aSoldierPic1,
                    TPointActDirectSendManager.Self.mData[i].Kind,
                    TPointActDirectSendManager.Self.mData[i].ValueAy[0],
                    TPointActDirectSendManager.Self.mData[i].ValueAy[1],
                    TPointActDirectSendManager.Self.mData[i].ValueAy[2],
                    4,
                    TPointActDirectSendManager.Self.mData[i].IsSecretSoldier));
            }
        }
        else
        {
            // With no open direct-send entries, the section header and the template row are
            // hidden.
            mPage[3].FindChild("Frame/Aframe").gameObject.SetActive(false);
            mPage[3].FindChild("Frame/Frame_0").gameObject.SetActive(false);
        }

        //自動分配時間禮物數量
        int aAutoGiftCount = 0;
        {
            // Auto gifts count only when their own Kind is nonzero. Unlike the other tables, this
            // one has no DataAy level.
            for (int i = 0; i < TAutoSPGiftManager.Self.mData.Length; i++)
            {
                if (TAutoSPGiftManager.Self.mData[i].Kind != 0)
                {
                    aAutoGiftCount++;
                }
            }
        }
        //[自動領取獎勵]
        if (aAutoGiftCount == 0)
        {
            mPage[3].FindChild("Frame/Frame_2").gameObject.SetActive(false);
        }
        else
        {
            GameObject[] aAutoGiftObj = new GameObject[aAutoGiftCount];
            TextMesh[] aAutoGiftName = new TextMesh[aAutoGiftCount];
            TextMesh[] aAutoGiftPoint = new TextMesh[aAutoGiftCount];
            aAutoGiftObj[0] = mPage[3].FindChild("Frame/Frame_2").gameObject;
            // Moves the auto-gift block and the divider (Frame_1) to fit the direct-send rows
            // above. With none, both are placed at fixed positions (140 * 0 adds nothing).
            // Otherwise both move down by 140 per extra row. Example: 3 direct-send rows move them
            // 280 units down.
            if (aCount2 == 0)
            {
                aAutoGiftObj[0].LocalPostion(new Vector3(aAutoGiftObj[0].transform.localPosition.x, -66.9312f - 140 * aCount2, aAutoGiftObj[0].transform.localPosition.z));
                //[分隔線]
                mPage[3].FindChild("Frame/Frame_1").gameObject.LocalPostion(new Vector3(0, 54.20767f - 140 * aCount2, 0));
            }
            else
            {
                aAutoGiftObj[0].LocalPostion(new Vector3(aAutoGiftObj[0].transform.localPosition.x,
                    aAutoGiftObj[0].transform.localPosition.y - 140 * (aCount2 - 1), aAutoGiftObj[0].transform.localPosition.z));
                GameObject aFrame_1 = mPage[3].FindChild("Frame/Frame_1").gameObject;
                aFrame_1.LocalPostion(new Vector3(aFrame_1.transform.localPosition.x,
                    aFrame_1.transform.localPosition.y - 140 * (aCount2 - 1), aFrame_1.transform.localPosition.z));
            }
            // Rows stack 130 units apart, measured from the template's position after the shift
            // above. The template is row 0 and is left where it is.
            for (int i = 0; i < aAutoGiftCount; i++)
            {
                if (aAutoGiftObj[i] == null)
                {
                    //複製第一個製作
                    aAutoGiftObj[i] = GBuild.BuildGameObject(aAutoGiftObj[0]);
                    aAutoGiftObj[i].transform.parent = aAutoGiftObj[0].transform.parent;
                }
                aAutoGiftObj[i].LocalScale(Vector3.one);
                Vector3 aPos = aAutoGiftObj[0].transform.localPosition;
                aAutoGiftObj[i].LocalPostion(new Vector3(aPos.x, aPos.y - 130 * i, aPos.z));
                Transform aTran = aAutoGiftObj[i].FindChild("SoldierPic");
                //怪物圖的遊戲物件取得，但是如果怪物圖在實體資料的部份已經做成圖的話，就要把怪物圖的部份先做成空框框，等需要時才塞入圖
                GameObject aSoldierPic;
                if (aTran == null)
                {
                    aSoldierPic = new GameObject("SoldierPic");
                    aSoldierPic.transform.parent = aAutoGiftObj[i].transform;
                    aSoldierPic.LocalScale(aSoldierPicSize);
                    aSoldierPic.LocalPostion(new Vector3(-213.4567f, -4.471130f, 0.0f));
                }
                else
                {
                    aSoldierPic = aTran.gameObject;
                }
                // Page 4 means the picture sprite is the Pic child directly under the row.
                yield return StartCoroutine(SetPic(aSoldierPic,
                    TAutoSPGiftManager.Self.mData[i].Kind,
                    TAutoSPGiftManager.Self.mData[i].ValueAy[0],
                    TAutoSPGiftManager.Self.mData[i].ValueAy[1],
                    TAutoSPGiftManager.Self.mData[i].ValueAy[2],
                    4));

                //[禮物名稱]
                aAutoGiftName[i] = aAutoGiftObj[i].GetComponent<TextMesh>("Word_1");
                TDynamicTextManager.Self.AddFont(aAutoGiftName[i]);
                aAutoGiftName[i].text = TUITextManager.Self.GetUIText(TAutoSPGiftManager.Self.mData[i].TextID);
                //[需要的點數]
                aAutoGiftPoint[i] = aAutoGiftObj[i].GetComponent<TextMesh>("Word_2");
                TDynamicTextManager.Self.AddFont(aAutoGiftPoint[i]);
                aAutoGiftPoint[i].text = TUITextManager.Self.GetUIText(310031) + TAutoSPGiftManager.Self.mData[i].NeedPT.ToString();
                // Sets the row's Pic sprite to 100 by 100.
                aAutoGiftObj[i].FindChild("Pic").gameObject.LocalScale(new Vector3(100, 100, 1));
            }
        }
        //注意事項
        aText = mPage[3].GetComponent<TextMesh>("Frame/Frame_1/Word");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ((string)TUITextManager.Self.GetUIText(310023)).ToHtmlColor("#000000");
        //直購禮包，一開始關閉
        mPage[3].gameObject.SetActive(false);
        #endregion
        #region 兌換方法
        //兌換方法
        mPage[4] = this.FindChild("PageAll/Page_5").gameObject;
        mPageDrag[4] = this.GetComponent<UIDraggablePanel>("PageAll/Page_5");
        //遊戲幣
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_Title_1");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ((string)TUITextManager.Self.GetUIText(310032)).ToHtmlColor("#000000");
        aText = mPage[4].GetComponent<TextMesh>("Frame/Frame/Word_Title_1");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ((string)TUITextManager.Self.GetUIText(310033)).ToHtmlColor("#FFFF66");
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_1");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310040);
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_2");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310041);
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_3");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310042);
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_4");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310043);
        //實體物品
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_Title_2");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ((string)TUITextManager.Self.GetUIText(310034)).ToHtmlColor("#000000");
        aText = mPage[4].GetComponent<TextMesh>("Frame/Frame/Word_Title_2");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ((string)TUITextManager.Self.GetUIText(310035)).ToHtmlColor("#FFFF66");
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_5");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310036);
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_6");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310037);
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_7");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(310038);
        //注意事項
        aText = mPage[4].GetComponent<TextMesh>("Frame/Word_8");
        TDynamicTextManager.Self.AddFont(aText);
        aText.alignment = TextAlignment.Left;
        // Chooses a width for ToNewline by language code: 60 for EN, 100 for TAI, and 48 for KR
        // and every other code.
        if (CSystem.cLanguage == "EN")
        {
            aText.text = TUITextManager.Self.GetUIText(310039).ToHtmlColor("#003300").ToNewline(60);
        }
        else if (CSystem.cLanguage == "TAI")
        {
            aText.text = TUITextManager.Self.GetUIText(310039).ToHtmlColor("#003300").ToNewline(100);
        }
        else if (CSystem.cLanguage == "KR")
        {
            aText.text = TUITextManager.Self.GetUIText(310039).ToHtmlColor("#003300").ToNewline(48);
        }
        else
        {
            aText.text = TUITextManager.Self.GetUIText(310039).ToHtmlColor("#003300").ToNewline(48);
        }
        //兌換方法，一開始關閉
        mPage[4].SetActive(false);
        #endregion

        //點數交換視窗開啟後，可以聯動回其他視窗
        //沒有這個視窗，就沒有東西
        gameObject.SetActive(false);
        // Init leaves the window inactive and shifted 1000 units on x. ToPointWeb later changes
        // only z before activating it.
        transform.Translate(-1000, 0, 0);
    }
    #endregion

	public void Free()
	{
		// Destroys the whole window object, including the rows cloned during Init.
		Destroy (this.gameObject);
	}
    //有網路存在才會有這個事件
    //起始值為0，小網路網址使用
    //從網址取得，現有點數、總點數及兌換組數
    public void ToPointWeb(string iNowPoint, string iTotalPoint, string iExchangeNumber)
    {
        // Points and counts must be stored before the window is shown, because the detail popup
        // and exchange checks read them. The window is then pushed to z -500 and activated.
        SetPoint(iNowPoint, iTotalPoint, iExchangeNumber);
        //打開視窗
        //因為點數兌換視窗會晚一點開啟，所以當開啟時，會先開啟到後面
        gameObject.LocalPostion(new Vector3(transform.localPosition.x, transform.localPosition.y, -500));
        gameObject.SetActive(true);
    }
    #region 從網頁那取得的資料
    void SetPoint(string iNowPoint, string iTotalPoint, string iExchangeNumber)
    {
        // mNowPoint and mTotalPoint come from the extension ToInt. The total-points label shows
        // the raw string rather than the parsed number.
        mNowPoint = iNowPoint.ToInt();
        SetNowPoint();
        mTotalPoint = iTotalPoint.ToInt();
        mTotalPointText.text = (TUITextManager.Self.GetUIText(310009) + iTotalPoint).ToHtmlColor("#000000");
        // Example: "1,0,3" yields counts 1, 0 and 3 for supply gifts 0, 1 and 2. An empty string
        // still splits into one element.
        string[] aAy = iExchangeNumber.Split(',');
        if (mExchangeNumber != null)
        {
            // Clearing first keeps repeated ToPointWeb calls from appending to old counts.
            mExchangeNumber.Clear();
        }
        for (int i = 0; i < aAy.Length; i++)
        {
            if (mExchangeNumber == null)
            {
                mExchangeNumber = new List<int>();
            }
            mExchangeNumber.Add(aAy[i].ToInt());
        }
    }
    void SetNowPoint()
    {
        mNowPointText.text = (TUITextManager.Self.GetUIText(310010) + mNowPoint).ToHtmlColor("#000000");
    }
    #endregion
    #region 事件
    private void BackEvent()
    {
        // Turns back on the title and page animations that OpenSoldierInfoList switches off, then
        // hides the window.
        mTitleAnim.enabled = true;
        mPageAnim.enabled = true;
        gameObject.SetActive(false);
    }

    private void InfoOptionEvent(GameObject iObj)
    {
        int aIdx = iObj.GetComponent<MItem>().mIdx;
        // Clicking the current tab does nothing. Otherwise the old page is hidden and
        // unhighlighted, the new one is shown with its scroll reset, and mPageIndex records it.
        if (mPageIndex != aIdx)
        {
            mPage[mPageIndex].SetActive(false);
            mInfoOptionPic[mPageIndex].spriteName = "InfoFrameBtn";
            mPage[aIdx].SetActive(true);
            mPageDrag[aIdx].ResetPosition();
            mInfoOptionPic[aIdx].spriteName = "InfoFrameBtn2";
            mPageIndex = aIdx;
        }
    }

    private void SpecialGiftEvent(GameObject iObj)
    {
        int aIndex = iObj.GetComponent<MItem>().mIdx;
        // Order=2 marks a special-gift exchange, and Item is the row's mIdx, which indexes
        // TPointActSpecialGiftManager.Self.mData. Exchange sends mUrl later, so the last gift
        // clicked before OK is the one requested.
        mUrl = TFileWeb.Self.GetWebUrl(11).ToString() + "&Order=2" + "&Item=" + aIndex.ToString();
        string aMsg=string.Format(TUITextManager.Self.GetUIText(310024)
                               ,TUITextManager.Self.GetUIText(TPointActSpecialGiftManager.Self.mData[aIndex].DataAy[0].TextID));
        // OkBtnEvent is passed as the confirm callback, so Exchange runs only if the user accepts.
        MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn
                                               ,TUITextManager.Self.GetUIText(100001) //標題 = 注意事項
                                               ,TUITextManager.Self.GetUIText(100002)//標題 = 取消
                                               ,string.Empty,
                                               aMsg,
                                               this.OkBtnEvent));
    }

    private void PointGiftEvent(GameObject iObj)
    {
        // Stores the cell index that every detail, check and exchange method reads until another
        // cell is clicked.
        mPointGiftIndex = iObj.GetComponent<MItem>().mIdx;
        StartCoroutine(SetPointGiftContent());
    }

    IEnumerator SetPointGiftContent()
    {
        // Fills the popup from the supply gift at mPointGiftIndex, then loads its picture. The
        // popup becomes visible only after the picture coroutine finishes.
        mGiftName.text = TUITextManager.Self.GetUIText(TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].TextID);
        mGiftNeedPoint.text = TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].Point.ToString();
        // A BuyCountLimit of 0 shows text 310030 instead of a number. SwitchBtnDark and
        // PointGiftExchangeEvent likewise skip the limit check when it is 0.
        if (TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].BuyCountLimit == 0)
        {
            mGiftMaxExchangeNumber.text = TUITextManager.Self.GetUIText(310030);
        }
        else
        {
            mGiftMaxExchangeNumber.text = TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].BuyCountLimit.ToString();
        }
        SetGiftNowExchangeNumber();
        // The popup keeps a single SoldierPic holder. It is created on first use and reused for
        // every gift shown later.
        Transform aTran = mPointGiftContentPage.FindChild("SoldierPic");
        GameObject aSoldierPic;
        if (aTran == null)
        {
            aSoldierPic = new GameObject("SoldierPic");
            aSoldierPic.transform.parent = mPointGiftContentPage.transform;
            aSoldierPic.LocalScale(Vector3.one);
            aSoldierPic.LocalPostion(new Vector3(-196.0452f, 10.20508f, -923.6638f));
        }
        else
        {
            aSoldierPic = aTran.gameObject;
        }
        yield return StartCoroutine(SetPic(aSoldierPic, 
                                            TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].Kind, 
                                            TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].ValueAy[0], 
                                            TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].ValueAy[1], 
                                            TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].ValueAy[2],
                                            3));
        // The exchange button state is refreshed against the current points and count just before
        // the popup is shown.
        SwitchBtnDark();
        mPointGiftContentPage.SetActive(true);
    }

    void SetGiftNowExchangeNumber()
    {
        // Reads the count for the selected gift. It fails if ToPointWeb supplied fewer counts than
        // there are supply gifts.
        mGiftNowExchangeNumber.text = mExchangeNumber[mPointGiftIndex].ToString();
    }

    /// <summary>
    /// 檢查兌換按鈕是否為可用來開啟黑暗按鈕
    /// </summary>
    void SwitchBtnDark()
    {
        // Greys the exchange button to 0.35 and its text to grey when points are short, or when a
        // nonzero limit has been reached. Example: limit 2 with count 2 greys it, and so does
        // count 1 with fewer points than Point. Otherwise it is restored to white.
        UISlicedSprite aBtnBG = mPointGiftContentPage.GetComponent<UISlicedSprite>("CancelBtn/Background");
        TextMesh aBtnText = mPointGiftContentPage.GetComponent<TextMesh>("CancelBtn/Word");
        //點數不足
        if (mNowPoint < TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].Point)
        {
            aBtnBG.color = new Color(0.35f, 0.35f, 0.35f);
            aBtnText.text = (string)TUITextManager.Self.GetUIText(310027).ToHtmlColor("#808080");
        }
        //超過兌換次數
        else if (TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].BuyCountLimit != 0 && mExchangeNumber[mPointGiftIndex] >= TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].BuyCountLimit)
        {
            aBtnBG.color = new Color(0.35f, 0.35f, 0.35f);
            aBtnText.text = (string)TUITextManager.Self.GetUIText(310027).ToHtmlColor("#808080");
        }
        else
        {
            aBtnBG.color = new Color(1.0f, 1.0f, 1.0f);
            aBtnText.text = (string)TUITextManager.Self.GetUIText(310027).ToHtmlColor("#ffffff");
        }
    }

    /// <summary>
    /// 顯示禮物物品的兌換事件
    /// </summary>
    void PointGiftExchangeEvent()
    {
        // Repeats the SwitchBtnDark tests, so clicking a greyed button just returns without a
        // request.
        if (mNowPoint < TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].Point)
        {
            return;
        }
        if (TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].BuyCountLimit != 0 && mExchangeNumber[mPointGiftIndex] >= TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].BuyCountLimit)
        {
            return;
        }
        // Order=3 marks a supply-gift exchange, and Item is the cell index.
        mUrl = TFileWeb.Self.GetWebUrl(11).ToString() + "&Order=3" + "&Item=" + mPointGiftIndex.ToString();

        string aMsg=string.Format(TUITextManager.Self.GetUIText(310024)
                                  ,GetGiftName(TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].Kind
                                  ,TSupplyGiftManager.Self.mData[mPointGiftIndex].DataAy[0].ValueAy[0]));
        MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn
                                               ,TUITextManager.Self.GetUIText(100001) //標題 = 注意事項
                                               ,TUITextManager.Self.GetUIText(100002)//標題 = 取消
                                               ,string.Empty,
                                               aMsg,
                                               this.OkBtnEvent));
    }

    /// <summary>
    /// 關閉物品兌換
    /// </summary>
    void PointGiftCancelEvent()
    {
        // Only hides the popup. mPointGiftIndex keeps its value until the next cell click.
        mPointGiftContentPage.SetActive(false);
    }
    /// <summary>
    /// 開始進行兌換
    /// </summary>
    void OkBtnEvent()
    {
        // Runs as the confirm callback of the info box. It sends whatever mUrl was last set by
        // SpecialGiftEvent or PointGiftExchangeEvent.
        StartCoroutine(Exchange());
    }

    IEnumerator Exchange()
    {
        // Turns on the connection indicator with mode 3. Each exit path below turns it off again,
        // either with Open(false, 3) or with Close().
        TConnectManager.Self.Open(true, 3);
        WWW aWWW = new WWW(mUrl);
        Debug.Log(aWWW.url);
        yield return aWWW;
        string aError = string.Empty;
        //網頁異常
        if (aWWW.error != null && aWWW.error != string.Empty)
        {
            aError = aWWW.error;
            Debug.Log(aError);
            try
            {
                aWWW.Dispose();
            }
            catch
            {
            }
            //不明網頁讀取錯誤，請聯絡遊戲官方客服
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200063));
            TConnectManager.Self.Open(false, 3);
            yield break;
        }

        // A body that is empty or contains the text Error is treated the same as a transport
        // failure.
        if (aWWW.text.Contains("Error") || aWWW.text == string.Empty)
        {
            TConnectManager.Self.Open(false, 3);
            //不明網頁讀取錯誤，請聯絡遊戲官方客服
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200063));
            yield break;
        }

		// The reply is split on '|'. Field 0 is a status, and on status 1, field 1 repeats the
		// order (2 or 3) and field 2 is the gift index.
		var aData = aWWW.text.Split ('|');

        TConnectManager.Self.Close();
		aError = string.Empty;
		switch (aData [0])
		{
            case "1":
                switch (aData[1])
                {
                    case "2":   //特殊禮物
                        int aIndex = aData[2].ToInt();
                        string aContent = string.Format(TUITextManager.Self.GetUIText(310025),
                            TUITextManager.Self.GetUIText(TPointActSpecialGiftManager.Self.mData[aIndex].DataAy[0].TextID));
                        //{0}兌換成功，請期待我們下次的活動喔 !
                        MInfoBox.Self.ShowMessage(aContent, TUITextManager.Self.GetUIText(100008));
                        // Points are deducted locally from the table's cost rather than read back
                        // from the server. Example: 1200 points minus a Point of 500 leaves 700
                        // shown.
                        mNowPoint -= TPointActSpecialGiftManager.Self.mData[aIndex].Point;
                        SetNowPoint();
                        break;
                    case "3":   //實體道具
                        string aContent2 = string.Format(
                            TUITextManager.Self.GetUIText(310025),
                            this.GetGiftName(TSupplyGiftManager.Self.mData[aData[2].ToInt()].DataAy[0].Kind,
                                             TSupplyGiftManager.Self.mData[aData[2].ToInt()].DataAy[0].ValueAy[0]));

                        //{0}兌換成功，請期待我們下次的活動喔 !
                        MInfoBox.Self.ShowMessage(aContent2, TUITextManager.Self.GetUIText(100008));

                        mNowPoint -= TSupplyGiftManager.Self.mData[aData[2].ToInt()].DataAy[0].Point;
                        SetNowPoint();
                        // Raises the stored count for the gift index in the reply, then refreshes
                        // the popup's count label and button state. Both of those read
                        // mPointGiftIndex, not the reply index.
                        int aNumeber = mExchangeNumber[aData[2].ToInt()];
                        aNumeber++;
                        mExchangeNumber[aData[2].ToInt()] = aNumeber;
                        SetGiftNowExchangeNumber();
                        SwitchBtnDark();
                        break;
                    default:
                        Debug.Log("指令種類錯誤:" + aData[1]);
                        break;
                }
                break;
            case "2":
                // Status 2 hands field 1 to the banner UI's FailFactor to report why the exchange
                // failed.
                TBannerManager.Self.mUI.FailFactor(aData[1]);
                break;

                //非200時，進行錯誤出訊息
            default:

                //請重新嘗試 如果問題仍然發生
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200487) + "(" + aData[0] + "錯誤)");
                break;
		}
    }

    /// <summary>
    /// 依某些數值，做出相對應的圖
    /// </summary>
    /// <param name="iObj"></param>
    /// <param name="iKind"></param>
    /// <param name="iID"></param>
    /// <param name="iWeaponMark"></param>
    /// <param name="iSoldierMark"></param>
    /// <param name="iPage"></param>
    /// <returns></returns>
    IEnumerator SetPic(GameObject iObj, int iKind, int iID, int iWeaponMark, int iSoldierMark, int iPage, byte iSecretSoldier = 0)
    {
        // iObj is the holder for monster or equipment pictures, and its parent must also have a
        // Pic child for flat sprites. Positive weapon and soldier marks are clamped to 2, so 0
        // stays 0 and 5 becomes 2. Monster kinds (1, 8, 10) and equipment kinds (2, 13) show the
        // holder and hide Pic. Sprite kinds do the reverse. Kind 14 and unlisted kinds leave both
        // as they were.
        GameObject aPicObj = iObj.transform.parent.FindChild("Pic").gameObject;
        UISprite aPic;
        if (iPage == 3)
        {
            aPic = iObj.transform.parent.GetComponent<UISprite>("Pic/Pic");
        }
        else
        {
            aPic = iObj.transform.parent.GetComponent<UISprite>("Pic");
        }
        if (iWeaponMark > 0) { iWeaponMark = 2; }
        if (iSoldierMark > 0) { iSoldierMark = 2; }
        switch (iKind)
        {
            case 1: //怪物
                // A secret monster hides the holder and shows the table's placeholder sprite in
                // place of its picture.
                if (iSecretSoldier == 1)
				{
					iObj.SetActive(false);
					aPic.atlas = mSharingAtlas;
					aPic.spriteName = mKindToGiftStr[18];
					aPicObj.SetActive(true);
					yield break;
				}
                else
				{
					iObj.SetActive(true);
					//怪物圖
					yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(  iObj
                                                                                 , iID
                                                                                 , true
                                                                                 , true
                                                                                 , 0
                                                                                 , 0
                                                                                 , 0
                                                                                 , 0
                                                                                 , 0
                                                                                 , (byte)iSoldierMark));
					aPicObj.SetActive(false);
									 break;
				}

            case 2: //道具
                iObj.SetActive(true);
                yield return StartCoroutine(TSoldierPicManager.Self.SetEquipPic(iObj, iID, false, true, 0, (byte)iWeaponMark));
                aPicObj.SetActive(false);
                break;
            case 3: //兌換券系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharing_1Atlas;
                aPic.spriteName = mKindToGiftStr[0];
                break;
            case 4: //箱子系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharingAtlas;
                // Box IDs outside 1 to 5 switch the atlas but keep the sprite name the cell
                // already had.
                switch (iID)
                {
                    case 1: //箱子系統 木箱
                        aPic.spriteName = mKindToGiftStr[1];
                        break;
                    case 2: //箱子系統 銀箱
                        aPic.spriteName = mKindToGiftStr[2];
                        break;
                    case 3: //箱子系統 金箱
                        aPic.spriteName = mKindToGiftStr[3];
                        break;
                    case 4: //箱子系統 白令石箱
                        aPic.spriteName = mKindToGiftStr[4];
                        break;
                    case 5: //箱子系統 精靈石箱
                        aPic.spriteName = mKindToGiftStr[5];
                        break;
                }
                break;
            case 5: //兌換券系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharing_1Atlas;
                // Ticket IDs outside 1 to 3 likewise keep the previous sprite name on the new
                // atlas.
                switch (iID)
                {
                    case 1: //兌換券抽獎
                        aPic.spriteName = mKindToGiftStr[6];
                        break;
                    case 2: //兌換券1
                        aPic.spriteName = mKindToGiftStr[7];
                        break;
                    case 3: //兌換券2
                        aPic.spriteName = mKindToGiftStr[8];
                        break;
                }
                break;
            case 6: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharingAtlas;
                    //道具提示小
                aPic.spriteName = mKindToGiftStr[9];
                break;
            case 7: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharingAtlas;
                //道具重生小
                aPic.spriteName = mKindToGiftStr[10];
                break;
            case 8: //怪物
                iObj.SetActive(true);
                //怪物圖
                yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(iObj, iID, true, true, 0, 0, 0, 0, 0, (byte)iSoldierMark));
                aPicObj.SetActive(false);
                break;
            case 9: //跳轉語言包
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharingLanguageAtlas;
                aPic.spriteName = mKindToGiftStr[11];
                break;
            case 10: //產品系統
                iObj.SetActive(true);
                //怪物圖
                yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(iObj, iID, true, true, 0, 0, 0, 0, 0, (byte)iSoldierMark));
                aPicObj.SetActive(false);
                break;
            case 11: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharingAtlas;
                //經驗值攻略小
                aPic.spriteName = mKindToGiftStr[12];
                break;
            case 12: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharing_1Atlas;
                //策略地圖小
                aPic.spriteName = mKindToGiftStr[13];
                break;
            case 13: //道具
				iObj.SetActive(true);
				yield return StartCoroutine(TSoldierPicManager.Self.SetEquipPic(iObj, iID, false, true, 0, (byte)iWeaponMark));
				aPicObj.SetActive(false);
				break;
            case 14: //GM 的範疇喔
                break;
            case 15: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mSharingAtlas;
                //報酬小
                aPic.spriteName = mKindToGiftStr[14];
                break;
            case 16: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mThingPicAtlas;
                //怪物土地换库存小
                aPic.spriteName = mKindToGiftStr[15];
                break;
            case 17: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mThingPicAtlas;
                //部隊欄位解鎖小
                aPic.spriteName = mKindToGiftStr[16];
                break;
            case 18: //產品系統
                iObj.SetActive(false);
                aPicObj.SetActive(true);
                aPic.atlas = mThingPicAtlas;
                //地雷鍛造小
                aPic.spriteName = mKindToGiftStr[17];
                break;
        }
    }

    /// <summary>
    /// 檢查是否圖是否為被置為黑暗圖
    /// </summary>
    void SwitchPicDark()
    {
        // For every supply-gift cell, fades the item sprite, and the monster sprite if the cell
        // has one, to alpha 0.4 when mNowPoint is below the gift's Point, and back to 1 otherwise.
        // Both variables point at Pic/Pic unless a monster sprite path exists.
        for (int i = 0; i < mPointGiftObj.Length; i++)
        {
            UISprite aObj = mPointGiftObj[i].GetComponent<UISprite>("Pic/Pic");
            UISprite aSoldier = mPointGiftObj[i].GetComponent<UISprite>("Pic/Pic");
            Transform aTran = mPointGiftObj[i].FindChild("SoldierPic/SoldierFrame_1/Soldier");
            if (aTran != null)
            {
                aSoldier = mPointGiftObj[i].GetComponent<UISprite>("SoldierPic/SoldierFrame_1/Soldier");
            }
            //所需點數
            if (mNowPoint < TSupplyGiftManager.Self.mData[i].DataAy[0].Point)
            {
                aObj.alpha = 0.4f;
                if (aSoldier != null)
                {
                    aSoldier.alpha = 0.4f;
                }
            }
            else
            {
                aObj.alpha = 1.0f;
                if (aSoldier != null)
                {
                    aSoldier.alpha = 1.0f;
                }
            }
        }
    }

    void SoldierInfoEvent()
    {
        //當前的首頁物品並非怪物時，不開啟怪物資訊
        if (TPointActSpecialGiftManager.Self.mData[0].DataAy[0].Kind != 1)
        {
            return;
        }
        TConnectManager.Self.Open(true, 1);
        // The info-list manager is created on first use. Later clicks go straight to opening it.
        if (TSoldierInfoListManager.Self == null)
        {
            StartCoroutine(BuildSoldierInfoList());
        }
        else
        {
            StartCoroutine(OpenSoldierInfoList());
        }
    }
    IEnumerator BuildSoldierInfoList()
    {
        // Init is waited on so that Self and its UI exist before OpenSoldierInfoList reads them.
        yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Init());
        MGameSys.DoStartCoroutine(OpenSoldierInfoList());
    }
    IEnumerator OpenSoldierInfoList()
    {
        // Builds monster data from special gift 0's first value, with fixed type, baby and kind
        // bytes. After the info list has loaded it, this window is hidden with its animations
        // disabled, and the banner, black frame and top-right buttons are hidden too. BackEvent
        // turns the animations back on.
        TSoldierInfoListManager.Self.mUI.gameObject.SetActive(true);
        //怪物類型 1:怪物 2:主角
        byte aMonsterType = 1;
        //寶寶TypeID網路傳輸 0:寶寶 1非寶寶
        byte aMonsterBeBe = 0;
        //怪物的Kind
        byte aMonsterKind = 0;
        //怪物傳輸資料
        TFMonsterData aData = new TFMonsterData(TPointActSpecialGiftManager.Self.mData[0].DataAy[0].ValueAy[0], aMonsterType, aMonsterBeBe, aMonsterKind, 0, 0, 0, 0, 0);
        yield return StartCoroutine(TSoldierInfoListManager.Self.mUI.SetContent(aData));
        TSoldierInfoListManager.Self.mUI.PointWebToSoldierInfoList(aData);
        mTitleAnim.enabled = false;
        mPageAnim.enabled = false;
        this.gameObject.SetActive(false);
        TBannerManager.Self.mUI.OpenAnimation(false);
        TBannerManager.Self.mUI.gameObject.SetActive(false);
        TMainUIManger.Self.mUI.mBlackFrame.gameObject.SetActive(false);
        TMainUIManger.Self.mUI.RightTopThreeBtn(false);
        TConnectManager.Self.Open(false, 1);
    }


    //依物品種類與編號取得物品名稱
    string GetGiftName(int iKind, int iID)
    {
        // Maps a gift kind and ID to display text. Kinds 1, 8 and 10 look up a monster name, and
        // kinds 2 and 13 look up an equipment name by ID. Boxes and tickets choose fixed text by
        // ID, and other listed kinds use one fixed text ID each. Kind 14, unknown kinds and
        // unknown box or ticket IDs give an empty string.
        switch (iKind)
        {
            //怪物
            case 1:
                TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iID);
                return TUITextManager.Self.GetUIText(aMonsterData.NameID);
            //道具
            case 2:
                TFileEquipDataC aEquipData = TEquip.Self.mData.FindData(iID);
                return TUITextManager.Self.GetUIText(aEquipData.NameID);
            //兌換券系統
            case 3:
                //: 兌換點數換道具
                return TUITextManager.Self.GetUIText(201067);
            //箱子系統
            case 4:
                switch (iID)
                {
                    //木箱
                    case 1:
                        //: 兌換點數換道具 木箱
                        return TUITextManager.Self.GetUIText(201068);
                    //銀箱
                    case 2:
                       //: 兌換點數換道具 銀箱
                        return TUITextManager.Self.GetUIText(201069);
                    //金箱
                    case 3:
                        //: 兌換點數換道具 金箱
                        return TUITextManager.Self.GetUIText(201070);
                    //白令石箱
                    case 4:
                        //: 兌換點數換道具 白令石箱
                        return TUITextManager.Self.GetUIText(201071);
                    //精靈石箱
                    case 5:
                       //: 兌換點數換道具 精靈石箱
                        return TUITextManager.Self.GetUIText(201072);
                    default:
                        return string.Empty;
                }
            //兌換券系統
            case 5:
                switch (iID)
                {
                    //兌換券抽獎
                    case 1:
                        //: 兌換點數換道具 兌換券抽獎
                        return TUITextManager.Self.GetUIText(201073);
                    //兌換券1
                    case 2:
                        //: 兌換點數換道具 兌換券1
                        return TUITextManager.Self.GetUIText(201074);
                    //兌換券2
                    case 3:
                        //: 兌換點數換道具 兌換券2
                        return TUITextManager.Self.GetUIText(201075);
                    default:
                        return string.Empty;
                }
            //報酬小
            case 15:
                return TUITextManager.Self.GetUIText(25904);
            //提示道具
            case 6:
                return TUITextManager.Self.GetUIText(200201);
            //經驗加成卡
            case 7:
                    //: 經驗加成卡
                return TUITextManager.Self.GetUIText(25907);
            //怪物
            case 8:
                TFileMonsterDataC aMonsterData3 = TFileMonster.Self.mMonster.FindData(iID);
                return TUITextManager.Self.GetUIText(aMonsterData3.NameID);
            //策略地圖
            case 12:
                    //: 策略地圖
                return TUITextManager.Self.GetUIText(201076);
            //重生道具
            case 13:
                TFileEquipDataC aEquipData2 = TEquip.Self.mData.FindData(iID);
                return TUITextManager.Self.GetUIText(aEquipData2.NameID);
            //GM 的範疇喔
            case 14:
                 //: 無此物品喔 : GM的範疇
                return string.Empty;
            //增加介面語言
            case 9:
                   //: 增加介面語言
                return TUITextManager.Self.GetUIText(25906);
            //寵物進化資訊
            case 10:
                TFileMonsterDataC aMonsterData2 = TFileMonster.Self.mMonster.FindData(iID);
                return TUITextManager.Self.GetUIText(aMonsterData2.NameID);
            //經驗值攻略
            case 11:
                    //: 經驗值攻略
                return TUITextManager.Self.GetUIText(200208);
            //地圖兌換系統
            case 16:
                    //: 兌換地圖庫存
                return TUITextManager.Self.GetUIText(201051);
            //欄位系統
            case 17:
                return TUITextManager.Self.GetUIText(200984);
            case 18:
                return TUITextManager.Self.GetUIText(201077);
            default:
                return string.Empty;
        }
    }
    #endregion
}
