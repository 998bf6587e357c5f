/// <summary>
/// Point-card provider, the third argument of GMsgStore.Send_BuyPoint_Msg.
/// </summary>
public enum PointKind : byte
{
	DragonBall = 1,
	Dragon = 1, // same provider as DragonBall
	MyCard = 2,
	NineEight = 3,
}
