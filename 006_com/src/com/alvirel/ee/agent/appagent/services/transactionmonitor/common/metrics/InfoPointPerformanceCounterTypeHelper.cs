/*
 * Maps six info point counter types to the metric name constants used to label their counters. The
 * table is filled once in the static constructor, and toString looks up a type's name in it.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics{using cc = com.alvirel.ee.metrics.cc;


public class InfoPointPerformanceCounterTypeHelper
{
    private static readonly com.alvirel.ee.util.csspecific.collections.ns<InfoPointPerformanceCounterType, Container> j;

    static InfoPointPerformanceCounterTypeHelper()
    {
        j= new com.alvirel.ee.util.csspecific.collections.nv<InfoPointPerformanceCounterType, Container>();
        j.t(InfoPointPerformanceCounterType.CALLS_PER_MIN, new Container(cc.yq));
        j.t(InfoPointPerformanceCounterType.NUMBER_OF_CALLS, new Container(cc.yt));
        j.t(InfoPointPerformanceCounterType.AVERAGE_RESPONSE_TIME, new Container(cc.yv));
        j.t(InfoPointPerformanceCounterType.ERRORS_PER_MIN, new Container(cc.ya));
        j.t(InfoPointPerformanceCounterType.NUMBER_OF_ERRORS, new Container(cc.bg));
        j.t(InfoPointPerformanceCounterType.AVERAGE_CPU_USED, new Container(cc.bl));
    }

    internal static string toString(InfoPointPerformanceCounterType? type)
    {
        // type must be non-null, because .Value throws otherwise. Names come from here only for
        // counters built without an explicit counter name.
        return j.e(type.Value).name;
    }

    internal class Container
    {
        internal readonly string name;

        internal Container(string name)
        {
            this.name = name;
        }
    }
}
}
