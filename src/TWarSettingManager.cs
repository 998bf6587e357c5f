using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton that holds the battle options loaded from WarSet.xml and hands them to the battle
/// (PuzzleConst). It also owns the battle settings screen, which is loaded on demand.
/// </summary>
public class TWarSettingManager
{
	public static TWarSettingManager Self;
	public MWarSettingUI mUI;

	private const string cFileName = "WarSet.xml";

	private sWarSetting mSettings;

	public TWarSettingManager()
	{
		LoadSetting();
	}

	/// <summary>
	/// Init does nothing if Self already exists, so repeated calls keep the same settings.
	/// </summary>
	public static IEnumerator Init()
	{
		if (Self != null)
			yield break;

		Self = new TWarSettingManager();
	}

	public static IEnumerator InitUI()
	{
		if (Self == null)
			yield return MGameSys.DoStartCoroutine(Init());

		// The screen shares the Setting bundle; it is built once and kept.
		if (Self.mUI == null)
			yield return MGameSys.DoStartCoroutine(GAssetDLoad.LoadAsset(CBundle.Setting, Self.SettingFinishData));
	}

	/// <summary>
	/// On the first start the options keep the battle's own defaults and are saved at once.
	/// </summary>
	public void LoadSetting()
	{
		mSettings = XmlSaveLoad<sWarSetting>.LoadXml(EXMLKind.DATA, cFileName, 0);

		if (mSettings.mWarSet != true)
		{
			mSettings.mWarSet = true;
			mSettings.mThreeEliminatePlay = PuzzleConst.IsEleChange;
			mSettings.mIs3DFightNPC = PuzzleConst.Is3DFightNPC;
			mSettings.mNPCSpecialEffect = PuzzleConst.IsFlashLight;
			mSettings.mWeaponSpecialEffect = PuzzleConst.IsWeaponLight;
			mSettings.mCutePicEff = PuzzleConst.IsCutePic;

			SaveSetting();
		}
		ApplySetting();
	}

	/// <summary>
	/// Saves the options and makes the battle use them.
	/// </summary>
	public void SaveSetting()
	{
		XmlSaveLoad<sWarSetting>.SaveXML(EXMLKind.DATA, cFileName, mSettings, 0);
		ApplySetting();
	}

	private void ApplySetting()
	{
		PuzzleConst.IsEleChange = mSettings.mThreeEliminatePlay;
		PuzzleConst.Is3DFightNPC = mSettings.mIs3DFightNPC;
		PuzzleConst.IsFlashLight = mSettings.mNPCSpecialEffect;
		PuzzleConst.IsWeaponLight = mSettings.mWeaponSpecialEffect;
		PuzzleConst.IsCutePic = mSettings.mCutePicEff;
	}

	//-------------
	public bool ThreeEliminatePlay()
	{
		return mSettings.mThreeEliminatePlay;
	}
	public bool Is3DFightNPC()
	{
		return mSettings.mIs3DFightNPC;
	}
	public bool NPCSpecialEffect()
	{
		return mSettings.mNPCSpecialEffect;
	}
	public bool WeaponSpecialEffect()
	{
		return mSettings.mWeaponSpecialEffect;
	}
	public bool CutePicEff()
	{
		return mSettings.mCutePicEff;
	}

	//---------------
	public void SetThreeEliminatePlay(bool iBool)
	{
		mSettings.mThreeEliminatePlay = iBool;
	}
	public void SetIs3DFightNPC(bool iBool)
	{
		mSettings.mIs3DFightNPC = iBool;
	}
	public void SetNPCSpecialEffect(bool iBool)
	{
		mSettings.mNPCSpecialEffect = iBool;
	}
	public void SetWeaponSpecialEffect(bool iBool)
	{
		mSettings.mWeaponSpecialEffect = iBool;
	}
	public void SetCutePicEff(bool iBool)
	{
		mSettings.mCutePicEff = iBool;
	}

	/// <summary>
	/// A copy: the screen edits it until the choice is confirmed.
	/// </summary>
	public sWarSetting GetSettings()
	{
		return mSettings;
	}

	//---------------
	private IEnumerator SettingFinishData(Object[] iBundle)
	{
		yield return true;

		GameObject lObj = iBundle.Build("Setting", "Setting");
		mUI = lObj.AddComponent<MWarSettingUI>();

		// Kept off screen and active while the atlases are attached, then hidden after Init.
		lObj.transform.Translate(1000f, 0f, 0f);
		lObj.SetActive(true);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(lObj));

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);

		mUI.mOrinPos = new Vector3(0, 0, -100);
		mUI.HidePos = new Vector3(1000, 0, -100);
		mUI.Init();
		lObj.SetActive(false);

		lObj.name = "WarSetting";
	}
}
