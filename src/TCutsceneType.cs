/// <summary>
/// Camera cutscenes started through TCutsceneMgr. CY_NULL is the idle value and starts nothing.
/// The _1/_2/_3 login parts follow the login map type: CY_LOGIN_* for map 0, CY_LOGIN2_* for map
/// 1, CY_LOGIN3_* for maps 2 and 3; the character cutscenes carry the same number.
/// </summary>
public enum TCutsceneType
{
	CY_NULL,
	CY_LOGIN_1,
	CY_LOGIN_2,
	CY_LOGIN_3,
	CY_CAOCAO,
	CY_SUNQUAN,
	CY_LIUBEI,
	CY_LOW_CY_SUNQUAN,
	CY_LOGIN2_1,
	CY_LOGIN2_2,
	CY_LOGIN2_3,
	CY_CAOCAO2,
	CY_SUNQUAN2,
	CY_LIUBEI2,
	CY_LOGIN3_1,
	CY_LOGIN3_2,
	CY_CAOCAO3,
	CY_SUNQUAN3,
	CY_LIUBEI3,
	CY_LUIBU3,
	CY_CASTLE,
	CY_FIGHT,
	CY_Kacha_1,
	CY_Kacha_1_2,
	CY_Kacha_1_3,
	CY_Kacha_10
}
