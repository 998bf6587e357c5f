/*
 * Holds the one input panel. Init creates Self once and loads the IDInput bundle, whose callback
 * FinishData builds the panel, attaches MIDInputUI, places it inactive under the 2D anchor and
 * runs its Init. Free undoes this in order: detach, release atlas and bundle, destroy the panel,
 * clear Self.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class TIDInputManager
{
    public static TIDInputManager Self;
    public MIDInputUI mUI;


    
    #region stactic function
    public static IEnumerator Init()
    {
        yield return true;
        // Self is set before the load finishes, so a second Init during loading returns early
        // while mUI is still null.
        if (Self != null) yield break;

        Self = new TIDInputManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.IDInput, Self.FinishData));
    }

    public static IEnumerator Free()
    {
        if (Self == null) yield break;
        yield return true;

        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.IDInput);

        Self.mUI.Free();
        Self = null;
    }
    #endregion

    #region member function

    /// <summary>
    /// 创建UI
    /// </summary>
    IEnumerator FinishData(Object[] iBundle)
    {
        yield return true;

        GameObject aMainObj = iBundle.Build("IDInput", "IDInput");

        mUI = aMainObj.AddComponent<MIDInputUI>();

        // The object is shifted 1000 units along x for the atlas step and shifted back, so its
        // final position is unchanged.
        mUI.transform.Translate(1000, 0, 0);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mUI.transform.Translate(-1000, 0, 0);

        mUI.gameObject.SetActive(false);

        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);

        // HidePos differs from mOrinPos only in x: 683 instead of 41.
        mUI.mOrinPos = new Vector3(41, 92, -318);
        mUI.HidePos = new Vector3(682 + 1, 92, -318);

        mUI.Init();
    }

    #endregion

}
