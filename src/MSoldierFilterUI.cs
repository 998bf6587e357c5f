/*
 * Runs one sort/filter popup of up to 17 buttons that serves five list screens, with the static
 * mode deciding which screen's labels, layout and sort handler apply. Init runs once: it wires
 * every button, cloning any missing one into a three-column grid, and sets up the title and a
 * large collider. ToSortFilter then relabels the title and buttons, resizes the frames, shows only
 * the buttons the mode uses and activates the panel. A click hides the panel and passes the
 * button's zero-based index to ChangeSortMode on the list UI matching the mode.
 */
#define CORESYS

using UnityEngine;


public class MSoldierFilterUI : MBaseUI
{
    TextMesh mTitleText;
	BoxCollider mMaskBox;

    /// <summary>
    /// Static, so every instance shares it; callers set it before ToSortFilter, and FilterEvent
    /// reads it again at click time, so changing it while the panel is open redirects the click.
    /// </summary>
    public static eFilterUIMode mFilterUIMode;


	/// <summary>
	/// Set to 17 in Init and used as the bound of every per-button loop, including ChangeUIMode's
	/// 1-based loop over Btn_1 to Btn_17.
	/// </summary>
	int mBtnCount;



    public MSoldierFilterUI() { }
    public void Init()
    {

        mBtnCount = 17; //總按鈕數
        UIButtonMessage[] mBtns = new UIButtonMessage[mBtnCount];

        for (int i = 0; i < mBtnCount; i++)
        {
            // Child names are 1-based while i and the stored mIdx are 0-based, so Btn_1 reports
            // index 0.
            Transform _tran = this.FindChild("Btn_" + (i + 1).ToString());
            if (_tran != null)
            {
                mBtns[i] = _tran.AddComponent<UIButtonMessage>();
                mBtns[i].AddComponent<MItem>().mIdx = i;
            }
            else
            {
                // A missing button is cloned from Btn_2, so this branch expects Btn_2 to have been
                // found and given its components on an earlier pass.
                mBtns[i] = GBuild.BuildGameObject(mBtns[1].gameObject).GetComponent<UIButtonMessage>();
                this.AddChild(mBtns[i].gameObject);
                mBtns[i].name = "Btn_" + (i + 1).ToString();
                // GetComponent here expects the clone to carry Btn_2's MItem; its index is reset
                // to this button's own i.
                mBtns[i].GetComponent<MItem>().mIdx = i;
                mBtns[i].LocalScale(Vector3.one);
                // Places clones in a three-column grid, 174 apart across and 100 down per row; for
                // i = 16, x = -172.359 + 1*174 = 1.641 and y = 127.3095 - 5*100 = -372.6905.
                mBtns[i].LocalPostion(new Vector3((-172.359f) + i % 3 * 174, 127.3095f - i / 3 * 100, 0f));
            }
            // Every button, found or cloned, calls FilterEvent on this panel's object on click,
            // passing the clicked GameObject.
            mBtns[i].trigger = UIButtonMessage.Trigger.OnClick;
            mBtns[i].target = gameObject;
            mBtns[i].functionName = "FilterEvent";
        }
        mTitleText = this.GetComponent<TextMesh>("Word_Title");
        // The title is registered with the dynamic font manager before any text is written, and it
        // starts empty until SetTitleText fills it.
        TDynamicTextManager.Self.AddFont(mTitleText);
        mTitleText.text = string.Empty;
        // Adds a 2000 by 5000 collider on the panel itself, centred 20 units along z from the
        // panel's origin.
        mMaskBox = this.AddComponent<BoxCollider>();
        mMaskBox.size = new Vector3(2000f, 5000f, 1f);
        mMaskBox.center = new Vector3(0, 0, 20f);
	}

    public void Free()
    {

        Destroy(gameObject);
    }

    /// <summary>
    /// Needs Init to have run, since every step below looks up the title and the per-button
    /// UIButtonMessage and Word objects that Init prepared.
    /// </summary>
    public void ToSortFilter()
    {
        SetTitleText();
        SetContent();
        ChangeUIMode();
        // Activation comes last, so the panel shows only after title, labels, frame sizes and
        // button visibility all match the current mode.
        gameObject.SetActive(true);
    }


