/*
 * Shows a scrollable list of ranked guilds from TGuildRankManager's UI data, one row per guild.
 * Init prepares row 0 as a template whose LookBtn calls LookEvent. BuildGuildObj clones or trims
 * rows to match the data count, and SetContent fills each row from the data entry at the same
 * index. Clicking a row's LookBtn sends a guild request for that guild.
 */
using System;
using UnityEngine;

public class MGuildAllRankUI:MBaseUI
{
	private GameObject[] mGuildObjAy;
	private UIDraggablePanel mDragPanel;
	
	/// <summary>
	/// The MItem added to LookBtn carries the row index that LookEvent reads. Clones copy this
	/// component, so BuildGuildObj only has to rewrite the index.
	/// </summary>
	public void Init()
	{
		mGuildObjAy = new GameObject[1];
		mGuildObjAy[0] = this.FindChild("Frame/Frame").gameObject;
		mGuildObjAy[0].name = "Frame_0";
		//这里重新注册按钮
		UIButtonMessage zJionScript = mGuildObjAy[0].AddComponent<UIButtonMessage>("JoinBtn");
		zJionScript.gameObject.SetActive(false);
		
		UIButtonMessage zLookScript = mGuildObjAy[0].AddComponent<UIButtonMessage>("LookBtn");
		zLookScript.trigger = UIButtonMessage.Trigger.OnClick;
		zLookScript.target = this.gameObject;
		zLookScript.functionName = "LookEvent";
		zLookScript.AddComponent<MItem>().mIdx = 0;
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
	}
	
	public void Free()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public void ToGuildAllRank()
	{
		BuildGuildObj();
		SetContent();
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("GuildAllRankToGuildRank",gameObject,TUITextManager.Self.GetUIText(200852));
	}
	
	private void GuildAllRankToGuildRank()
	{
		UnShow();
		TGuildRankManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildRankManager.Self.mUI.gameObject,"ToGuildRank");
	}
	
	private void BuildGuildObj()
	{
		if(mGuildObjAy.Length < TGuildRankManager.Self.mUI.mRankGuildData.Count)
		{
			Array.Resize<GameObject>(ref mGuildObjAy,TGuildRankManager.Self.mUI.mRankGuildData.Count);
		}
		
		// Row 0 is the template; each missing row is cloned under the same parent, 165 units below
		// the one before, and its LookBtn index is set to the row number.
		for(int zI = 1;zI<TGuildRankManager.Self.mUI.mRankGuildData.Count;zI++)
		{
			if(mGuildObjAy[zI] == null)
			{
				mGuildObjAy[zI] = GBuild.BuildGameObject(mGuildObjAy[0]);
				mGuildObjAy[zI].transform.parent = mGuildObjAy[0].transform.parent;
				mGuildObjAy[zI].LocalScale(Vector3.one);
				mGuildObjAy[zI].LocalPostion(new Vector3(0f,(float)-165*zI,0f));
				mGuildObjAy[zI].GetComponent<MItem>("LookBtn").mIdx = zI;
				mGuildObjAy[zI].name = "Frame_" + zI;
			}
		}
		
		bool zR = false;
		// Rows past the data count are destroyed, and the array is then trimmed to that count.
		for(int zI = TGuildRankManager.Self.mUI.mRankGuildData.Count;zI<mGuildObjAy.Length;zI++)
		{
			UnityEngine.Object.Destroy(mGuildObjAy[zI]);
			zR = true;
		}
		
		
		if(zR)
		{
			Array.Resize<GameObject>(ref mGuildObjAy,TGuildRankManager.Self.mUI.mRankGuildData.Count);
		}
	}
	
	private void SetContent()
	{
		for(int i = 0;i<mGuildObjAy.Length;i++)
		{
			TextMesh zName = mGuildObjAy[i].GetComponent<TextMesh>("Word_Title");
			TDynamicTextManager.Self.AddFont(zName);
			zName.text = TGuildRankManager.Self.mUI.mRankGuildData[i].Name + "(S:" + TGuildRankManager.Self.mUI.mRankGuildData[i].GSID + ")";
			zName = mGuildObjAy[i].GetComponent<TextMesh>("Word_Num");
			TDynamicTextManager.Self.AddFont(zName);
			zName.text = TUITextManager.Self.GetUIText(200784) + " : " + TGuildRankManager.Self.mUI.mRankGuildData[i].PeopleNumber + " / " + TGuildRankManager.Self.mUI.mRankGuildData[i].MaxPeopleNumber;
			zName = mGuildObjAy[i].GetComponent<TextMesh>("Word_Name");
			TDynamicTextManager.Self.AddFont(zName);
			zName.text = TUITextManager.Self.GetUIText(200782) + " : " +  TGuildRankManager.Self.mUI.mRankGuildData[i].Captain;
			zName = mGuildObjAy[i].GetComponent<TextMesh>("LookBtn/Word");
			TDynamicTextManager.Self.AddFont(zName);
			zName.text = TUITextManager.Self.GetUIText(200798);
			UILabel zLevel = mGuildObjAy[i].GetComponent<UILabel>("Word");
			zLevel.text = "LV." + TGuildRankManager.Self.mUI.mRankGuildData[i].Level;
			// Pads the level to four digits in the sprite name: level 7 gives BadgePic_0007 and
			// level 12 gives BadgePic_0012.
			if(TGuildRankManager.Self.mUI.mRankGuildData[i].Level<10)
			{
				mGuildObjAy[i].GetComponent<UISprite>("Pic").spriteName = "BadgePic_000" + TGuildRankManager.Self.mUI.mRankGuildData[i].Level;
			}
			else
			{
				mGuildObjAy[i].GetComponent<UISprite>("Pic").spriteName = "BadgePic_00" + TGuildRankManager.Self.mUI.mRankGuildData[i].Level;
			}
			mGuildObjAy[i].SetActive(true);
		}
		
		// Dragging is enabled only with more than three guilds.
		if(TGuildRankManager.Self.mUI.mRankGuildData.Count>3)
		{
			mDragPanel.enabled = true;
		}
		else
		{
			mDragPanel.enabled = false;
		}
	}
	
	/// <summary>
	/// Uses the row index stored on the clicked button's MItem, and stores that guild for
	/// MGuildInfoUI before sending the request.
	/// </summary>
	private void LookEvent(GameObject iObj)
	{
		int zIndex = iObj.GetComponent<MItem>().mIdx;
		MGuildInfoUI.mGuildInfoData = TGuildRankManager.Self.mUI.mRankGuildData[zIndex];
		GMsgGuild.Send_Guild_Msg((byte)12,TGuildRankManager.Self.mUI.mRankGuildData[zIndex].ID,TGuildRankManager.Self.mUI.mRankGuildData[zIndex].GSID);
	}
}
