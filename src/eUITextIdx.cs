/// <summary>
/// Offsets into a block of common texts (added to eUIText.Common_Text_0).
/// </summary>
public enum eUITextIdx
{
	Yes = 0
}
