using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the colour filters laid over the 3D camera (dusk, night... of a stage). Battles set the
/// stage's tone; map changes turn the 3D camera back on with its filter.
/// </summary>
public class TCameraColorMgr
{
	public static TCameraColorMgr Self;
	public MCameraColorUI mCameraColorUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TCameraColorMgr();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.CameraColor, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		if (Self.mCameraColorUI != null)
		{
			Self.mCameraColorUI.RemoveParent();
			Self.mCameraColorUI.Free();
		}
		GAssetDLoad.FreeBundle(CBundle.CameraColor);
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("CameraColor", "CameraColor");
		mCameraColorUI = aObj.AddComponent<MCameraColorUI>();
		// The filters sit in front of the 3D camera and move with it.
		MGameSys.Self.mCamera3D.gameObject.AddChild(aObj);
		aObj.LocalPostion(Vector3.zero);
		aObj.LocalScale(Vector3.one);
		mCameraColorUI.Init();
	}

	/// <summary>
	/// True once the filters are built.
	/// </summary>
	public bool GetCameraColorUI()
	{
		return mCameraColorUI != null;
	}

	/// <summary>
	/// Shows or hides the debug buttons that pick the tone by hand.
	/// </summary>
	public void SwitchGUI()
	{
		if (mCameraColorUI != null)
		{
			mCameraColorUI.mShowGUI = !mCameraColorUI.mShowGUI;
		}
	}

	/// <summary>
	/// Turns the 3D camera back on after a map change, a frame later so that the new map is in
	/// place, and puts its colour filter back.
	/// </summary>
	public IEnumerator IEEnabled3DCamera()
	{
		yield return null;
		MGameSys.Self.mCamera3D.enabled = true;
		if (mCameraColorUI != null)
		{
			mCameraColorUI.TextSetCameraColor(mCameraColorUI.mNowColor);
		}
	}
}
