/*
 * Runs the guild name search screen. Init sets the labels, hooks the search button and places the
 * text mesh that mirrors the input field. Each frame, Update filters the typed text, trims it to
 * the length limit and echoes it with a blinking cursor. SearchEvent sends the search request.
 * ToSearchGuildEndUI builds the result screen's manager on first use, then OpenSearchGuildEndUI
 * either shows that screen or reports that no guild was found.
 */
using UnityEngine;
using System.Collections;

public class MGuildSearchUI : MBaseUI
{
    /// <summary>
    /// The limit is measured with GetBig5Len, not with the string's character count.
    /// </summary>
    const int MAX_NAME_COUNT = 16;
    UIInput mNameInput;
    TextMesh mNameInputText;
    float mCursorBlinkTime;
    
    public void Init()
    {
        var lSearchGuildBtn = this.AddComponent<UIButtonMessage>( "SearchBtn" );
        lSearchGuildBtn.trigger = UIButtonMessage.Trigger.OnClick;
        lSearchGuildBtn.target = gameObject;
        lSearchGuildBtn.functionName = "SearchEvent";

        var lTitle = this.GetComponent<TextMesh>( "Word_Title" );
        TDynamicTextManager.Self.AddFont( lTitle );
        lTitle.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eUIIndex.SearchGuild ).ToHtmlColor( "#000000" );

        var lHintText = this.GetComponent<TextMesh>( "Word_1" );
        TDynamicTextManager.Self.AddFont( lHintText );
        lHintText.text = TUITextManager.Self.GetUIText( (int)eUIText.Guild_HintInputText );        

        var lSearchResult = this.GetComponent<TextMesh>( "SearchBtn/Word" );
        TDynamicTextManager.Self.AddFont( lSearchResult );
        lSearchResult.text = TUITextManager.Self.GetUIText((int)eUIText.Search);

        mNameInput = this.GetComponent<UIInput>( "InputInfo" );
        mNameInputText = mNameInput.GetComponent<TextMesh>( "Word" );
        mNameInputText.text = string.Empty;
        TDynamicTextManager.Self.AddFont( mNameInputText );
        mNameInputText.anchor = TextAnchor.MiddleLeft;
        mNameInputText.gameObject.LocalPostion( new Vector3( 15, -25.56378f, 0 ) );

        // A label is created as a child of the input and placed far outside the visible area; it
        // is kept only in this local variable.
        UILabel mCursor = new GameObject("InputLabel").AddComponent<UILabel>();
        mCursor.transform.parent = mNameInput.transform;
        mCursor.LocalScale( new Vector3( 50f, 50f, 1f ) );
        mCursor.LocalPostion( new Vector3( 10000, 10000, 0 ) );
        mCursorBlinkTime = 0f;
    }

    public void Free()
    {
        Destroy( gameObject );
    }

    void Update()
    {
        // Update can run before Init has set these fields, so it does nothing until both exist.
        if( mNameInput == null || mNameInputText == null )
            return;

        string lText = string.Empty;

        lText = mNameInput.text.FilterIllegal();

        
        // When the filtered text is too long, the input's own text is trimmed as well, so further
        // typing starts from the trimmed value.
        if( lText.GetBig5Len() > MAX_NAME_COUNT )
        {
            //길이가 넘어가면 잘라줌
            lText = lText.Copy( MAX_NAME_COUNT );
            mNameInput.text = lText;
        }

        // The timer cycles from -0.5 to 0.5, and the cursor is shown while it is 0 or more.
        // Starting at 0, it shows for about 0.5 s, resets to -0.5, and hides for about 0.5 s.
        mCursorBlinkTime += Time.deltaTime;
        if ( mCursorBlinkTime > 0.5f )
            mCursorBlinkTime = -0.5f;        
        if ( mNameInput.selected && mCursorBlinkTime >= 0f )
            lText += "|";        

        mNameInputText.text = lText.ToHtmlColor( "#000000" );
    }

    public void ToSearchGuild()
    {        
        // Clears the previous query each time the screen is entered.
        mNameInput.text = string.Empty;

        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        TMainUIManger.Self.BackBtn( "SearchGuildToGuild", gameObject, TUITextManager.Self.GetUIText( (int)eUIText.Guild_BtnName + (int)eUIIndex.SearchGuild ) );
    }

    private void SearchGuildToGuild()
    {
        UnShow();
        TGuildManager.Self.mUI.gameObject.SetActive( true );
        TMainUIManger.Self.mUI.RetrunBack( TGuildManager.Self.mUI.gameObject , "ToGuild" );
    }

    private void SearchEvent()
    {
        // Only an empty field is rejected. The raw input text, not the filtered display text, is
        // sent.
        if (mNameInput.text == string.Empty)
        {
            MInfoBox.Self.ShowMessage( TUITextManager.Self.GetUIText( (int)eUIText.Guild_NotInputText ), TUITextManager.Self.GetUIText( (int)eUIText.Common_Text_0 + (int)eUITextIdx.Yes ), null );
            return;
        }

        // mListKind is set to 3 before sending, just as the join button in MGuildUI sets it to 1
        // before its list request.
        GMsgGuild.mListKind = 3;
        GMsgGuild.Send_Guild_Msg((byte)eGuildMsg.Search, mNameInput.text);        
    }

    public void ToSearchGuildEndUI()
    {
        if (TGuildSearchEndManager.Self == null)
        {            
            // On first use the manager is null. The coroutine brackets its Init with Open() and
            // Open(false), then opens the screen.
            StartCoroutine(BuildSearchGuildEndUI());            
        }
        else
        {
            OpenSearchGuildEndUI();
        }
    }

    private IEnumerator BuildSearchGuildEndUI()
    {
        TConnectManager.Self.Open();
        yield return StartCoroutine(TGuildSearchEndManager.Init());
        TConnectManager.Self.Open(false);
        
        OpenSearchGuildEndUI();
    }

    private void OpenSearchGuildEndUI()
    {
        // Stops if the manager is still null after building.
        if( TGuildSearchEndManager.Self == null )
            return;

        // An empty result list shows a not-exist message and leaves the search screen in place.
        if (TGuildManager.Self.mUI.mSearchGuildData.Count == 0)
        {
            MInfoBox.Self.ShowMessage( TUITextManager.Self.GetUIText( (int)eUIText.Guild_NotExist ), string.Empty, null );
            return;
        }

        UnShow();
        TGuildSearchEndManager.Self.mUI.gameObject.SetActive( true );
        TMainUIManger.Self.mUI.RetrunBack( TGuildSearchEndManager.Self.mUI.gameObject, "ToSearchGuildEnd" );
    }
}
