using UnityEngine;

//======================================================
//MSettingUI
//======================================================
/// <summary>
/// System options screen with four on/off pairs: music, sound effects, high picture quality and
/// weather effects. Choices are held in a working copy until confirm, then written back and
/// saved, which applies them.
/// </summary>
public class MSettingUI : MBaseUI
{
	private TextMesh mText_Title;
	private TextMesh mText_Comfirm;
	private UIButtonMessage mBtn_Comfirm;

	private UIButtonMessage mBtn_MusicOn;
	private UIButtonMessage mBtn_MusicOff;
	private UIButtonMessage mBtn_SeOn;
	private UIButtonMessage mBtn_SeOff;
	private UIButtonMessage mBtn_QualityOn;
	private UIButtonMessage mBtn_QualityOff;
	private UIButtonMessage mBtn_WeatherOn;
	private UIButtonMessage mBtn_WeatherOff;

	/// <summary>
	/// Working copy of the settings, taken each time the screen is shown.
	/// </summary>
	private sConfigSetting aTempSetting;

	//----------------
	//Functions:
	//================
	/// <summary>
	/// The prefab has three rows (BGM, Sort, Skill); a fourth row, Weather, is cloned from BGM and
	/// the frames are scaled up to hold it.
	/// </summary>
	public void Init()
	{
		this.FindChild("Frame/Skill").gameObject.LocalPostion(new Vector3(27.62056f, -314f, 156.3515f));
		this.FindChild("Frame/BackBtn").gameObject.LocalPostion(new Vector3(213.7886f, -506f, 156.3515f));
		this.GetComponent<UISlicedSprite>("Frame/InfoFrame").gameObject.LocalScale(new Vector3(502.1766f, 350.0f, 1.0f));
		this.GetComponent<UISlicedSprite>("Frame/WoodFrame").gameObject.LocalScale(new Vector3(556.2f, 535.0f, 1.0f));

		// The back button is the confirm button here, so its press offset is turned off.
		this.GetComponent<UIButtonOffset>("Frame/BackBtn").enabled = false;

		GameObject lWeatherObj = GBuild.BuildGameObject(this.FindChild("Frame/BGM").gameObject);
		lWeatherObj.transform.parent = this.FindChild("Frame");
		lWeatherObj.name = "Weather";
		lWeatherObj.LocalPostion(new Vector3(27.62033f, -394.0f, 156.3517f));
		lWeatherObj.LocalScale(Vector3.one);

		mBtn_MusicOn = InitSwitchBtn("Frame/BGM/OnBtn", "MusicOnEvent", 200425);
		mBtn_MusicOff = InitSwitchBtn("Frame/BGM/OffBtn", "MusicOffEvent", 200426);
		mBtn_SeOn = InitSwitchBtn("Frame/Sort/OnBtn", "SeOnEvent", 200425);
		mBtn_SeOff = InitSwitchBtn("Frame/Sort/OffBtn", "SeOffEvent", 200426);
		mBtn_QualityOn = InitSwitchBtn("Frame/Skill/OnBtn", "QualityOnEvent", 200425);
		mBtn_QualityOff = InitSwitchBtn("Frame/Skill/OffBtn", "QualityOffEvent", 200426);
		mBtn_WeatherOn = InitSwitchBtn("Frame/Weather/OnBtn", "WeatherOnEvent", 200425);
		mBtn_WeatherOff = InitSwitchBtn("Frame/Weather/OffBtn", "WeatherOffEvent", 200426);

		InitRowText("Frame/BGM/Word", 260600);
		InitRowText("Frame/Sort/Word", 260601);
		InitRowText("Frame/Skill/Word", 260602);
		InitRowText("Frame/Weather/Word", 260603);

		mBtn_Comfirm = this.AddComponent<UIButtonMessage>("Frame/BackBtn");
		mBtn_Comfirm.trigger = UIButtonMessage.Trigger.OnClick;
		mBtn_Comfirm.target = this.gameObject;
		// The confirm button saves and leaves. It is not a cancel.
		mBtn_Comfirm.functionName = "ComfirmChange";

		mText_Comfirm = this.GetComponent<TextMesh>("Frame/BackBtn/Word");
		TDynamicTextManager.Self.AddFont(mText_Comfirm);
		mText_Comfirm.text = TUITextManager.Self.GetUIText(10247);

		mText_Title = this.GetComponent<TextMesh>("Frame/Word_Title");
		TDynamicTextManager.Self.AddFont(mText_Title);
		mText_Title.text = TUITextManager.Self.GetUIText(260604).ToHtmlColor("#000000");
	}

