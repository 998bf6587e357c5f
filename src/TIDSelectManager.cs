/*
 * Same load and free cycle as TIDInputManager, for the account choice panel built from the
 * IDSelect bundle with MIDSelectUI attached. FinishData waits for MIDSelectUI.Init, a coroutine,
 * so the panel is not ready until the soldier picture and account rows are built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class TIDSelectManager
{
    public static TIDSelectManager Self;
    public MIDSelectUI mUI;



    #region stactic function
    public static IEnumerator Init()
    {
        yield return true;
        // Returns at once if Self exists, even while its load is still running.
        if (Self != null) yield break;

        Self = new TIDSelectManager();
        yield return MGameSys.Self.StartCoroutine(
        		GAssetDLoad.LoadAsset( CBundle.IDSelect, Self.FinishData )
        	);
    }

    public static IEnumerator Free()
    {
        if (Self == null) yield break;
        yield return true;

        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.IDSelect);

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

        GameObject aMainObj = iBundle.Build("IDSelect", "IDSelect");

        mUI = aMainObj.AddComponent<MIDSelectUI>();

        mUI.transform.Translate(1000, 0, 0);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mUI.transform.Translate(-1000, 0, 0);

        mUI.gameObject.SetActive(false);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);

        // Only the z of mOrinPos is set; its x and y stay as they were, while HidePos gets x
        // 683.6437 and y 0.
        mUI.mOrinPos.z = -318.2741f;
        mUI.HidePos = new Vector3(683.6437f, 0, -318.2741f);

       // Unlike TIDInputManager, this waits for the panel's Init coroutine before FinishData
       // completes.
       yield return MGameSys.DoStartCoroutine(mUI.Init());
    }

    #endregion

}
