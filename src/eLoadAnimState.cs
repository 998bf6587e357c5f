/// <summary>
/// Three states valued 0 to 2, with None as the zero default.
/// </summary>
public enum eLoadAnimState
{
    None,
    Rot,
    Small
}
