/*
 * Builds and runs the guild management menu, a vertical list of clickable rows whose number and
 * actions depend on the player's post in the guild. Init wires the first row as a template.
 * ToGuildManage then sizes the row list for the player's post, clones or destroys rows to match,
 * and labels each row with a click handler name. Each handler either sends a guild message or
 * lazily initialises another screen's manager behind a connecting overlay, hides this menu and
 * registers the new screen for back navigation.
 */
using UnityEngine; 
using System; 
using System.Collections; 
using System.Collections.Generic; 

public class MGuildManageUI : MBaseUI
{ 	
	private UIDraggablePanel mDragPanel; 	
	/// <summary>
	/// Row count for the current player: 6 for post 1, 4 for post 2, 1 otherwise. It is static, so
	/// every instance shares it and it keeps its last value between openings.
	/// </summary>
	public static int mCount; 	
	/// <summary>
	/// Slot 0 is the row found under "Frame/Frame" in Init. Every other slot is a clone of it made
	/// in BuildObj, so the array length tracks mCount after each BuildObj.
	/// </summary>
	private UIButtonMessage[] mBtnEventAy; 
	private UILabel mRecruitNum; 
	private UISlicedSprite mNumBackground; 

	#region Init/Free
	/// <summary>
	/// Must run before ToGuildManage, because BuildObj clones mBtnEventAy[0] and reparents clones
	/// under mDragPanel. Clicks on the template are sent to this object, and the recruit badge is
	/// hidden until SetRecruitNumber decides otherwise.
	/// </summary>
	public void Init()
	{
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame"); 
		
		mBtnEventAy = new UIButtonMessage[1]; 
		mBtnEventAy[0] = this.AddComponent<UIButtonMessage>("Frame/Frame"); 
		mBtnEventAy[0].trigger = UIButtonMessage.Trigger.OnClick; 
		mBtnEventAy[0].target = gameObject; 
		
		mBtnEventAy[0].GetComponent<UISlicedSprite>("NumFrame").gameObject.SetActive(false);
		mBtnEventAy[0].GetComponent<UILabel>("Word_Num").gameObject.SetActive(false);
	}
	
	public void Free()
	{ 
		GameObject.Destroy(gameObject); 
	}
	#endregion

	public void ToGuildManage()
	{
		BuildObj();
		SetContent();

		// Registers this menu as the current UI before showing it, then points the shared back
		// button at BackEvent, which returns to the guild organise screen.
		TMainUIManger.Self.mUI.mNowUI = this; 
		Show(); 
		
		TMainUIManger.Self.BackBtn("BackEvent", 
		                           gameObject, 
		                           TUITextManager.Self.GetUIText(200821)); 
	}
	
	public void BackEvent()
	{
		UnShow(); 
		TGuildOrganizeManager.Self.mUI.ToGuildOrganize(); 
	}

