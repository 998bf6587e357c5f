/*
 * Moves the game between its zero, login, lobby and game states as chains of coroutines, and posts
 * an invite message to Facebook after account binding. ToLogin, ToLobby and ToGame read mScene and
 * start the matching transition. Each transition sets a "To…" state and waits while an
 * unused-asset sweep is running. It then frees the managers of the old state, unloads unused
 * resources, initialises the managers of the new state, and ends in a Finish step that sets the
 * final mScene. The static Self field gives other code the one persistent instance. The Facebook
 * flow is a small state machine in mFBPostStep, advanced by plugin event handlers and polled by
 * FBPostCoroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class MMapChanSys : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, so callers reach this component without
    /// a scene lookup.
    /// </summary>
    static public MMapChanSys Self;

    /// <summary>
    /// Current scene state; the dispatchers ToLogin, ToLobby and ToGame switch on it, and each
    /// transition writes an intermediate To… value first and the settled value in its Finish step.
    /// </summary>
    public EScene mScene;

    /// <summary>
    /// Kind of battle about to run or just run; Awake starts it at PvE, and GameToLobbyFinish
    /// resets it to PvE after a PvP return or a Boss return.
    /// </summary>
    public ePuzzleMode mMode;

    public ePuzzleTeachTable mTeachTable;

    /// <summary>
    /// Set to false at the start of LoginToLobby and to true only after every lobby manager has
    /// loaded; LoginToLobbyFinish does nothing until this and the welcome UI flag are both true.
    /// </summary>
    private bool mIsToLobbyFinish;

    /// <summary>
    /// Request flag polled by Update; setting it true schedules one Resources.UnloadUnusedAssets
    /// sweep on the next frame.
    /// </summary>
    public bool mNeedUnloadUnuse;

    /// <summary>
    /// True while ProcessUnloadUnuse is awaiting the sweep; the transition coroutines spin on it so
    /// they don't start freeing and loading while a sweep is in flight.
    /// </summary>
    private bool mUnloadUnuseing;

    /// <summary>
    /// Progress of the Facebook post: 0 at start, 1 once a session is open, 2 once publish
    /// permission is granted, 100 on any login or permission failure.
    /// </summary>
    public int mFBPostStep;

    /// <summary>
    /// Registers the singleton and keeps this object alive across scene loads, so the transition
    /// coroutines it runs are not destroyed when a level changes.
    /// </summary>
    void Awake()
    {
        MMapChanSys.Self = this;
        // Renames the GameObject to the class name, here "MMapChanSys", so it is easy to find in
        // the hierarchy.
        base.name = base.GetType().Name;
        DontDestroyOnLoad(this);
        // Default battle mode and teaching table before any battle has been chosen.
        this.mMode = ePuzzleMode.PvE;
        this.mTeachTable = ePuzzleTeachTable.None;
    }

    void Start()
    {
    }

    /// <summary>
    /// Polls the request flag each frame. Because ProcessUnloadUnuse clears the flag synchronously
    /// before its first yield, a single request starts exactly one sweep coroutine rather than one
    /// per frame.
    /// </summary>
    void Update()
    {
        if (this.mNeedUnloadUnuse)
        {
            base.StartCoroutine(ProcessUnloadUnuse());
        }
    }

    /// <summary>
    /// Runs one unused-asset sweep, flagging mUnloadUnuseing around it so scene transitions wait
    /// for the sweep to end before they touch assets.
    /// </summary>
    public IEnumerator ProcessUnloadUnuse()
    {
        this.mUnloadUnuseing = true;
        // Cleared before the first yield so that Update, which runs again next frame, does not
        // launch a second sweep.
        this.mNeedUnloadUnuse = false;
        // 释放当前Resources目录下没有引用的资源
        yield return Resources.UnloadUnusedAssets();
        this.mUnloadUnuseing = false;
    }

    /// <summary>
    /// Dispatcher for going to login. It yields one frame, then starts the transition that matches
    /// the current state: Zero for first boot, Lobby, or Game. Any other state, including an
    /// in-progress To… state, only logs. The chosen transition is started separately rather than
    /// awaited, so this coroutine ends while the transition still runs.
    /// </summary>
    public IEnumerator ToLogin()
    {
        yield return true;
        switch (this.mScene)
        {
            case EScene.Zero:
                MGameSys.DoStartCoroutine(ZeroToLogin());
                break;
            case EScene.Lobby:
                MGameSys.DoStartCoroutine(LobbyToLogin());
                break;
            case EScene.Game:
                MGameSys.DoStartCoroutine(GameToLogin());
                break;
            default:
                Debug.Log("ToLogin() mScene value is illegal");
                break;
        }
    }

    /// <summary>
    /// Common first step of every transition: drops pending timed events so none fire against
    /// managers that are about to be freed, then opens the loading overlay.
    /// </summary>
    void StartChagneBaseSet()
    {
        TTimeEventMgr.Self.Clear();
        MGameSys.Self.LoadingIsOpen(true, eLoadAnimState.None);
    }

    /// <summary>
    /// First-boot path from the zero state to the login screen. It frees shared bundles, loads the
    /// login-side data and UI managers in one loader call, builds the optional leader NPC, then
    /// runs ZeroToLoginFinish, which sets mScene to Login and plays the opening cutscene. After
    /// that it loads the server list, connection manager, info box and the rest. Only then does it
    /// hand control to the login manager and start the version check.
    /// </summary>
    IEnumerator ZeroToLogin()
    {
        this.mScene = EScene.ToLogin;
        // Waits one frame at a time while an asset sweep from ProcessUnloadUnuse is still running.
        while (mUnloadUnuseing)
        {
            yield return true;
        }
        this.StartChagneBaseSet();
        MGameSys.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();

        yield return true;
        DebugTime.Start();

        GAssetDLoad.DirectFreeBundle("SharingAllPic_High");

        // Frees bundles before the loader below starts allocating the login managers, so old and
        // new assets are not held at once.
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        // MLoadUI.StartLoad receives every Init coroutine as an argument; the managers are listed
        // in dependency order, with the text and data managers ahead of the UI managers that read
        // them, and the load picture change last.
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.StartLoad(null, TDynamicTextManager.Init(), // 数据管理器 用于动态文本的加载
                                                TDataManger.Init(), // 数据管理器, 在收到服务器数据后, 数据会到这里, 具体的数据会到各级对应的数据管理器.
                                                TUITextManager.Init(), //  UI文本管理器
                                                TFileWeb.Init(), // WEB
                                                TLoginManager.Init(), // 登录UI
                                                TSoldierPicManager.Init(), // 士兵图片管理器, 
                                                TFileMonster.Init(), // 士兵文件管理器
                                                TArtMonsterPic.Init(), // 怪物图片管理器
                                                TIDInputManager.Init(), // ID输入管理器, 第一次登入用的
                                                TIDSelectManager.Init(), // 选择ID管理器, 默认账号ID选择, 第一次登入
                                                TIDSetManager.Init(), // 设置ID管理器, 账号升级管理器, 目前账号密码升级商店舍弃
                                                TIDBindMgr.Init(), // 账号绑定界面
                                                TLoginMap.Init(), // 登录界面管理器,
                                                TEquip.Init(), // 装备的信息管理
                                                TCutsceneMgr.Init(), // 剧情动画管理器 播放管理器 播放公共的几个剧情动画
                                                TFileRoomFogInfo.Init(),
                                                MLoadUI.Self.ChangeLoadPic()));

        // Face, weapon-position and expression tables are loaded before BuildLoginLeaderNpc, which
        // builds a character for login map types 2 and 3.
        yield return MGameSys.DoStartCoroutine(TFacceEmotionStrData.Init());
        yield return MGameSys.DoStartCoroutine(TWeapPos.Init());
        yield return MGameSys.DoStartCoroutine(TFaceTimeData.Init());
        yield return MGameSys.DoStartCoroutine(TActFaceData.Init());

        // Login map types 2 and 3 take the same call here; any other type builds no NPC.
        if (CSystem.cLoginMapType == 2)//欢迎界面kais
        {
            yield return MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.BuildLoginLeaderNpc());
        }
        else if (CSystem.cLoginMapType == 3) //台服欢迎界面
        {
            yield return MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.BuildLoginLeaderNpc()); //台服欢迎界面kais
        }

        // The Finish step runs before the server managers load, so the cutscene plays while
        // TFileSever, TServerManager and the rest are still to come.
        yield return MGameSys.DoStartCoroutine(ZeroToLoginFinish()); // 从第零场景进入登录场景的Finish.

        // Resets the login UI animation to its starting size after the cutscene and before the
        // server list appears.
        TLoginManager.Self.mUI.SetFlowerOrin();                      // 设置动画初始大小
        TLoginManager.Self.mIndexServerUI.mContent.text = "Being set up Game";         // 设置服务器标题
        yield return MGameSys.DoStartCoroutine(TFileSever.Init());              // 服务器资源管理加载 只加载服务器的IP地址并不加载详细信息.
        yield return MGameSys.DoStartCoroutine(TServerManager.Init());          // 选择服务器选择界面.
        yield return MGameSys.DoStartCoroutine(TCardPackage.Init());             // 卡牌包加载
        yield return MGameSys.DoStartCoroutine(TConnectManager.Init());         // 数据网络请求
        yield return MGameSys.DoStartCoroutine(MInfoBox.Init());                // 信息提示框
        yield return MGameSys.DoStartCoroutine(TMonsterHistoryData.Init());     // 怪物历史纪录
        // Releases what the first-boot loader no longer needs, then frees bundles and sweeps
        // unused assets once the login screen is fully built.
        yield return MGameSys.DoStartCoroutine(MLoadUI.FirstFree());
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return MGameSys.DoStartCoroutine(SysFree());

        // 登录管理器的状态切换到登录状态, 选择是登录还是切换帐号.
        TLoginManager.Self.OnLoadFinish();
        // 游戏最新版本号
        MGameSys.DoStartCoroutine(MGameSys.Self.GetNewVersion());
    }

    /// <summary>
    /// Rebuilds the login screen from the login state itself. It frees the ID, login map, cutscene,
    /// server, player-creation and login managers, sweeps, and re-initialises the same login
    /// managers. It closes the loading overlay and replays the login cutscene chosen from the
    /// first-cutscene mark and the login map type. It ends through LobbyToLoginFinish. Unlike the
    /// other transitions, it does not wait on mUnloadUnuseing.
    /// </summary>
    IEnumerator LoginToLogin()
    {
        this.mScene = EScene.ToLogin;
        this.StartChagneBaseSet();
        MGameSys.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();
        // Free order mirrors LoginToLobby below, so both paths release the login screen the same
        // way.
        yield return MGameSys.DoStartCoroutine(TIDInputManager.Free());
        yield return MGameSys.DoStartCoroutine(TIDSelectManager.Free());
        yield return MGameSys.DoStartCoroutine(TIDSetManager.Free());
        yield return MGameSys.DoStartCoroutine(TIDBindMgr.Free());
        yield return MGameSys.DoStartCoroutine(TLoginMap.Free());
        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Free());
        yield return MGameSys.DoStartCoroutine(TServerManager.Free());
        yield return MGameSys.DoStartCoroutine(TCreatPlayerManager.Free());
        yield return MGameSys.DoStartCoroutine(TLoginManager.Free());
        // Sweeps between freeing and re-initialising so the freed login assets are actually
        // released before the new copies load.
        yield return Resources.UnloadUnusedAssets();
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.ChangeLoadPic());
        yield return MGameSys.DoStartCoroutine(TLoginManager.Init());
        yield return MGameSys.DoStartCoroutine(TLoginMap.Init());
        yield return MGameSys.DoStartCoroutine(TIDInputManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDSelectManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDSetManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDBindMgr.Init());
        // The loading overlay closes before the cutscene manager loads, so the player sees the
        // login map while the cutscene is prepared.
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);

        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Init());

        // Picks the cutscene from two inputs: whether FirstCutScene has been marked, and
        // CSystem.cLoginMapType. For example, unmarked with type 1 plays CY_LOGIN2_1, marked with
        // type 0 plays CY_LOGIN_2, and types 2 and 3 play CY_LOGIN3_1 in both cases. Any other
        // type falls back to the CY_LOGIN_1 or CY_LOGIN_2 default.
        if (!GGameMark.Get(EGameMark.FirstCutScene))
        {
            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
                case 1:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_1));
                    break;
                case 2:
                case 3:
                    // For types 2 and 3 the logo is hidden and the leader NPC animation is started
                    // without yielding, so it runs alongside the cutscene that is awaited next.
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
            }
        }
        else
        {
            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
                case 1:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_2));
                    break;
                case 2:
                case 3:
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
            }
        }

        TLoginManager.Self.mUI.SetFlowerOrin();


        yield return MGameSys.DoStartCoroutine(TServerManager.Init());
        // Login is re-entered through the same Finish used by the lobby path, which hands control
        // to the login manager, sets mScene to Login and closes the connection UI.
        yield return MGameSys.DoStartCoroutine(this.LobbyToLoginFinish()); // 从游戏界面进入登录场景的Finish.
        MNewUserGuide.FreeInstance();
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return MGameSys.DoStartCoroutine(SysFree());
    }

    /// <summary>
    /// Moves from login to the lobby. It frees the login managers, then loads the lobby data, UI,
    /// map, NPCs and battle tables. Partway through it shows the main UI, with pauses around the
    /// welcome screen, and loads the war managers afterwards. It finishes by marking the load done
    /// and attempting LoginToLobbyFinish.
    /// </summary>
    IEnumerator LoginToLobby()
    {
        this.mScene = EScene.ToLobby;
        // Cleared before any waiting so LoginToLobbyFinish, if it is triggered from the welcome UI
        // during the load, returns without effect.
        this.mIsToLobbyFinish = false;

        while (mUnloadUnuseing)
        {
            yield return true;
        }

        DebugTime.Start();

        this.StartChagneBaseSet();
        MGameSys.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();

        // The leader-NPC login maps, types 2 and 3, change the 3D camera field of view and turn on
        // fog; both are restored to 60 degrees and no fog before the lobby is built.
        if (CSystem.cLoginMapType == 2 || CSystem.cLoginMapType == 3)//欢迎界面kais
        {
            MGameSys.Self.mCamera3D.fieldOfView = 60;
            RenderSettings.fog = false;
        }

        yield return MGameSys.DoStartCoroutine(TIDInputManager.Free());
        yield return MGameSys.DoStartCoroutine(TIDSelectManager.Free());
        yield return MGameSys.DoStartCoroutine(TIDSetManager.Free());
        yield return MGameSys.DoStartCoroutine(TIDBindMgr.Free());
        yield return MGameSys.DoStartCoroutine(TLoginMap.Free());
        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Free());
        yield return MGameSys.DoStartCoroutine(TServerManager.Free());
        yield return MGameSys.DoStartCoroutine(TCreatPlayerManager.Free());
        yield return MGameSys.DoStartCoroutine(TLoginManager.Free());
        // Sweeps after the login managers are freed and before lobby loading begins.
        yield return Resources.UnloadUnusedAssets();
        yield return MGameSys.DoStartCoroutine(TFileBonus.Init());
        yield return MGameSys.DoStartCoroutine(TFilePushWar.Init());
        yield return MGameSys.DoStartCoroutine(TPlayerStateAddData.Init());
        yield return MGameSys.DoStartCoroutine(TMainUIManger.Init());
        yield return MGameSys.DoStartCoroutine(TParticleMgr.Init());
        yield return MGameSys.DoStartCoroutine(TCameraColorMgr.Init());
        yield return MGameSys.DoStartCoroutine(MLobbyMap.Init());
        yield return MGameSys.DoStartCoroutine(TFileMonster.Init());
        yield return MGameSys.DoStartCoroutine(TWeapPos.Init());
        yield return MGameSys.DoStartCoroutine(TFacceEmotionStrData.Init());
        yield return MGameSys.DoStartCoroutine(TFaceTimeData.Init());
        yield return MGameSys.DoStartCoroutine(TActFaceData.Init());
        yield return MGameSys.DoStartCoroutine(MNpcManager.Init());
        yield return MGameSys.DoStartCoroutine(TWeaponRefineData.InitInstance());
        yield return MGameSys.DoStartCoroutine(TArtMonsterPic.Init());
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Init());
        yield return MGameSys.DoStartCoroutine(TPlotTalk.Init());
        yield return MGameSys.DoStartCoroutine(TFileSkill.Init());
        yield return MGameSys.DoStartCoroutine(TFileFormation.Init());
        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Init());
        yield return MGameSys.DoStartCoroutine(TFileMMos.Init());
        yield return MGameSys.DoStartCoroutine(TFileDMMon.Init());
        yield return MGameSys.DoStartCoroutine(TAwakeSkill.Init());
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.ChangeLoadPic());

        // Toggles the main UI off around closing the overlay and back on after it.
        TMainUIManger.Self.mUI.gameObject.SetActive(false);
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);
        TMainUIManger.Self.mUI.gameObject.SetActive(true);

        // Waits 1.5 seconds of scaled time on each side of loading the welcome manager; the war
        // managers below load after the welcome screen is up.
        yield return new WaitForSeconds(1.5f);
        yield return MGameSys.DoStartCoroutine(TWelcomeManager.Init());
        yield return new WaitForSeconds(1.5f);

        yield return MGameSys.DoStartCoroutine(TAnimEvent.Init());
        yield return MGameSys.DoStartCoroutine(TPushMapMonster.Init());
        yield return MGameSys.DoStartCoroutine(GRandSeed.Init());
        // These steps use this component's own StartCoroutine rather than
        // MGameSys.DoStartCoroutine; they run on this persistent object.
        yield return StartCoroutine(TFileWar.Init());
        yield return StartCoroutine(TFileYYWar.Init());
        yield return StartCoroutine(TFileMBonusTime.Init());
        yield return StartCoroutine(TMainWarUIManager.Init());
        yield return StartCoroutine(TSecondWarManager.Init());
        yield return StartCoroutine(TFriendHelpManager.Init());
        yield return StartCoroutine(TSoldierInfoManager.Init());
        yield return StartCoroutine(TWarConfirmManager.Init());
        yield return StartCoroutine(TWarKindManager.Init());
        yield return StartCoroutine(TLubuWarManager.Init());

        yield return StartCoroutine(TCityManager.Init());

        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return MGameSys.DoStartCoroutine(SysFree());
        // Set only after the last lobby manager has loaded and the final sweep is done, which is
        // the first of the two conditions LoginToLobbyFinish checks.
        this.mIsToLobbyFinish = true;
        // Attempts the finish now; if the welcome UI has not finished yet this call returns
        // without effect.
        LoginToLobbyFinish();
        // Sent after the finish attempt, once the lobby load is complete.
        GMsgCommon.Send_CanSendMessage_Msg();
    }

    /// <summary>
    /// Moves from the lobby back to login. It saves chat data, leaves any boss or guild sub-map,
    /// and frees the lobby managers: war, soldier, friend, store, PvP, guild and map ones. Store
    /// managers are freed according to the store version. It then sweeps, reloads the login
    /// managers, and replays the login cutscene the same way as LoginToLogin.
    /// </summary>
    IEnumerator LobbyToLogin()
    {
        // Chat data is written to XML before anything is freed, while the chat manager still holds
        // it.
        MChatUI.SaveDataToXml();
        this.mScene = EScene.ToLogin;

        while (mUnloadUnuseing)
        {
            yield return true;
        }

        this.StartChagneBaseSet();
        MGameSys.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();

        // A boss or guild sub-map is reset to the plain lobby so the next lobby load starts from
        // the lobby map; for a guild map its UI object is hidden first if the guild manager still
        // exists.
        if (MLobbyMap.sNowMapState == eMap.Boss)
            MLobbyMap.sNowMapState = eMap.Lobby;
        else if (MLobbyMap.sNowMapState == eMap.Guild)
        {
            if (TGuildMainManager.Self != null)
            {
                TGuildMainManager.Self.mUI.gameObject.SetActive(false);
            }
            MLobbyMap.sNowMapState = eMap.Lobby;
        }

        yield return MGameSys.DoStartCoroutine(TLubuWarManager.Free());
        yield return MGameSys.DoStartCoroutine(TCityManager.Free());
        yield return MGameSys.DoStartCoroutine(TWarKindManager.Free());
        yield return MGameSys.DoStartCoroutine(TMainWarUIManager.Free());
        yield return MGameSys.DoStartCoroutine(TSecondWarManager.Free());
        yield return MGameSys.DoStartCoroutine(TTeamBuildManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierListManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierMenuManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierInfoManager.Free());
        yield return MGameSys.DoStartCoroutine(TFriendHelpManager.Free());
        yield return MGameSys.DoStartCoroutine(TWarConfirmManager.Free());
        yield return MGameSys.DoStartCoroutine(TChatMgr.Free());
        yield return MGameSys.DoStartCoroutine(TMainUIManger.Free());
        yield return MGameSys.DoStartCoroutine(TFriendMenuManager.Free());
        yield return MGameSys.DoStartCoroutine(TFriendMailManager.Free());
        yield return MGameSys.DoStartCoroutine(TFriendSearchManager.Free());
        yield return MGameSys.DoStartCoroutine(TFriendListManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Free());
        yield return MGameSys.DoStartCoroutine(TKachaManager.Free());
        yield return MGameSys.DoStartCoroutine(TToolListManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierToolManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.FreeWeaponPic());
        yield return MGameSys.DoStartCoroutine(TPVPManager.Free());
        yield return MGameSys.DoStartCoroutine(TPVPRankAwardManager.Free());
        yield return MGameSys.DoStartCoroutine(TStoreManager.Free());
        yield return MGameSys.DoStartCoroutine(TVIPInfoManager.Free());
        yield return MGameSys.DoStartCoroutine(TSecretStoreManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Free());
        yield return MGameSys.DoStartCoroutine(TPVPTeamBuildManager.Free());
        yield return MGameSys.DoStartCoroutine(TFriendSelectManager.Free());
        yield return MGameSys.DoStartCoroutine(TSTAInfoManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierBookManager.Free());
        yield return MGameSys.DoStartCoroutine(TCollectionMenuMgr.Free());
        yield return MGameSys.DoStartCoroutine(TResetManager.Free());
        yield return MGameSys.DoStartCoroutine(TNoviceTeachManager.Free());
        yield return MGameSys.DoStartCoroutine(TPlayerIDInfoManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoulListManager.Free());
        yield return MGameSys.DoStartCoroutine(TBossManager.Free());
        yield return MGameSys.DoStartCoroutine(TFindSourceManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierFilterManager.Free());
        yield return MGameSys.DoStartCoroutine(TCrossServerPVPManager.Free());
        yield return MGameSys.DoStartCoroutine(TNewbieTeachMgr.Free());
        yield return MGameSys.DoStartCoroutine(TAwardManager.Free());
        // Which store managers exist depends on the store version: Debug has both the jewel store
        // and buy point managers, Google only the jewel store, HK and TW only buy point, and any
        // other version frees neither.
        if (CSystem.AndroidCash == eStoreVersion.AndroidDebug)
        {
            yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Free());
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Free());
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidGoogle)
        {
            yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Free());
        }
        else if (CSystem.AndroidCash == eStoreVersion.AndroidHK || CSystem.AndroidCash == eStoreVersion.AndroidTW)
        {
            yield return MGameSys.DoStartCoroutine(TBuyPointManager.Free());
        }
        yield return MGameSys.DoStartCoroutine(TWelcomeManager.Free());
        yield return MGameSys.DoStartCoroutine(MLobbyMap.Free());
        yield return MGameSys.DoStartCoroutine(MNpcManager.Free());
        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Free());
        yield return MGameSys.DoStartCoroutine(TParticleMgr.Free());
        yield return MGameSys.DoStartCoroutine(TCameraColorMgr.Free());
        yield return MGameSys.DoStartCoroutine(MLvEventBox.Free());
        yield return MGameSys.DoStartCoroutine(TContributionRankManager.Free());
        yield return MGameSys.DoStartCoroutine(TDeleteMemberManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildAllRankManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildAppointManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildBillboardManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildConpetenceManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildCreateManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildDismissManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildDonateManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildInfoManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildJoinManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildMainManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildManageManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildMemberManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildRankManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildSearchEndManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildSearchManager.Free());
        yield return MGameSys.DoStartCoroutine(TMyGuildInfoManager.Free());
        yield return MGameSys.DoStartCoroutine(TRecruitMemberManager.Free());
        yield return MGameSys.DoStartCoroutine(TKachaContenListManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildBuildDevelopManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildBuildMenuManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildStoreManager.Free());
        yield return MGameSys.DoStartCoroutine(TGuildStoreTitleManager.Free());
        yield return MGameSys.DoStartCoroutine(TLuckyBagStoreManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierSortFilterManager.Free());
        yield return MGameSys.DoStartCoroutine(TSoldierSortManager.Free());
        yield return MGameSys.DoStartCoroutine(TPassStageManager.Free());
        yield return MGameSys.DoStartCoroutine(TBannerManager.Free());
        yield return MGameSys.DoStartCoroutine(TPointWebManager.Free());

        // Sweeps once, after the whole lobby free list, before the login managers are loaded
        // again.
        yield return Resources.UnloadUnusedAssets();
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.ChangeLoadPic());
        yield return MGameSys.DoStartCoroutine(TLoginManager.Init());
        yield return MGameSys.DoStartCoroutine(TLoginMap.Init());
        yield return MGameSys.DoStartCoroutine(TIDInputManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDSelectManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDSetManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDBindMgr.Init());
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);

        yield return MGameSys.DoStartCoroutine(TFacceEmotionStrData.Init());
        yield return MGameSys.DoStartCoroutine(TWeapPos.Init());
        yield return MGameSys.DoStartCoroutine(TFaceTimeData.Init());
        yield return MGameSys.DoStartCoroutine(TActFaceData.Init());

        if (CSystem.cLoginMapType == 2)//欢迎界面kais
        {
            yield return MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.BuildLoginLeaderNpc()); // 从游戏界面进入欢迎界面的动画kais
        }
        else if (CSystem.cLoginMapType == 3) //台服欢迎界面
        {
            yield return MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.BuildLoginLeaderNpc()); // 从游戏界面进入欢迎界面的动画kais
        }

        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Init());

        if (!GGameMark.Get(EGameMark.FirstCutScene))
        {
            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
                case 1:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_1));
                    break;
                case 2:
                case 3:
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());//欢迎界面kais
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
            }
        }
        else
        {
            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
                case 1:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_2));
                    break;
                case 2:
                case 3:
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());//欢迎界面kais
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
            }
        }
        TLoginManager.Self.mUI.SetFlowerOrin();


        yield return MGameSys.DoStartCoroutine(TServerManager.Init());
        yield return MGameSys.DoStartCoroutine(LobbyToLoginFinish()); // 从游戏界面进入登录场景的Finish.
        MNewUserGuide.FreeInstance();
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return MGameSys.DoStartCoroutine(SysFree());
    }

    /// <summary>
    /// Sweeps unused assets as its own coroutine; the transitions call it as their final step after
    /// freeing bundles.
    /// </summary>
    public IEnumerator SysFree()
    {
        yield return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Closes the loading overlay, sets mScene to Login, queues a talk entry with a delay value of
    /// 120, and plays the login cutscene. The cutscene is chosen from the first-cutscene mark and
    /// the login map type, as in the other login paths.
    /// </summary>
    IEnumerator ZeroToLoginFinish()
    {
        yield return true;
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);
        this.mScene = EScene.Login;
        GPutTalk.Add(120, "this is poker test push", "close");

        if (!GGameMark.Get(EGameMark.FirstCutScene))
        {
            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
                case 1:
                    // On this first-boot path, type 1 also hides the logo before its first
                    // cutscene; the other login paths do not hide it for type 1.
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_1));
                    break;
                case 2:
                case 3:
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());//欢迎界面kais
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
            }
        }
        else
        {

            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
                case 1:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_2));
                    break;
                case 2:
                case 3:
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());//欢迎界面kais
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
            }
        }
    }

    /// <summary>
    /// Completes the move into the lobby, but only once both the lobby load and the welcome UI have
    /// finished. Whichever finishes second makes the call that gets through, and any earlier call
    /// returns early. It sets mScene to Lobby, then either starts the new-user guide or shows
    /// gifts. It enables all main UI buttons, closes the connection UI and, if enabled, starts
    /// Tapjoy with the player's ID.
    /// </summary>
    public void LoginToLobbyFinish()
    {
        if (!this.mIsToLobbyFinish || !MWelcomeUI.mIsWelcomeFinish)
        {
            return;
        }
        this.mScene = EScene.Lobby;
        // Game mark 1 decides the branch: a player without it gets the new-user guide step
        // Lobby_WaitToBattleStep_1, and one with it gets the gift display.
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_1;
        }
        else
        {
            TMainUIManger.Self.mUI.GiftShow();
        }
        TMainUIManger.Self.mUI.SwitchAllBtn(true);
        TConnectManager.Self.Close();
        GPutTalk.Add(120, "this is poker test push", "close");

        // Tapjoy is initialised here, after the player data is known, so that the user ID can be
        // set from GManData.mPlayer.ManID.
        if (DefineCenter.sOpenTapjoy)
        {
            TapjoyAndroid.init(CSystem.TapjoyAppID, CSystem.TapjoyAppKey, false);
            TapjoyAndroid.setUserId(GManData.mPlayer.ManID.ToString());
        }


    }

    /// <summary>
    /// Shared end of every path that lands on the login screen from another state. It waits one
    /// frame, hands control to the login manager, sets mScene to Login, closes the connection UI
    /// and queues the same talk entry as ZeroToLoginFinish.
    /// </summary>
    IEnumerator LobbyToLoginFinish()
    {
        yield return true;
        TLoginManager.Self.OnLoadFinish();
        this.mScene = EScene.Login;
        TConnectManager.Self.Close();
        GPutTalk.Add(120, "this is poker test push", "close");
    }

    /// <summary>
    /// Dispatcher for starting a battle. It yields one frame and starts LobbyToGame from either the
    /// Login or the Lobby state. Any other state, such as Game or a To… state, only logs, so a
    /// second request during a transition is refused.
    /// </summary>
    public IEnumerator ToGame()
    {
        yield return true;
        switch (this.mScene)
        {
            case EScene.Login:
            case EScene.Lobby:
                MGameSys.DoStartCoroutine(LobbyToGame());
                break;
            default:
                Debug.Log("ToGame() mScene value is illegal");
                break;
        }
    }

    /// <summary>
    /// Leaves a battle straight for login. It restores the time scale, saves chat data, frees the
    /// battle managers (pause menu, plot player, puzzle, particles and camera colour) and sweeps.
    /// The clear-reward manager is freed only after a normal non-Boss PvE battle. It then frees
    /// bundles, sweeps again and rebuilds the login screen with its cutscene, ending through
    /// LobbyToLoginFinish.
    /// </summary>
    IEnumerator GameToLogin()
    {
        // Resets the time scale to 1 in case the battle left it slowed or paused, so the login
        // screen's animations and cutscenes run at normal speed.
        Time.timeScale = 1;
        this.mScene = EScene.ToLogin;
        MChatUI.SaveDataToXml(); // 存储 数据到XML 表  这一步全部游戏出去 都存储数据

        while (mUnloadUnuseing)
        {
            yield return true;
        }

        this.StartChagneBaseSet();

        MGameSys.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();

        // Only the boss sub-map is reset here; unlike LobbyToLogin, a guild map state is left
        // unchanged.
        if (MLobbyMap.sNowMapState == eMap.Boss)
            MLobbyMap.sNowMapState = eMap.Lobby;

        yield return MGameSys.DoStartCoroutine(TPauseGameManager.Free());
        yield return MGameSys.DoStartCoroutine(MPlotPlayer.Free());
        yield return MGameSys.DoStartCoroutine(Puzzle.Free());
        yield return MGameSys.DoStartCoroutine(TParticleMgr.Free());
        yield return MGameSys.DoStartCoroutine(TCameraColorMgr.Free());

        yield return Resources.UnloadUnusedAssets();
        // The clear-reward manager is only present after a non-PvP, non-Boss battle, which matches
        // the condition under which GameToLobby initialises it.
        if (!GManData.bIsPVPFight && this.mMode != ePuzzleMode.Boss)
        {
            yield return MGameSys.DoStartCoroutine(TClearRewardManager.Free());
        }
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return Resources.UnloadUnusedAssets();
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.ChangeLoadPic());
        yield return MGameSys.DoStartCoroutine(TLoginManager.Init());
        yield return MGameSys.DoStartCoroutine(TLoginMap.Init());
        yield return MGameSys.DoStartCoroutine(TIDInputManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDSelectManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDSetManager.Init());
        yield return MGameSys.DoStartCoroutine(TIDBindMgr.Init());
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);

        yield return MGameSys.DoStartCoroutine(TFacceEmotionStrData.Init());
        yield return MGameSys.DoStartCoroutine(TWeapPos.Init());
        yield return MGameSys.DoStartCoroutine(TFaceTimeData.Init());
        yield return MGameSys.DoStartCoroutine(TActFaceData.Init());

        if (CSystem.cLoginMapType == 2)//欢迎界面kais
        {
            yield return MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.BuildLoginLeaderNpc()); // 从游戏界面进入欢迎界面的动画kais
        }
        else if (CSystem.cLoginMapType == 3) //台服欢迎界面
        {
            yield return MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.BuildLoginLeaderNpc()); // 从游戏界面进入欢迎界面的动画kais
        }

        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Init());
        if (!GGameMark.Get(EGameMark.FirstCutScene))
        {
            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
                case 1:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_1));
                    break;
                case 2:
                case 3:
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());//欢迎界面kais
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_1));
                    break;
            }
        }
        else
        {
            switch (CSystem.cLoginMapType)
            {
                case 0:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
                case 1:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN2_2));
                    break;
                case 2:
                case 3:
                    TLoginManager.Self.mUI.mLogoObj.SetActive(false);
                    MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.PlayLoginLeaderNpcAnimation());//欢迎界面kais
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN3_1));
                    break;
                default:
                    yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Self.IEStartCutscene(TCutsceneType.CY_LOGIN_2));
                    break;
            }
        }
        TLoginManager.Self.mUI.SetFlowerOrin();


        yield return MGameSys.DoStartCoroutine(TServerManager.Init());
        yield return MGameSys.DoStartCoroutine(this.LobbyToLoginFinish()); // 从游戏界面进入登录场景的Finish.
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return MGameSys.DoStartCoroutine(SysFree());
    }

    /// <summary>
    /// Returns from a battle to the lobby. It restores the time scale, frees the battle managers
    /// and sweeps. It reloads the PvP managers after a PvP fight, then the main UI, cutscene,
    /// particle, camera colour, lobby map and add-friend managers. It briefly loads the
    /// clear-reward manager and NPCs, then runs GameToLobbyFinish, which routes the player to the
    /// right screen.
    /// </summary>
    IEnumerator GameToLobby()
    {
        yield return true;
        Time.timeScale = 1;
        DebugTime.Start();
        this.mScene = EScene.ToLobby;

        while (mUnloadUnuseing)
        {
            yield return true;
        }

        this.StartChagneBaseSet();

        MGameSys.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();
        yield return MGameSys.DoStartCoroutine(TPauseGameManager.Free());
        yield return MGameSys.DoStartCoroutine(MPlotPlayer.Free());
        yield return MGameSys.DoStartCoroutine(Puzzle.Free());
        yield return MGameSys.DoStartCoroutine(TParticleMgr.Free());
        yield return MGameSys.DoStartCoroutine(TCameraColorMgr.Free());

        yield return Resources.UnloadUnusedAssets();

        // PvP managers are loaded here only after a PvP fight; GameToLobbyFinish still checks
        // TPVPManager.Self for null and loads them itself when needed.
        if (GManData.bIsPVPFight)
        {
            yield return MGameSys.DoStartCoroutine(TPVPRankAwardManager.Init());
            yield return MGameSys.DoStartCoroutine(TPVPManager.Init());
        }

        yield return MGameSys.DoStartCoroutine(TMainUIManger.Init());
        yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Init());
        yield return MGameSys.DoStartCoroutine(TParticleMgr.Init());
        yield return MGameSys.DoStartCoroutine(TCameraColorMgr.Init());
        yield return MGameSys.DoStartCoroutine(MLobbyMap.Init());
        yield return MGameSys.DoStartCoroutine(TAddFriendManager.Init());

        // For a normal PvE battle (not PvP, not Boss) the clear-reward manager is initialised and
        // the connection UI is opened with arguments true and 2.
        if (!GManData.bIsPVPFight && this.mMode != ePuzzleMode.Boss)
        {
            yield return MGameSys.DoStartCoroutine(TClearRewardManager.Init());
            TConnectManager.Self.Open(true, 2);
        }
        // NPCs are loaded only when neither SiegePvEAuto is set nor an auto-clear stage is queued;
        // in an auto-run the player goes straight back into battle from GameToLobbyFinish.
        if (!PuzzleConst.SiegePvEAuto && PuzzleConst.PvEAutoClearStage == 0)
            yield return MGameSys.DoStartCoroutine(MNpcManager.Init());
        // The same condition as above frees the clear-reward manager again before the finish step,
        // after the NPC manager has loaded.
        if (!GManData.bIsPVPFight && this.mMode != ePuzzleMode.Boss)
        {
            yield return MGameSys.DoStartCoroutine(TClearRewardManager.Free());
        }

        yield return MGameSys.DoStartCoroutine(GameToLobbyFinish());
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Dispatcher for going to the lobby. It yields one frame, then starts LoginToLobby from Login
    /// or GameToLobby from Game. Any other state only logs.
    /// </summary>
    public IEnumerator ToLobby()
    {
        yield return true;
        switch (this.mScene)
        {
            case EScene.Login:
                MGameSys.DoStartCoroutine(LoginToLobby());
                break;
            case EScene.Game:
                MGameSys.DoStartCoroutine(GameToLobby());
                break;
            default:
                Debug.Log("ToLobby() mScene value is illegal");
                break;
        }
    }

    /// <summary>
    /// Moves from the lobby to a battle. It reports the player's activity to the server according
    /// to mode and war state. If memory level is 0 it frees the whole lobby manager set; otherwise
    /// it only uninitialises the main UI. It always frees the welcome, map, NPC, particle, camera
    /// colour, cutscene and level event managers. It then loads particles, camera colour, the pause
    /// menu and the puzzle, and ends with LobbyToGameFinish setting mScene to Game.
    /// </summary>
    IEnumerator LobbyToGame()
    {
        yield return true;
        DebugTime.Start();
        // From here ToGame refuses further requests, since it only accepts Login or Lobby.
        this.mScene = EScene.ToGame;
        while (mUnloadUnuseing)
        {
            yield return true;
        }
        this.StartChagneBaseSet();

        MGameSys.Self.mMusic.ClearAllEffect();
        SangoAvatar.FreeBundleData();

        {
            // The status icon sent depends on mode: PvE sends PvE, FamousGeneral or LimitAct for
            // the Normal, YY and Specil war states, SiegePvE and PvP send their own icons, and any
            // other mode, such as Boss, sends nothing.
            if (this.mMode == ePuzzleMode.PvE)
            {
                if (TMainWarUIManager.Self.mUI.mNowState == eWarState.Normal)
                {
                    GMsgCommon.Send_PlayerAction_Msg(StatusIcon.PvE);
                }
                else if (TMainWarUIManager.Self.mUI.mNowState == eWarState.YY)
                {
                    GMsgCommon.Send_PlayerAction_Msg(StatusIcon.FamousGeneral);
                }
                else if (TMainWarUIManager.Self.mUI.mNowState == eWarState.Specil)
                {
                    GMsgCommon.Send_PlayerAction_Msg(StatusIcon.LimitAct);
                }
            }
            else if (this.mMode == ePuzzleMode.SiegePvE)
            {
                GMsgCommon.Send_PlayerAction_Msg(StatusIcon.SiegePvE);
            }
            else if (this.mMode == ePuzzleMode.PvP)
            {
                GMsgCommon.Send_PlayerAction_Msg(StatusIcon.PVP);
            }

            // Memory level 0 selects the full free, which releases the lobby UIs so that they must
            // be rebuilt on return. Any other level keeps those managers alive and only
            // uninitialises the main UI, which is why GameToLobbyFinish checks several managers
            // for null before using them.
            if (MGameSys.Self.mMemoryLevel == 0)
            {
                yield return MGameSys.DoStartCoroutine(TTeamBuildManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierMenuManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierInfoManager.Free());
                yield return MGameSys.DoStartCoroutine(TFriendHelpManager.Free());
                yield return MGameSys.DoStartCoroutine(TWarConfirmManager.Free());
                yield return MGameSys.DoStartCoroutine(TClearRewardManager.Free());
                yield return MGameSys.DoStartCoroutine(TAddFriendManager.Free());
                yield return MGameSys.DoStartCoroutine(TMainUIManger.Free());
                yield return MGameSys.DoStartCoroutine(TFriendMenuManager.Free());
                yield return MGameSys.DoStartCoroutine(TFriendMailManager.Free());
                yield return MGameSys.DoStartCoroutine(TFriendSearchManager.Free());
                yield return MGameSys.DoStartCoroutine(TFriendListManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierListManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Free());
                yield return MGameSys.DoStartCoroutine(TKachaManager.Free());
                yield return MGameSys.DoStartCoroutine(TToolListManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierToolManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.FreeWeaponPic());
                yield return MGameSys.DoStartCoroutine(TPVPManager.Free());
                yield return MGameSys.DoStartCoroutine(TPVPRankAwardManager.Free());
                yield return MGameSys.DoStartCoroutine(TStoreManager.Free());
                yield return MGameSys.DoStartCoroutine(TVIPInfoManager.Free());
                yield return MGameSys.DoStartCoroutine(TSecretStoreManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Free());
                yield return MGameSys.DoStartCoroutine(TFriendSelectManager.Free());
                yield return MGameSys.DoStartCoroutine(TSTAInfoManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierBookManager.Free());
                yield return MGameSys.DoStartCoroutine(TCollectionMenuMgr.Free());
                yield return MGameSys.DoStartCoroutine(TResetManager.Free());
                yield return MGameSys.DoStartCoroutine(TNoviceTeachManager.Free());
                yield return MGameSys.DoStartCoroutine(TPlayerIDInfoManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoulListManager.Free());
                yield return MGameSys.DoStartCoroutine(TBossManager.Free());
                yield return MGameSys.DoStartCoroutine(TFindSourceManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierFilterManager.Free());
                yield return MGameSys.DoStartCoroutine(TCrossServerPVPManager.Free());
                yield return MGameSys.DoStartCoroutine(TAwardManager.Free());
                yield return MGameSys.DoStartCoroutine(TContributionRankManager.Free());
                yield return MGameSys.DoStartCoroutine(TDeleteMemberManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildAllRankManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildAppointManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildBillboardManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildConpetenceManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildCreateManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildDismissManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildDonateManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildInfoManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildJoinManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildMainManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildManageManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildMemberManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildRankManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildSearchEndManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildSearchManager.Free());
                yield return MGameSys.DoStartCoroutine(TMyGuildInfoManager.Free());
                yield return MGameSys.DoStartCoroutine(TRecruitMemberManager.Free());
                yield return MGameSys.DoStartCoroutine(TKachaContenListManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildBuildDevelopManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildBuildMenuManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildStoreManager.Free());
                yield return MGameSys.DoStartCoroutine(TGuildStoreTitleManager.Free());
                yield return MGameSys.DoStartCoroutine(TLuckyBagStoreManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierSortFilterManager.Free());
                yield return MGameSys.DoStartCoroutine(TSoldierSortManager.Free());
                yield return MGameSys.DoStartCoroutine(TPassStageManager.Free());
                yield return MGameSys.DoStartCoroutine(TBannerManager.Free());
                yield return MGameSys.DoStartCoroutine(TPointWebManager.Free());
                if (CSystem.AndroidCash == eStoreVersion.AndroidDebug)
                {
                    yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Free());
                    yield return MGameSys.DoStartCoroutine(TBuyPointManager.Free());
                }
                else if (CSystem.AndroidCash == eStoreVersion.AndroidGoogle)
                {
                    yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Free());
                }
                else if (CSystem.AndroidCash == eStoreVersion.AndroidHK || CSystem.AndroidCash == eStoreVersion.AndroidTW)
                {
                    yield return MGameSys.DoStartCoroutine(TBuyPointManager.Free());
                }
            }
            else
                TMainUIManger.Self.mUI.UnInit();
            // These lobby-scene managers are freed at every memory level, because the battle
            // replaces the lobby map, its NPCs and its effects.
            yield return MGameSys.DoStartCoroutine(TWelcomeManager.Free());
            yield return MGameSys.DoStartCoroutine(MLobbyMap.Free());
            yield return MGameSys.DoStartCoroutine(MNpcManager.Free());
            yield return MGameSys.DoStartCoroutine(TParticleMgr.Free());
            yield return MGameSys.DoStartCoroutine(TCameraColorMgr.Free());
            yield return MGameSys.DoStartCoroutine(TCutsceneMgr.Free());
            yield return MGameSys.DoStartCoroutine(MLvEventBox.Free());

        }
        // Changes the load picture, frees bundles and sweeps after all freeing, so the battle
        // assets load into released memory.
        yield return MGameSys.DoStartCoroutine(MLoadUI.Self.ChangeLoadPic());
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());

        yield return Resources.UnloadUnusedAssets();

        // Particle and camera colour managers are freed above and initialised again here for the
        // battle scene.
        yield return MGameSys.DoStartCoroutine(TParticleMgr.Init());
        yield return MGameSys.DoStartCoroutine(TCameraColorMgr.Init());

        DebugTime.ShowTime("LobbyToGame");
        // The pause menu is started on this component, and Puzzle.Init follows it;
        // LobbyToGameFinish runs only after both have loaded.
        yield return StartCoroutine(TPauseGameManager.Init());
        yield return MGameSys.DoStartCoroutine(Puzzle.Init());
        yield return MGameSys.DoStartCoroutine(LobbyToGameFinish());
        yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
        yield return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads the scene named "Puzzle" asynchronously and ends when the load operation completes.
    /// </summary>
    public IEnumerator ChgRoom()
    {
        string aRoomName = "Puzzle";
        AsyncOperation aAsync = Application.LoadLevelAsync(aRoomName);
        yield return aAsync;
    }

    /// <summary>
    /// Final step into battle: after one frame, marks the state as Game so ToLogin and ToLobby
    /// accept the next request.
    /// </summary>
    public IEnumerator LobbyToGameFinish()
    {
        yield return true;
        this.mScene = EScene.Game;
    }

    /// <summary>
    /// Final step back into the lobby. It sets mScene to Lobby, closes the connection UI after
    /// non-PvP battles, and advances the new-user guide. It resizes the marquee, and for PvP fights
    /// rebuilds or reopens the screen matching the PvP kind. It then asks the server for player
    /// data and clears the activity icon. If an auto-clear stage is queued it sends the next war
    /// request at once, and it resets Boss mode.
    /// </summary>
    public IEnumerator GameToLobbyFinish()
    {
        yield return true;
        this.mScene = EScene.Lobby;

        // After PvP the connection UI stays open here; the PvP branches below open and close it
        // around their own loading.
        if (!GManData.bIsPVPFight)
        {
            TConnectManager.Self.Close();
        }

        // A player without game mark 1 is moved to guide step Lobby_Step_Run2_1;
        // LoginToLobbyFinish uses the same mark to choose Lobby_WaitToBattleStep_1.
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_1;
        }

        // Only when a message has been received and the main UI exists: the running marquee stops
        // and is shown at double size in the plain lobby (eLobby.None) or at original size on any
        // sub-screen.
        if (GManData.bRecieveMsg && TMainUIManger.Self != null)
        {
            TMainUIManger.Self.mUI.StopRunMarquee();
            if (TMainUIManger.sLobbyState == eLobby.None)
                TMainUIManger.Self.mUI.MarqueeDoubleSize();
            else
                TMainUIManger.Self.mUI.MarqueeOriginalSize();
        }
        if (GManData.bIsPVPFight)
        {
            // PvP kind 1 or 4, like kind 3 below, sends a PvP message with the arguments 2, 0,
            // true, 0. If the PvP manager was freed by the memory level 0 path, the rank award and
            // PvP managers are rebuilt while the connection UI is shown. Either way it ends on the
            // PvP screen.
            if (GManData.mPVPKind == 1 || GManData.mPVPKind == 4)//这是PVP回去发包的代码kais
            {
                GMsgPVP.Send_PVP_Msg(2, 0, true, 0);
                if (TPVPManager.Self == null)
                {
                    TConnectManager.Self.Open(true, 1);
                    yield return StartCoroutine(TPVPRankAwardManager.Init());
                    yield return StartCoroutine(TPVPManager.Init());
                    TConnectManager.Self.Open(false, 1);

                    TPVPManager.Self.mUI.ToPVP();
                }
                else
                    TPVPManager.Self.mUI.ToPVP();
            }
            else if (GManData.mPVPKind == 2)
            {
                // Kind 2 returns to the friend list. The friend menu, mail, search, search result
                // and list managers are rebuilt if the friend menu was freed. The list is shown
                // and recorded as the current lobby UI, and the small loading animation is closed.
                if (TFriendMenuManager.Self == null)
                {
                    yield return StartCoroutine(TFriendMenuManager.Init());
                    yield return StartCoroutine(TFriendMailManager.Init());
                    yield return StartCoroutine(TFriendSearchManager.Init());
                    yield return StartCoroutine(TFriendSearchEndManager.Init());
                    yield return StartCoroutine(TFriendListManager.Init());
                }
                // Guarded separately because TFriendListManager.Init may not have produced an
                // instance even after the rebuild above.
                if (TFriendListManager.Self != null)
                {
                    TFriendListManager.Self.mUI.gameObject.SetActive(true);
                    TMainUIManger.sLobbyState = eLobby.Friend;
                    TMainUIManger.Self.mUI.mNowUI = TFriendListManager.Self.mUI;
                    TFriendListManager.Self.mUI.ToFriendList();
                }
                MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.Small);
            }
            else if (GManData.mPVPKind == 3)
            {
                GMsgPVP.Send_PVP_Msg(2, 0, true, 0);
                if (TPVPManager.Self == null)
                {
                    TConnectManager.Self.Open(true, 1);
                    yield return StartCoroutine(TPVPRankAwardManager.Init());
                    yield return StartCoroutine(TPVPManager.Init());
                    TConnectManager.Self.Open(false, 1);

                    TPVPManager.Self.mUI.ToPVP();
                }
                else
                    TPVPManager.Self.mUI.ToPVP();
            }
            else if (GManData.mPVPKind == 5 || GManData.mPVPKind == 6)//跨服竞技场
            {
                // Kinds 5 and 6 need the main UI. When the cross-server PvP manager is missing,
                // the rank award manager is loaded and the main UI builds the cross-server screen
                // while the connection UI is shown. Otherwise the existing screen is reopened. Any
                // other PvP kind takes no branch and lands on the plain lobby.
                if (TMainUIManger.Self != null)
                {
                    if (TCrossServerPVPManager.Self == null)
                    {
                        TConnectManager.Self.Open(true, 1);
                        yield return StartCoroutine(TPVPRankAwardManager.Init());

                        yield return StartCoroutine(TMainUIManger.Self.mUI.BuildCrossServerPVP());
                        TConnectManager.Self.Open(false, 1);
                    }
                    else
                        TMainUIManger.Self.mUI.OpenCrossServerPVPUI();
                }
            }
            // Every PvP return resets the mode to PvE so the next battle does not inherit PvP.
            this.mMode = ePuzzleMode.PvE;
        }

        // Requests player data from the server with the arguments 4, 3 and true, then clears the
        // activity icon set in LobbyToGame.
        GMsgCommon.Send_GetPlayerData_Msg((ushort)4, (byte)3, true);
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);

        // A non-zero PvEAutoClearStage sends the player straight back into that stage. IDs from
        // 30000 up to 39999 go through the YY war request, and all others through the normal war
        // request. For example, 35000 enters as a YY war while 40000 or 1200 enters as a normal
        // war.
        if (PuzzleConst.PvEAutoClearStage != 0)
        {
            TFileWar.sNowWarID = PuzzleConst.PvEAutoClearStage;
            if (TFileWar.sNowWarID >= 30000 && TFileWar.sNowWarID < 40000)
            {
                GMsgWar.Send_IntoYYWar_Msg(TFileWar.sNowWarID, false);
            }
            else
            {
                GMsgWar.Send_IntoNormalWar_Msg(TFileWar.sNowWarID, false);
            }
        }

        // Boss mode is reset to PvE here, and the small loading animation is closed for it.
        if (this.mMode == ePuzzleMode.Boss)
        {
            this.mMode = ePuzzleMode.PvE;
            MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.Small);
        }
    }

    /// <summary>
    /// Decides whether to post the invite message after an account bind, and always ends by letting
    /// the welcome UI continue its download step, either directly or through OnRefusePostFeed or
    /// OnComfirmPostFeed. The language "SC" skips everything. A non-Facebook account, or a player
    /// whose ever-mark 4 is already set, also skips. Otherwise the post runs straight away or after
    /// a confirmation box, depending on IsFacebookNeedComfirm.
    /// </summary>
    public void PostFBFeedOnBindID()
    {
        if (CSystem.cLanguage == "SC")
        {
            TWelcomeManager.Self.mUI.DownloadSettingEvent();
            return;
        }

        // The bind UI's Facebook login handlers are detached first, so that FBPostCoroutine's own
        // login below does not also trigger the bind flow's success or failure handling.
        if (TIDBindMgr.Self != null && TIDBindMgr.Self.mUI != null)
        {
            FacebookManager.sessionOpenedEvent -= new Action(TIDBindMgr.Self.mUI.FBLoginSucessEvent);
            FacebookManager.loginFailedEvent -= new Action<P31Error>(TIDBindMgr.Self.mUI.FBLoginFailEvent);
        }

        if (!MGameSys.Self.IsFacebookAccount)
        {
            TWelcomeManager.Self.mUI.DownloadSettingEvent();
            return;
        }

        // Ever-mark 4 is set by completionHandler and OnRefusePostFeed, so a player is asked about
        // the post at most once, whichever way they answered.
        if (GMark.Is(GManData.mPlayer.KeepData.EverMark, 4))
        {
            TWelcomeManager.Self.mUI.DownloadSettingEvent();
            return;
        }

        if (MGameSys.Self.IsFacebookNeedComfirm)
        {
            // Two-button box with the OK and Cancel texts from UI text IDs 100001 and 100002. The
            // body is text 200510, passed through Extension.ToNewline with 26. Cancel goes to
            // OnRefusePostFeed and OK to OnComfirmPostFeed.
            TInfoBoxData data;
            data.BoxType = eBoxType.TwoBtn;
            data.OkText = TUITextManager.Self.GetUIText(100001);
            data.CancelText = TUITextManager.Self.GetUIText(100002);
            data.TitleText = string.Empty;
            data.IsTitle = true;
            data.IsBlack = true;
            data.IsTextMiddle = false;
            data.ContentText = Extension.ToNewline(TUITextManager.Self.GetUIText(200510), 26);
            data.CancelEvent = this.OnRefusePostFeed;
            data.OkEvent = this.OnComfirmPostFeed;
            data.MiddleText = string.Empty;
            data.MiddleEvent = null;
            MInfoBox.Self.ShowBox(data);
        }
        else
        {
            this.OnComfirmPostFeed();
        }
    }

    /// <summary>
    /// Callback for the post request. Any error is logged, but ever-mark 4 is set and the finish
    /// message is sent either way, so a failed post is not offered again.
    /// </summary>
    void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        GMark.Is(ref GManData.mPlayer.KeepData.EverMark, 4, true);
        GMsgCommon.SendFinishPostFBFeedMsg();
    }

    /// <summary>
    /// Refusal is recorded exactly as a finished post: mark 4 is set, the server is told, and the
    /// welcome UI continues.
    /// </summary>
    void OnRefusePostFeed()
    {
        GMark.Is(ref GManData.mPlayer.KeepData.EverMark, 4, true);
        GMsgCommon.SendFinishPostFBFeedMsg();
        TWelcomeManager.Self.mUI.DownloadSettingEvent();
    }

    /// <summary>
    /// Starts the post coroutine without waiting for it, so the welcome UI continues at once while
    /// login, permission and posting go on in the background.
    /// </summary>
    void OnComfirmPostFeed()
    {
        MGameSys.DoStartCoroutine(this.FBPostCoroutine());
        TWelcomeManager.Self.mUI.DownloadSettingEvent();
    }

    /// <summary>
    /// Runs the post as a polled state machine on mFBPostStep. It sets step 1 from an existing
    /// session or from OnSessionOpen_FBPost after a login. It then requests publish permission, and
    /// OnAuthSucceed_FBPost sets step 2. Either failure handler sets 100. For example, a valid
    /// session followed by denied permission goes 0, 1, 100 and ends before posting. The message
    /// and links depend on CSystem.cLanguage.
    /// </summary>
    IEnumerator FBPostCoroutine()
    {
        this.mFBPostStep = 0;
        // With a valid session the login phase is skipped; otherwise the open and fail handlers
        // are subscribed before login is started so that neither event can be missed.
        if (FacebookAndroid.isSessionValid())
        {
            this.mFBPostStep = 1;
        }
        else
        {
            FacebookManager.sessionOpenedEvent += new Action(this.OnSessionOpen_FBPost);
            FacebookManager.loginFailedEvent += new Action<P31Error>(this.OnLoginFail_FBPost);
            FacebookAndroid.login();
        }
        // Waits a frame at a time; a failure value of 100 also satisfies this check, so the test
        // after it tells success from failure.
        while (this.mFBPostStep < 1)
        {
            yield return true;
        }
        if (this.mFBPostStep >= 100)
        {
            yield break;
        }
        // The plugin is asked to reauthorize with these two publish permissions and an Everyone
        // audience; the handlers subscribed just before advance the step to 2 or 100.
        string[] aPermissions = new string[] { "publish_actions", "publish_stream" };
        FacebookManager.reauthorizationSucceededEvent += new Action(this.OnAuthSucceed_FBPost);
        FacebookManager.reauthorizationFailedEvent += new Action<P31Error>(this.OnAuthFail_FBPost);
        FacebookAndroid.reauthorizeWithPublishPermissions(aPermissions, FacebookSessionDefaultAudience.Everyone);
        while (this.mFBPostStep < 2)
        {
            yield return true;
        }
        if (this.mFBPostStep >= 100)
        {
            yield break;
        }
        // Each supported language builds a message that contains the code made by
        // GManData.IDtoEntertainCode from the player's ManID, plus the ManID itself, and posts it
        // with a link, a name and an image, using completionHandler as the callback. EN, KR and ID
        // send the same English text. "SC" and any unlisted language post nothing, so
        // completionHandler never runs and mark 4 stays unset.
        switch (CSystem.cLanguage)
        {
            case "TW":
                Facebook.instance.postMessageWithLinkAndLinkToImage("好GAME一齊玩！《神魔呂布傳》用手機育成你的三國武將！輸入招待碼「" + GManData.IDtoEntertainCode(GManData.mPlayer.ManID) + "」拎 5星武將 加我好友ID：" + GManData.mPlayer.ManID, "https://fanpage.example/touch", "吞食天地Touch", "https://images.example/touch-logo.jpg", "吞食天地Touch", new Action<string, object>(this.completionHandler));
                break;
            case "HK":
                Facebook.instance.postMessageWithLinkAndLinkToImage("好GAME一齊玩！《吞食呂布傳Puzzle》用手機育成你的三國武將！輸入招待碼「" + GManData.IDtoEntertainCode(GManData.mPlayer.ManID) + "」拎 5星武將 加我好友ID：" + GManData.mPlayer.ManID, "http://puzzle.example/", "吞食天地Puzzle", "https://images.example/puzzle-logo.jpg", "吞食天地Puzzle", new Action<string, object>(this.completionHandler));
                break;
            case "SC":
                break;
            case "MA":
                Facebook.instance.postMessageWithLinkAndLinkToImage("好GAME一齊玩！《吞食天地Touch》用手機育成你的三國武將！輸入招待碼「" + GManData.IDtoEntertainCode(GManData.mPlayer.ManID) + "」拎 5星武將 加我好友ID：" + GManData.mPlayer.ManID, "https://fanpage.example/touch", "吞食天地Touch", "https://images.example/touch-logo.jpg", "吞食天地Touch", new Action<string, object>(this.completionHandler));
                break;
            case "EN":
                Facebook.instance.postMessageWithLinkAndLinkToImage("Let's have fun together! 《Sango Gems》develop your warriors by your mobiles! Enter the greeting code「" + GManData.IDtoEntertainCode(GManData.mPlayer.ManID) + "」and get a 5-star warrior     put me as your friend, ID:" + GManData.mPlayer.ManID, "http://203.0.113.6/switch.aspx?=fbpost", "Sango Gems", "http://203.0.113.6/switch.aspx?=fbpost/images/Logo.jpg", "Sango Gems", new Action<string, object>(this.completionHandler));
                break;
            case "KR":
                Facebook.instance.postMessageWithLinkAndLinkToImage("Let's have fun together! 《Sango Gems》develop your warriors by your mobiles! Enter the greeting code「" + GManData.IDtoEntertainCode(GManData.mPlayer.ManID) + "」and get a 5-star warrior     put me as your friend, ID:" + GManData.mPlayer.ManID, "http://203.0.113.6/switch.aspx?=fbpost", "Sango Gems", "http://203.0.113.6/switch.aspx?=fbpost/images/Logo.jpg", "Sango Gems", new Action<string, object>(this.completionHandler));
                break;
            case "ID":
                Facebook.instance.postMessageWithLinkAndLinkToImage("Let's have fun together! 《Sango Gems》develop your warriors by your mobiles! Enter the greeting code「" + GManData.IDtoEntertainCode(GManData.mPlayer.ManID) + "」and get a 5-star warrior     put me as your friend, ID:" + GManData.mPlayer.ManID, "http://203.0.113.6/switch.aspx?=fbpost", "Sango Gems", "http://203.0.113.6/switch.aspx?=fbpost/images/Logo.jpg", "Sango Gems", new Action<string, object>(this.completionHandler));
                break;
        }
    }

    /// <summary>
    /// Login success advances the post flow past its first wait.
    /// </summary>
    void OnSessionOpen_FBPost()
    {
        this.mFBPostStep = 1;
    }

    /// <summary>
    /// Any login failure sets 100, which ends both waits in FBPostCoroutine and aborts before
    /// posting.
    /// </summary>
    void OnLoginFail_FBPost(P31Error error)
    {
        this.mFBPostStep = 100;
    }

    /// <summary>
    /// Permission success advances the post flow past its second wait to the posting step.
    /// </summary>
    void OnAuthSucceed_FBPost()
    {
        this.mFBPostStep = 2;
    }

    /// <summary>
    /// Permission failure sets 100, so FBPostCoroutine stops before posting and mark 4 is not set.
    /// </summary>
    void OnAuthFail_FBPost(P31Error error)
    {
        this.mFBPostStep = 100;
    }
}
