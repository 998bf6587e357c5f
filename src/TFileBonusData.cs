/// <summary>
/// One tier of a bonus: the condition value (RValue) to reach, what it gives (IKind, IValue), its
/// texts, and the BPMAy bit (MarkID, 1-based) that records it was taken.
/// </summary>
public struct TFileBonusData
{
    public int TitleID;
    public int ExplainID;
    public int RValue;      // 條件值
    public int IKind;       // 獎品種類
    public int IValue;      // 獎品值
    public int SP;
    public int SP2;
    public int MarkID;      // 領取旗標
}