    void FilterEvent(GameObject iObj)
    {
        // The panel hides before the sort call, so it is already closed whatever the list UI does
        // next.
        this.gameObject.SetActive(false);
        if (mFilterUIMode == eFilterUIMode.Soldier)
        {
            // mIdx is the 0-based index from Init; clicking Btn_3 in Soldier mode calls
            // ChangeSortMode(2).
            TSoldierListManager.Self.mUI.ChangeSortMode(iObj.GetComponent<MItem>().mIdx);
        }
        else if (mFilterUIMode == eFilterUIMode.Equip)
        {
            TToolListManager.Self.mUI.ChangeSortMode(iObj.GetComponent<MItem>().mIdx);
        }
        else if (mFilterUIMode == eFilterUIMode.Member)
        {
            TGuildMemberManager.Self.mUI.ChangeSortMode(iObj.GetComponent<MItem>().mIdx);
        }
        else if (mFilterUIMode == eFilterUIMode.Contribution)
        {
            TContributionRankManager.Self.mUI.ChangeSortMode(iObj.GetComponent<MItem>().mIdx);
        }
        else if (mFilterUIMode == eFilterUIMode.Group)
        {
            TSoldierBookManager.Self.mUI.ChangeSortMode(iObj.GetComponent<MItem>().mIdx);
        }
    }

   

    void SetTitleText()
    {
        // Only Soldier mode puts the main UI's right-hand title before text 200689; the other four
        // modes show 200689 alone, all in black. A mode matching none of these leaves the title
        // unchanged.
        if (mFilterUIMode == eFilterUIMode.Soldier)
            mTitleText.text = (TMainUIManger.Self.mUI.mRight2Title.text + TUITextManager.Self.GetUIText(200689)).ToHtmlColor("#000000");
        else if (mFilterUIMode == eFilterUIMode.Equip)
            mTitleText.text = TUITextManager.Self.GetUIText(200689).ToHtmlColor("#000000");
        else if (mFilterUIMode == eFilterUIMode.Member)
            mTitleText.text = TUITextManager.Self.GetUIText(200689).ToHtmlColor("#000000");
        else if (mFilterUIMode == eFilterUIMode.Contribution)
            mTitleText.text = TUITextManager.Self.GetUIText(200689).ToHtmlColor("#000000");
        else if (mFilterUIMode == eFilterUIMode.Group)
            mTitleText.text = TUITextManager.Self.GetUIText(200689).ToHtmlColor("#000000");
    }

