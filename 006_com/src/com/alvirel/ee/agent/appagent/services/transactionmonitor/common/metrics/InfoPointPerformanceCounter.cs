/*
 * Represents one performance counter of an info point, identified by a counter type, the info
 * point's ID and an optional explicit counter name. generateMetricIdentifier builds a metric root
 * carrying the ID. It wraps that root in a cumulative counter named by the explicit name, or else
 * by the type's name from InfoPointPerformanceCounterTypeHelper. It then caches the resulting
 * identifier on the instance. Equals and GetHashCode compare type, ID and counter name, so
 * instances can act as keys.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics{using CounterIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yx;
using MetricRoot = com.alvirel.ee.metrics.boot.aa;
using CumulativeCounterMetric = com.alvirel.ee.metrics.boot.ad;
using MetricConstants = com.alvirel.ee.metrics.cc;
using CounterNameHolder = com.alvirel.ee.controller.api.dto.annotations.UseList.h;
using EnumUtil = com.alvirel.ee.util.enums.xt;
using Logger = com.alvirel.util.org.apache.log4j.dd;



public class InfoPointPerformanceCounter
{
    private static readonly Logger logger = Logger.rr(string.Concat(com.alvirel.ee.agent.util.log4j.LogContext.INFOPOINTS, AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185801909, 5, typeof(com.alvirel.ee.agent.debug.events.AgentDebugConstants))));

    /// <summary>
    /// Nullable, but the fallback naming in generateMetricIdentifier and ToString both call .Value
    /// on it, so those paths need a type set.
    /// </summary>
    private readonly InfoPointPerformanceCounterType? type;
    private readonly string MetricID;
    /// <summary>
    /// Null until the first generateMetricIdentifier call fills it; later calls return this cached
    /// value unchanged.
    /// </summary>
    private CounterIdentifier metricIdentifier;
    private CounterNameHolder counterName;

    public InfoPointPerformanceCounter(InfoPointPerformanceCounterType? type, string id)
    {
        this.type = type;
        this.MetricID = id;
    }

    public InfoPointPerformanceCounter(InfoPointPerformanceCounterType? type, string counterName, string id)
    {
        this.type = type;
        this.MetricID = id;
        // Only this constructor sets an explicit counter name; the two-argument constructor leaves
        // it unset, so naming falls back to the type.
        this.counterName.awb = counterName;
    }

    public virtual InfoPointPerformanceCounterType? getType()
    {
        return type;
    }

    /// <summary>
    /// generate the metric root </summary>
    /// <returns> MetricRoot </returns>
    protected internal virtual MetricRoot generateMetricRoot()
    {
        MetricRoot assembly = new MetricRoot(MetricConstants.f);
        assembly.jw(MetricConstants.u);
        assembly.i(MetricConstants.j, MetricID);
        return assembly;
    }

    public virtual CounterIdentifier generateMetricIdentifier()
    {
        if(metricIdentifier != null)
        {
            return metricIdentifier;
        }

        MetricRoot assembly = generateMetricRoot();
        CumulativeCounterMetric counter;
        // An explicit name wins; otherwise the type's registered name is used, e.g.
        // NUMBER_OF_CALLS yields the cc.yt constant.
        if (counterName.awb != null)
            counter = new CumulativeCounterMetric(assembly, counterName.awb);
        else
            counter = new CumulativeCounterMetric(assembly, InfoPointPerformanceCounterTypeHelper.toString(type));
        // The guard keeps the message concatenation off the path when tracing is disabled.
        if (logger.isTraceEnabled())
        {
            logger.trace(string.Concat((object)com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737624119, 3, 10), (object)counter, (object)AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880734194, null)));
        }

        metricIdentifier = MetricCounterUtil.generateMetricIdentifier(counter.dq(), type);
        return metricIdentifier;
    }

    public override int GetHashCode()
    {
        InfoPointPerformanceCounterType? t = this.type;
        // Hashes only the type, with 17 when it is absent. This stays consistent with Equals
        // because equal counters share a type, but counters that differ only by ID or name
        // collide.
        return (t != null ? EnumUtil.tq((int)t.Value) : 17);
    }

    public override bool Equals(object o)
    {
        if(o is InfoPointPerformanceCounter)
        {
            InfoPointPerformanceCounter a = (InfoPointPerformanceCounter) o;
            InfoPointPerformanceCounterType? tw = this.type, tt = a.getType();
            if (tw != tt)
            {
                return false;
            }
            // In C#, string != compares contents, not references.
            if(MetricID != a.MetricID)
            {
                return false;
            }
            // Names match when both are null, or when both are non-null and equal.
            if (counterName.awb == null)
            {
                if (a.counterName.awb != null)
                {
                    return false;
                }
            }
            else if(a.counterName.awb == null)
            {
                return false;
            }else if(!counterName.awb.Equals(a.counterName.awb))
            {
                return false;
            }

            return true;
        }

        return false;
    }

    public virtual string getInfoPointID()
    {
        return MetricID;
    }

    public override string ToString()
    {
        InfoPointPerformanceCounterType? tr = type;
        // Requires a non-null type, because .Value throws InvalidOperationException otherwise.
        string d = AlviRel.Utils.Wrappers.br.s(8, 6, 7, 1011694937) + EnumUtil.d<InfoPointPerformanceCounterType>((int)tr.Value, type) + AlviRel.Coordinator.CoordinatorService.uf.d(8, 1880734205, null);
        return d;
    }
}
}
