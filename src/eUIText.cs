/// <summary>
/// Text ids used by name. Guild_BtnName starts the block of guild button names (plus
/// eGuildBtnInfo or eUIIndex), Common_Text_0 the common answers (plus eUITextIdx), and
/// GuildLabMaterialDescription_Name the resource descriptions (plus eResourceKind: name, then
/// description one id above).
/// </summary>
public enum eUIText
{
	Guild_BtnName = 260000,
	Common_Text_0 = 260100,
	GuildLabMaterialDescription_Name = 260200,

	Guild_MainMenu_4 = 260300,
	Guild_NumberOfPeople = 260301,
	Guild_GuildMasterName = 260302,
	Guild_AlreadyGuildText = 260303,
	Guild_DelayText = 260304,
	Guild_AlreadyAppliyText = 260305,
	Guild_NotJoinLev = 260306,
	Guild_HintInputText = 260307,
	Guild_NotInputText = 260308,
	Guild_NotExist = 260309,
	Search = 260310,

	Text_DSPVP_Msg_Start2 = 260320,
	Text_DSPVP_Msg_Start3 = 260321,
	Text_DSPVP_Msg_End1 = 260322,
	Text_DSPVP_Msg_End2 = 260323
}
