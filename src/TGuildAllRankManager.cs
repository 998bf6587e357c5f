/// <summary>
/// Holds the single MGuildAllRankUI, built from the GroupJoin bundle. Init creates Self and starts
/// the load; FinishData builds the UI, restores its atlases, parents it hidden under the 2D anchor
/// and calls its Init. Free reverses these steps in order and clears Self.
/// </summary>
public class TGuildAllRankManager
{
    public static TGuildAllRankManager Self;
    public MGuildAllRankUI mUI;


    public static System.Collections.IEnumerator Init()
    {
        if (TGuildAllRankManager.Self != null)
            yield break;
        yield return true;

        // Self is set first, so a repeated Init returns early.
        TGuildAllRankManager.Self = new TGuildAllRankManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.GroupJoin,Self.FinishData));
    }

    public static System.Collections.IEnumerator Free()
    {
        if (TGuildAllRankManager.Self == null)
            yield break;
        yield return true;

        TGuildAllRankManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TGuildAllRankManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.GroupJoin);
        TGuildAllRankManager.Self.mUI.Free();
        TGuildAllRankManager.Self = null;
    }

    private System.Collections.IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        UnityEngine.GameObject aObj = Extension.Build(iBundle, "GroupJoin", "GroupJoin");
        this.mUI = aObj.AddComponent<MGuildAllRankUI>();
        // The 1000-unit x shift around the atlas restore cancels out.
        this.mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
        this.mUI.gameObject.SetActive(false);
        this.mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
        this.mUI.LocalScale(UnityEngine.Vector3.one);

        // Unlike the Member-bundle managers, both the resting and hidden positions use z = 20; the
        // resting x and y come from the anchored local position.
        this.mUI.mOrinPos = new UnityEngine.Vector3(this.mUI.transform.localPosition.x, this.mUI.transform.localPosition.y, 20f);

        this.mUI.HidePos = new UnityEngine.Vector3(724.29f, 0f, 20f);
        this.mUI.Init();

    }
}
