/*
 * Holds the single shared instance that loads the download-pack settings from UpdateVer30.xml,
 * answers state queries, takes new values through setters and saves them back. It also loads the
 * settings panel from an asset bundle, attaches MDownloadSetUI, places it on the 2D anchor and
 * releases it again. Init must run before Self is used; InitUI and Free call Init or check Self
 * themselves.
 */
using UnityEngine;
using System.Collections;

public class TDownloadSettingManager {

    public static TDownloadSettingManager Self;

    public MDownloadSetUI mUI;

    private TUpdataVer mSettings;

    /// <summary>
    /// Loads settings from disk on construction, so Self always has settings once it exists.
    /// </summary>
    public TDownloadSettingManager()
    {
        LoadSetting();
    }

    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        Self = new TDownloadSettingManager();
    }

    /// <summary>
    /// Creates Self if needed, then loads the Setting bundle only when no panel exists yet, so
    /// repeated calls reuse the panel.
    /// </summary>
    public static IEnumerator InitUI()
    {
        if (Self == null)
            yield return MGameSys.DoStartCoroutine(Init());

        if (Self.mUI == null)
            yield return MGameSys.DoStartCoroutine(GAssetDLoad.LoadAsset(CBundle.Setting, Self.SettingFinishData));
    }

    /// <summary>
    /// Detaches the panel, releases its atlas and the bundle, destroys it, then clears Self so the
    /// next Init builds a fresh manager.
    /// </summary>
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

    /// <summary>
    /// Saves right after loading, which writes the loaded values back to UpdateVer30.xml.
    /// </summary>
    public void LoadSetting()
    {
        mSettings = XmlSaveLoad<TUpdataVer>.LoadXml("UpdateVer30.xml");
        SaveSetting();
    }

    public void SaveSetting()
    {
        XmlSaveLoad<TUpdataVer>.SaveXML("UpdateVer30.xml", mSettings);
    }

    public bool IsSoldierPackOn()
    {
        if (MGameSys.Self.mMemoryLevel == 1)
            return mSettings.SodierIsOpen;
        else
            return mSettings.BasicSodierIsOpen;
    }

    public bool IsActionPackOn()
    {
         return this.mSettings.AnimIsOpen;
    }

    public bool IsScenePackOn()
    {
        return this.mSettings.RoomIsOpen;
    }

    public bool IsSoundPackOn()
    {
        return this.mSettings.MusicIsOpen;
    }

    public bool IsVedioPackOn()
    {
        return this.mSettings.VideoIsOpen;
    }

    public void SetSoldierPack(bool iBool)
    {
        mSettings.SodierIsOpen = iBool;
    }

    public void SetBasicSoldierPack(bool iBool)
    {
        mSettings.BasicSodierIsOpen = iBool;
    }

    public void SetActionPack(bool iBool)
    {
        mSettings.AnimIsOpen = iBool;
    }

    public void SetScenePack(bool iBool)
    {
        mSettings.RoomIsOpen = iBool;
    }

    public void SetSoundPack(bool iBool)
    {
        mSettings.MusicIsOpen = iBool;
    }

    public void SetVedioPack(bool iBool)
    {
        mSettings.VideoIsOpen = iBool;
    }

    public TUpdataVer GetSettings()
    {
        return mSettings;
    }

    /// <summary>
    /// Bundle-load callback: builds the prefab off to the side at x 1000, restores its atlases,
    /// parents it under Anchor2D and sets the positions that Show and UnShow move it between.
    /// </summary>
    IEnumerator SettingFinishData(Object[] iBundle)
    {
        yield return true;
        GameObject aObj = Extension.Build(iBundle, "Setting", "Setting");
        mUI = aObj.AddComponent<MDownloadSetUI>();
        aObj.transform.Translate(1000, 0, 0);
        aObj.SetActive(true);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);
        mUI.mOrinPos = new Vector3(0, 0, -100);
        mUI.HidePos = new Vector3(1000, 0, -100);
        // Init runs only after the atlases are restored and the panel is parented; the panel then
        // stays inactive until Show.
        mUI.Init();
        aObj.SetActive(false);
        aObj.name = "DownloadSetting";
    }
}
