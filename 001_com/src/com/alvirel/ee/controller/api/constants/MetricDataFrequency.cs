/*
 * Declares five internal data-frequency values, with NO_DATA and CUSTOM after the three fixed
 * intervals.
 */
namespace com.alvirel.ee.controller.api.constants
{
    internal enum MetricDataFrequency
    {
        ONE_MIN, TEN_MIN, SIXTY_MIN, NO_DATA, CUSTOM
    }

}
