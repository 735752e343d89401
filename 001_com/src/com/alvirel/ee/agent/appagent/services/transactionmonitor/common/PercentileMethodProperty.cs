/*
 * Holds two percentile settings, whether percentile metrics are enabled and which percentile
 * algorithm is active, and lets other objects react when the algorithm changes. The constructor
 * registers the object with the config manager, which links the annotated setters to configuration
 * changes. Callers add listeners through addPercentileMethodListener; a later setPercentileMethod
 * call that changes the method notifies every listener added so far.
 */
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
[NodePropertyListener(id = "PercentileMethodProperty")]
public class PercentileMethodProperty
{
    private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.BT.PercentileMethodProperty");
    /// <summary>
    /// Starts true, so percentile metrics count as enabled until setDisablePercentileMetrics passes
    /// true.
    /// </summary>
    private readonly IAgentAtomicBoolean percentileMetricsEnabled = new AgentAtomicBooleanImpl(true);
    /// <summary>
    /// Starts on method 1, matching the "1" default of percentile-method-option, so unchanged
    /// config triggers no notification.
    /// </summary>
    private readonly PercentileMethodUtil percentileMethod = new PercentileMethodUtil(PercentileMethod.METHOD_1_EXTENDED_PSQUARE_ALGORITHM);
    private readonly int METHOD_1_INT = 1;
    private readonly int METHOD_2_INT = 2;
    private ADHashSet<IPercentileMethodListener> percentileMethodListeners = new ADHashSet<IPercentileMethodListener>();

    public PercentileMethodProperty(IConfigManager configManager)
    {
        configManager.registerConfigPropertyChangeListener(this);
    }

    public virtual void addPercentileMethodListener(IPercentileMethodListener percentileMethodListener)
    {
        percentileMethodListeners.add(percentileMethodListener);
    }

    [NodeProperty(key = "disable-percentile-metrics", defaultValue = "false", description = "Whether we disable the percentile metrics")]
    public virtual void setDisablePercentileMetrics(bool disablePercentileMetrics)
    {
        // Stores the inverse, because the config key names the disable flag but readers ask
        // whether metrics are enabled.
        percentileMetricsEnabled.set(!disablePercentileMetrics);
    }

    [NodeProperty(key = "percentile-method-option", defaultValue = "1", description = "This sets the percentile method. 1 is extended p2, 2 is quantile digest")]
    public virtual void setPercentileMethod(int value)
    {
        // Any value other than 1 or 2, for example 0 or 3, falls back to method 1 rather than
        // failing.
        PercentileMethod? newValue;
        if (value == METHOD_1_INT)
        {
            newValue = PercentileMethod.METHOD_1_EXTENDED_PSQUARE_ALGORITHM;
        }
        else if (value == METHOD_2_INT)
        {
            newValue = PercentileMethod.METHOD_2_QUANTILE_DIGEST_ALGORITHM;
        }
        else
        {
            // use METHOD_1 as default if the received value is incorrect
            newValue = PercentileMethod.METHOD_1_EXTENDED_PSQUARE_ALGORITHM;
        }

        // Listeners fire only on a real change: setting 1 while on method 1 does nothing, while
        // setting 2 logs, stores and notifies.
        if (!newValue.Equals(percentileMethod.get()))
        {
            logger.Info($"Percentile config changed to:{newValue}");
            // The new method is stored before listeners run, so a listener that calls
            // getPercentileMethod sees the new value.
            percentileMethod.set(newValue);
            foreach (IPercentileMethodListener percentileMethodListener in percentileMethodListeners)
            {
                percentileMethodListener.onPercentileMethodChange();
            }
        }
    }

    public virtual System.Boolean isPercentileMetricsEnabled()
    {
        return percentileMetricsEnabled.get();
    }

    public virtual PercentileMethod? getPercentileMethod()
    {
        return percentileMethod.get();
    }
}

}
