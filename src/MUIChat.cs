/*
 * Defines a chat message record and a small name holder. The TChatData constructor copies the
 * message fields, then builds ChatText from the channel mark, the speaker, a colon and the
 * message.
 */
using UnityEngine;


#region data struct
public class TChatData
{
    public eChatChannel Channel;
    public string Speaker;
    public string Target;
    public string ChatStr;
    public string ChatText;
    public bool bLook;
    public uint ManID;
    public ushort ItemID;
    public byte Mark;
    public ushort HeadPicID;

    public TChatData()
    {
    }

    public TChatData(eChatChannel iType,string iSpeaker,string iStr, string iTarget, uint iManID, ushort iItemID, byte iMark, ushort iHeadPicID)
    {
        Channel = iType;
        Speaker = iSpeaker;
        Target = iTarget;
        ChatStr = iStr;
        ManID = iManID;
        ItemID = iItemID;
        Mark = iMark;
        HeadPicID = iHeadPicID;
        //以下的暱稱不可以調整喔:)
        ChatText = string.Empty;
        // Only System, World and Private get a mark. Any other channel leaves ChatText starting
        // with the speaker and keeps bLook at its default false. System and World set bLook true,
        // and Private sets it false.
        switch (iType)
        {
            case eChatChannel.System:
                ChatText = TUITextManager.Self.GetUIText((int)eTUIText.ChatChannelMark_System);
                bLook = true;
                break;
            case eChatChannel.World:
                ChatText = TUITextManager.Self.GetUIText((int)eTUIText.ChatChannelMark_World);
                bLook = true;
                break;
            case eChatChannel.Private:
                ChatText = TUITextManager.Self.GetUIText((int)eTUIText.ChatChannelMark_Private);
                bLook = false;
                break;
        }
        // For speaker "Ann" and message "hi", this appends "Ann:hi" after the mark.
        ChatText += (iSpeaker + ":");
        ChatText += iStr;
    }

}

public struct TLockData
{
    public string Name;

    public TLockData(string iName)
    {
        Name = iName;
    }
}
#endregion
