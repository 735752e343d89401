/*
 * Identifies one cross-app exit metric by exit component, exit type, exit subtype and counter
 * type, so that equal counters meet in hashed collections. The hash is computed once in the
 * constructor by XOR of the four parts, and Equals compares that hash before the fields.
 * generateMetricIdentifier turns the key into a metric path under BTM, Application Summary and
 * Cross App, ending in the exit call name and the target component.
 */
using AlviRel.Log;
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// This will define the grouping keys for the data reported by a <see cref="CrossAppMetricReporter"/>.
    /// </summary>
    /// <seealso cref="com.alvirel.ee.agent.util.IAgentCacheable" />
    public class CrossAppPerformanceCounter : IAgentCacheable
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.CrossAppPerformanceCounter");

        private readonly TransactionExitPointType? exitType;
        private readonly string exitPointSubtype;
        protected internal readonly BTPerformanceCounterType? type;
        /// <summary>
        /// Only stored and returned through setCanRecycle and canRecycle; release does nothing.
        /// </summary>
        protected internal bool canRecycleField = false;
        private readonly int hashValue;
        private readonly AExitComponent exitComponent;

        internal CrossAppPerformanceCounter(AExitComponent exitComponent, TransactionExitPointType? exitType, string exitPointSubtype, BTPerformanceCounterType? type)
        {
            this.exitComponent = exitComponent;
            this.exitType = exitType;
            this.type = type;
            this.exitPointSubtype = exitPointSubtype;
            // All four parts must be non-null: casting a null nullable enum to int throws, as does
            // GetHashCode on a null subtype. The fields are readonly, so the cached hash stays
            // valid for the object's lifetime.
            this.hashValue = exitComponent.GetHashCode() ^ EnumHelper.getHashCode((int)exitType) ^
                exitPointSubtype.GetHashCode() ^ EnumHelper.getHashCode((int)type);
        }

        public virtual BTPerformanceCounterType? getType()
        {
            return type;
        }

        protected internal virtual CategoryNav generateMetricRoot()
        {
            CategoryNav root = new CategoryNav("BTM");
            root.addMetricLink("Application Summary");
            root.addMetricLink("Cross App");
            string exitCallType;
            // Generic exit types are named by their subtype; all others by the enum name of the
            // exit type.
            if (ExitTypeConfiguration.isGenericExitType(exitType, exitPointSubtype))
            {
                exitCallType = exitPointSubtype;
            }
            else
            {
                exitCallType = EnumHelper.getName((int)exitType, exitType);
            }
            // The To segment is the formatted identifier of the target exit component, built from
            // the component and its id string.
            string exitToComponentString = ExitComponentHelper.constructFormattedExitComponentIdentifier(exitComponent, exitComponent.getComponentIdString());
            root.addMetricLink("Exit Call", exitCallType);
            root.addMetricLink("To", exitToComponentString);
            return root;
        }

        public virtual AgentRawMetricIdentifier generateMetricIdentifier()
        {
            // Built anew on every call, unlike CustomInfoPointMetricPerformanceCounter, which
            // keeps its identifier after the first call.
            PerformanceCounter perfCounter = new PerformanceCounter(generateMetricRoot(), BTPerformanceCounterTypeHelper.getID(type));
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"CrossApp Metric Generated [{perfCounter.getStringRepresentation()}]");
            }
            return MetricCounterUtil.generateMetricIdentifier(perfCounter.getStringRepresentation(), type);
        }

        public override int GetHashCode()
        {
            return hashValue;
        }

        public override bool Equals(object o)
        {
            bool equals = (ReferenceEquals(this, o));

            if (!equals && o is CrossAppPerformanceCounter)
            {
                CrossAppPerformanceCounter that = (CrossAppPerformanceCounter)o;
                // The cheap hash comparison comes first. XOR hashes can collide, so the fields are
                // still compared one by one.
                equals = hashValue == that.hashValue && exitType == that.exitType && exitPointSubtype.Equals(that.exitPointSubtype) && type == that.type && exitComponent.Equals(that.exitComponent);
            }

            return equals;
        }

        public virtual void release()
        {
        }

        public virtual void setCanRecycle(bool canRecycle)
        {
            canRecycleField = canRecycle;
        }

        public virtual bool canRecycle()
        {
            return canRecycleField;
        }
    }
}
