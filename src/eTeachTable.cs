/// <summary>
/// Tutorial board tables as the battle board tests them: None is a normal battle.
/// </summary>
public static class eTeachTable
{
	public const ePuzzleTeachTable None = ePuzzleTeachTable.None;
}
