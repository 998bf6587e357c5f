/*
 * Builds the server selection menu. Awake fills parallel arrays of names, IPs and states from the
 * downloaded server list, from TFileSever data filtered per build kind, or from a fixed debug
 * list. Init then builds the recent and recommended buttons and one scrolling row per array entry.
 * mSeverNameAy[i], mSeverIPAy[i] and mStateAy[i] describe row i, while mRecommendIdx points into
 * GAssetDLoad.sSeverList instead. Each connect path sets the socket endpoint and starts Connect
 * through MGameSys. The list and recommended paths also save the IP to the XML file that Init
 * reads back.
 */
using System;
using System.Collections;

using UnityEngine;


/// <summary>
/// 選擇伺服
/// </summary>
public class MServerSelectUI : MBaseUI
{
    /// <summary>
    /// 記錄檔路徑
    /// </summary>
    private const string cPath = "RecentSeverList.xml";

    /// <summary>
    /// Debug account text edited in OnGUI; being static, one value is shared by every instance.
    /// </summary>
    public static string mUserCount = string.Empty;
    
    /// <summary>
    /// 最近登入按鈕
    /// </summary>
    private UIButtonMessage mRecentLoginBtn;

    /// <summary>
    /// 推薦登入按鈕
    /// </summary>
    private UIButtonMessage mRecommendLoginBtn;

    /// <summary>
    /// 拉軸區域
    /// </summary>
    private UIDraggablePanel mDragFrame;

    /// <summary>
    /// 格子區
    /// </summary>
    private UIGrid mGrid;

    /// <summary>
    /// 內容們
    /// </summary>
    private UIDragPanelContents[] mContentAy;

    /// <summary>
    /// 伺服IP
    /// </summary>
    private string[] mSeverIPAy = new string[] { "203.0.113.1" };

    /// <summary>
    /// 伺服名稱
    /// </summary>
    private string[] mSeverNameAy = new string[] { "Outside Company" };
    
    /// <summary>
    /// 最近登入伺服名稱
    /// </summary>
    public TextMesh mRecentSeverName;

    /// <summary>
    /// 推薦登入伺服名稱
	/// </summary>
	private TextMesh mRecommendSeverName;
    
    /// <summary>
    /// 最近登入的IP索引
    /// </summary>
    private int mRecentIdx;
	/// <summary>
	/// 選擇登入的IP索引
	/// </summary>
	private int mSelectIdx;
    
    /// <summary>
    /// 推薦登入的IP索引
    /// </summary>
    private int mRecommendIdx;
    
    /// <summary>
    /// 登入狀態
    /// </summary>
    private int[] mStateAy = new int[] { 1, 1, 1, 1, 1, 1, 1, 1,  1, 1,  1, 1,  1, 1,  1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};//1正常，2維護
    
    /// <summary>
    /// 切換器
    /// </summary>
    private TweenColor mColorMgr;
    
    /// <summary>
    /// 上次登入伺服IP
    /// </summary>
    private string mSeverIP = "192.168.38.34";

    /// <summary>
    /// 建構
    /// </summary>
    public MServerSelectUI()
    {
    }

