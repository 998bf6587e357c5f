// Stand-in for the Partytrack install-tracking plug-in (Partytrack), for running the game off-engine: nothing is tracked.
using UnityEngine;

public static class Partytrack
{
	static bool sStarted;

	public static void start(int appId, string appKey)
	{
		if (sStarted) return;
		sStarted = true;
		Debug.Log("Partytrack.start " + appId + ": nothing is tracked here");
	}
}
