// The box kinds live in the GameEnum namespace; every file names them as eBoxType.
global using eBoxType = GameEnum.eBoxType;

namespace GameEnum
{
	/// <summary>
	/// Layout of an MInfoBox: how many buttons it has. Lines may be added to a kind (TwoBtn |
	/// Lines) to size the box by its text lines.
	/// </summary>
	public enum eBoxType
	{
		/// <summary>No button; a tap on the box closes it.</summary>
		NoBtn = 0,
		/// <summary>An OK button.</summary>
		OnlyBtn = 1,
		/// <summary>OK and Cancel.</summary>
		TwoBtn = 2,
		/// <summary>OK, a middle button and Cancel.</summary>
		ThreeBtn = 3,
		/// <summary>The leader's information, with an OK button.</summary>
		LeaderInfo = 4,
		/// <summary>Flag: the box grows with the number of text lines.</summary>
		Lines = 16,
	}
}
