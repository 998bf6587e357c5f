/// <summary>
/// Text encoding of the strings in server messages.
/// </summary>
public enum EExtLanguage
{
	ASCII,
	UTF8,
}
