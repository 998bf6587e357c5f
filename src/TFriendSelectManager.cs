/*
 * Keeps a single TFriendSelectManager that loads the FriendSelect bundle and builds its
 * MFriendSelect UI. Init returns at once when Self exists; otherwise it creates Self and waits on
 * the bundle load, whose callback builds the UI, parents it under Anchor2D and calls its Init.
 * Free unparents it, frees atlases and the bundle, destroys the UI and clears Self, so Init can
 * run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TFriendSelectManager
{
    public static TFriendSelectManager Self;

    public MFriendSelect mUI;

    public static IEnumerator Init()
    {
        if (Self != null) yield break;
        Self = new TFriendSelectManager();

        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.FriendSelect, Self.FriendHelpFinishData));
    }

    public static IEnumerator Free()
    {
        if (Self == null) yield break;

        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.FriendSelect);

        Self.mUI.Free();
        Self = null;
    }

    IEnumerator FriendHelpFinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        GameObject aMainObj = iBundle.Build("FriendSelect", "FriendSelect");
        mUI = aMainObj.AddComponent<MFriendSelect>();
        // Held 1000 units to the side while atlases are plugged back, then shifted back before
        // parenting.
        mUI.transform.Translate(1000.0f, 0f, 0.0f);

        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));

        mUI.gameObject.SetActive(false);
        mUI.transform.Translate(-1000.0f, 0.0f, 0.0f);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);
        mUI.mOrinPos = mUI.transform.localPosition;
        // Unlike the war screen, the hidden position here is a fixed offset rather than the shown
        // one.
        mUI.HidePos = new Vector3(724.29f, 0.0f, 0.0f);
        mUI.Init();
    }
}
