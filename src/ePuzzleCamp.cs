/*
 *Gold 代表演出的時候可以得到金錢、經驗值
 *Awake 代表演出的時候可以得到相對應的覺醒素材
 *Evolution/Exp 代表演出的時候可以比昇仙素材
 */

public enum ePuzzleCamp
{
	/// <summary>
	/// None is 0; the order fixes the values of the camps and the reward kinds.
	/// </summary>
	None,
	Shu,
	Wei,
	Wu,
	Other,
	Evolution,
	Exp,
	Gold,
	Awake,
}
