/*
 * Builds the metric identifier for one error counter of a business transaction, tied to a single
 * application diagnostic data item. The four constructor values fix both the metric path and the
 * counter id. Equals and GetHashCode compare all four values, so two counters built from the same
 * values count as the same key.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;

using com.alvirel.ee.agent.commonservices.config;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.enums;
using AlviRel.Log;

public class BTErrorADDPerformanceCounter
{
    private static readonly LazyLogger Log = new LazyLogger("com.ralbevel.BTErrorADDPerformanceCounter");

    private readonly string diagnosticDataType;
    private readonly long diagnosticDataID;
    private readonly long btID;
    private readonly BTPerformanceCounterType type;

    public BTErrorADDPerformanceCounter(string diagnosticDataType, long diagnosticDataID, long btID, BTPerformanceCounterType counterType)
    {
        this.diagnosticDataType = diagnosticDataType;
        this.diagnosticDataID = diagnosticDataID;
        this.btID = btID;
        this.type = counterType;
    }

    /// <summary>
    /// The path nests from the "BTM" root through "Application Diagnostic Data" and the diagnostic
    /// item (its type name paired with its id) down to the BT id. So type "X", id 7 and BT 42 give
    /// links BTM, Application Diagnostic Data, X/7, BT/42.
    /// </summary>
    protected CategoryNav generateMetricRoot()
    {
        CategoryNav categoryNav = new CategoryNav("BTM");
        categoryNav.addMetricLink("Application Diagnostic Data");
        categoryNav.addMetricLink(diagnosticDataType, diagnosticDataID.ToString());
        categoryNav.addMetricLink("BT", btID.ToString());
        return categoryNav;
    }

    public AgentRawMetricIdentifier generateMetricIdentifier()
    {
        // The counter's id comes from its type through the helper, and the type is passed again
        // when the identifier is generated.
        PerformanceCounter BTErrorADDPC = new PerformanceCounter(generateMetricRoot(), BTPerformanceCounterTypeHelper.getID(type));
        Log.Trace($"BT Error ADD Performance Counter Generated [{BTErrorADDPC}]");
        return MetricCounterUtil.generateMetricIdentifier(BTErrorADDPC.getStringRepresentation(), type);
    }

    public override bool Equals(object o)
    {
        if (this == o)
        {
            return true;
        }
        if (o == null || !(o is BTErrorADDPerformanceCounter))
        {
            return false;
        }
        BTErrorADDPerformanceCounter counter = (BTErrorADDPerformanceCounter)o;
        if (diagnosticDataID != counter.diagnosticDataID)
        {
            return false;
        }
        if (btID != counter.btID)
        {
            return false;
        }
        if (type != counter.type)
        {
            return false;
        }
        // Compares the type names null-safely, so two counters whose type name is null are equal.
        return diagnosticDataType == null ? counter.diagnosticDataType == null : diagnosticDataType.Equals(counter.diagnosticDataType);
    }

    public override int GetHashCode()
    {
        int result = 19;
        result = 31 * result + (diagnosticDataType != null ? diagnosticDataType.GetHashCode() : 0);
        // Shift binds tighter than XOR, so this folds the high 32 bits into the low 32 before the
        // cast keeps the low half. For example, 0x1_00000002 gives 0x1_00000002 ^ 0x1 =
        // 0x1_00000003, which casts to 3.
        result = 31 * result + (int)(diagnosticDataID ^ diagnosticDataID >> 32);
        result = 31 * result + (int)(btID ^ btID >> 32);
        result = 31 * result + EnumHelper.getHashCode((int)type);
        return result;
    }
}
