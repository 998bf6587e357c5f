/*
 * Guild store menu with up to four category buttons. Init labels Frame_1 to Frame_4, gives each a
 * click message and an MItem index from 0 to 3, and hides them all. It then shows only the
 * categories that have rows in the store data, stacked from the top without gaps. A click records
 * the index and opens the lucky bag store in guild store mode for it, building that store's
 * manager on first use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MGuildStoreUI : MBaseUI
{
    int mGuildStoreKindCount;
    int mGuildKind;

    public void Init()
    {
        TextMesh lPacketBoxName = this.GetComponent<TextMesh>( "Frame/Frame_1/Word_TitleName" );
        TDynamicTextManager.Self.AddFont( lPacketBoxName );
        lPacketBoxName.text = TUITextManager.Self.GetUIText(200982).ToHtmlColor( "#FFFF99" );

        TextMesh lSurpriseBoxName = this.GetComponent<TextMesh>( "Frame/Frame_2/Word_TitleName" );
        TDynamicTextManager.Self.AddFont( lSurpriseBoxName );
        lSurpriseBoxName.text = TUITextManager.Self.GetUIText( 200983 ).ToHtmlColor( "#FFFF99" );

        TextMesh lTreasureBoxName = this.GetComponent<TextMesh>( "Frame/Frame_3/Word_TitleName" );
        TDynamicTextManager.Self.AddFont( lTreasureBoxName );
        lTreasureBoxName.text = TUITextManager.Self.GetUIText(200984).ToHtmlColor( "#FFFF99" );

        TextMesh lSelectPacketBoxName = this.GetComponent<TextMesh>( "Frame/Frame_4/Word_TitleName" );
        TDynamicTextManager.Self.AddFont( lSelectPacketBoxName );        
        lSelectPacketBoxName.text = TUITextManager.Self.GetUIText(200981).ToHtmlColor( "#FFFF99" );

        // Four matches the four frames labelled above; the loops use Frame_1 to Frame_4.
        mGuildStoreKindCount = 4;

        for (int i = 0; i < mGuildStoreKindCount; i++)
        {
            UIButtonMessage lBtn = this.AddComponent<UIButtonMessage>("Frame/Frame_" + ( i+1));
            lBtn.trigger = UIButtonMessage.Trigger.OnClick;
            lBtn.target = gameObject;
            lBtn.functionName = "ToLuckyBagStoreEvent";
            // The MItem index is 0-based while CommodityKind is matched against i+1, so index 0
            // stands for kind 1.
            lBtn.AddComponent<MItem>().mIdx = i;
            lBtn.gameObject.SetActive( false );
        }        
        
        int lPos = 0;

        //데이터가 있는 종류만 띄워줌
        for ( int i = 0; i < mGuildStoreKindCount; i++)
        {
            // The inner loop stops at the first matching row. A category with no rows stays
            // hidden.
            for (int j = 0; j < TGuildStoreDataManager.Self.mData.Length; j++)
            {
                if (TGuildStoreDataManager.Self.mData[j].CommodityKind == i + 1)
                {                
                    UIButtonMessage lBtn = this.GetComponent<UIButtonMessage>( "Frame/Frame_"+(i+1) );
                    lBtn.gameObject.SetActive( true );
                    // Y is -320 - lPos*130, with lPos counting only visible buttons. If only kinds
                    // 1 and 3 have data, Frame_1 sits at -320 and Frame_3 at -450.
                    lBtn.LocalPostion( new Vector3( 0, -320 - lPos * 130, 0 ) );
                    ++lPos;
                    break;
                }
            }            
        }
    }

    public void Free()
    {
        Destroy( gameObject );
    }



    public void ToGuildStore()
    {
        // Resets the scroll position each time the store is entered.
        this.GetComponent<UIDraggablePanel>( "Frame" ).ResetPosition();

        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        // The back button calls ToGuildLobby on the guild main screen object, not on this one.
        TMainUIManger.Self.BackBtn( "ToGuildLobby", TGuildMainManager.Self.mUI.gameObject, TUITextManager.Self.GetUIText( (int)eUIText.Guild_MainMenu_4 ) );
    }

    private void ToLuckyBagStoreEvent( GameObject iObj )
    {
        // The index is kept in a field because on the coroutine path OpenLuckyBagStoreUI reads it
        // only after the build finishes.
        mGuildKind = iObj.GetComponent<MItem>().mIdx;        
        if ( TLuckyBagStoreManager.Self == null )
        {
            StartCoroutine(BuildLuckyBagStoreUI());
        }
        else
        {
            OpenLuckyBagStoreUI();            
        }
    }

    private IEnumerator BuildLuckyBagStoreUI()
    {
        TConnectManager.Self.Open();
        yield return StartCoroutine(TLuckyBagStoreManager.Init());
        TConnectManager.Self.Open(false);

        OpenLuckyBagStoreUI();        
    }

    private void OpenLuckyBagStoreUI()
    {
        UnShow();
        TLuckyBagStoreManager.Self.mUI.gameObject.SetActive( true );        
        TLuckyBagStoreManager.Self.mUI.SetGuildStoreMode( mGuildKind );
        TMainUIManger.Self.mUI.RetrunBack( TLuckyBagStoreManager.Self.mUI.gameObject, "ToLuckyBagStore" );         
    }
}
