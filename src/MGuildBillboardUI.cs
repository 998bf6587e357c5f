/*
 * Runs a dialog that edits the guild billboard or manifesto, or shows the billboard read-only,
 * depending on the static mBillboardMode. ToGuildBillboard calls SetContent to set the limit,
 * texts and buttons for the mode, then shows the dialog over a black frame. While the mode is not
 * None, Update filters and truncates the typed text and redraws it with a blinking cursor. OkEvent
 * sends message 17 for the billboard or 16 for the manifesto, then closes through CancelEvent.
 */
using System;
using UnityEngine;

public class MGuildBillboardUI : MBaseUI
{
	private TextMesh mTitleText;

	private TextMesh mEditText;

	private TextMesh mInputText;

	private UISlicedSprite mWhiteBackground;

	/// <summary>
	/// Static, so it must be set before ToGuildBillboard for SetContent to pick the matching
	/// layout.
	/// </summary>
	public static eBillboardMode mBillboardMode;

	private UIInput mInput;

	private float mCursorBlinkTime;

	/// <summary>
	/// Maximum GetBig5Len of the text: 200 for the billboard and 100 for the manifesto. Update and
	/// OkEvent both check it.
	/// </summary>
	private int mContentLimitCount;

	private UIButtonMessage mCancelBtnEvent;

	private UIButtonMessage mOkBtnEvent;

	public void Init()
	{
		this.mCancelBtnEvent = base.AddComponent<UIButtonMessage>("CancelBtn");
		this.mCancelBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		this.mCancelBtnEvent.target = base.gameObject;
		this.mCancelBtnEvent.functionName = "CancelEvent";
		this.mOkBtnEvent = base.AddComponent<UIButtonMessage>("OkBtn");
		this.mOkBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		this.mOkBtnEvent.target = base.gameObject;
		this.mOkBtnEvent.functionName = "OkEvent";
		this.mTitleText = base.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(this.mTitleText);
		this.mTitleText.text = TUITextManager.Self.GetUIText(200831).ToHtmlColor("#000000");
		this.mEditText = base.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(this.mEditText);
		this.mEditText.text = string.Empty;
		TextMesh component = base.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(10);
		component = base.GetComponent<TextMesh>("OkBtn/Word");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(6);
		this.mInput = base.GetComponent<UIInput>("InputInfo");
		this.mInputText = this.mInput.GetComponent<TextMesh>("Word");
		this.mInputText.text = string.Empty;
		TDynamicTextManager.Self.AddFont(this.mInputText);
		this.mInputText.characterSize *= 1.1666666f;
		// UIInput gets a label placed far out of view at (10000, 10000); the visible text is drawn
		// by mInputText in Update.
		UILabel uILabel = new GameObject("InputLabel").AddComponent<UILabel>();
		uILabel.transform.parent = this.mInput.transform;
		uILabel.LocalScale(new Vector3(50f, 50f, 1f));
		uILabel.LocalPostion(new Vector3(10000f, 10000f, 0f));
		this.mInput.label = uILabel;
		this.mCursorBlinkTime = 0f;
		// The input stays disabled until SetContent enables it for an editable mode.
		this.mInput.enabled = false;
		this.mWhiteBackground = base.GetComponent<UISlicedSprite>("InputInfo/Background");
		this.mOkBtnEvent.GetComponent<UIButtonOffset>().enabled = false;
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		if (MGuildBillboardUI.mBillboardMode == eBillboardMode.None)
		{
			return;
		}
		if (this.mInput == null || this.mInputText == null)
		{
			return;
		}
		string text = string.Empty;
		// Filtered text over the limit is cut with Copy and written back to the input, so
		// characters typed past the limit do not stay.
		text = this.mInput.text.FilterIllegal();
		if (text.GetBig5Len() > this.mContentLimitCount)
		{
			text = text.Copy(this.mContentLimitCount);
			this.mInput.text = text;
		}
		// The timer runs from -0.5 to 0.5 and wraps, and the cursor shows while the timer is at or
		// above zero. That gives about half a second on and half a second off, and only while the
		// input is selected.
		this.mCursorBlinkTime += Time.deltaTime;
		if (this.mCursorBlinkTime > 0.5f)
		{
			this.mCursorBlinkTime = -0.5f;
		}
		if (this.mInput.selected && this.mCursorBlinkTime >= 0f)
		{
			text += "|";
		}
		// The shown text, cursor included, goes through ToNewline(32) and is coloured black.
		this.mInputText.text = text.ToNewline(32).ToHtmlColor("#000000");
	}

