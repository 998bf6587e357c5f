/// <summary>
/// 設定 DownloadSetting
/// </summary>
public struct sDownloadSetting
{
    /// <summary>
    /// All download packs default to off until they are set.
    /// </summary>
    public bool mIsDownloadSet;   //判斷有沒有點過
    public bool mIsSoldierPackOn; //武將包
    public bool mIsActionPackOn;  //演出包
    public bool mIsScenePackOn;   //場景包
    public bool mIsSoundPackOn;   //音樂包
    public bool mIsVedioPackOn;   //影片包
}
