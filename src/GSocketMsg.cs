/*
 * Connects the game-server socket to the client. Init puts connection callbacks on GSocket and
 * registers a handler for each main and sub message kind pair, both cast to bytes. A successful
 * connect marks the client as connected, clears the connect counter, calls Open on TConnectManager
 * and sends the login message. A disconnect only clears the flag. A failed link is handled one of
 * two ways depending on sFistLogin, and a system error shows a message and returns to the login
 * flow.
 */
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// This is a plain class, not a MonoBehaviour, so it cannot start coroutines itself and hands them
/// to MGameSys.DoStartCoroutine.
/// </summary>
public class GSocketMsg
{

    /// <summary>
    /// 連線次數
    /// </summary>
    public static int sConnectCount = 0;

    /// <summary>
    /// 是否已連線
    /// </summary> 
    public static bool sIsConnect;


    /// <summary>
    /// 是否已登入
    /// </summary>
    public static bool sFistLogin;

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        //設置遊戲的連線事件
        GSocket.sOnConnect = DoConnect;
        // The callbacks are assigned with =, so a second call to Init swaps in the same methods
        // instead of stacking copies. Init has to run before the first connection, or DoConnect
        // never sends the login message.
        GSocket.sOnDiconnect = DoDisconnect;
        GSocket.sOnLinkFail = DoLinkFail;
        GSocket.sOnSystemError = DoSystemError;

        // Both flags start false, so a link failure that happens before anything sets sFistLogin
        // goes to the TConnectManager branch of DoLinkFail.
        sIsConnect = false;
        sFistLogin = false;

