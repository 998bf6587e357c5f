/// <summary>
/// Battle modes as the map system stores them (MMapChanSys.mMode holds an ePuzzleMode). Auto is
/// the roaming PvE fight, where the 3D fighters and the passive jump-in attacks play out.
/// </summary>
public static class EMapSangoMode
{
    public const ePuzzleMode Auto = ePuzzleMode.PvE;
}
