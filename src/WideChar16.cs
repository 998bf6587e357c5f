using Newtonsoft.Json;

/// <summary>
/// Text of at most 16 wide characters, the fixed buffer the server keeps for names (players, friends).
/// Converts to string implicitly; a longer string is cut to 16 characters.
/// </summary>
[JsonConverter(typeof(WideCharJsonConverter))]
public struct WideChar16
{
    public const int MaxLength = 16;

    private string mText;

    public WideChar16(string iText)
    {
        mText = WideCharJsonConverter.Fit(iText, MaxLength);
    }

    public static implicit operator string(WideChar16 iText)
    {
        return iText.ToString();
    }

    public static explicit operator WideChar16(string iText)
    {
        return new WideChar16(iText);
    }

    public override string ToString()
    {
        return mText == null ? string.Empty : mText;
    }
}
