/*
 *當修改HumAttr時，記得設定好對應的
 */
public enum eHumAttr
{
	/// <summary>
	/// Zero is what an uninitialised eHumAttr field holds, so None is how an unset attribute reads.
	/// </summary>
	None = 0,
	Atk =1,									/// 攻擊力
	Hp  =2,									/// 生命力
	Heal=3,									/// 治癒力
	Def =4,									/// 防禦力
	Miss=5,									/// 迴避力
	Critical=6,								/// 爆擊率
	WoodDef=7,								/// 木防
	FireDef=8,								/// 火防
	WaterDef=9,								/// 水防
	DarkDef=10,								/// 暗防
	BrightDef=11,							/// 光防
	Formation=12,							/// 可編入“陣形”的百分比,
	/// <summary>
	/// Numbering jumps from 12 to 100, so casting 13 to 99 gives no named member. Element runs from
	/// here use the order Fire, Water, Wood, Dark, Light.
	/// </summary>
	FireAtkPer = 100,
	WaterAtkPer =101,
	WoodAtkPer = 102,
	DarkAtkPer =103,
	LightAtkPer =104,
	FireReducePer =105,
	WaterReducePer = 106,
	WoodReducePer =107,
	DarkReducePer =108,
	LightReducePer = 109,
	DefReducePer =110,
	DmgReducePer =111,
    FullBloodDmgReducePer =112,
	RoundAtkFormLeader =113,
	RoundAtkFormFriend=114,
	FireMaxHpRate=115,
	WaterMaxHpRate=116,
	WoodMaxHpRate=117,
	DarkMaxHpRate=118,
	LightMaxHpRate=119,
	FireMaxHealRate=120,
	WaterMaxHealRate=121,
	WoodMaxHealRate=122,
	DarkMaxHealRate=123,
	LightMaxHealRate=124,
	/// <summary>
	/// Values 125 to 136 and 138 to 141 come in runs of four, in the order Shu, Wei, Wu, Other.
	/// </summary>
	ShuAtkRate=125,
	WeiAtkRate=126,
	WuAtkRate=127,
	OtherAtkRate=128,
	ShuMaxHpRate=129,
	WeiMaxHpRate=130,
	WuMaxHpRate=131,
	OtherMaxHpRate=132,
	ShuMaxHealRate=133,
	WeiMaxHealRate=134,
	WuMaxHealRate=135,
	OtherMaxHealRate=136,
	DmgReduceDec=137,
	ShuDmgReducePer=138,
	WeiDmgReducePer=139,
	WuDmgReducePer=140,
	OtherDmgReducePer=141,
	AlmostDead=142,
	BeHitRndRecover=143,
	/// <summary>
	/// This is a separate value from PoisonDecHp_2 (227), not an alias of it.
	/// </summary>
	PoisonDecHp=144,
	AddMoveEleTime=145,
	FightBack5Rate=146,
	FightBack10Rate=147,
	FullHpAddDmgRate=148,
	/// <summary>
	/// Values 149 to 176 form four runs of seven, each in the order Avg, Sup, Atk, Def, Spt, Evo,
	/// Stg.
	/// </summary>
	KindAvgMaxHpRate=149,
	KindSupMaxHpRate=150,
	KindAtkMaxHpRate=151,
	KindDefMaxHpRate=152,
	KindSptMaxHpRate=153,
	KindEvoMaxHpRate=154,
	KindStgMaxHpRate=155,
	KindAvgMaxHealRate=156,
	KindSupMaxHealRate=157,
	KindAtkMaxHealRate=158,
	KindDefMaxHealRate=159,
	KindSptMaxHealRate=160,
	KindEvoMaxHealRate=161,
	KindStgMaxHealRate=162,
	KindAvgAtkRate=163,
	KindSupAtkRate=164,
	KindAtkAtkRate=165,
	KindDefAtkRate=166,
	KindSptAtkRate=167,
	KindEvoAtkRate=168,
	KindStgAtkRate=169,
	KindAvgDmgReducePer=170,
	KindSupDmgReducePer=171,
	KindAtkDmgReducePer=172,
	KindDefDmgReducePer=173,
	KindSptDmgReducePer=174,
	KindEvoDmgReducePer=175,
	KindStgDmgReducePer=176,
	BeHitRndAtkBack=177,
	StopMoveEleTime=178,
	DefReduceDec=179,
	HpReducePerAtkAdd=180,
	FireWeaponAtkRate=181,
	WaterWeaponAtkRate=182,
	WoodWeaponAtkRate=183,
	DarkWeaponAtkRate=184,
	LightWeaponAtkRate=185,
	Clear3ColorAtkRate=186,
	Clear4ColorAtkRate=187,
	Clear5ColorAtkRate=188,
	Combo3AtkRate=189,
	Combo4AtkRate=190,
	Combo7AtkRate=191,
	Combo10AtkRate=192,
	RoundAddHp=193,
	OnlyWeaponAtk=194,
	/// <summary>
	/// This run and the HealOnly run list elements as Wood, Water, Fire, Dark, Light, so offsets do
	/// not match the Fire-first runs.
	/// </summary>
	OnlyWoodAtk=195,
	OnlyWaterAtk=196,
	OnlyFireAtk=197,
	OnlyDarkAtk=198,
	OnlyLightAtk=199,
	RandomEle=200,
	HealOnlyWoodAtk=201,
	HealOnlyWaterAtk=202,
	HealOnlyFireAtk=203,
	HealOnlyDarkAtk=204,
	HealOnlyLightAtk=205,
	Clear3ColorSubAtkRate=206,
	Clear4ColorSubAtkRate=207,
	Clear5ColorSubAtkRate=208,
	/// <summary>
	/// Runs of three go in the order Man, Woman, Ani, unlike ePuzzleSex, which declares Woman
	/// first.
	/// </summary>
	SexManHpRate=209,
	SexWomanHpRate=210,
	SexAniHpRate=211,
	SexManHealRate=212,
	SexWomanHealRate=213,
	SexAniHealRate=214,
	SexManAtkRate=215,
	SexWomanAtkRate=216,
	SexAniAtkRate=217,
	BeAtkChanceAddRc=218,
	Kind4AddAtkRate=219,
	Kind4AddHpRate=220,
	Kind4AddHealRate=221,
	/// <summary>
	/// The order here is Fire, Wood, Water, Light, Dark, unlike every other element run.
	/// </summary>
	StopFireMove=222,
	StopWoodMove=223,
	StopWaterMove=224,
	StopLightMove=225,
	StopDarkMove=226,
	PoisonDecHp_2=227,
	StopSkill =228,
	StopKindAvgMove=229,
	StopKindSupMove=230,
	StopKindAtkMove=231,
	StopKindDefMove=232,
	StopKindSptMove=233,
	StopKindEvoMove=234,
	StopKindStgMove=235,
	NoHurt=236,
	DecMoveTime=237,
	NoSkillHurt=238,
	DecHeal=239,
	ChgEleFreeze=240,
	PoisonDecHealHp=241,
	GroupATKBuf=242,
	MainCharAtk=243,
	OtherCharAtk=244,
	/// <summary>
	/// Set to 255 rather than 245, which leaves 245 to 254 unnamed.
	/// </summary>
	MaxHumAttr=255
}
