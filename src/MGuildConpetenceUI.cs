/*
 * Offers two appointment choices reached from the guild manage screen. Init sets up the button
 * found in the scene and clones it 130 units lower to make the second choice. Each button calls
 * its handler by method name through UIButtonMessage. Either handler records mAppointMode and
 * sends the same guild message 14. ToGuildAppointUI builds the appoint manager on first use and
 * then switches to its screen.
 */
using System;
using System.Collections;
using UnityEngine;
public class MGuildConpetenceUI : MBaseUI
{
	/// <summary>
	/// Both handlers send the identical message, so this field is the only thing that tells the two
	/// choices apart.
	/// </summary>
	public eAppointMode mAppointMode;

	public void Init()
	{
		UIButtonMessage uIButtonMessage = this.AddComponent<UIButtonMessage>("Frame/Frame");
		uIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "AppointViceCaptainEvent";
		TextMesh textMesh = uIButtonMessage.GetComponent<TextMesh>("Word_TitleName");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200843).ToHtmlColor("#ffff99");
		// These parts are hidden on the original before it is cloned, so the clone starts with
		// them hidden too.
		uIButtonMessage.FindChild("NumFrame").gameObject.SetActive(false);
		uIButtonMessage.FindChild("Word_Num").gameObject.SetActive(false);
		// The clone is moved under the original's parent, reset to unit scale and set 130 units
		// below it.
		UIButtonMessage uIButtonMessage2 = GBuild.BuildGameObject(uIButtonMessage.gameObject).GetComponent<UIButtonMessage>();
		uIButtonMessage2.transform.parent = uIButtonMessage.transform.parent;
		uIButtonMessage2.LocalScale(Vector3.one);
		uIButtonMessage2.LocalPostion(new Vector3(0f, -130f, 0f));
		uIButtonMessage2.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage2.target = base.gameObject;
		uIButtonMessage2.functionName = "AppointCaptainEvent";
		textMesh = uIButtonMessage2.GetComponent<TextMesh>("Word_TitleName");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200844).ToHtmlColor("#ffff99");
		// Dragging is turned off on the panel that holds both buttons.
		this.GetComponent<UIDraggablePanel>("Frame").enabled = false;
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void ToGuildConpetence()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		// The string passed here matches the private method GuildConpetenceToGuildManage below.
		TMainUIManger.Self.BackBtn("GuildConpetenceToGuildManage", base.gameObject, TUITextManager.Self.GetUIText(200839));
	}

	private void GuildConpetenceToGuildManage()
	{
		this.UnShow();
		TGuildManageManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildManageManager.Self.mUI.gameObject, "ToGuildManage");
	}

	private void AppointViceCaptainEvent()
	{
		this.mAppointMode = eAppointMode.ViceCaptain;
		GMsgGuild.Send_Guild_Msg(14);
	}

	private void AppointCaptainEvent()
	{
		this.mAppointMode = eAppointMode.Captain;
		GMsgGuild.Send_Guild_Msg(14);
	}

	public void ToGuildAppointUI()
	{
		if (TGuildAppointManager.Self == null)
		{
			// The appoint manager is built only on the first visit; later visits open it directly.
			this.StartCoroutine(this.BuildGuildAppointUI());
		}
		else
		{
			this.OpenGuildAppointUI();
		}
	}

	private IEnumerator BuildGuildAppointUI()
	{
		// A connection indicator is shown while the appoint manager initializes.
		TConnectManager.Self.Open(true, 1);
		yield return base.StartCoroutine(TGuildAppointManager.Init());
		TConnectManager.Self.Open(false, 1);
		this.OpenGuildAppointUI();
		yield break;
	}

	private void OpenGuildAppointUI()
	{
		this.UnShow();
		TGuildAppointManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildAppointManager.Self.mUI.gameObject, "ToGuildAppoint");
	}
}
