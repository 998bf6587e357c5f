/// <summary>
/// A player asking to become a friend.
/// </summary>
public struct TAskFriendBaseData
{
    public int ManID;
    public WideChar16 Name;
}
