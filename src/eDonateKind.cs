/// <summary>
/// What is donated to the guild, as the donate request (guild kind 21) carries it: diamonds,
/// contribution or granary.
/// </summary>
public enum eDonateKind
{
	Diamond = 1,
	Contribution = 2,
	Granary = 3
}
