/// <summary>
/// Second byte of an ecGuildBuild.eUpgrade reply.
/// </summary>
public enum ecGuildBuildUpgradeSuccess : byte
{
	eSuccess = 1,
	eDone = 2,
	eLevelUp = 3,
}
