/// <summary>
/// Six sort keys valued 0 to 5, with Basic as the zero default.
/// </summary>
public enum eSortTool
{
    Basic,
    Attack,
    HitPoint,
    Regen,
    Star,
    Status
}
