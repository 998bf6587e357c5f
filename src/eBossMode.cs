/// <summary>
/// World boss schedule: lePrepare before a window, OpenStage while the boss stage is open for
/// entry, StartFight during the fight, end outside every window.
/// </summary>
public enum eBossMode
{
	lePrepare,
	OpenStage,
	StartFight,
	end
}
