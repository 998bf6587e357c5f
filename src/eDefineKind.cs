/// <summary>
/// Build target kinds. The value is sent as a byte with the login request and indexes the
/// TDefineParmMgr table, so new kinds go at the end and the order here is kept.
/// </summary>
public enum eDefineKind
{
	Puzle_Android_Debug,
	Puzle_Android_TWMyCard,
	Puzle_Android_TWMyCardEast,
	Puzle_Android_TWMyCardEastFull,
	Puzzle_Android_TWGooglePlay,
	Puzzle_Android_TWGooglePlayFull,
	Puzzle_Android_TWDaldario,
	Puzle_IOS_TW,
	Puzle_IOS_TWFinal,
	Puzle_Android_HKMyCard,
	Puzle_IOS_HK,
	Puzle_IOS_HKFinal,
	Puzle_Android_SC,
	Puzle_IOS_SC,
	Puzzle_Android_SC360,
	Puzzle_IOS_SC91,
	Puzzle_Android_SC91,
	Puzzle_IOS_SCAppHelper,
	Puzzle_Android_SCUC,
	Puzzle_Android_Tai,
	Puzzle_Android_KoreaGoogle,
	Puzzle_Android_Korealocal
}
