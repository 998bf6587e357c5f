/// <summary>
/// Explicit values are 1, 3, 4 and 5, so 0 and 2 have no name.
/// </summary>
public enum eWarState
{
    Normal = 1,
    YY = 3,
    Specil = 4,
    EliteNormal = 5
}
