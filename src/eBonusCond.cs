/// <summary>
/// Condition kinds of the bonus table (TFileBonusPrizeDataC.RKind); the values are the numbers
/// the table and MAwardUI use.
/// </summary>
public enum eBonusCond
{
    ADay = 1,
    CDay = 2,
    UserLv = 3,
    UserGems = 4,
    UnlockNF = 5,
    VIPLevel = 6,
    UnlockPetNum = 7,
    HasPetNum = 8,
    KeepNormalPetNum = 9,
    UserReputation = 10,
    LoginDay = 11,
    AwakeningEgg = 12,
    PetAdventureMap = 13
}
