using UnityEngine;

public class MGuildDonateContributionUI : MBaseUI
{
	private UIInput mInput;
	private TextMesh mInputText;

	private float mCursorBlinkTime;
	
	private TextMesh mAllContributionText;

	private TMemberType mMyData;

	
	public MGuildDonateContributionUI()
	{
	}

	public void Init()
	{
		UIButtonMessage aButtonMessage1 = this.AddComponent<UIButtonMessage>("Btn");
		aButtonMessage1.trigger = UIButtonMessage.Trigger.OnClick;
		aButtonMessage1.target = this.gameObject;
		// The button sends this name as a message string, so it must match the private DonateEvent
		// method; renaming one without the other breaks the button.
		aButtonMessage1.functionName = "DonateEvent";
		
		//타이틀 숨김
		this.GetComponent<TextMesh>("Word_Title").gameObject.SetActive(false);

		TextMesh aText1 = GetComponent<TextMesh>("Btn/Word");
		TDynamicTextManager.Self.AddFont(aText1);
		aText1.text = TUITextManager.Self.GetUIText(200820); //기부하기
		
		mAllContributionText = GetComponent<TextMesh>("Word_Key");
		TDynamicTextManager.Self.AddFont(mAllContributionText);

		mInput = GetComponent<UIInput>("InputInfo");
		mInput.enabled = true;
		// Nine digits allow at most 999,999,999, which stays below int.MaxValue.
		mInput.maxChars = 9;
		mInput.validator = new UIInput.Validator(MyValidate);
		
		mInputText = GetComponent<TextMesh>(mInput, "Word");
		mInputText.text = string.Empty;
		TDynamicTextManager.Self.AddFont(mInputText);
		mInputText.anchor = TextAnchor.MiddleLeft;

		
		// This label only gives UIInput a label to write into. It is moved far out to 10000,10000
		// so that mInputText alone shows the typed text.
		UILabel aLabel = (new GameObject("InputLabel")).AddComponent<UILabel>();
		aLabel.transform.parent = mInput.transform;
		LocalScale(aLabel, new Vector3(50f, 50f, 1f));
		LocalPostion(aLabel, new Vector3(10000f, 10000f, 0f));

		mInput.label = aLabel;
	
		this.mCursorBlinkTime = 0;
		
		// The player's entry is looked up by mManID only here, so DonateEvent compares against the
		// data as it stood when Init ran. If no entry matches, mMyData keeps its default.
		for (int i = 0; i < GManData.GuildData.Member.Length; ++i)
		{
			if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
			{
				mMyData = GManData.GuildData.Member[i];
				break;
			}
		}
	}
	
	public void Free()
	{
		Destroy (this.gameObject);
	}
	
	void Update()
	{
		if (mInput == null || mInputText == null)
			return;
		
		string aStr = string.Empty; 
		aStr = mInput.text.FilterIllegal();


		// The timer cycles from -0.5 to 0.5 and the cursor shows only while it is non-negative, so
		// it is on for about half a second and off for half a second. For example, once the timer
		// passes 0.5 it jumps to -0.5 and the cursor hides.
		this.mCursorBlinkTime += Time.deltaTime;
		if (this.mCursorBlinkTime > 0.5f)
		{
			this.mCursorBlinkTime = -0.5f;
		}
		
		if (mInput.selected &&this.mCursorBlinkTime >= 0)
		{
			aStr += "|";
		}
		mInputText.text =  aStr.ToHtmlColor("#000000");
	}
	
	public void ToDonateContribution()
	{
		// The input is cleared on each opening, so an amount typed on an earlier visit is not
		// shown or sent again.
		mInput.text = string.Empty;
		this.SetContribution();
		// The old screen must be hidden before mNowUI is replaced, because afterwards nothing
		// refers to it.
		TMainUIManger.Self.mUI.mNowUI.UnShow();
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("BackToDonateList", this.gameObject, TUITextManager.Self.GetUIText(101231));
	}

	void SetContribution()
	{
		mAllContributionText.text = string.Format(TUITextManager.Self.GetUIText(101236)); //기부할  수 있는 잔여길드공헌도 입니다.
	}

	void BackToDonateList()
	{
		if (TGuildDonateListManager.Self != null) 
			TGuildDonateListManager.Self.mUI.ToDonateList();
	}
	
	
	//기부하기 이벤트
	void DonateEvent()
	{
		if(mInput.text == string.Empty)
			return;

		// Empty text already returned above, so this catches input that reads as zero, such as "0"
		// or "000".
		if (mInput.text.ToInt () == 0) //오류시 0으로 보이는 거 확인하기
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200889), TUITextManager.Self.GetUIText(200088), null); //숫자입력하셨나요?
			return;
		}
		
		
		if(GManData.mPlayer.LV < 15)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200894), TUITextManager.Self.GetUIText(200088), null); //300만 이상이어야  길드기부가 가능합니다.
			return;
		}
		
		// The check uses the mMyData read in Init, so contribution spent since then is not
		// reflected.
		if(mMyData.mAllContribution < mInput.text.ToInt())
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(101237), TUITextManager.Self.GetUIText(200088), null); //보유하고있는 공헌도보다 기부하려는 공헌도가 많습니다.
			return;
		}
	
		GMsgGuild.Send_Guild_Msg((byte)eGuild_Msg.Donate, (byte)eDonateKind.Contribution, mInput.text.ToInt());
	}
	
	/// <summary>
	/// UIInput rejects a character when the validator returns '\0', so only 0-9 can be typed.
	/// </summary>
	char MyValidate (string text, char ch) {
		// Only allow digits
		if (ch >= '0' && ch <= '9')
			return ch;
		
		return '\0';
	}
}
