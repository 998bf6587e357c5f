/*
 * Shows the single guild found by a name search and lets the player apply to it or view its
 * details. Init attaches click messages to the join and look buttons, routed by method-name
 * strings, and locks dragging on the frame. ToSearchGuildEnd fills every label from element 0 of
 * the guild screen's search list, so that list must hold an entry before it runs. It then makes
 * this the current screen and points the back button at the search screen. JoinEvent checks the
 * local player's state before sending a join request. LookEvent stores the guild for the info
 * screen and requests its details.
 */
using UnityEngine;

public class MGuildSearchEndUI : MBaseUI
{
    public void Init()
    {
        var lJoinBtn = this.AddComponent<UIButtonMessage>( "Frame/Frame/JoinBtn" );
        lJoinBtn.trigger = UIButtonMessage.Trigger.OnClick;
        lJoinBtn.target = gameObject;
        lJoinBtn.functionName = "JoinEvent";

        var lLookBtn = this.AddComponent<UIButtonMessage>( "Frame/Frame/LookBtn" );
        lLookBtn.trigger = UIButtonMessage.Trigger.OnClick;
        lLookBtn.target = gameObject;
        lLookBtn.functionName = "LookEvent";

        this.GetComponent<UIDraggablePanel>( "Frame" ).enabled = false;
    }

    public void Free()
    {
        Destroy( gameObject );
    }


    public void ToSearchGuildEnd()
    {   
        SetGuildData();

        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        // The back button is given the method name SearchGuildEndToSearchGuild as a string, plus
        // the search button's caption as its label.
        TMainUIManger.Self.BackBtn( "SearchGuildEndToSearchGuild", gameObject, TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eUIIndex.SearchGuild ) );
    }

    private void SearchGuildEndToSearchGuild()
    {
        UnShow();
        TGuildSearchManager.Self.mUI.gameObject.SetActive( true );        
        // Passes the search screen object and its "ToSearchGuild" method name, which is the entry
        // method that shows that screen again.
        TMainUIManger.Self.mUI.RetrunBack( TGuildSearchManager.Self.mUI.gameObject, "ToSearchGuild" );
    }

    private void SetGuildData()
    {            
        var lGuildName = this.GetComponent<TextMesh>( "Frame/Frame/Word_Title" );
        TDynamicTextManager.Self.AddFont( lGuildName );
        // Only element 0 of mSearchGuildData is ever read. The same index is used by every label,
        // by both button handlers and by the badge.
        lGuildName.text = TGuildManager.Self.mUI.mSearchGuildData[0].Name;

        var lGuildPerson = this.GetComponent<TextMesh>( "Frame/Frame/Word_Num" );
        TDynamicTextManager.Self.AddFont( lGuildPerson );
        // Builds text such as "label : 12 / 30" from the current and maximum member counts.
        lGuildPerson.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_NumberOfPeople )
            + " : " + TGuildManager.Self.mUI.mSearchGuildData[0].PeopleNumber.ToString()
            + " / " + TGuildManager.Self.mUI.mSearchGuildData[0].MaxPeopleNumber;

        var lGuildMaster = this.GetComponent<TextMesh>( "Frame/Frame/Word_Name" );
        TDynamicTextManager.Self.AddFont( lGuildMaster );
        lGuildMaster.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_GuildMasterName )
            +" : "+ TGuildManager.Self.mUI.mSearchGuildData[0].Captain;

        var lJoinBtn = this.GetComponent<TextMesh>( "Frame/Frame/JoinBtn/Word" );
        TDynamicTextManager.Self.AddFont( lJoinBtn );
        lJoinBtn.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eGuildBtnInfo.GuildAppliyJion );

        var lLookBtn = this.GetComponent<TextMesh>( "Frame/Frame/LookBtn/Word" );
        TDynamicTextManager.Self.AddFont( lLookBtn );
        lLookBtn.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eGuildBtnInfo.GuildGuildInfo );                             

        var lBadgeLevelText = this.GetComponent<UILabel>("Frame/Frame/Word");
        lBadgeLevelText.text = "LV." + TGuildManager.Self.mUI.mSearchGuildData[0].Level;

        
        // The zero padding keeps the sprite suffix at four digits for levels below 100. Level 7
        // gives BadgePic_0007 and level 12 gives BadgePic_0012.
        if (TGuildManager.Self.mUI.mSearchGuildData[0].Level < 10 ) 
        { 
            var lBadgePic = this.GetComponent<UISprite>( "Frame/Frame/Pic" );            
            lBadgePic.spriteName = "BadgePic_000" + TGuildManager.Self.mUI.mSearchGuildData[0].Level.ToString(); ;            
        }
        else 
        { 
            var lBadgePic = this.GetComponent<UISprite>( "Frame/Frame/Pic" );            
            lBadgePic.spriteName = "BadgePic_00" + TGuildManager.Self.mUI.mSearchGuildData[0].Level.ToString();
        }
    }

    private void JoinEvent( GameObject iObj )
    {
        //가입되어 있다면 return
        if( GManData.mPlayer.Gang.GangID != 0 )
        {
            MInfoBox.Self.ShowMessage( TUITextManager.Self.GetUIText( (int)eUIText.Guild_AlreadyGuildText ), TUITextManager.Self.GetUIText( (int)eUIText.Common_Text_0 + (int)eUITextIdx.Yes ), null );
            return;
        }

        //딜레이 시간이 있다면 return        
        if( GManData.mPlayer.Gang.Delay != 0 )
        {
            // The remaining delay value is inserted into the localized format text through
            // string.Format.
            MInfoBox.Self.ShowMessage( string.Format( TUITextManager.Self.GetUIText( (int)eUIText.Guild_DelayText ), GManData.mPlayer.Gang.Delay ), TUITextManager.Self.GetUIText( (int)eUIText.Common_Text_0 + (int)eUITextIdx.Yes ), null );
            return;
        }

        //가입 신청된 길드면 return
        if( GManData.mPlayer.Gang.ApplyID == TGuildManager.Self.mUI.mSearchGuildData[0].ID )
        {
            MInfoBox.Self.ShowMessage( TUITextManager.Self.GetUIText( (int)eUIText.Guild_AlreadyAppliyText ), TUITextManager.Self.GetUIText( (int)eUIText.Common_Text_0 + (int)eUITextIdx.Yes ), null );
            return;
        }
        
        //길드 가입 가능 레벨이 안되면 return        
        if ( GManData.mPlayer.LV < 15 )
        {
            MInfoBox.Self.ShowMessage( TUITextManager.Self.GetUIText( (int)eUIText.Guild_NotJoinLev ), TUITextManager.Self.GetUIText( (int)eUIText.Common_Text_0 + (int)eUITextIdx.Yes ), null );
            return;
        }

        // Reached only when all four checks pass; the request carries the found guild's ID.
        GMsgGuild.Send_Guild_Msg( (byte)eGuildMsg.Request, TGuildManager.Self.mUI.mSearchGuildData[0].ID );                
    }

    private void LookEvent( GameObject iObj )
    {                
        // The guild record is stored in the static field that MGuildInfoUI reads, before the info
        // request is sent. Because TGuildData is a struct, that field holds a copy of the list
        // entry.
        MGuildInfoUI.mGuildInfoData = TGuildManager.Self.mUI.mSearchGuildData[0];
        //길드 정보 정보 보기
        GMsgGuild.Send_Guild_Msg((byte)eGuildMsg.Info, TGuildManager.Self.mUI.mSearchGuildData[0].ID, (byte)0);
    }    
}
