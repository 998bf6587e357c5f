/// <summary>
/// Finish call of a GAssetDLoad.StartLoad list and the value it gets back.
/// </summary>
public struct TLoadAssetType2
{
	public TOnObject OnFinish;
	public object TmpValue;

	public TLoadAssetType2(TOnObject iOnFinish, object iTmpValue)
	{
		OnFinish = iOnFinish;
		TmpValue = iTmpValue;
	}
}