	public void ToGuildBillboard()
	{
		this.SetContent();
		TMainUIManger.Self.mUI.SetBlackFrame(true);
		base.gameObject.SetActive(true);
	}

	public void CancelEvent()
	{
		TMainUIManger.Self.mUI.SetBlackFrame(false);
		base.gameObject.SetActive(false);
	}

	public void OkEvent()
	{
		// Both editable modes recheck the limit and show message 200835 without sending or
		// closing; any other mode just closes.
		if (MGuildBillboardUI.mBillboardMode == eBillboardMode.BillboardEdit)
		{
			if (this.mInput.text.GetBig5Len() > this.mContentLimitCount)
			{
				string uIText = TUITextManager.Self.GetUIText(200835);
				MInfoBox.Self.ShowMessage(uIText, TUITextManager.Self.GetUIText(200088), null);
				return;
			}
			GMsgGuild.Send_Guild_Msg(17, this.mInput.text);
		}
		else if (MGuildBillboardUI.mBillboardMode == eBillboardMode.Manifesto)
		{
			if (this.mInput.text.GetBig5Len() > this.mContentLimitCount)
			{
				string uIText2 = TUITextManager.Self.GetUIText(200835);
				MInfoBox.Self.ShowMessage(uIText2, TUITextManager.Self.GetUIText(200088), null);
				return;
			}
			GMsgGuild.Send_Guild_Msg(16, this.mInput.text);
		}
		this.CancelEvent();
	}

	private void SetContent()
	{
		// Both editable modes show the hint, the white background and the Cancel button. The
		// read-only branch hides them, writes the billboard straight into mInputText since Update
		// returns early in None mode, and moves OK to x -53.
		if (MGuildBillboardUI.mBillboardMode == eBillboardMode.BillboardEdit)
		{
			this.mContentLimitCount = 200;
			this.mInput.enabled = true;
			this.mInput.text = (string)GManData.GuildData.Billboard;
			this.mTitleText.text = TUITextManager.Self.GetUIText(200831).ToHtmlColor("#000000");
			this.mEditText.text = TUITextManager.Self.GetUIText(200832);
			this.mEditText.gameObject.SetActive(true);
			this.mWhiteBackground.gameObject.SetActive(true);
			this.mCancelBtnEvent.gameObject.SetActive(true);
			this.mOkBtnEvent.LocalPostion(new Vector3(56.31405f, -222.339f, 0f));
		}
		else if (MGuildBillboardUI.mBillboardMode == eBillboardMode.Manifesto)
		{
			this.mContentLimitCount = 100;
			this.mInput.enabled = true;
			this.mInput.text = (string)GManData.GuildData.Manifesto;
			this.mTitleText.text = TUITextManager.Self.GetUIText(200786).ToHtmlColor("#000000");
			this.mEditText.text = TUITextManager.Self.GetUIText(200833);
			this.mEditText.gameObject.SetActive(true);
			this.mWhiteBackground.gameObject.SetActive(true);
			this.mCancelBtnEvent.gameObject.SetActive(true);
			this.mOkBtnEvent.LocalPostion(new Vector3(56.31405f, -222.339f, 0f));
		}
		else
		{
			this.mContentLimitCount = 200;
			this.mInput.enabled = false;
			this.mInput.text = (string)GManData.GuildData.Billboard;
			this.mTitleText.text = TUITextManager.Self.GetUIText(200831).ToHtmlColor("#000000");
			this.mEditText.text = string.Empty;
			this.mEditText.gameObject.SetActive(false);
			this.mInputText.text = ((string)GManData.GuildData.Billboard).ToNewline(32);
			this.mWhiteBackground.gameObject.SetActive(false);
			this.mCancelBtnEvent.gameObject.SetActive(false);
			this.mOkBtnEvent.LocalPostion(new Vector3(-53f, -222.339f, 0f));
		}
	}
}