	/// <summary>
	/// Makes the on or off button at iPath call iFunctionName here. Its UIButtonColor is swapped
	/// for a UIButton with the same tween target, so the chosen side can show white (disabled)
	/// and the other grey.
	/// </summary>
	private UIButtonMessage InitSwitchBtn(string iPath, string iFunctionName, int iTextID)
	{
		UIButtonMessage lBtn = this.AddComponent<UIButtonMessage>(iPath);
		UIButton lUiButton = lBtn.AddComponent<UIButton>();

		UIButtonColor lButtonColor = lBtn.GetComponent<UIButtonColor>();
		lUiButton.tweenTarget = lButtonColor.tweenTarget;
		lUiButton.hover = Color.grey;
		lUiButton.pressed = lButtonColor.pressed;
		lUiButton.duration = lButtonColor.duration;
		lUiButton.disabledColor = Color.white;
		lUiButton.defaultColor = Color.grey;
		GameObject.Destroy(lButtonColor);

		lBtn.trigger = UIButtonMessage.Trigger.OnClick;
		lBtn.target = this.gameObject;
		lBtn.functionName = iFunctionName;

		TextMesh lText = lBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(lText);
		lText.text = TUITextManager.Self.GetUIText(iTextID);
		return lBtn;
	}

	private void InitRowText(string iPath, int iTextID)
	{
		TextMesh lText = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(lText);
		lText.text = TUITextManager.Self.GetUIText(iTextID);
		lText.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		RefreshUI();
		this.LocalPostion(mOrinPos);
		animation.Play();
	}

	public override void UnShow()
	{
		this.LocalPostion(HidePos);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// This registers the back button to call SettingToCollectionMenu on this object, by name.
	/// </summary>
	public void ToSetting()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();

		TMainUIManger.Self.BackBtn("SettingToCollectionMenu", this.gameObject, TUITextManager.Self.GetUIText(10247));
	}

	public void SettingToCollectionMenu()
	{
		TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TCollectionMenuMgr.Self.mUI.gameObject, "ToCollectionMenu");
	}

	//private ----------------

	private void RefreshUI()
	{
		aTempSetting = TSettingManager.Self.GetSettings();

		SetSwitch(mBtn_MusicOn, mBtn_MusicOff, aTempSetting.mIsMusicOn);
		SetSwitch(mBtn_SeOn, mBtn_SeOff, aTempSetting.mIsSeOn);
		SetSwitch(mBtn_QualityOn, mBtn_QualityOff, aTempSetting.mIsQualityHigh);
		SetSwitch(mBtn_WeatherOn, mBtn_WeatherOff, aTempSetting.mISWeatherEffectOn);
	}

	/// <summary>
	/// The button of the current value is disabled, so it shows white; the other one stays
	/// clickable.
	/// </summary>
	private void SetSwitch(UIButtonMessage iOnBtn, UIButtonMessage iOffBtn, bool iBool)
	{
		UIButton lBtnON = iOnBtn.GetComponent<UIButton>();
		lBtnON.disabledColor = Color.white;
		lBtnON.defaultColor = Color.grey;
		lBtnON.isEnabled = !iBool;
		lBtnON.UpdateColor(!iBool, true);

		UIButton lBtnOff = iOffBtn.GetComponent<UIButton>();
		lBtnOff.disabledColor = Color.white;
		lBtnOff.defaultColor = Color.grey;
		lBtnOff.isEnabled = iBool;
		lBtnOff.UpdateColor(iBool, true);
	}

	//public ----------------

	public void MusicOnEvent()
	{
		aTempSetting.mIsMusicOn = true;
		SetSwitch(mBtn_MusicOn, mBtn_MusicOff, true);
	}
	public void MusicOffEvent()
	{
		aTempSetting.mIsMusicOn = false;
		SetSwitch(mBtn_MusicOn, mBtn_MusicOff, false);
	}

	public void SeOnEvent()
	{
		aTempSetting.mIsSeOn = true;
		SetSwitch(mBtn_SeOn, mBtn_SeOff, true);
	}
	public void SeOffEvent()
	{
		aTempSetting.mIsSeOn = false;
		SetSwitch(mBtn_SeOn, mBtn_SeOff, false);
	}

	public void QualityOnEvent()
	{
		aTempSetting.mIsQualityHigh = true;
		SetSwitch(mBtn_QualityOn, mBtn_QualityOff, true);
	}
	public void QualityOffEvent()
	{
		aTempSetting.mIsQualityHigh = false;
		SetSwitch(mBtn_QualityOn, mBtn_QualityOff, false);
	}

	public void WeatherOnEvent()
	{
		aTempSetting.mISWeatherEffectOn = true;
		SetSwitch(mBtn_WeatherOn, mBtn_WeatherOff, true);
	}
	public void WeatherOffEvent()
	{
		aTempSetting.mISWeatherEffectOn = false;
		SetSwitch(mBtn_WeatherOn, mBtn_WeatherOff, false);
	}

	/// <summary>
	/// Writes the working copy back, saves (which applies it) and returns to the menu.
	/// </summary>
	public void ComfirmChange()
	{
		TSettingManager.Self.SetMusicOn(aTempSetting.mIsMusicOn);
		TSettingManager.Self.SetSeOn(aTempSetting.mIsSeOn);
		TSettingManager.Self.SetQualityHigh(aTempSetting.mIsQualityHigh);
		TSettingManager.Self.SetWeatherEffectOn(aTempSetting.mISWeatherEffectOn);
		TSettingManager.Self.SaveSetting();

		SettingToCollectionMenu();
	}
}
