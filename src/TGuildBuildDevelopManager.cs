/// <summary>
/// Holds the single MGuildBuildDevelopUI, built from the BuildingDetail bundle. Init creates Self
/// and starts the load; FinishData builds the UI, restores its atlases, parents it hidden under the
/// 2D anchor and calls its Init. Free reverses these steps and clears Self.
/// </summary>
public class TGuildBuildDevelopManager
{
    public static TGuildBuildDevelopManager Self;
    public MGuildBuildDevelopUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TGuildBuildDevelopManager.Self != null)
            yield break;
        yield return true;

        // Self exists before the load finishes, so a second Init returns early.
        TGuildBuildDevelopManager.Self = new TGuildBuildDevelopManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.BuildingDetail,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TGuildBuildDevelopManager.Self == null)
            yield break;
        yield return true;

        TGuildBuildDevelopManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TGuildBuildDevelopManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.BuildingDetail);
        TGuildBuildDevelopManager.Self.mUI.Free();
        TGuildBuildDevelopManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "BuildingDetail", "BuildingDetail");
        this.mUI = aObj.AddComponent<MGuildBuildDevelopUI>();
        // The 1000-unit x shift is undone after the atlases are restored.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);

        this.mUI.mOrinPos = this.mUI.transform.localPosition;
        // HidePos keeps the resting y, so only x changes between the two positions; for example, a
        // resting y of 40 gives a hidden position of (724.29, 40, 0).
        this.mUI.HidePos = new UnityEngine.Vector3(724.29f, this.mUI.mOrinPos.y, 0f);
        this.mUI.Init();
    }
}
