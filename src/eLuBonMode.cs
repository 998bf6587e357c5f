/// <summary>
/// Repeat is 0, which is the default, and Next is 1.
/// </summary>
public enum eLuBonMode
{
    Repeat,
    Next
}
