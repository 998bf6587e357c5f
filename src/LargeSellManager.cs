/*
 * Creates one LargeSellManager, loads the LargeSell bundle and builds the TLargeSell panel from it
 * under the 2D anchor, and Free tears it down. Self is set before the load starts, so a second
 * Init during loading returns early.
 */
using System.Collections;
using UnityEngine;
using System;

public class LargeSellManager
{
    public static LargeSellManager Self = null;
    public TLargeSell mLargeSell = null;

    public LargeSellManager()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public static IEnumerator Init()
    {
        yield return true;

        if (Self != null)
        {
            yield break;
        }

        Self = new LargeSellManager();

        // mLargeSell stays null until this load calls back into LargeSellFinish.
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.LargeSell, Self.LargeSellFinish));
    }

    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }

        yield return true;

        Self.mLargeSell.RemoveParent();

        GAltasManger.FreeAltasBundle(Self.mLargeSell.gameObject);
        GAssetDLoad.FreeBundle(CBundle.LargeSell);
        Self.mLargeSell.Free();
        // Clearing Self last lets a later Init rebuild the panel.
        Self = null;
    }

    IEnumerator LargeSellFinish(UnityEngine.Object[] iBundle)
    {
        yield return true;

        GameObject aMainObj = Extension.Build(iBundle, "LargeSell", "LargeSell");
        mLargeSell = aMainObj.AddComponent<TLargeSell>();
        // The panel is shifted 1000 units and activated only while PlugBackAlta runs, then hidden
        // and shifted back before parenting.
        mLargeSell.transform.Translate(1000f, 0f, 0f);
        mLargeSell.gameObject.SetActive(true);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mLargeSell.gameObject.SetActive(false);
        mLargeSell.transform.Translate(-1000f, 0f, 0f);

        MGameSys.Self.Anchor2D.AddChild(mLargeSell.gameObject);
        mLargeSell.LocalScale(Vector3.one);
        mLargeSell.Init();
    }
}
