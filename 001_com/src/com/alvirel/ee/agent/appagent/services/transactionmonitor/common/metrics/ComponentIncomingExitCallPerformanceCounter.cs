/*
 * Identifies an exit call that the reporting component received from another component. Its metric
 * name is the root prefix, an "Exit Call" link for the exit type or generic subtype, a "From" link
 * for the caller, and the counter type's ID as leaf. All fields are fixed at construction, and
 * this class keeps no per-thread cache. Equals and GetHashCode let instances key aggregators.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using System;
	using System.Text;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;
	using PerformanceCounter = com.alvirel.ee.metrics.boot.PerformanceCounter;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;

	public class ComponentIncomingExitCallPerformanceCounter : ComponentPerformanceCounter
	{

        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.ComponentIncomingExitCallPerformanceCounter");

		private readonly string fromComponent;
		private readonly TransactionExitPointType? exitType;
		private readonly string exitSubtype;

		public ComponentIncomingExitCallPerformanceCounter(long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? type, string fromComponent, TransactionExitPointType? exitType, string exitSubtype) : base(reportingComponentID, asyncActivityAddId, type)
		{
			this.exitType = exitType;
			this.exitSubtype = exitSubtype;
			this.fromComponent = fromComponent;
		}

		public virtual string getFromComponent()
		{
			return fromComponent;
		}

		/// <summary>
		/// Joins the reporting component ID and the async activity ID with no separator. ID 42 with
		/// "a1" gives "42a1", and with no async ID the result is just "42".
		/// </summary>
		public virtual string getToComponentWithAsyncActivityIds()
		{
			StringBuilder stringBuff = new StringBuilder();
			stringBuff.Append(reportingComponentID);
			if(asyncActivityAddId != null)
			{
				stringBuff.Append(asyncActivityAddId);
			}
			return stringBuff.ToString();
		}

		/// <summary>
		/// A generic exit type is named by its subtype text, any other type by its enum name. On
		/// that second path exitType must have a value, since the cast to int throws on null.
		/// </summary>
		public override AgentRawMetricIdentifier generateMetricIdentifier()
		{
			CategoryNav stringPrefix = generateMetricRoot();

			string exitTypestr;
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitSubtype))
			{
				exitTypestr = exitSubtype;
			}
			else
			{
				exitTypestr = EnumHelper.getName<TransactionExitPointType>((int)exitType, exitType);
			}

			stringPrefix.addMetricLink("Exit Call",exitTypestr);
			stringPrefix.addMetricLink("From",fromComponent);

			PerformanceCounter performanceCounter = new PerformanceCounter(stringPrefix, BTPerformanceCounterTypeHelper.getID(type));
			if (logger.IsDebugEnabled)
			{
			    logger.Debug("Component " + exitType + "In comming Exit call counter created [" + performanceCounter.getStringRepresentation() + "]");
			}

			return MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
		}

		/// <summary>
		/// Only the base hash and fromComponent feed the hash. Counters that differ only in exit
		/// type share a hash but stay unequal in Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int superHash = base.GetHashCode();
			int hash = 17;
			hash = 37 * hash + superHash;
			if(fromComponent != null)
			{
				hash = 37 * hash + fromComponent.GetHashCode();
			}
			return hash;
		}

		/// <summary>
		/// Besides the base comparison, equality needs the same fromComponent, exitType and async
		/// activity ID. fromComponent must not be null here, because Equals is called on it
		/// directly.
		/// </summary>
		public override bool Equals(object o)
		{
			if(!(o is ComponentIncomingExitCallPerformanceCounter))
			{
				return false;
			}
			ComponentIncomingExitCallPerformanceCounter ob = (ComponentIncomingExitCallPerformanceCounter)o;
            if (base.Equals(ob))
            {
                if (!fromComponent.Equals(ob.getFromComponent()))
                {
                    return false;
                }
                if (exitType != ob.exitType)
                {
                    return false;
                }
                if (!EqualsUtil.safeCompareObjects(asyncActivityAddId, ob.asyncActivityAddId))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

			return true;
		}

		public override string ToString()
		{
			return base.ToString() + "Exit Call From[" + getFromComponent() + "] to [" + getToComponentWithAsyncActivityIds() + "]";
		}

	}
}
