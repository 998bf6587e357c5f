/// <summary>
/// The player's guild (GManData.GuildData), as the server sends it. The Apply* arrays run in
/// parallel, one slot per applicant (ApplyManID 0 = empty slot).
/// </summary>
public struct TGangDataType
{
    public int ID;
    public string Name;
    public byte LV;
    public int Granary;                 // 物資
    public int Contribution;            // 貢獻
    public int ChairManID;              // 軍團長
    public byte DismissDay;             // 解散倒數
    public byte LowMemDay;              // 人數不足天數
    public WideChar100 Manifesto;       // 招募宣言
    public WideChar200 Billboard;       // 佈告欄
    public TMemberType[] Member;
    public int[] ApplyManID;
    public string[] ApplyName;
    public ushort[] ApplyLevel;
    public TFMonsterData[] ApplyMData;
    public TDateTime[] ApplyDateTime;
}