    /// <summary>
    /// Init depends on the arrays filled here. A non-empty downloaded list wins and returns early.
    /// Otherwise a release build filters TFileSever.Self.mDataAy by the flag matching
    /// DefineCenter.sDefineKind, and a debug build uses the fixed lists. When no build kind
    /// matches, the field initializers stay.
    /// </summary>
    private void Awake()
    {
        if(GAssetDLoad.sSeverList.Count != 0)
        {
            // The "S" (recommended) entry is left out of the arrays, so they hold only the other
            // entries. With 5 entries, one "S", the arrays hold 4.
            var aLength = 0;
            for(var i = 0; i < GAssetDLoad.sSeverList.Count; i++)
            {
                if(GAssetDLoad.sSeverList[i].Num != "S")
                    aLength++;
            }
            // j is the write position in the arrays while i walks the whole list, so the two drift
            // apart after an "S" entry.
            int j = 0;
            mSeverIPAy = new string[aLength];
            mSeverNameAy = new string[aLength];
            // Only this branch resizes mStateAy, so only here do row states come from the list;
            // the other branches read its initializer of 1s.
            mStateAy = new int[aLength];
            for(var i = 0; i < GAssetDLoad.sSeverList.Count; i++)
            {
                if(GAssetDLoad.sSeverList[i].Num == "S")
                {
                    // Keeps a list index, not an array index; Init and the recommend button read
                    // sSeverList through it. With several "S" entries the last one wins, and with
                    // none it stays 0, the first list entry.
                    mRecommendIdx = i;
                    continue;
                }
                
                mSeverNameAy[j] = GAssetDLoad.sSeverList[i].SeverName;
                mSeverIPAy[j]   = GAssetDLoad.sSeverList[i].SeverIP;
                mStateAy[j]     = GAssetDLoad.sSeverList[i].State;
                j++;
            }
            
            // TFileSever data and the debug list below are used only when the downloaded list is
            // empty.
            return;
        }

        if(DefineCenter.sDebugMode == false)
        {
            // Each build-kind branch counts matching rows to size the arrays, then fills them in a
            // second pass in the same order.
            if(DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWGooglePlay ||
               DefineCenter.sDefineKind == eDefineKind.Puzle_IOS_TW ||
               DefineCenter.sDefineKind == eDefineKind.Puzle_IOS_TWFinal )
            {
                int aNum = 0;
                // Example: if mDataAy holds 5 rows and only rows 1 and 3 have TW == 1, both arrays
                // get length 2, holding row 1 then row 3.
                for(int i = 0; i < TFileSever.Self.mDataAy.Length; i++)
                {
                    if(TFileSever.Self.mDataAy[i].TW == 1)
                        aNum++;
                }
                
                mSeverNameAy = new string[aNum];
                mSeverIPAy = new string[aNum];
                // Reset so aNum becomes the write position for the fill pass.
                aNum = 0;
                
                for(int i = 0; i < TFileSever.Self.mDataAy.Length; i++)
                {
                    if(TFileSever.Self.mDataAy[i].TW == 1)
                    {
                        // Names are looked up as text IDs through TUITextManager, while IPs are
                        // copied as stored.
                        mSeverNameAy[aNum] = TUITextManager.Self.GetUIText(TFileSever.Self.mDataAy[i].NameID);
                        mSeverIPAy[aNum] = TFileSever.Self.mDataAy[i].IP;
                        aNum++;
                    }
                }
            }
            else if(DefineCenter.sDefineKind == eDefineKind.Puzle_Android_HKMyCard ||
                    DefineCenter.sDefineKind == eDefineKind.Puzle_IOS_HK ||
                    DefineCenter.sDefineKind == eDefineKind.Puzle_IOS_HKFinal)
            {
                // Same two-pass build as above, keyed on the HK flag.
                int aNum = 0;
                for(int i = 0; i < TFileSever.Self.mDataAy.Length; i++)
                {
                    if(TFileSever.Self.mDataAy[i].HK == 1)
                        aNum++;
                }
                
                mSeverNameAy = new string[aNum];
                mSeverIPAy = new string[aNum];
                aNum = 0;
                
                for(int i = 0; i < TFileSever.Self.mDataAy.Length; i++)
                {
                    if(TFileSever.Self.mDataAy[i].HK == 1)
                    {
                        mSeverNameAy[aNum] = TUITextManager.Self.GetUIText(TFileSever.Self.mDataAy[i].NameID);
                       	mSeverIPAy[aNum] = TFileSever.Self.mDataAy[i].IP;
                        aNum++;
                    }
                }
            }
            else if(DefineCenter.sDefineKind == eDefineKind.Puzle_Android_SC ||
                    DefineCenter.sDefineKind == eDefineKind.Puzle_IOS_SC)
            {
                // Same two-pass build again, keyed on the SC flag.
                int aNum = 0;
                for(int i = 0; i < TFileSever.Self.mDataAy.Length; i++)
                {
                    if(TFileSever.Self.mDataAy[i].SC == 1)
                        aNum++;
                }
                
                mSeverNameAy = new string[aNum];
                mSeverIPAy = new string[aNum];
                aNum = 0;
                
                for(int i = 0; i < TFileSever.Self.mDataAy.Length; i++)
                {
                    if(TFileSever.Self.mDataAy[i].SC == 1)
                    {
                        mSeverNameAy[aNum] = TUITextManager.Self.GetUIText(TFileSever.Self.mDataAy[i].NameID);
                        mSeverIPAy[aNum] = TFileSever.Self.mDataAy[i].IP;
                        aNum++;
                    }
                }
            }
        }
        else
        {  
            // Names and IPs are paired by position, both lists holding 27 entries, so an entry
            // added to one needs its partner at the same index in the other.
            mSeverNameAy = new string[] {
                "38.145",
				"台灣 正式版10",
                "台灣 正式版9",
                "台灣 正式版",
                "台灣 正式版2",
                "台灣 正式版3",
                "台灣 正式版4",
                "台灣 正式版5",
                "香港 正式版1",
                "香港 正式版2",
                "香港 正式版3",
                "香港 正式版4",               
                "大陸 正式版1",
                "大陸 正式版2",
                "吞T伺服",
				"TouchTest",
				"TouchTest2",
				"China Company",
				"IF TestServer",
				"Taiwan Company",
				"pig",
				"pig2",
				"TestServerA",
				"TestServerA2",
				"LocalHost",
				"TestServerB",
                "吞T3.0伺服",
				
			};
			
			mSeverIPAy = new string[] {
                "192.168.33.103",
				"203.0.113.2",
                "203.0.113.3",
                "203.0.113.4",
                "203.0.113.5",
                "203.0.113.6",
                "203.0.113.7",
                "203.0.113.8",
                "203.0.113.9",
                "203.0.113.10",
                "203.0.113.11",
                "203.0.113.12",
                "203.0.113.13",
                "203.0.113.14",
                "192.168.33.105",
				"192.168.36.249",
				"192.168.36.202",
				"203.0.113.15",
				"192.168.38.20",
				"203.0.113.16",
				"192.168.38.37",
				"192.168.38.8",
				"192.168.38.170",
				"192.168.38.161",
				"127.0.0.1",
				"192.168.38.129",
				"192.168.33.105",

			};
        }
    }
    
