/*
 * Shows the player's Money, SMoney, MKey and Badge counts as black text. Init caches the four text
 * meshes and registers their fonts, so it must run before SetContent. ShowGuildStoreTitleUI
 * refreshes the values and then shows the bar.
 */
using UnityEngine;

public class MGuildStoreTitleUI : MBaseUI
{
    TextMesh mMoney;
    TextMesh mSMoney;
    TextMesh mKey;
    TextMesh mBadge;

    public void Init()
    {
        mMoney = this.GetComponent<TextMesh>( "Word_Num_1" );
        TDynamicTextManager.Self.AddFont( mMoney );
        mSMoney = this.GetComponent<TextMesh>( "Word_Num_2" );
        TDynamicTextManager.Self.AddFont( mSMoney );
        mKey = this.GetComponent<TextMesh>( "Word_Num_3" );
        TDynamicTextManager.Self.AddFont( mKey );
        mBadge = this.GetComponent<TextMesh>( "Word_Num_4" );
        TDynamicTextManager.Self.AddFont( mBadge );
    }

    public void Free()
    {
        Destroy( gameObject );
    }



    public void ShowGuildStoreTitleUI()
    {
        SetContent();
        Show();
    }

    /// <summary>
    /// Rereads the player values each time it is called, so it can refresh the bar while the bar is
    /// on screen.
    /// </summary>
    public void SetContent()
    {
        mMoney.text = GManData.mPlayer.Money.ToString().ToHtmlColor( "#000000" );
        mSMoney.text = GManData.mPlayer.SMoney.ToString().ToHtmlColor( "#000000" );
        mKey.text = GManData.mPlayer.MKey.ToString().ToHtmlColor( "#000000" );
        mBadge.text = GManData.mPlayer.Badge.ToString().ToHtmlColor( "#000000" );
    }
}
