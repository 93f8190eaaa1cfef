/*
 * Converts between DateTime and whole seconds counted from the epoch, builds TimeSpans from such
 * seconds, and formats spans as localized brief text or clock-style strings.
 */
using System;

namespace Dravonix
{
	// from 1970-1-1 00:00:00 in seconds
	public static class TimeUtil
	{
		/// <summary>
		/// The epoch is expressed in local time so it can be subtracted from local DateTime.Now
		/// values.
		/// </summary>
		private static readonly DateTime CTIME_UTC_BEGIN = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); // utc 0:0:0

		public static long DateToCTime(DateTime time)
		{
			// 1000*1000*10 is ticks per second. Integer division drops fractional seconds.
			return (time - CTIME_UTC_BEGIN).Ticks / (1000 * 1000 *10);
		}

		public static DateTime CTimeToDate(long time)
		{
			return CTIME_UTC_BEGIN + new TimeSpan(time * (1000 * 1000 * 10));
		}

		public static TimeSpan Span(long to, long now)
		{
			// Positive when to is later than now.
			return new TimeSpan((to - now) * (1000 * 1000 * 10));
		}

		public static TimeSpan TimeToSpan(string time)
		{
			return string.IsNullOrEmpty(time)? TimeSpan.Zero : TimeSpan.Parse(time);
		}

		public static string FormatTimeSpanBrief(TimeSpan span)
		{
			// Shows only the largest unit reached, so 1 day 5 hours gives the days text with 1.
			if(span >= TimeSpan.FromHours(24))
				return Locale.L("mainmenu.time.span.days", span.Days);
			else if(span >= TimeSpan.FromHours(1))
				return Locale.L("mainmenu.time.span.hours", span.Hours);
			else if(span >= TimeSpan.FromMinutes(1))
				return Locale.L("mainmenu.time.span.minutes", span.Minutes);
			else
				return Locale.L("mainmenu.time.span.recent");

		}

		public static string FormatTimeSpanDetailByMS(TimeSpan span)
		{
			// Minutes are not capped at 60, so 75 minutes 5 seconds gives 75:05. Zero or negative
			// spans give 00:00.
			if(span.Ticks > 0)
				return string.Format("{0}:{1}", (int)span.TotalMinutes, span.Seconds.ToString("00"));
			else
				return "00:00";
		}

		public static string FormatTimeSpanDetailByHMS(TimeSpan span)
		{
			if(span.Ticks > 0)
				return string.Format("{0}:{1}:{2}", (int)span.TotalHours, span.Minutes.ToString("00"), span.Seconds.ToString("00"));
			else
				return "00:00:00";
		}
	}
}
