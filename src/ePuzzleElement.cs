/// <summary>
/// Each value from 1 to 11 has a counterpart 16 higher (Wood 1, BigWood 17). PurpleBright and
/// DarkHeart alias Rand, PlusAtkHeart aliases BigRand, and DispelFlag is 0x80.
/// </summary>
public enum ePuzzleElement : int
{
	None=0,
    Wood = 1,
    Fire=2,
    Water=3,
    Dark=4,
    Bright=5,
    Heart=6,
    Shu = 7,
    Wei = 8,
    Wu = 9,
    Other = 10,
    Rand = 11,/*自動-用在 Collect PandaNumber*/
	
    BigWood = 17,
    BigFire = 18,
    BigWater = 19,
    BigDark = 20,
    BigBright= 21,
    BigHeart = 22,
    SmallShu = 23,
    SmallWei = 24,
    SmallWu = 25,
    SmallOther= 26,
	BigRand = 27,/*自動（Boost）*/
    PurpleBright = Rand,
    DarkHeart = Rand,
    PlusAtkHeart = BigRand,
    DispelFlag  = 0x00000080
}
