using System.Collections;

/// <summary>
/// Data manager that exists while the update and the login data are loaded; the server data kept
/// by the other managers is reached through it. Init and Free come in pairs around each load.
/// </summary>
public class TDataManger
{
	public static TDataManger Self;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TDataManger();
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self = null;
	}
}
