/// <summary>
/// Indexes into a fighter's mBuff / mPassive arrays (the same numbering as eHumAttr), plus the
/// skill-buff effect id that puts an enemy to sleep.
/// </summary>
public enum eBuffIdx
{
    BigAvoid = eHumAttr.DmgReducePer,               // 111: damage cut by a rate
    BigAvoidF = eHumAttr.FullBloodDmgReducePer,     // 112: damage cut by a rate at full HP
    SmallAvoid = eHumAttr.DmgReduceDec,             // 137: damage cut by a flat amount
    Null142 = eHumAttr.AlmostDead,                  // 142: survive a killing blow with 1 HP
    DARK_SLEEPING = 325                             // skill-buff effect: the enemy's countdown stops
}
