// Stand-in for the MyCard payment plug-in (MyCardConnector), for running the game off-engine: there is no MyCard service
// here, so a transaction never gets paid.
using UnityEngine;

public sealed class MyCardConnector
{
	static MyCardConnector sSelf;

	public static MyCardConnector mSelf
	{
		get
		{
			if (sSelf == null) sSelf = new MyCardConnector();
			return sSelf;
		}
	}

	int mNextTransaction = 1;

	// Starts a payment of that many points for the item; it stays unpaid.
	public void MakeTransaction(int price, string itemName)
	{
		Debug.Log("MyCardConnector transaction " + (mNextTransaction++) + ": " + itemName + " for " + price + " - not paid (no MyCard service here)");
	}
}
