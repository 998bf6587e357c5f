/// <summary>
/// Text ids used by name. 100001 is the confirm ("OK") text, also used as the title of the
/// connection warning.
/// </summary>
public enum TUITextID
{
	OK = 100001,
	Warn100001 = 100001
}
