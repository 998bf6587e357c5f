/// <summary>
/// Tavern ids; Knight is 0, which the connecting overlay reads as "no time-out".
/// </summary>
public enum EPubID
{
    Knight
}
