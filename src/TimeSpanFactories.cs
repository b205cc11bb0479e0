/*
 * Turn the view model's whole-number intervals into time spans: the inactivity check's tick and
 * idle limit are minutes, the reconnect retry delay is seconds.
 */
using System;

internal static class TimeSpanConverter
{
	public static TimeSpan ToTimeSpan(int minutes)
	{
		return TimeSpan.FromMinutes(minutes);
	}
}

internal static class TimeSpanFactory
{
	public static TimeSpan Create(int minutes)
	{
		return TimeSpan.FromMinutes(minutes);
	}
}

internal static class DurationFactory
{
	public static TimeSpan Create(int seconds)
	{
		return TimeSpan.FromSeconds(seconds);
	}
}
