/// <summary>
/// 設定 Option
/// </summary>
public struct sConfigSetting
{
    /// <summary>
    /// Every flag is false in a default-initialised struct.
    /// </summary>
    public bool mIsConfig;
    public bool mIsMusicOn;
    public bool mIsSeOn;
    public bool mIsQualityHigh;
    public bool mISWeatherEffectOn;
}
