/*
 * Shows the mass-decompose figures and two buttons for a list that owns it. Init writes the fixed
 * titles and button words and finds the three number fields; the Set...Num methods then write
 * black text into them, and the list points the buttons at its own handlers through
 * SetClearBtnEvent and SetOkBtnEvent.
 */
using UnityEngine;

/// <summary>
/// Panel under the tool list during mass decompose: the materials the picked tools give
/// ("Word_Coins_Num"), the number picked ("Word_Select_Num") and owned ("Word_Own_Num"), and the
/// "ClearBtn" and "OkBtn" buttons, wired by the list.
/// </summary>
public class MToolListPanelUI : MonoBehaviour
{
	TextMesh mCoinNum;
	TextMesh mSelectNum;
	TextMesh mOwnNum;
	UIButtonMessage mClearBtn;
	UIButtonMessage mOkBtn;

	public void Init()
	{
		// The panel draws in the list's panel.
		UIPanel aPanel = GetComponent<UIPanel>();
		if (aPanel != null)
		{
			Destroy(aPanel);
		}

		SetTitle("Word_Coins", TUITextManager.Self.GetUIText(200321));
		SetTitle("Word_Own", TUITextManager.Self.GetUIText(10040));
		SetTitle("Word_Select", TUITextManager.Self.GetUIText(10039));

		mCoinNum = this.GetComponent<TextMesh>("Word_Coins_Num");
		TDynamicTextManager.Self.AddFont(mCoinNum);
		mSelectNum = this.GetComponent<TextMesh>("Word_Select_Num");
		TDynamicTextManager.Self.AddFont(mSelectNum);
		mOwnNum = this.GetComponent<TextMesh>("Word_Own_Num");
		TDynamicTextManager.Self.AddFont(mOwnNum);

		mClearBtn = SetButton("ClearBtn", TUITextManager.Self.GetUIText(10019));
		mOkBtn = SetButton("OkBtn", TUITextManager.Self.GetUIText(10037));
	}

	void SetTitle(string iPath, string iText)
	{
		TextMesh aWord = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(aWord);
		// Titles get a colon and black colour, e.g. "Owned" becomes "Owned:".
		aWord.text = (iText + ":").ToHtmlColor("#000000");
	}

	UIButtonMessage SetButton(string iPath, string iText)
	{
		// The button's target and function stay unset here, so a click does nothing until the
		// matching Set...BtnEvent call.
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		TextMesh aWord = this.GetComponent<TextMesh>(iPath + "/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = iText;
		return aBtn;
	}

	/// <summary>
	/// Init must have run first, or mCoinNum is still null.
	/// </summary>
	public void SetCoinNum(string iText)
	{
		mCoinNum.text = iText.ToHtmlColor("#000000");
	}

	public void SetSelectNum(string iText)
	{
		mSelectNum.text = iText.ToHtmlColor("#000000");
	}

	public void SetOwnNum(string iText)
	{
		mOwnNum.text = iText.ToHtmlColor("#000000");
	}

	public void SetClearBtnEvent(GameObject iTarget, string iFunctionName)
	{
		mClearBtn.target = iTarget;
		mClearBtn.functionName = iFunctionName;
	}

	public void SetOkBtnEvent(GameObject iTarget, string iFunctionName)
	{
		mOkBtn.target = iTarget;
		mOkBtn.functionName = iFunctionName;
	}
}
