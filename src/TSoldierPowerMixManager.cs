using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the power mix screens: the mix screen (mObj, mUI), the promotion screen (mMixProObj,
/// mMixProUI), the mix animation (mAnimationObj, mAnimationUI) and the panel that compares the
/// soldier before and after a mix (mMixEndUI), which the soul mix also uses.
/// </summary>
public class TSoldierPowerMixManager
{
	public static TSoldierPowerMixManager Self;

	public MSoldierPowerMixUI mUI;
	public GameObject mObj;
	public MSoldierPowerMixProUI mMixProUI;
	public GameObject mMixProObj;
	public MSoldierPowerMixAnimationUI mAnimationUI;
	public GameObject mAnimationObj;
	public MSoldierMixEndUI mMixEndUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TSoldierPowerMixManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.PowerMix, Self.PowerMixFinishData));
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.PowerMixPro, Self.PowerMixProFinishData));
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MixAnimation, Self.MixAnimationFinishData));
		// The end panel is parented under the animation, so the animation must be built first.
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MixEnd, Self.MixEndFinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// The end panel lives under the animation object and is destroyed with it.
		Self.mAnimationUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mAnimationUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.MixEnd);
		GAssetDLoad.FreeBundle(CBundle.MixAnimation);
		Self.mAnimationUI.Free();

		Self.mMixProUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mMixProUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.PowerMixPro);
		Self.mMixProUI.Free();

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.PowerMix);
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator PowerMixFinishData(Object[] iBundle)
	{
		yield return true;

		mObj = iBundle.Build("PowerMix", "PowerMix");
		mUI = mObj.AddComponent<MSoldierPowerMixUI>();
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mObj));
		mObj.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mObj);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);
		mUI.Init();
	}

	IEnumerator PowerMixProFinishData(Object[] iBundle)
	{
		yield return true;

		mMixProObj = iBundle.Build("PowerMixPro", "PowerMixPro");
		mMixProUI = mMixProObj.AddComponent<MSoldierPowerMixProUI>();
		mMixProUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mMixProObj));
		mMixProObj.SetActive(false);
		mMixProUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mMixProObj);
		mMixProUI.LocalScale(Vector3.one);
		mMixProUI.mOrinPos = mMixProUI.transform.localPosition;
		mMixProUI.HidePos = new Vector3(724.29f, mMixProUI.mOrinPos.y, mMixProUI.mOrinPos.z);
		mMixProUI.Init();
	}

	IEnumerator MixAnimationFinishData(Object[] iBundle)
	{
		yield return true;

		mAnimationObj = iBundle.Build("MixAnimation", "MixAnimation");
		mAnimationObj.transform.Translate(1000f, 0f, 0f);
		mAnimationObj.SetActive(true);
		// The animation draws over the screen it came from, so its own background goes.
		Object.Destroy(mAnimationObj.FindChild("Bg").gameObject);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mAnimationObj));
		MGameSys.Self.Anchor2D.AddChild(mAnimationObj);
		mAnimationObj.LocalScale(Vector3.one);

		mAnimationUI = mAnimationObj.AddComponent<MSoldierPowerMixAnimationUI>();
		mAnimationUI.mOrinPos = new Vector3(25f, 0f, 0f);
		mAnimationUI.HidePos = new Vector3(1000f, 0f, 0f);
		mAnimationUI.Init();

		mAnimationObj.SetActive(false);
		mAnimationObj.transform.localPosition = mAnimationUI.HidePos;
	}

	IEnumerator MixEndFinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aObj = iBundle.Build("MixEnd", "MixEnd");
		mMixEndUI = aObj.AddComponent<MSoldierMixEndUI>();
		aObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
		aObj.SetActive(false);

		// Shown over the animation, so it moves and hides together with it.
		mAnimationObj.AddChild(aObj);
		mMixEndUI.LocalScale(Vector3.one);
		mMixEndUI.LocalPostion(Vector3.zero);
		mMixEndUI.mOrinPos = Vector3.zero;
		mMixEndUI.HidePos = new Vector3(724.29f, 0f, 0f);
		mMixEndUI.Init();
	}
}
