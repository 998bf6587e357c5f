/// <summary>
/// Bundle file prefix family: PAD bundles are named "Pad_", the others "Phone_".
/// </summary>
public enum EAssetBaseType
{
	PAD,
	PHONE
}
