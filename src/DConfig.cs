/// <summary>
/// Mark numbers the puzzle fight reads.
/// </summary>
public static class DConfig
{
	/// <summary>
	/// GameMark bits of the puzzle fight.
	/// </summary>
	public enum eGameMark
	{
		/// <summary>The puzzle tutorial is done (the tutorial bit); until then the teaching
		/// table decides the element-change setting.</summary>
		Puzzle = 1,
	}
}
