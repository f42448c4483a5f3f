/*
 * Checks how the Telerik Android helpers convert between DateTime and Java times, and how the
 * wrappers hand Java callbacks to C# delegates.
 */
using System;
using Java.Util;
using Telerik.XamarinForms.Common.Android;
using Xunit;
using JLong = Java.Lang.Long;

namespace Beltabex.Tests
{
	public class DateTimeToolsTests
	{
		[Fact]
		public void ToDateTimeDropsSubSecondPrecision()
		{
			// The test expects 1500 ms after the epoch to become exactly one second, and 1000 and
			// 1999 ms to give the same DateTime, so milliseconds are dropped.
			Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1), 1500L.ToDateTime());
			Assert.Equal(1000L.ToDateTime(), 1999L.ToDateTime());
		}

		/// <summary>
		/// Java Calendar months count from zero: January is 0 and December is 11. Both months have
		/// a 31st, so the round trip in this test is expected to cause no rollover.
		/// </summary>
		[Theory]
		[InlineData(1, 0)]
		[InlineData(12, 11)]
		public void CalendarKeepsTheMonth(int month, int javaMonth)
		{
			var date = new DateTime(2023, month, 31, 23, 59, 58);
			var calendar = date.ToJavaCalendar();
			Assert.Equal(javaMonth, calendar.Get(CalendarField.Month));
			Assert.Equal(date, calendar.ToDateTime());
		}

		// A zone east of UTC would shift MaxValue, one west of it MinValue.
		[Theory]
		[InlineData("Europe/Rome")]
		[InlineData("America/New_York")]
		public void GlobalTimestampLeavesTheBoundsUnshifted(string zone)
		{
			var previous = Environment.GetEnvironmentVariable("TZ");
			// TZ is set for this test only. ClearCachedData makes TimeZoneInfo re-read the local
			// zone, and the finally block restores the previous value and clears the cache again
			// for later tests.
			Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
			try
			{
				var day = new DateTime(2023, 12, 1);
				// Both zones are off UTC in December (Rome +1, New York −5), so an ordinary date
				// must give different local and global timestamps.
				Assert.NotEqual(day.ToJavaTimestamp(), day.ToJavaGlobalTimestamp());
				Assert.Equal(DateTime.MaxValue.ToJavaTimestamp(), DateTime.MaxValue.ToJavaGlobalTimestamp());
				Assert.Equal(DateTime.MinValue.ToJavaTimestamp(), DateTime.MinValue.ToJavaGlobalTimestamp());
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", previous);
				TimeZoneInfo.ClearCachedData();
			}
		}

		[Fact]
		public void NullLongGivesNull()
		{
			// A null Java Long converts to null, and a boxed 2000 converts the same as the plain
			// long.
			Assert.Null(((JLong)null).ToLocalDateTime());
			Assert.Equal(2000L.ToLocalDateTime(), new JLong(2000).ToLocalDateTime());
		}

		[Fact]
		public void CalendarBoundsAreOrdered()
		{
			Assert.True(DateTimeTools.CalendarMinValue().ToDateTime() < DateTimeTools.CalendarMaxValue().ToDateTime());
		}
	}

	public class JavaWrapperTests
	{
		[Fact]
		public void FunctionCastsTheParameterAndPassesTheResultBack()
		{
			// The delegate doubles its argument, so 7 comes back as 14. A Date argument fails the
			// cast to Long and raises InvalidCastException.
			Com.Telerik.Android.Common.IFunction function = new Function<JLong, JLong>(value => new JLong(value.LongValue() * 2));
			Assert.Equal(14, ((JLong)function.Apply(new JLong(7))).LongValue());
			Assert.Throws<InvalidCastException>(() => function.Apply(new Date(0)));
		}

		[Fact]
		public void ProcedureCastsTheParameter()
		{
			JLong received = null, sent = new JLong(3);
			Com.Telerik.Android.Common.IProcedure procedure = new Procedure<JLong>(value => received = value);
			procedure.Apply(sent);
			Assert.Same(sent, received);
			Assert.Throws<InvalidCastException>(() => procedure.Apply(new Date(0)));
		}

		/// <summary>
		/// The setter calls OnPropertyCanged with no argument, and the test expects the event to
		/// name "Year", so the caller's member name is filled in.
		/// </summary>
		class Wrapper : ConvertibleObjectNotify<Calendar>
		{
			public Wrapper(Calendar calendar) : base(calendar) { }

			public int Year { set { OnPropertyCanged(); } }
		}

		[Fact]
		public void NotifyRaisesPropertyChangedWithTheCallerName()
		{
			var calendar = Calendar.Instance;
			var wrapper = new Wrapper(calendar);
			Assert.Same(calendar, wrapper.Instance);
			Assert.PropertyChanged(wrapper, "Year", () => wrapper.Year = 2024);
		}
	}
}
