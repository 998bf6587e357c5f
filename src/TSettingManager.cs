using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton that holds the system options loaded from ConfigSet.xml (music, sound effects,
/// picture quality, weather effects); music, sound and quality take effect at once. It also
/// owns the settings screen, which is loaded on demand.
/// </summary>
public class TSettingManager
{
	public static TSettingManager Self;
	public MSettingUI mUI;

	private const string cFileName = "ConfigSet.xml";

	private sConfigSetting mSettings;

	public TSettingManager()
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

		Self = new TSettingManager();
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
	/// On the first start music and sound are on, weather effects on, and the quality is the one
	/// the machine check chose.
	/// </summary>
	public void LoadSetting()
	{
		mSettings = XmlSaveLoad<sConfigSetting>.LoadXml(EXMLKind.DATA, cFileName, 0);

		if (mSettings.mIsConfig != true)
		{
			mSettings.mIsConfig = true;
			mSettings.mIsMusicOn = true;
			mSettings.mIsSeOn = true;
			mSettings.mIsQualityHigh = MGameSys.Self == null || MGameSys.Self.IsDefaultQualityHigh;
			mSettings.mISWeatherEffectOn = true;

			SaveSetting();
		}
		ApplySetting();
	}

	/// <summary>
	/// Saves the options and applies them at once.
	/// </summary>
	public void SaveSetting()
	{
		XmlSaveLoad<sConfigSetting>.SaveXML(EXMLKind.DATA, cFileName, mSettings, 0);
		ApplySetting();
	}

	private void ApplySetting()
	{
		if (MGameSys.Self != null && MGameSys.Self.mMusic != null)
		{
			MGameSys.Self.mMusic.SetMusicOn(mSettings.mIsMusicOn);
			MGameSys.Self.mMusic.SetSeOn(mSettings.mIsSeOn);
		}
		QualitySettings.SetQualityLevel(mSettings.mIsQualityHigh ? 1 : 0);
	}

	//---------------
	public void SetMusicOn(bool iBool)
	{
		mSettings.mIsMusicOn = iBool;
	}
	public void SetSeOn(bool iBool)
	{
		mSettings.mIsSeOn = iBool;
	}
	public void SetQualityHigh(bool iBool)
	{
		mSettings.mIsQualityHigh = iBool;
	}
	public void SetWeatherEffectOn(bool iBool)
	{
		mSettings.mISWeatherEffectOn = iBool;
	}

	/// <summary>
	/// A copy: the screen edits it until the choice is confirmed.
	/// </summary>
	public sConfigSetting GetSettings()
	{
		return mSettings;
	}

	//---------------
	private IEnumerator SettingFinishData(Object[] iBundle)
	{
		yield return true;

		GameObject lObj = iBundle.Build("Setting", "Setting");
		mUI = lObj.AddComponent<MSettingUI>();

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

		lObj.name = "SystemSetting";
	}
}
