using UnityEngine;

/// <summary>
/// Battle kind choice: "NormalBtn", "EliteBtn", "SpecialBtn" and "YYBtn" open the stage list of
/// that kind (MMainWarUI with the matching eWarState), "LubuBtn" the Lubu city map.
/// </summary>
public class MWarKindUI : MBaseUI
{
	public void Init()
	{
		SetButton("NormalBtn", "NormalWarEvent", TUITextManager.Self.GetUIText(10010));
		SetButton("EliteBtn", "EliteWarEvent", TUITextManager.Self.GetUIText(10300));
		SetButton("SpecialBtn", "SpecialWarEvent", TUITextManager.Self.GetUIText(10011));
		SetButton("YYBtn", "YYWarEvent", TUITextManager.Self.GetUIText(10268));
		SetButton("LubuBtn", "LubuWarEvent", string.Empty);
	}

	void SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		if (iText != string.Empty)
		{
			TextMesh aWord = this.GetComponent<TextMesh>(iPath + "/Word");
			TDynamicTextManager.Self.AddFont(aWord);
			aWord.text = iText;
		}
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows the kinds; also the return point of the stage list and the Lubu map.
	/// </summary>
	public void ToWarKind()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		TMainUIManger.Self.BackBtn("WarKindToLobby", gameObject, TUITextManager.Self.GetUIText(10010));
	}

	void WarKindToLobby()
	{
		TMainUIManger.Self.mUI.ToLobby();
	}

	void NormalWarEvent()
	{
		// Table 0 holds the story stages, unlocked by the player's progress.
		TFileWar.sNowWarKind = 0;
		ToMainWar(eWarState.Normal);
	}

	void EliteWarEvent()
	{
		ToMainWar(eWarState.EliteNormal);
	}

	void SpecialWarEvent()
	{
		ToMainWar(eWarState.Specil);
	}

	void YYWarEvent()
	{
		ToMainWar(eWarState.YY);
	}

	/// <summary>
	/// The stage list builds its rows for iState when its Show runs after the title bar slid out.
	/// </summary>
	void ToMainWar(eWarState iState)
	{
		TMainWarUIManager.Self.mUI.mNowState = iState;
		TMainWarUIManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TMainWarUIManager.Self.mUI.gameObject, "Show");
	}

	void LubuWarEvent()
	{
		TLubuWarManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TLubuWarManager.Self.mUI.gameObject, "ToLubuWar");
	}
}
