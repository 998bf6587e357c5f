/// <summary>
/// Other is 0, which is the default, then YY is 1 and Lubu is 2.
/// </summary>
public enum eWarKind
{
    Other,
    YY,
    Lubu
}
