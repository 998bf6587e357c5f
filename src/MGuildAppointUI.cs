/*
 * Shows guild members as a scrollable list of rows so that one can be appointed, or, in Transfer
 * mode, handed the guild. ToGuildAppoint drives the sequence: SetObjCount adjusts the static
 * mCount, BuildMemberObj copies the template row built by Init until there are mCount rows, and
 * the SetContent coroutine fills those rows from GManData.GuildData.Member, skipping members with
 * mPost 1. A row click reaches AppointEvent, which checks the member and opens a confirm box whose
 * callback, SendMsg, sends guild message 4. SetClass later refreshes the selected row. All the
 * per-row arrays share one row index.
 */
using System;
using System.Collections;
using UnityEngine;

public class MGuildAppointUI : MBaseUI
{
	private UIDraggablePanel mDragPanel;

	private TextMesh[] mNameAy;

	private TextMesh[] mLevelAy;

	private TextMesh[] mClassAy;

	private TextMesh[] mLastTimeAy;

	private UIFilledSprite[] mPropertyPicAy;

	/// <summary>
	/// One entry per visible row. Each entry's Index holds the position in GuildData.Member shown
	/// there, which differs from the row index whenever members are skipped.
	/// </summary>
	private TMemberData[] mMemberAy;

	private GameObject[] mSoldierAy;

	private TextMesh[] mAppointAy;

	/// <summary>
	/// Row index of the last clicked row, used by SetClass to find which texts to rewrite.
	/// </summary>
	private int mSelectIndex;

	/// <summary>
	/// Member array index plus one, as sent to the server; AppointEvent, SendMsg and SetClass
	/// subtract one to read the member back.
	/// </summary>
	private int mSelectServerIndex;

	/// <summary>
	/// Number of rows to show. It is static, so every instance shares it, and SetObjCount reduces
	/// it in place each time ToGuildAppoint runs.
	/// </summary>
	public static int mCount;

	public void Init()
	{
		// Builds row 0 from the existing Frame/Frame child; BuildMemberObj later uses this object
		// as the source it copies for every further row.
		this.mDragPanel = base.GetComponent<UIDraggablePanel>("Frame");
		this.mMemberAy = new TMemberData[1];
		this.mNameAy = new TextMesh[1];
		this.mLevelAy = new TextMesh[1];
		this.mClassAy = new TextMesh[1];
		this.mLastTimeAy = new TextMesh[1];
		this.mPropertyPicAy = new UIFilledSprite[1];
		this.mSoldierAy = new GameObject[1];
		this.mAppointAy = new TextMesh[1];
		this.mMemberAy[0].Obj = base.FindChild("Frame/Frame").gameObject;
		this.mMemberAy[0].Index = 0;
		// The MItem on the button carries indices that SetContent overwrites per row and
		// AppointEvent reads on click.
		this.mMemberAy[0].Obj.AddComponent<MItem>("MemberBtn").mIdx = 0;
		base.FindChild(this.mMemberAy[0].Obj, "ChatBtn").gameObject.SetActive(false);
		this.mNameAy[0] = this.mMemberAy[0].Obj.GetComponent<TextMesh>("Word_PlayerName");
		this.mLevelAy[0] = this.mMemberAy[0].Obj.GetComponent<TextMesh>("Word_LV");
		this.mClassAy[0] = this.mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Position");
		this.mLastTimeAy[0] = this.mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Rank");
		this.mAppointAy[0] = this.mMemberAy[0].Obj.GetComponent<TextMesh>("MemberBtn/Word");
		TDynamicTextManager.Self.AddFont(this.mNameAy[0]);
		TDynamicTextManager.Self.AddFont(this.mLevelAy[0]);
		TDynamicTextManager.Self.AddFont(this.mClassAy[0]);
		TDynamicTextManager.Self.AddFont(this.mLastTimeAy[0]);
		TDynamicTextManager.Self.AddFont(this.mAppointAy[0]);
		this.mPropertyPicAy[0] = this.mMemberAy[0].Obj.GetComponent<UIFilledSprite>("Mark");
		// Clicking the row button sends AppointEvent to this object with the button's GameObject,
		// which is how AppointEvent reaches its MItem.
		UIButtonMessage uIButtonMessage = this.mMemberAy[0].Obj.AddComponent<UIButtonMessage>("MemberBtn");
		uIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "AppointEvent";
		// Empty holder for the member's monster picture that SetContent fills; BuildMemberObj
		// looks it up by name in copied rows instead of creating another.
		this.mSoldierAy[0] = new GameObject("Soldier");
		this.mSoldierAy[0].transform.parent = this.mMemberAy[0].Obj.transform;
		this.mSoldierAy[0].LocalScale(Vector3.one);
		this.mSoldierAy[0].LocalPostion(new Vector3(-230f, -21f, 0f));
		TextMesh component = this.mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Other");
		component.gameObject.SetActive(false);
	}

