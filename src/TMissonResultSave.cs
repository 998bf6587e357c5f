/// <summary>
/// The reward of a cleared stage: stage, experience, money and items.
/// </summary>
public struct TMissonResultSave
{
    public ushort WID;
    public int EXP;
    public int MN;
    public TMissonResultItem[] ITAy;
}
