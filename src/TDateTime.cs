using System;
using Newtonsoft.Json;

/// <summary>
/// A date and time as the server sends it (JSON {"Year":..,"Month":..,"Day":..,"Hour":..,
/// "Minute":..,"Second":..}), local time of the server. An empty one (all zero) is
/// DateTime.MinValue.
/// </summary>
public struct TDateTime
{
	public int Year;
	public int Month;
	public int Day;
	public int Hour;
	public int Minute;
	public int Second;

	public TDateTime(DateTime iTime)
	{
		Year = iTime.Year;
		Month = iTime.Month;
		Day = iTime.Day;
		Hour = iTime.Hour;
		Minute = iTime.Minute;
		Second = iTime.Second;
	}

	/// <summary>
	/// Milliseconds since 1970-01-01 (the time read as UTC), as Java counts time; 0 for an empty
	/// one. Later times are larger.
	/// </summary>
	[JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public long JavaMilliSecond
	{
		get
		{
			if (Year <= 0 || Month <= 0 || Day <= 0)
			{
				return 0;
			}
			return (long)(DotNETDateTime - new DateTime(1970, 1, 1)).TotalMilliseconds;
		}
	}

	/// <summary>
	/// The same time as a .NET DateTime.
	/// </summary>
	[JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public DateTime DotNETDateTime
	{
		get
		{
			if (Year <= 0 || Month <= 0 || Day <= 0)
			{
				return DateTime.MinValue;
			}
			return new DateTime(Year, Month, Day, Hour, Minute, Second);
		}
		set
		{
			this = new TDateTime(value);
		}
	}
}
