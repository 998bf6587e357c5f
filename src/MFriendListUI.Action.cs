/// <summary>
/// The greeting actions of the friend list. Nested here rather than top-level because a global
/// type named Action would hide System.Action in every other file.
/// </summary>
public partial class MFriendListUI
{
	/// <summary>
	/// Kind byte of a greeting request (11-13); the reply's result byte has the same number.
	/// </summary>
	public enum Action : byte
	{
		Greet = 1,  // send a greeting to the friend
		Accept = 3, // accept the friend's greeting
	}
}
