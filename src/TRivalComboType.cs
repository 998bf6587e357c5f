/// <summary>
/// A cross-server rival's winning streaks: big, middle and small.
/// </summary>
public struct TRivalComboType
{
    public ushort BigCombo;
    public ushort MiddleCombo;
    public ushort SmallCombo;
}
