/// <summary>
/// A row of the automatic event gift table (SangoGemAutoSPGift): a gift given when the event
/// points reach NeedPT, with its kind, up to three values and its name text.
/// </summary>
public struct TFileAutoSportGiftC
{
	public int Kind;
	public int[] ValueAy;
	public int TextID;
	public int NeedPT;
}
