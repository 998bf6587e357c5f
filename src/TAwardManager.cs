/*
 * Keeps a single TAwardManager as Self, loads the Award bundle and builds its MAwardUI in the load
 * callback. Free undoes these steps in reverse and clears Self so that Init can run again.
 */
using System.Collections;
using UnityEngine;

public class TAwardManager{
   public static TAwardManager Self = null;
	public MAwardUI mUI = null;

	public TAwardManager(){
	}

	public static IEnumerator Init(){
		yield return true;
		if(Self != null)yield break;
		Self = new TAwardManager();
		// Self is set before the bundle callback runs, so mUI stays null until AwardFinishData
		// finishes. Free depends on mUI being set.
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Award, Self.AwardFinishData));
	}

	public static IEnumerator Free(){
		if(Self == null)yield break;
		yield return true;
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.Award);
		Self.mUI.Free();
		Self = null;
	}

	private IEnumerator AwardFinishData(Object[] iBundle){
		yield return true;
		GameObject aMainObj = iBundle.Build("Award", "Award");
		mUI = aMainObj.AddComponent<MAwardUI>();
		// The UI is moved 1000 units aside and kept active while its atlases are plugged back. It
		// is then hidden, moved back, parented under Anchor2D, and has its positions recorded
		// before Init.
		mUI.transform.Translate(1000,0,0);
		mUI.gameObject.SetActive(true);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000,0,0);
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29F, 0F, 0F);
		mUI.Init();
	}
}
