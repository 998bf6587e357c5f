using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the stamina item panel ("EnergyItem": item slots "Item_1".."Item_3" with their counts in
/// "Num"), shown inside the stamina screen.
/// </summary>
public class TEnergyItemManager
{
	public static TEnergyItemManager Self;
	public GameObject mObj;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TEnergyItemManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.EnergyItem, Self.FinishData));
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		mObj = iBundle.Build("EnergyItem", "EnergyItem");
		mObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mObj));
		mObj.SetActive(false);
		mObj.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(mObj);
		mObj.LocalScale(Vector3.one);
		for (int i = 0; i < 3; i++)
		{
			TDynamicTextManager.Self.AddFont(mObj.GetComponent<TextMesh>("Item_" + (i + 1) + "/Num"));
		}
	}

	/// <summary>
	/// Shows the panel with the player's stamina item counts (GManData.mPlayer.UGEAy).
	/// </summary>
	public void ShowItems()
	{
		mObj.SetActive(true);
		byte[] aItemAy = GManData.mPlayer.UGEAy;
		for (int i = 0; i < 3; i++)
		{
			int aCount = (aItemAy != null && i < aItemAy.Length) ? aItemAy[i] : 0;
			mObj.GetComponent<TextMesh>("Item_" + (i + 1) + "/Num").text = "x" + aCount.ToString();
		}
	}

	public void HideItems()
	{
		mObj.SetActive(false);
	}
}
