/*
 * Builds and parses the chat messages of group 7 and routes each received line into the chat
 * stores and the main-screen ticker. Send_Chat_Msg writes the text, the kind and an optional
 * private target into TPacket and sends it. Rec_Chat_Msg reads a channel byte, then reads the
 * fields that channel's layout defines. Some channels (error, important, top board) are handled in
 * place; the rest become a TChatData passed to Add_TChatData, which files it by channel and
 * refreshes the ticker and the open chat window. GetShowObjName builds the coloured, star-tagged
 * names placed into system messages.
 */
using UnityEngine;
using System;

//07-聊天樓 =========================================
public class GMsgChat {
    public GMsgChat() { }


    //007_00
    public static void Send_Chat_Msg(string iChatStr, byte iKind, string iPrivateTargetName) {
        // The connection state opened here is closed again in Rec_Chat_Msg when the server echoes
        // the player's own message, or in Rec_ChatResult_Msg on result codes 2 and 4.
        TConnectManager.Self.Open(true, 0.0f);
        Debug.Log("Send_Chat_Msg");

        // Follows the order every sender in these files uses: GSocket.Clear, then push the fields,
        // then GSocket.SendMsg(group, sub).
        GSocket.Clear();
        TPacket.PushStringByWordLen(iChatStr);
        TPacket.PushByte(iKind);
        // The target name is appended only for kind 3, so the packet is one field longer for that
        // kind alone.
        if (iKind == 3) {
            TPacket.PushStringByWordLen(iPrivateTargetName);
        }

        GSocket.SendMsg(7, 1);
    }


