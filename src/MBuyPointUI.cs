/*
 * Builds and runs a top-up panel where the player types a card number and password and sees a
 * paged list of point-to-jewel rates for the card kind chosen in MStoreUI.mCardKind. Init must run
 * first: it wires the buttons and input fields, allocates the per-row arrays, and calls
 * BuildContent to clone the row template. ToMyCardList opens the panel by resetting the page and
 * inputs, then refreshing the list and the header texts. NextPageEvent steps the page and
 * refreshes the same way. Every frame, Update trims the typed text and mirrors it into TextMesh
 * labels with a blinking cursor. SaveMoneyEvent sends the purchase message.
 */
using UnityEngine;

public class MBuyPointUI : MBaseUI
{
    private TextMesh[] mPointInfoTextAy;
    private UIInput mInputCardID;
    private TextMesh mInputCardIDText;
    private UIInput mInputPassword;
    private TextMesh mInputPasswordText;
    /// <summary>
    /// Seconds accumulator for the cursor blink; Update keeps it between about -0.5 and 0.5 and
    /// shows the cursor only while it is at or above zero.
    /// </summary>
    private float mCursorBlinkTime;

    private GameObject[] mPointInfoObjAy;
    private UIDraggablePanel mDragPanel;
    /// <summary>
    /// Current list page; for MyCard it can also be -1, which selects a fixed extra page of text
    /// instead of card data.
    /// </summary>
    private int mNowPage;
    /// <summary>
    /// Rows shown per page; the row arrays are sized from it in Init, but paging maths and the -1
    /// page also use a literal 4, so the two must stay equal.
    /// </summary>
    private int mMaxEachPageCount;

    private UISlicedSprite[] mPointBGAy;    
    private UISlicedSprite[] mJewelBGAy;

    private TextMesh mWordList;
    private TextMesh mWordTitle;

