/// <summary>
/// What the guild text page (MGuildBillboardUI) shows: nothing set, the billboard to read (from the
/// guild lobby), the billboard to edit, or the manifesto to edit (from the management menu).
/// </summary>
public enum eBillboardMode
{
	None,
	Billboard,
	BillboardEdit,
	Manifesto
}
