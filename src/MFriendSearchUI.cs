using UnityEngine;

/// <summary>
/// Player search of the friend menu: one field that takes a player id or a name, and a search
/// button for each (11_005 kind 1 by id, kind 2 by name). A found player opens the search result
/// page (MFriendSearchEndUI) from the reply.
/// </summary>
public class MFriendSearchUI : MBaseUI
{
	private const int cSearchTitleID = 200273;
	private const int cInputLimit = 16;

	private UIInput mInput;
	private TextMesh mInputText;
	private float mCursorBlinkTime;

	public void Init()
	{
		mInput = GBuild.GetBuildPrefab<UIInput>("Input/Input", "InputSearch");
		mInput.gameObject.GetComponent<BoxCollider>().center = new Vector3(172, 10, -10);
		mInput.gameObject.GetComponent<BoxCollider>().size = new Vector3(330, 40, 0);
		mInputText = this.GetComponent<TextMesh>("Word_Input");
		TDynamicTextManager.Self.AddFont(mInputText);
		mInput.gameObject.AddChild(mInputText.gameObject);
		mInputText.anchor = TextAnchor.UpperLeft;
		mInputText.transform.localPosition = new Vector3(11.24815f, 20.3888f, -9);
		this.AddChild(mInput.gameObject);
		mInput.FindChild("Label").gameObject.LocalPostion(new Vector3(10000, 10000, 0));
		mInput.LocalPostion(new Vector3(-172f, 100f, -1f));
		mInput.text = string.Empty;

		SetButton("IDBtn", "SearchIDEvent", TUITextManager.Self.GetUIText(200193));
		SetButton("NameBtn", "SearchNameEvent", TUITextManager.Self.GetUIText((int)eUIText.Search));
	}

	void SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = iText;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	void Update()
	{
		if (mInput == null)
		{
			return;
		}
		mCursorBlinkTime += Time.deltaTime;
		if (mCursorBlinkTime > 0.5f)
		{
			mCursorBlinkTime -= 1.0f;
		}
		mInput.text = mInput.text.LimitStrLength(cInputLimit);
		string aCursor = (mInput.selected && mCursorBlinkTime >= 0.0f) ? "|" : string.Empty;
		mInputText.text = "<color=#000000ff>" + mInput.text + aCursor + "</color>";
	}

	/// <summary>
	/// Opens the page from the friend menu, or again from the search result page.
	/// </summary>
	public void ToFriendSearch()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("FriendSearchToFriendMenu", gameObject, TUITextManager.Self.GetUIText(cSearchTitleID));
	}

	void FriendSearchToFriendMenu()
	{
		UnShow();
		TFriendMenuManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TFriendMenuManager.Self.mUI.gameObject, "ToFriendMenu");
	}

	void SearchIDEvent()
	{
		string aText = mInput.text.Trim();
		int aManID;
		// An id is digits only; anything else is not searched as an id.
		if (!int.TryParse(aText, out aManID) || aManID <= 0)
		{
			return;
		}
		if ((uint)aManID == GManData.mPlayer.ManID)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200075), string.Empty, null);
			return;
		}
		GMsgFriend.Send_SearchManData_Msg(1, aManID, string.Empty);
	}

	void SearchNameEvent()
	{
		string aText = mInput.text.Trim();
		if (aText == string.Empty)
		{
			return;
		}
		if (aText == GManData.mPlayer.Name)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200075), string.Empty, null);
			return;
		}
		GMsgFriend.Send_SearchManData_Msg(2, 0, aText);
	}
}
