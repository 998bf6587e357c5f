/*
 * Builds and sends guild, guild-building and guild-store requests, and decodes the matching server
 * replies into player data, guild data and screen changes. Every Send method follows one sequence:
 * call TConnectManager.Self.Open(), clear the packet buffer, push the request bytes, then hand the
 * packet to GSocket.SendMsg under a fixed command pair. Every Rec method first calls Open(false),
 * then reads a kind byte and, for most kinds, one or two more code bytes before reading the
 * fields, in the exact order the server wrote them. Replies update GManData and static fields on
 * UI classes, show message boxes and move between screens only when the screen's manager singleton
 * exists. Static flags such as mListKind, sHasDonate and sIsDataSet are set elsewhere before a
 * request and steer how the reply to it is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GMsgGuild
{
    /// <summary>
    /// Selects where a guild-list reply goes: 1 and 2 fill the existing-guild list, 3 fills the
    /// search list, and any other value reads the entries and discards them. It is read only when
    /// the list reply arrives, so callers must set it before they send the request that produces
    /// the list.
    /// </summary>
    public static int mListKind = 0;

    #region 軍團
    /// <summary>
    /// 送出軍團相關訊息
    /// </summary>
    /// <param name="iKind"></param>
    /// <param name="iString"></param>
    /// <param name="iString_2"></param>
    /// <param name="iNumber"></param>
    /// <param name="iIndex"></param>
    /// <param name="iClass"></param>
    public static void Send_Guild_Msg(byte iKind, string iString, string iString_2, ushort iNumber, byte iIndex, byte iClass, int iCount)
    {
        // Opened before the packet is built. Each Rec method below calls Open(false) as its first
        // step, so a reply undoes this call for the same connection manager.
        TConnectManager.Self.Open();
        Debug.Log("Send_Guild_Msg:" + iKind);

        // The buffer must be cleared before anything is pushed. Otherwise bytes left over from an
        // earlier request would sit in front of this kind byte and the server would read the wrong
        // request.
        GSocket.Clear();//step 1. 清除TPacket快取
        // The kind byte is always the first byte of the packet, and the server dispatches on it.
        // Payload bytes follow in the order set by the switch below.
        TPacket.PushByte((byte)iKind);
        // Only the case that matches iKind pushes a payload. The parameters that case does not
        // read never reach the wire, so the zeros and empty strings that the overloads pass are
        // harmless. Kinds with an empty case, and kinds that match no case, send the kind byte
        // alone.
        switch (iKind)
        {
            case (byte)ein_Guild.Create:                   //1.創立軍團=>String,String
                {
                    // Both strings are pushed, first iString and then iString_2, so the receiver
                    // must read them in this order. Empty strings are still pushed.
                    TPacket.PushStringByWordLen(iString);  //換行{string}
                    TPacket.PushStringByWordLen(iString_2);//換行{string_2}                     
                }
                break;
            case (byte)ein_Guild.Search:                   //2.搜尋軍團=>Word
                {
                    // Sends iNumber as a two-byte word. For example, Send_Guild_Msg(kind,
                    // (ushort)5) yields the kind byte followed by the word 5.
                    TPacket.PushWord(iNumber);             //{word}
                }
                break;
            case (byte)ein_Guild.Apply:                    //3.申請加入軍團=>Byte
                {
                    TPacket.PushByte(iIndex);              //{byte} 第幾個軍團
                }
                break;
            case (byte)ein_Guild.Appoint:                  //4.軍團任命=>2 Byte
                {
                    // The member slot is pushed before the position value. Swapping these two
                    // lines would make the server read the slot as the position.
                    TPacket.PushByte(iIndex);              //{byte} 第幾個成員
                    TPacket.PushByte(iClass);              //{byte} 職位
                }
                break;
            case (byte)ein_Guild.Recruit:                  //5.同意or不同意加入=>Byte
                {
                    TPacket.PushByte(iIndex);              //{byte} 第幾個申請
                }
                break;
            case (byte)ein_Guild.KickOut:                  //6.軍團踢除成員=>Byte
                {
                    TPacket.PushByte(iIndex);              //{byte} 第幾個成員
                }
                break;
            case (byte)ein_Guild.Leave:                    //7.軍團離開=>Byte
                {
                    // Sends the same single-byte layout as Apply, Recruit and KickOut, so the
                    // (kind, byte) overload covers all four.
                    TPacket.PushByte(iIndex);              //{byte} place
                }
                break;
            // Dismiss and CancelDismiss carry no payload. The (kind) overload is enough for them,
            // and any index passed is ignored.
            case (byte)ein_Guild.Dismiss:                  //8.軍團解散
                break;
            case (byte)ein_Guild.CancelDismiss:            //9.軍團取消解散
                break;
            case (byte)ein_Guild.ManifestoChange:          //10.軍團宣言修改=>word
                {
                    TPacket.PushWord(iNumber);             //{word}
                }
                break;
            // Sends no payload. The scene data comes back in the eGetSceneData branch of
            // Rec_Guild_Msg.
            case (byte)ein_Guild.GetSceneData:             //11.取得軍團場景必要資訊
                {
                }
                break;
            case (byte)ein_Guild.GetMemberData:            //12.取得成員資訊=>Word_byte
                {
                    // The word is pushed before the byte. The (kind, ushort, byte iServerID)
                    // overload fills this pair, with iServerID arriving here as iIndex.
                    TPacket.PushWord(iNumber);             //{word}
                    TPacket.PushByte(iIndex);              //{byte}
                }
                break;
            case (byte)ein_Guild.GetMemberDetial:          //13.取得成員的細節資訊=>JSon
                {
                    // The JSON text is sent as one string, exactly as the caller built it. Nothing
                    // here checks or parses it.
                    TPacket.PushStringByWordLen(iString);  //換行{Json}                     
                }
                break;
            // Sends only the kind byte. The donate-success branch of Rec_Guild_Msg sends this
            // request after it updates the diamond count.
            case (byte)ein_Guild.GetManifesto:             //14.取得軍團宣言
                {
                }
                break;
            // Sends only the kind byte. No separate text is pushed for this kind.
            case (byte)ein_Guild.SetManifesto:             //15.設定軍團宣言
                {
                }
                break;
            case (byte)ein_Guild.ModifyBillboard:          //16.修改軍團佈告欄
                {
                    TPacket.PushStringByWordLen(iString);
                }
                break;
            case (byte)ein_Guild.ModifyManifesto:          //17.修改軍團招募宣言
                {
                    TPacket.PushStringByWordLen(iString);
                }
                break;
            // Calls Open(false) on top of the Open() made at the start, and then still sends only
            // the kind byte. No reply branch runs first to make that call.
            case (byte)ein_Guild.ExitGuildProtocol:        //20.離開軍團協議
                {
                    TConnectManager.Self.Open(false);
                }
                break;
            case (byte)ein_Guild.GetGuildActivity:         //21.Byte_int
                {
                    // Pushes the activity byte before the four-byte count. The (kind, byte, int)
                    // overload supplies both values.
                    TPacket.PushByte(iIndex);    //活動種類
                    TPacket.PushInt(iCount);    //數量
                }
                break;
        }

        // The command pair routes the packet to the guild handler. Rec_Guild_Msg decodes the
        // replies that come back for it.
        GSocket.SendMsg((byte)eNetCmdType.eCHAR, (byte)eCharNetCmdType.eGUILD);
    }

    /// <summary>
    /// 軍團主入口
    /// </summary>
    /// <param name="iKind"></param>
    public static void Send_Guild_Msg(byte iKind)
    {
        // Passes defaults for every payload parameter. This suits the kinds whose case pushes
        // nothing, which then send only the kind byte.
        Send_Guild_Msg(iKind, string.Empty, string.Empty, 0, 0, 0, 0);
    }

    /// <summary>
    /// The subkind lands in iIndex and the count in iCount. A call whose third argument is an int
    /// expression resolves to this overload rather than the (kind, byte, byte) one, because an
    /// int-to-int match is preferred over a conversion to byte.
    /// </summary>
    public static void Send_Guild_Msg(byte iKind, byte iSubKind, int iCount)
    {
        Send_Guild_Msg(iKind, string.Empty, string.Empty, 0, iSubKind, 0, iCount);
    }
    /// <summary>
    /// 軍團解散，標題
    /// </summary>
    /// <param name="iKind"></param>
    /// <param name="iString"></param>
    public static void Send_Guild_Msg(byte iKind, string iString)
    {
        // Fills only iString. It serves the kinds that push a single string: GetMemberDetial,
        // ModifyBillboard and ModifyManifesto.
        Send_Guild_Msg(iKind, iString, string.Empty, 0, 0, 0, 0);
    }

    /// <summary>
    /// 創立軍團
    /// </summary>
    /// <param name="iKind"></param>
    /// <param name="iString"></param>
    /// <param name="iString_2"></param>
    public static void Send_Guild_Msg(byte iKind, string iString, string iString_2)
    {
        // Fills both strings. Only the Create case reads iString_2.
        Send_Guild_Msg(iKind, iString, iString_2, 0, 0, 0, 0);
    }

    /// <summary>
    /// 查詢軍團
    /// </summary>
    /// <param name="iKind"></param>
    /// <param name="iNumber"></param>
    public static void Send_Guild_Msg(byte iKind, ushort iNumber)
    {
        // Callers must pass a ushort-typed value. A small integer literal such as 5 binds to the
        // (kind, byte) overload instead, because byte converts implicitly to ushort, and the value
        // then goes to iIndex.
        Send_Guild_Msg(iKind, string.Empty, string.Empty, iNumber, 0, 0, 0);
    }

    /// <summary>
    /// Routes the byte into iIndex, so with GetMemberData the packet is the kind byte, the word
    /// iNumber, then this byte.
    /// </summary>
    public static void Send_Guild_Msg(byte iKind, ushort iNumber, byte iServerID)
    {
        Send_Guild_Msg(iKind, string.Empty, string.Empty, iNumber, iServerID, 0, 0);
    }

    /// <summary>
    /// 申請軍團、踢除成員、取消申請、離開軍團、解散軍團、取消解散、同意加入/拒絕加入
    /// </summary>
    /// <param name="iKind"></param>
    /// <param name="iIndex"></param>
    public static void Send_Guild_Msg(byte iKind, byte iIndex)
    {
        // Puts the value in iIndex, which the Apply, Recruit, KickOut and Leave cases push as one
        // byte. Kinds that ignore iIndex send only their kind byte.
        Send_Guild_Msg(iKind, string.Empty, string.Empty, 0, iIndex, 0, 0);
    }

    /// <summary>
    /// 任命職位
    /// </summary>
    /// <param name="iKind"></param>
    /// <param name="iIndex"></param>
    /// <param name="iClass"></param>
    public static void Send_Guild_Msg(byte iKind, byte iIndex, byte iClass)
    {
        // iClass must be typed byte, for example through a cast. An int third argument selects the
        // (kind, byte, int) overload, and the value ends up in iCount while iClass stays 0.
        Send_Guild_Msg(iKind, string.Empty, string.Empty, 0, iIndex, iClass, 0);
    }

    /// <summary>
    /// Decodes one guild reply. Bytes are read strictly in sequence, so every branch must read each
    /// field the server wrote, in the same order, for the values it uses to line up.
    /// </summary>
    public static void Rec_Guild_Msg(ref TNetMsg iMsg)
    {
        // Called before any decoding, so it runs even when the reply ends in an early return.
        TConnectManager.Self.Open(false);
        Debug.Log("Rec_Guild_Msg");
        // These locals start at zero, so a default log shows 0 for any code level not yet read.
        byte lKind = 0;
        byte lSubKind = 0;
        byte lSubSubKind = 0;
        byte lNumber = 0;
        // The first byte picks the reply family. Each case below reads its own further bytes from
        // iMsg.
        lKind = iMsg.GetMsgToByte();

        switch (lKind)
        {
            case (byte)ecGuild.eResult:     //1.操作結果Sub
                {
                    // The second byte names the operation the result belongs to. A third byte,
                    // read inside each case, carries the outcome.
                    lSubKind = iMsg.GetMsgToByte();
                    switch (lSubKind)
                    {
                        case (byte)ecGuildResult.eCreateSuccess:       //創建成功
                            {
                                // The outcome code. Only eGuild goes on to read cost fields; the
                                // other outcomes read nothing more.
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    case (byte)ecGuildCreateSuccess.eGuild:
                                        {
                                            // The diamond cost is read before the money cost,
                                            // matching the server's order. Both values are
                                            // subtracted as deltas, so a cost of 100 diamonds
                                            // calls AddDimond(-100).
                                            int lCostDiamond = iMsg.GetMsgToInt();
                                            int lCostMoney = iMsg.GetMsgToInt();
                                            GManData.AddDimond(-lCostDiamond);
                                            GManData.AddMoney(-lCostMoney);
                                            // The scene changes only if GangID is already nonzero
                                            // at this moment. GangID is set in the eGangID branch
                                            // of this method, so if that update has not yet been
                                            // applied, the player stays where they are.
                                            if (GManData.mPlayer.Gang.GangID != 0)
                                            {
                                                TMainUIManger.Self.mUI.ToGuildScene();
                                            }
                                        }
                                        break;
                                    case (byte)ecGuildCreateSuccess.eNameRepeat:
                                        {
                                            // The callback is bound when the box is shown, so
                                            // TGuildCreateManager.Self must be set whenever these
                                            // outcomes arrive. Pressing the box then runs the
                                            // create screen's CancelEvent.
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200804), TUITextManager.Self.GetUIText(200088), new TOnEvent(TGuildCreateManager.Self.mUI.CancelEvent));
                                        }
                                        break;
                                    case (byte)ecGuildCreateSuccess.eNameIllegal:
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), TUITextManager.Self.GetUIText(200088), new TOnEvent(TGuildCreateManager.Self.mUI.CancelEvent));
                                        }
                                        break;
                                    case (byte)ecGuildCreateSuccess.eTitleIllegal:
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200650), TUITextManager.Self.GetUIText(200088), new TOnEvent(TGuildCreateManager.Self.mUI.CancelEvent));
                                        }
                                        break;
                                    case (byte)ecGuildCreateSuccess.eNoMoney:
                                        {
                                            // The no-money and no-diamond outcomes pass a null
                                            // callback. These boxes close without touching the
                                            // create screen.
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200791), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecGuildCreateSuccess.eNoDiamond:
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200792), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecGuildCreateSuccess.eHaveGuild:
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200793), TUITextManager.Self.GetUIText(200088), new TOnEvent(TGuildCreateManager.Self.mUI.CancelEvent));
                                        }
                                        break;
                                    case (byte)ecGuildCreateSuccess.eError:
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200898), TUITextManager.Self.GetUIText(200088), new TOnEvent(TGuildCreateManager.Self.mUI.CancelEvent));
                                        }
                                        break;
                                    default:
                                        // Unknown outcome codes are only logged, as
                                        // kind-subkind-outcome, for example 1-1-9. No state
                                        // changes.
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;
                                }
                            }
                            break;
                        case (byte)ecGuildResult.eCreateFail:

                            // Read outside a block, unlike the sibling cases. None of these
                            // outcomes reads further fields.
                            lSubSubKind = iMsg.GetMsgToByte();
                            switch (lSubSubKind)
                            {
                                case (byte)ecGuildCreateFail.eAlreadyHasGuild:       //已經有軍團無法創立
                                    {
                                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200802), TUITextManager.Self.GetUIText(100008));
                                    }
                                    break;
                                case (byte)ecGuildCreateFail.eNoMoney:              //沒錢
                                    {
                                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200791), TUITextManager.Self.GetUIText(200088));
                                    }
                                    break;
                                case (byte)ecGuildCreateFail.eNoDiamond:           //沒鑽石
                                    {
                                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200800), TUITextManager.Self.GetUIText(200088), null);
                                    }
                                    break;
                                case (byte)ecGuildCreateFail.eNameRepeat:            //軍團名稱重複
                                    {
                                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200801), TUITextManager.Self.GetUIText(200088), null);
                                    }
                                    break;
                                case (byte)ecGuildCreateFail.eTitleIllegal:          //軍團名稱不合法
                                    {
                                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200805), TUITextManager.Self.GetUIText(200088), null);
                                    }
                                    break;
                                case (byte)ecGuildCreateFail.eDelay:                 //創立軍團延遲
                                    {
                                        // Inserts the stored Gang.Delay into the text. That value
                                        // comes from the eDelay branch of eGangData, so it shows
                                        // whatever was last received.
                                        MInfoBox.Self.ShowMessage(string.Format(TUITextManager.Self.GetUIText(200806), GManData.mPlayer.Gang.Delay), TUITextManager.Self.GetUIText(200088), null);
                                    }
                                    break;
                                case (byte)ecGuildCreateFail.eError:            //系統錯誤
                                    {
                                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200807), TUITextManager.Self.GetUIText(200088), null);
                                    }
                                    break;
                                default:
                                    Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                    break;
                            }
                            break;
                        case (byte)ecGuildResult.eSearch:     //3.搜尋軍團Sub
                            {
                                // Each search outcome shows at most one box. None of them reads
                                // further fields.
                                lSubSubKind = iMsg.GetMsgToByte();

                                switch (lSubSubKind)
                                {
                                    case (byte)ecGuildSearch.eAlreadyApply:          //已經申請
                                        {
                                            // Without the dismiss screen's manager this outcome
                                            // shows nothing. Its callback needs that manager's
                                            // mUI.
                                            if (TGuildDismissManager.Self != null)
                                            {
                                                // Picks the text by whether a dismiss countdown is
                                                // running. DismissDay is set by the eDismissDay and
                                                // eAllData branches below.
                                                if (GManData.GuildData.DismissDay != 0)
                                                {
                                                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200865), TUITextManager.Self.GetUIText(100008), new TOnEvent(TGuildDismissManager.Self.mUI.SetState));
                                                }
                                                else
                                                {
                                                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200868), TUITextManager.Self.GetUIText(100008), new TOnEvent(TGuildDismissManager.Self.mUI.SetState));
                                                }
                                            }
                                        }
                                        break;
                                    case (byte)ecGuildSearch.eHasGuild:           // 已經有軍團
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecGuildSearch.GuildIllegal:     //軍團不合法
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200789), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecGuildSearch.GuildRepeat:      //軍團已經申請過了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200866), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecGuildSearch.DelayTime:        //系統延遲
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200867), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    // This outcome is consumed silently, with no box and no log.
                                    case (byte)ecGuildSearch.eError:           //系統錯誤
                                        {
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;

                                }
                            }
                            break;
                        case (byte)ecGuildResult.eApply:      //4.任命Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    case (byte)ecApplySuccess.eSuccess:       //成功
                                        {
                                            // Refreshes the appoint screen only if it is open. The
                                            // confirmation box is shown either way.
                                            if (TGuildAppointManager.Self != null)
                                            {
                                                TGuildAppointManager.Self.mUI.SetClass();
                                            }
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200890), TUITextManager.Self.GetUIText(200155));
                                        }
                                        break;
                                    case (byte)ecApplySuccess.eHasGuild:          //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecApplySuccess.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecApplySuccess.eNoExist:           //任命對象不存在
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200871), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecApplySuccess.eError:            //錯誤訊息
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200897), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecApplySuccess.eLvDown:          //等級不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200895), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;

                                }
                            }
                            break;
                        case (byte)ecGuildResult.eRecruit:    //5.同意加入Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    // On success the handled application entry is removed from the
                                    // recruit screen, if that screen exists.
                                    case (byte)ecRecruit.eSuccess:       //成功
                                        {
                                            if (TRecruitMemberManager.Self != null)
                                            {
                                                TRecruitMemberManager.Self.mUI.DeleteApplyObj();
                                            }
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200885), TUITextManager.Self.GetUIText(200155));
                                        }
                                        break;
                                    case (byte)ecRecruit.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecRecruit.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecRecruit.eNoExist:           //任命對象不存在
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200872), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;

                                }
                            }
                            break;
                        // The reject reply reuses the ecRecruit codes. It has no eNoExist case, so
                        // that code falls to the default log.
                        case (byte)ecGuildResult.eReject:    //6.不同意加入Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    case (byte)ecRecruit.eSuccess:       //成功
                                        {
                                            if (TRecruitMemberManager.Self != null)
                                            {
                                                TRecruitMemberManager.Self.mUI.DeleteApplyObj();
                                            }
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200886), TUITextManager.Self.GetUIText(200155));
                                        }
                                        break;
                                    case (byte)ecRecruit.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecRecruit.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;

                                }
                            }
                            break;
                        case (byte)ecGuildResult.eKickOut:    //7.軍團踢除成員Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    // On success the kicked member's entry is removed from the
                                    // delete screen, if that screen exists.
                                    case (byte)ecTearSuccess.eSuccess:       //成功
                                        {
                                            if (TDeleteMemberManager.Self != null)
                                            {
                                                TDeleteMemberManager.Self.mUI.DeleteMemberObj();
                                            }
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200887), TUITextManager.Self.GetUIText(200155));
                                        }
                                        break;
                                    case (byte)ecTearSuccess.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecTearSuccess.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecTearSuccess.eNoExist:           //任命對象不存在
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200893), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;

                                }
                            }
                            break;
                        case (byte)ecGuildResult.eLeave:      //8.軍團離開Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    // A successful leave shows nothing here. The guild id change
                                    // and the follow-up box come from the eGangID branch.
                                    case (byte)ecLeaveSuccess.eSuccess:       //成功
                                        {
                                        }
                                        break;
                                    case (byte)ecLeaveSuccess.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecLeaveSuccess.eNoChair:        //你是軍團長 目前不能離開
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200789), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;

                                }
                            }
                            break;
                        case (byte)ecGuildResult.eDismiss:    //9.軍團解散Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    // The dismiss reply reads no fields beyond its outcome code.
                                    case (byte)ecDismissSuccess.eSuccess:       //成功
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200834), TUITextManager.Self.GetUIText(200155));
                                        }
                                        break;
                                    case (byte)ecDismissSuccess.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecDismissSuccess.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecDismissSuccess.eDayBlock:           //申請解散延遲打開
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200869), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecDismissSuccess.eNoDismiss:           //沒有申請解散
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200870), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;

                                }

                            }
                            break;
                        case (byte)ecGuildResult.eManifestoChange:    //10.軍團捐獻Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    case (byte)ecManifestoChangeSuccess.eSuccess:       //成功
                                        {
                                            // The server sends the diamonds spent as a positive
                                            // count, and it is subtracted locally. For example, 50
                                            // becomes AddDimond(-50).
                                            int lCount = iMsg.GetMsgToInt();
                                            GManData.AddDimond(-lCount);
                                            // Set before the request below. When member data later
                                            // arrives, the eGetMemberData branch sees this flag,
                                            // refreshes the main screen instead of switching
                                            // screens, and clears it.
                                            MGuildDonateDiamondUI.sHasDonate = true;
                                            // Re-requests data right after the donation, so this
                                            // reply handler itself triggers an outgoing request.
                                            Send_Guild_Msg((byte)ein_Guild.GetManifesto);

                                            // The box, and its jump back to the donate list,
                                            // appear only when both the donate-list and main
                                            // managers exist. Otherwise the donation is applied
                                            // silently.
                                            if (TGuildDonateListManager.Self != null && TGuildMainManager.Self != null)
                                            {
                                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200888), TUITextManager.Self.GetUIText(200155), new TOnEvent(TGuildDonateListManager.Self.mUI.ToDonateList));
                                            }
                                        }
                                        break;
                                    case (byte)ecManifestoChangeSuccess.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecManifestoChangeSuccess.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecManifestoChangeSuccess.eNoMoney:           //沒錢
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200097), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;
                                }

                            }
                            break;
                        case (byte)ecGuildResult.eGetMemberDetial:    //13.取得成員的細節資訊Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    // Success reads no detail data here and shows nothing.
                                    case (byte)ecGetMemberDetialSuccess.eSuccess:       //成功
                                        {
                                        }
                                        break;
                                    case (byte)ecGetMemberDetialSuccess.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecGetMemberDetialSuccess.eNoPosition:
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200789), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;
                                }

                            }
                            break;
                        case (byte)ecGuildResult.eModifyBill:    //16.修改軍團佈告欄Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    case (byte)ecModifyBillSuccess.eSuccess:       //成功
                                        {
                                            // Modifying the billboard and modifying the manifesto
                                            // both use the same success text as a successful
                                            // dismiss.
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200834), TUITextManager.Self.GetUIText(200155));
                                        }
                                        break;
                                    case (byte)ecModifyBillSuccess.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecModifyBillSuccess.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;
                                }

                            }
                            break;
                        case (byte)ecGuildResult.eModifyMani:    //17.修改軍團招募宣言Sub
                            {
                                lSubSubKind = iMsg.GetMsgToByte();
                                switch (lSubSubKind)
                                {
                                    case (byte)ecModifyManiSuccess.eSuccess:       //成功
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200834), TUITextManager.Self.GetUIText(200155));
                                        }
                                        break;
                                    case (byte)ecModifyManiSuccess.eHasGuild:       //已經有軍團/權限不足
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    case (byte)ecModifyManiSuccess.eNoPosition:        //軍團人數已經滿了
                                        {
                                            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200088), null);
                                        }
                                        break;
                                    default:
                                        Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind + "-" + lSubSubKind);
                                        break;
                                }

                            }
                            break;
                        default:
                            Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind);
                            break;
                    }

                }
                break;
            case (byte)ecGuild.eGuildData:     //2.軍團資料更新Sub
                {
                    // Each sub-kind overwrites one part of the cached GManData.GuildData. The
                    // screen refresh after the switch runs for every sub-kind, including unknown
                    // ones.
                    lSubKind = iMsg.GetMsgToByte();
                    switch (lSubKind)
                    {
                        case (byte)ecGuildData.eLV:              //軍團等級
                            // Level is read as a single byte, while Granary and Contribution below
                            // are read as ints.
                            GManData.GuildData.LV = iMsg.GetMsgToByte();
                            break;
                        case (byte)ecGuildData.eGranary:         //軍團物資
                            GManData.GuildData.Granary = iMsg.GetMsgToInt();
                            break;
                        case (byte)ecGuildData.eContribution:    //軍團貢獻
                            GManData.GuildData.Contribution = iMsg.GetMsgToInt();
                            break;
                        case (byte)ecGuildData.eMember:          //成員資料
                            {
                                // Places are 1-based on the wire. Place 3 writes Member[2]; a
                                // place of 0, or one larger than the array, throws
                                // IndexOutOfRangeException.
                                byte lPlace = iMsg.GetMsgToByte();
                                string lName = iMsg.GetMsgToWordLenStr();
                                TMemberType lMember = iMsg.GetMsgToJsonType<TMemberType>(false);
                                // Copies chosen fields one by one instead of replacing the
                                // element. mLevel, mMData and mDateTime keep the values set by the
                                // eGetMemberData branch.
                                GManData.GuildData.Member[lPlace - 1].mManID = lMember.mManID;
                                GManData.GuildData.Member[lPlace - 1].mPost = lMember.mPost;
                                GManData.GuildData.Member[lPlace - 1].mAllGranary = lMember.mAllGranary;
                                GManData.GuildData.Member[lPlace - 1].mContribution = lMember.mContribution;
                                GManData.GuildData.Member[lPlace - 1].mMonContribution = lMember.mMonContribution;
                                GManData.GuildData.Member[lPlace - 1].mDayGranary = lMember.mDayGranary;
                                GManData.GuildData.Member[lPlace - 1].mDayContribution = lMember.mDayContribution;
                                GManData.GuildData.Member[lPlace - 1].mDayStuff = lMember.mDayStuff;
                                GManData.GuildData.Member[lPlace - 1].mExchange = lMember.mExchange;
                                GManData.GuildData.Member[lPlace - 1].mOnline = lMember.mOnline;
                                // The name travels as its own string outside the JSON object and
                                // is stored last.
                                GManData.GuildData.Member[lPlace - 1].mName = lName;
                            }
                            break;
                        case (byte)ecGuildData.eApply:           //申請者資料
                            {
                                byte lPlace = iMsg.GetMsgToByte();
                                int lManID = iMsg.GetMsgToInt();
                                string lName = iMsg.GetMsgToWordLenStr();
                                // Uses the same 1-based place as members. The two arrays must
                                // already be allocated; the eAllData and eGetSceneData branches
                                // ensure that ApplyName is.
                                GManData.GuildData.ApplyManID[lPlace - 1] = lManID;
                                GManData.GuildData.ApplyName[lPlace - 1] = lName;
                            }
                            break;
                        case (byte)ecGuildData.eDismissDay:      //解散天數
                            GManData.GuildData.DismissDay = iMsg.GetMsgToByte();
                            break;
                        case (byte)ecGuildData.eLowMemDay:
                            GManData.GuildData.LowMemDay = iMsg.GetMsgToByte();
                            break;
                        case (byte)ecGuildData.eAllData:         //全部軍團資料
                            {
                                // Replaces the whole cached guild record, so every earlier
                                // per-field update is discarded.
                                GManData.GuildData = iMsg.GetMsgToJsonType<TGangDataType>(false);
                                // When the JSON carries no names, all four applicant arrays are
                                // sized to ApplyManID. For example, 10 applicant ids give four
                                // arrays of length 10. This assumes ApplyManID itself is present.
                                if (GManData.GuildData.ApplyName == null)
                                {
                                    GManData.GuildData.ApplyName = new string[GManData.GuildData.ApplyManID.Length];
                                    GManData.GuildData.ApplyLevel = new ushort[GManData.GuildData.ApplyManID.Length];
                                    GManData.GuildData.ApplyMData = new TFMonsterData[GManData.GuildData.ApplyManID.Length];
                                    GManData.GuildData.ApplyDateTime = new TDateTime[GManData.GuildData.ApplyManID.Length];
                                }
                            }
                            break;
                        case (byte)ecGuildData.eSceneData:
                            // Consumes no fields. Only the common screen refresh below runs.
                            break;
                        case (byte)ecGuildData.eChairMan:        //軍團長
                            GManData.GuildData.ChairManID = iMsg.GetMsgToInt();
                            break;
                        case (byte)ecGuildData.eManifesto:       //軍團招募宣言
                            // The string is converted to the fixed-width WideChar100 type through
                            // its explicit conversion. The billboard below is converted to
                            // WideChar200 the same way.
                            GManData.GuildData.Manifesto = (WideChar100)iMsg.GetMsgToWordLenStr();
                            break;
                        case (byte)ecGuildData.eBillboard:       //軍團佈告欄
                            GManData.GuildData.Billboard = (WideChar200)iMsg.GetMsgToWordLenStr();
                            break;
                        default:
                            Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind);
                            break;
                    }

                    // Redraws only when the main guild screen exists and is active. A hidden
                    // screen is not refreshed here.
                    if (TGuildMainManager.Self != null)
                        if (TGuildMainManager.Self.mUI.gameObject.activeSelf)
                            TGuildMainManager.Self.mUI.SetContent();
                }
                break;
            case (byte)ecGuild.eGangData:     //3.玩家軍團資料更新Sub
                {
                    lSubKind = iMsg.GetMsgToByte();
                    switch (lSubKind)
                    {
                        case (byte)ecGangData.eGangID:
                            {
                                // The guild id arrives as a word. A value of 0 means the player no
                                // longer has a guild and drives the clean-up below.
                                GManData.mPlayer.Gang.GangID = iMsg.GetMsgToWord();
                                // This byte is read and discarded so that the reason byte after it
                                // is read from the right position.
                                iMsg.GetMsgToByte();
                                // Reasons 1 to 4 each select a text. Any other value leaves lText
                                // empty, yet the box below is still shown with that empty text.
                                int lReason = iMsg.GetMsgToByte();
                                string lText = string.Empty;
                                if (lReason == 1)
                                {
                                    lText = TUITextManager.Self.GetUIText(200912);
                                }
                                else if (lReason == 2)
                                {
                                    lText = TUITextManager.Self.GetUIText(200911);
                                }
                                else if (lReason == 3)
                                {
                                    lText = TUITextManager.Self.GetUIText(200837);
                                }
                                else if (lReason == 4)
                                {
                                    lText = TUITextManager.Self.GetUIText(200836);
                                }

                                // Nonzero ids only update GangID. The box and the clearing of
                                // guild data happen only when the id drops to 0.
                                if (GManData.mPlayer.Gang.GangID == 0)
                                {
                                    // Inside the guild map, the box appears only in the lobby
                                    // scene with the main manager present, and pressing it runs
                                    // BackEvent. Outside the guild map, a lobby scene just shows
                                    // the box. Any other scene shows nothing.
                                    if (MLobbyMap.sNowMapState == eMap.Guild)
                                    {
                                        if (MMapChanSys.Self.mScene == EScene.Lobby && TGuildMainManager.Self != null)
                                        {
                                            // The lambda reads TGuildMainManager.Self when the box
                                            // is pressed, not when it is shown.
                                            MInfoBox.Self.ShowMessage(lText, string.Empty, new TOnEvent(() => TGuildMainManager.Self.mUI.BackEvent()));
                                        }
                                    }
                                    else if (MMapChanSys.Self.mScene == EScene.Lobby)
                                    {
                                        MInfoBox.Self.ShowMessage(lText, string.Empty, null);
                                    }
                                    // Runs for a zero id whatever the scene, so cached guild data
                                    // is dropped even when no box was shown.
                                    GManData.ClearGuildData();
                                }
                            }
                            break;
                        case (byte)ecGangData.eApplyID:
                            GManData.mPlayer.Gang.ApplyID = iMsg.GetMsgToWord();
                            break;
                        case (byte)ecGangData.eDelay:
                            GManData.mPlayer.Gang.Delay = iMsg.GetMsgToByte();
                            break;
                        case (byte)ecGangData.eDayDiamond:
                            GManData.mPlayer.Gang.DayDiamond = iMsg.GetMsgToWord();
                            break;
                        default:
                            Debug.Log("錯誤訊息:" + lKind + "-" + lSubKind);
                            break;
                    }
                }
                break;
            case (byte)ecGuild.eGuildList:    //11.軍團列表
                {
                    // The entry count is a single byte, so a list carries at most 255 guilds.
                    lNumber = iMsg.GetMsgToByte();
                    // An empty list shows a box and stops. The previous list contents stay
                    // untouched, because the clearing below is never reached.
                    if (lNumber == 0)
                    {
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200816), string.Empty, null);
                        return;
                    }

                    // The target list is created on first use and cleared otherwise, so a new
                    // reply replaces the old entries instead of adding to them.
                    if (mListKind == 1 || mListKind == 2)
                    {
                        if (TGuildManager.Self == null)
                            return;
                        if (TGuildManager.Self.mUI.mExistGuildData == null)
                            TGuildManager.Self.mUI.mExistGuildData = new List<TGuildData>();
                        else
                            TGuildManager.Self.mUI.mExistGuildData.Clear();
                    }
                    else if (mListKind == 3)
                    {
                        if (TGuildManager.Self == null)
                            return;
                        if (TGuildManager.Self.mUI.mSearchGuildData == null)
                            TGuildManager.Self.mUI.mSearchGuildData = new List<TGuildData>();
                        else
                            TGuildManager.Self.mUI.mSearchGuildData.Clear();
                    }

                    // Level-to-capacity data is needed for every entry. Without it the handler
                    // stops, after the list may already have been cleared.
                    if (TGuildUpgradeManager.Self == null)
                        return;

                    // All five fields are read for each entry even when mListKind matches no list,
                    // which keeps later entries aligned.
                    for (byte i = 0; i < lNumber; ++i)
                    {
                        ushort lGuildID = iMsg.GetMsgToWord();
                        byte lGuildLv = iMsg.GetMsgToByte();
                        string lGuildName = iMsg.GetMsgToWordLenStr();
                        string lGuildTitle = iMsg.GetMsgToWordLenStr();
                        byte lPeople = iMsg.GetMsgToByte();
                        // Capacity is not sent. It is looked up from the upgrade data by the guild
                        // level, so a level-3 guild gets the MaxPeopleNumber of level 3.
                        byte lMaxPeople = TGuildUpgradeManager.Self.GetData(lGuildLv).MaxPeopleNumber;
                        TGuildData lData = new TGuildData(lGuildID, lGuildLv, lGuildName, lGuildTitle, lPeople, lMaxPeople, string.Empty, 0, 0);
                        // Kind 1 and kind 2 share one list. Kind 3 uses the separate search list.
                        if (mListKind == 1 || mListKind == 2)
                            TGuildManager.Self.mUI.mExistGuildData.Add(lData);
                        else if (mListKind == 3)
                            TGuildManager.Self.mUI.mSearchGuildData.Add(lData);
                    }

                    // Kind 1 opens the join screen, kind 2 redraws it in place through
                    // TGuildJoinManager, and kind 3 opens the search results. Other kinds change
                    // no screen.
                    if (mListKind == 1)
                        TGuildManager.Self.mUI.ToJoinGuildUI();
                    else if (mListKind == 2)
                        TGuildJoinManager.Self.mUI.Reflash();
                    else if (mListKind == 3)
                        TGuildSearchManager.Self.mUI.ToSearchGuildEndUI();
                }
                break;
            case (byte)ecGuild.eGuildInfo:    //12.軍團資訊
                {
                    // Fills the static data for the info screen, reading the manifesto before the
                    // contribution. The screen opens only when the main UI manager exists.
                    MGuildInfoUI.mGuildInfoData.Manifesto = iMsg.GetMsgToWordLenStr();
                    MGuildInfoUI.mGuildInfoData.Contribution = iMsg.GetMsgToInt();
                    if (TMainUIManger.Self != null)
                    {
                        TMainUIManger.Self.mUI.ToGuildInfoUI();
                    }
                }
                break;
            case (byte)ecGuild.eGetSceneData:    //13.取得軍團場景必要資訊
                {
                    // Replaces the cached guild record and prepares the applicant arrays, exactly
                    // like eAllData in the eGuildData branch.
                    GManData.GuildData = iMsg.GetMsgToJsonType<TGangDataType>(false);
                    if (GManData.GuildData.ApplyName == null)
                    {
                        GManData.GuildData.ApplyName = new string[GManData.GuildData.ApplyManID.Length];
                        GManData.GuildData.ApplyLevel = new ushort[GManData.GuildData.ApplyManID.Length];
                        GManData.GuildData.ApplyMData = new TFMonsterData[GManData.GuildData.ApplyManID.Length];
                        GManData.GuildData.ApplyDateTime = new TDateTime[GManData.GuildData.ApplyManID.Length];
                    }
                }
                break;
            case (byte)ecGuild.eGetMemberData:    //14.取得成員資料
                {
                    // The count is stored for whichever member screen mode is active. Mode Main
                    // stores no count.
                    lNumber = iMsg.GetMsgToByte();
                    if (MGuildMemberUI.mMemberMode == eMemberMode.Member)
                        MGuildMemberUI.mCount = lNumber;
                    else if (MGuildMemberUI.mMemberMode == eMemberMode.Delete)
                        MDeleteMemberUI.mCount = lNumber;
                    else if (MGuildMemberUI.mMemberMode == eMemberMode.Appoint)
                        MGuildAppointUI.mCount = lNumber;

                    // With no member array, nothing is read past the count, and none of the flags
                    // or screen changes below run.
                    if (GManData.GuildData.Member == null)
                        return;

                    // Each entry carries its slot, id, level, two JSON objects, four ints, a name
                    // and an online byte. All are read even when the entry is skipped.
                    for (byte i = 0; i < lNumber; ++i)
                    {
                        byte lPlace = iMsg.GetMsgToByte();
                        int lManID = iMsg.GetMsgToInt();
                        ushort lLevel = iMsg.GetMsgToWord();
                        TFMonsterData lMData = iMsg.GetMsgToJsonType<TFMonsterData>(false);
                        TDateTime lDateTime = iMsg.GetMsgToJsonType<TDateTime>(false);
                        int lAllGranary = iMsg.GetMsgToInt();
                        int lContribution = iMsg.GetMsgToInt();
                        int lMonContribution = iMsg.GetMsgToInt();
                        int lDayContribution = iMsg.GetMsgToInt();
                        string lName = iMsg.GetMsgToWordLenStr();
                        byte lOnline = iMsg.GetMsgToByte();
                        // An entry is applied only if its slot still holds the same member id, so
                        // data for a slot whose occupant changed is dropped.
                        if (GManData.GuildData.Member[lPlace - 1].mManID == lManID)
                        {
                            GManData.GuildData.Member[lPlace - 1].mLevel = lLevel;
                            GManData.GuildData.Member[lPlace - 1].mMData = lMData;
                            GManData.GuildData.Member[lPlace - 1].mDateTime = lDateTime;
                            GManData.GuildData.Member[lPlace - 1].mAllGranary = lAllGranary;
                            GManData.GuildData.Member[lPlace - 1].mContribution = lContribution;
                            GManData.GuildData.Member[lPlace - 1].mMonContribution = lMonContribution;
                            GManData.GuildData.Member[lPlace - 1].mDayContribution = lDayContribution;
                            GManData.GuildData.Member[lPlace - 1].mName = lName;
                            GManData.GuildData.Member[lPlace - 1].mOnline = lOnline;
                        }
                    }

                    // A pending donation takes priority. The main screen is refreshed, no member
                    // screen is opened, and the flag is cleared so the next reply navigates
                    // normally.
                    if (MGuildDonateDiamondUI.sHasDonate)
                    {
                        if (TGuildMainManager.Self != null)
                            TGuildMainManager.Self.mUI.SetData();
                        MGuildDonateDiamondUI.sHasDonate = false;
                    }
                    else if (MGuildBossUI.sIsDataSet)
                    {
                        // This path uses TGuildMainManager.Self without a null check, so it
                        // assumes the main guild screen exists when sIsDataSet is set. The flag is
                        // not cleared here.
                        TGuildMainManager.Self.mUI.ToGuildBoss();
                        MGameSys.DoStartCoroutine(TMainUIManger.Self.mUI.OpenGuildActivity());
                    }
                    else
                    {
                        // The mode chooses which screen shows the freshly filled members. Each one
                        // opens only if its manager exists.
                        if (MGuildMemberUI.mMemberMode == eMemberMode.Member)
                        {
                            if (TGuildMainManager.Self != null)
                                TGuildMainManager.Self.mUI.ToGuildMemberUI();
                        }
                        else if (MGuildMemberUI.mMemberMode == eMemberMode.Delete)
                        {
                            if (TGuildManageManager.Self != null)
                                TGuildManageManager.Self.mUI.ToDeleteMemberUI();
                        }
                        else if (MGuildMemberUI.mMemberMode == eMemberMode.Appoint)
                        {
                            if (TGuildConpetenceManager.Self != null)
                                TGuildConpetenceManager.Self.mUI.ToGuildAppointUI();
                        }
                        else if (MGuildMemberUI.mMemberMode == eMemberMode.Main)
                        {
                            // Main mode starts the guild scene coroutine and frees the boss
                            // manager. These two steps are independent of each other.
                            if (TMainUIManger.Self != null)
                                MGameSys.Self.StartCoroutine(TMainUIManger.Self.mUI.GuildSceneProcess());
                            if (TGuildBossManager.Self != null)
                                TGuildBossManager.Self.Free();
                        }
                    }
                }
                break;
            case (byte)ecGuild.eGetApplyData:    //15.取得申請者資料
                {
                    // The applicant count is stored before the null check, so the recruit screen
                    // sees the new count even when no entries are applied.
                    lNumber = iMsg.GetMsgToByte();
                    MRecruitMemberUI.mCount = lNumber;
                    if (GManData.GuildData.ApplyManID == null)
                        return;

                    for (byte i = 0; i < lNumber; ++i)
                    {
                        byte lPlace = iMsg.GetMsgToByte();
                        int lManID = iMsg.GetMsgToInt();
                        ushort lLevel = iMsg.GetMsgToWord();
                        TFMonsterData lMData = iMsg.GetMsgToJsonType<TFMonsterData>(false);
                        TDateTime lDateTime = iMsg.GetMsgToJsonType<TDateTime>(false);
                        string lName = iMsg.GetMsgToWordLenStr();
                        // Applied only if the slot still holds the same applicant id; otherwise
                        // the entry's fields are read and dropped.
                        if (GManData.GuildData.ApplyManID[lPlace - 1] == lManID)
                        {
                            // Allocates the four applicant arrays lazily, sized to ApplyManID, in
                            // case the record arrived without them.
                            if (GManData.GuildData.ApplyName == null)
                            {
                                GManData.GuildData.ApplyName = new string[GManData.GuildData.ApplyManID.Length];
                                GManData.GuildData.ApplyLevel = new ushort[GManData.GuildData.ApplyManID.Length];
                                GManData.GuildData.ApplyMData = new TFMonsterData[GManData.GuildData.ApplyManID.Length];
                                GManData.GuildData.ApplyDateTime = new TDateTime[GManData.GuildData.ApplyManID.Length];
                            }
                            GManData.GuildData.ApplyLevel[lPlace - 1] = lLevel;
                            GManData.GuildData.ApplyMData[lPlace - 1] = lMData;
                            GManData.GuildData.ApplyDateTime[lPlace - 1] = lDateTime;
                            GManData.GuildData.ApplyName[lPlace - 1] = lName;
                        }
                    }

                    // The recruit screen opens after all entries are applied, and only if the
                    // manage screen's manager exists.
                    if (TGuildManageManager.Self != null)
                    {
                        TGuildManageManager.Self.mUI.ToRecruitMemberUI();
                    }
                }
                break;
            case (byte)ecGuild.eGuildRank:    //18.軍團排行
                {
                    // The rank list shares the empty-list rule with the guild list: a 0 count
                    // shows a box and leaves the old ranking in place.
                    lNumber = iMsg.GetMsgToByte();
                    if (lNumber == 0)
                    {
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200816), string.Empty, null);
                        return;
                    }

                    // Both the rank screen and the upgrade data are required. Without either, the
                    // handler stops before reading any entry.
                    if (TGuildRankManager.Self == null)
                        return;
                    if (TGuildRankManager.Self.mUI.mRankGuildData == null)
                        TGuildRankManager.Self.mUI.mRankGuildData = new List<TGuildData>();
                    else
                        TGuildRankManager.Self.mUI.mRankGuildData.Clear();

                    if (TGuildUpgradeManager.Self == null)
                        return;

                    for (byte i = 0; i < lNumber; ++i)
                    {
                        // Rank entries carry a leading rank byte; otherwise they match guild-list
                        // entries. The rank goes into the last argument of TGuildData, where the
                        // list branch passes 0.
                        byte lRank = iMsg.GetMsgToByte();
                        ushort lGuildID = iMsg.GetMsgToWord();
                        byte lGuildLv = iMsg.GetMsgToByte();
                        string lGuildName = iMsg.GetMsgToWordLenStr();
                        string lGuildTitle = iMsg.GetMsgToWordLenStr();
                        byte lPeople = iMsg.GetMsgToByte();
                        byte lMaxPeople = TGuildUpgradeManager.Self.GetData(lGuildLv).MaxPeopleNumber;
                        TGuildData lData = new TGuildData(lGuildID, lGuildLv, lGuildName, lGuildTitle, lPeople, lMaxPeople, string.Empty, 0, lRank);
                        TGuildRankManager.Self.mUI.mRankGuildData.Add(lData);
                    }

                    // This is always true here, because a null manager returned earlier.
                    if (TGuildRankManager.Self != null)
                    {
                        TGuildRankManager.Self.mUI.ToGuildAllRankUI();
                    }
                }
                break;
            #region 軍團活動
            case (byte)ecGuild.eGetActivity:
                {
                    // Reads the activity header fields in wire order: a word, an int, a byte, an
                    // int and a byte.
                    MGuildFightListUI.sKeyCount = iMsg.GetMsgToWord();
                    MGuildFightListUI.sGuildGlory = iMsg.GetMsgToInt();
                    MGuildFightListUI.sGloSpendTime = iMsg.GetMsgToByte();
                    MGuildFightListUI.sGuildRes = iMsg.GetMsgToInt();
                    MGuildFightListUI.sResSpendTime = iMsg.GetMsgToByte();

                    byte lBossCount = iMsg.GetMsgToByte();

                    Debug.Log(lBossCount);
                    // The boss list is cleared before refilling, so it always mirrors the latest
                    // reply. A count of 0 leaves it empty.
                    MGuildFightListUI.sBossDataL.Clear();
                    // Each boss is read as an int, a name string, two ints, a status byte, an int
                    // and a time byte, then stored in received order.
                    for (byte i = 0; i < lBossCount; ++i)
                    {
                        int lcustomId = iMsg.GetMsgToInt();
                        string lbossName = iMsg.GetMsgToWordLenStr();
                        int lrHp = iMsg.GetMsgToInt();
                        int lcHp = iMsg.GetMsgToInt();
                        byte lstatus = iMsg.GetMsgToByte();
                        int lcustomer = iMsg.GetMsgToInt();
                        byte lTime = iMsg.GetMsgToByte();
                        MGuildFightListUI.sBossDataL.Add(new MGuildFightListUI.ListData(lcustomId, lbossName, lrHp, lcHp, lstatus, lcustomer, lTime));
                    }

                    // 1 shows the flower and 0 hides it. Any other value changes nothing.
                    byte lActType = iMsg.GetMsgToByte();
                    if (lActType == 1)
                    {
                        if (TGuildMainManager.Self != null)
                        {
                            TGuildMainManager.Self.mUI.ShowFlower();
                        }
                        else
                        {
                            // With no main screen present, the state is recorded in
                            // MGuildMainUI.sIsActivityStart instead of being shown.
                            MGuildMainUI.sIsActivityStart = true;
                        }
                    }
                    else if (lActType == 0)
                    {
                        if (TGuildMainManager.Self != null)
                        {
                            TGuildMainManager.Self.mUI.HideFlower();
                        }
                        else
                        {
                            MGuildMainUI.sIsActivityStart = false;
                        }
                    }
                }
                break;
            case (byte)ecGuild.eGetActContri:
                {
                    // The outcome byte is switched on directly. Codes other than 1 to 3 are
                    // consumed silently, with no log.
                    switch (iMsg.GetMsgToByte())
                    {
                        case 1:
                            {
                                MGuildFightListUI.sGuildGlory = iMsg.GetMsgToInt();
                                MGuildFightListUI.sGuildRes = iMsg.GetMsgToInt();
                                int lifBossKeyDrop = iMsg.GetMsgToInt();    //那次軍團祝福發生打開Boss機率的次數
                                int laddGuildGranary = iMsg.GetMsgToInt();//捐獻後需帳上增加增加的物資
                                int lplayer = iMsg.GetMsgToInt();
                                // Finds the contributing member by id and stops at the first
                                // match. If no member matches, no member is updated.
                                for (int j = 0; j < GManData.GuildData.Member.Length; j++)
                                {
                                    if (GManData.GuildData.Member[j].mManID == lplayer)
                                    {
                                        // The third and fourth ints read above are stored into the
                                        // member's mContribution and mAllGranary.
                                        GManData.GuildData.Member[j].mContribution = lifBossKeyDrop;
                                        GManData.GuildData.Member[j].mAllGranary = laddGuildGranary;
                                        break;
                                    }
                                }
                                if (TGuildMainManager.Self != null)
                                    TGuildMainManager.Self.mUI.SetData();

                                // Other players' contributions update data silently. Only the
                                // local player's own contribution shows the box, whose callback
                                // needs TGuildDonateListManager.Self.
                                if (lplayer == GManData.mPlayer.ManID)
                                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(101298), TUITextManager.Self.GetUIText(200155), new TOnEvent(TGuildDonateListManager.Self.mUI.ToDonateList));
                            }
                            break;
                        case 2:
                            {
                                //不是軍團成員
                                UnityEngine.Debug.Log("捐獻失敗014-001_21_2");
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(101299), TUITextManager.Self.GetUIText(200156), new TOnEvent(TGuildDonateListManager.Self.mUI.ToDonateList));
                            }
                            break;
                        case 3:
                            {
                                //數量不足
                                UnityEngine.Debug.Log("數量不足014-001_21_3");
                                // The text id is offset by the donate kind. For example, sKind 2
                                // gives text 101207, so each kind needs its own consecutive text
                                // entry.
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(101205 + (int)MGuildDonateListUI.sKind), TUITextManager.Self.GetUIText(200155), new TOnEvent(TGuildDonateListManager.Self.mUI.ToDonateList));
                            }
                            break;

                    }
                }
                break;
            #endregion
            default:
                // Unknown reply families are only logged, with the kind byte.
                Debug.Log("錯誤訊息:" + lKind);
                break;
        }
    }


    #region 軍團建設

    /// <summary>
    /// 軍團建設
    /// </summary>
    public static void Send_GuildBuild_Msg(byte iKind, byte iBuild)
    {
        // Follows the same open, clear, push and send sequence as Send_Guild_Msg, under the
        // building command.
        TConnectManager.Self.Open();
        // The byte values are appended as text in sequence, so kind 1 with building 3 logs as
        // Send_Guild_Msg:13.
        Debug.Log("Send_GuildBuild_Msg:" + iKind + iBuild);

        GSocket.Clear();//step 1. 清除TPacket快取
        TPacket.PushByte((byte)iKind);
        switch (iKind)
        {
            case (byte)ein_GuildBuild.BuildUpgrade:    //1.建築升級=>建築類型
                {
                    TPacket.PushByte(iBuild);
                }
                break;
            case (byte)ein_GuildBuild.GetBuildingExp:  //2.取得建築經驗值=>建築類型
                {
                    TPacket.PushByte(iBuild);
                }
                break;
            // Sends only the kind byte, and iBuild is ignored. The single-argument overload below
            // suits this kind.
            case (byte)ein_GuildBuild.GetWeaponShow: //3
                {

                }
                break;
        }

        // Replies to this command are decoded by Rec_GuildBuild_Msg.
        GSocket.SendMsg((byte)eNetCmdType.eCHAR, (byte)eCharNetCmdType.eGUIDBUILD);
    }

    /// <summary>
    /// 軍團建設
    /// </summary>
    /// <param name="iKind"></param>
    public static void Send_GuildBuild_Msg(byte iKind)
    {
        // Passes building 0. It is pushed only for the kinds that read iBuild.
        Send_GuildBuild_Msg(iKind, 0);
    }

    public static void Rec_GuildBuild_Msg(ref TNetMsg iMsg)
    {
        // Called first, as in the other reply handlers, before any byte is read.
        TConnectManager.Self.Open(false);

        byte lKind = iMsg.GetMsgToByte();
        Debug.Log("Rec_GuildBuild_Msg");
        switch (lKind)
        {
            case (byte)ecGuildBuild.eUpgrade:    //1.建築升級Sub
                {
                    byte lSubKind = iMsg.GetMsgToByte();
                    switch (lSubKind)
                    {
                        case (byte)ecGuildBuildUpgradeSuccess.eSuccess:       //升級/捐獻成功
                            {
                                // Reads two bytes, then seven ints, in this fixed order.
                                // Reordering any read shifts every value after it.
                                byte lBuildKind = iMsg.GetMsgToByte();
                                byte lBuildCount = iMsg.GetMsgToByte();
                                int lBuildExp = iMsg.GetMsgToInt();
                                int lMoney = iMsg.GetMsgToInt();
                                int lDiamond = iMsg.GetMsgToInt();
                                int lGranary = iMsg.GetMsgToInt();
                                int lDayContribute = iMsg.GetMsgToInt();
                                int lMonthContribute = iMsg.GetMsgToInt();
                                int lAllContribute = iMsg.GetMsgToInt();

                                // Money and diamonds are overwritten with the server's totals, not
                                // adjusted by deltas. This differs from the create-success branch
                                // above, which subtracts costs.
                                GManData.mPlayer.Money = lMoney;
                                // The int is reinterpreted as uint, so a negative value would
                                // become a very large diamond count.
                                GManData.mPlayer.KeepData.Diamond = (uint)lDiamond;

                                // Only the local player's member entry is updated, and the loop
                                // stops at the first match.
                                for (int i = 0; i < GManData.GuildData.Member.Length; i++)
                                {
                                    if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
                                    {
                                        GManData.GuildData.Member[i].mAllGranary = lGranary;
                                        GManData.GuildData.Member[i].mDayContribution = lDayContribute;
                                        GManData.GuildData.Member[i].mMonContribution = lMonthContribute;
                                        GManData.GuildData.Member[i].mContribution = lAllContribute;
                                        break;
                                    }
                                }
                                if (TGuildMainManager.Self != null)
                                    if (TGuildMainManager.Self.mUI.gameObject.activeSelf)
                                        TGuildMainManager.Self.mUI.SetContent();

                                // The develop screen receives the building kind, count and
                                // experience even when the kind is out of range. The range is only
                                // logged afterwards.
                                if (TGuildBuildDevelopManager.Self != null)
                                {
                                    TGuildBuildDevelopManager.Self.mUI.BuildSeccess((eBuildingKind)lBuildKind, lBuildCount, lBuildExp);
                                }
                                // Valid building kinds are 1 to 4. Anything else is logged but
                                // processed no differently.
                                if (lBuildKind > 4 || lBuildKind <= 0)
                                {
                                    Debug.Log("錯誤訊息:" + lKind + "_" + lSubKind + "_" + lBuildKind);
                                }
                                Debug.Log("軍團建設投資成功訊息aBuildKind:" + lBuildKind + " aBuildCount:" + lBuildCount + " aBuildExp:" + lBuildExp + " aMoney:" + lMoney + " aDiamond:" + lDiamond + " aGranary:" + lGranary + " aDayContribute:" + lDayContribute + " aMonthContribute:" + lMonthContribute + " aAllContribute:" + lAllContribute);
                            }
                            break;
                        case (byte)ecGuildBuildUpgradeSuccess.eDone:        //物資升級成功
                            {
                                // The read order here is int, byte, byte: granary first, then the
                                // building kind, then its new level.
                                int lGranary = iMsg.GetMsgToInt();
                                byte lBuildKind = iMsg.GetMsgToByte();
                                byte lPreLv = 0;
                                byte lBuildLv = iMsg.GetMsgToByte();
                                // The granary is stored before the kind is checked, so it stays
                                // updated even if the early return below fires.
                                GManData.GuildData.Granary = lGranary;
                                // Each building kind maps to one player level field. The old level
                                // is kept so that a change can be detected.
                                switch ((eBuildingKind)lBuildKind)
                                {
                                    case eBuildingKind.Weapon:
                                        {
                                            lPreLv = GManData.mPlayer.ATKLV;
                                            GManData.mPlayer.ATKLV = lBuildLv;
                                        }
                                        break;
                                    case eBuildingKind.Pharmacy:
                                        {
                                            lPreLv = GManData.mPlayer.HPLV;
                                            GManData.mPlayer.HPLV = lBuildLv;
                                        }
                                        break;
                                    case eBuildingKind.Military:
                                        {

                                            lPreLv = GManData.mPlayer.RHPLV;
                                            GManData.mPlayer.RHPLV = lBuildLv;
                                        }
                                        break;
                                    case eBuildingKind.Wine:
                                        {

                                            lPreLv = GManData.mPlayer.ENGLV;
                                            GManData.mPlayer.ENGLV = lBuildLv;
                                        }
                                        break;
                                    default:
                                        // An unknown kind returns without the rebuild or the box.
                                        // Only the granary update above remains.
                                        return;
                                }
                                // The building is rebuilt in the map only in the guild map and
                                // only when its level actually changed. A repeated level reply
                                // does nothing here.
                                if (MLobbyMap.sNowMapState == eMap.Guild)
                                {
                                    if (lPreLv != lBuildLv)
                                    {
                                        MGameSys.DoStartCoroutine(MLobbyMap.Self.BuildGuildBuildings((eBuildingKind)lBuildKind));
                                        if (TGuildBuildDevelopManager.Self != null)
                                        {
                                            TGuildBuildDevelopManager.Self.mUI.UpgradeUIBuilding((eBuildingKind)lBuildKind);
                                        }

                                    }
                                }
                                // The success box is shown for every known building kind, even
                                // when no rebuild happened.
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201026), TUITextManager.Self.GetUIText(200155));
                            }
                            break;
                        case (byte)ecGuildBuildUpgradeSuccess.eLevelUp:      //取得建築經驗值
                            {
                                // Four ints in fixed building order: weapon, pharmacy, military,
                                // wine.
                                MGuildBuildDevelopUI.mWeaponExp = iMsg.GetMsgToInt();
                                MGuildBuildDevelopUI.mPharmacyExp = iMsg.GetMsgToInt();
                                MGuildBuildDevelopUI.mMilitaryExp = iMsg.GetMsgToInt();
                                MGuildBuildDevelopUI.mWineExp = iMsg.GetMsgToInt();
                                if (TGuildBuildDevelopManager.Self != null)
                                {
                                    TGuildBuildDevelopManager.Self.mUI.SetBuildingExp();
                                }
                                // After storing the experience values, the develop screen is
                                // opened from the build menu, if that menu's manager exists.
                                if (TGuildBuildMenuManager.Self != null)
                                    TGuildBuildMenuManager.Self.mUI.OpenGuildBuildDevelopUI();
                            }
                            break;
                        default:
                            Debug.Log("錯誤訊息:" + lKind + "_" + lSubKind);
                            break;

                    }
                }
                break;
            case (byte)ecGuildBuild.eGetBuildingExp: //2.建設失敗Sub
                {
                    // Every failure code maps to one box. Unknown codes are only logged, as
                    // kind_subkind.
                    byte lSubKind = iMsg.GetMsgToByte();
                    switch (lSubKind)
                    {
                        case (byte)ecGetBuildingExpFail.eFail:       //失敗
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200156), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eNoGuildData:        //無此軍團
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201014), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eETCError:           //系統錯誤
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201015), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eHasGuild:       //已經有軍團/權限不足
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200650), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eHasNoWeaponLv:        //無武器坊等級
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eHasError:           //系統錯誤
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201016), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eMaxLv:           //已滿級
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201017), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eNoCharData:           //取不到該角色的資料
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201018), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eRetMaxLv:           //繳回後角色等級已滿
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201017), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eNotEnoughLv:           //目前軍團的武器坊等級不足以進行此動作
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201019), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eNotEnoughExp:           //目前軍團的武器坊經驗不足以進行此動作
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201020), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eNoMember:
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200817), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGetBuildingExpFail.eError:           //錯誤訊息
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201047), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        default:
                            Debug.Log("錯誤訊息:" + lKind + "_" + lSubKind);
                            break;

                    }

                }
                break;
            default:
                Debug.Log("錯誤訊息:" + lKind);
                break;

        }
    }

    #endregion

    #region  軍團商店

    /// <summary>
    /// 軍團商店
    /// </summary>
    public static void Send_GuildStore_Msg(int iID)
    {
        // Uses the same open, clear and send sequence as the other senders.
        TConnectManager.Self.Open();
        Debug.Log("Send_GuildStore_Msg:" + iID);

        GSocket.Clear();//step 1. 清除TPacket快取
        // The store packet has no kind byte; the item id is its whole payload.
        TPacket.PushInt(iID);
        GSocket.SendMsg((byte)eNetCmdType.eCHAR, (byte)eCharNetCmdType.eGUIDSTORE);
    }

    public static void Rec_GuildStore_Msg(ref TNetMsg iMsg)
    {
        TConnectManager.Self.Open(false);

        byte lKind = iMsg.GetMsgToByte();

        Debug.Log("Rec_GuildStore_Msg");
        switch (lKind)
        {
            case (byte)ecGuildStore.eBuy:    //1.購買成功
                {
                    // Seven ints in fixed order: id, money, diamonds, granary, contribution,
                    // badge, silver.
                    int lID = iMsg.GetMsgToInt();
                    int lMoney = iMsg.GetMsgToInt();
                    int lDiamond = iMsg.GetMsgToInt();
                    int lGranary = iMsg.GetMsgToInt();
                    int lContribute = iMsg.GetMsgToInt();
                    int lBadge = iMsg.GetMsgToInt();
                    int lSMoney = iMsg.GetMsgToInt();

                    // Money, diamonds and silver are overwritten with the server's totals, not
                    // adjusted by deltas.
                    GManData.mPlayer.Money = lMoney;
                    GManData.mPlayer.KeepData.Diamond = (uint)lDiamond;
                    GManData.mPlayer.SMoney = lSMoney;
                    for (int i = 0; i < GManData.GuildData.Member.Length; i++)
                    {
                        if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
                        {
                            GManData.GuildData.Member[i].mAllGranary = lGranary;
                            GManData.GuildData.Member[i].mContribution = lContribute;
                            break;
                        }
                    }
                    // The badge count is narrowed to ushort, so values above 65535 lose their high
                    // bits.
                    GManData.mPlayer.Badge = (ushort)lBadge;
                    if (MLobbyMap.sNowMapState == eMap.Guild && TGuildStoreDataManager.Self != null)
                    {
                        // Shows a box for every store entry whose ID matches, so duplicate IDs
                        // would show several boxes. Nothing is shown outside the guild map.
                        for (int i = 0; i < TGuildStoreDataManager.Self.mData.Length; i++)
                        {
                            if (TGuildStoreDataManager.Self.mData[i].ID == lID)
                            {
                                MInfoBox.Self.ShowMessage(string.Format(TUITextManager.Self.GetUIText(201036), TUITextManager.Self.GetUIText(TGuildStoreDataManager.Self.mData[i].CommodityNameID)), TUITextManager.Self.GetUIText(200155));
                            }
                        }
                    }

                    // Each screen is redrawn only if it exists and is active.
                    if (TGuildMainManager.Self != null)
                        if (TGuildMainManager.Self.mUI.gameObject.activeSelf)
                            TGuildMainManager.Self.mUI.SetContent();

                    if (TGuildStoreTitleManager.Self != null)
                        if (TGuildStoreTitleManager.Self.mUI.gameObject.activeSelf)
                            TGuildStoreTitleManager.Self.mUI.SetContent();

                    // After the local update, fresh guild player data is requested from the
                    // server.
                    GMsgCommon.Send_GetPlayerData_Msg((ushort)ecCGetPlayerData.eGuild);
                    Debug.Log("軍團商店購買成功訊息ID:" + lID + " Money:" + lMoney + " Diamond:" + lDiamond + " Granary:" + lGranary + " Contribute:" + lContribute + " Badge:" + lBadge);

                }
                break;
            case (byte)ecGuildStore.eBuyFail:    //2.購買失敗Sub
                {
                    // Each failure code shows one box. Unknown codes are only logged, as
                    // kind_subkind.
                    byte lSubKind = iMsg.GetMsgToByte();
                    switch (lSubKind)
                    {
                        case (byte)ecGuildStoreFail.eFail:       //失敗
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201028), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eID:        //找不到ID
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201029), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eNotExist:           //沒加入軍團
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200650), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eNoGoods:           //商品已經賣完
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200053), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eNoTPGranary:           //沒物資
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201016), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eETCError:           //系統錯誤
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201030), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.ePurchase:        //AddPurchase_Item錯誤
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201031), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eNotEnoughMoney:
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201038), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eNoDiamond:
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201009), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eNoGuild:
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201037), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eNoBadge:
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200055), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eFullSpace:           //物品欄已滿
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201053), TUITextManager.Self.GetUIText(200156), null);
                            }
                            break;
                        case (byte)ecGuildStoreFail.eSilver:           //銀幣數量不足
                            {
                                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201059), TUITextManager.Self.GetUIText(200156), null);
                                // The silver shortfall also requests fresh guild player data,
                                // unlike the other failure codes.
                                GMsgCommon.Send_GetPlayerData_Msg((ushort)ecCGetPlayerData.eGuild);
                            }
                            break;
                        default:
                            Debug.Log("錯誤訊息:" + lKind + "_" + lSubKind);
                            break;

                    }
                }
                break;
            default:
                // Unknown store reply kinds are only logged.
                Debug.Log("錯誤訊息:" + lKind);
                break;

        }
    }


    #endregion

    #endregion
}
