using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the search result page of the friend search. Self is set as soon as Init starts, so the
/// search reply can tell a loading page from none.
/// </summary>
public class TFriendSearchEndManager
{
	public static TFriendSearchEndManager Self;
	public MFriendSearchEndUI mUI;

	public static IEnumerator Init()
	{
		// Built once; the page is kept until the game quits.
		if (Self != null)
		{
			yield break;
		}

		Self = new TFriendSearchEndManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.FriendSearchEnd, Self.FinishData));
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("FriendSearchEnd", "FriendSearchEnd");
		mUI = aMainObj.AddComponent<MFriendSearchEndUI>();
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);
		mUI.Init();
	}
}
