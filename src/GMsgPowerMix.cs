/*
 * Builds and sends requests for soldier fusion (standard, typed and pro), tool fusion, tool
 * upgrade, single and mass tool decomposition, fusion charge quotes and soldier locking, and
 * handles the server's replies to them. Each Send method clears the socket, pushes fields through
 * TPacket in a fixed order, and ends with GSocket.SendMsg and a two-part code. Each Rec method
 * reads a status byte first, then reads further fields only in the order the server wrote them.
 * Replies update GManData and UI singletons by re-reading the selection indexes those singletons
 * held when the request went out, so those indexes must not change while a request is pending. The
 * one piece of state kept here is the last quoted charge price, which the charge reply sets and
 * the fusion result reads.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds only static members, so every method is called on the class and all of them share the one
/// static price field.
/// </summary>
public class GMsgPowerMix
{
	/// <summary>
	/// Packs the standard fusion request from TSoldierPowerMixManager.Self.mUI, which must be
	/// non-null because it is used without a check. The layout is the type byte, the main index as
	/// a word, its stack count as a dword, the count of filled sub slots, and then a word index and
	/// a dword stack count for each filled slot. Convert.ToUInt16 throws OverflowException for a
	/// negative index, so the main index must be set before calling.
	/// </summary>
	public static void Send_PowerMix_Msg(byte iType)
	{
		// The counter fits in a byte because at most five slots are counted.
		byte b = 0;
        // The connection indicator is raised only when the manager exists, and the request is
        // still sent when it does not.
        if (TConnectManager.Self == null)
        {
        }
        else
        {
            TConnectManager.Self.Open(true, 0);
        }
        // This counting pass runs before any push because the count byte goes out ahead of the
        // slot entries it describes.
        for (int i = 0; i < 5; i++)
        {
            if (TSoldierPowerMixManager.Self.mUI.mSoldierIndexSub[i] != -1)
            {
                b += 1;
            }
        }
		// Every Send method here calls Clear first, then pushes, then SendMsg, and the order of
		// the pushes is the layout the server reads.
		GSocket.Clear();
        TPacket.PushByte(iType);
		// The main slot's index and its stack count come from the same ItemAy entry as it stands
		// at send time, so both describe one item.
		TPacket.PushWord(Convert.ToUInt16(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain));
		TPacket.PushDWord(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain].NumStack);
		// b counts the filled slots, and the loop below sends only those, skipping -1 entries
		// wherever they are; with slots {5, -1, 7, -1, -1}, b is 2 and the packet holds slots 0
		// and 2.
		TPacket.PushByte(b);
		for (int j = 0; j < 5; j++)
		{
			if (TSoldierPowerMixManager.Self.mUI.mSoldierIndexSub[j] == -1)
			{
				continue;
			}
			// Empty slots hold -1 and were skipped above, so only non-negative indexes reach
			// Convert.ToUInt16 here.
			TPacket.PushWord(Convert.ToUInt16(TSoldierPowerMixManager.Self.mUI.mSoldierIndexSub[j]));
			TPacket.PushDWord(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexSub[j]].NumStack);
		}
		GSocket.SendMsg(3, 14);
	}

    /// <summary>
    /// Handles the reply to a standard fusion. Statuses 1 to 4 are success grades that share one
    /// body layout: a JSON item, then three words. Status 255 carries a reason byte, and any other
    /// status gets a generic error box. The result is applied to mUI.mSoldierIndexMain, so that
    /// index must still point at the item that was sent.
    /// </summary>
    public static void Rec_PowerMixResult_Msg(ref TNetMsg iMsg)
    {
        // The status byte has to be read first, because every later read depends on which branch
        // it selects.
        byte msg_byte = WelbeTec_Extension.GetMsgToByte(iMsg);

        // The indicator is lowered before branching, so error replies clear it as well.
        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(false, 0);
        }

        // When the flag is set, statuses 1 to 4 report a purchase and a use under a fixed label.
        // The amount is the price stored by the last charge-quote reply, which is 0 if no quote
        // reply has arrived yet.
        if (DefineCenter.sTalkingGame)
        {
            if (msg_byte == 1 || msg_byte == 2 || msg_byte == 3 || msg_byte == 4)
            {
                TalkingDataSDK.onPurchase("超级强化", 1, GMsgPowerMix.AskPowerMixCharge_Msg_price);
                TalkingDataSDK.onUse("超级强化", 1);
            }
        }

        switch (msg_byte)
        {
            // Cases 1 to 4 differ only in their log text and in the grade passed to
            // SetSuccessLevelWord.
            case 1:
                {
                    // The JSON item must be read before the three words, matching the order the
                    // server wrote them.
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("成功 Get 003_006 : " + msg_byte);

                    // These three words are passed unchanged to SetBonus, in the order read.
                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    // SetOldInfo must run before GManData.SetItem replaces the same slot. Run the
                    // other way round, the old and new panels would both show the new item.
                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
					// The grade passed here equals the status byte, so 1 to 4 stay aligned with
					// the success cases, and the pro result uses 101.
					TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(1);
					TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

					// The animation coroutine is started through MGameSys.Self rather than on the
					// fusion UI object.
					MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // This case has the same layout and steps as status 1, with grade 2.
            case 2:
                {
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("大成功 Get 003_006 : " + msg_byte);

                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
					TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(2);
					TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

					MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // This case has the same layout and steps as status 1, with grade 3.
            case 3:
                {
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("超成功 Get 003_006 : " + msg_byte);

                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
					TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(3);
					TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

					MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // This case has the same layout and steps as status 1, with grade 4.
            case 4:
                {
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("完美成功 Get 003_006 : " + msg_byte);

                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
					TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(4);
					TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

					MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // On failure, no local item is changed. A reason byte picks the message, and the
            // screen is refreshed afterwards.
            case 255:
                {
                    // The reason byte is read only on this branch and on the generic one, so
                    // success replies carry no reason field.
                    byte msg_error_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
                    Debug.Log("失敗 Get 003_006 : " + msg_byte + "_" + msg_error_byte);
                    string lo_error_text;
                    // Reasons 1 to 9 map to consecutive text ids starting at 10192. Reasons 10 and
                    // 11 share one text, as do 12 and 13. Reasons 14 and 15 take the next two ids,
                    // 16 jumps to 10210, and 17 to 19 use a separate consecutive range. Any other
                    // reason shows its number as it stands, so reason 42 displays "42".
                    switch (msg_error_byte)
                    {
                        case 1:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10192);
                                break;
                            }
                        case 2:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10193);
                                break;
                            }
                        case 3:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10194);
                                break;
                            }
                        case 4:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10195);
                                break;
                            }
                        case 5:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10196);
                                break;
                            }
                        case 6:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10197);
                                break;
                            }
                        case 7:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10198);
                                break;
                            }
                        case 8:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10199);
                                break;
                            }
                        case 9:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10200);
                                break;
                            }
                        case 10:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10201);
                                break;
                            }
                        case 11:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10201);
                                break;
                            }
                        case 12:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10202);
                                break;
                            }
                        case 13:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10202);
                                break;
                            }
                        case 14:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10203);
                                break;
                            }
                        case 15:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10204);
                                break;
                            }
                        case 16:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10210);
                                break;
                            }
                        case 17:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(200576);
                                break;
                            }
                        case 18:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(200577);
                                break;
                            }
                        case 19:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(200578);
                                break;
                            }
                        default:
                            {
                                lo_error_text = msg_error_byte.ToString();
                                break;
                            }
                    }
                    // The header text gets ": " appended, and the single button calls the fusion
                    // UI's OnMsgBoxOk.
                    TInfoBoxData lo_datat_type4 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(10208) + ": ", lo_error_text, new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), null, true, true, true, string.Empty, null);
                    MInfoBox.Self.ShowBox(lo_datat_type4);

                    // Player data is requested again with arguments (9, 0, true) while the box is
                    // open, since this branch changed nothing locally.
                    GMsgCommon.Send_GetPlayerData_Msg(9, 0, true);

                    // Reset UI
                    TSoldierPowerMixManager.Self.mUI.Show();
                    break;
                }
            // Unknown statuses still consume a reason byte, but they only log it and show the
            // fixed text 10209. Unlike status 255, they neither refresh player data nor show the
            // UI again.
            default:
                {
                    byte msg_error_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
                    Debug.Log("錯誤 Get " + msg_byte + "_" + msg_error_byte);

                    TInfoBoxData lo_datat_type4 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(10208), TUITextManager.Self.GetUIText(10209), new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), null, true, true, true, string.Empty, null);
                    MInfoBox.Self.ShowBox(lo_datat_type4);
                    break;
                }
        }
    }

    /// <summary>
    /// Handles the typed fusion reply. It has the same branches and layout as the standard reply,
    /// except that every success case first reads a dword. Only statuses 3 and 4 subtract that
    /// dword from the diamond count, and no analytics call is made here.
    /// </summary>
    public static void Rec_TypedPowerMixResult_Msg(ref TNetMsg iMsg)
    {
        // As in the standard reply, the status byte comes first and decides how many further
        // fields are read.
        byte msg_byte = WelbeTec_Extension.GetMsgToByte(iMsg);

        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(false, 0);
        }
        switch (msg_byte)
        {
            case 1:
                {
                    // The dword is read in cases 1 and 2 even though it goes unused there, because
                    // skipping it would leave the reader misaligned for the JSON item that
                    // follows.
                    uint msg_dia_Type = WelbeTec_Extension.GetMsgToDWord(iMsg);
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("成功 Get 003_006 : " + msg_byte);

                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    // As in the standard reply, the old item is captured before SetItem overwrites
                    // the main slot.
                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(1);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

                    MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // This case has the same layout and steps as case 1, with grade 2, and also charges no
            // diamonds.
            case 2:
                {
                    uint msg_dia_Type = WelbeTec_Extension.GetMsgToDWord(iMsg);
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("大成功 Get 003_006 : " + msg_byte);

                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(2);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

                    MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // This case has the same layout as the lower grades, with grade 3, plus a diamond
            // deduction.
            case 3:
                {
                    uint msg_dia_Type = WelbeTec_Extension.GetMsgToDWord(iMsg);
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("超成功 Get 003_006 : " + msg_byte);

                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    // The dword read at the top of this case is taken off the stored diamond
                    // count. With 500 diamonds and a dword of 120, 380 remain.
                    GManData.mPlayer.KeepData.Diamond -= msg_dia_Type;
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(3);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

                    MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // This case has the same layout and steps as case 3, with grade 4 and the same diamond
            // deduction.
            case 4:
                {
                    uint msg_dia_Type = WelbeTec_Extension.GetMsgToDWord(iMsg);
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("完美成功 Get 003_006 : " + msg_byte);

                    ushort msg_point_add = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_point_add_max = WelbeTec_Extension.GetMsgToWord(iMsg);
                    ushort msg_soldier_index_add = WelbeTec_Extension.GetMsgToWord(iMsg);

                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    // The deduction happens before the item is stored, in the same order as case
                    // 3.
                    GManData.mPlayer.KeepData.Diamond -= msg_dia_Type;
                    GManData.SetItem(TSoldierPowerMixManager.Self.mUI.mSoldierIndexMain, msg_new_item_type);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(4);
                    TSoldierPowerMixManager.Self.mAnimationUI.SetBonus(msg_point_add, msg_point_add_max, msg_soldier_index_add, msg_new_item_type);

                    MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mUI.PowerMixToPowerMixAnimation_Coroutine());
                    break;
                }
            // The failure path matches the standard reply, with the same reason-to-text table,
            // refresh request and UI reset.
            case 255:
                {
                    byte msg_error_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
                    Debug.Log("失敗 Get 003_006 : " + msg_byte + "_" + msg_error_byte);
                    string lo_error_text;
                    // This table is the same as the standard reply's table.
                    switch (msg_error_byte)
                    {
                        case 1:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10192);
                                break;
                            }
                        case 2:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10193);
                                break;
                            }
                        case 3:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10194);
                                break;
                            }
                        case 4:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10195);
                                break;
                            }
                        case 5:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10196);
                                break;
                            }
                        case 6:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10197);
                                break;
                            }
                        case 7:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10198);
                                break;
                            }
                        case 8:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10199);
                                break;
                            }
                        case 9:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10200);
                                break;
                            }
                        case 10:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10201);
                                break;
                            }
                        case 11:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10201);
                                break;
                            }
                        case 12:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10202);
                                break;
                            }
                        case 13:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10202);
                                break;
                            }
                        case 14:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10203);
                                break;
                            }
                        case 15:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10204);
                                break;
                            }
                        case 16:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10210);
                                break;
                            }
                        case 17:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(200576);
                                break;
                            }
                        case 18:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(200577);
                                break;
                            }
                        case 19:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(200578);
                                break;
                            }
                        default:
                            {
                                lo_error_text = msg_error_byte.ToString();
                                break;
                            }
                    }
                    // The button callback and the ": " suffix are the same as in the standard
                    // reply's failure box.
                    TInfoBoxData lo_datat_type4 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(10208) + ": ", lo_error_text, new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), null, true, true, true, string.Empty, null);
                    MInfoBox.Self.ShowBox(lo_datat_type4);

                    // Player data is requested with the same arguments as in the standard failure
                    // path.
                    GMsgCommon.Send_GetPlayerData_Msg(9, 0, true);

                    // Reset UI
                    TSoldierPowerMixManager.Self.mUI.Show();
                    break;
                }
            // Unknown statuses follow the same generic path as the standard reply: a fixed text,
            // with no refresh and no UI reset.
            default:
                {
                    byte msg_error_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
                    Debug.Log("錯誤 Get " + msg_byte + "_" + msg_error_byte);

                    TInfoBoxData lo_datat_type4 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(10208), TUITextManager.Self.GetUIText(10209), new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), null, true, true, true, string.Empty, null);
                    MInfoBox.Self.ShowBox(lo_datat_type4);
                    break;
                }
        }
    }

    /// <summary>
    /// Pro fusion uses the same packet layout as Send_PowerMix_Msg without the leading type byte,
    /// and it takes its slots from mMixProUI.mSubIndexAy. Empty slots are skipped the same way.
    /// </summary>
    public static void Send_PowerMixPro_Msg()
	{
		byte b = 0;
        if (TConnectManager.Self == null)
        {
        }
        else
        {
            TConnectManager.Self.Open(true, 0);
        }
        for (int i = 0; i < 5; i++)
        {
            if (TSoldierPowerMixManager.Self.mMixProUI.mSubIndexAy[i] != -1)
            {
                b += 1;
            }
        }
		GSocket.Clear();
		// The pro request reads mMixProUI's indexes rather than mUI's, so the two screens keep
		// separate selections.
		TPacket.PushWord(Convert.ToUInt16(TSoldierPowerMixManager.Self.mMixProUI.mSoldierIndexMain));
		TPacket.PushDWord(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mMixProUI.mSoldierIndexMain].NumStack);
		// As in the standard request, the count byte goes before the entries, and -1 slots are
		// skipped in both passes.
		TPacket.PushByte(b);
		for (int j = 0; j < 5; j++)
		{
			if (TSoldierPowerMixManager.Self.mMixProUI.mSubIndexAy[j] == -1)
			{
				continue;
			}
			TPacket.PushWord(Convert.ToUInt16(TSoldierPowerMixManager.Self.mMixProUI.mSubIndexAy[j]));
			TPacket.PushDWord(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mMixProUI.mSubIndexAy[j]].NumStack);
		}
		GSocket.SendMsg(3, 7);
	}

	/// <summary>
	/// Handles the pro fusion reply. Only status 1 is a success, and it carries a JSON item with no
	/// bonus words. Failures show a box with no button callback and send no refresh request.
	/// </summary>
	public static void Rec_PowerMixProResult_Msg(ref TNetMsg iMsg)
	{
		// The status byte is read first, and the indicator is lowered before any branch.
		byte msg_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(false, 0);
        }
        switch (msg_byte)
        {
            case 1:
                {
                    // Only the JSON item is read here, since the pro success body has no bonus
                    // words, so no SetBonus call follows.
                    TSaveItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveItem>(iMsg, false);
                    Debug.Log("成功 Get 003_007 : " + msg_byte);

                    // Old info is taken from the pro screen's main slot before SetItem overwrites
                    // that slot.
                    TSoldierPowerMixManager.Self.mMixEndUI.SetOldInfo(GManData.mPlayer.ItemAy[TSoldierPowerMixManager.Self.mMixProUI.mSoldierIndexMain]);
                    TSoldierPowerMixManager.Self.mMixEndUI.SetNewInfo(msg_new_item_type);
                    TSoldierPowerMixManager.Self.mMixEndUI.ResetState();
                    GManData.SetItem(TSoldierPowerMixManager.Self.mMixProUI.mSoldierIndexMain, msg_new_item_type);
					
					// Grade 101 sets the pro result apart from the standard grades 1 to 4.
					TSoldierPowerMixManager.Self.mAnimationUI.SetSuccessLevelWord(101);

					// The animation coroutine comes from mMixProUI, not from mUI.
					MGameSys.Self.StartCoroutine(TSoldierPowerMixManager.Self.mMixProUI.PowerMixProToPowerMixProAnimation_Coroutine());
                    break;
                }
            case 255:
                {
                    byte msg_error_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
                    Debug.Log("失敗 Get 003_007 : " + msg_byte + "_" + msg_error_byte);
                    string lo_error_text;
                    // Reasons 1 to 15 map as in the standard reply. Here, 16 to 18 take three
                    // consecutive ids starting at 10205, and 19 maps to 10210. Unknown reasons
                    // show their number.
                    switch (msg_error_byte)
                    {
                        case 1:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10192);
                                break;
                            }
                        case 2:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10193);
                                break;
                            }
                        case 3:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10194);
                                break;
                            }
                        case 4:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10195);
                                break;
                            }
                        case 5:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10196);
                                break;
                            }
                        case 6:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10197);
                                break;
                            }
                        case 7:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10198);
                                break;
                            }
                        case 8:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10199);
                                break;
                            }
                        case 9:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10200);
                                break;
                            }
                        case 10:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10201);
                                break;
                            }
                        case 11:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10201);
                                break;
                            }
                        case 12:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10202);
                                break;
                            }
                        case 13:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10202);
                                break;
                            }
                        case 14:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10203);
                                break;
                            }
                        case 15:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10204);
                                break;
                            }
                        case 16:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10205);
                                break;
                            }
                        case 17:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10206);
                                break;
                            }
                        case 18:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10207);
                                break;
                            }
                        case 19:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10210);
                                break;
                            }
                        default:
                            {
                                lo_error_text = msg_error_byte.ToString();
                                break;
                            }
                    }
                    // Unlike the standard failure box, the header has no ": " suffix and the
                    // button has no callback.
                    TInfoBoxData lo_datat_type4 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(10208), lo_error_text, null, null, true, true, true, string.Empty, null);
                    MInfoBox.Self.ShowBox(lo_datat_type4);
                    break;
                }
            default:
                {
                    // Unknown statuses consume a reason byte and show the fixed text 10209.
                    byte msg_error_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
                    Debug.Log("錯誤 Get " + msg_byte + "_" + msg_error_byte);

                    TInfoBoxData lo_datat_type4 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(10208), TUITextManager.Self.GetUIText(10209), null, null, true, true, true, string.Empty, null);
                    MInfoBox.Self.ShowBox(lo_datat_type4);
                    break;
                }
        }
	}

	/// <summary>
	/// Returns without sending when the tool fusion manager is absent. The layout is the main tool
	/// index as a word, that tool's No from EItemAy as a dword, and the target level as a word. The
	/// connection indicator is not raised for this request.
	/// </summary>
	public static void Send_ToolPowerMix_Msg()
	{
		if (TToolPowerMixManager.Self == null)
		{
			return;
		}
		GSocket.Clear();
		// A negative main index or target level makes Convert.ToUInt16 throw before SendMsg is
		// reached.
		TPacket.PushWord(Convert.ToUInt16(TToolPowerMixManager.Self.mUI.mIndexMain));
		TPacket.PushDWord(GManData.mPlayer.EItemAy[TToolPowerMixManager.Self.mUI.mIndexMain].No);
		TPacket.PushWord(Convert.ToUInt16(TToolPowerMixManager.Self.mUI.mTargetLv));
		GSocket.SendMsg(3, 10);
	}

	/// <summary>
	/// Handles the tool fusion reply. Status 255 maps reasons 1 to 14 to consecutive text ids
	/// starting at 200328, and shows any other reason as its number. Status 1 stores the new tool
	/// and deducts materials. Every other status is ignored, with no box shown.
	/// </summary>
	public static void Rec_ToolPowerMixResult_Msg(ref TNetMsg iMsg)
	{
		byte b = WelbeTec_Extension.GetMsgToByte(iMsg);
		if (b == 255)
		{
			byte b2 = WelbeTec_Extension.GetMsgToByte(iMsg);
			string text;
			switch (b2)
			{
			case 1:
				text = TUITextManager.Self.GetUIText(200328);
				break;
			case 2:
				text = TUITextManager.Self.GetUIText(200329);
				break;
			case 3:
				text = TUITextManager.Self.GetUIText(200330);
				break;
			case 4:
				text = TUITextManager.Self.GetUIText(200331);
				break;
			case 5:
				text = TUITextManager.Self.GetUIText(200332);
				break;
			case 6:
				text = TUITextManager.Self.GetUIText(200333);
				break;
			case 7:
				text = TUITextManager.Self.GetUIText(200334);
				break;
			case 8:
				text = TUITextManager.Self.GetUIText(200335);
				break;
			case 9:
				text = TUITextManager.Self.GetUIText(200336);
				break;
			case 10:
				text = TUITextManager.Self.GetUIText(200337);
				break;
			case 11:
				text = TUITextManager.Self.GetUIText(200338);
				break;
			case 12:
				text = TUITextManager.Self.GetUIText(200339);
				break;
			case 13:
				text = TUITextManager.Self.GetUIText(200340);
				break;
			case 14:
				text = TUITextManager.Self.GetUIText(200341);
				break;
			default:
				text = b2.ToString();
				break;
			}
			TInfoBoxData tInfoBoxData = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200350), text, null, null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData);
		}
		else if (b == 1)
		{
            // The reply's item replaces the EItemAy slot directly, at the index still held by the
            // UI.
            TSaveEItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveEItem>(iMsg, false);
            GManData.mPlayer.EItemAy[TToolPowerMixManager.Self.mUI.mIndexMain] = msg_new_item_type;

            // Each of the five material costs is clamped into 0 to 255 before Convert.ToByte,
            // which would throw outside that range. A cost of 300 deducts 255, and -4 deducts 0.
            byte[] array = new byte[5];
			for (int i = 0; i < 5; i++)
			{
				int num = TToolPowerMixManager.Self.mUI.mMaterialCost[i];
				if (num > 255)
				{
					num = 255;
				}
				else if (num < 0)
				{
					num = 0;
				}
				array[i] = Convert.ToByte(num);
			}
			// The clamped costs are removed from the local materials. They are not read from the
			// reply.
			GManData.DelMtarial(array);
			// The tool panel is refreshed through a coroutine for the same main index that was
			// just updated.
			MGameSys.DoStartCoroutine(TToolPowerMixManager.Self.mUI.SetToolInfo(TToolPowerMixManager.Self.mUI.mIndexMain));
			TInfoBoxData tInfoBoxData2 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200349), TUITextManager.Self.GetUIText(200349), null, null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData2);
		}
	}

	/// <summary>
	/// Same guard as the tool fusion request. The layout is the tool index word and its No dword,
	/// then the material item's index word and its stack-count dword from ItemAy.
	/// </summary>
	public static void Send_ToolUpgrade_Msg()
	{
		if (TToolUpgradeManager.Self == null)
		{
			return;
		}
		GSocket.Clear();
		TPacket.PushWord(Convert.ToUInt16(TToolUpgradeManager.Self.mUI.mIndexMain));
		TPacket.PushDWord(GManData.mPlayer.EItemAy[TToolUpgradeManager.Self.mUI.mIndexMain].No);
		TPacket.PushWord(Convert.ToUInt16(TToolUpgradeManager.Self.mUI.mMaterialIndex));
		TPacket.PushDWord(GManData.mPlayer.ItemAy[TToolUpgradeManager.Self.mUI.mMaterialIndex].NumStack);
		GSocket.SendMsg(3, 16);
	}

	/// <summary>
	/// Handles the tool upgrade reply. Only reasons 2 to 5 and 9 to 15 have their own text, so
	/// reasons 1 and 6 to 8 fall through and show their number. Reason 5 and reasons 14 and 15 use
	/// texts of their own, and the rest reuse the tool fusion texts.
	/// </summary>
	public static void Rec_ToolUpgradeResult_Msg(ref TNetMsg iMsg)
	{
		byte b = WelbeTec_Extension.GetMsgToByte(iMsg);
		if (b == 255)
		{
			byte b2 = WelbeTec_Extension.GetMsgToByte(iMsg);
			string text;
			switch (b2)
			{
			case 2:
				text = TUITextManager.Self.GetUIText(200329);
				break;
			case 3:
				text = TUITextManager.Self.GetUIText(200330);
				break;
			case 4:
				text = TUITextManager.Self.GetUIText(200331);
				break;
			case 5:
				text = TUITextManager.Self.GetUIText(200905);
				break;
			case 9:
				text = TUITextManager.Self.GetUIText(200336);
				break;
			case 10:
				text = TUITextManager.Self.GetUIText(200337);
				break;
			case 11:
				text = TUITextManager.Self.GetUIText(200338);
				break;
			case 12:
				text = TUITextManager.Self.GetUIText(200339);
				break;
			case 13:
				text = TUITextManager.Self.GetUIText(200340);
				break;
			case 14:
				text = TUITextManager.Self.GetUIText(200906);
				break;
			case 15:
				text = TUITextManager.Self.GetUIText(200907);
				break;
			default:
				text = b2.ToString();
				break;
			}
			TInfoBoxData tInfoBoxData = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200350), text, null, null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData);
		}
		else if (b == 1)
		{
            TSaveEItem msg_new_item_type = WelbeTec_Extension.GetMsgToJsonType<TSaveEItem>(iMsg, false);
            // The upgraded tool replaces the main EItemAy slot before the material item is
            // removed.
            GManData.mPlayer.EItemAy[TToolUpgradeManager.Self.mUI.mIndexMain] = msg_new_item_type;

            // The material item chosen in the request is removed from the player's items, and then
            // the clamped costs are deducted, as in tool fusion.
            GManData.RemoveItem(TToolUpgradeManager.Self.mUI.mMaterialIndex);
			byte[] array = new byte[5];
			for (int i = 0; i < 5; i++)
			{
				int num = TToolUpgradeManager.Self.mUI.mMaterialCost[i];
				if (num > 255)
				{
					num = 255;
				}
				else if (num < 0)
				{
					num = 0;
				}
				array[i] = Convert.ToByte(num);
			}
			GManData.DelMtarial(array);
			// The panel refresh uses the main index, and the success box uses separate title and
			// body texts.
			MGameSys.DoStartCoroutine(TToolUpgradeManager.Self.mUI.SetToolInfo(TToolUpgradeManager.Self.mUI.mIndexMain));
			TInfoBoxData tInfoBoxData2 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200908), TUITextManager.Self.GetUIText(200909), null, null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData2);
		}
	}

	/// <summary>
	/// Returns when the decompose manager is absent, but TConnectManager.Self is used here without
	/// a check, so it must exist. The layout is the tool index word and that tool's No dword.
	/// </summary>
	public static void Send_ToolDecompose_Msg()
	{
		if (TToolDecomposeManager.Self == null)
		{
			return;
		}
        TConnectManager.Self.Open(true, 0);
		GSocket.Clear();
		TPacket.PushWord(Convert.ToUInt16(TToolDecomposeManager.Self.mUI.mIndexMain));
		TPacket.PushDWord(GManData.mPlayer.EItemAy[TToolDecomposeManager.Self.mUI.mIndexMain].No);
		GSocket.SendMsg(3, 11);
	}

	/// <summary>
	/// Handles the single decompose reply. Reasons 1 to 7 map to consecutive text ids starting at
	/// 200342. Both handled branches lower the indicator, and other statuses are ignored.
	/// </summary>
	public static void Rec_ToolDecomposeResult_Msg(ref TNetMsg iMsg)
	{
		byte b = WelbeTec_Extension.GetMsgToByte(iMsg);
		if (b == 255)
		{
			byte b2 = WelbeTec_Extension.GetMsgToByte(iMsg);
			string text;
			switch (b2)
			{
			case 1:
				text = TUITextManager.Self.GetUIText(200342);
				break;
			case 2:
				text = TUITextManager.Self.GetUIText(200343);
				break;
			case 3:
				text = TUITextManager.Self.GetUIText(200344);
				break;
			case 4:
				text = TUITextManager.Self.GetUIText(200345);
				break;
			case 5:
				text = TUITextManager.Self.GetUIText(200346);
				break;
			case 6:
				text = TUITextManager.Self.GetUIText(200347);
				break;
			case 7:
				text = TUITextManager.Self.GetUIText(200348);
				break;
			default:
				text = b2.ToString();
				break;
			}
            // The indicator is lowered only after the text is chosen and before the box is shown.
            TConnectManager.Self.Open(false, 0);
			TInfoBoxData tInfoBoxData = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200323), text, null, null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData);
		}
		else if (b == 1)
		{
			// The tool is removed first, and then the clamped amounts in mMaterialGet are added to
			// the materials.
			GManData.RemoveEItem(TToolDecomposeManager.Self.mUI.mIndexMain);
			byte[] array = new byte[5];
			for (int i = 0; i < 5; i++)
			{
				// These amounts come from the UI's own array, not from the reply, and are clamped
				// the same way as costs.
				int num = TToolDecomposeManager.Self.mUI.mMaterialGet[i];
				if (num > 255)
				{
					num = 255;
				}
				else if (num < 0)
				{
					num = 0;
				}
				array[i] = Convert.ToByte(num);
			}
			GManData.AddMtarial(array);
            TConnectManager.Self.Open(false, 0);
			// Closing this box calls ToolDecomposeToToolList, which moves the screen on after the
			// tool is gone.
			TInfoBoxData tInfoBoxData2 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200322), TUITextManager.Self.GetUIText(200322), new TOnEvent(TToolDecomposeManager.Self.mUI.ToolDecomposeToToolList), null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData2);
		}
	}

	/// <summary>
	/// Sends the tools chosen in the list screen as one TDecomposeDataType. Num is the selection
	/// count, and Convert.ToByte throws once it passes 255. For each selection, the arrays hold the
	/// EItemIdx of the matching mToolAy entry and the No of that EItemAy item. With selections [4,
	/// 1], IDXAy holds mToolAy[4].EItemIdx and then mToolAy[1].EItemIdx.
	/// </summary>
	public static void Send_ToolMassDecompose_Msg()
	{
		if (TToolListManager.Self == null)
		{
			return;
		}
		TConnectManager.Self.Open(true, 0);
		GSocket.Clear();
		TDecomposeDataType tDecomposeDataType = default(TDecomposeDataType);
		tDecomposeDataType.Num = Convert.ToByte(TToolListManager.Self.mUI.mSelectedList.Count);
		// Both arrays are sized from Num, so their length and the count field always agree.
		tDecomposeDataType.IDXAy = new ushort[(int)tDecomposeDataType.Num];
		tDecomposeDataType.NoAy = new uint[(int)tDecomposeDataType.Num];
		for (int i = 0; i < (int)tDecomposeDataType.Num; i++)
		{
			int num = TToolListManager.Self.mUI.mSelectedList[i];
			tDecomposeDataType.IDXAy[i] = Convert.ToUInt16(TToolListManager.Self.mUI.mToolAy[num].EItemIdx);
			tDecomposeDataType.NoAy[i] = GManData.mPlayer.EItemAy[(int)TToolListManager.Self.mUI.mToolAy[num].EItemIdx].No;
		}
		// The struct is pushed as a single value, so its field order is what reaches the server.
		TPacket.PushType<TDecomposeDataType>(tDecomposeDataType);
		GSocket.SendMsg(3, 12);
	}

	/// <summary>
	/// Handles the mass decompose reply. Reasons use the same table as the single decompose reply,
	/// and other statuses are ignored.
	/// </summary>
	public static void Rec_ToolMassDecomposeResult_Msg(ref TNetMsg iMsg)
	{
		byte b = WelbeTec_Extension.GetMsgToByte(iMsg);
		if (b == 255)
		{
			byte b2 = WelbeTec_Extension.GetMsgToByte(iMsg);
			string text;
			switch (b2)
			{
			case 1:
				text = TUITextManager.Self.GetUIText(200342);
				break;
			case 2:
				text = TUITextManager.Self.GetUIText(200343);
				break;
			case 3:
				text = TUITextManager.Self.GetUIText(200344);
				break;
			case 4:
				text = TUITextManager.Self.GetUIText(200345);
				break;
			case 5:
				text = TUITextManager.Self.GetUIText(200346);
				break;
			case 6:
				text = TUITextManager.Self.GetUIText(200347);
				break;
			case 7:
				text = TUITextManager.Self.GetUIText(200348);
				break;
			default:
				text = b2.ToString();
				break;
			}
			TConnectManager.Self.Open(false, 0);
			TInfoBoxData tInfoBoxData = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200323), text, null, null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData);
		}
		else if (b == 1)
		{
			// Every selected entry is removed through its EItemIdx, using the list as it still
			// stands from the request.
			foreach (int current in TToolListManager.Self.mUI.mSelectedList)
			{
				GManData.RemoveEItem((int)TToolListManager.Self.mUI.mToolAy[current].EItemIdx);
			}
			// The gained materials come from the list UI's mMaterialGet and are clamped to bytes
			// before being added.
			byte[] array = new byte[5];
			for (int i = 0; i < 5; i++)
			{
				int num = TToolListManager.Self.mUI.mMaterialGet[i];
				if (num > 255)
				{
					num = 255;
				}
				else if (num < 0)
				{
					num = 0;
				}
				array[i] = Convert.ToByte(num);
			}
			GManData.AddMtarial(array);
			((Component)TToolListManager.Self.mUI).gameObject.SetActive(true);
			// The list UI object is set active again before the indicator is lowered and the
			// success box is shown.
			TConnectManager.Self.Open(false, 0);
			// Closing the success box calls SoldierMenuToToolList_MassDecompose on the list UI.
			TInfoBoxData tInfoBoxData2 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(200322), TUITextManager.Self.GetUIText(200322), new TOnEvent(TToolListManager.Self.mUI.SoldierMenuToToolList_MassDecompose), null, true, true, true, string.Empty, null);
			MInfoBox.Self.ShowBox(tInfoBoxData2);
		}
	}
    
    /// <summary>
    /// Asks for a charge quote: the only field is the type byte. The indicator is raised when the
    /// manager exists.
    /// </summary>
    public static void Send_AskPowerMixCharge_Msg(byte iType)
    {
        if (TConnectManager.Self == null)
        {
        }
        else
        {
            TConnectManager.Self.Open(true, 0);
        }

        GSocket.Clear();
        TPacket.PushByte(iType);
        GSocket.SendMsg(3, 13);
    }

    /// <summary>
    /// Holds the cost from the last successful quote reply. It stays 0 until one arrives, and
    /// Rec_PowerMixResult_Msg reports it.
    /// </summary>
    private static uint AskPowerMixCharge_Msg_price = 0;
    /// <summary>
    /// Handles the quote reply. Status 1 carries a type byte and a dword cost, and the cost is
    /// stored before any box is built. Types 1 and 2 show a two-button confirm box with the cost
    /// formatted into its text, and any other type shows its number in an error box. Status 255
    /// reads a reason but always shows the same text, and other statuses are ignored.
    /// </summary>
    public static void Rec_AskPowerMixChargeResult_Msg(ref TNetMsg iMsg)
    {
        byte msg_byte = WelbeTec_Extension.GetMsgToByte(iMsg);

        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(false, 0);
        }

        switch (msg_byte)
        {
            case 1:
                {
                    byte msg_type = WelbeTec_Extension.GetMsgToByte(iMsg);
                    uint msg_coin_cost = WelbeTec_Extension.GetMsgToDWord(iMsg);
                    // The price is kept even when the type turns out to be unknown, so the next
                    // fusion report uses it.
                    GMsgPowerMix.AskPowerMixCharge_Msg_price = msg_coin_cost;

                    switch (msg_type)
                    {
                        case 1:
                            {
                                // The cost is placed into text 200579 with string.Format.
                                // Confirming calls OnVip3MixComfirm, and cancelling calls
                                // OnMsgBoxOk.
                                TInfoBoxData lo_data_type = new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(6), TUITextManager.Self.GetUIText(10), string.Empty, string.Format(TUITextManager.Self.GetUIText(200579), msg_coin_cost), new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnVip3MixComfirm), new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), true, true, true, string.Empty, null);
                                MInfoBox.Self.ShowBox(lo_data_type);
                                break;
                            }
                        case 2:
                            {
                                // This box is built the same way as type 1, but with text 200580
                                // and the OnVip5MixComfirm handler.
                                TInfoBoxData lo_data_type = new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(6), TUITextManager.Self.GetUIText(10), string.Empty, string.Format(TUITextManager.Self.GetUIText(200580), msg_coin_cost), new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnVip5MixComfirm), new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), true, true, true, string.Empty, null);
                                MInfoBox.Self.ShowBox(lo_data_type);
                                break;
				 }
                        default:
                            {
                                // The box body reads "Unknown Error Code (n)", where n is the type
                                // byte. For example, type 7 displays "Unknown Error Code (7)".
                                TInfoBoxData lo_data_type = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, string.Empty, "Unknown Error Code (" + msg_type + ")", new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), null, true, true, true, string.Empty, null);
                                MInfoBox.Self.ShowBox(lo_data_type);
                                break;
                            }
                    }
                    break;
                }
            case 255:
                {
                    byte msg_error_byte = WelbeTec_Extension.GetMsgToByte(iMsg);
                    string lo_error_text;
                    // Reason 1 and the default both choose text 10192, so every failure reason
                    // shows the same message.
                    switch (msg_error_byte)
                    {
                        case 1:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10192);
                                break;
                            }
                        default:
                            {
                                lo_error_text = TUITextManager.Self.GetUIText(10192);
                                break;
                            }
                    }
                    TInfoBoxData lo_datat_type4 = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037), null, TUITextManager.Self.GetUIText(10208) + ": ", lo_error_text, new TOnEvent(TSoldierPowerMixManager.Self.mUI.OnMsgBoxOk), null, true, true, true, string.Empty, null);
                    MInfoBox.Self.ShowBox(lo_datat_type4);
                    break;
                }
        }
    }

    /// <summary>
    /// Sends a kind byte and a soldier index word. The cast to ushort is unchecked, so -1 goes out
    /// as 65535 instead of throwing. The indicator is raised and lowered within this call, so it
    /// does not wait for any reply, and TConnectManager.Self must exist.
    /// </summary>
    public static void Send_LockSoldier_Msg(byte iKind, int iSoldierIndex)
    {
        UnityEngine.Debug.Log("Send_LockSoldier_Msg");
        TConnectManager.Self.Open(true, 0);
        GSocket.Clear();
        TPacket.PushByte(iKind);
        TPacket.PushWord((ushort)iSoldierIndex);
        GSocket.SendMsg(3, 15);
        TConnectManager.Self.Open(false, 0);
    }
}
