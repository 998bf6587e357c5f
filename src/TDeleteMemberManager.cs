/// <summary>
/// Holds the single MDeleteMemberUI, built from the Member bundle. Init creates Self and starts the
/// load; FinishData builds the UI, restores its atlases, parents it hidden under the 2D anchor and
/// calls its Init. Free detaches the UI, releases atlas and bundle, frees it and clears Self.
/// </summary>
public class TDeleteMemberManager
{
    public static TDeleteMemberManager Self;
    public MDeleteMemberUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TDeleteMemberManager.Self != null)
            yield break;
        yield return true;

        // Self exists before the load finishes, so a second Init returns early.
        TDeleteMemberManager.Self = new TDeleteMemberManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Member,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TDeleteMemberManager.Self == null)
            yield break;
        yield return true;

        TDeleteMemberManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TDeleteMemberManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.Member);
        TDeleteMemberManager.Self.mUI.Free();
        TDeleteMemberManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "Member", "Member");
        this.mUI = aObj.AddComponent<MDeleteMemberUI>();
        // The 1000-unit x shift around atlas restoring is reversed afterwards, so the net position
        // is unchanged.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);

        // The resting and hidden positions are set before mUI.Init.
        this.mUI.mOrinPos = this.mUI.transform.localPosition;
        this.mUI.HidePos = new UnityEngine.Vector3(724.29f, 0f, 0f);
        this.mUI.Init();
    }
}
