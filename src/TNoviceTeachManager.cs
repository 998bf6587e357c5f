using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the activity gift panel opened from the lobby's second gift button.
/// </summary>
public class TNoviceTeachManager
{
	public static TNoviceTeachManager Self;
	public MNoviceTeachUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TNoviceTeachManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.NoviceTeach, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// Detached first, then the atlases and the bundle are released and the object destroyed.
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.NoviceTeach);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("NoviceTeach", "NoviceTeach");
		mUI = aMainObj.AddComponent<MNoviceTeachUI>();
		// Moved aside while the atlases are plugged back, then hidden and moved back.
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
