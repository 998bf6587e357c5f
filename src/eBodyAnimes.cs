/// <summary>
/// A body type name from the monster table (BDT, e.g. "SC042"), whose first two letters name the
/// body family.
/// </summary>
public struct eBodyAnimes
{
    private string mName;

    public static explicit operator eBodyAnimes(string iName)
    {
        eBodyAnimes aBody;
        aBody.mName = iName;
        return aBody;
    }

    public override string ToString()
    {
        return mName == null ? string.Empty : mName;
    }
}
