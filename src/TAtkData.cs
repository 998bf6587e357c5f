/// <summary>
/// One attack (or heal) of a fighter and its result per target. The per-target arrays are indexed
/// by the target's mIndex; AtkIdx is the single target (-1 = none) unless AllAtk hits everyone.
/// </summary>
public struct TAtkData
{
    public bool AllAtk;                         // 全體攻擊
    public int AtkIdx;                          // 目標, -1 = 沒有
    public bool IsSpAtk;                        // 特殊攻擊
    public bool ContinueAtk;                    // 連擊
    public byte AtkBatch;                       // 出手批次(1起), 0 = 未排
    public eSkillKind SkillKind;
    public ushort mSkillID;
    public ePuzzleElement EleRestraint;         // 相剋屬性
    public PuzzleHum[] Target;
    public int[] AtkBefore;                     // 防禦前的傷害
    public int[] AtkAfter;                      // 防禦後的傷害(補血量)
    public int[] HpBefore;
    public int[] HpAfter;
    public ePuzzleEleRelation[] Relation;

    /// <summary>
    /// An empty attack with no target. The flag is ignored; it only exists because a struct
    /// cannot declare a parameterless constructor.
    /// </summary>
    public TAtkData(bool iSet)
    {
        // One entry per fighter on either side: MaxPet + 1 (with the friend) covers the enemies too.
        int aLen = System.Math.Max(PuzzleConst.MaxPet + 1, PuzzleConst.MaxEmeny);
        AllAtk = false;
        AtkIdx = -1;
        IsSpAtk = false;
        ContinueAtk = false;
        AtkBatch = 0;
        SkillKind = default(eSkillKind);
        mSkillID = 0;
        EleRestraint = ePuzzleElement.None;
        Target = null;
        AtkBefore = new int[aLen];
        AtkAfter = new int[aLen];
        HpBefore = new int[aLen];
        HpAfter = new int[aLen];
        Relation = new ePuzzleEleRelation[aLen];
    }
}
