/*
 * Defines the shared schedule of a timed activity config entry: a date window, a set of weekdays
 * packed as bit flags, and a daily time window, all of which must hold at once for IsOpen to
 * return true. The daily window is kept as strings and parsed by properties marked XmlIgnore, so
 * only the string form is serialized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
	[Serializable]
    public abstract class ConfActivity
    {
		/// <summary>
		/// Each weekday is a distinct power of two, so several can be ORed into dayOfWeek;
		/// Monday|Friday gives 17.
		/// </summary>
		public const int Monday = 1;
        public const int Tuesday = 2;
        public const int Wednesday = 4;
        public const int Thursday = 8;
        public const int Friday = 16;
        public const int Saturday = 32;
        public const int Sunday = 64;

		public static readonly Dictionary<DayOfWeek, int> DayOfWeekMap = new Dictionary<DayOfWeek, int>() {
			{ DayOfWeek.Monday, Monday },
			{ DayOfWeek.Tuesday, Tuesday },
			{ DayOfWeek.Wednesday, Wednesday },
			{ DayOfWeek.Thursday, Thursday },
			{ DayOfWeek.Friday, Friday },
			{ DayOfWeek.Saturday, Saturday },
			{ DayOfWeek.Sunday, Sunday },
		};
		
        [ID]
        public int id;

		[Locale]
		public string name;

		public string Name { get { return Locale.L(name); } }

        public DateTime beginDate;  // yyyy-MM-dd-THH:mm:ss
        public DateTime endDate;

		[XmlIgnore]
        public TimeSpan BeginTime { get { return string.IsNullOrEmpty(beginTime) ? TimeSpan.Zero : TimeSpan.Parse(beginTime); } }
		[XmlIgnore]
        public TimeSpan EndTime {  get { return string.IsNullOrEmpty(endTime) ? TimeSpan.Zero : TimeSpan.Parse(endTime); } }

		public int dayOfWeek;   // bitwise OR

		public string beginTime;
		public string endTime;

        /// <summary>
        /// All bounds are exclusive: a time exactly at beginDate, endDate, BeginTime or EndTime is
        /// closed, and a daily window such as 22:00 to 02:00 never matches because it does not wrap
        /// past midnight.
        /// </summary>
        public bool IsOpen(DateTime time)
        {
			return beginDate < time && time < endDate
				&& DayOfWeekCompatible(dayOfWeek, time.DayOfWeek)
					&& BeginTime < time.TimeOfDay && time.TimeOfDay < EndTime;
        }

		public bool IsOpen() {
			return IsOpen(Bean<TimeMan>.Instance.CurTimeDate());
		}

        /// <summary>
        /// With mask Saturday|Sunday = 96, Sunday gives 64 &amp; 96 = 64 and matches, while Monday
        /// gives 1 &amp; 96 = 0 and does not; a mask of 0 matches no day.
        /// </summary>
        public static bool DayOfWeekCompatible(int confDayOfWeek, DayOfWeek testDayOfWeek) {
            var bit = DayOfWeekMap[testDayOfWeek];
            return (bit & confDayOfWeek) == bit;
        }

        static public bool IsActivityOpen(DateTime curTime, DateTime _beginDate, DateTime _endDate, int _dayOfWeek, TimeSpan _beginTime, TimeSpan _endTime) {
            return _beginDate < curTime && curTime < _endDate
                && DayOfWeekCompatible(_dayOfWeek, curTime.DayOfWeek)
                    && _beginTime < curTime.TimeOfDay && curTime.TimeOfDay < _endTime;

        }
    }
}
