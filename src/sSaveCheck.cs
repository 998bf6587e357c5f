/// <summary>
/// Single-flag struct in which mCheck is false when default-initialised.
/// </summary>
public struct sSaveCheck
{
    public bool mCheck;
}
