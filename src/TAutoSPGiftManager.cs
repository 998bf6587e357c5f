/*
 * Loads the auto-sport gift records from their asset bundle and keeps them as a plain array in the
 * order the XML gives them. Init creates the Self singleton, and the loader calls Finish to parse
 * the data and release the bundle.
 */
using System.Collections;
using UnityEngine;

public class TAutoSPGiftManager
{
    public static TAutoSPGiftManager Self;

    #region MEMBER_VAR
    public TFileAutoSportGiftC[] mData;
    #endregion
    #region PUBLIC_MEHTOD

    public static IEnumerator Init()
    {
        // No initial yield here, so on a first call the bundle load starts in the same frame.
        if (Self != null)
        {
            yield break;
        }
        Self = new TAutoSPGiftManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemAutoSPGift, Self.Finish));
    }

    public static IEnumerator Free()
    {
        yield return true;
        Self = null;
    }

    #endregion
    #region PROTECTED_METHOD

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        mData = iBundle.XmlToData<TFileAutoSportGiftC[]>("SangoGemAutoSPGift");
        GAssetDLoad.FreeBundle(CBundle.SangoGemAutoSPGift);
    }

    #endregion
}
