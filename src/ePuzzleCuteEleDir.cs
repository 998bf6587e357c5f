/// <summary>
/// Direction of the first move in the cute-element mode. None (0) means no direction is chosen
/// yet; the rest go clockwise from Up.
/// </summary>
public enum ePuzzleCuteEleDir
{
    None,
    Up,
    RightUp,
    Right,
    RightDown,
    Down,
    LeftDown,
    Left,
    LeftUp
}
