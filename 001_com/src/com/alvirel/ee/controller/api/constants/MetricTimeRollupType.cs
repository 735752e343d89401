/*
 * Declares three time rollup kinds: AVERAGE, SUM and CURRENT.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum MetricTimeRollupType
    {
        AVERAGE, SUM, CURRENT
    }
}
