global using eAppointMode = TGuildConpetenceUI.eAppointMode;

/// <summary>
/// Holds the appointment modes of the guild rights page (MGuildConpetenceUI.mAppointMode), known
/// by both names: eAppointMode and TGuildConpetenceUI.eAppointMode.
/// </summary>
public static class TGuildConpetenceUI
{
	/// <summary>
	/// Which post the appoint list fills: an assistant (vice captain), or the captain. Appointing a
	/// new captain hands the leader's own post over, so Captain is the Transfer mode of the
	/// appoint list.
	/// </summary>
	public enum eAppointMode
	{
		ViceCaptain = 0,
		Captain = 1,
		Transfer = Captain
	}
}
