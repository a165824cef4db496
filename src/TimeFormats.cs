using System;

public enum TimeFormat
{
	NUMBER,
}

public static class TimeFormats
{
	/// <summary>
	/// NUMBER gives hh:mm:ss, hours not wrapped at a day.
	/// </summary>
	public static string GetTimeString(TimeSpan time, TimeFormat format)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}
}
