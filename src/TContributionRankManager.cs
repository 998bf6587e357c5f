/// <summary>
/// Holds the single MContributionRankUI, built from the Member bundle. Init creates Self and starts
/// the load; the callback FinishData builds the UI, restores its atlases, parents it hidden under
/// the 2D anchor and calls its Init. Free detaches the UI, releases atlas and bundle, frees it and
/// clears Self.
/// </summary>
public class TContributionRankManager
{
    public static TContributionRankManager Self;
    public MContributionRankUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TContributionRankManager.Self != null)
            yield break;
        yield return true;

        // Self is set before the load, so a repeated Init returns early and FinishData has an
        // instance to fill.
        TContributionRankManager.Self = new TContributionRankManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Member,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TContributionRankManager.Self == null)
            yield break;
        yield return true;

        TContributionRankManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TContributionRankManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.Member);
        TContributionRankManager.Self.mUI.Free();
        TContributionRankManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "Member", "Member");
        this.mUI = aObj.AddComponent<MContributionRankUI>();
        // The 1000-unit x shift while atlases are restored is undone right after, leaving the
        // position unchanged.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);

        // Both positions are set before mUI.Init runs.
        this.mUI.mOrinPos = this.mUI.transform.localPosition;
        this.mUI.HidePos = new UnityEngine.Vector3(724.29f, 0f, 0f);
        this.mUI.Init();
    }
}
