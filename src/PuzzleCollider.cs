/*
 * A trigger cell over the puzzle grid that forwards touch hover to its element button and turns a
 * row and column into a position.
 */
using UnityEngine;

public class PuzzleCollider : MonoBehaviour
{
	public sRange mRange;

	public BoxCollider mCollider;

	private void Awake()
	{
		this.mCollider = base.gameObject.AddComponent<BoxCollider>();
		this.mCollider.isTrigger = true;
	}

	private void OnTouchHover(bool aOver)
	{
		// Grid rows start at 5. Row 6 column 2 with MaxCol 6 gives button index 8.
		Puzzle.Self.mEleBtn[(int)((this.mRange.mRow - 5) * PuzzleConst.MaxCol + this.mRange.mCol)].OnTouchHover(aOver);
	}

	public static Vector3 GetRowColPos(sRange aRange)
	{
		Vector3 result = PuzzleConst.OrigPos + new Vector3((float)PuzzleConst.RowLen * aRange.mCol, (float)(-(float)PuzzleConst.ColLen * (aRange.mRow - 5)), 0f);
		return result;
	}
}