    /// <summary>
    /// 初始
    /// </summary>
    public void Init()
    {
        /// 取得按鈕
        mRecentLoginBtn = Extension.AddComponent<UIButtonMessage>(this,"Frame_1");
        // Each header frame gets a UIButtonMessage and a BoxCollider; the 650 by 100 collider,
        // centred 310 to the right, sets the click area. functionName must match a method on this
        // object, because the message is sent by name, private methods included.
        BoxCollider aCollider = Extension.AddComponent<BoxCollider>(mRecentLoginBtn);
        aCollider.size   = new Vector3(650.0f,100.0f,0.0f);
        aCollider.center = new Vector3(310.0f,  0.0f,0.0f);
        mRecentLoginBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mRecentLoginBtn.target = gameObject;
        mRecentLoginBtn.functionName = "RecentLoginBtnEvent";
        TextMesh aText = Extension.GetComponent<TextMesh>(this,"Frame_1/Word_1");
        aText.text = TUITextManager.Self.GetUIText(200196).ToHtmlColor("#FFFF99"); 
        TDynamicTextManager.Self.AddFont(aText);
        
        mRecommendLoginBtn = Extension.AddComponent<UIButtonMessage>(this,"Frame_2");
        aCollider = Extension.AddComponent<BoxCollider>(mRecommendLoginBtn);
        aCollider.size   = new Vector3(650.0f,100.0f,0.0f);
        aCollider.center = new Vector3(310.0f,  0.0f,0.0f);
        mRecommendLoginBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mRecommendLoginBtn.target = gameObject;
        mRecommendLoginBtn.functionName = "RecommendLoginBtnEvent";
        aText = Extension.GetComponent<TextMesh>(this,"Frame_2/Word_1");
        aText.text = TUITextManager.Self.GetUIText(200197).ToHtmlColor("#FFFF99"); 
        TDynamicTextManager.Self.AddFont(aText);

        /// 拉軸區域
        mDragFrame = Extension.GetComponent<UIDraggablePanel>(this, "Frame");
        // With 3 or fewer servers dragging is turned off; 4 or more keep it on.
        if(mSeverIPAy.Length < 4) mDragFrame.enabled = false;
        
        /// 格子區
        mGrid = Extension.GetComponent<UIGrid>(this, "Frame");
        
        /// rect
        UIPanel aPanel = mDragFrame.GetComponent<UIPanel>();
        // NGUI clip range: centre (11, -245), size 650 by 620.
        aPanel.clipRange = new Vector4(11.0f, -245.0f, 650.0f, 620.0f);
        
        /// 內容
        mContentAy = new UIDragPanelContents[mSeverIPAy.Length];
        
        /// 初始內容UI
        mContentAy[0] = Extension.GetComponent<UIDragPanelContents>(mGrid, "Frame");
        
        /// 名稱
        TextMesh aLabel = Extension.GetComponent<TextMesh>(mContentAy[0], "Word_1");
        
        // Row 0 is the template taken from the prefab. The MItem and button added to it below are
        // carried into the copies SetContent makes, which is why SetContent reads MItem on each
        // copy without adding one.
        TDynamicTextManager.Self.AddFont(aLabel);
        // Needs at least one server entry, since row 0 is indexed unconditionally.
        aLabel.text = mSeverNameAy[0].ToHtmlColor("#FFFF99");
        /// 位置
        aLabel.transform.localPosition = new Vector3(-255.3038f,-9.159439f,-26.1594f);
        /// 物件
        MItem aData = Extension.AddComponent<MItem>(mContentAy[0]);
        /// 編號
        aData.mIdx = 0;
        /// 按鈕
        UIButtonMessage aBtn = Extension.AddComponent<UIButtonMessage>(mContentAy[0]);
        aBtn.trigger = UIButtonMessage.Trigger.OnClick;
        // A click on any row sends SelectSeverEvent to this object, and the row's MItem.mIdx tells
        // which row was hit.
        aBtn.target = gameObject;

        aLabel = Extension.GetComponent<TextMesh>(mContentAy[0], "Word_2");
        TDynamicTextManager.Self.AddFont(aLabel);
        /// 位置
        aLabel.transform.localPosition = new Vector3(281.9019f,-8.311737f,-3.586796f);
        
        // State 1 shows text 8 and state 2 shows text 200351; any other state leaves Word_2 as the
        // prefab had it.
        if(mStateAy[0] == 1)
        {
            aLabel.text = TUITextManager.Self.GetUIText(8).ToHtmlColor("#FF8080");
        }
        else if(mStateAy[0] == 2)
        {
            aLabel.text = TUITextManager.Self.GetUIText(200351).ToHtmlColor("#FFFF00"); 
        } 
        
        aBtn.functionName = "SelectSeverEvent";

        mRecentSeverName = Extension.GetComponent<TextMesh>(this, "Frame_1/Word_2");
        
        TDynamicTextManager.Self.AddFont(mRecentSeverName);
        
        mRecommendSeverName = Extension.GetComponent<TextMesh>(this, "Frame_2/Word_2");

        TDynamicTextManager.Self.AddFont(mRecommendSeverName);


        // x -955.7 is the hidden position that Show tweens from and UnShow tweens back to.
        mRecentLoginBtn.transform.localPosition = new Vector3(-955.7288f, 317.5339f, 0.0f);
        mRecommendLoginBtn.transform.localPosition = new Vector3(-955.7288f, 200.8838f, 0.0f);


         // EN and KR move only the recommended label, and TAI moves both labels; other languages
         // keep the prefab positions.
         if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")                                                            
         {                               
            Extension.LocalPostion(mRecommendSeverName.gameObject, new Vector3(213.5006f, -13.03696f, -48.73199f));                                                                                                    
         } 
         else if (CSystem.cLanguage == "TAI") 
         {           
            Extension.LocalPostion(mRecommendSeverName.gameObject, new Vector3(271.6302f, -13.03696f, -48.73199f));                                                         
            Extension.LocalPostion(mRecentSeverName.gameObject, new Vector3(237.8589f, -7.289246f, -48.73199f));                                      
         }                               

        Extension.LocalPostion(mDragFrame, new Vector3(-2.7624f, 70.09389f, 37.32462f));
        
        /// 檔案SAVE LOAD
        if(GAssetDLoad.sSeverList.Count > 0)
        {
            // With a downloaded list, the name comes from the list entry at mRecommendIdx;
            // otherwise it shows the last array entry.
            mRecommendSeverName.text = GAssetDLoad.sSeverList[mRecommendIdx].SeverName;
        }
        else
        {
            mRecommendSeverName.text = mSeverNameAy[mSeverIPAy.Length - 1];
        }
        
        // Reads the IP saved by the last list or recommended connect.
        TSeverListData aSeverListData = XmlSaveLoad<TSeverListData>.LoadXml(cPath);

        /// 沒有記錄或記錄為空，則讀取preset裡面最近的IP，但是要留意選項中是否有此preset的IP存在
		if(aSeverListData.RecentIP == string.Empty || aSeverListData.RecentIP == null)
		{
			// With no saved IP, both labels fall back to the last entry; with 4 servers, for
			// example, mRecentIdx becomes 3.
			mRecentSeverName.text = mSeverNameAy[mSeverIPAy.Length - 1];
			mRecentIdx = mSeverIPAy.Length - 1;
		}
		else
		{
			// A saved IP is matched against the arrays, starting from row 0 as the fallback.
			// Example: a saved IP equal to mSeverIPAy[2] gives mRecentIdx 2 and that row's name,
			// and an IP found nowhere leaves row 0.
			mRecentSeverName.text = mSeverNameAy[0];
			mRecentIdx = 0;
			for (int i = 0; i < mSeverIPAy.Length; i++)
			{
				if (aSeverListData.RecentIP == mSeverIPAy[i])
				{
					mRecentSeverName.text = mSeverNameAy[i];
					mRecentIdx = i;
					break;
				}
			}
		}
        /// 內容設定
        SetContent();
        
        // Sets an initial endpoint; every connect path calls SetIPPort again with its own IP
        // before connecting.
        GSocket.SetIPPort("192.168.38.37", GAssetDLoad.sPort);
    }
    
    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {     
    }
    
