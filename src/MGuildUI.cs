/*
 * Guild management screen, plus the guild record shared by the guild screens. TGuildData holds one
 * guild's fields. MGuildUI makes a create button and copies it through GBuild.BuildGameObject into
 * join and search buttons, spaced 130 units apart. It owns two lists that other guild screens read
 * through TGuildManager.Self.mUI: mExistGuildData for joining and mSearchGuildData for search
 * results. Create and search open their screens, building each manager by coroutine on first use.
 * The join button only sends a list request; the public ToJoinGuildUI opens the join screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Because this is a struct, reading an element from a list returns a copy. Changing that copy does
/// not change the list entry.
/// </summary>
public struct TGuildData
{
    public ushort ID;
    public byte Level;
    public string Name;    
    public string Captain;
    public byte PeopleNumber;
    public byte MaxPeopleNumber;
    public string Manifesto;
    public int Contribution;
    public byte GSID;
    public TGuildData(ushort iID, byte iLevel, string iName, string iCaptain, byte iPeopleNumber, byte iMaxPeopleNumber, string iManifesto, int iContribution, byte iGSID)
    {
        ID = iID;
        Level = iLevel;
        Name = iName;
        Captain = iCaptain;
        PeopleNumber = iPeopleNumber;
        MaxPeopleNumber = iMaxPeopleNumber;
        Manifesto = iManifesto;
        Contribution = iContribution;
        GSID = iGSID;
    }
}

public class MGuildUI : MBaseUI
{
    public List<TGuildData> mExistGuildData;
    public List<TGuildData> mSearchGuildData;
    
    public void Init()
    {
        UIButtonMessage lCreateGuildBtn = this.AddComponent<UIButtonMessage>( "Frame/Frame" );
        lCreateGuildBtn.trigger = UIButtonMessage.Trigger.OnClick;
        lCreateGuildBtn.target = gameObject;
        lCreateGuildBtn.functionName = "CreateGuildEvent";

        TextMesh lCreateGuild = lCreateGuildBtn.GetComponent<TextMesh>( "Word_TitleName" );
        TDynamicTextManager.Self.AddFont( lCreateGuild );
        lCreateGuild.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eGuildBtnInfo.Guild_CreateGuild ).ToHtmlColor( "#ffff99" );

        //데이터 없으므로 꺼줌
        lCreateGuildBtn.FindChild( "NumFrame" ).gameObject.SetActive( false );
        lCreateGuildBtn.FindChild( "Word_Num" ).gameObject.SetActive( false );

        //추가 버튼
        UIButtonMessage lJoinGuildBtn = GBuild.BuildGameObject(lCreateGuildBtn.gameObject).GetComponent<UIButtonMessage>();
        lJoinGuildBtn.transform.parent = lCreateGuildBtn.transform.parent;
        lJoinGuildBtn.LocalScale( Vector3.one );
        lJoinGuildBtn.LocalPostion( new Vector3( 0, -130f, 0 ) );
        lJoinGuildBtn.trigger = UIButtonMessage.Trigger.OnClick;
        lJoinGuildBtn.target = gameObject;
        lJoinGuildBtn.functionName = "JoinGuildEvent";

        TextMesh lJoinGuild = lJoinGuildBtn.GetComponent<TextMesh>( "Word_TitleName" );
        TDynamicTextManager.Self.AddFont( lJoinGuild );
        lJoinGuild.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eGuildBtnInfo.Guild_JoinGuild ).ToHtmlColor( "#ffff99" );

        //길드 검색 버튼
        UIButtonMessage lSearchGuildBtn = GBuild.BuildGameObject(lCreateGuildBtn.gameObject).GetComponent<UIButtonMessage>();
        lSearchGuildBtn.transform.parent = lCreateGuildBtn.transform.parent;    
        lSearchGuildBtn.LocalScale( Vector3.one );
        lSearchGuildBtn.LocalPostion( new Vector3( 0, -260, 0 ) );
        lSearchGuildBtn.trigger = UIButtonMessage.Trigger.OnClick;
        lSearchGuildBtn.target = gameObject;
        lSearchGuildBtn.functionName = "SearchGuildEvent";

        TextMesh lSearchGuild = lSearchGuildBtn.GetComponent<TextMesh>( "Word_TitleName" );
        TDynamicTextManager.Self.AddFont( lSearchGuild );
        lSearchGuild.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName +(int)eGuildBtnInfo.Guild_SearchGuild ).ToHtmlColor( "#ffff99" );

        // Dragging is disabled so the three buttons stay fixed.
        this.GetComponent<UIDraggablePanel>( "Frame" ).enabled = false;

        // Both lists are created here. Other guild screens index into them, so this Init must run
        // before those screens do.
        mExistGuildData = new List<TGuildData>();
        mSearchGuildData = new List<TGuildData>();                
    }

    public void Free()
    {
        Destroy( gameObject );
    }


#region 길드 관리 이벤트 함수        
    public void ToGuild()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        // The back button calls GuildToLobby, which returns to the lobby.
        TMainUIManger.Self.BackBtn( "GuildToLobby", gameObject, TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eGuildBtnInfo.Guild_Management ) );
    }

    private void GuildToLobby()
    {
        TMainUIManger.Self.mUI.ToLobby();
    }
#endregion

#region 길드 생성 버튼 이벤트 함수
    private void CreateGuildEvent()
    {
        // A null manager means the create screen has not been built yet.
        if ( TGuildCreateManager.Self == null )
        {
            StartCoroutine(BuildCreateGuildUI());
        }
        else
        {            
            ShowHintInfoBox();
        }
    }

    private IEnumerator BuildCreateGuildUI()
    {
        TConnectManager.Self.Open();
        yield return StartCoroutine(TGuildCreateManager.Init());
        TConnectManager.Self.Open(false);

        ShowHintInfoBox();        
    }

    private void ShowHintInfoBox()
    {
        // Shows a two-button confirmation box. OpenCreateGuildUI is passed as its event, so the
        // create screen opens only through this box.
        MInfoBox.Self.ShowBox( new TInfoBoxData( eBoxType.TwoBtn,
            TUITextManager.Self.GetUIText( 100001 ),
            TUITextManager.Self.GetUIText( 100002 ),
            TUITextManager.Self.GetUIText( 200776 ),
            TUITextManager.Self.GetUIText( 200777 ),
            new TOnEvent(OpenCreateGuildUI), null, true, true, false, string.Empty, null ) );
    }

    private void OpenCreateGuildUI()
    {        
        UnShow();
        TGuildCreateManager.Self.mUI.gameObject.SetActive( true );         
        TMainUIManger.Self.mUI.RetrunBack( TGuildCreateManager.Self.mUI.gameObject, "ToCreateGuild" );    
    }
#endregion

#region  길드 가입 버튼 이벤트 함수    
    private void JoinGuildEvent()
    {        
        // Sets mListKind to 1 before requesting the guild list, just as SearchEvent sets 3 before
        // a search.
        GMsgGuild.mListKind = 1;
        GMsgGuild.Send_Guild_Msg((byte)eGuildMsg.List);        
    }

    public void ToJoinGuildUI()
    {
        if (TGuildJoinManager.Self == null)
        {
            StartCoroutine(BuildJoinGuildUI());
        }
        else
        {
            OpenJoinGuildUI();
        }
    }

    private IEnumerator BuildJoinGuildUI()
    {
        TConnectManager.Self.Open();
        yield return StartCoroutine(TGuildJoinManager.Init());
        TConnectManager.Self.Open(false);

        OpenJoinGuildUI();
    }

    private void OpenJoinGuildUI()
    {
        // Stops if the manager is still null after building.
        if( TGuildJoinManager.Self == null )
            return;

        // With no guilds listed, a not-exist message is shown and this screen stays open.
        if ( TGuildManager.Self.mUI.mExistGuildData.Count == 0 )
        {
            MInfoBox.Self.ShowMessage( TUITextManager.Self.GetUIText( (int)eUIText.Guild_NotExist ), string.Empty, null );
            return;
        }

        UnShow();
        TGuildJoinManager.Self.mUI.gameObject.SetActive( true );        
        TMainUIManger.Self.mUI.RetrunBack( TGuildJoinManager.Self.mUI.gameObject, "ToJoinGuild" );
    } 
#endregion

#region  길드 검색 버튼 이벤트 함수    
    private void SearchGuildEvent()
    {
        if (TGuildSearchManager.Self == null)
        {            
            StartCoroutine(BuildSearchGuildUI());
        }
        else
        {
            OpenSearchGuildUI();            
        }
    }

    private IEnumerator BuildSearchGuildUI()
    {
        TConnectManager.Self.Open();
        yield return StartCoroutine(TGuildSearchManager.Init());
        TConnectManager.Self.Open(false);

        OpenSearchGuildUI();        
    }

    private void OpenSearchGuildUI()
    {
        // Unlike the join path, nothing is checked here; the search screen opens directly.
        UnShow();
        TGuildSearchManager.Self.mUI.gameObject.SetActive( true );        
        TMainUIManger.Self.mUI.RetrunBack( TGuildSearchManager.Self.mUI.gameObject, "ToSearchGuild" );
    }
    #endregion
}
