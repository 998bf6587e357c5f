/// <summary>
/// Whether card pack ID is on sale (Open 1) in a build kind (Kind = (int)eDefineKind)
/// (SangoGemCardPackage).
/// </summary>
public struct TCardPackageData
{
    public int ID;
    public int Kind;
    public int Open;
}
