/// <summary>
/// What decomposing an item of a star level gives, per crystal (five), for a plain and for a flash
/// item (SangoGemWeaponDecompose).
/// </summary>
public struct TWeaponDecomposeGetData
{
    public int StarLv;
    public int[] GetAy;
    public int[] FlashGetAy;
}
