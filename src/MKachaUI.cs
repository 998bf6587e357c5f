/*
 * Drives this screen. Init wires six clickable entries and two detail buttons to message handlers
 * on this object, tags each with an MItem id, and fills in localized texts. ToKacha refreshes the
 * player counters, registers this as the current UI, shows it and sets the back buttons. Each exit
 * path (lobby, card package, content list) hides the screen with UnShow. Clicking an entry stores
 * its id in the static mKind before the map changes, so later code reads the choice from there.
 * The card package and content list managers are built lazily on first use.
 */
using UnityEngine;
using System.Collections;

public class MKachaUI : MBaseUI
{
    /// <summary>
    /// Number of entries Init wires; the arrays are sized by it, and indices 1, 4 and 5 take their
    /// own paths.
    /// </summary>
    private int mMaxCount = 6;

    private UIButtonMessage[] mGoKachaBtnEventAy;

    private TextMesh mGBrandCount;
    private TextMesh mFShipCount;
    private TextMesh mSMoneyCount;

    private UILabel mEdictsKachaNum;
    private UILabel mFShipKachaNum;
    private UILabel mSMoneyKachaNum;

    private MItem[] mGoKachaKindAy;

    /// <summary>
    /// Highest card package id that ToKacha checks; Init sets it to 20.
    /// </summary>
    private int mPackCount;
    

    // kind
    public static byte mKind = (byte)0;

    //categray
    public static eKachaMode mKachaMode;