    void SetContent()
    {
        TextMesh mBtnText;
        for (int i = 0; i < mBtnCount; i++)
        {
            // Looks up each button's Word TextMesh by path on every call and registers it with the
            // font manager before setting it.
            mBtnText = this.GetComponent<TextMesh>("Btn_" + (i + 1).ToString() + "/Word");
            
            TDynamicTextManager.Self.AddFont(mBtnText);
            // Each mode sets labels only for the indices it shows; higher buttons keep the text an
            // earlier mode left, and ChangeUIMode hides them.
            if(mFilterUIMode == eFilterUIMode.Soldier)
            {
                if (i == 0)
                    mBtnText.text = TUITextManager.Self.GetUIText(201058);
                else if (i == 1) //士兵名稱
                    mBtnText.text = TUITextManager.Self.GetUIText(10174);
                else if (i == 2) //士兵數量
                    mBtnText.text = TUITextManager.Self.GetUIText(10175);
                else if (i == 3) //士兵等級
                    mBtnText.text = TUITextManager.Self.GetUIText(10176);
                else if (i == 4) //武器
                    mBtnText.text = TUITextManager.Self.GetUIText(10033);
                else if (i == 5) //防具
                    mBtnText.text = TUITextManager.Self.GetUIText(10034);
                else if (i == 6) //頭盔
                    mBtnText.text = TUITextManager.Self.GetUIText(10035);
                else if (i == 7) //鞋子
                    mBtnText.text = TUITextManager.Self.GetUIText(10224);
                else if (i == 8)
                    mBtnText.text = TUITextManager.Self.GetUIText(200690);
                else if (i == 9) //氣
                    mBtnText.text = TUITextManager.Self.GetUIText(36);
                else if (i == 10) //火
                    mBtnText.text = TUITextManager.Self.GetUIText(37);
                else if (i == 11) //水
                    mBtnText.text = TUITextManager.Self.GetUIText(38);
                else if (i == 12) //風
                    mBtnText.text = TUITextManager.Self.GetUIText(40);
                else if (i == 13) //土
                    mBtnText.text = TUITextManager.Self.GetUIText(41);
                else if (i == 14) //未裝備
                {
                    // In the PowerMixToSoldierList_ChooseSub list mode, button 15 gets text
                    // 200482, the same text as button 17; in every other list mode it gets 10173.
                    if (TSoldierListManager.Self.mUI.mListMode == MSoldierListUI.eListMode.PowerMixToSoldierList_ChooseSub)
                    {
                        mBtnText.text = TUITextManager.Self.GetUIText(200482);  //素質武將
                    }
                    else
                    {
                        mBtnText.text = TUITextManager.Self.GetUIText(10173);
                    }
                }
                else if (i == 15) mBtnText.text = TUITextManager.Self.GetUIText(201096);
                else if (i == 16) mBtnText.text = TUITextManager.Self.GetUIText(200482);
            }
            else if (mFilterUIMode == eFilterUIMode.Equip)
            {
                // Equip mode labels six buttons, indices 0 to 5, matching the six that
                // ChangeUIMode shows for this mode.
                if (i == 0) //重置
                    mBtnText.text = TUITextManager.Self.GetUIText(200466);
                else if (i == 1)//防具
                    mBtnText.text = TUITextManager.Self.GetUIText(10034);
                else if (i == 2)//武器
                    mBtnText.text = TUITextManager.Self.GetUIText(10033);
                else if (i == 3) //頭盔
                    mBtnText.text = TUITextManager.Self.GetUIText(10035);
                else if (i == 4) //鞋子
                    mBtnText.text = TUITextManager.Self.GetUIText(200467);
                else if (i == 5) //士兵數量
                    mBtnText.text = TUITextManager.Self.GetUIText(10175);
            }
            else if (mFilterUIMode == eFilterUIMode.Member)
            {
                // Member mode labels seven buttons, which fill three grid rows, so its frames get
                // a taller size than the six-button modes.
                if (i == 0) //資深
                    mBtnText.text = TUITextManager.Self.GetUIText(200162);
                else if (i == 1) //普通
                    mBtnText.text = TUITextManager.Self.GetUIText(200855);
                else if (i == 2) //新手
                    mBtnText.text = TUITextManager.Self.GetUIText(200856);
                else if (i == 3) //貢獻
                    mBtnText.text = TUITextManager.Self.GetUIText(200808);
                else if (i == 4) //白金
                    mBtnText.text = TUITextManager.Self.GetUIText(200857);
                else if (i == 5) //金
                    mBtnText.text = TUITextManager.Self.GetUIText(200858);
                else if (i == 6) //銀
                    mBtnText.text = TUITextManager.Self.GetUIText(200864);
            }
            else if (mFilterUIMode == eFilterUIMode.Contribution)
            {
                // Contribution mode labels only three buttons, one grid row.
                if (i == 0)
                    mBtnText.text = TUITextManager.Self.GetUIText(200857);
                else if (i == 1)
                    mBtnText.text = TUITextManager.Self.GetUIText(200858);
                else if (i == 2)
                    mBtnText.text = TUITextManager.Self.GetUIText(200859);
            }
            else if (mFilterUIMode == eFilterUIMode.Group)
            {
                // Group mode labels six buttons, indices 0 to 5.
                if (i == 0)
                    mBtnText.text = TUITextManager.Self.GetUIText(200572);
                else if (i == 1) //轉生
                    mBtnText.text = TUITextManager.Self.GetUIText(200255);
                else if (i == 2) //特訓
                    mBtnText.text = TUITextManager.Self.GetUIText(200254);
                else if (i == 3) //專屬
                    mBtnText.text = TUITextManager.Self.GetUIText(200256);
                else if (i == 4) //經驗
                    mBtnText.text = TUITextManager.Self.GetUIText(200257);
                else if (i == 5) //聯軍
                    mBtnText.text = TUITextManager.Self.GetUIText(201122);
            }
        }
    }