    /// <summary>
    /// 釋放
    /// </summary>
    public void Free()
    {
        Destroy(gameObject);
    }
    
    /// <summary>
    /// ID設置到伺服選擇
    /// </summary>
    public void IDSetToSeverSelect()
    {
        TLoginManager.Self.mUI.ShowTileNoBackBtn(TUITextManager.Self.GetUIText(4));
        Show();
    }
    
    /// <summary>
    /// ..... to 伺服選擇
    /// </summary>
    public void LoginToSeverSelect()
    {
        /// 顯示標題。
        TLoginManager.Self.mUI.ShowTileNoBackBtn(TUITextManager.Self.GetUIText(4));
        
        /// 顯示此選單
        Show();
    }
    
    /// <summary>
    /// 伺服選擇到ID設置
    /// </summary>
    public void SeverSelectToIDSet()
    {
        /// 隱藏此選單
        UnShow();
        
        /// 顯示ID設置選單
        TIDSetManager.Self.mUI.gameObject.SetActive(true);
        TLoginManager.Self.mUI.ReturnTitle(TIDSetManager.Self.mUI.gameObject, "SeverListToIDSet");
    }
    
    /// <summary>
    /// 登入選單到伺服選擇
    /// </summary>
    public void IDInputToSeverSelect()
    {
        /// 設置返回按鈕給自己
        TLoginManager.Self.mUI.SetBackBtn(gameObject, "SeverSelectToIDInput");

        /// 顯示此選單
        Show();
    }
    