    public void Init()
    {
        mPackCount = 20;
        mGoKachaBtnEventAy = new UIButtonMessage[mMaxCount];
        mGoKachaKindAy = new MItem[mMaxCount];
        // Indices 0, 2 and 3 bind Frame_1, Frame_3 and Frame_4 through i + 1. Indices 1 and 4 bind
        // the OkBtn of Frame_2 and Frame_2_2 with a widened collider. Index 5 binds Frame_2_3
        // itself.
        for (int i = 0; i < mMaxCount; i++)
        {
            if (i == 1)
            {
                mGoKachaBtnEventAy[i] = this.AddComponent<UIButtonMessage>("Frame/Frame_" + (i + 1) + "/OkBtn");
                mGoKachaKindAy[i] = mGoKachaBtnEventAy[i].AddComponent<MItem>();
                mGoKachaBtnEventAy[i].target = gameObject;
                mGoKachaBtnEventAy[i].trigger = UIButtonMessage.Trigger.OnClick;
                mGoKachaBtnEventAy[i].functionName = "GoKachaBtnEvent";
                ((mGoKachaBtnEventAy[i].collider) as BoxCollider).size = new Vector3(570, 74, 0);
                // Lets drags that start on the wide button still scroll the Frame panel.
                mGoKachaBtnEventAy[i].AddComponent<UIDragPanelContents>().draggablePanel = gameObject.GetComponent<UIDraggablePanel>("Frame");
            }
            else if (i == 4)
            {
                mGoKachaBtnEventAy[i] = this.AddComponent<UIButtonMessage>("Frame/Frame_2_2/OkBtn");
                mGoKachaKindAy[i] = mGoKachaBtnEventAy[i].AddComponent<MItem>();
                mGoKachaBtnEventAy[i].target = gameObject;
                mGoKachaBtnEventAy[i].trigger = UIButtonMessage.Trigger.OnClick;
                mGoKachaBtnEventAy[i].functionName = "GoKachaBtnEvent";
                ((mGoKachaBtnEventAy[i].collider) as BoxCollider).size = new Vector3(570, 74, 0);
                mGoKachaBtnEventAy[i].AddComponent<UIDragPanelContents>().draggablePanel = gameObject.GetComponent<UIDraggablePanel>("Frame");
            }
            else if (i == 5)
            {
                mGoKachaBtnEventAy[i] = this.AddComponent<UIButtonMessage>("Frame/Frame_2_3");
                mGoKachaKindAy[i] = mGoKachaBtnEventAy[i].AddComponent<MItem>();
                mGoKachaBtnEventAy[i].target = gameObject;
                mGoKachaBtnEventAy[i].trigger = UIButtonMessage.Trigger.OnClick;
                mGoKachaBtnEventAy[i].functionName = "GoKachaBtnEvent";
            }
            else
            {
                mGoKachaBtnEventAy[i] = this.AddComponent<UIButtonMessage>("Frame/Frame_" + (i + 1));
                mGoKachaKindAy[i] = mGoKachaBtnEventAy[i].AddComponent<MItem>();
                mGoKachaBtnEventAy[i].target = gameObject;
                mGoKachaBtnEventAy[i].trigger = UIButtonMessage.Trigger.OnClick;
                mGoKachaBtnEventAy[i].functionName = "GoKachaBtnEvent";
            }
        }
        // GoKachaBtnEvent copies these ids into mKind. Slot order differs from id order: slot 1
        // (Frame_2 OkBtn) sends 4 and slot 5 (Frame_2_3) sends 10.
        mGoKachaKindAy[0].mID = 1;
        mGoKachaKindAy[1].mID = 4;
        mGoKachaKindAy[2].mID = 2;
        mGoKachaKindAy[3].mID = 3;
        mGoKachaKindAy[4].mID = 5;
        mGoKachaKindAy[5].mID = 10;

        TextMesh iGotoWord1 = this.GetComponent<TextMesh>("Frame/Frame_1/Word_Info");
        TDynamicTextManager.Self.AddFont(iGotoWord1);
        iGotoWord1.text = TUITextManager.Self.GetUIText(200032).ToHtmlColor("#FFFFFF");
        TextMesh iGotoWord2 = this.GetComponent<TextMesh>("Frame/Frame_3/Word_Info");
        TDynamicTextManager.Self.AddFont(iGotoWord2);
        iGotoWord2.text = TUITextManager.Self.GetUIText(200033).ToHtmlColor("#FFFFFF");
        TextMesh iGotoWord3 = this.GetComponent<TextMesh>("Frame/Frame_4/Word_Info");
        TDynamicTextManager.Self.AddFont(iGotoWord3);
        iGotoWord3.text = TUITextManager.Self.GetUIText(200034).ToHtmlColor("#FFFFFF");

        TextMesh mGotoWord3 = this.GetComponent<TextMesh>("Frame/Frame_2_3/Word_Info");
        TDynamicTextManager.Self.AddFont(mGotoWord3);
        mGotoWord3.text = TUITextManager.Self.GetUIText(200772);

        TextMesh mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_1/Word_TitleName");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(10053).ToHtmlColor("#FFFF99");
        TDynamicTextManager.Self.AddFont(mitemWord1_1);
        // Clones the title as a smaller subtitle parented to entry 0. Cutting characterSize by
        // 0.3125 leaves 68.75%, so a size of 16 becomes 11.
        TextMesh mitemWord1_2 = GBuild.BuildGameObject(mitemWord1_1.gameObject).GetComponent<TextMesh>();
        mitemWord1_2.characterSize = mitemWord1_2.characterSize - mitemWord1_2.characterSize * 0.3125f;
        TDynamicTextManager.Self.AddFont(mitemWord1_2);
        mitemWord1_2.transform.parent = mGoKachaBtnEventAy[0].transform;
        mitemWord1_2.gameObject.LocalScale(Vector3.one);
        mitemWord1_2.gameObject.LocalPostion(new Vector3(-171.0711f, -51.59374f, -37.57056f));
        mitemWord1_2.text = TUITextManager.Self.GetUIText(200759);
        mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_2/OkBtn/Word");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(200468);
        // For these three language codes the button label shrinks to 75%, so a size of 20 becomes
        // 15; other languages keep the prefab size.
        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
        {

            mitemWord1_1.characterSize = mitemWord1_1.characterSize * .75f;
        }
        TDynamicTextManager.Self.AddFont(mitemWord1_1);

        mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_2/DetailBtn/Word");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(10146);
        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
        {
            mitemWord1_1.characterSize = mitemWord1_1.characterSize * .75f;
        }
        TDynamicTextManager.Self.AddFont(mitemWord1_1);



        mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_2_2/OkBtn/Word");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(200469);
        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
        {

            mitemWord1_1.characterSize = mitemWord1_1.characterSize * .75f;
        }        
        TDynamicTextManager.Self.AddFont(mitemWord1_1);

        mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_2_2/DetailBtn/Word");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(10146);
        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
        {
            mitemWord1_1.characterSize = mitemWord1_1.characterSize * .75f;
        }        
        TDynamicTextManager.Self.AddFont(mitemWord1_1);






        mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_3/Word_TitleName");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(10054).ToHtmlColor("#FFFF99");
        TDynamicTextManager.Self.AddFont(mitemWord1_1);
        mitemWord1_2 = GBuild.BuildGameObject(mitemWord1_1.gameObject).GetComponent<TextMesh>();
        mitemWord1_2.characterSize = mitemWord1_2.characterSize - mitemWord1_2.characterSize * 0.3125f;
        TDynamicTextManager.Self.AddFont(mitemWord1_2);
        mitemWord1_2.transform.parent = mGoKachaBtnEventAy[2].transform;
        mitemWord1_2.gameObject.LocalScale(Vector3.one);
        mitemWord1_2.gameObject.LocalPostion(new Vector3(-171.0711f, -51.59374f, -37.57056f));
        mitemWord1_2.text = TUITextManager.Self.GetUIText(200760);

        mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_4/Word_TitleName");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(10055).ToHtmlColor("#FFFF99");
        TDynamicTextManager.Self.AddFont(mitemWord1_1);
        mitemWord1_2 = GBuild.BuildGameObject(mitemWord1_1.gameObject).GetComponent<TextMesh>();
        mitemWord1_2.characterSize = mitemWord1_2.characterSize - mitemWord1_2.characterSize * 0.3125f;
        TDynamicTextManager.Self.AddFont(mitemWord1_2);
        mitemWord1_2.transform.parent = mGoKachaBtnEventAy[3].transform;
        mitemWord1_2.gameObject.LocalScale(Vector3.one);
        mitemWord1_2.gameObject.LocalPostion(new Vector3(-171.0711f, -51.59374f, -37.57056f));
        mitemWord1_2.text = TUITextManager.Self.GetUIText(200761);


        mitemWord1_1 = this.GetComponent<TextMesh>("Frame/Frame_2_3/Word_TitleName");
        mitemWord1_1.text = TUITextManager.Self.GetUIText(200767).ToHtmlColor("#FFFF99");
        TDynamicTextManager.Self.AddFont(mitemWord1_1);
        // Same subtitle clone as for entry 0, but parented to entry 5 and placed at y = -12
        // instead of -51.59.
        mitemWord1_2 = GBuild.BuildGameObject(mitemWord1_1.gameObject).GetComponent<TextMesh>();
        mitemWord1_2.characterSize = mitemWord1_2.characterSize - mitemWord1_2.characterSize * 0.3125f;
        TDynamicTextManager.Self.AddFont(mitemWord1_2);
        mitemWord1_2.transform.parent = mGoKachaBtnEventAy[5].transform;
        mitemWord1_2.gameObject.LocalScale(Vector3.one);
        mitemWord1_2.gameObject.LocalPostion(new Vector3(-171.0711f, -12, -37.57056f));
        mitemWord1_2.text = TUITextManager.Self.GetUIText(200768);

        mGBrandCount = this.GetComponent<TextMesh>("Frame/Frame_1/Word_Num");
        TDynamicTextManager.Self.AddFont(mGBrandCount);
        mFShipCount = this.GetComponent<TextMesh>("Frame/Frame_3/Word_Num");
        TDynamicTextManager.Self.AddFont(mFShipCount);
        mSMoneyCount = this.GetComponent<TextMesh>("Frame/Frame_4/Word_Num");
        TDynamicTextManager.Self.AddFont(mSMoneyCount);

        // Badge labels filled by the Set...KachaNum methods; each is toggled together with its
        // NumFrame sibling.
        mEdictsKachaNum = this.GetComponent<UILabel>("Frame/Frame_1/Word_Num_2");
        mFShipKachaNum = this.GetComponent<UILabel>("Frame/Frame_3/Word_Num_2");
        mSMoneyKachaNum = this.GetComponent<UILabel>("Frame/Frame_4/Word_Num_2");

        this.GetComponent<UISlicedSprite>("Frame/Frame_2/Banner").spriteName = "Banner_1";
        this.GetComponent<UISlicedSprite>("Frame/Frame_2_2/Banner").spriteName = "Banner_5";

        // Entry 5 has no count badge, so its badge parts are hidden once here.
        mGoKachaBtnEventAy[5].FindChild("NumFrame").gameObject.SetActive(false);
        mGoKachaBtnEventAy[5].FindChild("Word_Num_2").gameObject.SetActive(false);        

        // The detail buttons carry ids 0 and 1, which LookContentEvent maps to the two banner
        // content modes.
        UIButtonMessage iGotoDetail1 = this.AddComponent<UIButtonMessage>("Frame/Frame_2/DetailBtn");
        iGotoDetail1.trigger = UIButtonMessage.Trigger.OnClick;
        iGotoDetail1.target = gameObject;
        iGotoDetail1.functionName = "LookContentEvent";
        MItem iDetailID1 = iGotoDetail1.AddComponent<MItem>();
        iDetailID1.mID = 0;

        iGotoDetail1 = this.AddComponent<UIButtonMessage>("Frame/Frame_2_2/DetailBtn");
        iGotoDetail1.trigger = UIButtonMessage.Trigger.OnClick;
        iGotoDetail1.target = gameObject;
        iGotoDetail1.functionName = "LookContentEvent";
        iDetailID1 = iGotoDetail1.AddComponent<MItem>();
        iDetailID1.mID = 1;
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    /*=============================================================
	 * 功能 : 扭蛋主畫面Show
	 * 參數 : 
	 *=============================================================*/
    public void ToKacha()
    {
        // All counters are refreshed each time the screen opens, so it shows the player's current
        // values.
        mKachaMode = eKachaMode.Kacha;
        SetEdictsKachaNum();
        SetFShipKachaNum();
        SetSMoneyKachaNum();
        SetFShipCount();
        SetSMoneyCount();
        SetGBrandCount();


        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        string iWrod = TUITextManager.Self.GetUIText(10003);
        bool isPack = false;
        // Checks ids 1 through mPackCount inclusive (1..20). If any package reports 1, a second
        // back-button action leading to KachaToCardPackage is added.
        for (int i = 1; i < mPackCount + 1; i++)
        {
            if (TCardPackage.Self.GetCardPackage(DefineCenter.sDefineKind, i) == 1)
            {
                isPack = true;
                break;
            }
        }
        if (isPack)
        {
            TMainUIManger.Self.BackBtn("KachaToLobby", gameObject, iWrod, "KachaToCardPackage", gameObject, TUITextManager.Self.GetUIText(200508), 1);
        }
        else
        {
            TMainUIManger.Self.BackBtn("KachaToLobby", gameObject, iWrod);
        }
        // While GMark.Is reports mark 1 unset on the player's GameMark, the guide step is set and
        // panel dragging is turned off. Otherwise dragging is switched back on, in case an earlier
        // visit left it disabled.
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_8;
            gameObject.GetComponent<UIDraggablePanel>("Frame").enabled = false;
        }
        else
        {
            gameObject.GetComponent<UIDraggablePanel>("Frame").enabled = true;
        }
    }
    /*=============================================================
	 * 功能 : 扭蛋回去大廳畫面
	 * 參數 : 
	 *=============================================================*/
    public void KachaToLobby()
    {
        // Hides this screen before handing control back through RetrunBack with "ToLobby".
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TMainUIManger.Self.mUI.gameObject, "ToLobby");
    }

    public void KachaToCardPackage()
    {
        UnShow();
        // Builds the manager on first use; after that the existing instance is reused.
        if (TCardPackageManager.Self == null)
        {
            MGameSys.DoStartCoroutine(BuildCardPackage());
        }
        else
        {
            OpenCardPackage();
        }
    }

    public IEnumerator BuildCardPackage()
    {
        // The connect indicator is opened and closed around the load. Init is awaited so that
        // Self.mUI exists before OpenCardPackage uses it.
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.DoStartCoroutine(TCardPackageManager.Init());
        TConnectManager.Self.Open(false, 1);
        OpenCardPackage();
    }

    public void OpenCardPackage()
    {
        TCardPackageManager.Self.mUI.ToCardPackage();
    }

    private void GoKachaBtnEvent(GameObject iObj)
    {        
        // The id from the clicked entry's MItem (1, 4, 2, 3, 5 or 10) is kept in a static field so
        // it outlives this screen after the map change.
        mKind = (byte)iObj.GetComponent<MItem>().mID;
        MGameSys.DoStartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Kacha));
        TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(false);

        TMainUIManger.sLobbyState = eLobby.None;
        UnShow();

        // Same mark check as ToKacha: during the guided visit, the click hides the teaching UI and
        // sends the finish message.
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MNewUserGuide.Self.HideTeachUI();
            GMsgCommon.Send_NewPlayerTeachFin_Msg();

            // Only for these two define kinds is an Android activity method called with three
            // strings; both Java objects are disposed by the using blocks.
            if (DefineCenter.sDefineKind == eDefineKind.Puzle_Android_TWMyCardEast||
                DefineCenter.sDefineKind==eDefineKind.Puzle_Android_TWMyCardEastFull)
            {
                using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        currentActivity.Call("StartUn1758Register", new object[3] { "90001", GManData.mPlayer.ManID.ToString(), "PuzzleMyCardEast" });
                    }
                }
            }
        }
        // Sent on every click, whether or not the guide was active.
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Kacha);//下扭蛋回應
    }
    /// <summary>
    /// The three badge methods share one rule: a scaled value of 0 hides the badge and its frame, a
    /// value above 99 shows "N", and anything else shows the value.
    /// </summary>
    private void SetEdictsKachaNum()
    {
        if (GManData.mPlayer.Edicts == 0)
        {
            mEdictsKachaNum.text = "0";
            mEdictsKachaNum.gameObject.SetActive(false);
            gameObject.FindChild("Frame/Frame_1/NumFrame").gameObject.SetActive(false);
        }
        else if (GManData.mPlayer.Edicts > 99)
        {
            mEdictsKachaNum.text = "N";
            mEdictsKachaNum.gameObject.SetActive(true);
            gameObject.FindChild("Frame/Frame_1/NumFrame").gameObject.SetActive(true);
        }
        else
        {
            mEdictsKachaNum.text = GManData.mPlayer.Edicts.ToString();
            mEdictsKachaNum.gameObject.SetActive(true);
            gameObject.FindChild("Frame/Frame_1/NumFrame").gameObject.SetActive(true);
        }
    }

    private void SetFShipKachaNum()
    {
        // FShip is counted in whole units of 100 by integer division. 2550 gives 25, 99 gives 0
        // and hides the badge, and 10000 gives 100 and shows "N".
        if (GManData.mPlayer.FShip / 100 == 0)
        {
            mFShipKachaNum.text = "0";
            mFShipKachaNum.gameObject.SetActive(false);
            gameObject.FindChild("Frame/Frame_3/NumFrame").gameObject.SetActive(false);
        }
        else if (GManData.mPlayer.FShip / 100 > 99)
        {
            mFShipKachaNum.text = "N";
            mFShipKachaNum.gameObject.SetActive(true);
            gameObject.FindChild("Frame/Frame_3/NumFrame").gameObject.SetActive(true);
        }
        else
        {
            mFShipKachaNum.text = (GManData.mPlayer.FShip / 100).ToString();
            mFShipKachaNum.gameObject.SetActive(true);
            gameObject.FindChild("Frame/Frame_3/NumFrame").gameObject.SetActive(true);
        }
    }

    private void SetSMoneyKachaNum()
    {
        // SMoney is counted in whole units of 1000. 45999 gives 45, and 100000 gives 100 and shows
        // "N".
        if (GManData.mPlayer.SMoney / 1000 == 0)
        {
            mSMoneyKachaNum.text = "0";
            mSMoneyKachaNum.gameObject.SetActive(false);
            gameObject.FindChild("Frame/Frame_4/NumFrame").gameObject.SetActive(false);
        }
        else if (GManData.mPlayer.SMoney / 1000 > 99)
        {
            mSMoneyKachaNum.text = "N";
            mSMoneyKachaNum.gameObject.SetActive(true);
            gameObject.FindChild("Frame/Frame_4/NumFrame").gameObject.SetActive(true);
        }
        else
        {
            mSMoneyKachaNum.text = (GManData.mPlayer.SMoney / 1000).ToString();
            mSMoneyKachaNum.gameObject.SetActive(true);
            gameObject.FindChild("Frame/Frame_4/NumFrame").gameObject.SetActive(true);
        }
    }

    private void SetGBrandCount()
    {
        // Shown as a fraction of 10, such as "3/10"; the value itself is not clamped.
        mGBrandCount.text = GManData.mPlayer.GBrand.ToString() + "/10";
    }
    private void SetFShipCount()
    {
        // From 100000 up, shows truncated thousands with a K, so 123456 gives "123K"; 99999 is
        // still shown in full.
        if (GManData.mPlayer.FShip >= 100000)
        {
            mFShipCount.text = (GManData.mPlayer.FShip / 1000).ToString() + "K";
        }
        else
        {
            mFShipCount.text = GManData.mPlayer.FShip.ToString();
        }
    }
    private void SetSMoneyCount()
    {
        if (GManData.mPlayer.SMoney >= 100000)
        {
            mSMoneyCount.text = (GManData.mPlayer.SMoney / 1000).ToString() + "K";
        }
        else
        {
            mSMoneyCount.text = GManData.mPlayer.SMoney.ToString();
        }
    }

    /*=============================================================
	 * 功能: 判斷記憶石是否有免費服務，顯示閃爍，並且做作閃爍效果。
	 * 參數:
	 *=============================================================*/
    private void ShowJewelShine()
    {
        TweenColor iJewelFrameColor = this.GetComponent<TweenColor>("Frame/Frame_1/Treasure/InfoFrame_2");
        GameObject iJewelLight = this.FindChild("Frame/Frame_1/Treasure/TurnLight").gameObject;

        // With Edicts above 0 the frame tween is reset and stopped and the light is hidden. At 0
        // or below the tween is reset and enabled again, and the light is shown.
        if (GManData.mPlayer.Edicts > 0)
        {
            iJewelFrameColor.Reset();
            iJewelFrameColor.enabled = false;
            iJewelLight.SetActive(false);
        }
        else
        {
            iJewelFrameColor.Reset();
            iJewelFrameColor.enabled = true;
            iJewelLight.SetActive(true);
        }
    }

    private void LookContentEvent(GameObject iObj)
    {
        // Ids other than 0 and 1 leave the previous mode in place before the list opens.
        int iID = iObj.GetComponent<MItem>().mID;

        if (iID == 0)
        {
            MKachaContenListUI.mKachaContenListMode = eKachaContentMode.Banner_1;
        }
        else if (iID == 1)
        {
            MKachaContenListUI.mKachaContenListMode = eKachaContentMode.Banner_2;
        }
        ToKachaContentListUI();
    }

    /////////活動畫面/////////
    public void ToKachaContentListUI()
    {
        // Builds the manager lazily. Unlike the card package path, the build coroutine runs on
        // this component rather than through MGameSys.
        if (TKachaContenListManager.Self == null)
        {
            StartCoroutine(BuildKachaContenListUI());
        }
        else
        {
            OpenKachaContenListUI();
        }
    }

    IEnumerator BuildKachaContenListUI()
    {
        TConnectManager.Self.Open(true, 1);
        // TKachaContenListManager.Init creates the UI after one yielded frame, so
        // OpenKachaContenListUI finds mUI already set.
        yield return StartCoroutine(TKachaContenListManager.Init());
        TConnectManager.Self.Open(false, 1);
        OpenKachaContenListUI();
    }

    private void OpenKachaContenListUI()
    {
        // UnShow runs here, so on the first visit the screen stays up until loading has finished.
        UnShow();

        TKachaContenListManager.Self.mUI.gameObject.SetActive(true);

        // Registers the list UI with RetrunBack under "ToKachaContentList", the same way
        // KachaToLobby uses "ToLobby".
        TMainUIManger.Self.mUI.RetrunBack(TKachaContenListManager.Self.mUI.gameObject, "ToKachaContentList");
    }
}
