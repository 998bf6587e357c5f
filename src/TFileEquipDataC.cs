/// <summary>
/// A row of the equipment table (SangoGemEquip). Kind: 1 weapon (AValue is attack), 2 armor
/// (HP), 3 props (recovery). AKind is the weapon type, Status its sub element.
/// </summary>
public struct TFileEquipDataC
{
    public int ID;
    public int NameID;          // 名稱(UI文字)
    public int Kind;            // 1:武器 2:防具 3:道具
    public int AKind;           // 武器種類
    public int Status;          // 次屬性
    public byte StarLv;         // 星等
    public int AValue;          // 能力值
    public int DEF;             // 防禦
    public string MeshName;     // 右手模型
    public string LMeshName;    // 左手模型
}
