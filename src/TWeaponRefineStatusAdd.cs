/// <summary>
/// A refine level of the refine table (SangoGemWeaponRefine). Totals run from level 0:
/// TotalBonus is the stat added for weapon, armor and props (Kind 1..3), TotalCost the money and
/// TotalCrystalCost the five crystals spent; DecomposeBonus is what decomposing an item of this
/// level gives back on top of its star.
/// </summary>
public struct TWeaponRefineStatusAdd
{
    public int Lv;
    public int[] TotalBonus;
    public int TotalCost;
    public int[] TotalCrystalCost;
    public int[] DecomposeBonus;
}
