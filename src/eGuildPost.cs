/// <summary>
/// Post of a guild member as TMemberType.mPost holds it; 0 is a plain member (1 the leader, 2 an
/// assistant, see ePost).
/// </summary>
public enum eGuildPost
{
	Member = 0
}
