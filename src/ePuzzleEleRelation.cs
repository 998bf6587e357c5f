/// <summary>
/// Inhibition is explicitly 0, so it is the default rather than None.
/// </summary>
public enum ePuzzleEleRelation
{
    Inhibition = 0,
    None,
    Generation
}
