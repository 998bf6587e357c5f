/// <summary>
/// PuzzleMode 0:單人 1:指揮官戰 2:PVP 3:Boss戰 (XML.GE)
/// </summary>
public enum ePuzzleMode
{ 
    /// <summary>
    /// The values 0 to 3 follow the mapping listed in the summary, so do not reorder them.
    /// </summary>
    PvE,        //遊盪武俠
    SiegePvE,   //攻城戰
    PvP,        //戰功戰
    Boss,       //武王戰
    Stage,
    Story,
    Defend,
    Normal = PvE,
    RegularPvE = PvE
}
