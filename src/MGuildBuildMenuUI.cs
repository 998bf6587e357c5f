/*
 * Shows five guild building slots and sends the player to the donation list or to the building
 * develop screen. Init wires the child frames Frame_1 to Frame_5 to one shared click handler and
 * tags each frame with its slot index. SetContent fills the slots from the player's building
 * levels and the upgrade data for those levels. A click on slot 0 opens the donation list. A click
 * on any other slot first loads the build-times and develop managers if needed, then sends guild
 * build message 3 and raises mCanOpenDevelopUI. OpenGuildBuildDevelopUI is called from elsewhere
 * and goes ahead only while that flag is raised.
 */
using System;
using System.Collections;
using UnityEngine;
public class MGuildBuildMenuUI : MBaseUI
{
	/// <summary>
	/// Init sets this to 5, and it sizes every array below, so it must match the number of Frame_N
	/// children.
	/// </summary>
	private int mBuildingCount;

	private TextMesh[] mNameText;

	private TextMesh[] mContentText;

	private UISprite[] mBuildingPic;

	/// <summary>
	/// This is the slot of the last click, taken from its MItem. OpenGuildBuildDevelopUI casts it
	/// to eBuildingKind, so the slot order must follow that enum's order.
	/// </summary>
	private int mSelectBuildingIndex;

	/// <summary>
	/// Raised just before the build request is sent and lowered when the develop screen opens, so
	/// each request opens that screen at most once.
	/// </summary>
	private bool mCanOpenDevelopUI;

