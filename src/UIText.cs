/// <summary>
/// Text ids of the soldier sale confirm box, passed straight to GetUIText.
/// </summary>
public static class UIText
{
	public const int System_Notice = 100001;
	public const int System_Cancel = 100002;
	public const int Soldier_Sell_Hint_1 = 260500;
	public const int Soldier_Sell_Done_5 = 260501;
}
