/*
 * Loads the face-emotion string table once into a dictionary keyed by body, face type and emotion
 * ID, and answers lookups with the stored string. Init starts the bundle load and Finish fills the
 * dictionary; until then every lookup returns string.Empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Face textures by emotion, body type and face type.
/// </summary>
public class TFacceEmotionStrData
{
    public static TFacceEmotionStrData Self = null;

    private Dictionary<string, string> mData;

    public TFacceEmotionStrData()
    {
        Self = this;
        mData = new Dictionary<string, string>();
    }

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TFacceEmotionStrData();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemFaceEmotionStr, Self.Finish));
    }

    /// <summary>
    /// The face texture for an emotion on a body and face type; string.Empty when there is none.
    /// </summary>
    public string FindStr(int iID, string iBody, int iFaceType)
    {
        string aStr;
        if (mData.TryGetValue(Key(iID, iBody, iFaceType), out aStr))
        {
            return aStr;
        }
        return string.Empty;
    }

    static string Key(int iID, string iBody, int iFaceType)
    {
        // Parts are joined with underscores: body "B", face type 2 and ID 7 give "B_2_7".
        return iBody + "_" + iFaceType + "_" + iID;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFaceEmotionStr[] aDataAy = iBundle.XmlToData<TFaceEmotionStr[]>("SangoGemFaceEmotionStr");
        if (aDataAy == null)
        {
            aDataAy = new TFaceEmotionStr[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemFaceEmotionStr);
        foreach (TFaceEmotionStr aData in aDataAy)
        {
            string aKey = Key(aData.ID, aData.Body, aData.FaceType);
            // The first row with a key is kept; later ones are logged and skipped.
            if (mData.ContainsKey(aKey))
            {
                Debug.Log("TFacceEmotionStrData " + aKey + " repeat");
                continue;
            }
            // A null string is stored as empty, so FindStr returns string.Empty both for a missing
            // key and for a row without text.
            mData.Add(aKey, aData.Str == null ? string.Empty : aData.Str);
        }
    }
}