    public void Init()
    {
        //--------------------------------Dragon Card-------------------------------------
        GetComponent<Animation>().enabled = false;


        mWordList = gameObject.GetComponent<TextMesh>("Word_List");
        TDynamicTextManager.Self.AddFont(mWordList);//文字加入texturestring

        mWordList.gameObject.LocalPostion(new Vector3(0, -88.02612f, 6.769417f));
        mWordList.anchor = TextAnchor.MiddleCenter;

        mWordTitle = gameObject.GetComponent<TextMesh>("Word_Title");
        TDynamicTextManager.Self.AddFont(mWordTitle);//文字加入texturestring
        mWordTitle.characterSize = 12f;

        gameObject.GetComponent<TextMesh>("Frame/Frame/Word_Num_1").text = string.Empty;
        gameObject.GetComponent<TextMesh>("Frame/Frame/Word_Num_2").text = string.Empty;

        // Fetched before BuildContent runs, because the cloned rows are parented to this panel's
        // transform.
        mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
        mDragPanel.enabled = false;

        //儲值練招
        UIButtonMessage btn = this.AddComponent<UIButtonMessage>("Btn");
        btn.trigger = UIButtonMessage.Trigger.OnClick;
        btn.target = this.gameObject;
        // UIButtonMessage calls the target by this name, so renaming SaveMoneyEvent breaks the
        // button silently.
        btn.functionName = "SaveMoneyEvent";
        btn.LocalPostion( new Vector3(110f, -16.37004f, -9.01039f));     
        gameObject.GetComponent<UIButtonOffset>("Btn").enabled = false;

        TextMesh tmp = gameObject.GetComponent<TextMesh>("Btn/Word");
        TDynamicTextManager.Self.AddFont(tmp);//文字加入texturestring
        tmp.text = TUITextManager.Self.GetUIText(200292);                                             


        //更多七龍珠
        UIButtonMessage btn1 = GBuild.BuildGameObject(btn.gameObject).GetComponent<UIButtonMessage>();
        btn1.transform.parent = this.transform;
        btn1.trigger = UIButtonMessage.Trigger.OnClick;
        btn1.target = this.gameObject;
        btn1.functionName = "NextPageEvent";
        tmp = btn1.GetComponent<TextMesh>("Word");
        TDynamicTextManager.Self.AddFont(tmp);//文字加入texturestring
        tmp.text = TUITextManager.Self.GetUIText(200283);
        btn1.LocalPostion(new Vector3(-110f, -16.37004f, -9.01039f));
        btn1.LocalScale(Vector3.one);

        //序號輸入
        TouchScreenKeyboard.hideInput = true;
        mInputCardID = (new GameObject("InputCardID")).AddComponent<UIInput>();
        mInputCardID.transform.parent = this.transform;
        mInputCardID.LocalPostion(new Vector3(0, 125.0583f, 0f));
        mInputCardID.LocalScale(Vector3.one);
        mInputCardIDText = gameObject.GetComponent<TextMesh>("Word_CardNum");
        TDynamicTextManager.Self.AddFont(mInputCardIDText);//文字加入texturestring
        mInputCardIDText.transform.parent = mInputCardID.transform;
        mInputCardIDText.gameObject.LocalPostion( new Vector3(-140f, 0f, 0f));
        mInputCardIDText.gameObject.LocalScale(Vector3.one);
        mInputCardIDText.anchor = TextAnchor.MiddleLeft;
        mInputCardID.AddComponent<BoxCollider>().size = new Vector3(293.9373f, 39.9936f, 1f);
        UILabel il = (new GameObject("InputLabel")).AddComponent<UILabel>();
        il.transform.parent = mInputCardID.transform;
        il.LocalScale(Vector3.one);
        // The UILabel is placed far outside the panel, so it never shows; the TextMesh set in
        // Update does the visible drawing.
        il.LocalPostion(new Vector3(10000f,10000f,0f));


        //密碼輸入
        mInputPassword = (new GameObject("InputPassword")).AddComponent<UIInput>();
        mInputPassword.transform.parent = this.transform;
        mInputPassword.LocalPostion(new Vector3(0, 67.40077f, 0f));
        mInputPassword.LocalScale(Vector3.one);
        mInputPasswordText = gameObject.GetComponent<TextMesh>("Word_Password");
        TDynamicTextManager.Self.AddFont(mInputPasswordText);//文字加入texturestring
        mInputPasswordText.transform.parent = mInputPassword.transform;
        mInputPasswordText.gameObject.LocalPostion(new Vector3(-140f, 0f, 0f));
        mInputPasswordText.gameObject.LocalScale(Vector3.one);
        mInputPasswordText.anchor = TextAnchor.MiddleLeft;
        mInputPassword.AddComponent<BoxCollider>().size = new Vector3(293.9373f, 39.9936f, 1f);
        il = (new GameObject("InputLabel")).AddComponent<UILabel>();
        il.transform.parent = mInputPassword.transform;
        il.LocalScale(Vector3.one);
        il.LocalPostion(new Vector3(10000f, 10000f, 0f));

        // Must be set before the arrays below are allocated and before BuildContent, which loops
        // over this count.
        mMaxEachPageCount = 4;
        mNowPage = 0;

        mPointInfoObjAy = new GameObject[mMaxEachPageCount];
        mPointInfoTextAy = new TextMesh[mMaxEachPageCount];


        mPointBGAy = new UISlicedSprite[mMaxEachPageCount];
        mJewelBGAy = new UISlicedSprite[mMaxEachPageCount];

        BuildContent();
        // Starting at zero makes the cursor visible on the first frames a field is selected.
        mCursorBlinkTime = 0.0f;
    }

    public void Free()
    {
        GameObject.Destroy(this.gameObject);
    }

    private void BuildContent()
    {         
        // The existing row in the scene is row 0 and the template for the rest.
        mPointInfoObjAy[0] = this.FindChild("Frame/Frame").gameObject;

        //建後面那幾頁
        for (int i = 1; i < mMaxEachPageCount; i++)
        {
            mPointInfoObjAy[i] = GBuild.BuildGameObject(mPointInfoObjAy[0]);
            mPointInfoObjAy[i].transform.parent = mDragPanel.transform;
            mPointInfoObjAy[i].LocalScale(Vector3.one);
            
            // Rows stack downward 45 units apart: row 1 at y -45, row 3 at y -135.
            mPointInfoObjAy[i].LocalPostion(new Vector3(0, -45 * i, 0f));
        }

        //存共用東西的指標
        for (int i = 0; i < mMaxEachPageCount; i++)
        {
            // Caches each row's text and its two background sprites, so SetPointList can refill
            // rows without looking them up again.
            mPointInfoTextAy[i] = mPointInfoObjAy[i].GetComponent<TextMesh>("Word_List");
            TDynamicTextManager.Self.AddFont(mPointInfoTextAy[i]);//文字加入texturestring

            mPointBGAy[i] = mPointInfoObjAy[i].GetComponent<UISlicedSprite>("InfoFrame_1_1");
            mJewelBGAy[i] = mPointInfoObjAy[i].GetComponent<UISlicedSprite>("InfoFrame_1_2");
        }

    }

