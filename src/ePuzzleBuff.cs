/// <summary>
/// Indexes into a fighter's mBuff array for timed buffs. Combo is the seconds left to move
/// elements (eHumAttr.StopMoveEleTime).
/// </summary>
public enum ePuzzleBuff
{
    Combo = eHumAttr.StopMoveEleTime
}
