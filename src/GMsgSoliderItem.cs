/*
 * Builds and handles the network messages for editing teams, switching the active team and
 * equipping items on characters. Each Send method shows the connection indicator, clears the
 * socket buffer, pushes fields into TPacket in a fixed order and sends them under the SoliderItem
 * message kind. The matching Rec method hides the indicator, reads a flag byte, and then either
 * refreshes whichever UI manager is present or shows an error box. The static mUIKind is set by
 * some Send calls and read by the later Rec call to choose a screen, so a reply is routed by
 * whichever of those Send calls ran last. In standalone mode some Send methods update the UI
 * directly and send nothing.
 */
using UnityEngine;

/// <summary>
/// 人物類型的資料
/// </summary>
public class GMsgSoliderItem
{
    /// <summary>
    /// 進入無網路狀態時的UI種類
    /// 0是出戰編輯介面
    /// 1是人物介面
    /// 2是人物資訊介面
    /// 5PVP出戰隊伍編輯
    /// 6PVP防守隊伍編輯
    /// </summary>
    public static int mUIKind = 0;

    public GMsgSoliderItem()
    {

    }

    /// <summary>
    /// 修改出戰隊伍
    /// </summary>
    public static void Send_TeamBuild_Msg(byte iIndex, TTeamDataType2 iData)
    {
        // In standalone mode the team screen is refreshed locally and no packet is built.
        if (CSystem.sStandaloneFlag)
        {
            TTeamBuildManager.Self.mUI.ChangeTeamShowData();
            return;
        }
        else
        {
            // Value 0 makes Rec_TeamBuild_Msg refresh the adventure team screen on success.
            mUIKind = 0;
            TConnectManager.Self.Open(true);
            Debug.Log("Send_TeamBuild_Msg");

            // The count byte goes before the IDs, so nonzero slots are counted first. Zero slots
            // are skipped in both loops. Example: DataAy {3,0,7,0,0} gives count 2, followed by
            // the words 3 and 7.
            int nCount = 0;
            for (int i = 0; i < iData.DataAy.Length; i++)
            {
                if (iData.DataAy[i] != 0) nCount++;
            }

            // Clearing first keeps leftover bytes from an earlier message out of this packet.
            GSocket.Clear();
            TPacket.PushByte(iIndex);       //種類
            TPacket.PushByte((byte)nCount); //玩具個數

            for (int i = 0; i < iData.DataAy.Length; i++)
            {
                if (iData.DataAy[i] != 0)
                {
                    TPacket.PushWord(iData.DataAy[i]); //玩具ID
                }
            }
            GSocket.SendMsg((byte)MsgKind.SoliderItem, (byte)GMsgSoliderItemKind.C_TeamBuild);
        }
    }


    /// <summary>
    /// 修改PVP隊伍
    /// </summary>
    public static void Send_PVPTeamBuild_Msg(byte iIndex, ushort[] iData)
    {
        // Index 6 records the defence team; any other index records 5. This choice decides which
        // PVP data the error branch of Rec_TeamBuild_Msg resets.
        if (iIndex == 6)
        {
            mUIKind = iIndex;
        }
        else
        {
            mUIKind = 5;
        }
        
        TConnectManager.Self.Open(true);
        Debug.Log("Send_PVPTeamBuild_Msg");
        

        int nCount = 0;
        for (int i = 0; i < iData.Length; i++)
        {
            if (iData[i] != 0) nCount++;
        }

        GSocket.Clear();
        TPacket.PushByte(iIndex);       //種類
        TPacket.PushByte((byte)nCount); //玩具個數

        for (int i = 0; i < iData.Length; i++)
        {
            if (iData[i] != 0)
            {
                TPacket.PushWord(iData[i]); //玩具ID
            }
        }
        // This uses the same C_TeamBuild kind as Send_TeamBuild_Msg, so the reply is handled by
        // Rec_TeamBuild_Msg.
        GSocket.SendMsg((byte)MsgKind.SoliderItem, (byte)GMsgSoliderItemKind.C_TeamBuild);
    }

