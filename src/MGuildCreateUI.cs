/*
 * A form for creating a guild from a name and a declaration. Init wires the create and cancel
 * buttons and the labels, and finds two UIInput fields. The text typed into those fields is
 * displayed through separate TextMesh objects. Update filters and clips both inputs every frame
 * and redraws them with a blinking cursor. CreateEvent checks level, diamonds and money, then
 * checks that both fields are filled and within their limits, and only then sends guild message 1
 * with both texts. CancelEvent clears the form and returns to the guild screen.
 */
using System;
using UnityEngine;
public class MGuildCreateUI : MBaseUI
{
	/// <summary>
	/// This limit is measured with GetBig5Len. Update uses it to clip the name and CreateEvent uses
	/// it to reject one.
	/// </summary>
	private const int MAX_NAME_COUNT = 16;

	private const int MAX_DECLARATION_COUNT = 100;

	/// <summary>
	/// CreateEvent compares this with the player's LV.
	/// </summary>
	private const int LIMIT_LEVEL = 50;

	private UIInput mNameInput;

	private TextMesh mNameInputText;

	private UIInput mManifestoInput;

	private TextMesh mManifestoInputText;

	/// <summary>
	/// Cycles from -0.5 to 0.5 seconds. The cursor shows while the value is not negative, so it is
	/// on for half a second and off for half a second.
	/// </summary>
	private float mCursorBlinkTime;

	public void Init()
	{
		UIButtonMessage uIButtonMessage = this.AddComponent<UIButtonMessage>("CreateBtn");
		uIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "CreateEvent";
		UIButtonMessage uIButtonMessage2 = this.AddComponent<UIButtonMessage>("CancelBtn");
		uIButtonMessage2.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage2.target = base.gameObject;
		uIButtonMessage2.functionName = "CancelEvent";
		TextMesh textMesh = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200773);
		textMesh = this.GetComponent<TextMesh>("Word_1");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200778);
		textMesh = this.GetComponent<TextMesh>("Word_2");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200779);
		textMesh = this.GetComponent<TextMesh>("CreateBtn/Word");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200773);
		textMesh = this.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(10);
		this.mNameInput = this.GetComponent<UIInput>("InputName");
		this.mNameInputText = this.mNameInput.GetComponent<TextMesh>("Word");
		this.mNameInputText.text = string.Empty;
		TDynamicTextManager.Self.AddFont(this.mNameInputText);
		// Each input gets a UILabel placed at 10000,10000 under it, far out of view. The visible
		// text is the TextMesh drawn in Update.
		UILabel uILabel = new GameObject("InputLabel").AddComponent<UILabel>();
		uILabel.transform.parent = this.mNameInput.transform;
		uILabel.LocalScale(new Vector3(50f, 50f, 1f));
		uILabel.LocalPostion(new Vector3(10000f, 10000f, 0f));
		this.mManifestoInput = this.GetComponent<UIInput>("InputInfo");
		this.mManifestoInputText = this.mManifestoInput.GetComponent<TextMesh>("Word");
		this.mManifestoInputText.text = string.Empty;
		TDynamicTextManager.Self.AddFont(this.mManifestoInputText);
		uILabel = new GameObject("InputLabel").AddComponent<UILabel>();
		uILabel.transform.parent = this.mManifestoInput.transform;
		uILabel.LocalScale(new Vector3(50f, 50f, 1f));
		uILabel.LocalPostion(new Vector3(10000f, 10000f, 0f));
		this.mCursorBlinkTime = 0f;
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		// Update can run before Init has set these fields, so it returns early.
		if (this.mNameInput == null || this.mNameInputText == null)
		{
			return;
		}
		if (this.mManifestoInput == null || this.mManifestoInputText == null)
		{
			return;
		}
		string text = string.Empty;
		// The filtered text is written back to the input only when it is clipped. Otherwise the
		// input keeps what was typed and only the display shows the filtered text.
		text = this.mNameInput.text.FilterIllegal();
		if (text.GetBig5Len() > MGuildCreateUI.MAX_NAME_COUNT)
		{
			text = text.Copy(MGuildCreateUI.MAX_NAME_COUNT);
			this.mNameInput.text = text;
		}
		string text2 = string.Empty;
		text2 = this.mManifestoInput.text.FilterIllegal();
		if (text2.GetBig5Len() > MGuildCreateUI.MAX_DECLARATION_COUNT)
		{
			text2 = text2.Copy(MGuildCreateUI.MAX_DECLARATION_COUNT);
			this.mManifestoInput.text = text2;
		}
		this.mCursorBlinkTime += Time.deltaTime;
		// For example, at 0.52 the timer resets to -0.5, and the cursor stays hidden until the
		// timer climbs back to 0.
		if (this.mCursorBlinkTime > 0.5f)
		{
			this.mCursorBlinkTime = -0.5f;
		}
		if (this.mNameInput.selected && this.mCursorBlinkTime >= 0f)
		{
			text += "|";
		}
		this.mNameInputText.text = text.ToHtmlColor("#000000");
		if (this.mManifestoInput.selected && this.mCursorBlinkTime >= 0f)
		{
			text2 += "|";
		}
		// Only the declaration is wrapped, with ToNewline(32); the name stays on one line.
		this.mManifestoInputText.text = text2.ToHtmlColor("#000000").ToNewline(32);
	}

	public void ToCreateGuild()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		base.gameObject.SetActive(true);
	}

	private void CreateEvent()
	{
		if (GManData.mPlayer.LV < MGuildCreateUI.LIMIT_LEVEL)
		{
			// When a resource check fails, the message box calls CancelEvent, which closes the
			// form. The field checks below pass null, so the form stays open for editing.
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200804), TUITextManager.Self.GetUIText(200088), new TOnEvent(this.CancelEvent));
			return;
		}
		// Creating a guild requires at least 1500 diamonds and 500000 money.
		if (GManData.mPlayer.KeepData.Diamond < 1500u)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), TUITextManager.Self.GetUIText(200088), new TOnEvent(this.CancelEvent));
			return;
		}
		if (GManData.mPlayer.Money < 500000)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200650), TUITextManager.Self.GetUIText(200088), new TOnEvent(this.CancelEvent));
			return;
		}
		if (this.mNameInput.text == string.Empty)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200794), TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		if (this.mManifestoInput.text == string.Empty)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200824), TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		// The lengths are checked once more on the input text itself at the moment of sending.
		if (this.mNameInput.text.GetBig5Len() > MGuildCreateUI.MAX_NAME_COUNT)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200795), TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		if (this.mManifestoInput.text.GetBig5Len() > MGuildCreateUI.MAX_DECLARATION_COUNT)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200796), TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		// Message 1 carries the name and the declaration as typed.
		GMsgGuild.Send_Guild_Msg(1, this.mNameInput.text, this.mManifestoInput.text);
	}

	public void CancelEvent()
	{
		base.gameObject.SetActive(false);
		// Both fields are cleared so the form opens empty next time.
		this.mNameInput.text = string.Empty;
		this.mManifestoInput.text = string.Empty;
		TGuildManager.Self.mUI.ToGuild();
	}
}
