/// <summary>
/// One queued move of the player's marker on the board: from mSour to mDest (board cells).
/// </summary>
public struct PuzzleMoveData
{
	public sRange mDest;
	public sRange mSour;
}
