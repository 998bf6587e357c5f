/// <summary>
/// When the player last did something with a friend (TBaseType.FriendAy).
/// </summary>
public struct TFriendUpTimeType
{
    public uint ManID;
    public TDateTime LastUT;
}
