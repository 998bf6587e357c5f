/*
 * Loads CBundle.DonationGroup into one static instance and builds "DonationGroup" with an
 * MGuildDonateUI. The panel is parented inactive under Anchor2D with a home position and a hide
 * position. Free detaches it, releases the atlas, bundle and UI, then clears Self.
 */
using System.Collections;
using UnityEngine;

public class TGuildDonateManager
{
	public static TGuildDonateManager Self;
	public MGuildDonateUI mUI;

	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return true;

		// Assigned before loading, so a repeated Init while the bundle loads exits early.
		Self = new TGuildDonateManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.DonationGroup, Self.FinishData ));
	}

	public static IEnumerator Free()
	{
		if(Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle( CBundle.DonationGroup );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("DonationGroup", "DonationGroup");
		mUI = aObj.AddComponent<MGuildDonateUI>();
		mUI.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));

		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0, 0);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		// mOrinPos is captured after parenting; HidePos replaces all three coordinates.
		mUI.HidePos = new Vector3(724.29f,-25.82757f,-24f);
		mUI.Init();

	}
}
