/*
 * The guild dismissal screen, whose state follows GuildData.DismissDay. SetState runs on every
 * open. When DismissDay is 0 it shows the plain dismiss button; otherwise it shows another button
 * text and a countdown. DismissEvent sends guild message 3 with 1 in the first case and 2 in the
 * second. The cancel button and the back button both return to the guild manage screen.
 */
using System;
using UnityEngine;
public class MGuildDismissUI : MBaseUI
{
	private TextMesh mDismissBtnText;

	private TextMesh mDismissTimeText;

	private GameObject mTimeObj;

	public void Init()
	{
		UIButtonMessage uIButtonMessage = this.AddComponent<UIButtonMessage>("DissolveBtn");
		uIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "DismissEvent";
		UIButtonMessage uIButtonMessage2 = this.AddComponent<UIButtonMessage>("CancelBtn");
		uIButtonMessage2.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage2.target = base.gameObject;
		uIButtonMessage2.functionName = "CancelEvent";
		TextMesh textMesh = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200842).ToHtmlColor("#000000");
		textMesh = this.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(textMesh);
		// The description wraps at 64 for the TAI language and at 32 for all others.
		if (CSystem.Language == "TAI")
		{
			textMesh.text = TUITextManager.Self.GetUIText(200848).ToNewline(64);
		}
		else
		{
			textMesh.text = TUITextManager.Self.GetUIText(200848).ToNewline(32);
		}
		textMesh = this.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(10);
		// The dismiss button's text and the time text are kept in fields because SetState rewrites
		// them on each open.
		this.mDismissBtnText = this.GetComponent<TextMesh>("DissolveBtn/Word");
		TDynamicTextManager.Self.AddFont(this.mDismissBtnText);
		this.mDismissTimeText = this.GetComponent<TextMesh>("Frame/Word_Time");
		TDynamicTextManager.Self.AddFont(this.mDismissTimeText);
		this.mTimeObj = this.FindChild("Frame").gameObject;
		this.mTimeObj.FindChild("Frame").gameObject.LocalScale(new Vector3(343f, 34.4537f, 1f));
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void ToGuildDismiss()
	{
		this.SetState();
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("GuildDismissToGuildManage", base.gameObject, TUITextManager.Self.GetUIText(200842));
	}

	private void GuildDismissToGuildManage()
	{
		this.UnShow();
		TGuildManageManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildManageManager.Self.mUI.gameObject, "ToGuildManage");
	}

	private void DismissEvent()
	{
		// The sub-code follows the same DismissDay test that SetState uses to pick the button
		// text, so the button's meaning and the message sent agree.
		if (GManData.GuildData.DismissDay == 0)
		{
			GMsgGuild.Send_Guild_Msg(3, 1);
		}
		else
		{
			GMsgGuild.Send_Guild_Msg(3, 2);
		}
	}

	private void CancelEvent()
	{
		this.GuildDismissToGuildManage();
	}

	public void SetState()
	{
		if (GManData.GuildData.DismissDay == 0)
		{
			this.mDismissBtnText.text = TUITextManager.Self.GetUIText(200842);
			this.mDismissTimeText.text = string.Empty;
			this.mTimeObj.SetActive(false);
		}
		else
		{
			// The countdown target is midnight of the server's current day plus DismissDay days.
			// For example, at 15:30 with DismissDay 2, the target is 48 hours after midnight,
			// which leaves 32.5 hours.
			DateTime dateTime = new DateTime(GManData.mSeverTime.DotNETDateTime.Year, GManData.mSeverTime.DotNETDateTime.Month, GManData.mSeverTime.DotNETDateTime.Day, 0, 0, 0);
			dateTime = dateTime.AddDays((double)GManData.GuildData.DismissDay);
			TimeSpan timeSpan = dateTime.Subtract(GManData.mSeverTime.DotNETDateTime);
			// Whole days fold into the hour count, and minutes are not zero-padded, so 32h05m
			// shows as "32:5".
			string text = ((int)timeSpan.TotalHours).ToString() + ":" + timeSpan.Minutes.ToString();
			this.mDismissBtnText.text = TUITextManager.Self.GetUIText(200850);
			this.mDismissTimeText.text = string.Format(TUITextManager.Self.GetUIText(200851), text).ToHtmlColor("#FFFF00");
			this.mTimeObj.SetActive(true);
		}
	}
}
