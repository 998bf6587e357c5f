using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the weather particles shown in front of the 3D camera (rain, snow, leaves, the bullions
/// and red envelopes of the phone shake...). Battles pick the weather of the stage; debug builds
/// can switch it by hand through the particle UI's buttons.
/// </summary>
public class TParticleMgr
{
	public static TParticleMgr Self;
	public MParticleUI mParticleUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TParticleMgr();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.WeatherParticle, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		if (Self.mParticleUI != null)
		{
			Self.mParticleUI.RemoveParent();
			Self.mParticleUI.Free();
		}
		GAssetDLoad.FreeBundle(CBundle.WeatherParticle);
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("WeatherParticle", "WeatherParticle");
		mParticleUI = aObj.AddComponent<MParticleUI>();
		// The effects follow the 3D camera, so they stay in view wherever the map puts it.
		MGameSys.Self.mCamera3D.gameObject.AddChild(aObj);
		aObj.LocalPostion(Vector3.zero);
		aObj.LocalScale(Vector3.one);
		mParticleUI.Init();
	}

	/// <summary>
	/// True once the particles are built.
	/// </summary>
	public bool GetParticleUI()
	{
		return mParticleUI != null;
	}

	/// <summary>
	/// Shows or hides the debug buttons that pick the weather by hand.
	/// </summary>
	public void SwitchGUI()
	{
		if (mParticleUI != null)
		{
			mParticleUI.mShowGUI = !mParticleUI.mShowGUI;
		}
	}
}
