/// <summary>
/// Holds the single MGuildBuildMenuUI, built from the BuildingCreate bundle. Init creates Self and
/// starts the load; FinishData builds the UI, restores its atlases, parents it hidden under the 2D
/// anchor and calls its Init. Free reverses these steps and clears Self.
/// </summary>
public class TGuildBuildMenuManager
{
    public static TGuildBuildMenuManager Self;
    public MGuildBuildMenuUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TGuildBuildMenuManager.Self != null)
            yield break;
        yield return true;

        // Assigned before loading, so a repeated Init returns at once.
        TGuildBuildMenuManager.Self = new TGuildBuildMenuManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.BuildingCreate,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TGuildBuildMenuManager.Self == null)
            yield break;
        yield return true;

        TGuildBuildMenuManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TGuildBuildMenuManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.BuildingCreate);
        TGuildBuildMenuManager.Self.mUI.Free();
        TGuildBuildMenuManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "BuildingCreate", "BuildingCreate");
        this.mUI = aObj.AddComponent<MGuildBuildMenuUI>();
        // The x shift of 1000 during atlas restoring is reversed afterwards.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);

        this.mUI.mOrinPos = this.mUI.transform.localPosition;
        // The hidden position reuses the resting y, so the two positions differ only in x.
        this.mUI.HidePos = new UnityEngine.Vector3(724.29f, this.mUI.mOrinPos.y, 0f);
        this.mUI.Init();
    }
}
