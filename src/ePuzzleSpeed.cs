/// <summary>
/// Normal is 0, which is the default, and Fast is 1.
/// </summary>
public enum ePuzzleSpeed
{
    Normal,
    Fast
}