    /// <summary>
    /// 修改人物
    /// </summary>
    public static void Rec_TeamBuild_Msg(ref TNetMsg iMsg)
    {
        TConnectManager.Self.Open(false);

        // The reply is a flag byte followed by one more byte: a team kind when the flag is 1,
        // otherwise an error code.
        byte nFlag = iMsg.GetMsgToByte();
        byte nErrMsg;
        if (nFlag == 1)
        {
            Debug.Log("成功");
            byte nKind = iMsg.GetMsgToByte();

            // For kinds 0-4, the saved leader is the item named by the first slot of the current
            // fight team. That slot holds a one-based index, hence the -1. Example: DataAy[0] = 4
            // reads ItemAy[3].ID.
            if (nKind >= 0 && nKind <= 4)
            {
                int ItemID = GManData.mPlayer.ItemAy[GManData.mPlayer.TeamDataAy[GManData.mPlayer.FightTeamIDX].DataAy[0] - 1].ID;
                GIDMgr.SaveLastLeader(ItemID);
            }
            


            // mUIKind is tested before nKind. After Send_TeamBuild_Msg, the adventure screen
            // refreshes whatever the kind is. Otherwise nKind 7, 8 and 5 pass 1, 2 and 0 to
            // ChangePVPTeamData, and nKind 0 refreshes the defence data.
            if (mUIKind == 0)       //出戰隊伍
            {
                TTeamBuildManager.Self.mUI.ChangeTeamShowData();
            }
            else if(nKind == 7)      //PVP快速防守設定防守隊伍
            {
                TPVPTeamBuildManager.Self.mUI.ChangePVPTeamData(1);
            }
            else if (nKind == 8)      //PVP快速防守設定出戰隊伍
            {
                TPVPTeamBuildManager.Self.mUI.ChangePVPTeamData(2);
            }
            else if (nKind == 5)     //PVP出戰隊伍
            {
                TPVPTeamBuildManager.Self.mUI.ChangePVPTeamData(0);
            }
            else if (nKind == 0)     //PVP防守隊伍
            {
                TPVPTeamBuildManager.Self.mUI.ChangeDBTeamData();
            }
        }
        else      //有錯誤訊息
        {
            // On failure, the PVP screen's pending edit is rolled back according to which PVP team
            // was last sent.
            if (mUIKind == 5)
            {
                TPVPTeamBuildManager.Self.mUI.ResetPVPTeamData();
            }
            else if (mUIKind == 6)
            {
                TPVPTeamBuildManager.Self.mUI.ResetDBTeamData();
            }
            nErrMsg = iMsg.GetMsgToByte(); // 錯誤代碼
            Debug.Log("錯誤訊息:" + nErrMsg);
            // Codes 1 and 2 show the same text. Any other code shows no box, but the full data
            // refetch below still runs.
            switch (nErrMsg)
            {
                case 1:            //隊伍異常
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200098), string.Empty, null);
                    break;
                case 2:           //人物流程不符合
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200098), string.Empty, null);
                    break;
                case 3:            //PVP防守隊伍至少要有一個人物
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(10211), string.Empty, null);
                    break;
                case 4:            //不能把隊長的位置放空
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200131), string.Empty, null);
                    break;
                case 5:            //冒險隊伍人數不足
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200723), string.Empty, null);
                    break;
                case 6:            //PVE防守隊伍人數不足
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200724), string.Empty, null);
                    break;
            }
            // Refetches player data with argument 8 after a rejection.
            GMsgCommon.Send_GetPlayerData_Msg((ushort)8);   //重取所有資料

        }
    }
    
    /// <summary>
    /// 切換的出戰隊伍(人物選擇中的)
    /// </summary>
    public static void Send_ChangeTeam_Msg(byte iIndex)
    {
        // Only team indices 0-4 are accepted. Larger ones are logged and dropped before anything
        // is sent or refreshed.
        if (iIndex >= 5)
        {
            Debug.Log("超出IDX");
            return;
        }

        // In standalone mode, each team screen that exists is refreshed and nothing is sent.
        if (CSystem.sStandaloneFlag)        //unity 無網模式 切換隊伍
        {
            if (TTeamBuildManager.Self != null)
            {
                TTeamBuildManager.Self.mUI.ChangeTeamShowIdxData();
            }
            if (TWarConfirmManager.Self != null)
            {
                TWarConfirmManager.Self.mUI.ChangeTeamShowIdxData();
            }
            return;
        }
        else
        {
            TConnectManager.Self.Open(true);
            Debug.Log("Send_ChangeTeam_Msg");

            GSocket.Clear();
            TPacket.PushByte(iIndex);       //切換隊伍 0-4
            GSocket.SendMsg((byte)MsgKind.SoliderItem, (byte)GMsgSoliderItemKind.C_ChangeTeam);
        }
    }

    /// <summary>
    /// 切換的出戰隊伍(人物選擇中的)
    /// </summary>
    public static void Rec_ChangeTeam_Msg(ref TNetMsg iMsg)
    {
        TConnectManager.Self.Open(false);
        byte nFlag = iMsg.GetMsgToByte();
        
        if (nFlag == 1)
        {
            // mIsTeamBuild decides whether the team build screen or the war confirm screen handles
            // a successful switch.
            if (TTeamBuildManager.Self != null && TMainUIManger.Self.mUI.mIsTeamBuild)
            {
                TTeamBuildManager.Self.mUI.ChangeTeamShowIdxData();
            }

            if (TWarConfirmManager.Self != null && !TMainUIManger.Self.mUI.mIsTeamBuild)
            {
                TWarConfirmManager.Self.mUI.ChangeTeamShowIdxData();

                // mIsGoWar marks a switch that was made just before entering a battle. It is
                // cleared here so the entry message is sent only once.
                if (TWarConfirmManager.Self.mUI.mIsGoWar)     //進入戰隊
                {
                    TWarConfirmManager.Self.mUI.mIsGoWar = false;
                    // A round count of 1 or less sends a single entry chosen by war ID range:
                    // 30000-39999 uses the YY message, 50000-59999 the Lubu message, and anything
                    // else the normal one. More rounds use the auto message with the round count.
                    // Example: ID 52010 with 1 round calls Send_IntoLubuWar_Msg.
                    if (PuzzleConst.BuyNormalWarClearRound <= 1)
                    {
                        if (TFileWar.sNowWarID >= 30000 && TFileWar.sNowWarID < 40000)
                        {
                            GMsgWar.Send_IntoYYWar_Msg(TFileWar.sNowWarID, PuzzleConst.BuyNormalWarClear);
                        }
                        else if (TFileWar.sNowWarID >= 50000 && TFileWar.sNowWarID < 60000)
                        {
                            GMsgWar.Send_IntoLubuWar_Msg(TFileWar.sNowWarID);
                        }
                        else
                        {
                            GMsgWar.Send_IntoNormalWar_Msg(TFileWar.sNowWarID, PuzzleConst.BuyNormalWarClear);
                        }
                    }
                    else
                    {
                        GMsgWar.Send_IntoNormalWarAuto_Msg(TFileWar.sNowWarID, PuzzleConst.BuyNormalWarClearRound);
                    }

                    // The buy flag is reset after the entry message so it applies to one battle
                    // only.
                    PuzzleConst.BuyNormalWarClear = false;
                }
            }
        }
        else
        {
            // On failure, the pending battle entry and the buy flag are cleared so a later success
            // does not start a war.
            if (TWarConfirmManager.Self != null)
            {
                TWarConfirmManager.Self.mUI.mIsGoWar = false;
            }
            PuzzleConst.BuyNormalWarClear = false;
            byte nErrMsg = iMsg.GetMsgToByte(); // 錯誤代碼

            // The message shown is the same for every error code.
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200098), string.Empty, null);
            if (TTeamBuildManager.Self != null)
            {
                TTeamBuildManager.Self.mUI.ResetData();
            }
            if (TWarConfirmManager.Self != null)
            {
                TWarConfirmManager.Self.mUI.ResetData();
            }
        }
    }

    /// <summary>
    /// 切換PVP的隊伍用(進PVP選人物時可能會用到)
    /// </summary>
    public static void Send_ChangePVPTeam_Msg(byte iIndex)
    {
        if (iIndex >= 3)
        {
            Debug.Log("超出IDX");
        }

        TConnectManager.Self.Open(true);
        Debug.Log("Send_ChangePVPTeam_Msg");

        GSocket.Clear();
        // The packet body is this single index byte.
        TPacket.PushByte(iIndex);       //切換隊伍 0-2
        GSocket.SendMsg((byte)MsgKind.SoliderItem, (byte)GMsgSoliderItemKind.C_ChangePVPTeam);
    }

    /// <summary>
    /// PVP的隊伍用(進PVP選人物時可能會用到)
    /// </summary>
    public static void Rec_ChangePVPTeam_Msg(ref TNetMsg iMsg)
    {
        TConnectManager.Self.Open(false);

        byte nFlag = iMsg.GetMsgToByte();
        byte nErrMsg;
        Debug.Log("Rec_ChangePVPTeam_Msg");
        // Flag 1 refreshes the PVP team display. Flag 2 is followed by an error code. Any other
        // flag changes nothing.
        switch (nFlag)
        {
            case 1:         //成功
  
                if (TPVPTeamBuildManager.Self != null)
                {
                    TPVPTeamBuildManager.Self.mUI.ChangePVPTeamShowIdxData();
                }
                break;
            case 2:         //失敗
                nErrMsg = iMsg.GetMsgToByte(); // 錯誤代碼
                // Error codes 1 and 2 both show the same text and reset the PVP team data. Other
                // codes do nothing.
                switch (nErrMsg)
                {
                    case 1:         //隊伍異常
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200098), string.Empty, null);
                        if (TPVPTeamBuildManager.Self != null)
                        {
                            TPVPTeamBuildManager.Self.mUI.ResetPVPTeamData();
                        }
                        break;
                    case 2:         //人物流程不符合
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200098), string.Empty, null);
                        if (TPVPTeamBuildManager.Self != null)
                        {
                            TPVPTeamBuildManager.Self.mUI.ResetPVPTeamData();
                        }
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// 人物裝備道具
    /// </summary>
    /// <param name="iItemIndex">身上第幾個東西0起</param>
    /// <param name="iKind">道具0-5,隊伍人物:0-4</param>
    /// <param name="iEitemIndex">道具第幾個0-5,隊伍人物:0-4</param>
    public static void Send_ItemEquip_Msg(ushort iItemIndex, byte iKind, ushort iEitemIndex, byte iUIKind)
    {
        // Stored before the standalone check. Rec_ItemEquip_Msg then refreshes the tool list for
        // 0, the soldier tool screen for 1, and the tool list's soldier info view for 2.
        mUIKind = iUIKind;
        // In standalone mode only the tool list is refreshed, whatever iUIKind is.
        if (CSystem.sStandaloneFlag)        //無網裝備改變
        {
            if (TToolListManager.Self != null)
            {
                TToolListManager.Self.mUI.SetDataChangeFinish();
            }
            return;
        }

        TConnectManager.Self.Open(true);
        Debug.Log("Send_ItemEquip_Msg");

        GSocket.Clear();
        // The packet layout is word, byte, word.
        TPacket.PushWord(iItemIndex);   //身上第幾個東西0起
        TPacket.PushByte(iKind);        //道具0-5,隊伍人物:0-4
        TPacket.PushWord(iEitemIndex); //1道具第幾個0-5,隊伍人物:0-4
        GSocket.SendMsg((byte)MsgKind.SoliderItem, (byte)GMsgSoliderItemKind.C_ItemEquip);
    }

    /// <summary>
    /// 人物裝備道具
    /// </summary>
    public static void Rec_ItemEquip_Msg(ref TNetMsg iMsg)
    {
        TConnectManager.Self.Open(false);
        byte nFlag = iMsg.GetMsgToByte();
        Debug.Log("Rec_ItemEquip_Msg");
        if (nFlag == 1)
        {
            if (TToolListManager.Self != null && mUIKind == 0)
            {
                TToolListManager.Self.mUI.SetDataChangeFinish();
            }
            if (TSoldierToolManager.Self != null && mUIKind == 1)
            {
                TSoldierToolManager.Self.mUI.SetDataChangeFinish();
            }
            if (TToolListManager.Self != null && mUIKind == 2)
            {
                TToolListManager.Self.mUI.SetDataChangeFinish_SoldierInfo();
            }
            // After any successful equip, mIsBuild is cleared on both team build screens when they
            // exist.
            if (TTeamBuildManager.Self != null)
            {
                TTeamBuildManager.Self.mUI.mIsBuild = false;
            }
            if (TPVPTeamBuildManager.Self != null)
            {
                TPVPTeamBuildManager.Self.mUI.mIsBuild = false;
            }
            Debug.Log("成功");
        }
        else
        {

            byte nErrMsg = iMsg.GetMsgToByte(); // 錯誤代碼
            Debug.Log("錯誤訊息:" + nErrMsg);
            // Every error code shows the same text and then refetches the player data.
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200099), string.Empty, null);

            GMsgCommon.Send_GetPlayerData_Msg((ushort)8);   //重取所有資料
        }
    }

}
