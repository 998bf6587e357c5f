using System;

/// <summary>
/// Bit flags kept in numbers and byte arrays. Bit n of a number is (1 &lt;&lt; n); bit n of a byte
/// array is bit n % 8 of byte n / 8, so bit 12 of a byte[8] is bit 4 of its second byte.
/// Is(x, n) reads a bit; Is(ref x, n, on) sets or clears it.
/// </summary>
public static class GMark
{
	/// <summary>
	/// Bits of the player's GameMark.
	/// </summary>
	public enum eGameMark
	{
		/// <summary>The tutorial has been played (set when the tutorial fight ends).</summary>
		Tutorial = 1,
	}

	/// <summary>
	/// GameMark bits that unlock war controls.
	/// </summary>
	public enum eType
	{
		/// <summary>Free enemy targeting; before it, the tutorial fight only lets enemy 1 be
		/// picked at its teach step. It comes with the tutorial bit.</summary>
		CV_WarCPbooleanHumanEnemyBtn_LK = 1,
	}

	/// <summary>
	/// GameMark bits that change how lists behave.
	/// </summary>
	public enum Value
	{
		/// <summary>The tutorial no longer reacts to taps (the tutorial bit).</summary>
		TutorialStop = 1,
		/// <summary>Soldiers sort by their full serials (after the tutorial).</summary>
		SH03SpecialData = 1,
	}

	#region 讀取
	public static bool Is(this byte iMark, int iBit)
	{
		return ((iMark >> iBit) & 1) != 0;
	}

	public static bool Is(this int iMark, int iBit)
	{
		return ((iMark >> iBit) & 1) != 0;
	}

	public static bool Is(this ulong iMark, int iBit)
	{
		return ((iMark >> iBit) & 1ul) != 0;
	}

	/// <summary>
	/// A bit past the end of the array (or of a null array) reads as clear.
	/// </summary>
	public static bool Is(this byte[] iMark, int iBit)
	{
		if (iMark == null || iBit < 0 || iBit / 8 >= iMark.Length)
		{
			return false;
		}
		return ((iMark[iBit / 8] >> (iBit % 8)) & 1) != 0;
	}

	/// <summary>
	/// A bit named by one of the mark enums (eGameMark, eType, Value, EFlag...).
	/// </summary>
	public static bool Is<TEnum>(this byte[] iMark, TEnum iBit) where TEnum : struct, Enum
	{
		return Is(iMark, Convert.ToInt32(iBit));
	}

	public static bool Is<TEnum>(this ulong iMark, TEnum iBit) where TEnum : struct, Enum
	{
		return Is(iMark, Convert.ToInt32(iBit));
	}
	#endregion

	#region 設定
	public static void Is(ref byte iMark, int iBit, bool iOn)
	{
		if (iOn)
			iMark = (byte)(iMark | (1 << iBit));
		else
			iMark = (byte)(iMark & ~(1 << iBit));
	}

	public static void Is(ref ulong iMark, int iBit, bool iOn)
	{
		if (iOn)
			iMark |= 1ul << iBit;
		else
			iMark &= ~(1ul << iBit);
	}

	/// <summary>
	/// The array grows to hold the bit when it is set past its end (a null array is made).
	/// </summary>
	public static void Is(ref byte[] iMark, int iBit, bool iOn)
	{
		if (iMark == null)
		{
			iMark = new byte[0];
		}
		if (iBit / 8 >= iMark.Length)
		{
			if (!iOn)
			{
				return;
			}
			Array.Resize(ref iMark, iBit / 8 + 1);
		}
		byte aByte = iMark[iBit / 8];
		Is(ref aByte, iBit % 8, iOn);
		iMark[iBit / 8] = aByte;
	}
	#endregion
}
