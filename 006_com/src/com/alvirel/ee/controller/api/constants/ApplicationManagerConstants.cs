namespace com.alvirel.ee.controller.api.constants
{
	internal class ApplicationManagerConstants
	{

		/// <summary>
		/// Default cleanup values: a count threshold of 1 and a 15-minute timeframe.
		/// </summary>
		public const int DEFAULT_BUSINESS_TRANSACTION_CLEANUP_CALL_COUNT_THRESHOLD = 1;
		public const int DEFAULT_BUSINESS_TRANSACTION_CLEANUP_TIMEFRAME_IN_MINUTES = 15;

		/* For backward compatibility reasons, we need to store some values in java and some in C++.
		 * As catch 22 we do not know what value should be use to set default value in DB so we want to have
		 * only one value in java constants.java used everywhere. Downside is we used millisecond in C++ and hour in java
		 */
		public static readonly int DEFAULT_BUSINESS_TRANSACTION_RETENTION_PERIOD_IN_HOURS = (int) TimeUnitExtensions.toHours(global::AlviRel.Utils.TimeUnit.DAYS, 365L);

	}

}
