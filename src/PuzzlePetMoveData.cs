/// <summary>
/// One queued swap of two pet cards: the card slots mSour and mDest.
/// </summary>
public struct PuzzlePetMoveData
{
	public byte mDest;
	public byte mSour;
}
