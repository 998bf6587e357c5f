/*
 * Creates the diamond donation panel once and keeps it in the static Self. Init waits one frame,
 * then loads the DonationGroup bundle. FinishData waits one frame, builds the object, adds
 * MGuildDonateDiamondUI, restores its atlases while the object is shifted, then hides it, parents
 * it under Anchor2D and calls the panel's Init. Free releases the atlases and the bundle, destroys
 * the panel and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TGuildDonateDiamondManager
{
	public static TGuildDonateDiamondManager Self;
	public MGuildDonateDiamondUI mUI;
	public static IEnumerator Init()
	{
		if(Self != null)
			yield break;
		
		// Yielding a value that is not a YieldInstruction makes Unity resume on the next frame.
		yield return true;
		Self = new TGuildDonateDiamondManager();
		yield return (MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.DonationGroup, Self.FinishData)));
		yield break;									    
	}
	
	public void Free()
	{
		if (Self == null)
			return;
		
		// The atlases are freed through mUI.gameObject before mUI.Free destroys that object, so
		// this order matters.
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.DonationGroup);
		Self.mUI.Free();
		Self = null;
	}
	
	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;
		GameObject aObj = iBundle.Build("DonationGroup", "DonationGroup");
		mUI = aObj.AddComponent<MGuildDonateDiamondUI>();
		
		// The two Translate calls cancel out, returning the panel to where it was built once the
		// atlases are plugged back.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return (MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj)));
		
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		
		mUI.LocalScale(Vector3.one);
		
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.2900f, -25.82757f, -24);
		
		mUI.Init();
	}
}