    /// <summary>
    /// 伺服選擇到登入選單
    /// </summary>
    public void SeverSelectToIDInput()
    {
        /// 隱藏此選單
        UnShow();
        
        /// 顯示登入選單
        TIDInputManager.Self.mUI.gameObject.SetActive(true);
        TLoginManager.Self.mUI.ReturnTitle(TIDInputManager.Self.mUI.gameObject, "SeverSelectToIDInput");
    }
    
    /// <summary>
    /// 伺服選擇到ID選擇
    /// </summary>
    public void SeverSelectToIDSelect()
    {
        /// 隱藏此選單
        UnShow();
        
        /// 顯示ID選擇選單
        TIDSelectManager.Self.mUI.gameObject.SetActive(true);
        TLoginManager.Self.mUI.ReturnTitle(TIDSelectManager.Self.mUI.gameObject, "SeverSelectToIDSelect");
    }
    
    /// <summary>
    /// 伺服選擇到ID綁定
    /// </summary>
    public void SeverSelectToIDBlind()
    {
        /// 隱藏此選單
        UnShow();

        /// 顯示ID綁定選單
        TIDBindMgr.Self.mUI.gameObject.SetActive(true);
        TLoginManager.Self.mUI.ReturnTitle(TIDBindMgr.Self.mUI.gameObject, "ToIDBlind");
    }
    
