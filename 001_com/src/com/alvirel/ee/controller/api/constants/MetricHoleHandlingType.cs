/*
 * Declares three hole-handling counter kinds, with RATE_COUNTER first and therefore the default.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum MetricHoleHandlingType
    {
        RATE_COUNTER, REGULAR_COUNTER, NO_ZEROFILL_COUNTER
    }

}
