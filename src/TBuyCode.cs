/// <summary>
/// A purchase receipt as it is posted to the web service (the url-encoded form of uid, server,
/// flow, signature, message and hash).
/// </summary>
public class TBuyCode
{
	public string Code;

	public TBuyCode(string iCode)
	{
		Code = iCode;
	}
}