    /// <summary>
    /// 顯示
    /// </summary>
    public override void Show()
    {
        /// 當有登入過，呼叫登入者變成了ID輸入(登出)，然後返回到此頁顯示。先顯示戰士和ID輸入畫面。所以要將自己轉為ID輸入
        if (TIDInputManager.Self != null && TIDInputManager.Self.mUI.gameObject.activeSelf)
        {
            TIDInputManager.Self.mUI.IDInputToSeverSelect();
        }
        
        /// 當有登入過，呼叫戰士登入，然後返回到此頁顯示。先顯示戰士和ID輸入畫面。所以要將自己轉為戰士
        if (TIDSelectManager.Self != null && (TIDSelectManager.Self.mUI.gameObject.activeSelf))
        {
            TIDSelectManager.Self.mUI.SuccessToLogin();
        }
        
        /// 當有戰士創立過，呼叫ID綁定，然後返回到此頁顯示。先顯示戰士和ID輸入畫面。所以要將自己轉為ID綁定
        if (TIDBindMgr.Self != null && (TIDBindMgr.Self.mUI.gameObject.activeSelf))
        {
            TIDBindMgr.Self.mUI.IDBlindToSeverList();
        }
        
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(4));
        
        // Snaps the buttons and list to their hidden positions before activating, so each
        // TweenPosition.Begin below starts from the same place even if a hide tween was still
        // running.
        mRecentLoginBtn.transform.localPosition = new Vector3(-955.7288f, 317.5339f, 0.0f);
        mRecommendLoginBtn.transform.localPosition = new Vector3(-955.7288f, 200.8838f, 0.0f);
        
        mDragFrame.transform.localPosition = new Vector3(647.0836f, 70.09389f, 37.32462f);
        
        gameObject.SetActive(true);
        
        // All three slide in over 0.2 s: the buttons move from x -955.7 to -307.4 and the list
        // from 647.1 to -2.8, with y and z unchanged.
        TweenPosition.Begin(mRecentLoginBtn.gameObject, 0.2f, new Vector3(-307.4299f, 317.5339f, 0.0f));
        TweenPosition.Begin(mRecommendLoginBtn.gameObject, 0.2f, new Vector3(-307.4299f, 200.8838f, 0.0f));
        TweenPosition.Begin(mDragFrame.gameObject, 0.2f, new Vector3(-2.7624f, 70.09389f, 37.32462f));
        
