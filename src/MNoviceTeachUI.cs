using UnityEngine;
using System.Collections;

/// <summary>
/// Activity gift panel: one page per award mode ("OnLine", "Evaluate", "LimitActivity", "Boss",
/// "DSPVP"), the page of the current mode shown, with the time left before the gift or the event
/// in mTeachText. "GetBtn" (shown when the time is up) asks for the gift, "CloseBtn" closes.
/// </summary>
public class MNoviceTeachUI : MBaseUI
{
	/// <summary>
	/// Time left, "00:mm:ss"; TActivityGiftTime updates it every second.
	/// </summary>
	public TextMesh mTeachText;

	static readonly eAwardMode[] sPageModeAy = new eAwardMode[]
	{
		eAwardMode.OnLine, eAwardMode.Evaluate, eAwardMode.LimitActivity, eAwardMode.Boss, eAwardMode.DSPVP
	};

	GameObject mGetBtn;

	public void Init()
	{
		mTeachText = this.GetComponent<TextMesh>("Word_Time");
		TDynamicTextManager.Self.AddFont(mTeachText);

		UIButtonMessage aGet = this.AddComponent<UIButtonMessage>("GetBtn");
		aGet.trigger = UIButtonMessage.Trigger.OnClick;
		aGet.target = gameObject;
		aGet.functionName = "GetEvent";
		mGetBtn = aGet.gameObject;
		TextMesh aWord = this.GetComponent<TextMesh>("GetBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100001);

		UIButtonMessage aClose = this.AddComponent<UIButtonMessage>("CloseBtn");
		aClose.trigger = UIButtonMessage.Trigger.OnClick;
		aClose.target = gameObject;
		aClose.functionName = "CloseEvent";
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens on the page of the current award mode.
	/// </summary>
	public IEnumerator ShowNoviceTeach()
	{
		eAwardMode aMode = TActivityGiftTime.GetAwardMode();
		for (int i = 0; i < sPageModeAy.Length; i++)
		{
			this.FindChild(sPageModeAy[i].ToString()).gameObject.SetActive(sPageModeAy[i] == aMode);
		}
		mGetBtn.SetActive(TActivityGiftTime.bTimeZero);
		gameObject.SetActive(true);
		yield return null;
		Show();
	}

	/// <summary>
	/// Writes the time left (as the lobby's gift button does) and shows the get button when it is
	/// up.
	/// </summary>
	public void SetAwardText(byte iMinute, byte iSecond)
	{
		mTeachText.text = "00:" + (iMinute > 9 ? iMinute.ToString() : "0" + iMinute) + ":" + (iSecond > 9 ? iSecond.ToString() : "0" + iSecond);
		mGetBtn.SetActive(TActivityGiftTime.bTimeZero);
	}

	/// <summary>
	/// The gift is given by the player data refresh of kind 4, as when the panel opens.
	/// </summary>
	void GetEvent()
	{
		GMsgCommon.Send_GetPlayerData_Msg(4);
		CloseEvent();
	}

	void CloseEvent()
	{
		TMainUIManger.Self.mUI.mActMaskBox.enabled = false;
		for (int i = 0; i < MMainUI.mWordAy.Length; i++)
		{
			MMainUI.mWordAy[i].gameObject.SetActive(true);
		}
		UnShow();
	}
}
