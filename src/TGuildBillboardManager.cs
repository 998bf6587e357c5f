/// <summary>
/// Holds the single MGuildBillboardUI, built from the GroupPost bundle. Init creates Self and
/// starts the load; FinishData builds the UI, restores its atlases, parents it hidden under the 2D
/// anchor and calls its Init. Free reverses these steps and clears Self.
/// </summary>
public class TGuildBillboardManager
{
    public static TGuildBillboardManager Self;
    public MGuildBillboardUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TGuildBillboardManager.Self != null)
            yield break;
        yield return true;

        // Self is set first, so a repeated Init returns early.
        TGuildBillboardManager.Self = new TGuildBillboardManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.GroupPost,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TGuildBillboardManager.Self == null)
            yield break;
        yield return true;

        TGuildBillboardManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TGuildBillboardManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.GroupPost);
        TGuildBillboardManager.Self.mUI.Free();
        TGuildBillboardManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "GroupPost", "GroupPost");
        this.mUI = aObj.AddComponent<MGuildBillboardUI>();
        // The 1000-unit x shift around atlas restoring cancels out.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);
        // This UI gets a fixed local position instead of the mOrinPos and HidePos pair the other
        // managers set.
        this.mUI.LocalPostion(new UnityEngine.Vector3(61.48822f, 0f, -400f));

        this.mUI.Init();
    }
}
