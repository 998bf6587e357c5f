/// <summary>
/// An animation clip (ID) and the sound its animation event plays (Sud, under Weapon/)
/// (SangoGemAnimEvent).
/// </summary>
public struct TFileAnimEvent
{
    public string ID;
    public string Sud;
}
