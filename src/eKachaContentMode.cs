/// <summary>
/// 抽卡頻道，每個新的抽卡，都要在這個列表裡面註冊！
/// </summary>
public enum eKachaContentMode
{
	/// <summary>
	/// Each draw channel's value is its position from 0. Appending a new channel keeps existing
	/// values, but inserting one in the middle renumbers every later pack.
	/// </summary>
	Banner_1,				// 中文：金探招募  [英文：BANNER招募]
	Banner_2,				// 中文：銀探招募  [英文：BANNER招募]
	Pack_1,					// 中文：技能招募  [英文：技能學習]
	Pack_2,					// 中文：裝備招募  [英文：裝備學習]
	Pack_3,					// 中文：百連抽    [英文：百連抽]
	Pack_4,					// 中文：老闆/均衡 [英文：老闆/均衡]
	Pack_5,					// 中文：探索      [英文：探索]
	Pack_6,					// 中文：均衡      [英文：均衡]
	Pack_7,					// 中文：賽季PVP招募 [英文：賽季PVP招募]
	Pack_8,					// 中文：體力　　　[英文：體力]
	Pack_9,					// 中文：名額不足　[英文：名額不足]
	Pack_10,					// 中文：星動四方　[英文：星動四方]
	Pack_11,					// 中文：應援　[英文：後援]
	Pack_12,					// 中文：投石　[英文：投石]
	Pack_13,					// 中文：種子　[英文：種子]
	Pack_14,					// 中文：制霸指南　[英文：制霸指南]
	Pack_15,					// 中文：實力指南　[英文：實力指南]
	Pack_16,					// 中文：判定指南　[英文：判定指南]
	Pack_17,					// 中文：闕旗搜尋　[英文：闕旗搜尋]
	/// <summary>
	/// Pack_18 to Pack_20 share one label but remain three distinct values.
	/// </summary>
	Pack_18,					// 中文：三大援军　[英文：三大援軍]
	Pack_19,					// 中文：三大援军　[英文：三大援軍]
	Pack_20					// 中文：三大援军　[英文：三大援軍]
}
