using UnityEngine;
using System.Collections;

/// <summary>
/// City panel of the Lubu map, shown over the zoomed city: the chosen district's stage name
/// ("Word_WarName"), its boss ("BossPic") and energy cost ("Word_Energy"). "FightBtn" goes on to the
/// helper choice like a stage of the stage list.
/// </summary>
public class MCityUI : MBaseUI
{
	TextMesh mWarName;
	TextMesh mEnergy;
	GameObject mBossPic;
	int mWarID;

	public void Init()
	{
		mWarName = this.GetComponent<TextMesh>("Word_WarName");
		TDynamicTextManager.Self.AddFont(mWarName);
		mEnergy = this.GetComponent<TextMesh>("Word_Energy");
		TDynamicTextManager.Self.AddFont(mEnergy);
		mBossPic = this.FindChild("BossPic").gameObject;

		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>("FightBtn");
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = "FightEvent";
		TextMesh aWord = this.GetComponent<TextMesh>("FightBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100001);
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows the district chosen on the Lubu map.
	/// </summary>
	public void SetContent()
	{
		MLubuWarUI aLubu = TLubuWarManager.Self.mUI;
		if (aLubu.WarKind < 0 || aLubu.SelectCity < 0)
		{
			return;
		}
		mWarID = TFileWar.Self.mWarIDAy[aLubu.WarKind].War[aLubu.SelectCity].SecondWarAy[aLubu.District];
		TFileWarDataC aWar = TFileWar.Self.FindWar(mWarID);
		mWarName.text = TUITextManager.Self.GetUIText(aWar.SWNID).ToHtmlColor("#ffff99");
		mEnergy.text = (TUITextManager.Self.GetUIText(10008) + ":" + aWar.ENG.ToString()).ToHtmlColor("#66ff00");
		MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mBossPic, (int)aWar.Boss, true, true));
	}

	/// <summary>
	/// Same checks as a stage of the stage list: the element rule, then the energy.
	/// </summary>
	void FightEvent()
	{
		if (!GMsgWar.CheckEleChange(mWarID))
		{
			return;
		}
		if (TFileWar.Self.FindWar(mWarID).ENG > GManData.mPlayer.Energy)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200100), string.Empty, TMainUIManger.Self.mUI.STABtnEvent);
			return;
		}
		TFriendHelpManager.Self.mUI.SetFriendHelp();

		TFileWar.sNowWarID = mWarID;
		GMsgWar.mIsLubuWar = true;
		TMainUIManger.sLobbyState = eLobby.War;

		TFriendHelpManager.Self.mUI.gameObject.SetActive(true);
		gameObject.SetActive(false);
		TLubuWarManager.Self.mUI.gameObject.SetActive(false);
		TMainUIManger.Self.mUI.RetrunBack(TFriendHelpManager.Self.mUI.gameObject, "SecondWarToFriendHelp");
	}
}
