using System.Collections;

/// <summary>
/// The story-talk holder set up with the lobby. Nothing reads talk lines from it yet, so Init
/// only makes the single instance (once).
/// </summary>
public class TPlotTalk
{
    public static TPlotTalk Self = null;

    public static IEnumerator Init()
    {
        yield return true;
        if (Self == null)
        {
            Self = new TPlotTalk();
        }
    }
}