    /// <summary>
    /// The first byte picks the channel, and every later read must match that channel's layout
    /// exactly, because each GetMsgTo call consumes the next field in order.
    /// </summary>
    public static void Rec_Chat_Msg(ref TNetMsg iMsg) {
        byte Achannel = iMsg.GetMsgToByte();

        Debug.Log("Rec_Chat_Msg");

        string ASpeakName = string.Empty;
        string AStr = string.Empty;
        uint ASpeakerID = 0; //發言人ID
        string AShowObjName = string.Empty;
        ushort AShowObjID = 0;
        byte AShowObjKind = 0;
        ushort APos = 0;

        //一般/密談/世界
        if (Achannel == ((int)eChatChannel.Common) || Achannel == ((int)eChatChannel.Private) || Achannel == ((int)eChatChannel.World)) {
			// Layout for these three channels: speaker ID (dword), speaker name, text, then a
			// position word. When the ID is the player's own, this is the echo of Send_Chat_Msg
			// and closes the connection state.
			ASpeakerID = iMsg.GetMsgToDWord();
			ASpeakName = iMsg.GetMsgToWordLenStr();
            AStr = iMsg.GetMsgToWordLenStr();
			APos = iMsg.GetMsgToWord();
            if (ASpeakerID == GManData.mPlayer.ManID) {
                TConnectManager.Self.Open(false, 0);
            }
        }
        //系統喇叭
        else if (Achannel == ((int)eChatChannel.System)) {
            // The text ID is resolved to a template; if that gives an empty string the message is
            // dropped before the type-specific fields are read. For a type value with no case
            // below, the template is shown unformatted.
            int ATextId = iMsg.GetMsgToInt();
            byte Atype = iMsg.GetMsgToByte();
            AStr = TUITextManager.Self.GetUIText(ATextId);
            if(AStr == string.Empty)
                return;
            switch (Atype) {
                case 1:
                    // The Album byte is passed to GetShowObjName as the object kind (1 monster, 2
                    // equipment) and AShowObjKind as its flash flag. Example: template "%Name%
                    // found %Item% at {0},{1}" with Ax 12 and Ay 34 ends as the pink name, the
                    // coloured item name and "at 12,34".
                    ASpeakName = iMsg.GetMsgToWordLenStr();
                    byte Album = iMsg.GetMsgToByte();
                    AShowObjID = iMsg.GetMsgToWord();
                    AShowObjKind = iMsg.GetMsgToByte();
                    ASpeakerID = iMsg.GetMsgToDWord();
                    int Ax = iMsg.GetMsgToInt();
                    int Ay = iMsg.GetMsgToInt();
                    string AItemName = GetShowObjName(AShowObjID, Album, AShowObjKind); //裝備,怪獸名稱帶金字等資訊
                    AStr = AStr.Replace("%Item%", AItemName);
                    AStr = AStr.Replace("%Name%", ASpeakName.ToHtmlColor("#FF44FF"));
                    AStr = string.Format(AStr, Ax, Ay);
                    break;
                case 2:
                    ASpeakName = iMsg.GetMsgToWordLenStr();
                    ASpeakerID = iMsg.GetMsgToDWord();
                    int a_x = iMsg.GetMsgToInt();
                    int a_y = iMsg.GetMsgToInt();
                    AStr = AStr.Replace("%Name%", ASpeakName.ToHtmlColor("#FF44FF"));
                    AStr = string.Format(AStr, a_x, a_y);
                    break;
                case 3:
                    // a_x and a_y are declared in case 2, but every case shares the switch block's
                    // scope, so case 3 assigns them without declaring them.
                    a_x = iMsg.GetMsgToInt();
                    a_y = iMsg.GetMsgToInt();
                    AStr = string.Format(AStr, a_x, a_y);
                    break;
                case 4:
                    // Four ints fill placeholders {0} to {3} in the order they arrive.
                    int txy1 = iMsg.GetMsgToInt();
                    int txy2 = iMsg.GetMsgToInt();
                    int titem1 = iMsg.GetMsgToInt();
                    int titem2 = iMsg.GetMsgToInt();
                    AStr = string.Format(AStr, txy1, txy2, titem1, titem2);
                    break;
                case 5:
                    float af = iMsg.GetMsgToFloat();
                    AStr = string.Format(AStr, af);
                    break;
                case 6:
                    // Two strings fill {0} and {1}, then two ints fill {2} and {3}.
                    string sz = iMsg.GetMsgToWordLenStr();
                    string sz1 = iMsg.GetMsgToWordLenStr();
                    int str_index = iMsg.GetMsgToInt();
                    int end_index = iMsg.GetMsgToInt();
                    AStr = string.Format(AStr, sz, sz1, str_index, end_index);
                    break;
            }
          }
        else if (Achannel == ((int)eChatChannel.AreaOrMapBulletin))  //區域公告
        {
            // Area bulletins are relabelled as System so that Add_TChatData files them with the
            // system messages.
            Achannel = ((int)eChatChannel.System);
            AStr = iMsg.GetMsgToWordLenStr();
        }
        else if (Achannel == ((int)eChatChannel.ErrMsg)) {
            // Error texts are shown in an info box and return before a TChatData is built, so they
            // never reach the chat history.
            int AIntMsg = iMsg.GetMsgToInt();
            AStr = TUITextManager.Self.GetUIText(AIntMsg);
            if (AStr == string.Empty) {
                return;
            }

            MInfoBox.Self.ShowMessage(AStr, string.Empty);
            return;
        }
        //重要訊息
        else if (Achannel == ((int)eChatChannel.HotParty)) {
            // Shown only when the main UI exists, and never stored in the chat history.
            string AStrMsg = iMsg.GetMsgToWordLenStr();
            if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null) {
                TMainUIManger.Self.mUI.ShowImportantMsg(AStrMsg);
            }
            return;
        }
        //3D 公告
        else if (Achannel == (int)(eChatChannel.ShowInTopBoard))
        {
            // Both bytes are always read, but only the pair count 3 and keep 1 acts. It then takes
            // the chat UI's temporary entry, adds it to the private list, displays it and closes
            // the connection state.
            byte Ancount = iMsg.GetMsgToByte();
            byte AkeepSec = iMsg.GetMsgToByte();

            if (Ancount == 3)
            {
                if (AkeepSec == 1)
                {
                    if (TChatMgr.Self != null)
                    {
                        TChatData ATmp = TChatMgr.Self.mChatUI.GetTmpChatData();
                        MChatUI.AddPrivateMsgData(ATmp);
                        TChatMgr.Self.mChatUI.SetChatData(ATmp);
                        TConnectManager.Self.Open(false, 0);
                    }
                }
            }
            return;
        }
        else {
            // An unknown channel is only logged; the code still falls through and builds a
            // TChatData with empty name and text.
            Debug.Log("007_001錯誤編號" + Achannel);
        }
        TChatData Adata = new TChatData((eChatChannel)(int)Achannel, ASpeakName, AStr, AShowObjName, ASpeakerID, AShowObjID, AShowObjKind, APos);
        Add_TChatData(Adata);

    }

    /// <summary>
    /// Common, System and Guild entries go to their stores and the ticker. Private entries go to
    /// the private store. Any other channel, World included, reaches only the open chat window at
    /// the end.
    /// </summary>
    public static void Add_TChatData(TChatData iChatData) {
        if (iChatData.Channel == eChatChannel.Common || iChatData.Channel == eChatChannel.System || iChatData.Channel == eChatChannel.Guild){
            // A Common line whose speaker ChkLockFriend flags is dropped at once, so it never
            // reaches the chat window either.
            if (iChatData.Channel == eChatChannel.Common && MChatUI.ChkLockFriend(iChatData.Speaker)) {
                return;
            }
            if (iChatData.Channel == eChatChannel.Common) {
                MChatUI.AddWorldMsgData(iChatData);
            }
            else if (iChatData.Channel == eChatChannel.System) {
                MChatUI.AddSystemMsgData(iChatData);
            }
            else if (iChatData.Channel == eChatChannel.Guild) {
                MChatUI.AddGuildMsgData(iChatData);
            }

            if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null) {
                // bRecieveMsg lets StopRunMarquee run once, on the first line that arrives while
                // the main UI is active.
                if (TMainUIManger.Self.mUI.gameObject.activeSelf && GManData.bRecieveMsg == false) {
                    GManData.bRecieveMsg = true;
                    TMainUIManger.Self.mUI.StopRunMarquee();
                }
                // mWordAy works as a three-line ticker: [1] moves to [2] and [0] to [1],
                // overwriting the oldest line, and the new line goes into [0] with a channel
                // prefix from the UI text table.
                if (MMainUI.mWordAy != null && MMainUI.mWordAy[0] != null && MMainUI.mWordAy[1] != null && MMainUI.mWordAy[2] != null) {
                    MMainUI.mWordAy[2].text = MMainUI.mWordAy[1].text;
                    MMainUI.mWordAy[1].text = MMainUI.mWordAy[0].text;
                    if (iChatData.Channel == eChatChannel.Common) {
                        MMainUI.mWordAy[0].text = TUITextManager.Self.GetUIText(200059) + iChatData.Speaker + "：" + iChatData.ChatStr;
                    }
                    else if (iChatData.Channel == eChatChannel.System) {
                        MMainUI.mWordAy[0].text = TUITextManager.Self.GetUIText(200060) + iChatData.ChatStr;
                    }
                    else if (iChatData.Channel == eChatChannel.Guild) {
                        MMainUI.mWordAy[0].text = "<color=#FFE333>" + TUITextManager.Self.GetUIText(200910) + iChatData.Speaker + "：" + iChatData.ChatStr + "</color>";
                    }
                }
            }
        }
        else if (iChatData.Channel == eChatChannel.Private) {
            MChatUI.AddPrivateMsgData(iChatData);

            // Names are compared, so the player's own echoed private lines do not light the
            // new-message indicators.
            if (iChatData.Speaker != GManData.mPlayer.Name) {
                if (TMainUIManger.Self != null) {
                    TMainUIManger.Self.mUI.CheckNewSecretMsg();
                }
                if (Puzzle.Self != null) {
                    Puzzle.Self.CheckNewMsg();
                }
            }
        }

        // The window is refreshed only while active; inactive windows rely on the stores filled
        // above.
        if (TChatMgr.Self != null && TChatMgr.Self.mChatUI != null && TChatMgr.Self.mChatUI.gameObject.activeSelf) {
            TChatMgr.Self.mChatUI.SetChatData(iChatData);
        }
    }
    

    public static void Rec_SystemBulletin_Msg(ref TNetMsg iMsg) {

        // When sCreatPlayerFlag is set, slot 0 holds a local text and the count grows by one, so
        // the loop from 1 still reads exactly the server's count. Example: server count 2 becomes
        // 3; slot 0 is local and slots 1 and 2 are read.
        byte ACount = iMsg.GetMsgToByte();
        if (CSystem.sCreatPlayerFlag) {
            ACount++;
        }
        MWelcomeUI.ReSize(ACount);
        if (CSystem.sCreatPlayerFlag) {
            MWelcomeUI.mSystemBulletinAy[0] = TUITextManager.Self.GetUIText(235018);
            for (int Ai = 1; Ai < ACount; Ai++) {
                // Literal backslash-n pairs in the received text become real line breaks.
                MWelcomeUI.mSystemBulletinAy[Ai] = iMsg.GetMsgToWordLenStr().Replace(@"\n", "\n");
            }
        }
        else {
            for (int Ai = 0; Ai < ACount; Ai++) {
                MWelcomeUI.mSystemBulletinAy[Ai] = iMsg.GetMsgToWordLenStr().Replace(@"\n", "\n");
            }
        }

        Debug.Log("007_003系統訊息");
    }



    public static void Send_OfflineFrequencies_Msg() {
        GSocket.Clear();
        // Message 7 sub 8 carries no payload.
        GSocket.SendMsg(7, 8);
    }


    public static void Rec_ChatResult_Msg(ref TNetMsg iMsg) {
        // Only codes 2 and 4 close the connection state; any other code is logged and leaves it
        // open.
        byte Code = iMsg.GetMsgToByte();

        switch (Code) {

            //密語失敗，密語對象不在線上
            case 2: {
                Debug.Log("無此玩家");
                TConnectManager.Self.Open(false, 0);
                break;
            }
            //密GM不顯示
            case 4: {
                Debug.Log("不能密GM");
                TConnectManager.Self.Open(false, 0);
                break;
            }
            default: {
                Debug.Log("007_009錯誤編號" + Code);
                break;
            }
        }
    }
        
    //裝備,怪獸名稱帶金字等資訊
    public static string GetShowObjName(int iObjID, byte iKind, byte iFlash) {
        // Kind 1 looks up the monster table and kind 2 the equipment table; any other kind, or an
        // unknown ID, leaves the name ID and level at 0 and the name empty. A name is built only
        // for level 1 to 7, as "(★level)name". Example: a level-5 item gives "(★5)name" coloured
        // #B171BC.
        int Aname = 0;
        byte Alevel = 0;
        string AStr = string.Empty;

        switch (iKind) {
            case 1: {
                if (TFileMonster.Self != null && TFileMonster.Self.mMonster != null &&TFileMonster.Self.mMonster.IsHave(iObjID)) {
                    Aname = TFileMonster.Self.mMonster.FindData(iObjID).NameID;
                    Alevel = TFileMonster.Self.mMonster.FindData(iObjID).STAR;
                }
                break;
            }
            case 2: {
                if (TEquip.Self != null && TEquip.Self.mData != null && TEquip.Self.mData.IsHave(iObjID)) {
                    Aname = TEquip.Self.mData.FindData(iObjID).NameID;
                    Alevel = TEquip.Self.mData.FindData(iObjID).StarLv;
                }
                break;
            }
        }
        if (Aname != 0 && Alevel != 0 && Alevel <= 7) {
            AStr = "(★" + Alevel + ")" + TUITextManager.Self.GetUIText(Aname);
        }
        switch (Alevel) {
            case 1:
            case 2:
            case 3: AStr = AStr.ToHtmlColor("#898900"); break;
            case 4: AStr = AStr.ToHtmlColor("#4986FF"); break;
            case 5: AStr = AStr.ToHtmlColor("#B171BC"); break;
            case 6: AStr = AStr.ToHtmlColor("#53B852"); break;
            case 7: AStr = AStr.ToHtmlColor("#FF7030"); break;
            default: break;
        }

        // Flash value 2 appends red text 200166, even when no name was built.
        if (iFlash == 2) {
            AStr += TUITextManager.Self.GetUIText(200166).ToHtmlColor("#ff0000");
        }
        return AStr;
    }

}
