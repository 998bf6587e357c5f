/// <summary>
/// Where a friend sits in the server's friend list (ManID 0 = free entry).
/// </summary>
public struct TFriendIndex
{
    public uint ManID;
    public byte Index;
}
