/*
 * Declares two cluster rollup kinds; INDIVIDUAL is 0 and so is also the default value.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum MetricClusterRollupType
    {
        INDIVIDUAL, COLLECTIVE
    }
}
