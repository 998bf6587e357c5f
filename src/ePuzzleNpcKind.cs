/// <summary>
/// Fourteen kinds valued 0 to 13, with None as the zero default.
/// </summary>
public enum ePuzzleNpcKind
{
    None,
    Average,
    Support,
    Attack,
    Defence,
    Spirit,
    Group,
    BDU,
    Evolution,
    Strong,
    Awake,
    Enemy,
    Destroyer,
    Destiny
}
