/*
 * Builds and drives the store menu: a scrolling column of 130-unit rows (VIP progress, gems, a
 * free-gem offer wall, the award list, the secret shop, web links and point-card shops), shown or
 * hidden according to build kind, store version and server web settings. Init must run first; it
 * places each row by using mCount, the number of extra rows inserted above the point where the
 * next row goes. ToStore then refreshes the VIP progress and the award badge and shows the menu.
 * The button handlers hide it and hand control to another store UI, or open a web page, a billing
 * activity or Google in-app billing. Buttons reach their handlers by method name strings, so
 * renaming a handler breaks its button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MStoreUI : MBaseUI
{
    /// <summary>
    /// Store purchase kinds (06_001) named in the code: 4 buys weapon slots.
    /// </summary>
    public enum eItemType { Equipment = 4 }

    private GameObject mNumFrame;
    private UILabel mBounsNum;
    //--點選事件-----------
    private UIButtonMessage mJewelBtnEvent;
    private UIButtonMessage mSecretBtnEvent;
    private UIButtonMessage mAwardBtnEvent;
    private UIButtonMessage mVTCBtnEvent; //台灣
    private UIButtonMessage mFreeJewelBtnEvent;
    private UIDraggablePanel mDragPanel;
    //點數卡
    private UIButtonMessage[] mPointCardEventAy;
    /// <summary>
    /// Static, so it is shared by every instance. buildCashStore sets it, and it sizes the three
    /// point-card arrays.
    /// </summary>
    public static int mMaxPointKindCount;
    private TextMesh[] mTitleTextAy;
    /// <summary>
    /// Card kind of the last point-card row clicked. PointCardEvent sets it before it opens the
    /// point-purchase UI.
    /// </summary>
    public static PointKind mCardKind;
    public static MPointCard[] mPointCardAy;
    //--說明事件------------
    private UIButtonMessage mPointExplainEvent;

    /// <summary>
    /// Row offset used for layout. Each counted row pushes the rows placed after it down by 130
    /// units.
    /// </summary>
    private int mCount;

    /// <summary>
    /// Set when MyCard billing is launched in a separate activity. OnApplicationFocus uses it to
    /// refresh player data once the game regains focus.
    /// </summary>
    private bool mIsFromWebStore;


    /// <summary>
    /// Builds the rows top to bottom. The order matters because each row reads mCount after the
    /// rows above it have added to it. Example: with no Tai build and the gem row shown, mCount is
    /// 1, so the award row lands at -439.1808 - 130 = -569.1808, and the secret row one row lower
    /// at -699.1808.
    /// </summary>
    public void Init()
    {
        mCount = 0;
        // This build reserves one row at the top, which its first point card later fills (see
        // buildCashStore).
        if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_Tai)
            mCount++;

        mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
        mDragPanel.enabled = true;

        // The VIP row sits at a fixed -309.1808. Every other row steps down from -439.1808 in
        // 130-unit steps, matching the 130-high colliders.
        var aStoreVIPBtnEvent = this.AddComponent<UIButtonMessage>("Frame/Frame_VIP");
        aStoreVIPBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        aStoreVIPBtnEvent.target = gameObject;
        aStoreVIPBtnEvent.functionName = "VIPBtnEvent";
        aStoreVIPBtnEvent.GetComponent<BoxCollider>().size = new Vector3(650f, 130f, 1f);
        aStoreVIPBtnEvent.LocalPostion(new Vector3(0f, -309.1808f, 0f));

        //寶石事件
        mJewelBtnEvent = this.AddComponent<UIButtonMessage>("Frame/Frame_2");
        mJewelBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mJewelBtnEvent.target = gameObject;
        mJewelBtnEvent.functionName = "JewelBtnEvent";
        mJewelBtnEvent.GetComponent<BoxCollider>().size = new Vector3(650f, 130f, 1f);
        // The gem row is positioned even when it ends up hidden, but mCount only grows when it is
        // shown, so a hidden gem row leaves no gap.
        mJewelBtnEvent.LocalPostion(new Vector3(0f, -439.1808f - mCount * 130f, 0f));
        if (GManData.mIsStoredValue && CSystem.IsMyCard == false)
        {
            mCount++;
            mJewelBtnEvent.gameObject.SetActive(true);
        }
        else
            mJewelBtnEvent.gameObject.SetActive(false);


        //勳章事件
        mAwardBtnEvent = this.AddComponent<UIButtonMessage>("Frame/Frame_1");
        // The free-gem row is built from the award row and placed in the award row's slot. The
        // award row is positioned after this block, so it moves down one row whenever the free-gem
        // row exists.
        if (TDefineParmMgr.Self != null && 1 == TDefineParmMgr.Self.IsOpen(DefineCenter.sDefineKind))
        {
            mFreeJewelBtnEvent = GBuild.BuildGameObject(mAwardBtnEvent.gameObject).GetComponent<UIButtonMessage>();
            mFreeJewelBtnEvent.GetComponent<UISprite>("Pic_1/Pic").spriteName = "ThingPic_0001";
            mFreeJewelBtnEvent.name = "Frame_6";
            mDragPanel.AddChild(mFreeJewelBtnEvent.gameObject);
            mFreeJewelBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
            mFreeJewelBtnEvent.target = this.gameObject;
            mFreeJewelBtnEvent.functionName = "FreeJewelBtnEvent";
            mFreeJewelBtnEvent.GetComponent<BoxCollider>().size = new Vector3(650f, 130f, 1f);
            mFreeJewelBtnEvent.LocalScale(Vector3.one);
            mFreeJewelBtnEvent.LocalPostion(new Vector3(0f, -439.1808f - mCount * 130f, 0f));
            TextMesh aFreeOfferWallText = mFreeJewelBtnEvent.GetComponent<TextMesh>("Word_TitleName");
            TDynamicTextManager.Self.AddFont(aFreeOfferWallText);
            aFreeOfferWallText.text = TUITextManager.Self.GetUIText(200509).ToHtmlColor("#ffff99");
            Debug.Log(TUITextManager.Self.GetUIText(200509));
            mCount++;
        }

        mAwardBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mAwardBtnEvent.target = gameObject;
        mAwardBtnEvent.functionName = "AwardBtnEvent";
        mAwardBtnEvent.GetComponent<BoxCollider>().size = new Vector3(650f, 130f, 1f);
        mAwardBtnEvent.LocalPostion(new Vector3(0f, -439.1808f - mCount * 130f, 0f));

        //秘商事件
        mSecretBtnEvent = this.AddComponent<UIButtonMessage>("Frame/Frame_3");
        mSecretBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mSecretBtnEvent.target = this.gameObject;
        mSecretBtnEvent.functionName = "SecretBtnEvent";
        mSecretBtnEvent.GetComponent<BoxCollider>().size = new Vector3(650f, 130f, 1f);
        // The base here is -569.1808 rather than -439.1808, so the secret row always sits one row
        // below the award row, whatever mCount is.
        mSecretBtnEvent.LocalPostion(new Vector3(0f, -569.1808f - mCount * 130f, 0f));
        //台灣ScratchCard事件
        if (TFileWeb.Self.IsOpen(0))
        {
            mCount++;
            mVTCBtnEvent = GBuild.BuildGameObject(mAwardBtnEvent.gameObject).GetComponent<UIButtonMessage>();
            UISprite aSprite = mVTCBtnEvent.GetComponent<UISprite>("Pic_1/Pic");
            aSprite.spriteName = "Box_1_2";
            mVTCBtnEvent.name = "Frame_4";
            mDragPanel.AddChild(mVTCBtnEvent.gameObject);
            mVTCBtnEvent.LocalScale(Vector3.one);
            mVTCBtnEvent.LocalPostion(new Vector3(0f, -569.1808f - mCount * 130f, 0f));
            mVTCBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
            mVTCBtnEvent.target = this.gameObject;
            mVTCBtnEvent.functionName = "VTCEvent";
            // This lookup finds the title by path, so it only works after the copy has been
            // renamed Frame_4 and added under the drag panel.
            TextMesh text = this.GetComponent<TextMesh>("Frame/Frame_4/Word_TitleName");
            TDynamicTextManager.Self.AddFont(text);
            text.text = TUITextManager.Self.GetUIText(200325).ToHtmlColor("#ffff99");
            mDragPanel.enabled = true;
        }
        //目前點數卡說明
        if (TFileWeb.Self.mDataAy.Length >= 5 && TFileWeb.Self.IsOpen(4) && CSystem.IsMyCard)
        {
            mCount++;
            mPointExplainEvent = GBuild.BuildGameObject(mAwardBtnEvent.gameObject).GetComponent<UIButtonMessage>();
            UISprite aSprite = mPointExplainEvent.GetComponent<UISprite>("Pic_1/Pic");
            aSprite.spriteName = "ThingPic_0018";
            mPointExplainEvent.name = "Frame_5";
            mDragPanel.AddChild(mPointExplainEvent.gameObject);
            mPointExplainEvent.LocalScale(Vector3.one);
            mPointExplainEvent.LocalPostion(new Vector3(0f, -569.1808f - mCount * 130f, 0f));
            mPointExplainEvent.trigger = UIButtonMessage.Trigger.OnClick;
            mPointExplainEvent.target = this.gameObject;
            mPointExplainEvent.functionName = "PointExplainEvent";
            TextMesh text = this.GetComponent<TextMesh>("Frame/Frame_5/Word_TitleName");
            TDynamicTextManager.Self.AddFont(text);
            text.text = TUITextManager.Self.GetUIText(200440).ToHtmlColor("#ffff99");
            mDragPanel.enabled = true;
        }

        //---------------
        mNumFrame = GBuild.BuildGameObject(TMainUIManger.Self.mUI.FindChild("MainUi_Down/FightBtn/NumFrame").gameObject);
        mBounsNum = GBuild.BuildGameObject(TMainUIManger.Self.mUI.FindChild("MainUi_Down/FightBtn/Word_1").gameObject).GetComponent<UILabel>();

        mAwardBtnEvent.AddChild(mNumFrame);
        mNumFrame.LocalScale(new Vector3(35f, 35f, 1f));
        mNumFrame.LocalPostion(new Vector3(271.3005f, -0.2345886f, -156.2931f));

        mAwardBtnEvent.AddChild(mBounsNum.gameObject);
        mBounsNum.LocalScale(new Vector3(30f, 30f, 1f));
        mBounsNum.LocalPostion(new Vector3(252.2768f, 0.3984985f, -173.6395f));

        TextMesh aAwardTextMesh = this.GetComponent<TextMesh>("Frame/Frame_1/Word_TitleName");
        aAwardTextMesh.text = TUITextManager.Self.GetUIText(200148).ToHtmlColor("#FFFF99");
        TDynamicTextManager.Self.AddFont(aAwardTextMesh);

        aAwardTextMesh = this.GetComponent<TextMesh>("Frame/Frame_2/Word_TitleName");
        aAwardTextMesh.text = TUITextManager.Self.GetUIText(200149).ToHtmlColor("#FFFF99");
        TDynamicTextManager.Self.AddFont(aAwardTextMesh);

        aAwardTextMesh = this.GetComponent<TextMesh>("Frame/Frame_3/Word_TitleName");
        aAwardTextMesh.text = TUITextManager.Self.GetUIText(200150).ToHtmlColor("#FFFF99");
        TDynamicTextManager.Self.AddFont(aAwardTextMesh);

        aAwardTextMesh = this.GetComponent<TextMesh>("Frame/Frame_3/Word_Buy");
        aAwardTextMesh.text = TUITextManager.Self.GetUIText(200151).ToHtmlColor("#66FFFF");
        TDynamicTextManager.Self.AddFont(aAwardTextMesh);

        aAwardTextMesh = this.GetComponent<TextMesh>("Frame/Frame_VIP/Btn/Word");
        aAwardTextMesh.text = TUITextManager.Self.GetUIText(200314).ToHtmlColor("#FFFFFF");
        TDynamicTextManager.Self.AddFont(aAwardTextMesh);

        // When the SDK store is used, no point-card rows are built and the point-card arrays stay
        // unassigned.
        if (CSystem.cUseSdkStore == false)
        {
            buildCashStore();
        }
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Call after Init. It refreshes the VIP display and the badge, marks this as the current UI
    /// and shows it. The back button then calls StoreToLobby by name.
    /// </summary>
    public void ToStore()
    {
        UpdateAccuDia();

        int aBounsCnt = BonusCount();
        // A count of zero hides both badge parts rather than showing "0".
        if (aBounsCnt == 0)
        {
            mNumFrame.SetActive(false);
            mBounsNum.gameObject.SetActive(false);
        }
        else
        {
            mNumFrame.SetActive(true);
            mBounsNum.gameObject.SetActive(true);
            mBounsNum.text = aBounsCnt.ToString();
        }

        TMainUIManger.Self.mUI.mNowUI = this;

        Show();

        TMainUIManger.Self.BackBtn("StoreToLobby", gameObject, TUITextManager.Self.GetUIText(10004));
    }

    void ShowBounsCount()
    {

    }

    /// <summary>
    /// Opens the URL of web entry 0, the same entry whose open flag decided whether Init built this
    /// row.
    /// </summary>
    void VTCEvent()
    {
        GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(0));
    }

    void PointExplainEvent()
    {
        GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(4));
    }

    public void StoreToLobby()
    {
        TMainUIManger.Self.mUI.ToLobby();
    }

    /// <summary>
    /// Reads web entry 14, so it does nothing unless the table has at least 15 entries. The inline
    /// setting is checked first; if it is set, an in-game web view opens and the shared close
    /// button and input block are shown. Otherwise the entry's plain open flag sends the URL to an
    /// outside browser.
    /// </summary>
    public void VIPBtnEvent(GameObject iObj)
    {
        if (TFileWeb.Self.mDataAy.Length >= 15)
        {
            if (TFileWeb.Self.IsInlineOpen(14))
            {
                string myWebsiteURL = TFileWeb.Self.GetWebUrl(14);
                WebViewMgr.instance.OpenWebView(myWebsiteURL, 0f, 0f, 1f, 0.84f);
                TMainUIManger.Self.mUI.mCloseInlineWebBtn.gameObject.SetActive(true);
                TMainUIManger.Self.mUI.mInlineWebBlock.gameObject.SetActive(true);
            }
            else if (TFileWeb.Self.IsOpen(14))
            {
                GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(14));
            }
        }
    }
    public void AwardBtnEvent()
    {
        UnShow();

        TMainUIManger.Self.mUI.GiftBtnEvent();
    }

    /// <summary>
    /// Has three paths. Google in-app billing runs a coroutine that hides the store itself only on
    /// success. The MyCard-East builds start outside billing and return without hiding the store.
    /// All other builds reach UnShow at the end, including builds that match no branch, which hide
    /// the store without opening anything.
    /// </summary>
    public void JewelBtnEvent()
    {
        if (CSystem.cUseGoogleIAB)
        {
            MGameSys.DoStartCoroutine(ToJewelStoreCoroutine_Android());
            return;
        }
        else if (DefineCenter.sDefineKind == eDefineKind.Puzle_Android_TWMyCardEast || DefineCenter.sDefineKind == eDefineKind.Puzle_Android_TWMyCardEastFull)
        {
            // Set before launching billing, so that returning to the app triggers
            // OnApplicationFocus's player-data refresh.
            mIsFromWebStore = true;
            //meyCard只能用唯讀事件
            using (AndroidJavaClass test = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = test.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The server number is the last two decimal digits of ManID. For example,
                    // ManID 12345 gives "45", sent with the DB id inside a single-quoted JSON-like
                    // string that is URL-escaped before the Java call.
                    string aData1 = (GManData.mPlayer.ManID % 100).ToString();
                    string aData2 = GManData.mDBID.ToString();
                    string serverlogic = "{'gametype':" + 3 + ",'serverno':" + aData1 + ",'flow':" + aData2 + "}";
                    jo.Call("StartBilling", "90001", GManData.mPlayer.ManID.ToString(), WWW.EscapeURL(serverlogic), "PuzzleMyCardEast");
                }
            }
            return;
        }
        else if(DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWDaldario)
        {
            // If an earlier order is still pending, a message offers to resend it, and the back
            // action is pointed at ToStore instead of opening the gem store.
            if (MDaldarioConnector.Connector.CheckExistOrder())
            {
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200168), string.Empty, MDaldarioConnector.Connector.ReSend);
                TMainUIManger.Self.mUI.RetrunBack(this.gameObject, "ToStore");
            }
            else
            {
                TJewelStoreManager.Self.mUI.gameObject.SetActive(true);
                TMainUIManger.Self.mUI.RetrunBack(TJewelStoreManager.Self.mUI.gameObject, "StoreToJewelStore");
            }
        }
        UnShow();
    }

    /// <summary>
    /// Opens the gem store after initialising its UI. The back action is registered as
    /// StoreToJewelStore, the same as the other gem-store entry paths.
    /// </summary>
    public void GetProudectData()
    {
        TJewelStoreManager.Self.mUI.Init();
        TJewelStoreManager.Self.mUI.gameObject.SetActive(true);

        UnShow();

        TMainUIManger.Self.mUI.RetrunBack(TJewelStoreManager.Self.mUI.gameObject, "StoreToJewelStore");
    }

    public void SecretBtnEvent()
    {
        TSecretStoreManager.Self.mUI.gameObject.SetActive(true);

        UnShow();

        TMainUIManger.Self.mUI.RetrunBack(TSecretStoreManager.Self.mUI.gameObject, "StoreToSecretStore");
    }
    public void FreeJewelBtnEvent()
    {
        TapjoyAndroid.showOffers();
    }

    /// <summary>
    /// Redraws the VIP block from the player's accumulated gems. Each call first disables the extra
    /// digit sprite and the VIP button collider, so a lower tier never keeps a sprite left over
    /// from an earlier call. Each tier shows a level sprite and "current/next threshold". Example:
    /// 750 gems falls in [500, 1000), which gives "SpeedNum_0003" and "750/1K".
    /// </summary>
    public void UpdateAccuDia()
    {
        UISprite aVip_1 = this.GetComponent<UISprite>("Frame/Frame_VIP/VipNum_1");
        aVip_1.enabled = false;

        UISprite aVip_2 = this.GetComponent<UISprite>("Frame/Frame_VIP/VipNum_2");
        BoxCollider aBoxCollider = this.GetComponent<BoxCollider>("Frame/Frame_VIP/Btn");
        aBoxCollider.enabled = false;

        TextMesh aNumText = this.GetComponent<TextMesh>("Frame/Frame_VIP/Word_Num");
        TDynamicTextManager.Self.AddFont(aNumText);

        // The value is unsigned, so the first branch covers 0 through 59.
        uint aVipNum = GManData.mPlayer.KeepData.AddDia;

        if (aVipNum < 60) //level 1
        {
            aVip_2.spriteName = "SpeedNum_0001";
            aNumText.text = (aVipNum.ToString() + "/60").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 60 && aVipNum < 500) //level 2
        {
            aVip_2.spriteName = "SpeedNum_0002";
            aNumText.text = (aVipNum.ToString() + "/500").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 500 && aVipNum < 1000) //level 3
        {
            aVip_2.spriteName = "SpeedNum_0003";
            aNumText.text = (aVipNum.ToString() + "/1K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 1000 && aVipNum < 2000) //level 4
        {
            aVip_2.spriteName = "SpeedNum_0004";
            aNumText.text = (aVipNum.ToString() + "/2K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 2000 && aVipNum < 5000) //level 5
        {
            aVip_2.spriteName = "SpeedNum_0005";
            aNumText.text = (aVipNum.ToString() + "/5K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 5000 && aVipNum < 10000) //level 6
        {
            aVip_2.spriteName = "SpeedNum_0006";
            aNumText.text = (aVipNum.ToString() + "/10K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 10000 && aVipNum < 20000) //level 7
        {
            aVip_2.spriteName = "SpeedNum_0007";
            aNumText.text = (aVipNum.ToString() + "/20K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 20000 && aVipNum < 50000) //level 8
        {
            aVip_2.spriteName = "SpeedNum_0008";
            aNumText.text = (aVipNum.ToString() + "/50K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 50000 && aVipNum < 100000) //level 9
        {
            aVip_2.spriteName = "SpeedNum_0009";
            aNumText.text = (aVipNum.ToString() + "/100K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 100000 && aVipNum < 500000) //level 10
        {
            aVip_2.spriteName = "SpeedNum_0010";
            aNumText.text = (aVipNum.ToString() + "/500K").ToHtmlColor("#000000");
        }
        else if (aVipNum >= 500000)
        {
            // Only here is the first sprite turned back on, giving a two-sprite display. The text
            // keeps "/500K" because no higher threshold exists.
            aVip_1.spriteName = "SpeedNum_0002";
            aVip_1.enabled = true;
            aVip_2.spriteName = "SpeedNum_0001";
            aNumText.text = (aVipNum.ToString() + "/500K").ToHtmlColor("#000000");
        }
    }

    /// <summary>
    /// Counts the bonus entries the player can claim now, plus pending gifts; ToStore shows this on
    /// the award badge. The last three bonus entries are never checked, and if there are fewer than
    /// three entries the loop does not run. Each entry's current level comes from
    /// MAwardUI.GetBonusLevel, and a negative level skips the entry. The player's stat is then
    /// compared with that level's RValue.
    /// </summary>
    public int BonusCount()
    {
        int aCount = 0;
        int aMaxNode = TFileBonus.Self.mData.Count - 3;
        for (int i = 0; i < aMaxNode; i++)
        {
            TFileBonusPrizeDataC aBonus = TFileBonus.Self.mData.Items(i);
            int aLevel = MAwardUI.GetBonusLevel(aBonus);

            if (aLevel < 0)
                continue;

            switch (aBonus.RKind)
            {
                case (int)eBonusCond.ADay:
                    // Most conditions count when the stat is at least RValue. UnlockNF, LoginDay,
                    // AwakeningEgg and PetAdventureMap instead need the stat to be strictly
                    // greater than RValue.
                    if (GManData.mPlayer.ADay < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    aCount++;
                    break;
                case (int)eBonusCond.CDay:
                    if (GManData.mPlayer.CDay < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    aCount++;
                    break;
                case (int)eBonusCond.UserLv:
                    if (GManData.mPlayer.LV < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    aCount++;
                    break;
                case (int)eBonusCond.UserGems:
                    if (GManData.mPlayer.KeepData.AddDia < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    aCount++;
                    break;
                case (int)eBonusCond.UnlockNF:
                    if (GManData.mPlayer.NFID > aBonus.ItemAy[aLevel].RValue)
                        aCount++;
                    else
                        continue;
                    break;
                case (int)eBonusCond.VIPLevel:
                    if ((int)GManData.mPlayer.KeepData.VIP < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    else
                        aCount++;
                    break;
                case (int)eBonusCond.UnlockPetNum:
                    if (GManData.mPlayer.NowFNum < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    else
                        aCount++;
                    break;
                // Compared against NowFNum, the same field UnlockPetNum uses.
                case (int)eBonusCond.HasPetNum:
                    if (GManData.mPlayer.NowFNum < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    else
                        aCount++;
                    break;
                // This condition never adds to the count.
                case (int)eBonusCond.KeepNormalPetNum:
                    break;
                case (int)eBonusCond.UserReputation:
                    if (GManData.mPlayer.Reputation < aBonus.ItemAy[aLevel].RValue)
                        continue;
                    aCount++;
                    break;
                case (int)eBonusCond.LoginDay:
                    if (GManData.mPlayer.NPID <= aBonus.ItemAy[aLevel].RValue)
                        continue;
                    else
                        aCount++;
                    break;
                case (int)eBonusCond.AwakeningEgg:
                    if (GManData.mPlayer.SPID <= aBonus.ItemAy[aLevel].RValue)
                        continue;
                    else
                        aCount++;
                    break;
                case (int)eBonusCond.PetAdventureMap:
                    if (GManData.mPlayer.HPID <= aBonus.ItemAy[aLevel].RValue)
                        continue;
                    else
                        aCount++;
                    break;
            }
        }
        // Adds every pending gift on top of the claimable bonuses.
        return aCount + GManData.mGiftList.Count;
    }

    /// <summary>
    /// Moves rows to fixed positions by store version, ignoring mCount. The point-card loops assume
    /// buildCashStore has already filled mPointCardEventAy with mMaxPointKindCount entries.
    /// </summary>
    private void CheckSwitchStore()
    {
        if (GManData.mIsStoredValue)
        {
            if (CSystem.AndroidCash == eStoreVersion.AndroidHK
                || CSystem.AndroidCash == eStoreVersion.AndroidTW
                || CSystem.AndroidCash == eStoreVersion.AndroidSG)
            {
                mJewelBtnEvent.gameObject.SetActive(false);
                mSecretBtnEvent.LocalPostion(new Vector3(0f, -439.1808f, 0f));
                mAwardBtnEvent.LocalPostion(new Vector3(0f, -569.1808f, 0f));
                //台灣ScratchCard位置
                if (TFileWeb.Self.IsOpen(0))
                {
                    mVTCBtnEvent.LocalPostion(new Vector3(0f, -699.1808f, 0f));
                    for (int i = 0; i < mMaxPointKindCount; i++)
                    {
                        mPointCardEventAy[i].LocalPostion(new Vector3(0f, -699.1808f - 130 * (i + 1), 0f));
                        mPointCardEventAy[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    for (int i = 0; i < mMaxPointKindCount; i++)
                    {
                        mPointCardEventAy[i].LocalPostion(new Vector3(0f, -569.1808f - 130 * (i + 1), 0f));
                        mPointCardEventAy[i].gameObject.SetActive(true);
                    }
                }
            }
            else if (CSystem.AndroidCash == eStoreVersion.AndroidDebug)
            {
                mJewelBtnEvent.gameObject.SetActive(true);
                mSecretBtnEvent.LocalPostion(new Vector3(0f, -569.1808f, 0f));
                mAwardBtnEvent.LocalPostion(new Vector3(0f, -699.1808f, 0f));
                //台灣ScratchCard位置
                if (TFileWeb.Self.IsOpen(0))
                {
                    for (int i = 0; i < mMaxPointKindCount; i++)
                    {
                        mPointCardEventAy[i].LocalPostion(new Vector3(0f, -829.1808f - 130 * (i + 1), 0f));
                        mPointCardEventAy[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    for (int i = 0; i < mMaxPointKindCount; i++)
                    {
                        mPointCardEventAy[i].LocalPostion(new Vector3(0f, -699.1808f - 130 * (i + 1), 0f));
                        mPointCardEventAy[i].gameObject.SetActive(true);
                    }
                }
            }
            else if (CSystem.AndroidCash == eStoreVersion.AndroidGoogle)
            {
                mJewelBtnEvent.gameObject.SetActive(true);
                mSecretBtnEvent.LocalPostion(new Vector3(0f, -569.1808f, 0f));
                mAwardBtnEvent.LocalPostion(new Vector3(0f, -699.1808f, 0f));
            }
            else
            {
                mJewelBtnEvent.gameObject.SetActive(false);
                mSecretBtnEvent.LocalPostion(new Vector3(0f, -439.1808f, 0f));
                mAwardBtnEvent.LocalPostion(new Vector3(0f, -569.1808f, 0f));
                //台灣ScratchCard位置
                if (TFileWeb.Self.IsOpen(0))
                {
                    mVTCBtnEvent.LocalPostion(new Vector3(0f, -699.1808f, 0f));
                }
            }
        }
        else
        {
            mSecretBtnEvent.LocalPostion(new Vector3(0f, -439.1808f, 0f));
            mAwardBtnEvent.LocalPostion(new Vector3(0f, -569.1808f, 0f));
            mJewelBtnEvent.gameObject.SetActive(false);
            //台灣ScratchCard位置
            if (TFileWeb.Self.IsOpen(0))
            {
                mVTCBtnEvent.LocalPostion(new Vector3(0f, -699.1808f, 0f));
            }
            // For the Google and None versions, the method returns here and leaves the point-card
            // rows as they are.
            if (CSystem.AndroidCash == eStoreVersion.AndroidGoogle ||
                CSystem.AndroidCash == eStoreVersion.AndroidNone)
                return;
            for (int i = 0; i < mMaxPointKindCount; i++)
            {
                mPointCardEventAy[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Creates the point-card rows. An unknown store version returns before anything is created.
    /// IsCloseMycard sets the count to 0 before returning, so the arrays are not allocated either.
    /// The count chosen for each version (3 for Debug and HK, 1 for TW, SG and Google) must match
    /// the indexes SetCashWord writes, or it will index past the arrays.
    /// </summary>
    void buildCashStore()
    {
        if (CSystem.AndroidCash == eStoreVersion.AndroidDebug)
        {
            mMaxPointKindCount = 3;
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidTW)
        {
            mMaxPointKindCount = 1;
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidSG)
        {
            mMaxPointKindCount = 1;
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidHK)
        {
            mMaxPointKindCount = 3;
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidGoogle)
        {
            mMaxPointKindCount = 1;
        }
        else
        {
            return;
        }
        if (CSystem.IsCloseMycard)
        {
            mMaxPointKindCount = 0;
            return;
        }
        if (DefineCenter.sDefineKind == eDefineKind.Puzle_Android_Debug ||
            DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWGooglePlayFull ||
            DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWGooglePlay ||
            DefineCenter.sDefineKind == eDefineKind.Puzle_Android_TWMyCard)
        {
            mCount++;
            // Some builds get one extra MyCard-purchase row, built from the gem row. It calls
            // PointCardEvent2 and counts as one more row below the rows already placed.
            UIButtonMessage aPointCardEvent9 = GBuild.BuildGameObject(mJewelBtnEvent.gameObject).GetComponent<UIButtonMessage>();
            aPointCardEvent9.transform.parent = mDragPanel.transform;
            aPointCardEvent9.LocalScale(Vector3.one);
            aPointCardEvent9.trigger = UIButtonMessage.Trigger.OnClick;
            aPointCardEvent9.target = this.gameObject;
            aPointCardEvent9.functionName = "PointCardEvent2";
            MPointCard aPointCard9 = aPointCardEvent9.AddComponent<MPointCard>();
            TextMesh aTitleText9 = aPointCardEvent9.GetComponent<TextMesh>("Word_TitleName");
            TDynamicTextManager.Self.AddFont(aTitleText9);
            aPointCardEvent9.LocalPostion(new Vector3(0f, -569.1808f - (mCount) * 130f, 0f));
            aTitleText9.text = TUITextManager.Self.GetUIText(200899).ToHtmlColor("#FFFF99");
            aPointCardEvent9.gameObject.SetActive(true);
        }
        //---------------------------------
        mCount++;
        mPointCardEventAy = new UIButtonMessage[mMaxPointKindCount];
        mTitleTextAy = new TextMesh[mMaxPointKindCount];
        mPointCardAy = new MPointCard[mMaxPointKindCount];

        for (int i = 0; i < mMaxPointKindCount; i++)
        {

            // Each card is built from the gem row, attached to the scroll panel, and given an
            // MPointCard that holds its kind, which PointCardEvent reads back.
            mPointCardEventAy[i] = GBuild.BuildGameObject(mJewelBtnEvent.gameObject).GetComponent<UIButtonMessage>();
            mPointCardEventAy[i].transform.parent = mDragPanel.transform;
            mPointCardEventAy[i].LocalScale(Vector3.one);
            mPointCardEventAy[i].trigger = UIButtonMessage.Trigger.OnClick;
            mPointCardEventAy[i].target = this.gameObject;
            mPointCardEventAy[i].functionName = "PointCardEvent";
            mPointCardAy[i] = mPointCardEventAy[i].AddComponent<MPointCard>();
            mTitleTextAy[i] = mPointCardEventAy[i].GetComponent<TextMesh>("Word_TitleName");
            TDynamicTextManager.Self.AddFont(mTitleTextAy[i]);
            mPointCardEventAy[i].LocalPostion(new Vector3(0f, -569.1808f - (mCount + i) * 130f, 0f));
            mPointCardEventAy[i].gameObject.SetActive(true);

            //特別項目
            if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_Tai && i == 0)
            {
                mPointCardEventAy[i].LocalPostion(new Vector3(0f, -439.1808f, 0f));
                mCount--;
            }
        }
        SetCashWord();
    }

    /// <summary>
    /// Gives each point-card row its kind and title, the title built from two UI texts joined
    /// together. Each store version writes only the indexes that buildCashStore created for it.
    /// </summary>
    void SetCashWord()
    {
        switch (CSystem.AndroidCash)
        {
            case eStoreVersion.AndroidDebug:
            case eStoreVersion.AndroidHK:
                {
                    mPointCardAy[0].mKind = PointKind.MyCard;
                    mPointCardAy[1].mKind = PointKind.Dragon;
                    mPointCardAy[2].mKind = PointKind.NineEight;
                    mTitleTextAy[0].text = (TUITextManager.Self.GetUIText(200418) + TUITextManager.Self.GetUIText(200292)).ToHtmlColor("#FFFF99");
                    mTitleTextAy[1].text = (TUITextManager.Self.GetUIText(200364) + TUITextManager.Self.GetUIText(200292)).ToHtmlColor("#FFFF99");
                    mTitleTextAy[2].text = (TUITextManager.Self.GetUIText(200419) + TUITextManager.Self.GetUIText(200292)).ToHtmlColor("#FFFF99");
                    break;
                }
            case eStoreVersion.AndroidTW:
                {
                    mPointCardAy[0].mKind = PointKind.MyCard;
                    mTitleTextAy[0].text = (TUITextManager.Self.GetUIText(200418) + TUITextManager.Self.GetUIText(200292)).ToHtmlColor("#FFFF99");
                }
                break;
            case eStoreVersion.AndroidGoogle:
                {
                    mPointCardAy[0].mKind = PointKind.MyCard;
                    mTitleTextAy[0].text = (TUITextManager.Self.GetUIText(200418) + TUITextManager.Self.GetUIText(200292)).ToHtmlColor("#FFFF99");
                }
                break;
            case eStoreVersion.AndroidSG:
                {
                    mPointCardAy[0].mKind = PointKind.MyCard;
                    mTitleTextAy[0].text = (TUITextManager.Self.GetUIText(200418) + TUITextManager.Self.GetUIText(200292)).ToHtmlColor("#FFFF99");
                }
                break;
            default:
                Debug.Log("CSystem.AndroidCash" + CSystem.AndroidCash);
                break;
        }
    }



    /// <summary>
    /// iObj is the clicked row, whose MPointCard gives the kind. The kind is stored in the static
    /// mCardKind for the purchase UI that opens next. A Singapore MyCard card opens a web page
    /// instead and leaves the store showing.
    /// </summary>
    public void PointCardEvent(GameObject iObj)
    {
        mCardKind = iObj.GetComponent<MPointCard>().mKind;

        if (CSystem.HaveSingapoMycard && mCardKind == PointKind.MyCard)
        {
            GEtcetraMgr.OpenWeb(GetSingapoMycardUrl());
            return;
        }

        TBuyPointManager.Self.mUI.gameObject.SetActive(true);

        UnShow();

        TMainUIManger.Self.mUI.RetrunBack(TBuyPointManager.Self.mUI.gameObject, "ToMyCardList");
    }

    /// <summary>
    /// Opens the MyCard purchase UI directly. No card kind is recorded and the clicked object is
    /// not read.
    /// </summary>
    public void PointCardEvent2(GameObject iObj)
    {
        TMyCardBuyManager.Self.mUI.gameObject.SetActive(true);

        UnShow();

        TMainUIManger.Self.mUI.RetrunBack(TMyCardBuyManager.Self.mUI.gameObject, "ToMyCardList");
    }

    // 回傳 url 讓APP側開啟進行遊戲點數卡付費
    public string GetSingapoMycardUrl()
    {
        var aMyCardUrl = CSystem.LcoalMoneyUrl;
        var aTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        var aHashCode = Extension.ToMD5(aTime.Substring(5, 6) + GManData.mPlayer.ManID + aTime).ToLower();
        return aMyCardUrl + "?GameID=" + GManData.mPlayer.ManID + "&GameName=SangoGemsTH";
    }

    /// <summary>
    /// Runs Google in-app billing in steps, polling a state field on the gem store UI once per
    /// frame. The state is reset to Start first, so a Complete value left from an earlier run
    /// cannot skip the wait. Each wait has its own 10-second deltaTime limit, after which it forces
    /// the failure state. Each failure closes the connecting overlay, shows a message and ends the
    /// coroutine.
    /// </summary>
    public IEnumerator ToJewelStoreCoroutine_Android()
    {
        TConnectManager.Self.Open(isColseBack: true, timeOut: 3);

        TJewelStoreManager.Self.mUI.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.Start;

        string aIABKey = string.Empty;
        aIABKey = CSystem.AndroidIABKey;

        GoogleIAB.init(aIABKey);

        float aTimeOutCnt = 0f;
        // The loop ends only when code outside this method sets the state to InitIABComplete or
        // InitIABFail, or when the timeout forces InitIABFail.
        while (TJewelStoreManager.Self.mUI.mAndroidBuyState != MJewelStoreUI.eAndroidBuyState.InitIABComplete &&
        TJewelStoreManager.Self.mUI.mAndroidBuyState != MJewelStoreUI.eAndroidBuyState.InitIABFail)
        {
            aTimeOutCnt += Time.deltaTime;
            if (aTimeOutCnt > 10f)
            {
                TJewelStoreManager.Self.mUI.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.InitIABFail;
            }
            yield return true;
        }

        if (TJewelStoreManager.Self.mUI.mAndroidBuyState == MJewelStoreUI.eAndroidBuyState.InitIABFail)
        {
            TConnectManager.Self.Close();
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200396),
                         TUITextManager.Self.GetUIText(100009),
                         null);
            yield break;
        }

        string[] aProductID = CSystem.productIdentifier;

        GoogleIAB.queryInventory(aProductID);

        aTimeOutCnt = 0f;
        while (TJewelStoreManager.Self.mUI.mAndroidBuyState != MJewelStoreUI.eAndroidBuyState.QueryComplete &&
        TJewelStoreManager.Self.mUI.mAndroidBuyState != MJewelStoreUI.eAndroidBuyState.QueryFail)
        {
            aTimeOutCnt += Time.deltaTime;
            if (aTimeOutCnt > 10f)
            {
                TJewelStoreManager.Self.mUI.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.QueryFail;
            }
            yield return true;
        }

        if (TJewelStoreManager.Self.mUI.mAndroidBuyState == MJewelStoreUI.eAndroidBuyState.QueryFail)
        {
            TConnectManager.Self.Close();
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200169),
                         TUITextManager.Self.GetUIText(100009),
                         null);
            yield break;
        }

        //消費尚未被兌現的物品
        if (TJewelStoreManager.Self.mUI.purchases.Count > 0)
        {
            TConnectManager.Self.Close();
            for (int i = 0; i < TJewelStoreManager.Self.mUI.purchases.Count; i++)
            {
                GoogleIAB.consumeProduct(TJewelStoreManager.Self.mUI.purchases[i].productId);
            }
        }

        // An empty product list counts as a failure. Otherwise the gem store UI is initialised
        // only once, and only if isInit is not already set.
        if (TJewelStoreManager.Self.mUI.skus.Count > 0)
        {
            if (!TJewelStoreManager.Self.mUI.isInit)
            {
                TJewelStoreManager.Self.mUI.Init();
            }
        }
        else
        {
            TConnectManager.Self.Close();
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200169),
                       TUITextManager.Self.GetUIText(100009),
                       null);
            yield break;
        }

        TJewelStoreManager.Self.mUI.gameObject.SetActive(true);

        UnShow();

        TMainUIManger.Self.mUI.RetrunBack(TJewelStoreManager.Self.mUI.gameObject, "StoreToJewelStore");

        TConnectManager.Self.Close(); // After query complete, if success go into potion(gem) store and close connect
    }
    /// <summary>
    /// Only sets the gem store UI's billing state to ResendComfirmed.
    /// </summary>
    private void OnComfirmResend()
    {
        TJewelStoreManager.Self.mUI.mAndroidBuyState = MJewelStoreUI.eAndroidBuyState.ResendComfirmed;
    }

    /// <summary>
    /// Unity calls this when the app gains or loses focus. It only refreshes store-related player
    /// data when focus returns after a launch from JewelBtnEvent, and clears the flag so the
    /// refresh happens once.
    /// </summary>
    private void OnApplicationFocus(bool iFocused)
    {
        if (iFocused && mIsFromWebStore)
        {
            GMsgCommon.Send_GetPlayerData_Msg((ushort)eMsgCommon.PlayerRefreshReq, (byte)ePlayerLoseType.StoreOnly, true);
            mIsFromWebStore = false;
        }
    }
}
