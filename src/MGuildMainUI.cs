/*
 * Drives the guild main screen: Init wires each named child button of this object to a handler and
 * caches the labels, badge and highlight objects that every later method uses, so it must run
 * first. Each menu button carries an MItem holding a handler name and a lobby state. OpenUI
 * records that state in TMainUIManger.sLobbyState and runs the handler by name, either directly or
 * through the current sub-screen's RetrunBack. Most handlers build their manager in a coroutine on
 * first use, usually behind the connect indicator, and then open its UI. BackEvent frees every
 * open guild manager and returns to the lobby scene, while ShowGuildMainUI refills the labels from
 * GManData and the static guild values.
 */
using UnityEngine;
using System.Collections;
using P31RestKit;

public class MGuildMainUI : MBaseUI
{
    /// <summary>
    /// Read only in Init, where it sets the loading flower's first visibility; after that
    /// ShowFlower and HideFlower switch it.
    /// </summary>
    public static bool sIsActivityStart = false;

    private TextMesh mGuildName;
    private UILabel mGuildGlory;
    private UILabel mGuildResource;
    private UILabel mDiamond;
    private UILabel mContribution;
    private UILabel mGranary;
    private UISprite mEnsign;
    /// <summary>
    /// The Manage button's badge label and frame; SetRecruitNumber is the only code that shows or
    /// hides them after Init.
    /// </summary>
    private UILabel mRecruitNum;
    private UISlicedSprite mNumBackground;
    /// <summary>
    /// Twelve highlights, two per button in the order Fight, Build, Manage, Store, Rank, Back;
    /// DownBtnLight depends on this index order.
    /// </summary>
    private GameObject[] mLight;
    private GameObject mLoadingFlower;

    /// <summary>
    /// Stays null when the prefab has no NewGuideBtn child, so every use checks it first.
    /// </summary>
    private UIButtonMessage mNewGuideBtnEvent;

