/// <summary>
/// Whether the lobby should open the data download page (DownloadSettingUI.xml).
/// </summary>
[System.Serializable]
public class DownloadSettingUI
{
	public bool NeedOpen;
}
