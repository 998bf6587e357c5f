/*
 * Shows one category of the guild store as a scrolling list of item rows and lets the player
 * inspect or buy an entry. Init builds the first row from the scene, and every other row is
 * created later as a copy of it. SetGuildStoreMode must be called before ToLuckyBagStore, whose
 * coroutine filters TGuildStoreDataManager entries by the chosen category, fills or hides rows and
 * shows the panel. SetBuyCount later adds purchase counters to those rows. Clicks on a row's
 * button or picture find the row through its MItem index, and mCommodityID carries the chosen item
 * into the confirmation callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MLuckyBagStoreUI : MBaseUI
{
    /// <summary>
    /// Widgets of one store row; because it is a struct, rows are always changed through the array
    /// element (mLuckBag[i].X = ...), since a local copy would not update the array.
    /// </summary>
    private struct TLuckBag
    {
        public GameObject LuckyBagObj;
        public UISprite Pic;
        public TextMesh Name;
        public TextMesh Price;
        public UIButtonMessage BuyEvent;
        public TextMesh Buy;

        /// <summary>
        /// Shows the required guild level and flashes through LvLimitColor while the guild is below
        /// it.
        /// </summary>
        public UILabel GuildLvLimit;
        public TextMesh BuyCountLimit;
        public TweenColor LvLimitColor;
    }

    /// <summary>
    /// Store categories; BuildContent turns each into data kind 1 to 4 in declaration order and
    /// picks the matching title.
    /// </summary>
    enum eGuildStore
    {
        Weapon,
        PromoteMaterial,
        Key,
        LuckyBag
    }

    /// <summary>
    /// Number of store entries that matched the current category; only rows below this index are
    /// shown and filled.
    /// </summary>
    private int mCommodityCount;
    /// <summary>
    /// Row widgets, with slot 0 taken from the scene in Init; the array only ever grows, and extra
    /// slots are hidden rather than removed.
    /// </summary>
    TLuckBag[] mLuckBag;

    private eGuildStore mNowGuildStoreKind;

    /// <summary>
    /// Item ID from the last row clicked, which OkEvent later sends to the server.
    /// </summary>
    private int mCommodityID;

    /// <summary>
    /// Entries of the current category in row order, so row index i always pairs with
    /// mNowStoreData[i].
    /// </summary>
    private List<TFileOrgStoreData> mNowStoreData;

    /// <summary>
    /// Must run before ToLuckyBagStore, because BuildContent copies slot 0 as the template for
    /// every other row.
    /// </summary>
    public void Init()
    {
        mNowStoreData = new List<TFileOrgStoreData>();
       
        mLuckBag = new TLuckBag[1];
        mLuckBag[0].LuckyBagObj = this.FindChild("Frame/Frame").gameObject;
        // Slot 0 gets its button, tween and MItem through AddComponent; copied rows look these up
        // with GetComponent, so they depend on the copy keeping them.
        mLuckBag[0].BuyEvent = mLuckBag[0].LuckyBagObj.AddComponent<UIButtonMessage>("Btn");
        mLuckBag[0].BuyEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mLuckBag[0].BuyEvent.target = gameObject;
        mLuckBag[0].BuyEvent.functionName = "BuyEvent";
        // The MItem index links a click back to its row; BuildContent sets it again on every
        // rebuild.
        mLuckBag[0].LuckyBagObj.AddComponent<MItem>().mIdx = 0;

        mLuckBag[0].Pic = mLuckBag[0].LuckyBagObj.GetComponent<UISprite>("Pic/Pic");
        mLuckBag[0].Name = mLuckBag[0].LuckyBagObj.GetComponent<TextMesh>("Word_TitleName");
        TDynamicTextManager.Self.AddFont(mLuckBag[0].Name);
        mLuckBag[0].Price = mLuckBag[0].LuckyBagObj.GetComponent<TextMesh>("Word");
        TDynamicTextManager.Self.AddFont(mLuckBag[0].Price);
        mLuckBag[0].Buy = mLuckBag[0].LuckyBagObj.GetComponent<TextMesh>("Btn/Word");
        TDynamicTextManager.Self.AddFont(mLuckBag[0].Buy);
        mLuckBag[0].Buy.text = TUITextManager.Self.GetUIText(10191);
        mLuckBag[0].GuildLvLimit = mLuckBag[0].LuckyBagObj.GetComponent<UILabel>("Wold_LV");
        mLuckBag[0].LvLimitColor = mLuckBag[0].GuildLvLimit.AddComponent<TweenColor>();
        // The level label pulses in a loop between light red and dark red every half second while
        // the guild is below the level limit.
        mLuckBag[0].LvLimitColor.from = new Color(1f, 0.266f, 0.266f, 1.0f);
        mLuckBag[0].LvLimitColor.to = new Color(0.513f, 0f, 0f, 1.0f);
        mLuckBag[0].LvLimitColor.duration = 0.5f;
        mLuckBag[0].LvLimitColor.style = UITweener.Style.Loop;
        mLuckBag[0].BuyCountLimit = mLuckBag[0].LuckyBagObj.GetComponent<TextMesh>("Word_Num");
        TDynamicTextManager.Self.AddFont(mLuckBag[0].BuyCountLimit);

        // A 110 by 110 collider on the picture makes it clickable, and clicking it opens the
        // item's description through CommodityContentEvent.
        BoxCollider aBoxCollider = mLuckBag[0].LuckyBagObj.AddComponent<BoxCollider>("Pic");
        aBoxCollider.size = new Vector3(110f, 110f, 1f);
        aBoxCollider.center = new Vector3(12f, 3f, -50f);

        UIButtonMessage aFrameBtn = mLuckBag[0].LuckyBagObj.AddComponent<UIButtonMessage>("Pic");
        aFrameBtn.trigger = UIButtonMessage.Trigger.OnClick;
        aFrameBtn.target = gameObject;
        aFrameBtn.functionName = "CommodityContentEvent";
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Runs the build as a coroutine so the list is filled after a one-frame delay.
    /// </summary>
    public void ToLuckyBagStore()
    {
        StartCoroutine(BuildContent());
    }

    /// <summary>
    /// Called by name through the back button set up at the end of BuildContent; it hides this
    /// panel and reopens the guild store panel.
    /// </summary>
    void LuckyBagStoreToGuildStore()
    {
        UnShow();
        TGuildStoreManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TGuildStoreManager.Self.mUI.gameObject, "ToGuildStore");
    }

    /// <summary>
    /// Rebuilds the whole list each time it runs, reusing rows made on earlier runs.
    /// </summary>
    IEnumerator BuildContent()
    {
        // Waits one frame before building.
        yield return true;
        mCommodityCount = 0;
        mNowStoreData.Clear();

        // Turns the category into the data's kind number, for example LuckyBag becomes 4; a value
        // outside the enum matches no case and leaves the kind at 0.
        byte aKind = 0;
        switch (mNowGuildStoreKind)
        {
            case eGuildStore.Weapon:
                aKind = 1;
                break;
            case eGuildStore.PromoteMaterial:
                aKind = 2;
                break;
            case eGuildStore.Key:
                aKind = 3;
                break;
            case eGuildStore.LuckyBag:
                aKind =  4;
                break;
        }

        foreach(TFileOrgStoreData aData in TGuildStoreDataManager.Self.mData)
        {
            if (aData.CommodityKind != aKind)
                continue;
            mNowStoreData.Add(aData);
            mCommodityCount += 1;
        }

        // expand array
        if (mLuckBag.Length < mCommodityCount)
        {
            // Grows the array so every matching entry has a slot; new slots start with a null
            // object and are built in the loop below.
            Array.Resize(ref mLuckBag, mCommodityCount);
        }

        for (int i = 0; i < mLuckBag.Length; i++)
        {
            if (i < mCommodityCount)
            {
                if (mLuckBag[i].LuckyBagObj == null)
                {
                    // New rows are copies of slot 0 under the same parent, stacked 155 units
                    // apart: row 2 sits at y = -310. Slot 0 keeps its scene position.
                    mLuckBag[i].LuckyBagObj = GBuild.BuildGameObject(mLuckBag[0].LuckyBagObj);
                    mLuckBag[i].LuckyBagObj.transform.parent = mLuckBag[0].LuckyBagObj.transform.parent;
                    mLuckBag[i].LuckyBagObj.LocalScale(Vector3.one);
                    mLuckBag[i].LuckyBagObj.LocalPostion(new Vector3(0, -(i * 155), 0));

                    mLuckBag[i].Pic = mLuckBag[i].LuckyBagObj.GetComponent<UISprite>("Pic/Pic");
                    mLuckBag[i].Name = mLuckBag[i].LuckyBagObj.GetComponent<TextMesh>("Word_TitleName");
                    TDynamicTextManager.Self.AddFont(mLuckBag[i].Name);
                    mLuckBag[i].Price = mLuckBag[i].LuckyBagObj.GetComponent<TextMesh>("Word");
                    TDynamicTextManager.Self.AddFont(mLuckBag[i].Price);
                    mLuckBag[i].BuyEvent = mLuckBag[i].LuckyBagObj.GetComponent<UIButtonMessage>("Btn");
                    
                    mLuckBag[i].Buy = mLuckBag[i].LuckyBagObj.GetComponent<TextMesh>("Btn/Word");
                    TDynamicTextManager.Self.AddFont(mLuckBag[i].Buy);
                    mLuckBag[i].Buy.text = TUITextManager.Self.GetUIText(10191);
                    mLuckBag[i].GuildLvLimit = mLuckBag[i].LuckyBagObj.GetComponent<UILabel>("Wold_LV");
                    mLuckBag[i].LvLimitColor = mLuckBag[i].GuildLvLimit.GetComponent<TweenColor>();
                    mLuckBag[i].BuyCountLimit = mLuckBag[i].LuckyBagObj.GetComponent<TextMesh>("Word_Num");
                    TDynamicTextManager.Self.AddFont(mLuckBag[i].BuyCountLimit);
                }

                // A limit of 0 means no level requirement, so the label is cleared.
                if (mNowStoreData[i].GuildLvLimit == 0)
                {
                    mLuckBag[i].GuildLvLimit.text = string.Empty;
                }
                else
                {
                    mLuckBag[i].GuildLvLimit.text = "LV:" + mNowStoreData[i].GuildLvLimit;
                }

                // Below the required level the label pulses. Otherwise the tween stops and a fixed
                // light blue color replaces whatever color it left behind.
                if (GManData.GuildData.LV < mNowStoreData[i].GuildLvLimit)
                {
                    mLuckBag[i].LvLimitColor.enabled = true;
                    
                }
                else
                {
                    mLuckBag[i].LvLimitColor.enabled = false;
                    mLuckBag[i].GuildLvLimit.color = new Color(0.471f, 0.804f, 1f);
                }
                
                // Counters are cleared and hidden here and only shown again by SetBuyCount.
                mLuckBag[i].BuyCountLimit.text = string.Empty;
                mLuckBag[i].BuyCountLimit.gameObject.SetActive(false);

                // Sets the index again, because a reused row may now show a different entry.
                mLuckBag[i].LuckyBagObj.GetComponent<MItem>().mIdx = i;
                mLuckBag[i].Pic.spriteName = mNowStoreData[i].CommodityIcon;
                mLuckBag[i].Name.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(mNowStoreData[i].CommodityNameID), "#FFFF99" );
                string aPriceStr = TUITextManager.Self.GetUIText(201032) + "  ";
                // Builds the price line from each need, for example a kind 1 need of 500 adds its
                // currency name plus ":500  ". Kinds without a label add nothing.
                foreach(TFileOrgNeed aOrgNeed in mNowStoreData[i].NeedAy)
                {
                    aPriceStr += GetCommodityDemand(aOrgNeed);
                }

                // The wrap width passed to ToNewline depends on the client language: 45 for EN and
                // KR, 60 for TAI, and 30 for any other language.
                if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
                {
                    mLuckBag[i].Price.text = aPriceStr.ToNewline(45);
                }
                else if (CSystem.cLanguage == "TAI")
                {
                    mLuckBag[i].Price.text = aPriceStr.ToNewline(60);
                }
                else
                {
                    mLuckBag[i].Price.text = aPriceStr.ToNewline(30);
                }
                mLuckBag[i].LuckyBagObj.SetActive(true);
            }
            else
            {
                // Slots left over from a larger earlier list are hidden.
                mLuckBag[i].LuckyBagObj.SetActive(false);
            }

        }

        GMsgCommon.Send_GetPlayerData_Msg(35);

        // Scrolls the list back to its start so a shorter rebuilt list is not left scrolled past
        // its end.
        this.GetComponent<UIDraggablePanel>("Frame").ResetPosition();

        // Registers this panel as the current UI before showing it and setting up the back button.
        TMainUIManger.Self.mUI.mNowUI = this;

        Show();

        string aTitleName = string.Empty;


        switch (mNowGuildStoreKind)
        {
            case eGuildStore.Weapon:
                aTitleName = TUITextManager.Self.GetUIText(200982);
                break;
            case eGuildStore.PromoteMaterial:
                aTitleName = TUITextManager.Self.GetUIText(200983);
                break;
            case eGuildStore.Key:
                aTitleName = TUITextManager.Self.GetUIText(200984);
                break;
            case eGuildStore.LuckyBag:
                aTitleName = TUITextManager.Self.GetUIText(200981);
                break;
        }

        // The back button calls LuckyBagStoreToGuildStore on this object by name and shows the
        // category title.
        TMainUIManger.Self.BackBtn("LuckyBagStoreToGuildStore", gameObject, aTitleName);

      

        yield break;

        

    }

    /// <summary>
    /// Reads mCommodityCount and mNowStoreData, so the list must already be built. BuyCountLimitID
    /// is 1-based into mGuildStoreBuyNumber: an ID of 3 with 2 bought and a limit of 5 shows "2/5".
    /// </summary>
    public void SetBuyCount()
    {
        
        for (int i = 0; i < mCommodityCount;i++)
        {
            if (mNowStoreData[i].BuyCountLimit != 0)
            {
                if (mNowStoreData[i].BuyCountLimitID != 0)
                {
                    mLuckBag[i].BuyCountLimit.text = (GManData.mGuildStoreBuyNumber[mNowStoreData[i].BuyCountLimitID - 1] + "/" + mNowStoreData[i].BuyCountLimit).ToHtmlColor("#66FFFF");
                    mLuckBag[i].BuyCountLimit.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Gives the price text for one need: a localized label for kinds 1 to 6, then the amount and
    /// two spaces. Any other kind returns an empty string.
    /// </summary>
    private string GetCommodityDemand(TFileOrgNeed iOrgNeed)
    {
        string aDemand = string.Empty;
        switch (iOrgNeed.Kind)
        {
            case 1:
                aDemand += TUITextManager.Self.GetUIText(200201);
                break;
            case 2:
                aDemand += TUITextManager.Self.GetUIText(200208);
                break;
            case 3:
                aDemand += TUITextManager.Self.GetUIText(200864);
                break;
            case 4:
                aDemand += TUITextManager.Self.GetUIText(201033);
                break;
            case 5:
                aDemand += TUITextManager.Self.GetUIText(201034);
                break;
            case 6:
                aDemand += TUITextManager.Self.GetUIText(25903);
                break;
            default:
                return string.Empty;
        }

        aDemand += ":" + iOrgNeed.Value.ToString() + "  ";

        return aDemand;
    }

    /// <summary>
    /// The int is cast straight to the enum, so 0 to 3 select Weapon, PromoteMaterial, Key and
    /// LuckyBag.
    /// </summary>
    public void SetGuildStoreMode(int iGuildStore)
    {
        mNowGuildStoreKind = (eGuildStore)iGuildStore;
    }

    /// <summary>
    /// iObj is the clicked button, and its parent row holds the MItem index. The checks run in
    /// order: item ID, guild level, purchase limit and then each cost. The first failure shows a
    /// message and stops the purchase.
    /// </summary>
    private void BuyEvent(GameObject iObj)
    {
        int aIdx = iObj.transform.parent.GetComponent<MItem>().mIdx;
        mCommodityID = mNowStoreData[aIdx].ID;

        Debug.Log("CommodityID:" + mCommodityID);

        if (mCommodityID == 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201029), TUITextManager.Self.GetUIText(200156));
            return;
        }

        if(GManData.GuildData.LV < mNowStoreData[aIdx].GuildLvLimit)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201038), TUITextManager.Self.GetUIText(200156));
            return;
        }

        // Counts are checked only when both the limit and the counter ID are non-zero, using the
        // same 1-based lookup as SetBuyCount.
        if (mNowStoreData[aIdx].BuyCountLimit != 0)
        {
            if (mNowStoreData[aIdx].BuyCountLimitID != 0)
            {
                if (GManData.mGuildStoreBuyNumber[mNowStoreData[aIdx].BuyCountLimitID - 1] >= mNowStoreData[aIdx].BuyCountLimit)
                {
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201059), TUITextManager.Self.GetUIText(200156));
                    return;
                }
            }
        }
        

        // Costs are checked against the player's own member entry, since granary and contribution
        // are per-member values. If no member matches the player's ID, the loop ends without
        // checking any cost and the confirmation still opens.
        foreach(TMemberType aMember in GManData.GuildData.Member)
        {
            if (aMember.mManID == GManData.mPlayer.ManID)
            {
                foreach(TFileOrgNeed aNeed in mNowStoreData[aIdx].NeedAy)
                {
                    switch (aNeed.Kind)
                    {
                        // Kind 0 is an unused cost slot and is skipped; kinds outside 0 to 6 stop
                        // the purchase with a message.
                        case 0:
                            break;
                        case 1:
                            if (GManData.mPlayer.Money < aNeed.Value)
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200650), TUITextManager.Self.GetUIText(200156));
                                return;
                            }
                            break;
                        case 2:
                            // Diamond is cast to uint so it compares with the unsigned need value.
                            if ((uint)GManData.mPlayer.KeepData.Diamond < aNeed.Value)
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200053), TUITextManager.Self.GetUIText(200156));
                                return;
                            }
                            break;
                        case 3:
                            if (aMember.mAllGranary < aNeed.Value)
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201016), TUITextManager.Self.GetUIText(200156));
                                return;
                            }
                            break;
                        case 4:
                            if (aMember.mContribution < aNeed.Value)
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201009), TUITextManager.Self.GetUIText(200156));
                                return;
                            }
                            break;
                        case 5:
                            if (GManData.mPlayer.Badge < aNeed.Value)
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201037), TUITextManager.Self.GetUIText(200156));
                                return;
                            }
                            break;
                        case 6:
                            if (GManData.mPlayer.SMoney < aNeed.Value)
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200055), TUITextManager.Self.GetUIText(200156));
                                return;
                            }
                            break;
                        default:
                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201030), TUITextManager.Self.GetUIText(200156));
                            return;
                    }
                }
                break;
            }
        }
        // Opens a two-button confirmation that names the item; only confirming it runs OkEvent.
        MInfoBox.Self.ShowBox(
            new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), 
                TUITextManager.Self.GetUIText(100002), string.Empty, 
                TUITextManager.Self.GetUIText(201035) + TUITextManager.Self.GetUIText(mNowStoreData[aIdx].CommodityNameID),
                OkEvent));
    }

    /// <summary>
    /// Sends whichever mCommodityID is set when OK is pressed, which is the one from the last row
    /// clicked.
    /// </summary>
    void OkEvent()
    {
        GMsgGuild.Send_GuildStore_Msg(mCommodityID);
    }

    /// <summary>
    /// Shares the index lookup and ID check with BuyEvent but only shows the item's description. It
    /// also sets mCommodityID.
    /// </summary>
    void CommodityContentEvent(GameObject iObj)
    {
        int aIdx = iObj.transform.parent.GetComponent<MItem>().mIdx;
        mCommodityID = mNowStoreData[aIdx].ID;

        Debug.Log("CommodityID:" + mCommodityID);

        if (mCommodityID == 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201029), TUITextManager.Self.GetUIText(200156));
            return;
        }

        MInfoBox.Self.OpenCloseInfoBoxObj();

        MInfoBox.Self.ShowBox(
            new TInfoBoxData(eBoxType.NoBtn,
                string.Empty,
                string.Empty,
                string.Empty,
                TUITextManager.Self.GetUIText(mNowStoreData[aIdx].CommodityTextID)));
    }



}
