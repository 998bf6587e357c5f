/*
 * Creates the granary donation panel once and keeps it in the static Self. Init loads the
 * DonationGroup_Foods bundle, and FinishData builds the object and adds MGuildDonateGranaryUI. It
 * restores the atlases while the object is shifted by 1000 on x, hides it, parents it under
 * Anchor2D and then calls the panel's Init. Free undoes these steps and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TGuildDonateGranaryManager
{
	public static TGuildDonateGranaryManager Self;
	public MGuildDonateGranaryUI mUI;
	public static IEnumerator Init()
	{
		if(Self != null)
			yield break;
		
		Self = new TGuildDonateGranaryManager();
		yield return (MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.DonationGroup_Foods, Self.FinishData)));
		yield break;									    
	}
	
	public void Free()
	{
		if (Self == null)
			return;
		
		// The atlas must be freed while mUI.gameObject still exists, before mUI.Free destroys it.
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.DonationGroup_Foods);
		Self.mUI.Free();
		Self = null;
	}
	
	IEnumerator FinishData(Object[] iBundle)
	{
		GameObject aObj = iBundle.Build("DonationGroup_Foods", "DonationGroup_Foods");
		mUI = aObj.AddComponent<MGuildDonateGranaryUI>();
		
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return (MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj)));
		
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);
		
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		
		mUI.LocalScale(Vector3.one);
		
		mUI.mOrinPos = mUI.transform.localPosition;
		// Init runs last, after the panel is parented, scaled and has its positions set.
		mUI.HidePos = new Vector3(724.2900f, -25.82757f, -24);
		
		mUI.Init();
	}
}
