/*
 * Keeps a single TLubuWarManager that loads the MapWarSelect bundle and builds the MLubuWarUI
 * screen. Init returns at once when Self exists; otherwise it creates Self and waits on the load,
 * whose callback builds the UI, parents it under Anchor2D and calls its Init. Free unparents it,
 * frees atlases and the bundle, destroys the UI and clears Self for a later Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TLubuWarManager
{
    public static TLubuWarManager Self;

    public MLubuWarUI mUI;

    public static IEnumerator Init()
    {
        if (Self != null) yield break;
        Self = new TLubuWarManager();

        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MapWarSelect, Self.FinishData));
    }

    public static IEnumerator Free()
    {
        if (Self == null) yield break;

        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.MapWarSelect);

        Self.mUI.Free();
        Self = null;
    }

    IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        GameObject aMainObj = iBundle.Build("MapWarSelect", "MapWarSelect");
        mUI = aMainObj.AddComponent<MLubuWarUI>();
        // Held 1000 units to the side while atlases are plugged back, then shifted back before
        // parenting.
        mUI.transform.Translate(1000.0f, 0.0f, 0.0f);

        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));

        mUI.gameObject.SetActive(false);
        mUI.transform.Translate(-1000.0f, 0.0f, 0.0f);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);
        mUI.mOrinPos = mUI.gameObject.transform.localPosition;
        // Hidden and shown positions are both the starting local position.
        mUI.HidePos = mUI.gameObject.transform.localPosition;
        mUI.Init();
    }
}
