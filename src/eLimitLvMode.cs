/// <summary>
/// SiegePvE is 0, which is the default, and PVP is 1.
/// </summary>
public enum eLimitLvMode
{
    SiegePvE,
    PVP
}
