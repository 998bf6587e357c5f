/// <summary>
/// 任何遊戲畫面的主要狀態
/// </summary>
public enum eLobby : byte
{              
    /// <summary>
    /// Backed by byte, so there can be at most 256 states. Values follow declaration order, so
    /// inserting a member shifts every later value.
    /// </summary>
    None,
    War,
    SecondWar,
    Soldier, // 武將畫面
    Welcome, // 首頁
    Friend,  // 好友
    Other,
    ClearMission,
    Kacha,   // 抽卡共用,
    Gift,    // 禮物
    PVP,
    Store,   // 商店
    Chat,
    KachaRoom,
    Trophy,
    Guild,
    GuildFight,
    GuildMember,
    GuildDonate,
    GuildManage,
    GuildStore,
    GuildRank,
    GuildBuild,
    GuildOrganize,
}
