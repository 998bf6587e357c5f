using UnityEngine;

/// <summary>
/// The game's system data kept by the engine between runs (PlayerPrefs, where the Sunday talk
/// data lives). Save writes it out; the game calls it when it ends.
/// </summary>
public static class GGameSysData
{
	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
