/// <summary>
/// A friend (or stranger) with the leader soldier they lend.
/// </summary>
public struct TFMonsterInfoData
{
    public TFightFriendData Friend;
    public TFMonsterData FMonster;
}
