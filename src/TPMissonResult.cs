/// <summary>
/// The reward of a siege (push-map) stage: silver, reputation, diamonds, materials and items.
/// </summary>
public struct TPMissonResult
{
    public ushort WID;
    public int SMN;
    public int Reputation;
    public int Diamond;
    public byte[] MaterialAy;
    public TMissonResultItem[] ITAy;
}
