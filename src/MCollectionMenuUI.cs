/*
 * Builds and runs a scrollable menu of settings and link rows. Init fills the invite-code panel
 * and gives each row a click handler, named as a method on this object. It stacks the rows by
 * height and clones the reset row for every row after it. A shared rowIndex counter sets each
 * row's height, so rows that TFileWeb reports closed are hidden or skipped and later rows close
 * the gap. ToCollectionMenu shows the menu and registers ToLobby as the back action. Each row
 * handler either opens a URL from TFileWeb or hides this menu and passes control to another
 * manager's UI through RetrunBack, first waiting for that manager's InitUI where the handler uses
 * one.
 */
using System.Collections;
using UnityEngine;

public class MCollectionMenuUI : MBaseUI
{
	/// <summary>
	/// Holds the code that GManData.IDtoEntertainCode derives from the player's ManID; it is set
	/// once, in Init.
	/// </summary>
	private TextMesh mShowCode;

	/// <summary>
	/// Shows FCN over CSystem.sEntertainCodeMax, capped at the maximum; Init and ToCollectionMenu
	/// both refresh it.
	/// </summary>
	private TextMesh mInviteNum;

	public void Init()
	{
		// Row slot counter. Each row's local y is -260 - 130 * rowIndex, so every step places a
		// row 130 units lower. Starting at -2 and stepping to -1 for the invite panel puts the
		// soldier-book row at y = -130, or at y = 0 when the panel is hidden and the counter steps
		// back.
		int rowIndex = -2;
		this.mShowCode = this.GetComponent<TextMesh>("Frame/Frame_1/Word_YourCode");
		TDynamicTextManager.Self.AddFont(this.mShowCode);
		string text = GManData.IDtoEntertainCode(GManData.mPlayer.ManID);
		this.mShowCode.text = text;
		this.mInviteNum = this.GetComponent<TextMesh>("Frame/Frame_1/Word_InviteNum");
		TDynamicTextManager.Self.AddFont(this.mInviteNum);
		// Caps the shown count: with a maximum of 10 and an FCN of 12, the label reads 10/10
		// rather than 12/10.
		if (GManData.mPlayer.FCN > CSystem.sEntertainCodeMax)
		{
			this.mInviteNum.text = CSystem.sEntertainCodeMax + "/" + CSystem.sEntertainCodeMax;
		}
		else
		{
			this.mInviteNum.text = GManData.mPlayer.FCN + "/" + CSystem.sEntertainCodeMax;
		}
		TextMesh label = this.GetComponent<TextMesh>("Frame/Frame_1/Word_Your");
		label.text = TUITextManager.Self.GetUIText(200281);
		TDynamicTextManager.Self.AddFont(label);
		label = this.GetComponent<TextMesh>("Frame/Frame_1/Word_Invite");
		label.text = TUITextManager.Self.GetUIText(200282);
		TDynamicTextManager.Self.AddFont(label);
		label = this.GetComponent<TextMesh>("Frame/Frame_1/DetailBtn/Word");
		label.text = TUITextManager.Self.GetUIText(10146);
		TDynamicTextManager.Self.AddFont(label);
		// UIButtonMessage calls functionName on target when the trigger fires, so every handler
		// name set in Init must match a method of this class exactly.
		UIButtonMessage detailBtn = this.AddComponent<UIButtonMessage>("Frame/Frame_1/DetailBtn");
		detailBtn.trigger = UIButtonMessage.Trigger.OnClick;
		detailBtn.target = base.gameObject;
		detailBtn.functionName = "DetailBtnEvent";
		rowIndex++;
		// When TFileWeb reports entry 2 closed, the whole invite panel is hidden and rowIndex
		// steps back, so the rows below move up into its place.
		if (!TFileWeb.Self.IsOpen(2))
		{
			detailBtn.gameObject.SetActive(false);
			this.FindChild("Frame/Frame_1").gameObject.SetActive(false);
			rowIndex--;
		}
		UIButtonMessage soldierBookBtn = this.AddComponent<UIButtonMessage>("Frame/Frame_2");
		soldierBookBtn.trigger = UIButtonMessage.Trigger.OnClick;
		soldierBookBtn.target = base.gameObject;
		soldierBookBtn.functionName = "CollectionMenuToSoldierBook";
		label = this.GetComponent<TextMesh>("Frame/Frame_2/Word_TitleName");
		TDynamicTextManager.Self.AddFont(label);
		label.text = TUITextManager.Self.GetUIText(200174).ToHtmlColor("#ffff99");
		soldierBookBtn.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
		rowIndex++;
		UIButtonMessage resetBtn = this.AddComponent<UIButtonMessage>("Frame/Frame_3");
		resetBtn.trigger = UIButtonMessage.Trigger.OnClick;
		resetBtn.target = base.gameObject;
		resetBtn.functionName = "CollectionMenuToReset";
		label = this.GetComponent<TextMesh>("Frame/Frame_3/Word_TitleName");
		TDynamicTextManager.Self.AddFont(label);
		label.text = TUITextManager.Self.GetUIText(200175).ToHtmlColor("#ffff99");
		resetBtn.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
		rowIndex++;
		// Hiding the reset row and undoing its step lets the war-setting row take its slot: with
		// entry 20 closed, Frame_4 sits at rowIndex 0 (y = -260) instead of 1 (y = -390).
		if (!TFileWeb.Self.IsOpen(20))
		{
			resetBtn.gameObject.SetActive(false);
			rowIndex--;
		}
		// Every later row is a clone of the reset row, which may already be deactivated above, so
		// each clone is activated explicitly. The clone must be renamed and parented under Frame
		// before its Word_TitleName label is looked up by path, or Frame/Frame_4 would not
		// resolve.
		GameObject frameObj = GBuild.BuildGameObject(resetBtn.gameObject);
		frameObj.gameObject.SetActive(true);
		frameObj.name = "Frame_4";
		this.FindChild("Frame").AddChild(frameObj);
		frameObj.LocalScale(Vector3.one);
		frameObj.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
		UIButtonMessage warSettingBtn = frameObj.GetComponent<UIButtonMessage>();
		warSettingBtn.trigger = UIButtonMessage.Trigger.OnClick;
		warSettingBtn.target = base.gameObject;
		warSettingBtn.functionName = "CollectionMenuToWarSetting";
		label = this.GetComponent<TextMesh>("Frame/Frame_4/Word_TitleName");
		TDynamicTextManager.Self.AddFont(label);
		label.text = TUITextManager.Self.GetUIText(200628).ToHtmlColor("#ffff99");
		rowIndex++;
		frameObj = GBuild.BuildGameObject(resetBtn.gameObject);
		frameObj.SetActive(true);
		frameObj.name = "Frame_5";
		this.FindChild("Frame").AddChild(frameObj);
		frameObj.LocalScale(Vector3.one);
		frameObj.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
		UIButtonMessage settingBtn = frameObj.GetComponent<UIButtonMessage>();
		settingBtn.trigger = UIButtonMessage.Trigger.OnClick;
		settingBtn.target = base.gameObject;
		settingBtn.functionName = "CollectionMenuToSetting";
		label = this.GetComponent<TextMesh>("Frame/Frame_5/Word_TitleName");
		TDynamicTextManager.Self.AddFont(label);
		label.text = TUITextManager.Self.GetUIText(10299).ToHtmlColor("#ffff99");
		rowIndex++;
		frameObj = GBuild.BuildGameObject(resetBtn.gameObject);
		frameObj.SetActive(true);
		frameObj.name = "Frame_6";
		this.FindChild("Frame").AddChild(frameObj);
		frameObj.LocalScale(Vector3.one);
		frameObj.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
		UIButtonMessage gameSettingBtn = frameObj.GetComponent<UIButtonMessage>();
		gameSettingBtn.trigger = UIButtonMessage.Trigger.OnClick;
		gameSettingBtn.target = base.gameObject;
		gameSettingBtn.functionName = "CollectionMenuToGameSetting";
		label = this.GetComponent<TextMesh>("Frame/Frame_6/Word_TitleName");
		TDynamicTextManager.Self.AddFont(label);
		label.text = TUITextManager.Self.GetUIText(10298).ToHtmlColor("#ffff99");
		rowIndex++;
		frameObj = GBuild.BuildGameObject(resetBtn.gameObject);
		frameObj.SetActive(true);
		frameObj.name = "Frame_7";
		this.FindChild("Frame").AddChild(frameObj);
		frameObj.LocalScale(Vector3.one);
		frameObj.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
		UIButtonMessage dataDownloadBtn = frameObj.GetComponent<UIButtonMessage>();
		dataDownloadBtn.trigger = UIButtonMessage.Trigger.OnClick;
		dataDownloadBtn.target = base.gameObject;
		dataDownloadBtn.functionName = "CollectionMenuToDataDownload";
		label = this.GetComponent<TextMesh>("Frame/Frame_7/Word_TitleName");
		TDynamicTextManager.Self.AddFont(label);
		label.text = TUITextManager.Self.GetUIText(200631).ToHtmlColor("#ffff99");
		// Rows from here on are parented through the draggable panel on Frame, the same path the
		// earlier clones were added under with FindChild.
		UIDraggablePanel framePanel = this.GetComponent<UIDraggablePanel>("Frame");
		// Optional link rows advance rowIndex only when added, so a skipped row leaves no gap
		// between its neighbours.
		if (TFileWeb.Self.IsOpen(3))
		{
			rowIndex++;
			UIButtonMessage cusServiceBtn = GBuild.BuildGameObject(resetBtn.gameObject).GetComponent<UIButtonMessage>();
			cusServiceBtn.gameObject.SetActive(true);
			cusServiceBtn.gameObject.name = "Frame_8";
			framePanel.AddChild(cusServiceBtn.gameObject);
			cusServiceBtn.LocalScale(Vector3.one);
			cusServiceBtn.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
			cusServiceBtn.trigger = UIButtonMessage.Trigger.OnClick;
			cusServiceBtn.target = base.gameObject;
			cusServiceBtn.functionName = "CusServiceEvent";
			label = this.GetComponent<TextMesh>("Frame/Frame_8/Word_TitleName");
			TDynamicTextManager.Self.AddFont(label);
			label.text = TUITextManager.Self.GetUIText(200324).ToHtmlColor("#ffff99");
		}
		// This row also needs mDataAy to hold at least six entries before entry 5 is checked.
		if (TFileWeb.Self.mDataAy.Length >= 6 && TFileWeb.Self.IsOpen(5))
		{
			rowIndex++;
			UIButtonMessage emailBtn = GBuild.BuildGameObject(resetBtn.gameObject).GetComponent<UIButtonMessage>();
			emailBtn.gameObject.SetActive(true);
			emailBtn.gameObject.name = "Frame_9";
			framePanel.AddChild(emailBtn.gameObject);
			emailBtn.LocalScale(Vector3.one);
			emailBtn.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
			emailBtn.trigger = UIButtonMessage.Trigger.OnClick;
			emailBtn.target = base.gameObject;
			emailBtn.functionName = "EmailBtnEvent";
			label = this.GetComponent<TextMesh>("Frame/Frame_9/Word_TitleName");
			TDynamicTextManager.Self.AddFont(label);
			label.text = TUITextManager.Self.GetUIText(200450).ToHtmlColor("#ffff99");
		}
		if (TFileWeb.Self.IsOpen(21))
		{
			rowIndex++;
			UIButtonMessage serviceBtn = GBuild.BuildGameObject(resetBtn.gameObject).GetComponent<UIButtonMessage>();
			serviceBtn.gameObject.SetActive(true);
			serviceBtn.gameObject.name = "Frame_10";
			framePanel.AddChild(serviceBtn.gameObject);
			serviceBtn.LocalScale(Vector3.one);
			serviceBtn.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
			serviceBtn.trigger = UIButtonMessage.Trigger.OnClick;
			serviceBtn.target = base.gameObject;
			serviceBtn.functionName = "ServiceBtnEvent";
			label = this.GetComponent<TextMesh>("Frame/Frame_10/Word_TitleName");
			TDynamicTextManager.Self.AddFont(label);
			label.text = TUITextManager.Self.GetUIText(310060).ToHtmlColor("#ffff99");
		}
		if (TFileWeb.Self.IsOpen(22))
		{
			rowIndex++;
			UIButtonMessage forumBtn = GBuild.BuildGameObject(resetBtn.gameObject).GetComponent<UIButtonMessage>();
			forumBtn.gameObject.name = "Frame_11";
			forumBtn.gameObject.SetActive(true);
			framePanel.AddChild(forumBtn.gameObject);
			forumBtn.LocalScale(Vector3.one);
			forumBtn.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
			forumBtn.trigger = UIButtonMessage.Trigger.OnClick;
			forumBtn.target = base.gameObject;
			forumBtn.functionName = "ForumBtnEvent";
			label = this.GetComponent<TextMesh>("Frame/Frame_11/Word_TitleName");
			TDynamicTextManager.Self.AddFont(label);
			label.text = TUITextManager.Self.GetUIText(310061).ToHtmlColor("#ffff99");
		}
		// The back-to-login row is added in every case, one slot below the last row created before
		// it.
		rowIndex++;
		UIButtonMessage backToLoginBtn = GBuild.BuildGameObject(resetBtn.gameObject).GetComponent<UIButtonMessage>();
		backToLoginBtn.gameObject.SetActive(true);
		backToLoginBtn.gameObject.name = "Frame_12";
		framePanel.AddChild(backToLoginBtn.gameObject);
		backToLoginBtn.LocalScale(Vector3.one);
		backToLoginBtn.LocalPostion(new Vector3(0f, (float)(-260 - 130 * rowIndex), 0f));
		backToLoginBtn.trigger = UIButtonMessage.Trigger.OnClick;
		backToLoginBtn.target = base.gameObject;
		backToLoginBtn.functionName = "BackToLoginBtnEvent";
		label = this.GetComponent<TextMesh>("Frame/Frame_12/Word_TitleName");
		TDynamicTextManager.Self.AddFont(label);
		label.text = TUITextManager.Self.GetUIText(310062).ToHtmlColor("#ffff99");
		// NGUI's disableDragIfFits stops the panel from scrolling when all the rows fit inside its
		// view.
		framePanel.disableDragIfFits = true;
	}

