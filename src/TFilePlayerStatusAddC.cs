/// <summary>
/// A player level (SangoGemPlayerStatusAdd): experience of the level and what reaching it adds:
/// soldier slots (SLG), energy (POG), lead power (LPG), friends (FRG), equipment slots (EQG).
/// </summary>
public struct TFilePlayerStatusAddC
{
    public int LV;
    public uint EXP;
    public ushort SLG;
    public int POG;
    public int LPG;
    public int FRG;
    public ushort EQG;
}
