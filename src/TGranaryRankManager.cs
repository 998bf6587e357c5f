/// <summary>
/// Holds the single MGranaryRankUI, built from the Member bundle. Init creates Self and starts the
/// load; FinishData builds the UI, restores its atlases, parents it hidden under the 2D anchor and
/// calls its Init. Free reverses these steps and clears Self.
/// </summary>
public class TGranaryRankManager
{
    public static TGranaryRankManager Self;
    public MGranaryRankUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TGranaryRankManager.Self != null)
            yield break;
        yield return true;

        // Assigned before loading, so a repeated Init returns at once and FinishData has an
        // instance.
        TGranaryRankManager.Self = new TGranaryRankManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Member,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TGranaryRankManager.Self == null)
            yield break;
        yield return true;

        TGranaryRankManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TGranaryRankManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.Member);
        TGranaryRankManager.Self.mUI.Free();
        TGranaryRankManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "Member", "Member");
        this.mUI = aObj.AddComponent<MGranaryRankUI>();
        // The x shift of 1000 is undone after the atlases are restored.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);

        // mOrinPos and HidePos are filled before mUI.Init.
        this.mUI.mOrinPos = this.mUI.transform.localPosition;
        this.mUI.HidePos = new UnityEngine.Vector3(724.29f, 0f, 0f);
        this.mUI.Init();
    }
}
