/// <summary>
/// Woman is 0, which is the default, then Man is 1 and Animal is 2.
/// </summary>
public enum ePuzzleSex
{
    Woman,
    Man,
    Animal
}