	/// <summary>
	/// Destroys the menu's whole GameObject; TCollectionMenuMgr.Free calls this after detaching it
	/// and freeing its atlas and bundle.
	/// </summary>
	public void Free()
	{
		Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Runs when the menu is opened. It refreshes the invite count with the same cap as Init, shows
	/// the menu and marks it as the current UI. It then registers ToLobby on this object as the
	/// back-button action.
	/// </summary>
	public void ToCollectionMenu()
	{
		if (GManData.mPlayer.FCN > CSystem.sEntertainCodeMax)
		{
			this.mInviteNum.text = CSystem.sEntertainCodeMax + "/" + CSystem.sEntertainCodeMax;
		}
		else
		{
			this.mInviteNum.text = GManData.mPlayer.FCN + "/" + CSystem.sEntertainCodeMax;
		}
		base.Show();
		TMainUIManger.Self.mUI.mNowUI = this;
		TMainUIManger.Self.BackBtn("ToLobby", base.gameObject, TUITextManager.Self.GetUIText(10247));
	}

	/// <summary>
	/// Back action registered in ToCollectionMenu: hides the menu and hands control back to the
	/// main UI's ToLobby.
	/// </summary>
	public void ToLobby()
	{
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TMainUIManger.Self.mUI.gameObject, "ToLobby");
	}