	public void Free()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public IEnumerator ToGuildAppoint()
	{
		// Order matters: mCount must be final before BuildMemberObj sizes the rows, and the rows
		// must exist before SetContent writes into them.
		this.SetObjCount();
		this.BuildMemberObj();
		base.gameObject.SetActive(true);
		// Waits until every row, monster picture included, is filled before the UI is registered
		// as current and shown.
		yield return base.StartCoroutine(this.SetContent());
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		// The back button label differs by mode; its first argument matches the name of
		// GuildAppointToGuildConpetence below.
		if (TGuildConpetenceManager.Self.mUI.mAppointMode == TGuildConpetenceUI.eAppointMode.Transfer)
		{
			TMainUIManger.Self.BackBtn("GuildAppointToGuildConpetence", base.gameObject, TUITextManager.Self.GetUIText(200844));
		}
		else
		{
			TMainUIManger.Self.BackBtn("GuildAppointToGuildConpetence", base.gameObject, TUITextManager.Self.GetUIText(200843));
		}
		yield break;
	}

	private void GuildAppointToGuildConpetence()
	{
		// Hides this list and reactivates the competence UI before handing it to RetrunBack with
		// ToGuildConpetence.
		this.UnShow();
		TGuildConpetenceManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildConpetenceManager.Self.mUI.gameObject, "ToGuildConpetence");
	}

	private void BuildMemberObj()
	{
		// With no rows to show, every existing row is hidden and the arrays keep their length.
		if (MGuildAppointUI.mCount == 0)
		{
			for (int i = 0; i < this.mMemberAy.Length; i++)
			{
				this.mMemberAy[i].Obj.SetActive(false);
			}
			return;
		}
		// Grows every per-row array to mCount before new rows are copied into the empty slots.
		if (this.mMemberAy.Length < MGuildAppointUI.mCount)
		{
			this.Resize();
		}
		// Row 0 always exists from Init, so copying starts at 1, and rows that already have an
		// object are reused unchanged. For example, j = 2 places its copy at y = -330 under the
		// drag panel.
		for (int j = 1; j < MGuildAppointUI.mCount; j++)
		{
			if (this.mMemberAy[j].Obj == null)
			{
				this.mMemberAy[j].Obj = GBuild.BuildGameObject(this.mMemberAy[0].Obj);
				this.mMemberAy[j].Obj.transform.parent = this.mDragPanel.transform;
				this.mMemberAy[j].Obj.LocalScale(Vector3.one);
				this.mMemberAy[j].Obj.LocalPostion(new Vector3(0f, (float)(-165 * j), 0f));
				this.mNameAy[j] = this.mMemberAy[j].Obj.GetComponent<TextMesh>("Word_PlayerName");
				this.mLevelAy[j] = this.mMemberAy[j].Obj.GetComponent<TextMesh>("Word_LV");
				this.mClassAy[j] = this.mMemberAy[j].Obj.GetComponent<TextMesh>("Word_Position");
				this.mLastTimeAy[j] = this.mMemberAy[j].Obj.GetComponent<TextMesh>("Word_Rank");
				this.mAppointAy[j] = this.mMemberAy[j].Obj.GetComponent<TextMesh>("MemberBtn/Word");
				TDynamicTextManager.Self.AddFont(this.mNameAy[j]);
				TDynamicTextManager.Self.AddFont(this.mLevelAy[j]);
				TDynamicTextManager.Self.AddFont(this.mClassAy[j]);
				TDynamicTextManager.Self.AddFont(this.mLastTimeAy[j]);
				TDynamicTextManager.Self.AddFont(this.mAppointAy[j]);
				this.mPropertyPicAy[j] = this.mMemberAy[j].Obj.GetComponent<UIFilledSprite>("Mark");
				this.mSoldierAy[j] = base.FindChild(this.mMemberAy[j].Obj, "Soldier").gameObject;
			}
		}
		// Rows beyond mCount are destroyed and the arrays shrunk: with 5 rows and mCount 3, rows 3
		// and 4 are destroyed and the arrays end at length 3.
		bool flag = false;
		for (int k = MGuildAppointUI.mCount; k < this.mMemberAy.Length; k++)
		{
			UnityEngine.Object.Destroy(this.mMemberAy[k].Obj);
			flag = true;
		}
		if (flag)
		{
			this.Resize();
		}
	}

	private void Resize()
	{
		// Sets every per-row array to exactly mCount, growing or truncating it. Growing leaves new
		// slots empty, so BuildMemberObj sees null objects there and copies rows into them.
		Array.Resize<TMemberData>(ref this.mMemberAy, MGuildAppointUI.mCount);
		Array.Resize<TextMesh>(ref this.mNameAy, MGuildAppointUI.mCount);
		Array.Resize<TextMesh>(ref this.mLevelAy, MGuildAppointUI.mCount);
		Array.Resize<TextMesh>(ref this.mClassAy, MGuildAppointUI.mCount);
		Array.Resize<TextMesh>(ref this.mLastTimeAy, MGuildAppointUI.mCount);
		Array.Resize<UIFilledSprite>(ref this.mPropertyPicAy, MGuildAppointUI.mCount);
		Array.Resize<GameObject>(ref this.mSoldierAy, MGuildAppointUI.mCount);
		Array.Resize<TextMesh>(ref this.mLastTimeAy, MGuildAppointUI.mCount);
		Array.Resize<TextMesh>(ref this.mAppointAy, MGuildAppointUI.mCount);
	}

	private IEnumerator SetContent()
	{
		// Count is the next row to fill and i walks GuildData.Member. Members with mPost 1 or
		// mManID 0 advance i without using a row, and filling stops once Count reaches mCount.
		int Count = 0;
		int i = 0;
		while (i < GManData.GuildData.Member.Length)
		{
			if (Count >= MGuildAppointUI.mCount)
			{
				yield break;
			}
			else
			{
				if (GManData.GuildData.Member[i].mPost != 1)
				{
					if (GManData.GuildData.Member[i].mManID != 0)
					{
						this.mNameAy[Count].text = GManData.GuildData.Member[i].mName;
						this.mLevelAy[Count].text = TUITextManager.Self.GetUIText(200162) + ":" + GManData.GuildData.Member[i].mLevel.ToString();
						// Only mPost 2 and 0 set a class text; any other value leaves whatever the
						// row showed before.
						if (GManData.GuildData.Member[i].mPost == 2)
						{
							this.mClassAy[Count].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200860);
						}
						else if (GManData.GuildData.Member[i].mPost == 0)
						{
							this.mClassAy[Count].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200861);
						}
						TimeSpan aTime = GManData.mSeverTime.DotNETDateTime.Subtract(GManData.GuildData.Member[i].mDateTime.DotNETDateTime);
						// One day or more shows whole days. Under one hour shows minutes.
						// Anything else shows hours, so an age of 1 day and 5 hours shows "1" with
						// the days unit.
						if (aTime.Days >= 1)
						{
							this.mLastTimeAy[Count].text = (TUITextManager.Self.GetUIText(200268) + ":" + aTime.Days.ToString() + TUITextManager.Self.GetUIText(10070)).ToHtmlColor("#66ffff");
						}
						else if (aTime.Hours < 1)
						{
							this.mLastTimeAy[Count].text = (TUITextManager.Self.GetUIText(200268) + ":" + aTime.Minutes.ToString() + TUITextManager.Self.GetUIText(200269)).ToHtmlColor("#66ffff");
						}
						else
						{
							this.mLastTimeAy[Count].text = (TUITextManager.Self.GetUIText(200268) + ":" + aTime.Hours.ToString() + TUITextManager.Self.GetUIText(200030)).ToHtmlColor("#66ffff");
						}
						// Transfer mode uses text 200876 for every member; otherwise the button
						// text follows mPost 2 or 0.
						if (TGuildConpetenceManager.Self.mUI.mAppointMode == TGuildConpetenceUI.eAppointMode.Transfer)
						{
							this.mAppointAy[Count].text = TUITextManager.Self.GetUIText(200876);
						}
						else if (GManData.GuildData.Member[i].mPost == 2)
						{
							this.mAppointAy[Count].text = TUITextManager.Self.GetUIText(200874);
						}
						else if (GManData.GuildData.Member[i].mPost == 0)
						{
							this.mAppointAy[Count].text = TUITextManager.Self.GetUIText(200876);
						}
						// Each monster picture is awaited in turn, so the rows are filled one
						// after another.
						if (TSoldierPicManager.Self != null)
						{
							yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierAy[Count], GManData.GuildData.Member[i].mMData.ID, true, true, GManData.GuildData.Member[i].mMData.LV, GManData.GuildData.Member[i].mMData.EDataAy[0].ID, GManData.GuildData.Member[i].mMData.Equip2.ID, GManData.GuildData.Member[i].mMData.FWP, GManData.GuildData.Member[i].mMData.EMK, GManData.GuildData.Member[i].mMData.Mark, GManData.GuildData.Member[i].mMData.Mark2, GManData.GuildData.Member[i].mMData.HpBonus + GManData.GuildData.Member[i].mMData.AtkBonus + GManData.GuildData.Member[i].mMData.RhpBonus));
						}
						// mIdx keeps the member array index and mID the row index; AppointEvent
						// reads both from the clicked button.
						this.mMemberAy[Count].Obj.GetComponent<MItem>("MemberBtn").mIdx = i;
						this.mMemberAy[Count].Obj.GetComponent<MItem>("MemberBtn").mID = Count;
						this.mMemberAy[Count].Index = i;
						// The monster's EME value selects the sprite name from CSystem.mMarkEMEAy,
						// so it must be a valid index into that array.
						int aMarkEme = TFileMonster.Self.mMonster.FindData(GManData.GuildData.Member[i].mMData.ID).EME;
						this.mPropertyPicAy[Count].spriteName = CSystem.mMarkEMEAy[aMarkEme];
						this.mMemberAy[Count].Obj.SetActive(true);
						Count++;
					}
				}
				i++;
			}
		}
		yield break;
	}

	private void AppointEvent(GameObject iObj)
	{
		// mIdx is the member index, and adding one gives the server index; for example, member 4
		// becomes 5.
		this.mSelectServerIndex = iObj.GetComponent<MItem>().mIdx + 1;
		// A member with mPost 1, or one below level 50, gets a message box and nothing is sent.
		if (GManData.GuildData.Member[this.mSelectServerIndex - 1].mPost == 1)
		{
			string uIText = TUITextManager.Self.GetUIText(200896);
			MInfoBox.Self.ShowMessage(uIText, TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		if (GManData.GuildData.Member[this.mSelectServerIndex - 1].mLevel < 50)
		{
			string uIText2 = TUITextManager.Self.GetUIText(200895);
			MInfoBox.Self.ShowMessage(uIText2, TUITextManager.Self.GetUIText(200088), null);
			return;
		}
		// Each confirm box names the member and calls SendMsg when confirmed. Transfer mode uses
		// text 200879; otherwise mPost 2 uses 200878 and mPost 0 uses 200877, and any other post
		// opens no box.
		if (TGuildConpetenceManager.Self.mUI.mAppointMode == TGuildConpetenceUI.eAppointMode.Transfer)
		{
			string textCommand = string.Format(TUITextManager.Self.GetUIText(200879), GManData.GuildData.Member[this.mSelectServerIndex - 1].mName);
			MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, textCommand, new TOnEvent(this.SendMsg), null, false, true, true, string.Empty, null));
		}
		else if (GManData.GuildData.Member[this.mSelectServerIndex - 1].mPost == 2)
		{
			string textCommand2 = string.Format(TUITextManager.Self.GetUIText(200878), GManData.GuildData.Member[this.mSelectServerIndex - 1].mName);
			MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, textCommand2, new TOnEvent(this.SendMsg), null, false, true, true, string.Empty, null));
		}
		else if (GManData.GuildData.Member[this.mSelectServerIndex - 1].mPost == 0)
		{
			string textCommand3 = string.Format(TUITextManager.Self.GetUIText(200877), GManData.GuildData.Member[this.mSelectServerIndex - 1].mName);
			MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, textCommand3, new TOnEvent(this.SendMsg), null, false, true, true, string.Empty, null));
		}
		// Stored for SetClass, which rewrites this row's texts.
		this.mSelectIndex = iObj.GetComponent<MItem>().mID;
	}

	private void SendMsg()
	{
		// Sends message 4 with the server index and a code: 1 in Transfer mode, 2 for a member
		// with mPost 0, otherwise 0. For example, member index 4 with mPost 0 outside Transfer
		// sends (4, 5, 2). The byte cast keeps only the low eight bits of the index.
		if (TGuildConpetenceManager.Self.mUI.mAppointMode == TGuildConpetenceUI.eAppointMode.Transfer)
		{
			GMsgGuild.Send_Guild_Msg(4, (byte)this.mSelectServerIndex, (byte)1);
		}
		else if (GManData.GuildData.Member[this.mSelectServerIndex - 1].mPost == 0)
		{
			GMsgGuild.Send_Guild_Msg(4, (byte)this.mSelectServerIndex, (byte)2);
		}
		else
		{
			GMsgGuild.Send_Guild_Msg(4, (byte)this.mSelectServerIndex, 0);
		}
	}

	public void SetClass()
	{
		// Transfer mode leaves this list for the guild lobby. Otherwise the member's mPost at call
		// time picks the new texts for row mSelectIndex, matching the texts SetContent uses for
		// posts 2 and 0.
		if (TGuildConpetenceManager.Self.mUI.mAppointMode == TGuildConpetenceUI.eAppointMode.Transfer)
		{
			TGuildMainManager.Self.mUI.ToGuildLobby();
			TGuildMainManager.Self.mUI.SetContent();
		}
		else if (GManData.GuildData.Member[this.mSelectServerIndex - 1].mPost == 2)
		{
			this.mAppointAy[this.mSelectIndex].text = TUITextManager.Self.GetUIText(200874);
			this.mClassAy[this.mSelectIndex].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200860);
		}
		else if (GManData.GuildData.Member[this.mSelectServerIndex - 1].mPost == 0)
		{
			this.mAppointAy[this.mSelectIndex].text = TUITextManager.Self.GetUIText(200876);
			this.mClassAy[this.mSelectIndex].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200861);
		}
	}

	private void SetObjCount()
	{
		// Subtracts the number of members with mPost 1 from mCount, since SetContent skips them;
		// for example, mCount 10 with one such member becomes 9. Each call subtracts again.
		int num = 0;
		for (int i = 0; i < GManData.GuildData.Member.Length; i++)
		{
			if (GManData.GuildData.Member[i].mPost == 1)
			{
				num++;
			}
		}
		MGuildAppointUI.mCount -= num;
	}
}
