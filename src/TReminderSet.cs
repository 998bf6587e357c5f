/// <summary>
/// Download reminder state (CheckSet30.xml). IsNewPlayer turns true after the first start;
/// NoMoreRemind is set when the player asks not to be reminded of the soldier pack again.
/// </summary>
public struct TReminderSet
{
	public bool IsNewPlayer;
	public bool NoMoreRemind;
}
