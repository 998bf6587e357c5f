/*
 * Loads and frees the guild boss screen as a singleton. Init does nothing if Self exists;
 * otherwise it creates Self, loads the boss bundle and, only at quality level 1, the firework
 * bundle. The firework is attached under mUI, so it is loaded after FinishData has finished. Free
 * releases the same bundles under the same quality check.
 */
using UnityEngine;
using System.Collections;

public class TGuildBossManager
{
    public static TGuildBossManager Self;
    public MGuildBossUI mUI;
    public GameObject mFireWork;

    public static IEnumerator Init()
    {
        if (Self != null)
        {
            yield break;
        }

        yield return true;
        Self = new TGuildBossManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.GroupWar_Boss, Self.FinishData));
        if (QualitySettings.GetQualityLevel() == 1)
        {
            yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.FireWork, Self.FireWorkFinishData));

        }
    }

    public void Free()
    {
        if (Self == null)
        {
            return;
        }

        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
       GAssetDLoad.FreeBundle(CBundle.GroupWar_Boss);
        if(QualitySettings.GetQualityLevel() == 1)
        {
            GAssetDLoad.FreeBundle(CBundle.FireWork);
        }
        Self.mUI.Free();
        Self.mFireWork = null;
        Self = null;
    }

    IEnumerator FinishData(Object[] iBundle)
    {
        GameObject vObj = iBundle.Build("GroupWar_Boss", "GroupWar_Boss");

        mUI = vObj.AddComponent<MGuildBossUI>();
        // The UI sits 1000 units to the side while its atlases are plugged back, then moves back
        // and is parented under Anchor2D.
        mUI.transform.Translate(1000f, 0f, 0f);

        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(vObj));

        mUI.transform.Translate(-1000f, 0f, 0f);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(new Vector3(1f, 1f, 1f));
        mUI.LocalPostion(new Vector3(0, 0, 0));

        mUI.Init();
    }

    IEnumerator FireWorkFinishData(Object[] iBundle)
    {
        yield return true;
        mFireWork = iBundle.Build("FireWork", "FireWork");
        mUI.AddChild(mFireWork);
        mFireWork.LocalScale(Vector3.one);
        mFireWork.LocalPostion(new Vector3(0, 0, 0));
        // The firework starts hidden under the UI.
        mFireWork.SetActive(false);
    }
}
