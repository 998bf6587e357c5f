/*
 * Owns the single panel instance. Init loads the panel's asset bundle once and builds the UI in
 * the OpenSoldierSoulFinish callback. Free detaches the panel, releases its atlases and bundle,
 * destroys it and clears Self.
 */
using UnityEngine;
using System.Collections;

public class OpenSoldierSoulManager : MonoBehaviour {



    public static OpenSoldierSoulManager Self;
    public OpenSoldierSoul mUI;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public static IEnumerator Init() {
        yield return true;
        // The cast to object compares the bare reference, so a second Init ends here once Self is
        // set.
        if ((object)Self != null) {
            yield break;
        }
        // Self is created with new rather than attached to a GameObject; it holds mUI and supplies
        // the load callback.
        Self = new OpenSoldierSoulManager();

        yield return MGameSys.Self.StartCoroutine(
            GAssetDLoad.LoadAsset(CBundle.OpenSoldierSoul, Self.OpenSoldierSoulFinish));

    }

    public static IEnumerator Free() {
        if ((object)Self == null) {
            yield break;
        }
        yield return true;

        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.OpenSoldierSoul);
        Self.mUI.Free();
        Self = null;
    }

    IEnumerator OpenSoldierSoulFinish(Object[] iBundle) {
        yield return true;

        GameObject aMainObj = iBundle.Build("OpenSoldierSoul", "OpenSoldierSoul");
        mUI = aMainObj.AddComponent<OpenSoldierSoul>();
        // The panel is moved 1000 units on x and kept active while its atlases are plugged back,
        // then hidden and moved back before it is parented to Anchor2D. Init runs last, on the
        // finished hierarchy.
        mUI.transform.Translate(1000, 0, 0);
        mUI.gameObject.SetActive(true);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mUI.gameObject.SetActive(false);
        mUI.transform.Translate(-1000, 0, 0);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);
        mUI.Init();
    }

}
