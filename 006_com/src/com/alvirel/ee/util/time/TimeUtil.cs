using System;

namespace com.alvirel.ee.util.time
{

	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;

	/// @deprecated use <seealso cref="AlviRel.Utils.TimeUnit"/> instead
	[Obsolete("use <seealso cref=\"AlviRel.Utils.TimeUnit\"/> instead")]
	internal class TimeUtil
	{

		public const int MINUTES_IN_AN_HOUR = 60;
		public const int SECS_IN_A_MINUTE = 60;

		/// <summary>
		/// constant to convert days into months.
		/// </summary>
		public const int AVG_DAYS_IN_A_MONTH = 30;
		public const int MAX_DAYS_IN_A_MONTH = 31;
		public const int DAYS_IN_A_WEEK = 7;
		public const int DAYS_IN_A_YEAR = 365;
		public const int HOURS_IN_A_DAY = 24;

		public const int HOURS_IN_A_WEEK = HOURS_IN_A_DAY * DAYS_IN_A_WEEK;

		/// <summary>
		/// maximum number of hours in a month.
		/// </summary>
		public const int MAX_HOURS_IN_A_MONTH = HOURS_IN_A_DAY * MAX_DAYS_IN_A_MONTH;

		/// <summary>
		/// All of these are int. The largest, WEEK_IN_MILLIS at 604,800,000, still fits.
		/// </summary>
		public const int SECOND_IN_MILLIS = 1 * 1000;

		public const int MINUTE_IN_MILLIS = 60 * SECOND_IN_MILLIS;

		public const int HOUR_IN_MILLIS = 60 * MINUTE_IN_MILLIS;

		public const int DAY_IN_MILLIS = HOURS_IN_A_DAY * HOUR_IN_MILLIS;

		public  const int DAY_IN_MINUTES = HOURS_IN_A_DAY * MINUTES_IN_AN_HOUR;

		public  const int WEEK_IN_MILLIS = DAYS_IN_A_WEEK * DAY_IN_MILLIS;

		public const int WEEK_IN_MINUTES = DAYS_IN_A_WEEK * HOURS_IN_A_DAY * MINUTES_IN_AN_HOUR;

		/// <summary>
		/// A month is taken as 30 days (43,200 minutes) and a year as 365 days (525,600 minutes),
		/// with no leap days.
		/// </summary>
		public const int MONTH_IN_MINUTES = AVG_DAYS_IN_A_MONTH * HOURS_IN_A_DAY * MINUTES_IN_AN_HOUR;


		public const int YEAR_IN_MINUTES = DAYS_IN_A_YEAR * HOURS_IN_A_DAY * MINUTES_IN_AN_HOUR;


		/// <summary>
		/// Give the number of hours between the time periods
		/// </summary>
		public static int getNumberOfHours(long startTimeInMillis, long endTimeInMillis)
		{
			// Integer division truncates toward zero, e.g. 5,400,000 ms gives 1 hour. The result
			// is negative when end precedes start, and the cast to int wraps for very large spans.
			return (int)((endTimeInMillis - startTimeInMillis) / HOUR_IN_MILLIS);
		}

		/// <summary>
		/// Give the number of days between the time periods
		/// </summary>
		public static int getNumberOfDays(long startTimeInMillis, long endTimeInMillis)
		{
			return (int)((endTimeInMillis - startTimeInMillis) / DAY_IN_MILLIS);
		}

		/// <summary>
		/// Give the number of weeks between the time periods
		/// </summary>
		public static int getNumberOfWeeks(long startTimeInMillis, long endTimeInMillis)
		{
			return (int)((endTimeInMillis - startTimeInMillis) / WEEK_IN_MILLIS);
		}

		public static long getCurrentTimeInMinutes()
		{
			// Integer division drops the partial minute.
			return ClockUtils.getCurrentTime() / MINUTE_IN_MILLIS;
		}

        public static long? convertDateToTimestamp(DateTime date)
		{
			return ClockUtils.getTime(date);
		}

		private static void Main(string[] args)
		{
			AlviRel.Common.AgentOutput.WriteLine(int.MaxValue);
		}
	}

}
