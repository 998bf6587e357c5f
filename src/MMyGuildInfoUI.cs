/*
 * Shows the player's guild details in a panel over a darkened screen. Init fills the fixed labels
 * once. ToMyGuildInfo reloads the guild values through SetContent each time before showing the
 * panel, and BackEvent removes the dark frame and hides the panel again.
 */
using UnityEngine;

public class MMyGuildInfoUI : MBaseUI
{
    public void Init()
    {
        UIButtonMessage aBackBtn = this.AddComponent<UIButtonMessage>("BackBtn");
        aBackBtn.trigger = UIButtonMessage.Trigger.OnClick;
        aBackBtn.target = gameObject;
        aBackBtn.functionName = "BackEvent";
        TextMesh aText = aBackBtn.GetComponent<TextMesh>("Word");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(10009);

        aText = this.GetComponent<TextMesh>("Word_Title");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(200781).ToHtmlColor("#000000");

        aText = this.GetComponent<TextMesh>("Word_Info_1");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = "[" +  TUITextManager.Self.GetUIText(200831) + "]";
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Fills in the content before the panel becomes active, so it never shows stale values.
    /// </summary>
    public void ToMyGuildInfo()
    {
        SetContent();
        TMainUIManger.Self.mUI.SetBlackFrame(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads everything from GManData.GuildData and, for the current level, the member limit and
    /// upgrade needs from TGuildUpgradeManager. Fonts are registered again on each call.
    /// </summary>
    void SetContent()
    {
        TextMesh aText = this.GetComponent<TextMesh>("Word_ID");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = (TUITextManager.Self.GetUIText(200787) + ":" + GManData.GuildData.ID.ToString()).ToHtmlColor("#000000");

        UILabel aLabel = this.GetComponent<UILabel>("Word_LV");
        aLabel.text = TUITextManager.Self.GetUIText(200783) + ":" + GManData.GuildData.LV.ToString();

        aLabel = this.GetComponent<UILabel>("Word_Member");
        aLabel.text = TUITextManager.Self.GetUIText(200784) + ":" + GManData.GetGuildMemberCount() + "/" + TGuildUpgradeManager.Self.GetData(GManData.GuildData.LV).MaxPeopleNumber.ToString();

        aText = this.GetComponent<TextMesh>("Word_Active");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = (TUITextManager.Self.GetUIText(200785) + ":" + GManData.GuildData.Contribution.ToString()).ToHtmlColor("#000000");

        aText = this.GetComponent<TextMesh>("Word_Need");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ( TUITextManager.Self.GetUIText(200812) + ":" +  TGuildUpgradeManager.Self.GetData(GManData.GuildData.LV).Active.ToString()).ToHtmlColor("#000000");

        aText = this.GetComponent<TextMesh>("Word_Need_2");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = ( TUITextManager.Self.GetUIText(200814) + ":" +  TGuildUpgradeManager.Self.GetData(GManData.GuildData.LV).Granary.ToString()).ToHtmlColor("#000000");

        aText = this.GetComponent<TextMesh>("Word_Food");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = (TUITextManager.Self.GetUIText(200813) + ":" + GManData.GuildData.Granary.ToString()).ToHtmlColor("#000000");

        // Pads the level to four digits in the sprite name: level 7 gives "BadgePic_0007" and
        // level 12 gives "BadgePic_0012".
        if (GManData.GuildData.LV < 10)
        {
            this.GetComponent<UISprite>("Frame/Pic").spriteName = "BadgePic_000" + GManData.GuildData.LV.ToString();
        }
        else
        {
            this.GetComponent<UISprite>("Frame/Pic").spriteName = "BadgePic_00" + GManData.GuildData.LV.ToString();
        }

        aText = this.GetComponent<TextMesh>("Word_Info_2");
        TDynamicTextManager.Self.AddFont(aText);
        // The guild notice is wrapped by ToNewline at a width of 40.
        aText.text = GManData.GuildData.Billboard.ToString().ToNewline(40);
    }

    /// <summary>
    /// Undoes ToMyGuildInfo by removing the dark frame and hiding the panel.
    /// </summary>
    void BackEvent()
    {
        TMainUIManger.Self.mUI.SetBlackFrame(false);
        gameObject.SetActive(false);
    }
}
