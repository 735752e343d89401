/*
 * Two percentile methods; the first, extended P-square, has value 0 and is the default.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
    public enum PercentileMethod
    {
        METHOD_1_EXTENDED_PSQUARE_ALGORITHM,
        METHOD_2_QUANTILE_DIGEST_ALGORITHM
    }
}
