/// <summary>
/// Posts with guild rights, as TMemberType.mPost holds them: the leader and the assistants. A
/// plain member is 0 (eGuildPost.Member).
/// </summary>
public enum ePost
{
	Leader = 1,
	Assistant = 2
}
