/*
 * Keeps one shared content list manager, created lazily. Its UI is built from a new empty object
 * one frame after Init starts, with no bundle load.
 */
using UnityEngine;
using System.Collections;

public class TKachaContenListManager
{
    public static TKachaContenListManager Self;
    public MKachaContenListUI mUI;

    public static IEnumerator Init()
    {
        yield return true;
        if (Self == null)
        {
            Self = new TKachaContenListManager();
            Self.KachaListFinishData();
        }
    }
    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }

        yield return true;
        Self.mUI.RemoveParent();

        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);

        Self.mUI.Free();
        Self = null;
    }
    private void KachaListFinishData()
    {
        GameObject iRoot = new GameObject("KachaList");
        mUI = iRoot.AddComponent<MKachaContenListUI>();

        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);

        // Both positions share y and z and differ only in x: -230 when shown and 724.29 when
        // hidden.
        mUI.mOrinPos = new Vector3(-230f, 155f, 76.29311f);
        mUI.HidePos = new Vector3(724.29f, 155f, 76.29311f);

        mUI.Init();
    }
}