	#region UI BuildObj/SetContent
	private void BuildObj()
	{
		// Finds the player's own entry in the member list and maps its post to a row count. If no
		// entry matches, mCount is left unchanged from the previous call.
		for(int num = 0; num < GManData.GuildData.Member.Length; num++)
		{
			if(GManData.GuildData.Member[num].mManID == GManData.mPlayer.ManID)
			{
				if(GManData.GuildData.Member[num].mPost == 1)
				{
					mCount = 6;
					break;
				}
				else if(GManData.GuildData.Member[num].mPost == 2)
				{
					mCount = 4;
					break;
				}
				
				mCount = 1;
				break;
			}
		}
		// Grows the array with null slots so the next loop can fill them. Existing rows are kept,
		// so reopening with the same post creates nothing new.
		if(mBtnEventAy.Length < mCount) 
		{
			Array.Resize<UIButtonMessage>(ref mBtnEventAy,
			                              mCount);
		}
		
		for(int num = 1; num < mCount; num++)
		{
			if(mBtnEventAy[num] == null)
			{
				// Clones the template row and stacks it 130 units below the previous one. For
				// example, row 3 sits at y = -390 under the drag panel.
				mBtnEventAy[num] = GBuild.BuildGameObject(mBtnEventAy[0].gameObject).GetComponent<UIButtonMessage>(); 
				mBtnEventAy[num].transform.parent = mDragPanel.transform; 
				
				mBtnEventAy[num].LocalScale(Vector3.one); 
				mBtnEventAy[num].LocalPostion(new Vector3(0f, 
				                                          -130 * num, 
				                                          0f)); 
				
				mBtnEventAy[num].gameObject.name = "Frame_" + num; 
			}
		}
		
		bool flag = false; 
		// Rows beyond mCount are destroyed before the array is shrunk, because Array.Resize alone
		// would drop the references and leave those rows on screen. For example, going from 6 rows
		// to 4 destroys rows 4 and 5.
		for(int num = mCount; num < mBtnEventAy.Length; num++)
		{
			GameObject.Destroy(mBtnEventAy[num].gameObject); 
			flag = true; 
		}
		
		if(flag)
		{
			Array.Resize<UIButtonMessage>(ref mBtnEventAy, 
			                              mCount); 
		}
		
		SetDragState(); 
	}
	
	
	/// <summary>
	/// Dragging is turned on only when there are more than four rows, which with the counts from
	/// BuildObj means only the six-row post 1 list. The object is activated before ResetPosition so
	/// the panel is reset while active.
	/// </summary>
	private void SetDragState()
	{
		if(mCount > 4)
		{
			mDragPanel.enabled = true; 
		}
		else
		{
			mDragPanel.enabled = false; 
		}
		
		gameObject.SetActive(true); 
		
		mDragPanel.ResetPosition(); 
	}
	
	
	/// <summary>
	/// Sets each row's functionName, the method the UIButtonMessage invokes on this object when the
	/// row is clicked, and its title text, which uses the colour #ffff99. Every row's count badge
	/// is hidden first; only the recruit row may turn it back on. Any mCount other than 6 or 4
	/// takes the single leave-guild layout for each row.
	/// </summary>
	private void SetContent()
	{
		TextMesh titleMesh;
		
		for(int num = 0; num < mCount; num++)
		{
			mBtnEventAy[num].GetComponent<UISlicedSprite>("NumFrame").gameObject.SetActive(false); 
			mBtnEventAy[num].GetComponent<UILabel>("Word_Num").gameObject.SetActive(false); 
			
			if(mCount == 6)
			{
				if(num == 0)
				{
					mBtnEventAy[num].functionName = "BillboardEvent"; 
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200862).ToHtmlColor("#ffff99"); 
				}
				else if(num == 1)
				{
					mBtnEventAy[num].functionName = "CompetenceEvent";
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200839).ToHtmlColor("#ffff99"); 
				}
				else if(num == 2)
				{
					mBtnEventAy[num].functionName = "RecruitMemberEvent";
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					// The recruit row keeps references to its own badge label and frame, so
					// SetRecruitNumber updates the badge on this row only.
					titleMesh.text = TUITextManager.Self.GetUIText(200840).ToHtmlColor("#ffff99"); ;
					
					mRecruitNum = mBtnEventAy[num].GetComponent<UILabel>("Word_Num"); 
					mNumBackground = mBtnEventAy[num].GetComponent<UISlicedSprite>("NumFrame"); 
					SetRecruitNumber();
					
				}
				else if(num == 3)
				{
					mBtnEventAy[num].functionName = "DeleteMemberEvent"; 
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200841).ToHtmlColor("#ffff99"); 
				}
				else if(num == 4)
				{
					mBtnEventAy[num].functionName = "DismissGuildEvent"; 
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200842).ToHtmlColor("#ffff99"); 
				}
				else if(num == 5)
				{
					mBtnEventAy[num].functionName = "GuildManifestoEvent";
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200863).ToHtmlColor("#ffff99"); 
				}
			}
			else if(mCount == 4)
			{
				if(num == 0)
				{
					mBtnEventAy[num].functionName = "BillboardEvent";
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200862).ToHtmlColor("#ffff99"); 
				}
				else if(num == 1)
				{
					mBtnEventAy[num].functionName = "RecruitMemberEvent"; 
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200840).ToHtmlColor("#ffff99"); 
					
					mRecruitNum = mBtnEventAy[num].GetComponent<UILabel>("Word_Num");
					mNumBackground = mBtnEventAy[num].GetComponent<UISlicedSprite>("NumFrame"); 
					SetRecruitNumber();
				}
				else if(num == 2)
				{
					mBtnEventAy[num].functionName = "DeleteMemberEvent"; 
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200841).ToHtmlColor("#ffff99"); 
				}
				else if(num == 4)
				{
					mBtnEventAy[num].functionName = "LeaveGuildEvent";
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200838).ToHtmlColor("#ffff99"); 
				}
				else if(num == 3)
				{
					mBtnEventAy[num].functionName = "GuildManifestoEvent";
					titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName");
					TDynamicTextManager.Self.AddFont(titleMesh); 
					titleMesh.text = TUITextManager.Self.GetUIText(200863).ToHtmlColor("#ffff99"); 
				}
			}
			else
			{
				mBtnEventAy[num].functionName = "LeaveGuildEvent"; 
				titleMesh = mBtnEventAy[num].GetComponent<TextMesh>("Word_TitleName"); 
				TDynamicTextManager.Self.AddFont(titleMesh); 
				titleMesh.text = TUITextManager.Self.GetUIText(200838).ToHtmlColor("#ffff99"); 
			}
		}
	}
	#endregion

	#region 離開公會
	/// <summary>
	/// Asks for confirmation in a two-button box. Only the OK callback sends the leave request,
	/// guild message 8.
	/// </summary>
	private void LeaveGuildEvent()
	{
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, 
		                                      TUITextManager.Self.GetUIText(100001), 
		                                      TUITextManager.Self.GetUIText(100002),
		                                      string.Empty,
		                                      TUITextManager.Self.GetUIText(200882), 
		                                      OkEvent));
	}
	
	private void OkEvent()
	{ 
		GMsgGuild.Send_Guild_Msg(8); 
	}
	#endregion

	#region 公告欄
	private void BillboardEvent()
	{ 
		// The billboard screen reads this static mode, so it is set before ToGuildBillboard is
		// called. If TGuildMainManager.Self is null, the mode is still set but nothing opens.
		MGuildBillboardUI.mBillboardMode = eBillboardMode.BillboardEdit; 
		
		if(TGuildMainManager.Self != null)
		{
			TGuildMainManager.Self.mUI.ToGuildBillboard(); 
		}
	}
	#endregion

	#region 任免
	private void CompetenceEvent()
	{
		// The member screen reads this mode as Appoint. The delete path sets it to Delete, so
		// whichever path ran last decides the mode.
		MGuildMemberUI.mMemberMode = eMemberMode.Appoint; 
		
		if(TGuildConpetenceManager.Self == null)
		{
			this.StartCoroutine(BuildGuildConpetenceUI()); 
		}
		else
		{
			OpenGuildConpetenceUI(); 
		}
	}
	
	
	/// <summary>
	/// Shows the connecting overlay while the competence manager initialises, then hides the
	/// overlay and opens the screen. The screen is only opened after the yielded Init coroutine
	/// finishes.
	/// </summary>
	private IEnumerator BuildGuildConpetenceUI()
	{
		TConnectManager.Self.Open(true, 
		                          1); 
		
		yield return this.StartCoroutine(TGuildConpetenceManager.Init()); 
		
		TConnectManager.Self.Open(false, 
		                          1); 
		
		OpenGuildConpetenceUI(); 
	}
	
	private void OpenGuildConpetenceUI()
	{
		// Hides this menu, activates the target screen, and registers it with RetrunBack under the
		// method name "ToGuildConpetence".
		UnShow(); 
		
		TGuildConpetenceManager.Self.mUI.gameObject.SetActive(true); 
		
		TMainUIManger.Self.mUI.RetrunBack(TGuildConpetenceManager.Self.mUI.gameObject, 
		                                 "ToGuildConpetence"); 
	}
	#endregion

	#region 招募會員
	private void RecruitMemberEvent()
	{ 
		// Only sends guild message 15. The recruit screen is opened separately through
		// ToRecruitMemberUI.
		GMsgGuild.Send_Guild_Msg(15); 
	}
	
	/// <summary>
	/// Builds the recruit manager on first use with the same overlay-then-open sequence as the
	/// other screens; afterwards it opens the existing instance directly.
	/// </summary>
	public void ToRecruitMemberUI()
	{
		if(TRecruitMemberManager.Self == null)
		{
			this.StartCoroutine(BuildRecruitMemberUI()); 
		}
		else
		{
			OpenRecruitMemberUI(); 
		}
	}	
	
	private IEnumerator BuildRecruitMemberUI()
	{
		TConnectManager.Self.Open(true, 
		                          1); 
		
		yield return this.StartCoroutine(TRecruitMemberManager.Init()); 
		
		TConnectManager.Self.Open(false, 
		                          1); 
		
		OpenRecruitMemberUI(); 
	}
	
	private void OpenRecruitMemberUI()
	{
		UnShow(); 
		
		TRecruitMemberManager.Self.mUI.gameObject.SetActive(true); 
		
		TMainUIManger.Self.mUI.RetrunBack(TRecruitMemberManager.Self.mUI.gameObject, 
		                                  "ToRecruitMember"); 
	}
	#endregion

	#region 逐出成員
	private void DeleteMemberEvent()
	{ 
		// The mode is set before guild message 14 is sent, so the member screen already sees
		// Delete when it is used for removal.
		MGuildMemberUI.mMemberMode = eMemberMode.Delete; 
		GMsgGuild.Send_Guild_Msg(14); 
	}
	
	/// <summary>
	/// Public entry that opens the delete-member screen, creating its manager first if
	/// TDeleteMemberManager.Self is still null.
	/// </summary>
	public void ToDeleteMemberUI()
	{
		if(TDeleteMemberManager.Self == null)
		{
			this.StartCoroutine(BuildDeleteMemberUI()); 
		}
		else
		{
			OpenDeleteMemberUI(); 
		}
	}
	
	private IEnumerator BuildDeleteMemberUI()
	{
		TConnectManager.Self.Open(true, 
		                          1); 
		
		yield return this.StartCoroutine(TDeleteMemberManager.Init()); 
		
		TConnectManager.Self.Open(false, 
		                          1); 
		
		OpenDeleteMemberUI(); 
	}
	
	private void OpenDeleteMemberUI()
	{
		UnShow(); 
		
		TDeleteMemberManager.Self.mUI.gameObject.SetActive(true); 
		
		TMainUIManger.Self.mUI.RetrunBack(TDeleteMemberManager.Self.mUI.gameObject, 
		                                  "ToDeleteMember"); 
	}
	#endregion

	#region 解散公會
	/// <summary>
	/// Unlike the recruit and delete rows, dismissing sends no message first. It goes straight to
	/// the dismiss screen and creates its manager only when TDeleteMemberManager-style lazy set-up
	/// is needed, that is when TGuildDismissManager.Self is null.
	/// </summary>
	private void DismissGuildEvent()
	{
		if(TGuildDismissManager.Self == null)
		{
			this.StartCoroutine(BuildGuildDismissUI()); 
		}
		else
		{
			OpenGuildDismissUI(); 
		}
	}
	
	private IEnumerator BuildGuildDismissUI()
	{
		TConnectManager.Self.Open(true,
		                          1); 
		
		yield return this.StartCoroutine(TGuildDismissManager.Init()); 
		
		TConnectManager.Self.Open(false, 
		                          1); 
		
		OpenGuildDismissUI();
	}
	
	private void OpenGuildDismissUI()
	{
		UnShow();
		
		TGuildDismissManager.Self.mUI.gameObject.SetActive(true);
		
		TMainUIManger.Self.mUI.RetrunBack(TGuildDismissManager.Self.mUI.gameObject, 
		                                  "ToGuildDismiss"); 
	}
	#endregion

	#region 公會宣言

	private void GuildManifestoEvent()
	{
		// Uses the same billboard screen as BillboardEvent but in Manifesto mode, so the only
		// difference between the two rows is this static mode value.
		MGuildBillboardUI.mBillboardMode = eBillboardMode.Manifesto; 
		
		if(TGuildMainManager.Self != null)
		{
			TGuildMainManager.Self.mUI.ToGuildBillboard(); 
		}
	}
	#endregion

	#region 入會申請數字
	/// <summary>
	/// Writes the pending application count into the badge, then shows the label and its frame only
	/// when the count is non-zero. A count of 0 hides both, so an empty badge is never shown.
	/// </summary>
	private void SetRecruitNumber()
	{ 

		mRecruitNum.text = GManData.GetGuildRecruitCount().ToString(); 
		
		if(GManData.GetGuildRecruitCount() == 0)
		{
			 mRecruitNum.gameObject.SetActive(false); 
			 mNumBackground.gameObject.SetActive(false); 
		}
		else
		{
			mRecruitNum.gameObject.SetActive(true); 
			mNumBackground.gameObject.SetActive(true); 
		}
	}
	#endregion
}
