using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the stage list of one chapter. Show hands the chapter's stage IDs, its name and the war
/// kind to the screen, which fills its rows.
/// </summary>
public class TSecondWarManager
{
	public static TSecondWarManager Self;
	public MSecondWarUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TSecondWarManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SecondWar, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.SecondWar);
		Self.mUI.FreeUI();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("SecondWar", "SecondWar");
		// Awake prepares the row template as soon as the component is added.
		mUI = aMainObj.AddComponent<MSecondWarUI>();
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, 0f, 0f);
		// Clones the template into the row pool; it must run before the first Show.
		mUI.BulidUI();
	}

	/// <summary>
	/// Shows the stages iDataIDAy of the chapter iWarName; iWarKind is the kind index of the main
	/// war screen (3 for the YY wars).
	/// </summary>
	public void Show(int[] iDataIDAy, string iWarName, int iWarKind)
	{
		mUI.Show(iDataIDAy, iWarName, iWarKind);
	}
}
