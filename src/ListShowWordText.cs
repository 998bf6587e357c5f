/// <summary>
/// UI text ids of the soldier list's show-mode title.
/// </summary>
public static class ListShowWordText
{
	/// <summary>Both soldiers and exp items.</summary>
	public const int ExpAndSoldier = 200572;
	/// <summary>Soldiers only.</summary>
	public const int SoldierOnly = 200573;
	/// <summary>Exp items only.</summary>
	public const int ExpOnly = 200574;
}
