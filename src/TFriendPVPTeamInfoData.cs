/// <summary>
/// A friend with the PvP team they fight with.
/// </summary>
public struct TFriendPVPTeamInfoData
{
    public TFightFriendData Friend;
    public TFMonsterData[] FMonsterAy;
}
