/// <summary>
/// Holds the single MGuildAppointUI, built from the Member bundle. Init creates Self and starts the
/// load; FinishData builds the UI, restores its atlases, parents it hidden under the 2D anchor and
/// calls its Init. Free reverses these steps and clears Self.
/// </summary>
public class TGuildAppointManager
{
    public static TGuildAppointManager Self;
    public MGuildAppointUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TGuildAppointManager.Self != null)
            yield break;
        yield return true;

        // Set before the load, so a repeated Init returns early.
        TGuildAppointManager.Self = new TGuildAppointManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Member,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TGuildAppointManager.Self == null)
            yield break;
        yield return true;

        TGuildAppointManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TGuildAppointManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.Member);
        TGuildAppointManager.Self.mUI.Free();
        TGuildAppointManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "Member", "Member");
        this.mUI = aObj.AddComponent<MGuildAppointUI>();
        // The x offset of 1000 applied during atlas restoring is removed again right after.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);

        // Positions are set before mUI.Init, which comes last.
        this.mUI.mOrinPos = this.mUI.transform.localPosition;
        this.mUI.HidePos = new UnityEngine.Vector3(724.29f, 0f, 0f);
        this.mUI.Init();
    }
}
