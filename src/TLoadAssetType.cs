/// <summary>
/// One entry of a GAssetDLoad.StartLoad list. The list only sets how many steps the load bar
/// counts.
/// </summary>
public struct TLoadAssetType
{
}
