/// <summary>
/// 只有兩個狀態
/// </summary>
public struct sGameSetting
{
	/// <summary>
	/// All fields are bools, so a default struct has every option off until it is set.
	/// </summary>
	public bool bGameSet;           //紀錄檔案是否讀取完畢

	public bool bViewOtherPlayer;   //查看其他使用者 --> 可選擇打開和關閉
	public bool bViewPVPFight;      //戰功演出     --> 可選擇打開和關閉
	public bool bShowMovie;         //可以看動態演出  --> 如果是false 只看第一張
	public bool bShowTeamMember;    //顯示隊伍卡牌  --> 可選擇打開和關閉
}
