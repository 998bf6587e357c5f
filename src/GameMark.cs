/// <summary>
/// GameMark bits read by the lobby guide steps. The guide for arms and for power mixing is part of
/// the new-player tutorial, so both are the tutorial bit (bit 1, set once the tutorial is played).
/// </summary>
public enum GameMark
{
	NewUserGuide_Arm = 1,
	PowerMix = 1,
}
