/// <summary>
/// Parameters of one build kind (row Kind = (int)eDefineKind): the page shown while the shipped
/// packs unpack, the "play more" button (PlayMoreOpen 1 shows it) and its page, and whether the
/// free offer row of the store is open (Open 1).
/// </summary>
public struct TDefineParmData
{
	public int Kind;
	public string InstallWebPage;
	public int PlayMoreOpen;
	public string PlayMoreUrl;
	public int Open;
}
