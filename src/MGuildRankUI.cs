/*
 * Shows the guild rank entry screen, which has one button that requests the full guild ranking
 * from the server. ToGuildAllRankUI creates the all-rank manager on first use. It then opens that
 * manager's UI only when mRankGuildData on TGuildRankManager's UI holds entries.
 */
using UnityEngine;
using System.Collections;

public class MGuildRankUI : MBaseUI
{
	UIDraggablePanel mDragPanel;

	public System.Collections.Generic.List<TGuildData> mRankGuildData;

	public void Init()
	{
		mDragPanel = GetComponent<UIDraggablePanel>("Frame");
		mDragPanel.enabled = false;
		// The template entry is used directly as the single button, with its number badge hidden.
		UIButtonMessage _btn = AddComponent<UIButtonMessage>("Frame/Frame");
		_btn.trigger = UIButtonMessage.Trigger.OnClick;
		_btn.target = gameObject;
		_btn.functionName = "GuildRankEvent";
		_btn.GetComponent<UISlicedSprite>("NumFrame").gameObject.SetActive(false);
		_btn.GetComponent<UILabel>("Word_Num").gameObject.SetActive(false);

		TextMesh _text = _btn.GetComponent<TextMesh>("Word_TitleName");
		TDynamicTextManager.Self.AddFont(_text);
		_text.text = TUITextManager.Self.GetUIText(200852).ToHtmlColor("#ffff99");
		mRankGuildData = new System.Collections.Generic.List<TGuildData>();
	}
	public void Free()
	{
		Destroy(gameObject);
	}
	public void ToGuildRank()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("ToGuildLobby", TGuildMainManager.Self.mUI.gameObject, TUITextManager.Self.GetUIText(200823));
	}
	void GuildRankEvent()
	{
		GMsgGuild.Send_Guild_Msg((byte)GuildMsg.RankAllReq);
	}
	public void ToGuildAllRankUI()
	{
		if (TGuildAllRankManager.Self == null)
		{
			StartCoroutine(BuildGuildAllRankUI());
		}
		else
		{
			OpenGuildAllRankUI();
		}
	}
	IEnumerator BuildGuildAllRankUI()
	{
		// TConnectManager is opened while the all-rank manager initialises and closed before the
		// UI opens.
		TConnectManager.Self.Open(true);
		yield return StartCoroutine(TGuildAllRankManager.Init());
		TConnectManager.Self.Open(false);
		OpenGuildAllRankUI();
	}
	void OpenGuildAllRankUI()
	{
		// Stops if initialisation left no manager. With no rank data, message 200816 is shown and
		// this screen stays up.
		if (TGuildAllRankManager.Self == null)
			return;
		if (TGuildRankManager.Self.mUI.mRankGuildData.Count == 0)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200816), string.Empty);
			return;
		}
		UnShow();
		TGuildAllRankManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildAllRankManager.Self.mUI.gameObject, "ToGuildAllRank");
	}
}
