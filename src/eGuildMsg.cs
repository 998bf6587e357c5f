/// <summary>
/// Other names used for ein_Guild kinds; the values are the same kinds.
/// </summary>
public enum eGuildMsg : byte
{
	Request = 2, // ein_Guild.Search
	List = 11, // ein_Guild.GetSceneData
	Info = 12, // ein_Guild.GetMemberData
	Search = 13, // ein_Guild.GetMemberDetial: the only kind whose one string is sent
}
