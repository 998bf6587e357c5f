/// <summary>
/// Turns an SDK member id into the password the game's account server gets for it: the id is
/// never sent as its own password.
/// </summary>
public static class GSecurity
{
	public static string Encrypt(string iStr)
	{
		return (iStr + iStr.Reverse()).ToMD5();
	}
}
