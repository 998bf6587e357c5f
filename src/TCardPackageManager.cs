/*
 * Lazily creates one shared manager that loads the CardPackage_2 bundle, builds its UI from it and
 * places that UI under the 2D anchor; Free tears this down again. Self is assigned before the
 * bundle finishes loading, so callers must wait for Init to complete before they use Self.mUI.
 */
using UnityEngine;
using System.Collections;

public class TCardPackageManager
{
    public static TCardPackageManager Self;

    public MCardPackageUI mUI;

    public static IEnumerator Init()
    {
        yield return true;

        if (Self != null)
        {
            yield break;
        }

        Self = new TCardPackageManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.CardPackage_2, Self.FinishData));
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
        GAssetDLoad.FreeBundle(CBundle.CardPackage_2);

        Self.mUI.Free();
        Self = null;
    }

    private IEnumerator FinishData(Object[] iBundle)
    {
        yield return true;
        GameObject aObj = iBundle.Build("CardPackage_2", "CardPackage_2");
        mUI = aObj.AddComponent<MCardPackageUI>();

        // The UI is shifted 1000 units on x and kept active while its atlases are plugged in, then
        // hidden and shifted back before it is parented.
        mUI.transform.Translate(1000f, 0f, 0f);
        mUI.gameObject.SetActive(true);

        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

        mUI.gameObject.SetActive(false);
        mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);
        mUI.mOrinPos = mUI.transform.localPosition;
        mUI.HidePos = new Vector3(724.29f, 0, 0f);
        mUI.Init();
    }
}
