using Newtonsoft.Json;

/// <summary>
/// Text of at most 100 wide characters, the fixed buffer the server keeps for the guild recruiting manifesto.
/// Converts to string implicitly; a longer string is cut to 100 characters.
/// </summary>
[JsonConverter(typeof(WideCharJsonConverter))]
public struct WideChar100
{
    public const int MaxLength = 100;

    private string mText;

    public WideChar100(string iText)
    {
        mText = WideCharJsonConverter.Fit(iText, MaxLength);
    }

    public static implicit operator string(WideChar100 iText)
    {
        return iText.ToString();
    }

    public static explicit operator WideChar100(string iText)
    {
        return new WideChar100(iText);
    }

    public override string ToString()
    {
        return mText == null ? string.Empty : mText;
    }
}
