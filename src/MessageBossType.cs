/// <summary>
/// Kind byte of a guild boss request (13-8).
/// </summary>
public enum MessageBossType : byte
{
	TypeGuildFightList = 1, // challenge request; the reply opens the fight list
}
