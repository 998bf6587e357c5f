/// <summary>
/// A player level (SangoGemPlayerStatusAdd): experience of the level and what reaching it adds:
/// soldier slots (SLG), energy (POG), lead power (LPG), friends (FRG), equipment slots (EQG).
/// </summary>
public struct TFilePlayerStatusAddC
{
    public int LV;
    public uint EXP;
    public ushort SLG;
    public ushort POG;
    public ushort LPG;
    public ushort FRG;
    public ushort EQG;
}
