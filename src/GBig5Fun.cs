using System.Text;

/// <summary>
/// Big5 text widths. Big5 stores a CJK character in 2 bytes and an ASCII one in 1; characters Big5
/// has no code for are written as one '?' byte. Widths of UI text are counted this way.
/// </summary>
public static class GBig5Fun
{
	static Encoding sBig5;

	/// <summary>
	/// Opens the Big5 code page (950).
	/// </summary>
	public static void Init()
	{
		if (sBig5 != null)
		{
			return;
		}
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		sBig5 = Encoding.GetEncoding(950);
	}

	/// <summary>
	/// Big5 bytes of the text.
	/// </summary>
	public static int GetLen(string iStr)
	{
		if (string.IsNullOrEmpty(iStr))
		{
			return 0;
		}
		Init();
		return sBig5.GetByteCount(iStr);
	}

	/// <summary>
	/// Big5 bytes of one character.
	/// </summary>
	public static int CharLen(char iChar)
	{
		if (iChar < 0x80)
		{
			return 1;
		}
		Init();
		return sBig5.GetByteCount(new char[] { iChar });
	}
}
