/// <summary>
/// Marks kept on this device (GGameMark), not for the player.
/// </summary>
public enum EGameMark
{
	/// <summary>The first login cutscene has been played.</summary>
	FirstCutScene = 0,
}