        // Resets the drag scroll and lays out the grid again now that the object is active.
        mDragFrame.ResetPosition();
        mGrid.Reposition();
    }
    
    /// <summary>
    /// 隱藏
    /// </summary>
    public override void UnShow()
    {
        // UnShow leaves this object active; it only slides the parts out and turns the back button
        // on.
        TLoginManager.Self.mUI.mBackBtn.gameObject.SetActive(true);
        
        TweenPosition.Begin(mRecentLoginBtn.gameObject, 0.2f, new Vector3(-955.7288f, 317.5339f, 0.0f));
        TweenPosition.Begin(mRecommendLoginBtn.gameObject, 0.2f, new Vector3(-955.7288f, 200.8838f, 0.0f));
        
        // Begin adds or reuses the list's TweenPosition, so GetComponent below finds that same
        // tween and makes it send OnVisible to this object when it ends. The button tweens get no
        // callback.
        TweenPosition.Begin(mDragFrame.gameObject, 0.2f, new Vector3(647.0836f, 70.09389f, 37.32462f));
        TweenPosition aMagr = mDragFrame.GetComponent<TweenPosition>();
        aMagr.callWhenFinished = "OnVisible";
        aMagr.eventReceiver = gameObject;
    }
     
    /// <summary>
	/// 最近登入按鈕事件
	/// </summary>
	public void RecentLoginBtnEvent()
	{
        // mRecentIdx indexes the arrays; a state other than 1 shows message 200351 and stops
        // before any connect.
        if (mStateAy[mRecentIdx] != 1)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200351), string.Empty, null);
            return;
        }

        // Unlike the other two connect paths, this one doesn't write the saved IP file.
        CSystem.sStandaloneFlag = false;

        /// 設置IP和Port
        GSocket.SetIPPort(mSeverIPAy[mRecentIdx], GAssetDLoad.sPort );
        MGameSys.DoStartCoroutine(Connect());
	}
	
	/// <summary>
	/// 推薦登入按鈕事件
	/// </summary>	
	private void RecommendLoginBtnEvent()
    {
        // Without a downloaded list there is no recommended entry, so the button only shows the
        // message.
        if(GAssetDLoad.sSeverList.Count == 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200351), string.Empty, null);
            return;
        }

        // The state is read from the list entry itself rather than mStateAy, because the "S" entry
        // isn't in the arrays.
        if(GAssetDLoad.sSeverList[mRecommendIdx].State != 1)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200351), string.Empty, null);
            return;
        }

        CSystem.sStandaloneFlag = false;

        /// 設置IP和Port
        GSocket.SetIPPort(GAssetDLoad.sSeverList[mRecommendIdx].SeverIP, GAssetDLoad.sPort);
        
        /// 寫檔
        TSeverListData aSeverList = new TSeverListData();
        // Next Init points the recent button at this server only if the same IP is also among the
        // array entries; otherwise it uses row 0.
        aSeverList.RecentIP = GAssetDLoad.sSeverList[mRecommendIdx].SeverIP;
        XmlSaveLoad<TSeverListData>.SaveXML(cPath, aSeverList);

        MGameSys.DoStartCoroutine(Connect());
    }

    /// <summary>
    /// Clears the title through ReturnTitle with no target, then hides this menu.
    /// </summary>
    public void SeverSelectToCreatPlayer()
    {
        TLoginManager.Self.mUI.ReturnTitle(null,null);
        UnShow();
    }

    /// <summary>
    /// 設置內容
    /// </summary>
    private void SetContent()
    {     
        /// 產生其他所有內容
        for(int i = 1; i < mSeverIPAy.Length; ++i)
        {
            /// 建置
            mContentAy[i] = GBuild.BuildGameObject(mContentAy[0].gameObject).GetComponent<UIDragPanelContents>();
            
            /// 設置到容器底下
            Extension.AddChild(mDragFrame, mContentAy[i].gameObject);
            // Copies are parented under the drag frame, which is also the grid, at zero offset;
            // mGrid.Reposition later spaces them out.
            Extension.LocalPostion(mContentAy[i], Vector3.zero);
            // Each copy is named after row 0 plus i + 10, so row 1 gets suffix 11 and row 9 gets
            // suffix 19.
            Extension.LocalScale(mContentAy[i], Vector3.one);
            
            /// 取名
            mContentAy[i].name = mContentAy[0].name + (i + 10);
            
            /// 名稱
            Extension.GetComponent<TextMesh>(mContentAy[i], "Word_1").text = mSeverNameAy[i].ToHtmlColor("#FFFF99");
            
            /// 編號
            mContentAy[i].GetComponent<MItem>().mIdx = i;
            
            // Same state-to-text mapping as row 0 in Init.
            if(mStateAy[i] == 1)
            {
                Extension.GetComponent<TextMesh>(mContentAy[i], "Word_2").text = TUITextManager.Self.GetUIText(8).ToHtmlColor("#FF8080");
            }
            else if(mStateAy[i] == 2)
            {
                Extension.GetComponent<TextMesh>(mContentAy[i], "Word_2").text = TUITextManager.Self.GetUIText(200351).ToHtmlColor("#FFFF00");
            }
        }
        
        // Layout runs with the object briefly active, then the object is turned off so the menu
        // stays hidden until Show.
        gameObject.SetActive(true);
        mDragFrame.ResetPosition();
        mGrid.Reposition();
        gameObject.SetActive(false);
        
        // Marks the row whose IP matches the recommended list entry with a 0.5 s ping-pong tint on
        // WoodFrame, and sets its status to text 200612 instead of 8. The break stops at the first
        // match, and with no downloaded list no row is marked.
        for(int i = 0; i < mSeverIPAy.Length; ++i)
        {
            if(GAssetDLoad.sSeverList.Count != 0)
            {
                if(GAssetDLoad.sSeverList[mRecommendIdx].SeverIP == mSeverIPAy[i])
                {
                    // mColorMgr keeps only this one tween.
                    mColorMgr = Extension.AddComponent<TweenColor>(mContentAy[i], "WoodFrame");
                    mColorMgr.from     = new Color(1.0f,1.0f,1.0f,1.0f);
                    mColorMgr.to       = new Color(0.5f,0.2f,1.0f,1.0f);
                    mColorMgr.duration = 0.5f;
                    mColorMgr.style    = UITweener.Style.PingPong;
                    TextMesh aText = Extension.GetComponent<TextMesh>(mContentAy[i],"Word_2");
                    if (mStateAy [i] == 1) {
                                    aText.text = TUITextManager.Self.GetUIText (200612).ToHtmlColor ("#FFFF00");
                    }else if(mStateAy[i] == 2)
                    {
                        aText.text = TUITextManager.Self.GetUIText(200351).ToHtmlColor("#FFFF00");   
                    }
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// 選擇伺服事件
    /// </summary>
    private void SelectSeverEvent(GameObject iObj)
    {
        // Cleared before the state check, so the flag is off even when the click is refused.
        CSystem.sStandaloneFlag = false;
        
        // mIdx was set to the row index when the row was built, so it indexes the same arrays.
        mSelectIdx = iObj.GetComponent<MItem>().mIdx;
        
        /// 查看是否伺服開啟
        if (mStateAy[mSelectIdx] != 1)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200351), string.Empty, null);
            return;
        }
            
        /// 讀取上次IP
        TSeverListData aData;
        aData = XmlSaveLoad<TSeverListData>.LoadXml(cPath);
        
        // No saved IP, or the same IP, connects at once; a different saved IP first asks for
        // confirmation.
        if (aData.RecentIP == string.Empty || aData.RecentIP == null)
        {
            IntoServerEvent();
        }
        else if (aData.RecentIP != mSeverIPAy[mSelectIdx])
        {
            TInfoBoxData aData2 = new TInfoBoxData();
            aData2.BoxType = eBoxType.TwoBtn;
            aData2.OkText = TUITextManager.Self.GetUIText(100001);
            aData2.CancelText = TUITextManager.Self.GetUIText(100002);
            aData2.TitleText = string.Empty;
            aData2.IsTitle = true;
            aData2.IsBlack = true;
            aData2.IsTextMiddle = false;
            // Built from text 200484, the recent server name, text 200485, the chosen name, text
            // 200486 and a question mark, with both names in green.
            aData2.ContentText = TUITextManager.Self.GetUIText(200484) + mRecentSeverName.text.ToHtmlColor("#00ff00") + ","  + TUITextManager.Self.GetUIText(200485) + mSeverNameAy[mSelectIdx].ToHtmlColor("#00ff00") + ","  + TUITextManager.Self.GetUIText(200486) + "?";
            aData2.CancelEvent = null;
            // Only OK connects; no handler is set for cancel.
            aData2.OkEvent = IntoServerEvent;
            aData2.MiddleText = string.Empty;
            aData2.MiddleEvent = null;
            MInfoBox.Self.ShowBox(aData2);
        }
        else
        {
            IntoServerEvent();
        }
    }
    
    /// <summary>
    /// 連線到伺服器的事件
    /// </summary>
    private void IntoServerEvent()
    {
        /// 設置IP和Port
        GSocket.SetIPPort(mSeverIPAy[mSelectIdx], GAssetDLoad.sPort );
        
        /// 寫檔
        TSeverListData aSeverList = new TSeverListData();
        // The saved IP becomes the recent server for the next Init.
        aSeverList.RecentIP = mSeverIPAy[mSelectIdx];
        XmlSaveLoad<TSeverListData>.SaveXML(cPath, aSeverList);
        
        /// 連結
        MGameSys.DoStartCoroutine(Connect());
        
        // Reports the chosen server name to TalkingData only when DefineCenter.sTalkingGame is
        // set.
        if (DefineCenter.sTalkingGame)
        {
            TalkingDataSDK.setGameServer(mSeverNameAy[mSelectIdx]);
        }
    }
    
    /// <summary>
    /// 連線
    /// </summary>
    public IEnumerator Connect()
    {
        DebugTime.Start();
        
        /// 等下一偵
        yield return true;
        
        // The caller must already have set the IP through SetIPPort; the connect UI is opened
        // before the socket connect starts.
        TConnectManager.Self.Open(true,0);
        
        /// 連線
        GSocketMsg.sFistLogin = true;
        GSocket.Connect();
    }
    
    /// <summary>
    /// 畫面
    /// </summary>
    private void OnGUI()
    {
        // Debug-only tools: set a test account, or type an IP and connect to it without the list
        // or the saved file.
        if(DefineCenter.sDebugMode == false)
        {
            return;
        }
        
        /// 帳號變更的文字輸入
        mUserCount = GUI.TextField(new Rect(50,  0, 150, 30),mUserCount);
        
        /// 帳號變更
        if(GUI.Button(new Rect(50,30,150, 30),"Set"))
        {
            /// 寫檔
            GMsgLogin.SetAccountPassword(mUserCount,mUserCount.Reverse());
        }
        
        /// IP輸入
        mSeverIP = GUI.TextField(new Rect(250,  0, 150, 30),mSeverIP);
        
        /// 開始連線
        if(GUI.Button(new Rect(250,30,150, 30),"Connect"))
        {
            /// 設置IP和Port
            GSocket.SetIPPort(mSeverIP,GAssetDLoad.sPort);
            MGameSys.DoStartCoroutine(Connect());
        }
    }
}
