/// <summary>
/// States of the PvP team screen as the soldier list tests them: OpenTeamUI_Edit is the screen
/// editing one of the three PvP teams (rather than the 10-soldier deck team).
/// </summary>
public static class TPVPTeamBuildUIState
{
	public const ePVPTeam OpenTeamUI_Edit = ePVPTeam.PVPTeam;
}
