/*
 * Shows a read-only detail panel for one guild, with its values taken from the static
 * mGuildInfoData. Init wires the back button and fills the fixed titles once. ToGuildInfo fills
 * the guild fields from mGuildInfoData, turns the black frame on and shows the panel, and
 * BackEvent undoes both. The join list assigns mGuildInfoData before it asks for the detail, so
 * the field must hold a guild before ToGuildInfo runs.
 */
using UnityEngine;

public class MGuildInfoUI : MBaseUI
{
    /// <summary>
    /// This field is shared by all instances, and SetContent reads it without a check, so it must
    /// be assigned before ToGuildInfo is called.
    /// </summary>
    static public TGuildData mGuildInfoData;

    public MGuildInfoUI()
    {
    }

    // Use this for initialization
    public void Init()
    {
        // Clicking BackBtn calls BackEvent on this object by name, so renaming that method breaks
        // the button.
        UIButtonMessage tButton = this.AddComponent<UIButtonMessage>("BackBtn");
        tButton.trigger = UIButtonMessage.Trigger.OnClick;
        tButton.target = gameObject;
        tButton.functionName = "BackEvent";
        
        TextMesh tWord = this.GetComponent<TextMesh>("BackBtn/Word");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = TUITextManager.Self.GetUIText( 10009 );

        tWord = this.GetComponent<TextMesh>("Word_Title_1");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = TUITextManager.Self.GetUIText( 200781 ).ToHtmlColor("#000000");

        tWord = this.GetComponent<TextMesh>("Word_Title_2");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = TUITextManager.Self.GetUIText( 200786 ).ToHtmlColor("#000000");

    }

    //刪除
    public void    Free()
    {
        Destroy(gameObject);
    }

    public void    ToGuildInfo()
    {
        // The content is filled before the panel is activated, so the panel does not appear with
        // the previous guild's values.
        SetContent();
        TMainUIManger.Self.mUI.SetBlackFrame(true);
        gameObject.SetActive(true);
    }

    private void    SetContent()
    {
        TextMesh tWord = this.GetComponent<TextMesh>("Word_Name");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = mGuildInfoData.Name.ToHtmlColor("#000000");

        tWord = this.GetComponent<TextMesh>("Word_ID");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = (TUITextManager.Self.GetUIText( 200787 ) + ":" + mGuildInfoData.ID).ToHtmlColor("#000000");

        tWord = this.GetComponent<TextMesh>("Word_Leader");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = (TUITextManager.Self.GetUIText( 200782 ) + ":" + mGuildInfoData.Captain).ToHtmlColor("#000000");

        // These two fields use UILabel rather than TextMesh, so they get no dynamic font and no
        // black color wrapping.
        UILabel tLabel = this.GetComponent<UILabel>("Word_LV");
        tLabel.text = TUITextManager.Self.GetUIText( 200783 ) + ":" + mGuildInfoData.Level;

        tLabel = this.GetComponent<UILabel>("Word_Member");
        tLabel.text = TUITextManager.Self.GetUIText( 200784 ) + ":" + mGuildInfoData.PeopleNumber;

        tWord = this.GetComponent<TextMesh>("Word_Num");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = (TUITextManager.Self.GetUIText( 200785 ) + ":" + mGuildInfoData.Contribution).ToHtmlColor("#000000");

        tWord = this.GetComponent<TextMesh>("Word_Declaration");
        TDynamicTextManager.Self.AddFont( tWord );
        tWord.text = mGuildInfoData.Manifesto.ToHtmlColor("#000000").ToNewline( 36 );

        // Badge names pad the level to four digits: level 7 gives BadgePic_0007, and level 12
        // gives BadgePic_0012.
        if( mGuildInfoData.Level < 10 )
        {
            this.GetComponent<UISprite>("Frame/Pic").spriteName = "BadgePic_000" + mGuildInfoData.Level.ToString();
        }
        else
        {
            this.GetComponent<UISprite>("Frame/Pic").spriteName = "BadgePic_00" + mGuildInfoData.Level.ToString();
        }
    }

    //離開
    void BackEvent()
    {
        TMainUIManger.Self.mUI.SetBlackFrame(false);
        gameObject.SetActive(false);
    }
}
