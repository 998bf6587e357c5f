using System.Collections;

/// <summary>
/// The monster-history holder set up after login. Nothing reads history from it yet, so Init
/// only makes the single instance (once).
/// </summary>
public class TMonsterHistoryData
{
    public static TMonsterHistoryData Self = null;

    public static IEnumerator Init()
    {
        yield return true;
        if (Self == null)
        {
            Self = new TMonsterHistoryData();
        }
    }
}
