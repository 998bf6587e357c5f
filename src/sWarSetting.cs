/// <summary>
/// 只有兩個狀態
/// </summary>
public struct sWarSetting
{
	/// <summary>
	/// All flags default to false in an unset struct.
	/// </summary>
	public bool mWarSet;
	public bool mThreeEliminatePlay;
	public bool mIs3DFightNPC;
	public bool mNPCSpecialEffect;         //戰鬥的 NPC 特效                      
	public bool mWeaponSpecialEffect;      //戰鬥的武器特效                    
	public bool mCutePicEff;
}