    /// <summary>
    /// Sets the header and list captions for the current card kind; only MyCard varies by page,
    /// with page -1 getting its own list caption. For any other kind, the texts are left as they
    /// were.
    /// </summary>
    private void SetContent()
    {
        
        if ( MStoreUI.mCardKind == PointKind.DragonBall)
        {
            mWordList.text = TUITextManager.Self.GetUIText(200294).ToHtmlColor("#FFFF00");
            mWordTitle.text = TUITextManager.Self.GetUIText(200365).ToHtmlColor("#000000");
        }
        else if (MStoreUI.mCardKind == PointKind.MyCard)
        {
            if (mNowPage == -1)
            {
                mWordList.text = TUITextManager.Self.GetUIText(200644).ToHtmlColor("#FFFF00");
                mWordTitle.text = TUITextManager.Self.GetUIText(200296).ToHtmlColor("#000000"); 
            }
            else
            {
                mWordList.text = TUITextManager.Self.GetUIText(200416).ToHtmlColor("#FFFF00");
                mWordTitle.text = TUITextManager.Self.GetUIText(200296).ToHtmlColor("#000000"); 
            }
            
        }
        else if (MStoreUI.mCardKind == PointKind.NineEight)
        {
            mWordList.text = TUITextManager.Self.GetUIText(200417).ToHtmlColor("#FFFF00");
            mWordTitle.text = TUITextManager.Self.GetUIText(200366).ToHtmlColor("#000000"); 
        
        }
    
    }

