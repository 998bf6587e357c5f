/*
 * Builds a player card from the player's own data in GManData. Init finds the text fields and
 * wires the close button once; every Show fills the fields in black and starts a coroutine that
 * draws the leader's picture. Closing only hides the card, and Free destroys it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player card opened from the player picture of the lobby: the leader's picture ("SoldierPic"),
/// name, player ID, level, VIP level and guild ("Word_Name", "Word_ID", "Word_LV", "Word_VIP",
/// "Word_Guild"). "CloseBtn" closes it.
/// </summary>
public class MPlayerIDInfoUI : MBaseUI
{
	GameObject mSoldierPic;
	TextMesh mName;
	TextMesh mID;
	TextMesh mLv;
	TextMesh mVip;
	TextMesh mGuild;

	/// <summary>
	/// Init must run before Show, which writes into the fields found here.
	/// </summary>
	public void Init()
	{
		mSoldierPic = this.FindChild("SoldierPic").gameObject;
		mName = GetText("Word_Name");
		mID = GetText("Word_ID");
		mLv = GetText("Word_LV");
		mVip = GetText("Word_VIP");
		mGuild = GetText("Word_Guild");

		UIButtonMessage aClose = this.AddComponent<UIButtonMessage>("CloseBtn");
		aClose.trigger = UIButtonMessage.Trigger.OnClick;
		aClose.target = gameObject;
		aClose.functionName = "CloseEvent";
		TextMesh aWord = GetText("CloseBtn/Word");
		aWord.text = TUITextManager.Self.GetUIText(100001);
	}

	TextMesh GetText(string iPath)
	{
		TextMesh aWord = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(aWord);
		return aWord;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		string aName = GManData.mPlayer.Name;
		mName.text = aName.ToHtmlColor("#000000");
		mID.text = ("ID:" + GManData.mPlayer.ManID.ToString()).ToHtmlColor("#000000");
		mLv.text = (TUITextManager.Self.GetUIText(10007) + ":" + GManData.mPlayer.LV.ToString()).ToHtmlColor("#000000");
		mVip.text = ("VIP" + GManData.mPlayer.KeepData.VIP.ToString()).ToHtmlColor("#000000");
		mGuild.text = (GManData.GuildData.Name == null ? string.Empty : GManData.GuildData.Name).ToHtmlColor("#000000");
		MGameSys.DoStartCoroutine(SetLeaderPic());
		base.Show();
	}

	IEnumerator SetLeaderPic()
	{
		// The fight team's first slot holds a 1-based index into ItemAy, or 0 for none, which
		// draws the default picture; a slot value of 3 draws ItemAy[2].
		ushort[] aTeam = GManData.mPlayer.TeamDataAy[GManData.mPlayer.FightTeamIDX].DataAy;
		if (aTeam[0] == 0)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPic));
			yield break;
		}
		TSaveItem aItem = GManData.mPlayer.ItemAy[aTeam[0] - 1];
		// The last argument is the three bonuses added together.
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPic, (int)aItem.ID, true, true, aItem.Lv,
			GManData.GetLeaderWeaponID(), (ushort)0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
	}

	void CloseEvent()
	{
		UnShow();
	}
}
