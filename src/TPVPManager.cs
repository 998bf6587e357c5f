/*
 * Singleton loader for the PVP screen. Init creates the manager once and loads the PVP_5 bundle;
 * the load callback builds the MPVPUI object, plugs its atlases back and parents it under
 * Anchor2D. Free undoes this, releasing the atlas and the bundle before destroying the UI and
 * clearing Self.
 */
using UnityEngine;

public class TPVPManager
{
	public static TPVPManager Self;

	public MPVPUI mUI;

	public TPVPManager()
	{
	}

	public static System.Collections.IEnumerator Init()
	{
		yield return true;
		if (TPVPManager.Self != null)
		{
			yield break;
		}
		TPVPManager.Self = new TPVPManager();
		// PVPFinishData receives the loaded objects and is what sets mUI.
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.PVP_5, new GAssetDLoad.TOnAssetBundle(TPVPManager.Self.PVPFinishData)));
		yield break;
	}

	public static System.Collections.IEnumerator Free()
	{
		if (TPVPManager.Self == null)
		{
			yield break;
		}
		yield return true;
		Extension.RemoveParent(TPVPManager.Self.mUI);
		GAltasManger.FreeAltasBundle(TPVPManager.Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.PVP_5);
		TPVPManager.Self.mUI.Free();
		TPVPManager.Self = null;
		yield break;
	}

	private System.Collections.IEnumerator PVPFinishData(Object[] iBundle)
	{
		yield return true;
		var aMainObj = Extension.Build(iBundle, "PVP_5", "PVP_5");
		this.mUI = aMainObj.AddComponent<MPVPUI>();
		// Shifted 1000 units on x and made active while the atlases are plugged back, then hidden
		// and shifted back.
		this.mUI.gameObject.transform.Translate(1000, 0, 0);
		this.mUI.gameObject.SetActive(true);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		this.mUI.gameObject.SetActive(false);
		this.mUI.gameObject.transform.Translate(-1000, 0, 0);
		MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
		this.mUI.LocalScale(Vector3.one);
		// Resting position is the local position after attaching, pushed 100 units back on z.
		this.mUI.mOrinPos = new Vector3(this.mUI.gameObject.transform.localPosition.x, this.mUI.gameObject.transform.localPosition.y, this.mUI.gameObject.transform.localPosition.z - 100f);
		this.mUI.HidePos = new Vector3(724.29f, 0f, -100f);
		this.mUI.Init();
		yield break;
	}
}