    /// <summary>
    /// Fills the visible rows for mNowPage and hides unused ones. Call it after mNowPage changes
    /// and before SetContent, as NextPageEvent and ToMyCardList do.
    /// </summary>
    private void SetPointList()
    {
        
        // The MyCard extra page shows four fixed texts in rows 0 to 3 with their backgrounds
        // hidden, and skips card data entirely.
        if (MStoreUI.mCardKind == PointKind.MyCard && mNowPage == -1)
        {
            mPointInfoTextAy[0].text = TUITextManager.Self.GetUIText(200645);
            mPointInfoTextAy[1].text = TUITextManager.Self.GetUIText(200646);
            mPointInfoTextAy[2].text = TUITextManager.Self.GetUIText(200647);
            mPointInfoTextAy[3].text = TUITextManager.Self.GetUIText(200648);

            for (int i = 0; i < mMaxEachPageCount; i++)
            {
                mPointBGAy[i].gameObject.SetActive(false);
                mJewelBGAy[i].gameObject.SetActive(false);
                mPointInfoObjAy[i].SetActive(true);

            }
            return;
        }


        int CuTextNum = 0;
        int JewTextNum = 0;

        string NameTaile = string.Empty;
        int Point = 0;
        int Jewel = 0;


        //建本來的那頁
        for (int i = 0; i < EachPageListNum(); i++)
        {

            //另外記錄Bar的位置長度(因為要讓畫面不會有雷)

            if ( MStoreUI.mCardKind == PointKind.DragonBall)
            {
                NameTaile = TUITextManager.Self.GetUIText(200364);
                // Data index is row plus page times four; for example, page 2, row 1 reads entry
                // 9.
                Point = TDragonCardManager.Self.GetCardPoint(i + mNowPage * 4);
                Jewel = TDragonCardManager.Self.GetJewelCount(i + mNowPage * 4);
            }
            else if (MStoreUI.mCardKind == PointKind.MyCard)
            {
                NameTaile = TUITextManager.Self.GetUIText(200418);
                Point = TMyCardManager.Self.GetCardPoint(i + mNowPage * 4);
                Jewel = TMyCardManager.Self.GetJewelCount(i + mNowPage * 4);
            }
            else if (MStoreUI.mCardKind == PointKind.NineEight)
            {
                NameTaile = TUITextManager.Self.GetUIText(200419);
                Point = TNineEightXCardManager.Self.GetCardPoint(i + mNowPage * 4);
                Jewel = TNineEightXCardManager.Self.GetJewelCount(i + mNowPage * 4);
            }

            // Each row reads as name, point count, unit text, a separator, more text, jewel count
            // and a closing text, all joined into one string.
            mPointInfoTextAy[i].text = NameTaile + "  " + Point + "  " + TUITextManager.Self.GetUIText(200297) + "，" + TUITextManager.Self.GetUIText(200147) + "  " + Jewel + "  " + TUITextManager.Self.GetUIText(200208);

            
            //這部份是要讓UI Lyour可以跟著字的寬度動態調整
            CuTextNum = Point.ToString().GetBig5Len();
            JewTextNum = Jewel.ToString().GetBig5Len();
            
            //這邊1要特別處理，因為一塞進3的值，UIlayour就會回到原本的大小長度
            if (CuTextNum == 1)
            {
                if (MStoreUI.mCardKind == PointKind.DragonBall)
                {
                    mPointBGAy[i].LocalPostion(new Vector3(-123f, 0.737915f, -125f));
                    mJewelBGAy[i].LocalPostion(new Vector3(-15f, 0.737915f, -125f));
                }
                else if (MStoreUI.mCardKind == PointKind.MyCard)
                {
                    mPointBGAy[i].LocalPostion(new Vector3(-108f, 0.737915f, -125f));
                    mJewelBGAy[i].LocalPostion(new Vector3(0f, 0.737915f, -125f));
                }
                else if (MStoreUI.mCardKind == PointKind.NineEight)
                {
                    mPointBGAy[i].LocalPostion(new Vector3(-126f, 0.737915f, -125f));
                    mJewelBGAy[i].LocalPostion(new Vector3(-18f, 0.737915f, -125f));
                }

                mPointBGAy[i].LocalScale(new Vector3(20f, 31.45f, 1f));

                if (JewTextNum == 1)
                {
                    mJewelBGAy[i].LocalScale(new Vector3(20f, 31.45f, 1f));

                }
                else
                {
                    // Jewel background width grows 11 per character past two: 2 gives 38, 4 gives
                    // 60.
                    mJewelBGAy[i].LocalScale(new Vector3(38f + (JewTextNum - 2) * 11, 31.45f, 1f));
                }
            }
            else
            {
                if (MStoreUI.mCardKind == PointKind.DragonBall)
                {
                    mPointBGAy[i].LocalPostion(new Vector3(-123f, 0.737915f, -125f));
                    // Once the point text is wider, the jewel background shifts right by the same
                    // 11 per extra character; for DragonBall with 4 characters, x is -4 + 22 = 18.
                    mJewelBGAy[i].LocalPostion(new Vector3(-4f + (CuTextNum - 2) * 11, 0.737915f, -125f));
                }
                else if (MStoreUI.mCardKind == PointKind.MyCard)
                {
                    mPointBGAy[i].LocalPostion(new Vector3(-108f, 0.737915f, -125f));
                    mJewelBGAy[i].LocalPostion(new Vector3(10f + (CuTextNum - 2) * 11, 0.737915f, -125f));

                }
                else if (MStoreUI.mCardKind == PointKind.NineEight)
                {
                    mPointBGAy[i].LocalPostion(new Vector3(-126f, 0.737915f, -125f));
                    mJewelBGAy[i].LocalPostion(new Vector3(-7f + (CuTextNum - 2) * 11, 0.737915f, -125f));
                }




                // Same width rule for the point background: 3 characters gives 38 + 11 = 49.
                mPointBGAy[i].LocalScale(new Vector3(38f+(CuTextNum-2)*11, 31.45f, 1f));

                if (JewTextNum == 1)
                {
                    mJewelBGAy[i].LocalScale(new Vector3(20f, 31.45f, 1f));

                }
                else
                {
                    mJewelBGAy[i].LocalScale(new Vector3(38f + (JewTextNum - 2) * 11, 31.45f, 1f));
                }

            }

            mPointInfoObjAy[i].SetActive(true);


            // For language "EN" or "TAI" the sized backgrounds are hidden, though their positions
            // and scales were still computed above.
            if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI")
            {
                mPointBGAy[i].gameObject.SetActive(false);
                mJewelBGAy[i].gameObject.SetActive(false);

            }
            else
            {
                mPointBGAy[i].gameObject.SetActive(true);
                mJewelBGAy[i].gameObject.SetActive(true);
            }

        }


        // Rows past the page's item count are hidden; for example, a 2-item page hides rows 2 and
        // 3.
        for (int i = EachPageListNum(); i < mMaxEachPageCount; i++)
        {
            mPointInfoObjAy[i].SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing until both fields hold text. The last argument passes 1, 2 or 3 for DragonBall,
    /// MyCard or NineEight; for any other kind, no message is sent.
    /// </summary>
    private void SaveMoneyEvent()
    {
        if (mInputCardID == null || mInputCardIDText == null || mInputPassword == null || mInputPasswordText == null)
            return;

        if (mInputCardID.text == string.Empty || mInputPassword.text == string.Empty)
            return;


        //儲值

        if ( MStoreUI.mCardKind == PointKind.DragonBall)
        {
            GMsgStore.Send_BuyPoint_Msg(mInputCardID.text, mInputPassword.text, 1);
        }
        else if (MStoreUI.mCardKind == PointKind.MyCard)
        {
            GMsgStore.Send_BuyPoint_Msg(mInputCardID.text, mInputPassword.text, 2);
        }
        else if (MStoreUI.mCardKind == PointKind.NineEight)
        {
            GMsgStore.Send_BuyPoint_Msg(mInputCardID.text, mInputPassword.text, 3);
        }

    }

    /// <summary>
    /// Called by name from the second button. Pages wrap through 0 to last, where last is (length -
    /// 1) / 4; with 10 entries that is 0, 1, 2, then back to 0.
    /// </summary>
    private void NextPageEvent()
    {
        if (MStoreUI.mCardKind == PointKind.MyCard)
        {

            // For MyCard, leaving the last page goes to the extra page -1 instead of wrapping, and
            // from -1 the formula below gives 0, so the order is -1, 0, ..., last, -1.
            if (mNowPage == (GetDataLength() - 1) / mMaxEachPageCount)
            {
                mNowPage = -1;
            }
            else
            {
                // From page -1 this gives 0 % n = 0, so the extra page leads back to the first
                // data page.
                mNowPage = (mNowPage + 1) % ((GetDataLength() - 1) / mMaxEachPageCount + 1);
            }

        }
        else
        {
            mNowPage = (mNowPage + 1) % ((GetDataLength() - 1) / mMaxEachPageCount + 1);
        }

        // The list is refreshed before the captions, so SetContent sees the new page, including
        // -1.
        SetPointList();
        SetContent();
    }


    /// <summary>
    /// Returns how many rows the current page holds: 4 for a full page, else length % 4. With 10
    /// entries, page 1 gives 4 and page 2 gives 2. Page -1 matches no loop index and returns 0, as
    /// does an empty list, since (0 - 1) / 4 truncates to 0 and 0 % 4 is 0.
    /// </summary>
    private int EachPageListNum()
    {
        int Count = 0;

        for (int i = 0; i < (GetDataLength() - 1) / mMaxEachPageCount + 1; i++)
        {
            if (mNowPage == i)
            {
                // The page is full when at least 4 + i * 4 entries exist; only the last page can
                // be partial.
                if (GetDataLength() >= 4 + i * 4)
                {
                    Count = 4;
                }
                else
                {
                    Count = GetDataLength() % 4;
                }

            }
        }
        return Count;
    }


    /// <summary>
    /// Reads the entry count from the manager for the current card kind; any other kind yields 0.
    /// </summary>
    private int GetDataLength()
    {
        int Count = 0;

        if ( MStoreUI.mCardKind == PointKind.DragonBall)
        {
            Count = TDragonCardManager.Self.GetDataLength();
        }
        else if (MStoreUI.mCardKind == PointKind.MyCard)
        {
            Count = TMyCardManager.Self.GetDataLength();
        }
        else if (MStoreUI.mCardKind == PointKind.NineEight)
        {
            Count = TNineEightXCardManager.Self.GetDataLength();
        }

        return Count;
    }

    /// <summary>
    /// Entry point that shows the panel. MyCard starts on the extra page -1, others on page 0. The
    /// input fields are cleared here, so text typed earlier is not kept.
    /// </summary>
    public void ToMyCardList()
    {
        if (MStoreUI.mCardKind == PointKind.MyCard)
        {
            mNowPage = -1;
        }
        else
        {
            mNowPage = 0;
        }

        SetPointList();
        mInputCardID.text = string.Empty;
        mInputPassword.text = string.Empty;
        SetContent();

        // Registers this panel as the current UI before Show, and then sets up the back button.
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        
        if ( MStoreUI.mCardKind == PointKind.DragonBall)
        {
            // The back button is given the method name "MyCardListToStore", so that method must
            // keep this name.
            TMainUIManger.Self.BackBtn("MyCardListToStore", this.gameObject, TUITextManager.Self.GetUIText(200364) + TUITextManager.Self.GetUIText(10295));
        }
        else if (MStoreUI.mCardKind == PointKind.MyCard)
        {
            TMainUIManger.Self.BackBtn("MyCardListToStore", this.gameObject, TUITextManager.Self.GetUIText(200418) + TUITextManager.Self.GetUIText(10295));
        }
        else if (MStoreUI.mCardKind == PointKind.NineEight)
        {
            TMainUIManger.Self.BackBtn("MyCardListToStore", this.gameObject, TUITextManager.Self.GetUIText(200419) + TUITextManager.Self.GetUIText(10295));
        
        }


        TMainUIManger.Self.mUI.mManID.gameObject.SetActive(true);
    }
    /// <summary>
    /// Undoes ToMyCardList: hides the ID display, reactivates the store UI, hides this panel, and
    /// sets the return target to the store.
    /// </summary>
    public void MyCardListToStore()
    {
        TMainUIManger.Self.mUI.mManID.gameObject.SetActive(false);
        TStoreManager.Self.mUI.gameObject.SetActive(true);
        this.UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TStoreManager.Self.mUI.gameObject, "ToStore");
    }

    void Update()
    {
        // Update can run before Init has created the inputs, so it waits until all four exist.
        if (mInputCardID == null || mInputCardIDText == null || mInputPassword == null || mInputPasswordText == null)
            return;

        mCursorBlinkTime += Time.deltaTime;
        // Subtracting a whole second after passing 0.5 sends the timer to about -0.5, so the
        // cursor is hidden for about half a second and shown for the next half.
        if (mCursorBlinkTime > 0.5f)
            mCursorBlinkTime--;
        string str = string.Empty;

        // Trimming runs every frame and writes back into the input, so extra characters are
        // dropped as soon as they are typed.
        mInputCardID.text = LimitCardLength(mInputCardID.text);
        str = mInputCardID.text;
        if (str != string.Empty)
        {
            mInputCardIDText.text = str.ToHtmlColor("#000000");
        }
        else
        {
            // An empty field shows grey placeholder text instead of the input.
            mInputCardIDText.text = TUITextManager.Self.GetUIText(200293).ToHtmlColor("#999999");
        }

        // When selected, the label shows the typed text with the cursor appended, even if empty,
        // replacing the placeholder just set.
        if (mInputCardID.selected)
        {
            if (mCursorBlinkTime >= 0.0f)
                str += "|";
            mInputCardIDText.text = str.ToHtmlColor("#000000");
        }


        // The password field follows the same steps, with its own placeholder text.
        mInputPassword.text = LimitCardLength(mInputPassword.text);
        str = mInputPassword.text;
        if (str != string.Empty)
        {
            mInputPasswordText.text = str.ToHtmlColor("#000000");
        }
        else
        {
            mInputPasswordText.text = TUITextManager.Self.GetUIText(200295).ToHtmlColor("#999999");
        }

        if (mInputPassword.selected)
        {
            if (mCursorBlinkTime >= 0.0f)
                str += "|";
            mInputPasswordText.text = str.ToHtmlColor("#000000");
        }

    }

    /// <summary>
    /// Builds the result one character at a time and stops once GetBig5Len reaches the limit, 16
    /// for MyCard and 10 for the other two kinds. For any other kind, the limit stays 0, so a
    /// non-empty input keeps only its first character. An empty input returns empty.
    /// </summary>
    private string LimitCardLength(string iStr)
    {
        char[] chars = iStr.ToCharArray();

        string resultString = string.Empty;
        int big5len = 0;



        int Kindlen = 0;

        if ( MStoreUI.mCardKind == PointKind.DragonBall)
        {
            Kindlen = 10;
        }
        else if (MStoreUI.mCardKind == PointKind.MyCard)
        {
            Kindlen = 16;
        }
        else if (MStoreUI.mCardKind == PointKind.NineEight)
        {
            Kindlen = 10;
        }


        for (int i = 0; i < chars.Length; i++)
        {
            resultString += chars[i];
            big5len = resultString.GetBig5Len();
            if (big5len >= Kindlen)
            {
                break;
            }
        }

        return resultString;
    }

}


/// <summary>
/// Component that only holds a PointKind value on its GameObject.
/// </summary>
public class MPointCard : MonoBehaviour
{
    public PointKind mKind;
}
