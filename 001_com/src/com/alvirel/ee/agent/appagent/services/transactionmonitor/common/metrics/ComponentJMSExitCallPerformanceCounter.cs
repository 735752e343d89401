/*
 * Identifies a JMS exit call that the reporting component received from a given caller. Its metric
 * name is the root prefix, an "Exit Call" link naming the JMS exit point type, a "From" link for
 * the caller, and the counter type's ID as leaf. Because the exit type is fixed, none is stored.
 * Equals and GetHashCode add fromComponent to the base identity so instances can key aggregators.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using System.Text;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;
	using PerformanceCounter = com.alvirel.ee.metrics.boot.PerformanceCounter;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;

	public class ComponentJMSExitCallPerformanceCounter : ComponentPerformanceCounter
	{

        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.ComponentJMSExitCallPerformanceCounter");

		private readonly string fromComponent;

		public ComponentJMSExitCallPerformanceCounter(long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? type, string fromComponent) : base(reportingComponentID, asyncActivityAddId, type)
		{
			this.fromComponent = fromComponent;
		}

		public virtual string getFromComponent()
		{
			return fromComponent;
		}

		public override AgentRawMetricIdentifier generateMetricIdentifier()
		{
			CategoryNav stringPrefix = generateMetricRoot();

		    // getNameForEnumConstant is given the JMS constant itself, so this segment depends on
		    // no field of the counter.
		    stringPrefix.addMetricLink("Exit Call", EnumHelper.getNameForEnumConstant<TransactionExitPointType>((int) TransactionExitPointType.JMS, TransactionExitPointType.JMS));
			stringPrefix.addMetricLink("From",fromComponent);

			PerformanceCounter performanceCounter = new PerformanceCounter(stringPrefix, BTPerformanceCounterTypeHelper.getID(type));

			if (logger.IsDebugEnabled)
			{
			    logger.Debug("Component JMS Exit call counter created [" + performanceCounter + "]");
			}

			return MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
		}

		/// <summary>
		/// The hash is 629 plus the base hash. When fromComponent is not null, it becomes 37 times
		/// that plus fromComponent's hash.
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

		public override bool Equals(object o)
		{
			if(!(o is ComponentJMSExitCallPerformanceCounter))
			{
				return false;
			}
			ComponentJMSExitCallPerformanceCounter ob = (ComponentJMSExitCallPerformanceCounter)o;
            if (base.Equals(ob))
            {
                // A null fromComponent is compared safely here, as hashing also tolerates null.
                if (!string.Equals(fromComponent, ob.getFromComponent()))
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

		/// <summary>
		/// Uses the same format as the incoming counter: reporting ID 7 with async ID "b" gives
		/// "7b", and a null async ID adds nothing.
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
		/// The "to" side here is the reporting component with its async activity suffix, because
		/// this counter describes calls arriving at it.
		/// </summary>
		public override string ToString()
		{
			return base.ToString() + "Exit Call From[" + getFromComponent() + "] to [" + getToComponentWithAsyncActivityIds() + "]";
		}

	}

}
