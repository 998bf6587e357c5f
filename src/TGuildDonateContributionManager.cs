/*
 * Creates the contribution donation panel once and keeps it in the static Self. Init loads the
 * DonationGroup_Items bundle, and FinishData builds the object, adds MGuildDonateContributionUI,
 * restores its atlases, parents it under Anchor2D and calls the panel's Init. Free releases the
 * atlases and the bundle, destroys the panel and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TGuildDonateContributionManager
{
	public static TGuildDonateContributionManager Self;
	public MGuildDonateContributionUI mUI;
	public static IEnumerator Init()
	{
		// When Self already exists, Init returns at once and nothing is loaded twice.
		if(Self != null)
			yield break;
		
		Self = new TGuildDonateContributionManager();
		yield return (MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.DonationGroup_Items, Self.FinishData)));
		yield break;									    
	}

	public void Free()
	{
		if (Self == null)
			return;
		
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.DonationGroup_Items);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		GameObject aObj = iBundle.Build("DonationGroup_Items", "DonationGroup_Items");
		mUI = aObj.AddComponent<MGuildDonateContributionUI>();
		
		// The +1000 and -1000 shifts keep the object displaced while its atlases are plugged back
		// in, and they must stay equal so that it returns to its built position.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return (MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj)));
		
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);
		
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);

		mUI.LocalScale(Vector3.one);
		
		// mOrinPos is captured after parenting and scaling, so it is the panel's final local
		// position.
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.2900f, -25.82757f, -24);

		mUI.Init();
	}
}
