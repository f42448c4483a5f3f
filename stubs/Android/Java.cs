// Stand-in for Xamarin.Android's Java bindings (java.lang, java.util) and the Telerik Android common interfaces.
using System;

namespace Java.Lang
{
	public class Object { }

	public sealed class Long : Object
	{
		readonly long value;

		public Long(long value) { this.value = value; }

		public long LongValue() => value;
	}
}

namespace Java.Util
{
	public enum CalendarField { Year = 1, Month = 2, Date = 5, HourOfDay = 11, Minute = 12, Second = 13 }

	public class Date : Lang.Object
	{
		public Date(long milliseconds) { Time = milliseconds; }

		public long Time { get; set; }
	}

	public class Calendar : Lang.Object
	{
		static readonly long EpochTicks = new DateTime(1970, 1, 1).Ticks;
		DateTime utc = DateTime.UtcNow;

		public static Calendar Instance => new Calendar();

		// Java's extreme dates are clamped to DateTime's range.
		public Date Time
		{
			get => new Date((utc.Ticks - EpochTicks) / 10000);
			set => utc = new DateTime(EpochTicks + Math.Max(-EpochTicks / 10000, Math.Min((DateTime.MaxValue.Ticks - EpochTicks) / 10000, value.Time)) * 10000, DateTimeKind.Utc);
		}

		/// <summary>
		/// Java's default lenient Calendar rolls an out-of-range field into the next one, so month
		/// 12 becomes January of the following year. This stub builds a DateTime instead, which
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public void Set(int year, int month, int date, int hourOfDay, int minute, int second) =>
			utc = new DateTime(year, month + 1, date, hourOfDay, minute, second, DateTimeKind.Local).AddMilliseconds(utc.Millisecond).ToUniversalTime();

		public int Get(CalendarField field)
		{
			var local = utc.ToLocalTime();
			switch (field)
			{
				case CalendarField.Year: return local.Year;
				case CalendarField.Month: return local.Month - 1;
				case CalendarField.Date: return local.Day;
				case CalendarField.HourOfDay: return local.Hour;
				case CalendarField.Minute: return local.Minute;
				case CalendarField.Second: return local.Second;
				default: throw new ArgumentException(field.ToString());
			}
		}
	}
}

namespace Com.Telerik.Android.Common
{
	public interface IFunction
	{
		Java.Lang.Object Apply(Java.Lang.Object p0);
	}

	public interface IProcedure
	{
		void Apply(Java.Lang.Object p0);
	}
}
