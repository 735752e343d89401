/*
 * Converts a count of minutes to a MetricDataFrequency: 1, 10 and 60 map to their named values.
 */
namespace com.alvirel.ee.controller.api.constants
{
	internal class MetricDataFrequencyHelper
	{

		public static MetricDataFrequency fromMinutes(int minutes)
		{
			switch (minutes)
			{
				case 1:
					return MetricDataFrequency.ONE_MIN;
				case 10:
					return MetricDataFrequency.TEN_MIN;
				case 60:
					return MetricDataFrequency.SIXTY_MIN;
				default:
					// Other counts are split by sign: e.g. 0 or -5 gives NO_DATA, while 5 or 30
					// gives CUSTOM.
					if (minutes <= 0)
					{
						return MetricDataFrequency.NO_DATA;
					}
					return MetricDataFrequency.CUSTOM;
			}
		}
	}


}
