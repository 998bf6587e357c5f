/// <summary>
/// Six Android variants valued 0 to 5, with AndroidNone as the default.
/// </summary>
public enum eStoreVersion
{
    AndroidNone,
    AndroidDebug,
    AndroidGoogle,
    AndroidTW,
    AndroidHK,
    AndroidSG
}