	public void Init()
	{
		this.mCanOpenDevelopUI = false;
		this.mBuildingCount = 5;
		UIEventListener[] array = new UIEventListener[this.mBuildingCount];
		this.mNameText = new TextMesh[this.mBuildingCount];
		this.mContentText = new TextMesh[this.mBuildingCount];
		this.mBuildingPic = new UISprite[this.mBuildingCount];
		for (int i = 0; i < this.mBuildingCount; i++)
		{
			// Child names are 1-based and indices are 0-based, so i = 0 finds "Frame/Frame_1".
			array[i] = this.AddComponent<UIEventListener>("Frame/Frame_" + (i + 1).ToString());
			array[i].onClick = new UIEventListener.VoidDelegate(this.BuildingBtnEvent);
			// Every frame shares the same handler, and this stored index is the only way
			// BuildingBtnEvent can tell which frame was clicked.
			array[i].AddComponent<MItem>().mIdx = i;
			this.mNameText[i] = array[i].GetComponent<TextMesh>("Word_TitleName");
			TDynamicTextManager.Self.AddFont(this.mNameText[i]);
			this.mContentText[i] = array[i].GetComponent<TextMesh>("Word");
			TDynamicTextManager.Self.AddFont(this.mContentText[i]);
			this.mBuildingPic[i] = array[i].GetComponent<UISprite>("Pic/Pic");
		}
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void ToGuildBuildMenu()
	{
		this.SetContent();
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("ToGuildLobby", TGuildMainManager.Self.mUI.gameObject, TUITextManager.Self.GetUIText(101200));
	}

	private void SetContent()
	{
		// Slot 0 has no level in its title because a click on it goes to the donation list, not to
		// the develop screen.
		this.mNameText[0].text = TUITextManager.Self.GetUIText(101210).ToHtmlColor("#FFFF99");
		this.mContentText[0].text = TUITextManager.Self.GetUIText(101211);
		this.mBuildingPic[0].spriteName = "Building_6";
		// The title is the name, then "LV", then the level, so level 3 reads as name + "LV3". The
		// body formats the Atk of the upgrade row for that level. Slots 2 to 4 follow the same
		// pattern with Hp, Recovery and Energy.
		this.mNameText[1].text = (TUITextManager.Self.GetUIText(200987) + "LV" + GManData.mPlayer.ATKLV).ToHtmlColor("#FFFF99");
		this.mContentText[1].text = string.Format(TUITextManager.Self.GetUIText(200992), TGuildUpgradeManager.Self.GetData(GManData.mPlayer.ATKLV).Atk);
		this.mBuildingPic[1].spriteName = "Building_1";
		this.mNameText[2].text = (TUITextManager.Self.GetUIText(200989) + "LV" + GManData.mPlayer.HPLV).ToHtmlColor("#FFFF99");
		this.mContentText[2].text = string.Format(TUITextManager.Self.GetUIText(200994), TGuildUpgradeManager.Self.GetData(GManData.mPlayer.HPLV).Hp);
		this.mBuildingPic[2].spriteName = "Building_3";
		this.mNameText[3].text = (TUITextManager.Self.GetUIText(200990) + "LV" + GManData.mPlayer.RHPLV).ToHtmlColor("#FFFF99");
		this.mContentText[3].text = string.Format(TUITextManager.Self.GetUIText(200995), TGuildUpgradeManager.Self.GetData(GManData.mPlayer.RHPLV).Recovery);
		this.mBuildingPic[3].spriteName = "Building_2";
		this.mNameText[4].text = (TUITextManager.Self.GetUIText(200988) + "LV" + GManData.mPlayer.ENGLV).ToHtmlColor("#FFFF99");
		this.mContentText[4].text = string.Format(TUITextManager.Self.GetUIText(200993), TGuildUpgradeManager.Self.GetData(GManData.mPlayer.ENGLV).Energy);
		this.mBuildingPic[4].spriteName = "Building_4";
	}

	private void BuildingBtnEvent(GameObject iObject)
	{
		this.mSelectBuildingIndex = iObject.GetComponent<MItem>().mIdx;
		if (this.mSelectBuildingIndex == 0)
		{
			base.StartCoroutine(this.BuildGuildDonateList());
		}
		else if (TGuildBuildDevelopManager.Self == null || TGuildBuildTimesManager.Self == null)
		{
			// If either manager is still missing, both are loaded first, and the coroutine sends
			// the request once they are ready.
			base.StartCoroutine(this.BuildGuildBuildDevelopUI());
		}
		else
		{
			// Both managers already exist, so the request can be sent at once.
			this.SendGetBuildingExpMsg();
		}
	}

	private IEnumerator BuildGuildDonateList()
	{
		if (TGuildDonateListManager.Self == null)
		{
			// The coroutine waits here so that Self is built before mUI is used on the next line.
			yield return base.StartCoroutine(TGuildDonateListManager.Init());
		}
		TGuildDonateListManager.Self.mUI.ToDonateList();
		yield break;
	}

	private IEnumerator BuildGuildBuildDevelopUI()
	{
		// A connection indicator stays up while the two managers load in order and is hidden
		// before the request is sent.
		TConnectManager.Self.Open(true, 1);
		yield return base.StartCoroutine(TGuildBuildTimesManager.Init());
		yield return base.StartCoroutine(TGuildBuildDevelopManager.Init());
		TConnectManager.Self.Open(false, 1);
		this.SendGetBuildingExpMsg();
		yield break;
	}

	private void SendGetBuildingExpMsg()
	{
		// The flag is raised before the send, so OpenGuildBuildDevelopUI can act on any later
		// call.
		this.mCanOpenDevelopUI = true;
		GMsgGuild.Send_GuildBuild_Msg(3);
	}

	public void OpenGuildBuildDevelopUI()
	{
		// With no pending request from SendGetBuildingExpMsg, the call does nothing.
		if (this.mCanOpenDevelopUI)
		{
			this.mCanOpenDevelopUI = false;
			this.UnShow();
			TGuildBuildDevelopManager.Self.mUI.gameObject.SetActive(true);
			TGuildBuildDevelopManager.Self.mUI.SetNowBuilding((eBuildingKind)this.mSelectBuildingIndex);
			TMainUIManger.Self.mUI.RetrunBack(TGuildBuildDevelopManager.Self.mUI.gameObject, "ToGuildBuildDevelop");
		}
	}
}
