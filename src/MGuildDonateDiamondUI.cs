using UnityEngine;

public class MGuildDonateDiamondUI : MBaseUI
{
	/// <summary>
	/// Four characters cap a single entry at 9999 diamonds.
	/// </summary>
	private const int MAX_DIAMOND_COUNT			= 4;
	
	//인풋
	private UIInput mInput;
	private TextMesh mInputText;

	private float mCursorBlinkTime;
	
	private TextMesh mDayDiamondText;
	
	public static bool sHasDonate = false;
	
	public MGuildDonateDiamondUI()
	{
	}
	
	public void Init()
	{
		UIButtonMessage aButtonMessage1 = this.AddComponent<UIButtonMessage>("Btn");
		aButtonMessage1.trigger = UIButtonMessage.Trigger.OnClick;
		aButtonMessage1.target = this.gameObject;
		aButtonMessage1.functionName = "DonateEvent";

		//타이틀 숨김
		this.GetComponent<TextMesh>("Word_Title").gameObject.SetActive(false);

		TextMesh aText1 = GetComponent<TextMesh>("Btn/Word");
		TDynamicTextManager.Self.AddFont(aText1);
		aText1.text = TUITextManager.Self.GetUIText(200820); //기부하기
		
		mDayDiamondText = GetComponent<TextMesh>("Word_Key");
		TDynamicTextManager.Self.AddFont(mDayDiamondText);

		aText1 = GetComponent<TextMesh>("Word_Leader");
		TDynamicTextManager.Self.AddFont(aText1);
		aText1.text = TUITextManager.Self.GetUIText(200827).ToHtmlColor("#99FFFF"); //하루2000

		aText1 = GetComponent<TextMesh>("Word_Assistant");
		TDynamicTextManager.Self.AddFont(aText1);
		aText1.text = TUITextManager.Self.GetUIText(200828).ToHtmlColor("#99FFFF"); //하루1000

		aText1 = GetComponent<TextMesh>("Word_Member");
		TDynamicTextManager.Self.AddFont(aText1);
		aText1.text = TUITextManager.Self.GetUIText(200829).ToHtmlColor("#99FFFF"); //하루500

		aText1 = GetComponent<TextMesh>("Word_Donation");
		TDynamicTextManager.Self.AddFont(aText1);
		aText1.text = (" = " + TUITextManager.Self.GetUIText(200830)).ToHtmlColor("#FF99FF"); //기부기여도
		
		
		// These numbers repeat the per-post daily limits (2000, 1000, 500) that are hard-coded in
		// DonateEvent, so change both together.
		UILabel aUILabel = GetComponent<UILabel>("Word_Num_1");
		aUILabel.text = "X";

		aUILabel = GetComponent<UILabel>("Word_Num_2");
		aUILabel.text = "X 2000";

		aUILabel = GetComponent<UILabel>("Word_Num_3");
		aUILabel.text = "X 1000";
		
		aUILabel = GetComponent<UILabel>("Word_Num_4");
		aUILabel.text = "X 500";
		
		aUILabel = GetComponent<UILabel>("Word_Num_5");
		aUILabel.text = "X 1";

		mInput = GetComponent<UIInput>("InputInfo");
		mInput.enabled = true;
		// Update also enforces this limit, by trimming the text and writing it back into mInput.
		mInput.maxChars = (int)MAX_DIAMOND_COUNT;
		mInput.validator = new UIInput.Validator(MyValidate);
		
		mInputText = GetComponent<TextMesh>(mInput, "Word");
		mInputText.text = string.Empty;
		TDynamicTextManager.Self.AddFont(mInputText);
		mInputText.anchor = TextAnchor.MiddleLeft;
		LocalPostion(mInputText.gameObject, new Vector3(78.907242f, -25.563778f, 0));
		
		UILabel aLabel = (new GameObject("InputLabel")).AddComponent<UILabel>();
		aLabel.transform.parent = mInput.transform;
		LocalScale(aLabel, new Vector3(50f, 50f, 1f));
		LocalPostion(aLabel, new Vector3(10000f, 10000f, 0f));

		mInput.label = aLabel;
	
		this.mCursorBlinkTime = 0;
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

		// Text longer than the limit is shortened and written back to mInput, so the stored text
		// and the displayed text agree.
		if (aStr.GetBig5Len () > (int)MAX_DIAMOND_COUNT)
		{
			aStr = aStr.Copy (MAX_DIAMOND_COUNT);   
			mInput.text = aStr;

		}
		
		// The cursor is visible while the timer is in [0, 0.5] and hidden while it is in [-0.5,
		// 0), so each phase lasts about half a second.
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

	public void ToDonateDiamond()
	{
		mInput.text = string.Empty;
		this.SetDayDiamond();
		// The old screen is hidden before mNowUI is reassigned; otherwise it would be lost and
		// stay visible.
		TMainUIManger.Self.mUI.mNowUI.UnShow();
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("BackToDonateList", this.gameObject, TUITextManager.Self.GetUIText(101221));
	}
	
	void BackToDonateList()
	{
		if (TGuildDonateListManager.Self != null) 
			TGuildDonateListManager.Self.mUI.ToDonateList();
	}

	void SetDayDiamond()
	{
		// Shows GManData.mPlayer.Gang.DayDiamond, the amount already donated today, which is also
		// subtracted in the daily-limit check.
		mDayDiamondText.text = TUITextManager.Self.GetUIText(200875) + GManData.mPlayer.Gang.DayDiamond + "\n" + TUITextManager.Self.GetUIText(200826); //하루동안 기부하신 길드 다이아 : 500    누적1000이상 골드유저 가능
	}
	
	//기부하기 이벤트
	void DonateEvent()
	{
		if(mInput.text == string.Empty)
			return;

		if (mInput.text.ToInt() == 0) //오류엔 0으로 확인하기
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200889), TUITextManager.Self.GetUIText(200088), null); //숫자입력하셨나요?
			return;
		}
		
		
		if(GManData.mPlayer.LV < 15)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200894), TUITextManager.Self.GetUIText(200088), null); //300만 이상이어야  길드기부가 가능하답니다.
			return;
		}

		// The amount is compared against the diamonds the player currently holds.
		if(GManData.mPlayer.KeepData.Diamond < mInput.text.ToInt())
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(101225), TUITextManager.Self.GetUIText(200088), null); //보유하고있는 다이아보다 기부하려는 다이아가 많습니다.
			return;
		}

		// The daily limit comes from the player's post: 2000 for Leader, 1000 for Assistant, 500
		// for anyone else. The remaining allowance is that limit minus DayDiamond. For example, an
		// Assistant who gave 700 today may send 300, while 400 is refused. If the player is not in
		// the member list, this check is skipped.
		for (int i = 0; i < GManData.GuildData.Member.Length; ++i)
		{
			if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
			{
				int aDonateDiamondMaxCount = 0;

				if (GManData.GuildData.Member[i].mPost == (int)ePost.Leader)
				{
					aDonateDiamondMaxCount = 2000;
				}
				else if (GManData.GuildData.Member[i].mPost == (int)ePost.Assistant)
				{
					aDonateDiamondMaxCount = 1000;
				}
				else
					aDonateDiamondMaxCount = 500;
				
				if (mInput.text.ToInt() > aDonateDiamondMaxCount - GManData.mPlayer.Gang.DayDiamond)
				{
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200097), TUITextManager.Self.GetUIText(200088), null); //길바회직급에따른 최대하루기부량을 초과.
					return;
				}
				break;
			}
		}

		GMsgGuild.Send_Guild_Msg((byte)eGuild_Msg.Donate, (byte)eDonateKind.Diamond, mInput.text.ToInt());
	}

	/// <summary>
	/// Returning '\0' makes UIInput drop any character that is not a digit.
	/// </summary>
	char MyValidate (string text, char ch) {
		// Only allow digits
		if (ch >= '0' && ch <= '9')
			return ch;
		
		return '\0';
	}
}
