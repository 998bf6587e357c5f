/*
 * Shows a pause panel over a battle. Opening it freezes game time and fills the experience, coin
 * or token, soldier and battle-progress rows from stored counts and war tables. Its two buttons
 * either resume or give up. Init wires the buttons and static labels once. SetRoleData only stores
 * counts, and RefreshSceneInfo draws them on the next Show. Show saves Time.timeScale before
 * setting it to zero, and ToGame puts the saved value back, so the two work as a pair.
 */
using System;
using UnityEngine;

public class MPauseGameUI : MBaseUI
{
	private int _Exp;

	private int _Gold;

	private int _Soldier;

	private int _SecondWar_Num;

	/// <summary>
	/// Handler for giving up; ToReturnGame does nothing beyond hiding when it is not set.
	/// </summary>
	public MPauseGameUI.OnReturnGame ReturnGame;

	/// <summary>
	/// Time scale in force before the last Show; ToGame restores it.
	/// </summary>
	public float mOldTimeScale;

	private TextMesh mCoinText;

	private UISlicedSprite mCoinPic;

	public MPauseGameUI()
	{
	}

	public void Init()
	{
		BoxCollider boxCollider = Extension.AddComponent<BoxCollider>(this, "Frame/Bg");
		boxCollider.center = new Vector3(0f, 0f, 0f);
		boxCollider.size = new Vector3(707.7001f, 1082.867f, 1f);
		GameObject gameObject = Extension.FindChild(this, "ResumeBtn").gameObject;
		// UIButtonMessage sends functionName to target on click, so Resume calls ToGame and GiveUp
		// calls ToReturnGame.
		UIButtonMessage uIButtonMessage = gameObject.AddComponent<UIButtonMessage>();
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "ToGame";
		gameObject = Extension.FindChild(this, "GiveUpBtn").gameObject;
		uIButtonMessage = gameObject.AddComponent<UIButtonMessage>();
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "ToReturnGame";
		TextMesh component = Extension.GetComponent<TextMesh>(this, "Word_Title");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(235012);
		component = Extension.GetComponent<TextMesh>(this, "Word_EXP");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(235013);
		// The coin label is only registered here; RefreshSceneInfo picks its text per war mode on
		// each Show.
		this.mCoinText = Extension.GetComponent<TextMesh>(this, "Word_Coin");
		TDynamicTextManager.Self.AddFont(this.mCoinText);
		component = Extension.GetComponent<TextMesh>(this, "Word_Soldier");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(235015);
		component = Extension.GetComponent<TextMesh>(this, "GiveUpBtn/Word");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(235016);
		component = Extension.GetComponent<TextMesh>(this, "ResumeBtn/Word");
		TDynamicTextManager.Self.AddFont(component);
		component.text = TUITextManager.Self.GetUIText(235017);
		this.mCoinPic = Extension.GetComponent<UISlicedSprite>(this, "Frame/Coin");
		Extension.FindChild(base.gameObject, "SettingBtn").gameObject.SetActive(false);
		Extension.FindChild(base.gameObject, "GiveUpBtn").gameObject.LocalPostion(new Vector3(181.2354f, -275.445f, -10f));
		Extension.FindChild(base.gameObject, "ResumeBtn").gameObject.LocalPostion(new Vector3(181.2354f, -346.8987f, -10f));
		Extension.FindChild(base.gameObject, "Frame/SortExplan").gameObject.LocalPostion(new Vector3(178.2825f, 313.8848f, -10f));
		// Starts all counts at zero, so a Show before any SetRoleData displays zeros.
		this.SetRoleData(0, 0, 0, 0);
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Only stores the values; nothing on screen changes until the next Show runs RefreshSceneInfo.
	/// </summary>
	public void SetRoleData(int Exp, int Gold, int Soldier, int SecondWar_Num)
	{
		this._Exp = Exp;
		this._Gold = Gold;
		this._Soldier = Soldier;
		this._SecondWar_Num = SecondWar_Num;
	}

	/// <summary>
	/// Rebuilds every dynamic label from the stored counts and the current war, repeating font
	/// registration and styling on each call.
	/// </summary>
	private void RefreshSceneInfo()
	{
		TextMesh component = Extension.GetComponent<TextMesh>(this, "Word_EXP_Num");
		TDynamicTextManager.Self.AddFont(component);
		component.fontSize = 15;
		component.characterSize = 15f;
		component.fontStyle = FontStyle.Bold;
		component.gameObject.LocalPostion(new Vector3(344.6905f, -43.73214f, 0f));
		component.text = "<color=#ffCC99ff>" + this._Exp.ToString() + "</color>";
		TextMesh component2 = Extension.GetComponent<TextMesh>(this, "Word_Coin_Num");
		TDynamicTextManager.Self.AddFont(component2);
		component2.fontSize = 15;
		component2.characterSize = 15f;
		component2.fontStyle = FontStyle.Bold;
		component2.gameObject.LocalPostion(new Vector3(344.6905f, -106.0578f, 0f));
		// In the Lubu war the coin row shows the puzzle's token counter text instead of the stored
		// gold.
		if (GMsgWar.mIsLubuWar)
		{
			component2.text = "<color=#ffCC99ff>" + Puzzle.Self.mTokenNumText.text + "</color>";
		}
		else
		{
			component2.text = "<color=#ffCC99ff>" + this._Gold.ToString() + "</color>";
		}
		TextMesh component3 = Extension.GetComponent<TextMesh>(this, "Word_Soldier_Num");
		TDynamicTextManager.Self.AddFont(component3);
		component3.fontSize = 15;
		component3.characterSize = 15f;
		component3.fontStyle = FontStyle.Bold;
		component3.gameObject.LocalPostion(new Vector3(344.6905f, -167.1138f, 0f));
		component3.text = "<color=#ffCC99ff>" + this._Soldier.ToString() + "</color>";
		// Lubu mode relabels the coin row, swaps its icon and hides the soldier row; the else
		// branch turns those rows back on, since an earlier Show may have hidden them.
		if (GMsgWar.mIsLubuWar)
		{
			this.mCoinText.text = TUITextManager.Self.GetUIText(201093);
			this.mCoinPic.spriteName = "TreasureBox";
			Extension.FindChild(this, "Frame/InfoFrame_1_3").gameObject.SetActive(false);
			Extension.FindChild(this, "Frame/Soldier").gameObject.SetActive(false);
			Extension.FindChild(this, "Word_Soldier").gameObject.SetActive(false);
			Extension.FindChild(this, "Word_Soldier_Num").gameObject.SetActive(false);
		}
		else
		{
			this.mCoinText.text = TUITextManager.Self.GetUIText(235014);
			this.mCoinPic.spriteName = "Treasure_0002";
			Extension.FindChild(this, "Frame/InfoFrame_1_3").gameObject.SetActive(true);
			Extension.FindChild(this, "Frame/Soldier").gameObject.SetActive(true);
			Extension.FindChild(this, "Word_Soldier").gameObject.SetActive(true);
			Extension.FindChild(this, "Word_Soldier_Num").gameObject.SetActive(true);
		}
		TextMesh component4;
		// PvE names come from the war table entry for TFileWar.sNowWarID; any other mode uses the
		// push-map entry for the player's NPID.
		if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
		{
			int nowWarID = TFileWar.sNowWarID;
			TFileWarC tFileWarC = TFileWar.Self.mWar.FindData(nowWarID);
			int mWNID = tFileWarC.MWNID;
			int sWNID = tFileWarC.SWNID;
			component4 = Extension.GetComponent<TextMesh>(this, "Word_MainWar");
			TDynamicTextManager.Self.AddFont(component4);
			component4.text = "<color=#FFFFFFff>" + TUITextManager.Self.GetUIText(mWNID) + "</color>";
			component4 = Extension.GetComponent<TextMesh>(this, "Word_SecondWar");
			// Progress total comes from the war's WAN field in Lubu wars and is a fixed 6
			// otherwise, e.g. _SecondWar_Num 3 gives "name Battle 3/6".
			if (GMsgWar.mIsLubuWar)
			{
				component4.text = string.Concat(new string[]
				{
					"<color=#FF9999ff>",
					TUITextManager.Self.GetUIText(sWNID),
					" Battle ",
					this._SecondWar_Num.ToString(),
					"/",
					TFileWar.Self.FindWar(nowWarID).WAN,
					"</color>"
				});
			}
			else
			{
				component4.text = string.Concat(new string[]
				{
					"<color=#FF9999ff>",
					TUITextManager.Self.GetUIText(sWNID),
					" Battle ",
					this._SecondWar_Num.ToString(),
					"/6</color>"
				});
			}
			TDynamicTextManager.Self.AddFont(component4);
		}
		else
		{
			TFilePushMapWarC tFilePushMapWarC = TFilePushWar.Self.mData.FindData(GManData.mPlayer.NPID);
			int mWarNameID = tFilePushMapWarC.MWarNameID;
			int sWarNameID = tFilePushMapWarC.SWarNameID;
			component4 = Extension.GetComponent<TextMesh>(this, "Word_MainWar");
			TDynamicTextManager.Self.AddFont(component4);
			component4.text = "<color=#FFFFFFff>" + TUITextManager.Self.GetUIText(mWarNameID) + "</color>";
			component4 = Extension.GetComponent<TextMesh>(this, "Word_SecondWar");
			component4.text = string.Concat(new string[]
			{
				"<color=#FF9999ff>",
				TUITextManager.Self.GetUIText(sWarNameID),
				" Battle ",
				this._SecondWar_Num.ToString(),
				"/6</color>"
			});
			TDynamicTextManager.Self.AddFont(component4);
		}
	}

	public override void Show()
	{
		// The old scale is saved before freezing, and the refresh runs before the panel becomes
		// visible.
		this.mOldTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		this.RefreshSceneInfo();
		base.Show();
	}

	/// <summary>
	/// Hides the panel and calls the give-up handler; the analytics failure event is sent only when
	/// a handler exists and DefineCenter.sTalkingGame is set.
	/// </summary>
	public void ToReturnGame()
	{
		base.UnShow();
		if (this.ReturnGame != null)
		{
			if (DefineCenter.sTalkingGame)
			{
				TalkingDataSDK.onFailed("野战", "返回游戏大厅");
			}
			this.ReturnGame();
		}
	}

	public void ToPauseGame()
	{
		this.Show();
	}

	/// <summary>
	/// Restores the time scale saved by Show, then hides.
	/// </summary>
	public void ToGame()
	{
		Time.timeScale = this.mOldTimeScale;
		base.UnShow();
	}

	public delegate void OnReturnGame();
}
