/*
 * Builds the soldier soul mix screen and its result animation from four asset bundles, keeping
 * them on the singleton Self. Init loads the bundles one after another, and each callback builds
 * and sets up its object. The two text-effect loaders write into mAnimationUI, so they depend on
 * the MixAnimation loader having run first. Free removes the animation UI, waits a frame, removes
 * the main UI and clears Self.
 */
using System.Collections;
using UnityEngine;

public class SoldierSoulMixManager
{
	/// <summary>
	/// Self stays null until Init runs and is set back to null at the end of Free.
	/// </summary>
	public static SoldierSoulMixManager Self;
	
	#region UI
	
	public SoldierSoulMix mUI;
	public MSoldierPowerMixAnimationUI mAnimationUI;
	public GameObject mAnimationObj;
	
	#endregion
	
	public SoldierSoulMixManager ()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	#region Init

    /// <summary>
    /// Init this instance.
    /// </summary>
	public static IEnumerator Init()
	{
		yield return true;
		
		// If Init is called again while Self exists, it returns without building a second copy.
		if(Self!=null)
			yield break;
		
		Self = new SoldierSoulMixManager();
		
		// Each load is awaited before the next one starts, which keeps the effect callbacks from
		// running before mAnimationUI is assigned.
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SoldierSoulMix, Self.SoldierSoulMixFinish));
		
		#region 高级装备打造界面，强化成功动画
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MixAnimation, Self.MixAnimationFinishData));
		#endregion
		
		#region 高级装备打造界面，强化成功文字图片
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MixAnimation_T, Self.MixAnimation_TFinishData));
		#endregion
		
		#region 高级装备打造界面，强化失败文字图片
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MixAnimation_F, Self.MixAnimation_FFinishData));
		#endregion
	}

    /// <summary>
    /// Free this instance.
    /// </summary>
	public static IEnumerator Free()
	{
		// Free does nothing if Init never created Self.
		if(Self==null)
			yield break;
		
		Extension.RemoveParent(Self.mAnimationUI);
		GAltasManger.FreeAltasBundle(Self.mAnimationUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.MixAnimation);
		Self.mAnimationUI.Free();
		
		yield return true;
		
		Extension.RemoveParent(Self.mUI);
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.SoldierSoulMix);
		Self.mUI.Free();
		
		// Self is cleared last, so the members above can still be reached through it, and a later
		// Init can rebuild everything.
		Self = null;
	}
	
	IEnumerator SoldierSoulMixFinish(Object[] iBundle)
	{
		yield return true;
		
		GameObject aMainObj	= Extension.Build(iBundle, "SoldierSoulMix", "SoldierSoulMix");
		
		mUI = aMainObj.AddComponent<SoldierSoulMix>();
		// While the atlases are plugged back, the object is moved 1000 units on x and set active.
		// It is then deactivated and moved back, so its position ends where it started.
		mUI.transform.Translate(1000, 0, 0);
		mUI.gameObject.SetActive(true);
		
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000, 0, 0);
		
		// The scale is reset to one after the object is parented under Anchor2D.
		Extension.AddChild(MGameSys.Self.Anchor2D, mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		
		// The UI's own Init runs only after parenting and atlas plugging are done.
		mUI.Init();
	}
	
	IEnumerator MixAnimationFinishData(Object[] iBundle)
	{
		yield return true;
		
		mAnimationObj	= Extension.Build(iBundle, "MixAnimation", "MixAnimation");
		mAnimationObj.transform.Translate(1000,0,0);
		mAnimationObj.SetActive(true);
		
		// The Bg child is destroyed before the atlases are plugged back.
		Object.Destroy(Extension.FindChild(mAnimationObj, "Bg").gameObject);
		
		yield return true;
		
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mAnimationObj));
		Extension.AddChild(MGameSys.Self.Anchor2D, mAnimationObj);
		
		mAnimationUI	= mAnimationObj.AddComponent<MSoldierPowerMixAnimationUI>();
		// Both positions are set before the component's Init is called.
		mAnimationUI.mOrinPos	= new Vector3(25, 0, 0);
		mAnimationUI.HidePos		= new Vector3(1000, 0, 0);
		mAnimationUI.Init();
		
		mAnimationObj.SetActive(false);
		// The animation ends inactive at local x 1000, the same as HidePos.
		mAnimationUI.gameObject.transform.localPosition	= new Vector3(1000, 0, 0);
	}
	
	IEnumerator MixAnimation_TFinishData(Object[] iBundle)
	{
		yield return true;
		
		GameObject aObj	= Extension.Build(iBundle, "MixAnimation_T", "MixAnimation_T");
		
		// The success effect is made a child of the animation UI, placed at local zero with scale
		// one, and left hidden.
		mAnimationUI.mSuccessEffect	= aObj;
		mAnimationUI.mSuccessEffect.transform.Translate(1000,0,0);
		
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
		mAnimationUI.mSuccessEffect.transform.parent	= mAnimationUI.transform;
		mAnimationUI.mSuccessEffect.LocalPostion(Vector3.zero);
		mAnimationUI.mSuccessEffect.LocalScale(Vector3.one);
		mAnimationUI.mSuccessEffect.SetActive(false);
	}
	
	IEnumerator MixAnimation_FFinishData(Object[] iBundle)
	{
		yield return true;
		
		GameObject aObj	= Extension.Build(iBundle, "MixAnimation_F", "MixAnimation_F");
		
		// The fail effect is set up the same way as the success effect.
		mAnimationUI.mFailEffect	= aObj;
		mAnimationUI.mFailEffect.transform.Translate(1000,0,0);
		
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
		mAnimationUI.mFailEffect.transform.parent	= mAnimationUI.transform;
		mAnimationUI.mFailEffect.LocalPostion(Vector3.zero);
		mAnimationUI.mFailEffect.LocalScale(Vector3.one);
		mAnimationUI.mFailEffect.SetActive(false);
	}
	
	#endregion
}
