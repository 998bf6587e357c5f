using UnityEngine;

/// <summary>
/// Name page of character creation: the name field, the optional invite code field, a random-name
/// button and the OK button. OK checks the name here, then asks the server (01_006); a good name
/// goes on to the invite code check (11_058) when a code was typed, and then to the next tutorial
/// step, which leads to the role choice.
/// </summary>
public class MPlayerNameUI : MBaseUI
{
	/// <summary>
	/// Longest name in Big5 bytes (six wide characters).
	/// </summary>
	private const int cNameLimit = 12;
	private const int cCodeLimit = 16;
	/// <summary>
	/// Title of the page (the text just before the creation error texts 200065 to 200074).
	/// </summary>
	private const int cTitleTextID = 200064;

	public UIInput mInPutName;
	public UIInput mInPutCode;
	/// <summary>
	/// Shows the name being typed; a rejection text from the server is put here too and stays until
	/// the name is changed.
	/// </summary>
	public TextMesh mWordName;
	private TextMesh mWordCode;

	private float mCursorBlinkTime;
	private string mShownName = string.Empty;

	public void Init()
	{
		mInPutName = BuildInput("InputWordName", "Word_Name", new Vector3(-236.8797f, 116.3018f, -0.9242859f), out mWordName);
		mInPutCode = BuildInput("InputWordCode", "Word_Code", new Vector3(-236.8797f, 15.94496f, -0.9242859f), out mWordCode);

		SetButton("RandomBtn", "RandomNameEvent");
		SetButton("OkBtn", "OkBtnEvent");
		TextMesh aWord = this.GetComponent<TextMesh>("OkBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100001);
	}

	/// <summary>
	/// An input field from the shared input prefab, with the page's TextMesh iWordPath moved under
	/// it to show its text (the input's own label is put out of sight).
	/// </summary>
	UIInput BuildInput(string iName, string iWordPath, Vector3 iPos, out TextMesh oWord)
	{
		UIInput aInput = GBuild.GetBuildPrefab<UIInput>("Input/Input", iName);
		aInput.gameObject.GetComponent<BoxCollider>().center = new Vector3(172, 10, -10);
		aInput.gameObject.GetComponent<BoxCollider>().size = new Vector3(330, 40, 0);
		oWord = this.GetComponent<TextMesh>(iWordPath);
		TDynamicTextManager.Self.AddFont(oWord);
		aInput.gameObject.AddChild(oWord.gameObject);
		oWord.anchor = TextAnchor.UpperLeft;
		oWord.transform.localPosition = new Vector3(11.24815f, 20.3888f, -9);
		oWord.text = string.Empty;

		this.AddChild(aInput.gameObject);
		aInput.FindChild("Label").gameObject.LocalPostion(new Vector3(10000, 10000, 0));
		aInput.LocalPostion(iPos);
		aInput.text = string.Empty;
		return aInput;
	}

	void SetButton(string iPath, string iFunctionName)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Redraws both fields, with a blinking bar in the one being typed in. A rejection shown in the
	/// name field stays until the name text changes.
	/// </summary>
	void Update()
	{
		if (mInPutName == null)
		{
			return;
		}
		mCursorBlinkTime += Time.deltaTime;
		if (mCursorBlinkTime > 0.5f)
		{
			mCursorBlinkTime -= 1.0f;
		}

		mInPutName.text = mInPutName.text.LimitStrLength(cNameLimit);
		mInPutCode.text = mInPutCode.text.LimitStrLength(cCodeLimit);

		if (mInPutName.selected || mInPutName.text != mShownName)
		{
			mShownName = mInPutName.text;
			mWordName.text = FieldText(mInPutName);
		}
		mWordCode.text = FieldText(mInPutCode);
	}

	string FieldText(UIInput iInput)
	{
		string aCursor = (iInput.selected && mCursorBlinkTime >= 0.0f) ? "|" : string.Empty;
		return "<color=#000000ff>" + iInput.text + aCursor + "</color>";
	}

	/// <summary>
	/// Opens the page when creation starts (the server list has already gone).
	/// </summary>
	public void SeverSelectToCreatPlayer()
	{
		TLoginManager.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		TLoginManager.Self.mUI.ShowTileNoBackBtn(TUITextManager.Self.GetUIText(cTitleTextID));
	}

	void RandomNameEvent()
	{
		TPlayerRandomName aTable = TPlayerRandomName.Self;
		if (aTable == null || aTable.mDataAy.Length == 0)
		{
			return;
		}
		// The first part comes from the first mFirstIndex rows, the second from the first
		// mSecondIndex rows.
		string aFirst = aTable.mFirstIndex > 0 ? aTable.mDataAy[Random.Range(0, aTable.mFirstIndex)].FirstStr : string.Empty;
		string aSecond = aTable.mSecondIndex > 0 ? aTable.mDataAy[Random.Range(0, aTable.mSecondIndex)].SecondStr : string.Empty;
		mInPutName.text = ((aFirst ?? string.Empty) + (aSecond ?? string.Empty)).LimitStrLength(cNameLimit);
	}

	void OkBtnEvent()
	{
		string aName = mInPutName.text;
		if (aName == null || aName.Replace(" ", string.Empty) == string.Empty)
		{
			return;
		}
		if (aName.GetBig5Len() > cNameLimit)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200072), string.Empty, null);
			return;
		}
		// Quotes and spaces are refused as in the account fields.
		if (aName.Contains("'") || aName.Contains(" "))
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200074), string.Empty, null);
			return;
		}
		GMsgCreatePlayer.Send_CheckName_Msg(aName);
	}

	/// <summary>
	/// The server took the name: the invite code is checked next when one was typed, otherwise the
	/// tutorial goes on to its second name step.
	/// </summary>
	public void CheckNameFinish()
	{
		if (mInPutCode.text != string.Empty)
		{
			GMsgFriend.Send_CheckEntertainCode_Msg(mInPutCode.text);
		}
		else
		{
			MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.PlayerName_Step_2;
		}
	}

	/// <summary>
	/// The invite code was refused: the field is cleared for another try.
	/// </summary>
	public void CheckCodeFail()
	{
		mInPutCode.text = string.Empty;
	}

	/// <summary>
	/// Leaves the name page for the role choice: the map's third login cutscene plays, and its end
	/// opens the choice (MSelectBtnUI.PlayerNameToSelectBtn).
	/// </summary>
	public void PlayerNameToSelectBtn()
	{
		UnShow();
		TLoginManager.Self.mUI.ReturnTitle(null, null);
		switch (CSystem.cLoginMapType)
		{
			case 0:
				TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_LOGIN_3);
				break;
			case 1:
				TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_LOGIN2_3);
				break;
			default:
				TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_LOGIN3_2);
				break;
		}
	}
}
