namespace com.alvirel.ee.service.perftool.contants.metrics
{
    /// <summary>
    /// An enum used for velocity metric.
    /// </summary>
    public enum MetricType
    {
        /// <summary>
        /// KPI and advanced diagnostic kinds of velocity metric.
        /// </summary>
        KPI,
        ADVANCED_DIAGNOSTIC
    }
}
