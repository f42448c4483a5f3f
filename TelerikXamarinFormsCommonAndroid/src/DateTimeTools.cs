using System;
using System.Linq;
using Java.Lang;
using Java.Util;

namespace Telerik.XamarinForms.Common.Android
{
	/// <summary>
	/// This class contains set of convertion methods from <see cref="DateTime"/> to other representations.
	/// </summary>
	public static class DateTimeTools
	{
        /// <summary>
        /// Convert Java <see cref="Long"/> timestamp to a C# <see cref="DateTime"/> object.
        /// </summary>
        /// <param name="timestamp">The java timestamp.</param>
        /// <returns>The converted DateTime object.</returns>
		public static DateTime? ToLocalDateTime(this Java.Lang.Long timestamp)
        {
            return timestamp != null ? timestamp.LongValue().ToLocalDateTime() : (DateTime?)null;
        }

        /// <summary>
        /// Ticks of midnight 1970-01-01 with unspecified kind, used as the epoch offset for every
        /// conversion here.
        /// </summary>
        public static long Timestamp = new DateTime(1970, 1, 1).Ticks;

        /// <summary>
        /// Converts timestamp to C# <see cref="DateTime"/>.
        /// </summary>
        /// <param name="timestamp">An epoch based timestamp</param>
        /// <returns>Returns <see cref="DateTime"/>.</returns>
        public static DateTime ToDateTime(this long timestamp)
        {
            // Milliseconds are divided by 1000 before scaling to ticks, so sub-second precision is
            // dropped: 1500 ms gives the same DateTime as 1000 ms.
            return new DateTime(timestamp / 1000 * TimeSpan.TicksPerSecond + DateTimeTools.Timestamp);
        }

        /// <summary>
        /// Converts a local timestamp to C# local <see cref="DateTime" />.
        /// </summary>
        /// <param name="timestamp">An epoch based timestamp</param>
        /// <returns>Local <see cref="DateTime"/>.</returns>
        public static DateTime ToLocalDateTime(this long timestamp)
        {
            return timestamp.ToDateTime().ToLocalTime();
        }

        /// <summary>
        /// Convert a C# <see cref="DateTime"/> to a Java <see cref="Calendar"/>.
        /// </summary>
        /// <param name="date">The DateTime object.</param>
        /// <returns>The converted Calendar object.</returns>
        public static Calendar ToJavaCalendar(this DateTime date)
        {
			Calendar calendar = Calendar.Instance;
            // Java months are zero-based, so December (12) becomes 11. Milliseconds keep whatever
            // the current instant had, because Calendar.Instance starts at now.
            calendar.Set(date.Year, date.Month - 1, date.Day, date.Hour, date.Minute, date.Second);
			return calendar;
        }

        /// <summary>
        /// Convert a Java <see cref="Calendar"/> to a C# <see cref="DateTime"/> object.
        /// </summary>
        /// <param name="calendar">The Java calendar.</param>
        /// <returns>The converted DateTime object.</returns>
        public static DateTime ToDateTime(this Calendar calendar)
        {
			int year = calendar.Get(CalendarField.Year);
            // Java months start at 0, so 0 maps back to January (1).
            int month = calendar.Get(CalendarField.Month) + 1;
			int day = calendar.Get(CalendarField.Date);

			int hour = calendar.Get(CalendarField.HourOfDay);
			int minute = calendar.Get(CalendarField.Minute);
			int second = calendar.Get(CalendarField.Second);

			return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Convert C# <see cref="DateTime"/> to a Java global timestamp.
        /// </summary>
        /// <param name="date">The converting C# DateTime.</param>
        /// <returns>A long representing the C# <see cref="DateTime"/> as a Java timestamp.</returns>
        public static long ToJavaGlobalTimestamp(this DateTime date)
        {
            // MaxValue and MinValue skip ToUniversalTime, which would shift the sentinel by the
            // local offset instead of keeping it at its fixed bound.
            if (date == DateTime.MaxValue || date == DateTime.MinValue)
            {
                return date.ToUnixTimestamp() * 1000;
            }

            return date.ToUniversalTime().ToUnixTimestamp() * 1000;
        }

        /// <summary>
        /// Convert C# <see cref="DateTime"/> to a local Java timestamp.
        /// </summary>
        /// <param name="date">The converting C# DateTime.</param>
        /// <returns>A long representing the C# <see cref="DateTime"/> as a Java timestamp in the local time zone.</returns>
        public static long ToJavaTimestamp(this DateTime date)
        {
            // No time zone conversion is done, so the wall-clock value is read as if it were UTC.
            return date.ToUnixTimestamp() * 1000;
        }

        private static long ToUnixTimestamp(this DateTime date)
        {
            // Integer division truncates toward zero, so seconds before 1970 round up rather than
            // down.
            return (date.Ticks - Timestamp) / TimeSpan.TicksPerSecond;
        }

        internal static Calendar CalendarMinValue()
        {
            Calendar calendar = Calendar.Instance;
            // The extreme Java Date values act as unbounded sentinels, not as real dates.
            calendar.Time = new Date(long.MinValue);
            return calendar;
        }

        internal static Calendar CalendarMaxValue()
        {
            Calendar calendar = Calendar.Instance;
            calendar.Time = new Date(long.MaxValue);
            return calendar;
        }
    }
}
