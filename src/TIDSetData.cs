/// <summary>
/// The accounts remembered on this device (IDSet.xml): the one signed in now, the one made or
/// bound on this device, and others signed in before. Each carries the game-server login that
/// the web sign-in returned for it.
/// </summary>
public class TIDSetData
{
	/// <summary>
	/// Number of other accounts remembered (rows of the account select screen).
	/// </summary>
	public const int cAccountMax = 2;

	/// <summary>
	/// Account in use; empty before the first sign-in.
	/// </summary>
	public string NowAcount = string.Empty;
	public string NowLoginID = string.Empty;
	public string NowLoginPW = string.Empty;

	/// <summary>
	/// Account made or bound on this device; empty if none.
	/// </summary>
	public string LocalAcount = string.Empty;
	public string LocalLoginID = string.Empty;
	public string LocalLoginPW = string.Empty;

	/// <summary>
	/// Other accounts signed in on this device, newest first; empty strings are free rows.
	/// LoginIDAy and LoginPWAy hold their game-server logins at the same index.
	/// </summary>
	public string[] AccountAy = new string[cAccountMax];
	public string[] LoginIDAy = new string[cAccountMax];
	public string[] LoginPWAy = new string[cAccountMax];

	/// <summary>
	/// Soldier ID of the last team leader, shown on the login map.
	/// </summary>
	public int LastLeader;
}