    /// <summary>
    /// Sets the two frame scales and the number of visible buttons for the mode. Soldier: 17 or 16
    /// buttons, InfoFrame height 626.2467. Member: 7 buttons, height 325. Equip and Group: 6
    /// buttons, height 230. Contribution: 3 buttons, height 230.
    /// </summary>
    void ChangeUIMode()
    {
        if(mFilterUIMode == eFilterUIMode.Soldier)
        {
            (this.FindChild("InfoFrame")).gameObject.LocalScale(new Vector3(534.1687f, 626.2467f, 1f));
            (this.FindChild("WoodFrame")).gameObject.LocalScale(new Vector3(589.3f, 720.4203f, 1f));
            int mShowBtnCount = 0;
			// default(MSoldierListUI.eListMode) is the enum's zero value, so that list mode also
			// shows all buttons.
			if(TSoldierListManager.Self.mUI.mListMode == MSoldierListUI.eListMode.PowerMixToSoldierList || 
			   TSoldierListManager.Self.mUI.mListMode == MSoldierListUI.eListMode.SoldierToolToSoldierList || 
			   TSoldierListManager.Self.mUI.mListMode == default(MSoldierListUI.eListMode))
            {
                mShowBtnCount = mBtnCount;
            }else{
                // Any other list mode shows 16 buttons, which hides Btn_17, the button labelled
                // with text 200482.
                mShowBtnCount = mBtnCount - 1;
            }

            // Runs 1-based to match the Btn_ child names, so i > mShowBtnCount hides exactly the
            // trailing buttons.
            for (int i = 1; i < mBtnCount + 1; i++)
            {
                if (i > mShowBtnCount)
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(false);
                }
                else
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(true);
                }
            }
        }
        else if (mFilterUIMode == eFilterUIMode.Equip)
        {
            (this.FindChild("InfoFrame")).gameObject.LocalScale(new Vector3(534.1687f, 230f, 1f));
            (this.FindChild("WoodFrame")).gameObject.LocalScale(new Vector3(589.3f, 340f, 1f)); 

            // Shows Btn_1 to Btn_6, the six labels SetContent writes for Equip, and hides Btn_7 to
            // Btn_17.
            for (int i = 1; i < mBtnCount + 1; i++)
            {
                if (i > 6)
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(false);
                }
                else
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(true);
                }
            }
        }
        else if (mFilterUIMode == eFilterUIMode.Member)
        {
            (this.FindChild("InfoFrame")).gameObject.LocalScale(new Vector3(534.1687f, 325f, 1f));
            (this.FindChild("WoodFrame")).gameObject.LocalScale(new Vector3(589.3f, 435f, 1f)); 

            // Shows Btn_1 to Btn_7 for the seven Member labels.
            for (int i = 1; i < mBtnCount + 1; i++)
            {
                if (i > 7)
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(false);
                }
                else
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(true);
                }
            }
        }
        else if (mFilterUIMode == eFilterUIMode.Contribution)
        {
            (this.FindChild("InfoFrame")).gameObject.LocalScale(new Vector3(534.1687f, 230f, 1f));
            (this.FindChild("WoodFrame")).gameObject.LocalScale(new Vector3(589.3f, 340f, 1f)); 

            // Shows Btn_1 to Btn_3 only, though the frames keep the same 230 and 340 heights used
            // by the six-button modes.
            for (int i = 1; i < mBtnCount + 1; i++)
            {
                if (i > 3)
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(false);
                }
                else
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(true);
                }
            }
        }
        else if (mFilterUIMode == eFilterUIMode.Group)
        {
            (this.FindChild("InfoFrame")).gameObject.LocalScale(new Vector3(534.1687f, 230f, 1f));
            (this.FindChild("WoodFrame")).gameObject.LocalScale(new Vector3(589.3f, 340f, 1f)); 

            // Shows Btn_1 to Btn_6 for the six Group labels.
            for (int i = 1; i < mBtnCount + 1; i++)
            {
                if (i > 6)
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(false);
                }
                else
                {
                    this.GetComponent<UIButtonMessage>("Btn_" + i).gameObject.SetActive(true);
                }
            }
        }
    }
}
