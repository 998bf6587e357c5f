using System;

/// <summary>
/// Conversions of server values.
/// </summary>
public static class GTool
{
	/// <summary>
	/// A server time stamp (seconds since 1970-01-01 UTC) as local time, the clock the server
	/// time (GManData.mSeverTime) is given in.
	/// </summary>
	public static DateTime ConverDateTime(uint iSecond)
	{
		return DateTimeOffset.FromUnixTimeSeconds(iSecond).LocalDateTime;
	}
}
