/// <summary>
/// None is explicitly 0, followed by One as 1 and Two as 2.
/// </summary>
public enum ePuzzleTeachTable
{
    None = 0,
    One,
    Two
}
