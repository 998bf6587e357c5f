/// <summary>
/// Soldiers to sell: Num entries of bag position (IDXAy) and serial (NoAy).
/// </summary>
public struct TSellDataType
{
    public byte Num;
    public ushort[] IDXAy;
    public uint[] NoAy;
}
