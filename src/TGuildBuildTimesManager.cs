/// <summary>
/// Loads the guild build-times table from its bundle into an array and hands out entries by index.
/// Init creates Self and starts the load, and Finish parses the XML and releases the bundle.
/// </summary>
public class TGuildBuildTimesManager
{
    public static TGuildBuildTimesManager Self;
    private TGuildBuildTimesData[] mData;


    public static System.Collections.IEnumerator Init()
    {
        if (TGuildBuildTimesManager.Self != null)
            yield break;

        TGuildBuildTimesManager.Self = new TGuildBuildTimesManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemGuildBuildTimes, Self.Finish));
    }
	
    public static System.Collections.IEnumerator Free()
    {
        yield return true;
        Self = null;

    }

    private System.Collections.IEnumerator Finish(UnityEngine.Object[] iBundle)
    {
        yield return true;
        // The bundle is freed right after parsing, since only mData is used afterwards.
        this.mData = Extension.XmlToData<TGuildBuildTimesData[]>(iBundle, "SangoGemGuildBuildTimes");
        GAssetDLoad.FreeBundle(CBundle.SangoGemGuildBuildTimes);
    }

    public TGuildBuildTimesData GetData(byte iIndex)
    {
        // The index is used directly: before Finish has run, mData is null, and an index past the
        // table's end throws.
        return this.mData[iIndex];
    }
}