	/// <summary>
	/// Row handlers share one order: activate the target UI, hide this menu, then pass the target
	/// object and the method name it should run to RetrunBack.
	/// </summary>
	public void CollectionMenuToSoldierBook()
	{
		TSoldierBookManager.Self.mUI.gameObject.SetActive(true);
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TSoldierBookManager.Self.mUI.gameObject, "ToSoliderBook");
	}

	public void CollectionMenuToReset()
	{
		TResetManager.Self.mUI.gameObject.SetActive(true);
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TResetManager.Self.mUI.gameObject, "ToReset");
	}

	public void CollectionMenuToSetting()
	{
		MGameSys.DoStartCoroutine(this.SettingShowProcess());
	}

	/// <summary>
	/// Waits for TSettingManager.InitUI to finish before touching TSettingManager.Self.mUI, then
	/// switches to that UI in the same order as the direct handlers.
	/// </summary>
	private IEnumerator SettingShowProcess()
	{
		yield return MGameSys.DoStartCoroutine(TSettingManager.InitUI());
		TSettingManager.Self.mUI.gameObject.SetActive(true);
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TSettingManager.Self.mUI.gameObject, "ToSetting");
		yield break;
	}

	public void CollectionMenuToGameSetting()
	{
		MGameSys.DoStartCoroutine(this.GameSetProcess());
	}

	/// <summary>
	/// Same wait-then-switch order as SettingShowProcess, here for TGameSettingManager.
	/// </summary>
	public IEnumerator GameSetProcess()
	{
		yield return MGameSys.DoStartCoroutine(TGameSettingManager.InitUI());
		TGameSettingManager.Self.mUI.gameObject.SetActive(true);
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TGameSettingManager.Self.mUI.gameObject, "ToGameSetting");
		yield break;
	}

	public void CollectionMenuToWarSetting()
	{
		MGameSys.DoStartCoroutine(this.WarSetProcess());
	}

	/// <summary>
	/// Same wait-then-switch order, here for TWarSettingManager.
	/// </summary>
	public IEnumerator WarSetProcess()
	{
		yield return MGameSys.DoStartCoroutine(TWarSettingManager.InitUI());
		TWarSettingManager.Self.mUI.gameObject.SetActive(true);
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TWarSettingManager.Self.mUI.gameObject, "ToWarSetting");
		yield break;
	}

	public void CollectionMenuToDataDownload()
	{
		MGameSys.DoStartCoroutine(this.DataDownloadProcess());
	}

	/// <summary>
	/// Same wait-then-switch order, here for TDownloadSettingManager.
	/// </summary>
	public IEnumerator DataDownloadProcess()
	{
		yield return MGameSys.DoStartCoroutine(TDownloadSettingManager.InitUI());
		TDownloadSettingManager.Self.mUI.gameObject.SetActive(true);
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TDownloadSettingManager.Self.mUI.gameObject, "ToDownloadSetting");
		yield break;
	}

	public void CollectionMenuToItemBook()
	{
	}

	/// <summary>
	/// Outside debug mode, asks for confirmation through MInfoBox with ResetEvent as the callback.
	/// In debug mode it instead toggles CSystem.sDebugFlag and flips the particle and camera-color
	/// GUIs, each only when its getter returns true. It also flips the lobby debug view when that
	/// UI exists.
	/// </summary>
	private void CheckReset()
	{
		if (!DefineCenter.sDebugMode)
		{
			MInfoBox.Self.ShowBox(TUITextManager.Self.GetUIText(200127), string.Empty, TUITextManager.Self.GetUIText(100001), new TOnEvent(this.ResetEvent));
			return;
		}
		CSystem.sDebugFlag = !CSystem.sDebugFlag;
		if (TParticleMgr.Self.GetParticleUI())
		{
			TParticleMgr.Self.SwitchGUI();
		}
		if (TCameraColorMgr.Self.GetCameraColorUI())
		{
			TCameraColorMgr.Self.SwitchGUI();
		}
		if (TKachaLobbyManager.Self != null && TKachaLobbyManager.Self.mUI != null)
		{
			TKachaLobbyManager.Self.mUI.mDebugUI = !TKachaLobbyManager.Self.mUI.mDebugUI;
		}
	}

	/// <summary>
	/// Clears the debug flag, then sends the exit-lobby message before the reset message.
	/// </summary>
	private void ResetEvent()
	{
		CSystem.sDebugFlag = false;
		GMsgCommon.Send_ExitLobby_Msg();
		GMsgCommon.Send_Reset_Msg();
	}

	/// <summary>
	/// Each link handler opens the URL that TFileWeb holds for the same entry number that decided
	/// whether its row was shown.
	/// </summary>
	private void CusServiceEvent()
	{
		GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(3));
	}

	private void DetailBtnEvent()
	{
		GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(2));
	}

	private void EmailBtnEvent()
	{
		GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(5));
	}

	private void ServiceBtnEvent()
	{
		GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(21));
	}

	private void ForumBtnEvent()
	{
		GEtcetraMgr.OpenWeb(TFileWeb.Self.GetWebUrl(22));
	}

	/// <summary>
	/// Drops the socket and starts the ToLogin coroutine, then sets the player record to its
	/// default and resets GManData.
	/// </summary>
	private void BackToLoginBtnEvent()
	{
		GSocket.Disconnect();
		MGameSys.Self.StartCoroutine(MMapChanSys.Self.ToLogin());
		GManData.mPlayer = default(TBaseType);
		GManData.Reset();
	}
}
