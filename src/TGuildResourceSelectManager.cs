/*
 * Loads the KeyCheckFrame bundle into a single MGuildResourceSelectUI and frees it again; Init
 * does nothing while Self exists. FinishData moves the object aside while atlases are plugged
 * back. It then parents the object under Anchor2D at unit scale and calls Init, which leaves it
 * hidden until ShowBox.
 */
using UnityEngine;
using System.Collections;

public class TGuildResourceSelectManager
{
    public static TGuildResourceSelectManager Self;
    public MGuildResourceSelectUI mUI;

    public static IEnumerator Init()
    {
        if (TGuildResourceSelectManager.Self != null)
        {
            yield break;
        }
        TGuildResourceSelectManager.Self = new TGuildResourceSelectManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.KeyCheckFrame, TGuildResourceSelectManager.Self.FinishData));
    }

    public void Free()
    {
        if (TGuildResourceSelectManager.Self == null)
        {
            return;
        }
        
        // The atlas and bundle are released before the UI object is destroyed.
        GAltasManger.FreeAltasBundle(TGuildResourceSelectManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.KeyCheckFrame);
               
		TGuildResourceSelectManager.Self.mUI.Free();
        TGuildResourceSelectManager.Self = null;
    }

    IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        GameObject vObj = iBundle.Build("KeyCheckFrame", "KeyCheckFrame");

		mUI = vObj.AddComponent<MGuildResourceSelectUI>();
        vObj.transform.Translate(1000f, 0f, 0f);

        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(vObj));

        mUI.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(new Vector3(1f, 1f, 1f));

		mUI.Init();
    }
}
