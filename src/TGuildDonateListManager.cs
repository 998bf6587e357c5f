/*
 * Creates the donation list panel once and keeps it in the static Self. Init loads the
 * DonationGroup_List bundle, and FinishData builds the object and adds MGuildDonateListUI. It
 * plugs the atlases back while the object is shifted, hides it, parents it under Anchor2D, records
 * its positions and calls the list's Init. Free releases the atlases and the bundle, destroys the
 * panel and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TGuildDonateListManager
{
	public static TGuildDonateListManager Self;
	public MGuildDonateListUI mUI;
	public static IEnumerator Init()
	{
		// Repeated calls return at once, which keeps a single list panel.
		if(Self != null)
			yield break;

		Self = new TGuildDonateListManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.DonationGroup_List, Self.FinishData));
		yield break;									    
	}

	public void Free()
	{
		if (Self == null)
			return;
		
		// The atlases are released through mUI.gameObject, so this must run before mUI.Free
		// destroys it.
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.DonationGroup_List);
		Self.mUI.Free();
		Self = null;
	}

	public IEnumerator FinishData(Object[] iBundle)
	{
		GameObject aObj = iBundle.Build("DonatuinGroup_List", "DonatuinGroup_List");
		mUI = aObj.AddComponent<MGuildDonateListUI>();
		
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return (MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj)));
		
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);
		
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);

		mUI.LocalScale(Vector3.one);
		
		// mOrinPos is taken only after Anchor2D parenting and scaling, so it holds the final local
		// position.
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.2900f, -25.82757f, -24);

		mUI.Init();
	}
}
