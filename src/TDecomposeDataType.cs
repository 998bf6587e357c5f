/// <summary>
/// Equipment to decompose: Num entries of bag position (IDXAy) and serial (NoAy).
/// </summary>
public struct TDecomposeDataType
{
    public byte Num;
    public ushort[] IDXAy;
    public uint[] NoAy;
}
