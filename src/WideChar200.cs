using Newtonsoft.Json;

/// <summary>
/// Text of at most 200 wide characters, the fixed buffer the server keeps for the guild billboard.
/// Converts to string implicitly; a longer string is cut to 200 characters.
/// </summary>
[JsonConverter(typeof(WideCharJsonConverter))]
public struct WideChar200
{
    public const int MaxLength = 200;

    private string mText;

    public WideChar200(string iText)
    {
        mText = WideCharJsonConverter.Fit(iText, MaxLength);
    }

    public static implicit operator string(WideChar200 iText)
    {
        return iText.ToString();
    }

    public static explicit operator WideChar200(string iText)
    {
        return new WideChar200(iText);
    }

    public override string ToString()
    {
        return mText == null ? string.Empty : mText;
    }
}
