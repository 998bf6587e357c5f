/*
 * Loads the IDBind asset bundle and owns the MIDBindUI built from it, plus an ID page and an
 * agreement page loaded only when the language is KR. Init and Free are coroutines run through
 * MGameSys. Init does nothing while Self exists; Free clears Self so Init can run again. The
 * bundle callbacks build the prefabs, attach the UI components, hide them and parent them under
 * the 2D anchor.
 */
using System;
using System.Collections;
using UnityEngine;

public class TIDBindMgr
{
    public static TIDBindMgr Self;
    public MIDBindUI mUI;
    public MIDPageUI mIDPage;
    public MAgreePageUI mAgreePage;

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
            yield break;
        Self = new TIDBindMgr();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.IDBind, Self.FinishData));

        //韓國特殊處理
        if (CSystem.cLanguage == "KR")
        {
            yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.AgreePage, Self.FinishDataAgreePage));
        }
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        yield return true;
        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.IDBind);

        Self.mUI.Free();

        // Tears down the KR pages under the same language check that Init used to load them.
        if (CSystem.cLanguage == "KR")
        {
            Self.mIDPage.RemoveParent();
            GameObject.Destroy(Self.mIDPage.gameObject);

            Self.mAgreePage.RemoveParent();
            GameObject.Destroy(Self.mAgreePage.gameObject);

            GAssetDLoad.FreeBundle(CBundle.AgreePage);
        }


        Self = null;
    }

    IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;
        GameObject aMainObj = Extension.Build(iBundle, "IDBind_2", "IDBind_2");
        mUI = aMainObj.AddComponent<MIDBindUI>();

        // Shifted 1000 units along x while PlugBackAlta runs, then shifted back, so its final
        // position is unchanged.
        mUI.transform.Translate(1000, 0, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mUI.transform.Translate(-1000, 0, 0f);

        mUI.gameObject.SetActive(false);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);
        // Shown at x 0 and hidden at x 800, with the same z; Init runs last, after parenting and
        // scaling.
        mUI.mOrinPos = new Vector3((float)0, 0, -0.6621998f);
        mUI.HidePos = new Vector3(800f, (float)0, -0.6621998f);
        mUI.Init();

    }

    IEnumerator FinishDataAgreePage(UnityEngine.Object[] iBundle)
    {
        yield return true;
        mIDPage = Extension.Build(iBundle, "IDPage", "IDPage").AddComponent<MIDPageUI>();
        mAgreePage = Extension.Build(iBundle, "AgreePage", "AgreePage").AddComponent<MAgreePageUI>();


        mIDPage.gameObject.SetActive(false);
        mAgreePage.gameObject.SetActive(false);

        MGameSys.Self.Anchor2D.AddChild(mIDPage.gameObject);
        MGameSys.Self.Anchor2D.AddChild(mAgreePage.gameObject);

        mIDPage.LocalScale(Vector3.one);
        mIDPage.LocalPostion(new Vector3(-270.3179f, 243.0293f, -191.6074f));

        mAgreePage.LocalScale(Vector3.one);
        mAgreePage.LocalPostion(new Vector3(-270.3179f, 243.0293f, -191.6074f));

    }
}
