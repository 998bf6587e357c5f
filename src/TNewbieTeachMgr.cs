using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the tutorial overlay: the teacher's talk, the pointing finger, the mask around the part to
/// tap and the drag arrows of the first battle.
/// </summary>
public class TNewbieTeachMgr
{
	public static TNewbieTeachMgr Self;
	public MNewbieTeachUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TNewbieTeachMgr();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.NewbieTeach, Self.FinishData));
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
		GAssetDLoad.FreeBundle(CBundle.NewbieTeach);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("NewbieTeach", "NewbieTeach");
		mUI = aMainObj.AddComponent<MNewbieTeachUI>();
		// Moved aside while the atlases are plugged back, then hidden and moved back.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		// The overlay covers every screen, login and battle included.
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.LocalPostion(Vector3.zero);
		mUI.Init();
	}
}
