/*
 * Converts a duration in a TimeUnit into milliseconds, seconds, minutes or hours by multiplying by
 * fixed factors. Each method accepts only source units at least as large as its target unit and
 * throws InvalidOperationException for any other unit, so nothing is divided or rounded.
 */
using System;
using AlviRel.Utils;

namespace com.alvirel
{
    internal static class TimeUnitExtensions
    {
		public static long toMillis(this TimeUnit timeUnit, long duration)
		{
			switch (timeUnit)
			{
				case AlviRel.Utils.TimeUnit.DAYS :
					// Example: 2 days gives 2 * 24 * 60 * 60 * 1000 = 172,800,000 milliseconds.
					return duration * 24L * 60L * 60L * 1000L;
				case AlviRel.Utils.TimeUnit.HOURS :
					return duration * 60L * 60L * 1000L;
				case AlviRel.Utils.TimeUnit.MINUTES :
					return duration * 60L * 1000L;
				case AlviRel.Utils.TimeUnit.SECONDS :
					return duration * 1000L;
				// MILLISECONDS is the finest unit handled here; any unit not listed reaches the
				// default case.
				case AlviRel.Utils.TimeUnit.MILLISECONDS :
					return duration;
				default :
					throw new System.InvalidOperationException(string.Format("Cannot convert {0} to minutes",timeUnit));
			}
		}

		public static long toSeconds(this TimeUnit timeUnit, long duration)
		{
			switch (timeUnit)
			{
				case AlviRel.Utils.TimeUnit.DAYS :
					// Example: 3 days gives 3 * 86,400 = 259,200 seconds.
					return duration * 24L * 60L * 60L;
				case AlviRel.Utils.TimeUnit.HOURS :
					return duration * 60L * 60L;
				case AlviRel.Utils.TimeUnit.MINUTES :
					return duration * 60L;
				case AlviRel.Utils.TimeUnit.SECONDS :
					return duration;
				// Milliseconds are not accepted here, because converting them would need division.
				default :
					throw new System.InvalidOperationException(string.Format("Cannot convert {0} to minutes",timeUnit));
			}
		}

		public static long toMinutes(this TimeUnit timeUnit, long duration)
		{
			switch (timeUnit)
			{
				case AlviRel.Utils.TimeUnit.DAYS :
					// Example: 2 days gives 2 * 24 * 60 = 2,880 minutes.
					return duration * 24L * 60L;
				case AlviRel.Utils.TimeUnit.HOURS :
					return duration * 60L;
				case AlviRel.Utils.TimeUnit.MINUTES :
					return duration;
				default :
					throw new System.InvalidOperationException(string.Format("Cannot convert {0} to minutes",timeUnit));
			}
		}

		public static long toHours(this TimeUnit timeUnit, long duration)
		{
			switch (timeUnit)
			{
				case AlviRel.Utils.TimeUnit.DAYS :
					return duration * 24L;
				case AlviRel.Utils.TimeUnit.HOURS :
					return duration;
				// Only DAYS and HOURS convert to hours; MINUTES or finer units would need division
				// and throw instead.
				default :
					throw new System.InvalidOperationException(string.Format("Cannot convert {0} to minutes",timeUnit));
			}
		}
	}
}
