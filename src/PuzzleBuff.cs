/*
 * Holds one skill buff: its IDs, round count and mModulus (1 by default).
 */
using UnityEngine;

public class PuzzleBuff
{
	public ushort mID;

	public ushort mEffect;

	public byte mRound;

	public float mModulus = 1f;

	public PuzzleBuff()
	{
	}
}
