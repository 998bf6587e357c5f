/*
 * A donation screen where the player enters a diamond amount. Init sets the fixed legend text,
 * limits the input to four digits through maxChars and MyValidate, and hides the input's own label
 * out of view. Update mirrors the input into a TextMesh with a blinking cursor. DonateEvent checks
 * for a non-zero amount, level 15, the diamond balance and the player's remaining daily allowance
 * before it sends guild message 10.
 */
using System;
using UnityEngine;
public class MGuildDonateUI : MBaseUI
{
	/// <summary>
	/// Four digits put the largest amount that can be entered at 9999.
	/// </summary>
	private const int MAX_DIAMOND_COUNT = 4;

	private UIInput mInput;

	private TextMesh mInputText;

	/// <summary>
	/// Uses the same half-second on, half-second off cycle as the create form.
	/// </summary>
	private float mCursorBlinkTime;

	private TextMesh mDayDiamondText;

	public void Init()
	{
		UIButtonMessage uIButtonMessage = this.AddComponent<UIButtonMessage>("Btn");
		uIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "DonateEvent";
		TextMesh textMesh = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200825).ToHtmlColor("#000000");
		textMesh = this.GetComponent<TextMesh>("Btn/Word");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200820);
		this.mDayDiamondText = this.GetComponent<TextMesh>("Word_Key");
		TDynamicTextManager.Self.AddFont(this.mDayDiamondText);
		textMesh = this.GetComponent<TextMesh>("Word_Leader");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200827).ToHtmlColor("#99FFFF");
		textMesh = this.GetComponent<TextMesh>("Word_Assistant");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200828).ToHtmlColor("#99FFFF");
		textMesh = this.GetComponent<TextMesh>("Word_Member");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = TUITextManager.Self.GetUIText(200829).ToHtmlColor("#99FFFF");
		textMesh = this.GetComponent<TextMesh>("Word_Donation");
		TDynamicTextManager.Self.AddFont(textMesh);
		textMesh.text = (" = " + TUITextManager.Self.GetUIText(200830)).ToHtmlColor("#FF99FF");
		UILabel component = this.GetComponent<UILabel>("Word_Num_1");
		component.text = "X";
		component = this.GetComponent<UILabel>("Word_Num_2");
		// The figures 2000, 1000 and 500 are the same daily caps that DonateEvent applies for post
		// 1, post 2 and any other post.
		component.text = "X 2000";
		component = this.GetComponent<UILabel>("Word_Num_3");
		component.text = "X 1000";
		component = this.GetComponent<UILabel>("Word_Num_4");
		component.text = "X 500";
		component = this.GetComponent<UILabel>("Word_Num_5");
		component.text = "X 1";
		this.mInput = this.GetComponent<UIInput>("InputInfo");
		this.mInput.enabled = true;
		// This and the validator together allow only digits, at most four of them.
		this.mInput.maxChars = 4;
		this.mInput.validator = new UIInput.Validator(this.MyValidate);
		this.mInputText = this.mInput.GetComponent<TextMesh>("Word");
		this.mInputText.text = string.Empty;
		TDynamicTextManager.Self.AddFont(this.mInputText);
		this.mInputText.anchor = TextAnchor.MiddleLeft;
		this.mInputText.gameObject.LocalPostion(new Vector3(78.90724f, -25.56378f, 0f));
		UILabel uILabel = new GameObject("InputLabel").AddComponent<UILabel>();
		uILabel.transform.parent = this.mInput.transform;
		uILabel.LocalScale(new Vector3(50f, 50f, 1f));
		uILabel.LocalPostion(new Vector3(10000f, 10000f, 0f));
		// Unlike the create form, this parked label is assigned as the input's label.
		this.mInput.label = uILabel;
		this.mCursorBlinkTime = 0f;
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		if (this.mInput == null || this.mInputText == null)
		{
			return;
		}
		string text = string.Empty;
		text = this.mInput.text.FilterIllegal();
		if (text.GetBig5Len() > MGuildDonateUI.MAX_DIAMOND_COUNT)
		{
			text = text.Copy(MGuildDonateUI.MAX_DIAMOND_COUNT);
			this.mInput.text = text;
		}
		this.mCursorBlinkTime += Time.deltaTime;
		if (this.mCursorBlinkTime > 0.5f)
		{
			this.mCursorBlinkTime = -0.5f;
		}
		if (this.mInput.selected && this.mCursorBlinkTime >= 0f)
		{
			text += "|";
		}
		this.mInputText.text = text.ToHtmlColor("#000000");
	}

	public void ToGuildDonate()
	{
		// The amount is cleared every time the screen opens.
		this.mInput.text = string.Empty;
		this.SetDayDiamond();
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("ToGuildLobby", TGuildMainManager.Self.mUI.gameObject, TUITextManager.Self.GetUIText(200820));
	}

	private void SetDayDiamond()
	{
		// Shows how many diamonds have already been donated today, from Gang.DayDiamond.
		this.mDayDiamondText.text = string.Concat(new object[]
		{
			TUITextManager.Self.GetUIText(200875),
			GManData.mPlayer.Gang.DayDiamond,
			"\n",
			TUITextManager.Self.GetUIText(200826)
		});
	}

	private void DonateEvent()
	{
		// An empty field does nothing, with no message.
		if (this.mInput.text == string.Empty)
		{
			return;
		}
		// An entry such as "0000" converts to 0 and gets a message instead of being sent.
		if (this.mInput.text.ToWord() == 0)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200889), TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		if (GManData.mPlayer.LV < 15)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200894), TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		if ((long)GManData.mPlayer.KeepData.Diamond < this.mInput.text.ToInt())
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		// Finds the player's own entry by ManID. If no entry matches, the cap check is skipped and
		// the message is still sent.
		for (int i = 0; i < GManData.GuildData.Member.Length; i++)
		{
			if (GManData.GuildData.Member[i].mManID == (long)((ulong)GManData.mPlayer.ManID))
			{
				int num = 0;
				// The daily cap depends on the post: 1 gives 2000, 2 gives 1000, and any other
				// post gives 500.
				if (GManData.GuildData.Member[i].mPost == 1)
				{
					num = 2000;
				}
				else if (GManData.GuildData.Member[i].mPost == 2)
				{
					num = 1000;
				}
				else
				{
					num = 500;
				}
				// The allowance left is the cap minus today's total. For example, post 2 with 700
				// already given has 300 left, so 301 is rejected.
				if (this.mInput.text.ToInt() > (long)(num - GManData.mPlayer.Gang.DayDiamond))
				{
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200097), TUITextManager.Self.GetUIText(200088), null);
					return;
				}
				break;
			}
		}
		// Message 10 carries the amount as converted by ToWord.
		GMsgGuild.Send_Guild_Msg(10, this.mInput.text.ToWord());
	}

	private char MyValidate(string text, char ch)
	{
		// Returning '\0' makes the input drop the character, so only digits ever reach the field.
		if (ch >= '0' && ch <= '9')
		{
			return ch;
		}
		return '\0';
	}
}