        // 加入封包處理事件
        //Common
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.ResetMaster, GMsgCommon.Rec_Reset_Msg);
        // The handler class can differ inside a group: CheckName and CreatePlayer go to
        // GMsgCreatePlayer and LoginResult goes to GMsgLogin, although all three are Common
        // messages.
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.CheckName, GMsgCreatePlayer.Rec_CheckName_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.DisonnectKind, GMsgCommon.Rec_DisonnectKind_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.ConnectReturn, GMsgCommon.Rec_ConnectReturn_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.LoginResult, GMsgLogin.Rec_LoginResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.CreatePlayer, GMsgCreatePlayer.Rec_CreatePlayer_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.BindingAcount, GMsgCommon.Rec_BindingAcount_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.CreateLookAnimaFin, GMsgCommon.Rec_CreateLookAnimaFin_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.NewPlayerTeachFin, GMsgCommon.Rec_NewPlayerTeachFin_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.GetPlayerData, GMsgCommon.Rec_GetPlayerData_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.ControlSwitch, GMsgCommon.Rec_ControlSwitch_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.CloseFunction, GMsgCommon.Rec_CloseFunction_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Common, (byte)eMsg_Common.SetWeather, GMsgCommon.Rec_SetWeather_Msg);

        //Lobby
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.IntoLobby, GMsgCommon.Rec_IntoLobby_Msg);
        // Every Lobby message is handled by GMsgCommon, not by a class of its own.
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.ExitLobby, GMsgCommon.Rec_ExitLobby_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.Move, GMsgCommon.Rec_Move_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.ChangePlayerSoldier, GMsgCommon.Rec_ChangePlayerSoldier_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.ChangePlayerWeapon, GMsgCommon.Rec_ChangePlayerWeapon_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.PlayerAction, GMsgCommon.Rec_PlayerAction_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.OtherPlayerEnterLobby, GMsgCommon.Rec_OtherPlayerEnterLobby_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.OtherPlayerLeaveLobby, GMsgCommon.Rec_OtherPlayerLeaveLobby_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.InLobbyOtherPlayer, GMsgCommon.Rec_InLobbyOtherPlayer_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.InLobbyOtherPlayerLeaveLobby, GMsgCommon.Rec_InLobbyOtherPlayerLeaveLobby_Msg);
        // The _2 forms of entering players and players already in the lobby have their own
        // handlers next to the first forms, so both forms of each message are handled.
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.OtherPlayerEnterLobby_2, GMsgCommon.Rec_OtherPlayerEnterLobby_2_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.InLobbyOtherPlayer_2, GMsgCommon.Rec_InLobbyOtherPlayer_2_Msg);
        // SoldierChange goes to the general server-message handler, not to a soldier-specific one.
        GSocket.AddMsgProcs((byte)eServerMain.Lobby, (byte)eMsg_Lobby.SoldierChange, GMsgCommon.Rec_ServerMessage_Msg);

        //SoldierItem
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.SellSoldier, GMsgSell.Rec_SellSoldier_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.TeamBuild, GMsgSoliderItem.Rec_TeamBuild_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.ChangeTeam, GMsgSoliderItem.Rec_ChangeTeam_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.ChangePVPTeam, GMsgSoliderItem.Rec_ChangePVPTeam_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.PowerMixResult, GMsgPowerMix.Rec_PowerMixResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.PowerMixProResult, GMsgPowerMix.Rec_PowerMixProResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.ItemEquip, GMsgSoliderItem.Rec_ItemEquip_Msg);
        // AddSTA is in the SoldierItem group but is handled by GMsgStore.
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.AddSTA, GMsgStore.Rec_AddSTA_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.ToolPowerMixResult, GMsgPowerMix.Rec_ToolPowerMixResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.ToolDecomposeResult, GMsgPowerMix.Rec_ToolDecomposeResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.ToolMassDecomposeResult, GMsgPowerMix.Rec_ToolMassDecomposeResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.AskPowerMixChargeResult, GMsgPowerMix.Rec_AskPowerMixChargeResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.TypedPowerMixResult, GMsgPowerMix.Rec_TypedPowerMixResult_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.ToolUpgradeResult, GMsgPowerMix.Rec_ToolUpgradeResult_Msg);
        // This is the only SoldierItem entry handled by GMsgSoldierSoulMix. The others in the
        // group use GMsgSell, GMsgSoliderItem, GMsgPowerMix or GMsgStore.
        GSocket.AddMsgProcs((byte)eServerMain.SoldierItem, (byte)eMsg_SoldierItem.RebotnToolUpgradeResult, GMsgSoldierSoulMix.RecServerMessage);

        //Status
        GSocket.AddMsgProcs((byte)eServerMain.Status, (byte)eMsg_Status.UpdatePowerValue, GMsgStatus.Rec_UpdatePowerValue_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Status, (byte)eMsg_Status.UpdateStatus, GMsgStatus.Rec_UpdateStatus_Msg);

        //War
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.IntoNormalWar, GMsgWar.Rec_IntoNormalWar_Msg);
        // Every War message, including the different war entry kinds and ContinueStage, is handled
        // by GMsgWar.
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.GetWarBonus, GMsgWar.Rec_GetWarBonus_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.IntoSiegeWar, GMsgWar.Rec_IntoSiegeWar_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.ResetWar, GMsgWar.Rec_ResetWar_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.IntoYYWar, GMsgWar.Rec_IntoYYWar_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.IntoSiegePVP, GMsgWar.Rec_IntoSiegePVP_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.IntoBoss, GMsgWar.Rec_IntoBoss_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.ContinueStage, GMsgWar.Rec_ContinueStage_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.War, (byte)eMsg_War.IntoLubuWar, GMsgWar.Rec_IntoLubuWar_Msg); 

        //Store
        GSocket.AddMsgProcs((byte)eServerMain.Store, (byte)eMsg_Store.StoreBuy, GMsgStore.Rec_StoreBuy_Msg);
        // All Store messages, including Revive and BuyPoint, are handled by GMsgStore.
        GSocket.AddMsgProcs((byte)eServerMain.Store, (byte)eMsg_Store.CapsuleToy, GMsgStore.Rec_CapsuleToy_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Store, (byte)eMsg_Store.BuyJewel, GMsgStore.Rec_BuyJewel_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Store, (byte)eMsg_Store.LoginGift, GMsgStore.Rec_LoginGift_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Store, (byte)eMsg_Store.GetPrizeBox, GMsgStore.Rec_GetPrizeBox_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Store, (byte)eMsg_Store.Revive, GMsgStore.Rec_Revive_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Store, (byte)eMsg_Store.BuyPoint, GMsgStore.Rec_BuyPoint_Msg);

        //Chat
        GSocket.AddMsgProcs((byte)eServerMain.Chat, (byte)eMsg_Chat.Chat, GMsgChat.Rec_Chat_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Chat, (byte)eMsg_Chat.SystemBulletin, GMsgChat.Rec_SystemBulletin_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Chat, (byte)eMsg_Chat.ChatResult, GMsgChat.Rec_ChatResult_Msg);

        //GiftBouns
        GSocket.AddMsgProcs((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.GetBouns, GMsgGiftBouns.Rec_GetBouns_Msg);
        // The GiftBouns group keeps that spelling in both the main kind and the handler class
        // name, so new entries must use the same names.
        GSocket.AddMsgProcs((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.GetGift, GMsgGiftBouns.Rec_GetGift_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.PVPBounus, GMsgGiftBouns.Rec_PVPBounus_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.ActivityGift, GMsgGiftBouns.Rec_ActivityGift_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.Evaluate, GMsgGiftBouns.Rec_Evaluate_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.LoginAward, GMsgGiftBouns.Rec_LoginAward_Msg);


        //Friend
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.AddFriend, GMsgFriend.Rec_AddFriend_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.DelFriend, GMsgFriend.Rec_DelFriend_Msg);
        // The handler for this Friend entry is named Rcv_SearchManData_Msg, not with the Rec_ form
        // the other handlers use.
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.SearchManData, GMsgFriend.Rcv_SearchManData_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.InviteBeFriend, GMsgFriend.Rec_InviteBeFriend_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.ReplyBeFriend, GMsgFriend.Rec_ReplyBeFriend_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.SendRegard, GMsgFriend.Rec_SendRegard_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.GetRankPlayers, GMsgFriend.Rec_GetRankPlayers_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.GetPlayerMonsterData, GMsgFriend.Rec_GetPlayerMonsterData_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.EntertainCode, GMsgFriend.Rec_EntertainCode_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Friend, (byte)eMsg_Friend.CheckEntertainCode, GMsgFriend.Rec_CheckEntertainCode_Msg);

        //PVP
        GSocket.AddMsgProcs((byte)eServerMain.PVP, (byte)eMsg_PVP.PVP, GMsgPVP.Rec_PVP_Msg);
        // The boss messages WorldBoss, GuildBoss and GetBossSettlement sit in the PVP group, and
        // GMsgPVP handles them.
        GSocket.AddMsgProcs((byte)eServerMain.PVP, (byte)eMsg_PVP.WorldBoss, GMsgPVP.Rec_WorldBoss_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.PVP, (byte)eMsg_PVP.CrossServerPVP, GMsgPVP.Rec_CrossServerPVP_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.PVP, (byte)eMsg_PVP.GetPassStageTeamData, GMsgPVP.Rec_GetPassStageTeamData_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.PVP, (byte)eMsg_PVP.GuildBoss, GMsgPVP.Rec_GuildBoss_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.PVP, (byte)eMsg_PVP.GetBossSettlement, GMsgPVP.Rec_GetBossSettlement_Msg);

        //Guild
        GSocket.AddMsgProcs((byte)eServerMain.Guild, (byte)eMsg_Guild.Guild, GMsgGuild.Rec_Guild_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Guild, (byte)eMsg_Guild.GuildBuild, GMsgGuild.Rec_GuildBuild_Msg);
        GSocket.AddMsgProcs((byte)eServerMain.Guild, (byte)eMsg_Guild.GuildStore, GMsgGuild.Rec_GuildStore_Msg);

        //phone
        GSocket.AddMsgProcs((byte)eServerMain.phone, (byte)eMsg_phone.PhoneShake, MMainUI.Rec_PhoneShake_Msg);
    }


    #region   //連線事件 Connect,DisConnect,Fail Event

    /// <summary>
    /// Runs when GSocket reports that a connection has been made.
    /// </summary>
    private static void DoConnect()
    {
        // The flag is set and the counter cleared before the login message is sent, so both
        // already hold their new values when the login goes out.
        sIsConnect = true;
        sConnectCount = 0;
        Debug.Log("Game Server Connect");
        // If TConnectManager has no instance yet, this call is skipped, but the login message is
        // sent either way.
        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(false, 0);
        }
        // A login is sent on every connect, so a reconnect logs in again without any other call.
        GMsgLogin.Send_Login_Msg();
    }


    /// <summary>
    /// Only sIsConnect is cleared here; sFistLogin and sConnectCount keep their values.
    /// </summary>
    private static void DoDisconnect()
    {
        sIsConnect = false;
        Debug.Log("Game Server Disonnect");
    }


    private static void DoLinkFail()
    {
        // When sFistLogin is true, the connection UI is closed, a one-button warning box is shown
        // with its texts looked up through TUITextManager, and the socket is disconnected. If
        // MInfoBox.Self is null, this branch only writes the log line.
        if (sFistLogin)
        {
            if (MInfoBox.Self != null)
            {
                TConnectManager.Self.mUI.Close();
                MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText((int)TUITextID.Warn100001), string.Empty, string.Empty, TUITextManager.Self.GetUIText(200063), null, null, true, true, true, string.Empty, null));
                GSocket.Disconnect();
            }
        }
        else
        {
            // When sFistLogin is false, the failure is passed to LinkFail on the connection UI, if
            // a TConnectManager instance exists.
            if (TConnectManager.Self != null)
            {
                TConnectManager.Self.mUI.LinkFail();
            }
        }
        // This log line is written in both branches.
        Debug.Log("Game Server Link Fail");
    }


    private static void ToLogin()
    {
        // Starts the ToLogin coroutine of MMapChanSys through MGameSys, because this class cannot
        // run coroutines itself.
        MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLogin());
    }


    /// <summary>
    /// Runs on the system-error callback of GSocket. It logs, shows a message box and sends the
    /// client back to login.
    /// </summary>
    private static void DoSystemError()
    {
        Debug.Log("QQ");
        // The literal means "system error" and is shown as written, not looked up through
        // TUITextManager the way the link-failure box texts are.
        MInfoBox.Self.ShowMessage("系統出錯", string.Empty, null);
        // This is the same coroutine start as in ToLogin, written out in place.
        MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLogin());
    }

    #endregion
}
