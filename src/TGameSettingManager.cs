/*
 * Keeps the game settings record as a singleton, loading it from GameSet.xml on construction and
 * saving it on request, and builds the settings panel from an asset bundle. Init creates the
 * instance, InitUI makes sure the panel exists, and Free tears the panel and the instance down.
 * The panel reads flags through the is* getters and writes them back through the Set* methods
 * before SaveSetting.
 */
using System.Collections;
using UnityEngine;

public class TGameSettingManager
{
    public static TGameSettingManager Self;
    public MGameSettingUI mUI;

    private sGameSetting mSettings;
    //--------------
    //Functions:
    //--------------
    public TGameSettingManager()
    {
        LoadSetting();
    }


    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        Self = new TGameSettingManager();
    }

    public static IEnumerator InitUI()
    {
        // The instance is created first if needed, because the bundle callback SettingFinishData
        // belongs to it.
        if (Self == null)
            yield return MGameSys.DoStartCoroutine(Init());

        if (Self.mUI == null)
            yield return MGameSys.DoStartCoroutine(GAssetDLoad.LoadAsset(CBundle.Setting, Self.SettingFinishData));
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;


        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);

        GAssetDLoad.FreeBundle(CBundle.Setting);
        Self.mUI.Free();
        Self = null;
    }

    public void LoadSetting()
    {
        mSettings = XmlSaveLoad<sGameSetting>.LoadXml(EXMLKind.DATA, "GameSet.xml", 0);

        //设置初始值
        if (mSettings.bGameSet != true)
        {
            mSettings.bGameSet = true;
            mSettings.bViewOtherPlayer = true;
            mSettings.bViewPVPFight = false;
            mSettings.bShowMovie = true;
            mSettings.bShowTeamMember = false;

            SaveSetting();
        }
    }
    public void SaveSetting()
    {
        XmlSaveLoad<sGameSetting>.SaveXML(EXMLKind.DATA, "GameSet.xml", mSettings, 0);
    }

    //-------------
    public bool isOtherPlayer()
    {
        return mSettings.bViewOtherPlayer;
    }
    public bool isViewPVP()
    {
        return mSettings.bViewPVPFight;
    }
    public bool isShowMovie()
    {
        return mSettings.bShowMovie;
    }
    public bool isShowTeamMember()
    {
        return mSettings.bShowTeamMember;
    }

    //---------------
    public void SetOtherPlayer(bool iBool)
    {
        mSettings.bViewOtherPlayer = iBool;
    }
    public void SetViewPVP(bool iBool)
    {
        mSettings.bViewPVPFight = iBool;
    }
    public void SetShowMovie(bool iBool)
    {
        mSettings.bShowMovie = iBool;
    }
    public void SetShowTeamMember(bool iBool)
    {
        mSettings.bShowTeamMember = iBool;
    }

    //---------------
    public sGameSetting GetSettings()
    {
        return mSettings;
    }

    //---------------
    private IEnumerator SettingFinishData(Object[] iBundle)
    {
        // Yielding a plain value waits one frame before the panel is built.
        yield return true;

        GameObject lObj = iBundle.Build("Setting", "Setting");
        mUI = lObj.AddComponent<MGameSettingUI>();

        lObj.transform.Translate(1000f, 0f, 0f);
        lObj.SetActive(true);

        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(lObj));

        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);

        // Show and UnShow move between these two positions, so they are set before Init and before
        // the panel is first shown; the panel is then left inactive.
        mUI.mOrinPos = new Vector3(0, 0, -100);
        mUI.HidePos = new Vector3(1000, 0, -100);
        mUI.Init();
        lObj.SetActive(false);

        lObj.name = "GameSetting";
    }

    public void SendOtherPlayerMsg()
    {
        // Shown other players send 2, hidden ones send 1.
        if (mSettings.bViewOtherPlayer)
            GMsgCommon.Send_PlayerActionSetting_Msg(2);
        else
            GMsgCommon.Send_PlayerActionSetting_Msg(1);
    }
}
