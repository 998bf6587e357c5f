/*
 * Lets the player type an amount of guild granary (food) and send it as a guild donation. Init
 * wires the button to DonateEvent by name and sets up a digits-only input of up to nine
 * characters. Update mirrors the input into a TextMesh with a blinking cursor. DonateEvent
 * validates the amount and player level. It then calls RefreshMyData so that the held-granary
 * check uses the current member list rather than the one seen at Init.
 */
using UnityEngine;

public class MGuildDonateGranaryUI : MBaseUI
{
	private UIInput mInput;
	private TextMesh mInputText;

	private float mCursorBlinkTime;
	
	private TextMesh mAllContributionText;
	public MGuildDonateGranaryUI()
	{
	}
	
	/// <summary>
	/// This player's guild member entry, read in Init and read again from the guild data before each
	/// donation.
	/// </summary>
	TMemberType mMyData;
	
	public void Init()
	{
		UIButtonMessage aButtonMessage1 = this.AddComponent<UIButtonMessage>("Btn");
		aButtonMessage1.trigger = UIButtonMessage.Trigger.OnClick;
		aButtonMessage1.target = this.gameObject;
		// This name must match the private DonateEvent method, because the button invokes it by
		// string.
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
		// Nine digits stay below int.MaxValue (at most 999,999,999).
		mInput.maxChars = 9;
		mInput.validator = new UIInput.Validator(MyValidate);
		
		mInputText = GetComponent<TextMesh>(mInput, "Word");
		mInputText.text = string.Empty;
		TDynamicTextManager.Self.AddFont(mInputText);
		mInputText.anchor = TextAnchor.MiddleLeft;

		
		// This hidden label serves only as UIInput's label. It is placed at 10000,10000 so the
		// TextMesh shows the text instead.
		UILabel aLabel = (new GameObject("InputLabel")).AddComponent<UILabel>();
		aLabel.transform.parent = mInput.transform;
		LocalScale(aLabel, new Vector3(50f, 50f, 1f));
		LocalPostion(aLabel, new Vector3(10000f, 10000f, 0f));

		mInput.label = aLabel;
	
		this.mCursorBlinkTime = 0;

		RefreshMyData();
	}

	// If the player is missing from the member list, mMyData keeps its current value.
	private void RefreshMyData()
	{
		// A null member list leaves mMyData unchanged instead of throwing. The first matching
		// mManID wins.
		if (GManData.GuildData.Member == null)
			return;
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
		

		
		// The timer runs from -0.5 to 0.5, and the cursor shows only while it is at or above zero.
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
	
	public void ToDonateGranary()
	{
		// The input is cleared on each opening so that an old amount is not resent.
		mInput.text = string.Empty;
		this.SetContribution();
		// The previous screen is hidden before mNowUI points here.
		TMainUIManger.Self.mUI.mNowUI.UnShow();
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("BackToDonateList", this.gameObject, TUITextManager.Self.GetUIText(101241));
	}
	
	void SetContribution()
	{
		mAllContributionText.text = TUITextManager.Self.GetUIText(101244); //잔여길드식량만 기부 가능합니다.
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

		// Empty input returned above; this rejects text that parses to zero.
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

		// Checked against mMyData.mAllGranary, read again from the current guild data.
		RefreshMyData();
		if(mMyData.mAllGranary < mInput.text.ToInt())
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(101245), TUITextManager.Self.GetUIText(200088), null); //보유하고있는 컨트리뷰션보다 기부하려는 컨트리뷰션이 많습니다.
			return;
		}
		
		// The message carries the Granary kind and the parsed amount, which every check above has
		// passed.
		GMsgGuild.Send_Guild_Msg((byte)eGuild_Msg.Donate, (byte)eDonateKind.Granary, mInput.text.ToInt());
	}
	
	/// <summary>
	/// Only the digits 0-9 pass; '\0' tells UIInput to reject the character.
	/// </summary>
	char MyValidate (string text, char ch) {
		// Only allow digits
		if (ch >= '0' && ch <= '9')
			return ch;
		
		return '\0';
	}
}
