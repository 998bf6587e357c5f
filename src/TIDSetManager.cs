/*
 * Holds a single lazily created manager that loads the IDSet asset bundle, builds the MIDSetUI
 * from it, and later releases the bundle and destroys the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class TIDSetManager
{
    static public TIDSetManager Self;
    public MIDSetUI mUI;

    static public IEnumerator Init()
    {
        yield return true;
        if (null != Self)
            yield break;
        Self = new TIDSetManager();

        // Self is assigned before the load finishes, so mUI stays null until FinishData runs.
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.IDSet, Self.FinishData));
    }

    static public IEnumerator Free()
    {
        if (null == Self)
            yield break;
        yield return true;
        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.IDSet);
        Self.mUI.Free();
        Self = null;
    }

    IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;
        UnityEngine.GameObject aMainObj = iBundle.Build("IDSet", "IDSet");
        mUI = aMainObj.AddComponent<MIDSetUI>();
        // The UI is shifted 1000 units right while atlases are attached, then shifted back.
        mUI.transform.Translate(1000f, 0f, 0f);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));

        mUI.transform.Translate(-1000f, 0f, 0f);
        mUI.gameObject.SetActive(false);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(UnityEngine.Vector3.one);
        mUI.mOrinPos = new UnityEngine.Vector3(41, 92, -318);
        mUI.HidePos = new UnityEngine.Vector3(683, 92, -318);

        // Init must run last, after the object is built and parented, because it looks up children
        // by path.
        mUI.Init();
    }
}