    /// <summary>
    /// Looks up children by fixed paths, so the prefab must contain each named child; only
    /// NewGuideBtn is optional.
    /// </summary>
    public void Init()
    {
        FindChild ("Massage_System").gameObject.SetActive (false);
        //========================================================================
        UIEventListener lFight = AddComponent<UIEventListener>(this, "FightBtn");
        // OpenUI reads the MItem added next: mFuntionName must match a method of this class,
        // because it is sent by name, and mLobbyState decides both the early return and the
        // highlight.
        lFight.onClick = OpenUI;
        MItem lItemFight = AddComponent<MItem>(lFight);
        lItemFight.mFuntionName = "FightEvent";
        lItemFight.mLobbyState = eLobby.GuildFight;
        // Word_1 and NumFrame form a count badge; it is hidden on every button except Manage,
        // where SetRecruitNumber controls it.
        GetComponent<UILabel>(lFight, "Word_1").gameObject.SetActive(false);
        GetComponent<UISlicedSprite>(lFight, "NumFrame").gameObject.SetActive(false);
        // Button captions come from the UI text table by ID.
        GetComponent<UILabel>(lFight, "Word").text = TUITextManager.Self.GetUIText(101100);

        // The flower is cloned from the loading screen's template and parented under the Fight
        // button, so the position and scale are local to that button.
        mLoadingFlower = GBuild.BuildGameObject(MLoadUI.Self.mFlower);
        AddChild(lFight, mLoadingFlower);
        mLoadingFlower.transform.localPosition = new Vector3(30.65024f, 30.59079f, -50f);
        mLoadingFlower.transform.localScale = new Vector3(50f, 50f, 1);
        mLoadingFlower.SetActive(sIsActivityStart);

        //========================================================================
        UIEventListener lBuild = AddComponent<UIEventListener>(this, "BuildBtn");
        lBuild.onClick = OpenUI;
        MItem lItemBuild = AddComponent<MItem>(lBuild);
        lItemBuild.mFuntionName = "BuildEvent";
        lItemBuild.mLobbyState = eLobby.GuildBuild;
        GetComponent<UILabel>(lBuild, "Word_1").gameObject.SetActive(false);
        GetComponent<UISlicedSprite>(lBuild, "NumFrame").gameObject.SetActive(false);
        GetComponent<UILabel>(lBuild, "Word").text = TUITextManager.Self.GetUIText(101200);

        //========================================================================
        UIEventListener lManage = AddComponent<UIEventListener>(this, "ManageBtn");
        lManage.onClick = OpenUI;
        MItem lItemManage = AddComponent<MItem>(lManage);
        lItemManage.mFuntionName = "OrganizeEvent";
        lItemManage.mLobbyState = eLobby.GuildOrganize;
        mRecruitNum = GetComponent<UILabel>(lManage, "Word_1");
        mNumBackground = GetComponent<UISlicedSprite>(lManage, "NumFrame");
        GetComponent<UILabel>(lManage, "Word").text = TUITextManager.Self.GetUIText(101300);

        //========================================================================
        UIEventListener lStore = AddComponent<UIEventListener>(this, "StoreBtn");
        lStore.onClick = OpenUI;
        MItem lItemStore = AddComponent<MItem>(lStore);
        lItemStore.mFuntionName = "StoreEvent";
        lItemStore.mLobbyState = eLobby.GuildStore;
        GetComponent<UILabel>(lStore, "Word_1").gameObject.SetActive(false);
        GetComponent<UISlicedSprite>(lStore, "NumFrame").gameObject.SetActive(false);
        GetComponent<UILabel>(lStore, "Word").text = TUITextManager.Self.GetUIText(101400);

        //========================================================================
        UIEventListener lRank = AddComponent<UIEventListener>(this, "RankBtn");
        lRank.onClick = OpenUI;
        MItem lItemrRank = AddComponent<MItem>(lRank);
        lItemrRank.mFuntionName = "RankEvent";
        lItemrRank.mLobbyState = eLobby.GuildRank;
        GetComponent<UILabel>(lRank, "Word_1").gameObject.SetActive(false);
        GetComponent<UISlicedSprite>(lRank, "NumFrame").gameObject.SetActive(false);
        GetComponent<UILabel>(lRank, "Word").text = TUITextManager.Self.GetUIText(101500);

        //========================================================================
        UIEventListener lBack = AddComponent<UIEventListener>(this, "BackBtn");
        lBack.onClick = BackEvent;
        GetComponent<UILabel>(lBack, "Word_1").gameObject.SetActive(false);
        GetComponent<UISlicedSprite>(lBack, "NumFrame").gameObject.SetActive(false);
        GetComponent<UILabel>(lBack, "Word").text = TUITextManager.Self.GetUIText(101600);

        //========================================================================
        UIEventListener lDonation = AddComponent<UIEventListener>(this, "Up/Donation");
        // The four buttons on the top strip share MessageEvent; mID carries the resource kind as
        // an int, and MessageEvent casts it back to eResourceKind.
        lDonation.onClick = MessageEvent;
        MItem lItemDonation = AddComponent<MItem>(lDonation);
        lItemDonation.mID = (int)eResourceKind.Contribution;
        mContribution = GetComponent<UILabel>(lDonation, "Word_1");
        mContribution.text = string.Empty;

        UIEventListener lFood = AddComponent<UIEventListener>(this, "Up/Food");
        lFood.onClick = MessageEvent;
        MItem lItemFood = AddComponent<MItem>(lFood);
        lItemFood.mID = (int)eResourceKind.Granary;
        // Unlike the other strip buttons, Food shows its value on the "Word" label, not "Word_1".
        mGranary = GetComponent<UILabel>(lFood, "Word"); ;
        mGranary.text = string.Empty;

        UIEventListener lHonor = AddComponent<UIEventListener>(this, "Up/Honor");
        lHonor.onClick = MessageEvent;
        MItem lItemHonor = AddComponent<MItem>(lHonor);
        lItemHonor.mID = (int)eResourceKind.Glory;
        mGuildGlory = GetComponent<UILabel>(lHonor, "Word_1");
        mGuildGlory.text = string.Empty;

        UIEventListener lItems = AddComponent<UIEventListener>(this, "Up/Items");
        lItems.onClick = MessageEvent;
        MItem lItemItems = AddComponent<MItem>(lItems);
        lItemItems.mID = (int)eResourceKind.Resource;
        mGuildResource = GetComponent<UILabel>(lItems, "Word_1");
        mGuildResource.text = string.Empty;

        //========================================================================
        UIEventListener lGroupInfo = AddComponent<UIEventListener>(this, "Up/GroupInfoBth");
        lGroupInfo.onClick = GuildInfoEvent;
        mEnsign = GetComponent<UISprite>(lGroupInfo, "Pic");
        // Labels and the badge start empty until ShowGuildMainUI calls SetContent.
        mEnsign.spriteName = string.Empty;

        mGuildName = GetComponent<TextMesh>(this, "Up/GroupName/Word_1");
        mGuildName.text = string.Empty;
        // The TextMesh is registered with the dynamic font manager so it can render the guild
        // name.
        TDynamicTextManager.Self.AddFont(mGuildName);

        mDiamond = GetComponent<UILabel>(this, "Up/Jewel/Word_1");
        mDiamond.text = string.Empty;
        //========================================================================

        mLight = new GameObject[12];
        // Pairs fill indices 0–1 Fight, 2–3 Build, 4–5 Manage, 6–7 Store, 8–9 Rank and 10–11 Back.
        mLight[0] = FindChild("FightBtn/Light_1").gameObject;
        mLight[1] = FindChild("FightBtn/Light_2").gameObject;

        mLight[2] = FindChild("BuildBtn/Light_1").gameObject;
        mLight[3] = FindChild("BuildBtn/Light_2").gameObject;

        mLight[4] = FindChild("ManageBtn/Light_1").gameObject;
        mLight[5] = FindChild("ManageBtn/Light_2").gameObject;

        mLight[6] = FindChild("StoreBtn/Light_1").gameObject;
        mLight[7] = FindChild("StoreBtn/Light_2").gameObject;

        mLight[8] = FindChild("RankBtn/Light_1").gameObject;
        mLight[9] = FindChild("RankBtn/Light_2").gameObject;

        mLight[10] = FindChild("BackBtn/Light_1").gameObject;
        mLight[11] = FindChild("BackBtn/Light_2").gameObject;

        if (FindChild("NewGuideBtn") != null)
        {
            mNewGuideBtnEvent = AddComponent<UIButtonMessage>(this, "NewGuideBtn");
            // UIButtonMessage calls the method with this name on this gameObject when clicked, so
            // the string must match NewGuideBtnEvent2 exactly.
            mNewGuideBtnEvent.functionName = "NewGuideBtnEvent2";
            mNewGuideBtnEvent.target = gameObject;
            mNewGuideBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
           
            // The button is hidden unless inline page 24 is open; ShowGuildMainUI checks the same
            // condition again each time it shows the screen.
            if (!TFileWeb.Self.IsInlineOpen(24))
            {
                mNewGuideBtnEvent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys the whole screen object, and the cached fields go with it.
    /// </summary>
    public void Free()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// The unused parameter, defaulted to null, lets this serve as a click handler and also be
    /// called directly. Most managers are released by coroutines started through MGameSys; the
    /// fight list and donation managers are released by direct calls. Each is skipped when its Self
    /// is null.
    /// </summary>
    public void BackEvent(GameObject iObj = null)
    {
        if (TGuildBuildMenuManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildBuildMenuManager.Free());
        }
        if (TGuildBuildDevelopManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildBuildDevelopManager.Free());
        }
        if (TGuildMemberManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildMemberManager.Free());
        }
        if (TGuildStoreManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildStoreManager.Free());
        }
        if (TGuildStoreTitleManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildStoreTitleManager.Free());
        }

        if (TLuckyBagStoreManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TLuckyBagStoreManager.Free());
        }
        if (TGuildInfoManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildInfoManager.Free());
        }
        if (TMyGuildInfoManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TMyGuildInfoManager.Free());
        }
        if (TGuildRankManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildRankManager.Free());
        }
        if (TGuildAllRankManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildAllRankManager.Free());
        }

        if (TGuildManageManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TGuildManageManager.Free());
        }
        if (TGuildFightListManager.Self != null)
        {
            TGuildFightListManager.Self.Free();
        }
        if (TGuildDonateListManager.Self != null)
        {
            TGuildDonateListManager.Self.Free();
        }
        if (TGuildDonateDiamondManager.Self != null)
        {
            TGuildDonateDiamondManager.Self.Free();
        }
        if (TGuildDonateContributionManager.Self != null)
        {
            TGuildDonateContributionManager.Self.Free();
        }
        if (TGuildDonateGranaryManager.Self != null)
        {
            TGuildDonateGranaryManager.Self.Free();
        }

        // After the managers, highlights are cleared and the store title bar is closed before the
        // lobby transition coroutine starts on this component.
        DownBtnLight(eLobby.None);
        CloseGuildStoreTitleUI();
        StartCoroutine(TMainUIManger.Self.mUI.GuildToLobbyScene());
    }

    public void OpenUI(GameObject iObj)
    {
        MItem lItem = iObj.GetComponent<MItem>();
        // Clicking the button of the screen already shown does nothing; for example, with
        // sLobbyState at GuildStore, a second Store click returns here.
        if (TMainUIManger.sLobbyState == lItem.mLobbyState)
        {
            return;
        }

        //进到主界面前，判断是否有弹出框已经打开，如果有就关闭
        CloseGuildStoreTitleUI();
        TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(true);
        // The new state is stored before the handler runs, so what runs next already sees it.
        TMainUIManger.sLobbyState = lItem.mLobbyState;
        string lFuntionName = lItem.mFuntionName;
        if (mNewGuideBtnEvent != null)
        {
            mNewGuideBtnEvent.gameObject.SetActive(false);
        }
        if (MNpcManager.Self != null)
        {
            MNpcManager.Self.Visible(false);
        }
        // With a sub-screen showing, it is hidden and RetrunBack gets this object and the handler
        // name; otherwise the handler is sent directly. DontRequireReceiver means a mistyped name
        // does nothing, with no error.
        if (TMainUIManger.Self.mUI.mNowUI != null)
        {
            TMainUIManger.Self.mUI.mNowUI.UnShow();
            TMainUIManger.Self.mUI.RetrunBack(gameObject, lFuntionName);
        }
        else
        {
            SendMessage(lFuntionName, SendMessageOptions.DontRequireReceiver);
        }
        // While messages are received, the marquee is at its original size on sub-screens and
        // doubled on the main screen by ShowGuildMainUI.
        if (GManData.bRecieveMsg)
        {
            TMainUIManger.Self.mUI.MarqueeOriginalSize();
        }
        // Highlights follow the state just stored, so only the chosen button's pair lights.
        DownBtnLight(TMainUIManger.sLobbyState);
    }

    /// <summary>
    /// Returns the screen to its idle state: labels refreshed, no lobby state, NPCs restored and no
    /// current sub-screen.
    /// </summary>
    public void ShowGuildMainUI()
    {
        SetContent();
        if (mNewGuideBtnEvent != null && TFileWeb.Self.IsInlineOpen(24))
        {
            mNewGuideBtnEvent.gameObject.SetActive(true);
        }
        TMainUIManger.sLobbyState = eLobby.None;
        // An active green bar means a sub-screen was open (OpenUI turns it on), so RetrunBack runs
        // ShowNpc, which hides the bar and shows the NPCs again.
        if (TMainUIManger.Self.mUI.mGreenBar.gameObject.activeSelf)  //按下返回键
            TMainUIManger.Self.mUI.RetrunBack(gameObject, "ShowNpc");
        if (GManData.bRecieveMsg)
        {
            TMainUIManger.Self.mUI.MarqueeDoubleSize();
        }
        gameObject.SetActive(true);
        // Clearing mNowUI makes the next OpenUI send its handler directly instead of going through
        // RetrunBack.
        if (TMainUIManger.Self.mUI.mNowUI != null)
        {
            TMainUIManger.Self.mUI.mNowUI = null;
        }
        DownBtnLight(eLobby.None);
    }

    /// <summary>
    /// The current sub-screen is hidden before ShowGuildMainUI clears the reference to it.
    /// </summary>
    public void ToGuildLobby()
    {
        if (TMainUIManger.Self.mUI.mNowUI != null)
        {
            TMainUIManger.Self.mUI.mNowUI.UnShow();
        }
        ShowGuildMainUI();
        CloseGuildStoreTitleUI();
    }

    /// <summary>
    /// Leaves for the boss view: hides the current sub-screen and the title bar, releases the fight
    /// list and deactivates this screen; mNowUI is left as it is.
    /// </summary>
    public void ToGuildBoss()
    {
        if (TMainUIManger.Self.mUI.mNowUI != null)
        {
            TMainUIManger.Self.mUI.mNowUI.UnShow();
        }
        CloseGuildStoreTitleUI();
        if (TGuildFightListManager.Self != null)
        {
            TGuildFightListManager.Self.Free();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The name is set last, after the resource labels, badge sprite and recruit badge.
    /// </summary>
    public void SetContent()
    {
        SetData();
        SetEnsign();
        SetRecruitNumber();
        mGuildName.text = GManData.GuildData.Name;
    }

    public void SetData()
    {
        SetGuildResource();
        SetGuildGlory();
        SetContribution();
        SetGranary();
        SetDiamond();
    }

    /// <summary>
    /// Undoes what OpenUI does to the green bar and NPCs; ShowGuildMainUI runs it by name through
    /// RetrunBack.
    /// </summary>
    public void ShowNpc()
    {
        TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(false);
        if (MNpcManager.Self != null)
        {
            MNpcManager.Self.Visible(true);
        }
    }

    #region 排行榜
    //排行榜事件
    void GuildBillboardEvent()
    {
        CloseGuildStoreTitleUI();
        // The mode is set before the billboard UI is built or opened, so that UI sees it on
        // arrival.
        MGuildBillboardUI.mBillboardMode = eBillboardMode.Billboard;
        ToGuildBillboard();
    }

    /// <summary>
    /// Builds the billboard manager on first use and opens its existing UI after that.
    /// </summary>
    public void ToGuildBillboard()
    {
        if (TGuildBillboardManager.Self == null)
        {
            StartCoroutine(BuildGuildBillboardUI());
        }
        else
        {
            OpenGuildBillboardUI();
        }
    }

    //排行榜UI
    private IEnumerator BuildGuildBillboardUI()
    {
        // The connect indicator stays up while Init runs; the yield waits for the whole Init
        // coroutine before the indicator is hidden and the UI opened.
        TConnectManager.Self.Open(true);
        yield return StartCoroutine(TGuildBillboardManager.Init());

        TConnectManager.Self.Open(false);
        OpenGuildBillboardUI();
    }

    private void OpenGuildBillboardUI()
    {
        TGuildBillboardManager.Self.mUI.ToGuildBillboard();
    }
    #endregion
    #region 编队界面
    //编队界面事件
    void BuildEvent()
    {
        // Same build-once-then-open pattern as the billboard, after closing the store title bar.
        CloseGuildStoreTitleUI();
        if (TGuildBuildMenuManager.Self == null)
        {
            StartCoroutine(BuildGuildBuildMenuUI());
        }
        else
        {
            OpenGuildBuildMenuUI();
        }
    }

    //编队界面UI
    private IEnumerator BuildGuildBuildMenuUI()
    {
        TConnectManager.Self.Open(true);
        yield return StartCoroutine(TGuildBuildMenuManager.Init());

        TConnectManager.Self.Open(false);
        OpenGuildBuildMenuUI();
    }

    private void OpenGuildBuildMenuUI()
    {
        TGuildBuildMenuManager.Self.mUI.ToGuildBuildMenu();
    }
    #endregion

    #region 公会信息
    //公会信息事件
    void GuildInfoEvent(GameObject iObj)
    {
        CloseGuildStoreTitleUI();
        // The guild badge button leads here; TMyGuildInfoManager is built on the first click only.
        if (TMyGuildInfoManager.Self == null)
        {
            StartCoroutine(BuildMyGuildInfoUI());
        }
        else
        {
            OpenMyGuildInfoUI();
        }
    }

    private IEnumerator BuildMyGuildInfoUI()
    {
        TConnectManager.Self.Open(true);
        yield return StartCoroutine(TMyGuildInfoManager.Init());

        TConnectManager.Self.Open(false);
        OpenMyGuildInfoUI();
    }

    private void OpenMyGuildInfoUI()
    {
        TMyGuildInfoManager.Self.mUI.ToMyGuildInfo();
    }
    #endregion


    #region 战斗列表GuildBoss
    //战斗列表GuildBoss事件
    void FightEvent()
    {
        // Opens nothing itself and only sends the boss request of the fight-list type;
        // ToGuildFightList is the public method that builds and shows the list.
        GMsgPVP.Send_GuildBoss_Msg((byte)MessageBossType.TypeGuildFightList);
    }

    //战斗列表GuildBossUI
    public void ToGuildFightList()
    {
        CloseGuildStoreTitleUI();
        if (TGuildFightListManager.Self == null)
        {
            StartCoroutine(BuildGuildFightListUI());
        }
        else
        {
            OpenGuildFightListUI();
        }
    }

    private IEnumerator BuildGuildFightListUI()
    {
        // Unlike the other builders, this one shows no connect indicator while Init runs.
        yield return StartCoroutine(TGuildFightListManager.Init());
        OpenGuildFightListUI();
    }

    private void OpenGuildFightListUI()
    {
        TGuildFightListManager.Self.mUI.ToFightList();
    }
    #endregion


    #region 公会成员
    /// <summary>
    /// Public entry for the member list, with the same build-once pattern and no title bar close
    /// here.
    /// </summary>
    public void ToGuildMemberUI()
    {
        if (TGuildMemberManager.Self == null)
        {
            StartCoroutine(BuildGuildMemberUI());
        }
        else
        {
            OpenGuildMemberUI();
        }
    }
    //公会成员UI
    private IEnumerator BuildGuildMemberUI()
    {
        TConnectManager.Self.Open(true);
        yield return StartCoroutine(TGuildMemberManager.Init());
        
        TConnectManager.Self.Open(false);
        OpenGuildMemberUI();
    }

    private void OpenGuildMemberUI()
    {
        // ToGuildMember is itself a coroutine, so it is started, not called.
        StartCoroutine(TGuildMemberManager.Self.mUI.ToGuildMember());
    }
    #endregion

    #region 公会管理界面
    //公会管理界面事件
    void OrganizeEvent()
    {
        // The debug logs trace the build-or-open path for the organize screen.
        Debug.Log("OrganizeEvent");
        if (TGuildOrganizeManager.Self == null)
        {
            StartCoroutine(BuildGuildOrganize());
        }
        else
        {
            OpenGuildOrganizeUI();
        }
    }

    //公会管理界面UI
    private IEnumerator BuildGuildOrganize()
    {
        Debug.Log("BuildGuildOrganize");
        yield return StartCoroutine(TGuildOrganizeManager.Init());

        OpenGuildOrganizeUI();
    }

    private void OpenGuildOrganizeUI()
    {
        Debug.Log("OpenGuildOrganizeUI");
        TGuildOrganizeManager.Self.mUI.ToGuildOrganize();
    }
    #endregion
    #region 公会商店
    //公会商店事件
    void StoreEvent()
    {
        // A rebuild happens if any of the three store managers is missing, even when the other two
        // already exist.
        if (TGuildStoreManager.Self == null || TGuildStoreTitleManager.Self == null || TGuildStoreDataManager.Self == null)
        {
            StartCoroutine(BuildGuildStoreUI());
        }
        else
        {
            OpenGuildStoreUI();
        }
    }

    //公会商店UI
    private IEnumerator BuildGuildStoreUI()
    {
        TConnectManager.Self.Open(true);
        // Store data is set up first, then the store, then the title bar; each yield waits for the
        // previous step to finish.
        yield return StartCoroutine(TGuildStoreDataManager.Init());
        yield return StartCoroutine(TGuildStoreManager.Init());
        yield return StartCoroutine(TGuildStoreTitleManager.Init());

        TConnectManager.Self.Open(false);
        OpenGuildStoreUI();
    }

    private void OpenGuildStoreUI()
    {
        // The store is shown before its title bar.
        TGuildStoreManager.Self.mUI.ToGuildStore();
        TGuildStoreTitleManager.Self.mUI.ShowGuildStoreTitleUI();
    }
    #endregion
    #region 公会排名
    //公会排名事件
    void RankEvent()
    {
        // Same build-once pattern as the other menu screens; no title bar close here.
        if (TGuildRankManager.Self == null)
        {
            StartCoroutine(BuildGuildRankUI());
        }
        else
        {
            OpenGuildRankUI();
        }
    }

    private IEnumerator BuildGuildRankUI()
    {
        TConnectManager.Self.Open(true);
        yield return StartCoroutine(TGuildRankManager.Init());
        
        TConnectManager.Self.Open(false);
        OpenGuildRankUI();
    }

    private void OpenGuildRankUI()
    {
        TGuildRankManager.Self.mUI.ToGuildRank();
    }
    #endregion

    private void SetGuildResource()
    {
        // Guild resource and glory are read from static fields of MGuildFightListUI, so they show
        // whatever value was last stored there.
        mGuildResource.text = MGuildFightListUI.sGuildRes.ToString();
    }

    private void SetGuildGlory()
    {
        mGuildGlory.text = MGuildFightListUI.sGuildGlory.ToString();
    }

    private void SetContribution()
    {
        // With no member list, or no entry whose mManID matches the player, the label keeps its
        // previous text (empty right after Init).
        if (GManData.GuildData.Member == null)
        {
            return;
        }
        for (int i = 0; i < GManData.GuildData.Member.Length; i++)
        {
            if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
            {
                mContribution.text = GManData.GuildData.Member[i].mContribution.ToString();
                break;
            }
        }
    }
    public void AddContribution(int iValue)
    {
        // Works on the shown text, not on GManData: a label of "120" and iValue 30 give "150". The
        // next SetContribution overwrites it with the member record.
        int lValue = mContribution.text.ToInt();
        
        mContribution.text = (lValue + iValue).ToString();
    }

    private void SetGranary()
    {
        // Same member lookup as SetContribution, but it shows the player's total granary.
        if (GManData.GuildData.Member == null)
        {
            return;
        }
        for (int i = 0; i < GManData.GuildData.Member.Length; i++)
        {
            if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
            {
                mGranary.text = GManData.GuildData.Member[i].mAllGranary.ToString();
                break;
            }
        }
    }

    private void SetDiamond()
    {
        // Diamonds come from the player's keep data, not from guild data.
        mDiamond.text = GManData.mPlayer.KeepData.Diamond.ToString();
    }

    private void SetEnsign()
    {
        // Pads the level to four digits: LV 7 gives "BadgePic_0007" and LV 12 gives
        // "BadgePic_0012".
        if (GManData.GuildData.LV < 10)
        {
            mEnsign.spriteName = "BadgePic_000" + GManData.GuildData.LV;
        }
        else
        {
            mEnsign.spriteName = "BadgePic_00" + GManData.GuildData.LV;
        }
    }

    private void SetRecruitNumber()   //审核申请按钮的红点
    {
        // Nothing changes when there is no member list or the player has no entry, so the badge
        // keeps its earlier state.
        if (GManData.GuildData.Member == null)
        {
            return;
        }
        for (int i = 0; i < GManData.GuildData.Member.Length; i++)
        {
            if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
            {
                // Ordinary members cannot review applications, so the badge and frame are hidden
                // whatever the count is.
                if (GManData.GuildData.Member[i].mPost == (int)eGuildPost.Member)   //如果没有权限审核就没有红点
                {
                    mRecruitNum.text = string.Empty;
                    mRecruitNum.gameObject.SetActive(false);
                    mNumBackground.gameObject.SetActive(false);
                }
                else
                {
                    mRecruitNum.text = GManData.GetGuildRecruitCount().ToString();
                    // With review rights, the count is shown; a count of 0 hides the badge, any
                    // other count shows it with its frame.
                    if (GManData.GetGuildRecruitCount() == 0)
                    {
                        mRecruitNum.gameObject.SetActive(false);
                        mNumBackground.gameObject.SetActive(false);
                    }
                    else
                    {
                        mRecruitNum.gameObject.SetActive(true);
                        mNumBackground.gameObject.SetActive(true);
                    }
                }
                break;
            }
        }
    }

    void CloseGuildStoreTitleUI() //关闭菜单栏
    {
        // UnShow is called only when the title bar manager exists and its UI is active.
        if (TGuildStoreTitleManager.Self != null)
        {
            if (TGuildStoreTitleManager.Self.mUI.gameObject.activeSelf)
                TGuildStoreTitleManager.Self.mUI.UnShow();
        }
    }

    private void DownBtnLight(eLobby iState)
    {
        // All twelve highlights go off first, so at most one pair stays lit afterwards.
        mLight[0].SetActive(false);
        mLight[1].SetActive(false);
        mLight[2].SetActive(false);
        mLight[3].SetActive(false);
        mLight[4].SetActive(false);
        mLight[5].SetActive(false);
        mLight[6].SetActive(false);
        mLight[7].SetActive(false);
        mLight[8].SetActive(false);
        mLight[9].SetActive(false);
        mLight[10].SetActive(false);
        mLight[11].SetActive(false);

        // eLobby.None and any state without a case leave every highlight off; indices 10–11 (Back)
        // are never lit here.
        switch (iState)
        {
            case eLobby.GuildFight:
                mLight[0].SetActive(true);
                mLight[1].SetActive(true);
                break;

            case eLobby.GuildBuild:
                mLight[2].SetActive(true);
                mLight[3].SetActive(true);
                break;

            case eLobby.GuildOrganize:
                mLight[4].SetActive(true);
                mLight[5].SetActive(true);
                break;

            case eLobby.GuildStore:
                mLight[6].SetActive(true);
                mLight[7].SetActive(true);
                break;

            case eLobby.GuildRank:
                mLight[8].SetActive(true);
                mLight[9].SetActive(true);
                break;
        }
    }

    //资源描述
    void MessageEvent(GameObject iObj)
    {
        // Shows the description box for the clicked resource kind, reusing the atlas and sprite of
        // the button's Pic so the box shows the same icon; TGuildResourceDescriptionManager.Self
        // must already exist.
        TGuildResourceDescriptionManager.Self.mUI.SetKind((eResourceKind)iObj.GetComponent<MItem>().mID,
                                                           GetComponent<UISprite>(iObj, "Pic").atlas,
                                                           GetComponent<UISprite>(iObj, "Pic").spriteName).ShowBox();
    }
    /// <summary>
    /// Show and hide switch the flower under the Fight button.
    /// </summary>
    public void ShowFlower()
    {
        mLoadingFlower.SetActive(true);
    }
    public void HideFlower()
    {
        mLoadingFlower.SetActive(false);
    }

    #region 跳转内链页面
    public void NewGuideBtnEvent2()
    {
        string lLocalFilePath = string.Empty;
        // A returned "0" switches to a local page: the path joins CSystem.cSavePath and
        // GAssetDLoad.sSavePath and loads userteach2.html as a file URL.
        string lUrlStr = TFileWeb.Self.GetWebUrl(24);
        if (lUrlStr == "0")
        {
            lLocalFilePath = CSystem.cSavePath + "/" + GAssetDLoad.sSavePath + "/";
            lUrlStr = "file://" + lLocalFilePath + "userteach2.html";
        }
        WebViewMgr.instance.OpenWebView(lUrlStr, 0, 0, 1, 0.84f);

        // The close button and the input block are shown along with the web view; the code that
        // hides them again is not in this class.
        TMainUIManger.Self.mUI.mCloseInlineWebBtn.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.mInlineWebBlock.gameObject.SetActive(true);
    }
    #endregion
}
