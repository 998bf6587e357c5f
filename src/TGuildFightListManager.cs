/*
 * Loads the guild fight list screen as a singleton, then the resource-select popup it opens, and
 * frees both. FinishData builds the list UI off to the side while atlases are plugged back. It
 * then parents the UI, records its original and hidden positions and calls Init.
 */
using UnityEngine;
using System.Collections;

public class TGuildFightListManager
{
    public static TGuildFightListManager Self;
	public MGuildFightListUI mUI;

    public static IEnumerator Init( )
	{
		if (TGuildFightListManager.Self != null)
		{
			yield break;
		}
		TGuildFightListManager.Self = new TGuildFightListManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.GroupWar_List, TGuildFightListManager.Self.FinishData));
        // The popup's loader starts only after the list bundle has finished loading.
        yield return MGameSys.Self.StartCoroutine(TGuildResourceSelectManager.Init());

	}

	public void Free()
	{
		if (TGuildFightListManager.Self == null) return;
        // The popup is freed first; then the list UI is detached and its atlas, bundle and object
        // are released.
        TGuildResourceSelectManager.Self.Free();
		TGuildFightListManager.Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(TGuildFightListManager.Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.GroupWar_List);
		TGuildFightListManager.Self.mUI.Free();
		TGuildFightListManager.Self = null;
	}

	public IEnumerator FinishData(UnityEngine.Object[] iBundle)
	{
        GameObject vObj = iBundle.Build("GroupWar_List", "GroupWar_List");

        mUI = vObj.AddComponent<MGuildFightListUI>();
        mUI.transform.Translate(1000f, 0f, 0f);

        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(vObj));

        mUI.gameObject.SetActive(false);
        mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(new Vector3(1f, 1f, 1f));
        mUI.mOrinPos = mUI.transform.localPosition;
        mUI.HidePos = new Vector3(724.29f, 0, 0);

        mUI.Init();
	}
}
