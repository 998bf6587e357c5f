/*
 * Builds and swaps the 3D scene behind the lobby UI: one MLobbyMap, created by Init, loads the
 * room bundle chosen by static sNowMapState into mMapObj, adds walkable colliders tagged "Plane"
 * and places the shared 3D camera. ChangeMap destroys the current map, sets sNowMapState, reruns
 * BuildMap, then refreshes NPCs and closes loading. Each Build method plays music, loads a room
 * via PuzzleConst.LoadRoom, builds it from PuzzleConst.mBundleRoom and clears that field. The
 * guild map starts one coroutine per building kind, each filling its own slot of mGuildBuildingAy.
 * KachaBackProcess leaves the card-pack room according to puzzle mode. Small structs carry NPC and
 * player data.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 代表世界地圖的場景, 單例模式
/// </summary>
public class MLobbyMap : MonoBehaviour
{
    //當前地圖狀態
    public static eMap sNowMapState;

    /// <summary>
    /// 地圖物件
    /// </summary>
    public GameObject mMapObj = null;

    /// <summary>
    /// Assigned only by BuildLobby from the map's "Plane" child; the boss and guild floors are new
    /// objects that are never stored here, so ShowPlane affects only the lobby floor.
    /// </summary>
    GameObject mPlane = null;           //玩家可走的地圖平面
    public GameObject mTurnEggObj = null;

    /// <summary>
    /// Public so other scripts can read and set it, but kept out of the Unity Inspector.
    /// </summary>
    [HideInInspector]
    public bool mShowGUI = false;
    
    /// <summary>
    /// SetTurnEggMode reads mEggMats at indices 11 to 18 and mEggTextures at indices 0 to 7, so
    /// both arrays must be at least that long before it runs.
    /// </summary>
    Material[] mEggMats;
    Texture2D[] mEggTextures;
    GameObject[] mStarAy;

    UILabel mContentName;
    UIButtonMessage mScreenTouch;

    /// <summary>
    /// mTouchFlag and mSkipped are both set to true together by ScreenTouchEvent.
    /// </summary>
    bool mTouchFlag = false;
    bool mSkipped = false;
    float mTimeCount = 0.0f;
    private Vector3[] mGoInStartPos;
    private Vector3[] mGoInTargetPos;
    private Vector3[] mGoOutTargetPos;
    private GameObject[] mIconArray;

    eSangoAnim[] mAnimAy = new eSangoAnim[] {   eSangoAnim.Smile,   eSangoAnim.Wave,    eSangoAnim.Dull,    
                                                eSangoAnim.Cheer,   eSangoAnim.Angry,   eSangoAnim.Kiss, 
                                                eSangoAnim.SitDown, eSangoAnim.Surprise,eSangoAnim.Lol,     
                                                eSangoAnim.Pride };
    #region static method

    #region init
    /// <summary>
    /// Singleton reference: set by Init, cleared by Free; ChangeMap and KachaBackProcess reach the
    /// live map through it.
    /// </summary>
    public static MLobbyMap Self = null;

    /// <summary>
    /// The first yield defers the work by one frame; after that, an existing Self ends the call, so
    /// calling Init twice never builds a second manager or map.
    /// </summary>
    public static IEnumerator Init()
    {
        yield return true;

        if (Self != null) yield break;

        // A new root object holds the component; BuildMap is an instance coroutine, so the
        // component must exist before the map can be built.
        GameObject anObj = new GameObject("MapManager");
        Self = anObj.AddComponent<MLobbyMap>();

        // sNowMapState must already hold the wanted map, because BuildMap reads it to choose the
        // builder; an unmatched value builds nothing and leaves mMapObj null.
        yield return MGameSys.DoStartCoroutine(Self.BuildMap());
    }

    /// <summary>
    /// Undoes Init: does nothing when no manager exists, otherwise waits a frame and destroys the
    /// map and then the manager.
    /// </summary>
    public static IEnumerator Free()
    {
        if (Self == null) yield break;

        yield return true;

        // mMapObj is never parented under the manager in this code, so destroying the manager
        // alone would leave the map in the scene.
        GameObject.Destroy(Self.mMapObj.gameObject);

        GameObject.Destroy(Self.gameObject);
        // Clearing Self lets a later Init build a fresh manager instead of returning early.
        Self = null;
    }
    #endregion init

    #endregion static method

    #region method
    /// <summary>
    ///  Build the world map
    /// </summary>
    /// <returns></returns>
    private IEnumerator BuildMap()
    {
        #region clear sound
        // Sound effects and avatar bundle data from the previous scene are released first, so the
        // unload below can free what they held.
        MGameSys.Self.mMusic.ClearAllEffect();      //clear now effect Src 
        #endregion clear sound

        #region free npc data size
        SangoAvatar.FreeBundleData();
        #endregion free npc data size
            
        // Waiting for the unload lets the old map's assets go before the new room bundle is
        // loaded, so both are not held in memory at once.
        yield return Resources.UnloadUnusedAssets();

        // Six map states have builders; any other eMap value falls through and builds nothing.
        if (sNowMapState == eMap.Lobby)
        {
            yield return StartCoroutine(BuildLobby());
        }
        else if(sNowMapState == eMap.Castle)
        {
            yield return StartCoroutine(BuildCastle());
        }
        else if (sNowMapState == eMap.Kacha)
        {
            yield return StartCoroutine(BuildKacha());
        }
        else if (sNowMapState == eMap.Boss)
        {
            yield return StartCoroutine(BuildBoss());
        }
        else if (sNowMapState == eMap.GuildBoss)
        {
            yield return StartCoroutine(BuildGuildBoss());
        }
        else if (sNowMapState == eMap.Guild)
        {
            yield return StartCoroutine(BuildGuild());
        }
    }

    private IEnumerator BuildLobby()
    {
        // Music is started and awaited before the room loads, so the background track is already
        // playing while the room appears.
        yield return MGameSys.Self.mMusic.StartCoroutine(MGameSys.Self.mMusic.PlayBackFormBundle("BgSound/bgm_2"));

        // Quality level 0 is the first entry in Unity's quality list and loads "Lobby0"; every
        // other level loads "Lobby4".
        if (QualitySettings.GetQualityLevel() == 0)
        {
            yield return StartCoroutine(PuzzleConst.LoadRoom("Lobby0"));
            // LoadRoom leaves its result in the shared PuzzleConst.mBundleRoom; clearing it right
            // after building keeps the slot empty for the next load.
            mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
            PuzzleConst.mBundleRoom = null;
        }
        else
        {
            yield return StartCoroutine(PuzzleConst.LoadRoom("Lobby4"));
            mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
            PuzzleConst.mBundleRoom = null;
        }

        //build plane
        mPlane = mMapObj.FindChild("Plane").gameObject;
        // The walkable-surface tag is set here at run time; the boss and guild builders tag their
        // generated floors the same way.
        mPlane.tag = "Plane";

        //按鈕重設位置
        TMainUIManger.Self.mUI.ReSetUI();

        //攝影機設定
        SetLobbyCamera();
    }

    private IEnumerator BuildCastle()
    {
        yield return MGameSys.Self.mMusic.StartCoroutine(MGameSys.Self.mMusic.PlayBackFormBundle("BgSound/bgm_8"));

        // Random.Range with int arguments excludes the maximum, so version is 1 or 2 and the room
        // is "castle1" or "castle2".
        int version = Random.Range(1, 3);
        yield return StartCoroutine(PuzzleConst.LoadRoom("castle" + version.ToString()));
        mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
        PuzzleConst.mBundleRoom = null;
        // Castle and Kacha rooms are placed at the same world position.
        mMapObj.gameObject.transform.position = new Vector3(-1.428215f, -98.80952f, 35.35553f);

        //攝影機設定
        SetCastleCamera();

        // The castle cutscene starts only after the room and camera are set.
        TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_CASTLE);
    }

    private IEnumerator BuildKacha()
    {
        yield return MGameSys.Self.mMusic.StartCoroutine(MGameSys.Self.mMusic.PlayBackFormBundle("BgSound/bgm_4"));

        yield return StartCoroutine(PuzzleConst.LoadRoom("Room105"));
        mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
        PuzzleConst.mBundleRoom = null;
        // The Kacha lobby manager is initialized after the room exists; its UI is then shown and
        // given the kind stored in MKachaUI.mKind.
        yield return MGameSys.DoStartCoroutine(TKachaLobbyManager.Init());

        TKachaLobbyManager.Self.mUI.gameObject.SetActive(true);

        byte anKind = MKachaUI.mKind;
        TKachaLobbyManager.Self.mUI.SetKachaKind(anKind);
        // Moved after the manager init, to the same world position as the castle room.
        mMapObj.gameObject.transform.position = new Vector3(-1.428215f, -98.80952f, 35.35553f);

        //攝影機設定
        SetKachaCamera();

        //地圖状態設定
        TMainUIManger.sLobbyState = eLobby.KachaRoom;
    }

    private IEnumerator BuildBoss()
    {
        yield return MGameSys.Self.mMusic.StartCoroutine(MGameSys.Self.mMusic.PlayBackFormBundle("BgSound/bgm_19"));

        // castle3 gets no floor from its bundle here; a box collider tagged "Plane" is generated
        // below instead.
        yield return StartCoroutine(PuzzleConst.LoadRoom("castle3"));
        mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
        PuzzleConst.mBundleRoom = null;

        //建立地板
        GameObject anPlane = new GameObject("Plane");
        // Parenting comes first so the position and scale below are local to the map root, and the
        // floor follows the map when it is moved at the end.
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(0.009440645f, -0.01336004f, -0.3578796f));
        // Scale 0.05 times the box size 4.6 x 0 x 2.5 gives a flat area of 0.23 by 0.125 in
        // map-local units, further scaled by the map's own transform.
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        BoxCollider anBox = anPlane.AddComponent<BoxCollider>();
        // Zero height makes the collider a flat rectangle rather than a solid block.
        anBox.size = new Vector3(4.6f, 0f, 2.5f);
        anBox.center = new Vector3(0.0f, 0.0f, 0.0f);

        mMapObj.gameObject.transform.position = new Vector3(0, -21.53251f, -13.19817f);
        // The map is turned 180 degrees around the vertical axis after placement.
        mMapObj.gameObject.transform.eulerAngles = new Vector3(0, 180, 0);

        //攝影機設定
        SetBossCamera();
    }

    private IEnumerator BuildGuildBoss()
    {
        // Builds the same castle3 room, generated floor, placement and camera as BuildBoss, with
        // the same music.
        yield return MGameSys.Self.mMusic.StartCoroutine(MGameSys.Self.mMusic.PlayBackFormBundle("BgSound/bgm_19"));

        yield return StartCoroutine(PuzzleConst.LoadRoom("castle3"));
        mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
        PuzzleConst.mBundleRoom = null;

        //建立地板
        GameObject anPlane = new GameObject("Plane");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(0.009440645f, -0.01336004f, -0.3578796f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        BoxCollider anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(4.6f, 0f, 2.5f);
        anBox.center = new Vector3(0.0f, 0.0f, 0.0f);

        mMapObj.gameObject.transform.position = new Vector3(0, -21.53251f, -13.19817f);
        mMapObj.gameObject.transform.eulerAngles = new Vector3(0, 180, 0);

        //攝影機設定
        SetBossCamera();
    }

    private IEnumerator BuildGuild()
    {
        yield return MGameSys.Self.mMusic.StartCoroutine(MGameSys.Self.mMusic.PlayBackFormBundle("BgSound/bgm_20"));

        yield return StartCoroutine(PuzzleConst.LoadRoom("Guild"));
        mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
        PuzzleConst.mBundleRoom = null;

        // Casting 0 to 4 gives the five kinds handled in BuildGuildBuildings; each cast value is
        // also that building's slot in mGuildBuildingAy.
        int aBuildingCount = 5;
        // The array must exist before the coroutines start, because each one reads and writes its
        // own slot.
        mGuildBuildingAy = new GameObject[aBuildingCount];
        for (int i = 0; i < aBuildingCount; i++)
        {
            // Not awaited: the five loads run alongside each other and after BuildGuild returns,
            // so buildings can appear after the camera is set and after ChangeMap has finished.
            StartCoroutine(BuildGuildBuildings((eBuildingKind)(i)));
        }
        
        BuildGuildGround();

        // Buildings are positioned relative to mMapObj, so this world placement moves them too,
        // including those that finish loading later.
        mMapObj.gameObject.transform.position = new Vector3(4.180872f, -25.18232f, 16.70943f);
        // Map yaw of 150 degrees; each building also adds 150 to its own local yaw when it is
        // placed.
        mMapObj.gameObject.transform.eulerAngles = new Vector3(0, 150, 0);

        //攝影機設定
        SetGuildCamera();
    }

    /// <summary>
    /// 卡牌包內返回按鈕：返回SiegePvE或營地
    /// </summary>
    public IEnumerator KachaBackProcess()
    {
        // The Kacha lobby manager is freed first in every mode; modes other than Normal and
        // SiegePvE do nothing further.
        yield return MGameSys.DoStartCoroutine(TKachaLobbyManager.Free());

        // In Normal mode the lobby map is rebuilt and the lobby UI restored; SiegePvE keeps the
        // current map and runs the PVP flow instead.
        if (MMapChanSys.Self.mMode == ePuzzleMode.Normal)
        {
            yield return MGameSys.Self.StartCoroutine(Self.ChangeMap(eMap.Lobby));
            // The 3D camera is re-enabled only when the camera color manager reports its UI as
            // active.
            if (TCameraColorMgr.Self.GetCameraColorUI())
            {
                yield return MGameSys.Self.StartCoroutine(TCameraColorMgr.Self.IEEnabled3DCamera());
            }
            TMainUIManger.Self.mUI.SwitchAllBtn(true);
            MGameSys.Self.mMaskObj.SetActive(true);
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TMainUIManger.Self.mUI.RightTopThreeBtn(false);
            TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(true);
            // The lobby state is set to Kacha here; the SecretStore branch below changes it to
            // Store.
            TMainUIManger.sLobbyState = eLobby.Kacha;

            // The NPC manager may not exist yet, so hiding NPCs is guarded.
            if (MNpcManager.Self != null)
            {
                MNpcManager.Self.Visible(false);
            }

            if (MKachaUI.mKachaMode == eKachaMode.CardPackage)
            {
                // Card package objects are created on demand if either is missing, with the
                // connection indicator shown during their init and hidden afterwards.
                if (TCardPackage.Self == null || TCardPackageManager.Self == null)
                {
                    TConnectManager.Self.Open(true, 1);
                    yield return MGameSys.DoStartCoroutine(TCardPackage.Init());
                    yield return MGameSys.DoStartCoroutine(TCardPackageManager.Init());
                    TConnectManager.Self.Open(false, 1);
                    TCardPackageManager.Self.mUI.ToCardPackage();
                }
                else
                {
                    TCardPackageManager.Self.mUI.ToCardPackage();
                }
            }
            else if (MKachaUI.mKachaMode == eKachaMode.SecretStore)
            {
                // With DontRequireReceiver, SendMessage raises no error if no script on the UI
                // object handles "StoreBtnEvent".
                TMainUIManger.Self.mUI.SendMessage("StoreBtnEvent", SendMessageOptions.DontRequireReceiver);

                TMainUIManger.sLobbyState = eLobby.Store;
            }
            else if (MKachaUI.mKachaMode == eKachaMode.Kacha)
            {
                TMainUIManger.Self.mUI.SendMessage("KachaBtnEvent", SendMessageOptions.DontRequireReceiver);
            }
            
            //send message to the label proc
            TMainUIManger.Self.mUI.MarqueeOriginalSize();
        }
        else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
        {
            TMainUIManger.Self.mUI.SwitchAllBtn(true);
            yield return MGameSys.DoStartCoroutine(TMainUIManger.Self.mUI.PVPProcess());

            MGameSys.Self.mMaskObj.SetActive(true);
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TMainUIManger.Self.mUI.RightTopThreeBtn(false);
            TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(true);
            TMainUIManger.sLobbyState = eLobby.Kacha;

            if (MNpcManager.Self != null)
            {
                MNpcManager.Self.Visible(false);
            }

            TMainUIManger.Self.mUI.SendMessage("KachaBtnEvent", SendMessageOptions.DontRequireReceiver);
        }
    }

    #region map state change method
    public IEnumerator ChangeMap(eMap iChangeMap)
    {
        // The loading screen is not opened in Boss puzzle mode, but it is closed below in every
        // mode.
        if (MMapChanSys.Self.mMode != ePuzzleMode.Boss)
        {
            MGameSys.Self.LoadingIsOpen(true, eLoadAnimState.None);
        }
        // Destroy takes effect at the end of the frame; the awaited unload that follows lets the
        // old map's assets be released before the new room loads.
        Object.Destroy(MLobbyMap.Self.mMapObj);
        yield return Resources.UnloadUnusedAssets();
                
        // The new state must be set after the old map is gone and before BuildMap reads it.
        sNowMapState = iChangeMap;

        TCutsceneMgr.Self.mCutsceneUI.FreeActiveCR();

        yield return StartCoroutine(BuildMap());
        // NPCs are changed only after the new map is built, so they are placed into the new scene.
        yield return StartCoroutine(MNpcManager.Self.ChangeNpc());
        MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);

        // Only the lobby, castle and guild maps send this message; Kacha and both boss maps skip
        // it.
        if (sNowMapState == eMap.Lobby || sNowMapState == eMap.Castle || sNowMapState == eMap.Guild)
        {
            GMsgCommon.Send_CanSendMessage_Msg();
        }

        // The main UI may not exist, so finishing its pending message is guarded.
        if (TMainUIManger.Self != null)
        {
            TMainUIManger.Self.mUI.FinishImportantMsg();
        }
    }
    #endregion map state change method
    #endregion method

    #region map set method
    /// <summary>
    /// Sets the 2D UI camera depth to 1, then makes the 3D camera perspective, places it for the
    /// lobby and gives it the full screen.
    /// </summary>
    private void SetLobbyCamera()
    {
        MGameSys.Self.mCamera2D.depth = 1;

        MGameSys.Self.mCamera3D.orthographic = false;
        MGameSys.Self.mCamera3D.transform.position = new Vector3(-0.9676285f, -20.77959f, 8.256565f);
        MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(3f, 0, 0);
        MGameSys.Self.mCamera3D.transform.localScale = Vector3.one;
        MGameSys.Self.mCamera3D.rect = new Rect(0.0f, 0.0f, 1f, 1f);
    }

    /// <summary>
    /// Unlike the lobby, boss and guild setups, the castle setup leaves the 2D camera depth
    /// unchanged.
    /// </summary>
    private void SetCastleCamera()
    {
        MGameSys.Self.mCamera3D.orthographic = false;
        MGameSys.Self.mCamera3D.transform.position = new Vector3(14.38322f, -80.78768f, 18.56207f);
        MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(27.91605f, 294.588f, 4.53441f);
        MGameSys.Self.mCamera3D.transform.localScale = Vector3.one;
        MGameSys.Self.mCamera3D.rect = new Rect(0.0f, 0.0f, 1f, 1f);
    }

    /// <summary>
    /// The position sits near the Kacha room, which BuildKacha places at y = -98.8; like the castle
    /// setup, it leaves the 2D camera depth unchanged.
    /// </summary>
    private void SetKachaCamera()
    {
        MGameSys.Self.mCamera3D.orthographic = false;
        MGameSys.Self.mCamera3D.transform.position = new Vector3(-1.54f, -97.835f, 38.06f);
        MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(0, 246.7f, 0);
        MGameSys.Self.mCamera3D.transform.localScale = Vector3.one;
        MGameSys.Self.mCamera3D.rect = new Rect(0.0f, 0.0f, 1f, 1f);
    }

    /// <summary>
    /// Shared by both boss builders; sets 2D depth to 1 and a slightly downward-tilted perspective
    /// view.
    /// </summary>
    private void SetBossCamera()
    {
        MGameSys.Self.mCamera2D.depth = 1;

	    MGameSys.Self.mCamera3D.orthographic = false;
	    MGameSys.Self.mCamera3D.transform.position = new Vector3(0.0f, -19.06816f, -0.40549f);
	    MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(354.2082f, 0, 0);
        MGameSys.Self.mCamera3D.transform.localScale = Vector3.one;
	    MGameSys.Self.mCamera3D.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	}

    /// <summary>
    /// Sets 2D depth to 1 and a level, unrotated perspective view for the guild map.
    /// </summary>
    private void SetGuildCamera()
    {
        MGameSys.Self.mCamera2D.depth = 1;

	    MGameSys.Self.mCamera3D.orthographic = false;
	    MGameSys.Self.mCamera3D.transform.position = new Vector3(0.0f, -19.06816f, -0.4938656f);
	    MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(0, 0, 0);
        MGameSys.Self.mCamera3D.transform.localScale = Vector3.one;
	    MGameSys.Self.mCamera3D.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	}

    /// <summary>
    /// Desc:   建造幫會各建築物
    /// </summary>
    /// <param name="iBuildingKind"></param>
    /// <returns></returns>
    public IEnumerator BuildGuildBuildings(eBuildingKind iBuildingKind)
    {
        // A map change away from the guild before this coroutine runs ends it without loading
        // anything.
        if (MLobbyMap.sNowMapState != eMap.Guild)
        {
            yield break;
        }

        // Level 0 means the building is not built, so nothing is shown for it.
        if (GManData.GetGuildBuildingLv(iBuildingKind) == 0)
        {
            yield break;
        }

        string aBldResName = GManData.GetGuildBuildingBundleName(iBuildingKind);

        // Kinds with no bundle name are skipped.
        if (aBldResName == string.Empty)
        {
            yield break;
        }

        // An existing building is replaced only at levels 3, 5, 7 and 9; at level 4 it is kept and
        // the coroutine ends, at level 5 it is destroyed and loaded again.
        if (mGuildBuildingAy[(int)iBuildingKind] != null)
        {
            int aLv = GManData.GetGuildBuildingLv(iBuildingKind);

            switch (aLv)
            {
                case 3:
                case 5:
                case 7:
                case 9:
                    GameObject.Destroy(mGuildBuildingAy[(int)iBuildingKind]);
                    mGuildBuildingAy[(int)iBuildingKind] = null;
                    break;
                default:
                    yield break;
            }
        }

        // The current map is captured before the load so a rebuild during the load can be detected
        // afterwards.
        GameObject aMapObj = this.mMapObj;
        yield return StartCoroutine(PuzzleConst.LoadRoom(aBldResName));
        // After the load, the result is dropped if the map left the guild state, was destroyed, or
        // was replaced; the shared bundle slot is still cleared.
        if (MLobbyMap.sNowMapState != eMap.Guild || this.mMapObj == null || this.mMapObj != aMapObj)
        {
            PuzzleConst.mBundleRoom = null;
            yield break;
        }
        mGuildBuildingAy[(int)iBuildingKind] = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
        PuzzleConst.mBundleRoom = null;
        // This unload is not awaited; it runs while the building is set up below.
        Resources.UnloadUnusedAssets();
        //Control
        mGuildBuildingAy[(int)iBuildingKind].transform.parent = this.mMapObj.transform;
        // Reading Renderer.materials gives each renderer its own material instances, so switching
        // them to the unlit shader changes only this building and removes lighting from it.
        MeshRenderer[] aRenders = mGuildBuildingAy[(int)iBuildingKind].GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer aRender in aRenders)
        {
            if (aRender.materials != null && aRender.materials.Length > 0)
            {
                foreach (Material aM in aRender.materials)
                {
                    aM.shader = Shader.Find("Unlit/Texture");
                }
            }
        }
        // Skinned renderers are a separate component type, so they need the same shader change in
        // their own pass.
        SkinnedMeshRenderer[] aSkinRenders = mGuildBuildingAy[(int)iBuildingKind].GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer aRender in aSkinRenders)
        {
            if (aRender.materials != null && aRender.materials.Length > 0)
            {
                foreach (Material aM in aRender.materials)
                {
                    aM.shader = Shader.Find("Unlit/Texture");
                }
            }
        }

        // Each kind has a fixed offset local to the map root; a kind not listed keeps the position
        // it was built with.
        switch (iBuildingKind)
        {
            case eBuildingKind.Weapon:
                mGuildBuildingAy[(int)iBuildingKind].LocalPostion(new Vector3(-0.07031572f, 0.04214137f, 0.02542556f));
                break;
                
            case eBuildingKind.Wine:
                mGuildBuildingAy[(int)iBuildingKind].LocalPostion(new Vector3(0.2020925f, 0.04186208f, -0.06060416f));
                break;

            case eBuildingKind.Pharmacy:
                mGuildBuildingAy[(int)iBuildingKind].LocalPostion(new Vector3(0.1376498f, 0.05620173f, -0.1612723f));
                break;

            case eBuildingKind.Military:
                mGuildBuildingAy[(int)iBuildingKind].LocalPostion(new Vector3(0.009147718f, 0.05620173f, -0.1600133f));
                break;

            case eBuildingKind.MainCastle:
                mGuildBuildingAy[(int)iBuildingKind].LocalPostion(new Vector3(-0.1330211f, 0.081792f, -0.1153335f));
                break;
        }

        // Adds 150 degrees to the building's local yaw, matching the guild map's own 150-degree
        // turn; a building built at yaw 0 ends at 150.
        Vector3 aEulerAnger = mGuildBuildingAy[(int)iBuildingKind].transform.localEulerAngles;
        mGuildBuildingAy[(int)iBuildingKind].transform.localEulerAngles = new Vector3 (aEulerAnger.x, aEulerAnger.y + 150, aEulerAnger.z);
    }

    /// <summary>
    /// Builds eight flat box colliders tagged "Plane" as the guild's walkable ground, in three
    /// height groups named Plane, Plane2 and Plane3 at local y 0.0438, 0.0577 and 0.0821.
    /// </summary>
    private void BuildGuildGround()
    {
        GameObject anPlane = new GameObject("Plane");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(0.04283622f, 0.04383997f, 0.05570088f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        BoxCollider anBox = anPlane.AddComponent<BoxCollider>();
        // With scale 0.05, this 4 x 2 box covers 0.2 by 0.1 in map-local units; the boxes below
        // follow the same rule.
        anBox.size = new Vector3(4f, 0f, 2f);

        anPlane = new GameObject("Plane");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(0.09132679f, 0.04383997f, -0.0274832f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(2.5f, 0f, 1.5f);

        anPlane = new GameObject("Plane");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(0.1803664f, 0.04383997f, 0.02930105f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(2.3f, 0f, 1.8f);

        anPlane = new GameObject("Plane2");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(-0.01141598f, 0.05771637f, -0.06329219f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(1.6f, 0f, 1.6f);

        anPlane = new GameObject("Plane2");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(0.04227913f, 0.05771637f, -0.09833065f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(2.5f, 0f, 1f);

        anPlane = new GameObject("Plane2");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(0.0762305f, 0.05771637f, -0.1215835f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(3.8f, 0f, 0.7f);

        anPlane = new GameObject("Plane3");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(-0.04393435f, 0.08212789f, -0.1595881f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(1f, 0f, 1.3f);

        anPlane = new GameObject("Plane3");
        anPlane.transform.parent = mMapObj.transform;
        anPlane.tag = "Plane";
        anPlane.LocalPostion(new Vector3(-0.0776376f, 0.08212789f, -0.1109087f));
        anPlane.LocalScale(new Vector3(0.05f, 0.05f, 0.05f));
        anBox = anPlane.AddComponent<BoxCollider>();
        anBox.size = new Vector3(1f, 0f, 3f);
    }
    #endregion map set method

    #region tool method
    /// <summary>
    /// Returns without effect when no lobby floor is stored.
    /// </summary>
    public void ShowPlane(bool iVisible)
    {
        if (mPlane == null)
        {
            return;
        }

        mPlane.SetActive(iVisible);
    }

    /// <summary>
    /// Mode 1 gives material i texture i - 11, so material 11 gets texture 0 and material 18 gets
    /// texture 7; mode 2 gives materials 11 to 16 texture 7, material 17 texture 6 and material 18
    /// texture 5; other modes change nothing.
    /// </summary>
    private void SetTurnEggMode(int iMode)
    {
        switch (iMode)
        {
            case 1:
                for (int i = 11; i <= 18; ++i)
                {
                    mEggMats[i].mainTexture = mEggTextures[i - 11];
                }
                break;
            case 2:
                for (int i = 11; i <= 16; ++i)
                {
                    mEggMats[i].mainTexture = mEggTextures[7];
                }
                mEggMats[17].mainTexture = mEggTextures[6];
                mEggMats[18].mainTexture = mEggTextures[5];
                break;
            default:
                break;
        }
    }
    #endregion tool method

    #region GUI event
    /// <summary>
    /// Sets both touch flags to true; neither is reset in this class.
    /// </summary>
    private void ScreenTouchEvent()
    {
        mTouchFlag = true;
        mSkipped = true;
    }
    #endregion GUI event

    /// <summary>
    /// Indexed by eBuildingKind cast to int; BuildGuild allocates five slots, and a null slot means
    /// that building is not present.
    /// </summary>
    GameObject[] mGuildBuildingAy = null;
}

/// <summary>
/// Groups a kind, main ID and name with a TNpcData placement; because TNpcData is a struct, NpcData
/// is held by value.
/// </summary>
public struct TBuildNpcData
{
    public int Kind;
    public uint MainID;
    public string Name;
    public TNpcData NpcData;

    public TBuildNpcData(int iKind, uint iMainID, string iName, TNpcData iNpcData)
    {
        Kind = iKind;
        MainID = iMainID;
        Name = iName;
        NpcData = iNpcData;
    }
}

/// <summary>
/// Placement and look of one NPC: position, Euler angles, animation, weapon ID and a flag.
/// </summary>
public struct TNpcData
{
    public int ID;
    public Vector3 Pos;
    public eSangoAnim Anim;
    public Vector3 Angles;
    public ushort WeaponID;
    public bool FCard;

    public TNpcData(int iID, Vector3 iPos, eSangoAnim iAnim, Vector3 iAngles, ushort iWeaponID, bool iFCard)
    {
        ID = iID;
        Pos = iPos;
        Anim = iAnim;
        Angles = iAngles;
        WeaponID = iWeaponID;
        FCard = iFCard;
    }

    /// <summary>
    /// Copies each field one by one, which gives the same result as assigning one struct to
    /// another.
    /// </summary>
    public TNpcData(TNpcData iNpcData)
    {
        ID = iNpcData.ID;
        Pos = iNpcData.Pos;
        Anim = iNpcData.Anim;
        Angles = iNpcData.Angles;
        WeaponID = iNpcData.WeaponID;
        FCard = iNpcData.FCard;
    }
}

/// <summary>
/// Holds references to a player's avatar and Move component; copying this struct shares those
/// objects rather than duplicating them.
/// </summary>
public struct TPlayerNpcData
{
    public uint MainID;
    public SangoAvatar RoleAvatar;
    public Move RoleMove;

    public TPlayerNpcData(uint iMainID, SangoAvatar iRoleAvatar, Move iRoleMove)
    {
        MainID = iMainID;
        RoleAvatar = iRoleAvatar;
        RoleMove = iRoleMove;
    }
}
