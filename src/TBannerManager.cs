/*
 * Follows the same lifecycle for the banner page. Init loads the BannerPage bundle once,
 * FinishData builds MBannerUI, and Free releases the atlas, the bundle and the object, then clears
 * Self.
 */
using System.Collections;
using UnityEngine;

public class TBannerManager{
   	public static TBannerManager Self = null;
	public MBannerUI mUI = null;

	public TBannerManager(){
	}

	public static IEnumerator Init(){
		if(Self != null)yield break;
		yield return true;
		Self = new TBannerManager();
		// Self already exists during loading, so a second Init returns at once while mUI may still
		// be null.
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.BannerPage, Self.FinishData));
	}

	public static IEnumerator Free(){
		if(Self == null)yield break;
		yield return true;
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.BannerPage);
		Self.mUI.Free();
		Self = null;          
	}

	private IEnumerator FinishData(Object[] iBundle){
		yield return true;
		GameObject aObj = iBundle.Build("BannerPage", "BannerPage");
		mUI = aObj.AddComponent<MBannerUI>();
		// The page is built 1000 units aside while its atlases are plugged back. It is then
		// hidden, moved back, parented under Anchor2D and initialised.
		aObj.transform.Translate(1000, 0, 0);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000, 0, 0);
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.Init();
	}
}
