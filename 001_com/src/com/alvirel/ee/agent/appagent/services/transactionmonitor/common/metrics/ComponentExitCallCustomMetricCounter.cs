/*
 * Describes one exit-call metric reported under a custom metric name instead of the plain counter
 * type, reusing the exit-call prefix built by its base class. Instances key aggregators, so Equals
 * and GetHashCode extend the base comparison with the custom name. A per-thread cache holds at
 * most one spare instance. get hands that spare out after overwriting its fields, and release
 * clears an instance through recycle and parks it only when the slot is empty.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using System.Text;
	using AExitComponent = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AExitComponent;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;
	using PerformanceCounter = com.alvirel.ee.metrics.boot.PerformanceCounter;
	using com.alvirel.ee.agent.util;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	public sealed class ComponentExitCallCustomMetricCounter : ComponentExitCallPerformanceCounter
	{

        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.ComponentExitCallCustomMetricCounter");

		/// <summary>
		/// This is a separate slot from the base class's cache, so a spare of this type is never
		/// handed out as a plain exit-call counter.
		/// </summary>
		internal static readonly ClearableThreadLocal<ComponentExitCallCustomMetricCounter> cache = new ClearableThreadLocal<ComponentExitCallCustomMetricCounter>();

		private string customMetricName;
		private bool addTypeToMetricIdentifier;

		/// <summary>
		/// Passes the exit type's text as the exit point subtype and no custom exit point ID. The
		/// base prefix then names the exit call from the type's enum name or, for a generic type,
		/// from that text.
		/// </summary>
		public  ComponentExitCallCustomMetricCounter(long reportingComponentID, BTPerformanceCounterType? type, TransactionExitPointType? exitPointType, string toComponent, AExitComponent exitComponent,string customMetricName, bool addTypeToMetricIdentifier) : base(reportingComponentID,null,type,exitPointType, exitPointType.ToString(),toComponent,exitComponent)
		{
			this.customMetricName = customMetricName;
			this.addTypeToMetricIdentifier = addTypeToMetricIdentifier;
		}

		/// <summary>
		/// Passes exitPointName as the custom exit point ID. The base prefix then uses it as the
		/// Exit Call segment whatever the exit type is.
		/// </summary>
		public  ComponentExitCallCustomMetricCounter(long reportingComponentID, BTPerformanceCounterType? type, TransactionExitPointType? exitPointType, string toComponent, string customMetricName, bool addTypeToMetricIdentifier, string exitPointName, AExitComponent exitComponent) : base(reportingComponentID, null, type, exitPointType, null, toComponent, exitPointName, exitComponent)
		{
			this.customMetricName = customMetricName;
			this.addTypeToMetricIdentifier = addTypeToMetricIdentifier;
		}

		/// <summary>
		/// Uses the same prefix as the base counter, but the leaf is the custom name. With
		/// addTypeToMetricIdentifier set, a custom name "Calls" becomes "Calls " followed by the
		/// counter type's ID.
		/// </summary>
		public sealed override AgentRawMetricIdentifier generateMetricIdentifier()
		{
			CategoryNav stringPrefix = generateMetricPrefix();

			StringBuilder counterName = new StringBuilder(customMetricName);
			if(addTypeToMetricIdentifier)
			{
				counterName.Append(" ");
				counterName.Append(BTPerformanceCounterTypeHelper.getID(type));
			}
			PerformanceCounter performanceCounter = new PerformanceCounter(stringPrefix, counterName.ToString());

			if (logger.IsTraceEnabled)
            {
               logger.Trace($"Component Exit Call Method Metric generated [{performanceCounter}]");
            }

			return MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
		}

		/// <summary>
		/// A foreign exit component gets no extra identifier. Otherwise the backend-level name is
		/// the "BTM|Backends" prefix with a "Component:" link to the target, followed directly by
		/// the same leaf built in generateMetricIdentifier.
		/// </summary>
		public override AgentRawMetricIdentifier[] generateOtherMetricIdentifiers()
		{
            if (ExitComponentHelper.isForeignComponent(exitComponent))
            {
                return new AgentRawMetricIdentifier[0];
            }

			CategoryNav methodStringPrefix = new CategoryNav("BTM|Backends");
			StringBuilder counterName = new StringBuilder(customMetricName);
			if(addTypeToMetricIdentifier)
			{
				counterName.Append(" ");
				counterName.Append(BTPerformanceCounterTypeHelper.getID(type));
			}
			methodStringPrefix.addMetricLink("Component:" + toComponent);
			return new AgentRawMetricIdentifier[]{MetricCounterUtil.generateMetricIdentifier(methodStringPrefix.getStringRepresentation() + counterName, type)};
		}

		/// <summary>
		/// The hash starts at 37 × 17 = 629 plus the base hash, then mixes in the custom name when
		/// it is not null. addTypeToMetricIdentifier is not part of it, in line with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int superHash = base.GetHashCode();
			int hash = 17;
			hash = 37 * hash + superHash;
			if(customMetricName != null)
			{
				hash = 37 * hash + customMetricName.GetHashCode();
			}
			return hash;
		}

		/// <summary>
		/// Two counters are equal when the base comparison holds and the custom names match, with
		/// null matching null. addTypeToMetricIdentifier is not compared.
		/// </summary>
		public override bool Equals(object o)
		{
			if(!(o is ComponentExitCallCustomMetricCounter))
			{
				return false;
			}
			ComponentExitCallCustomMetricCounter ob = (ComponentExitCallCustomMetricCounter)o;
			if(!base.Equals(ob))
			{
				return false;
			}
			if(!StringOperations.eqOrNull(customMetricName, ob.customMetricName))
			{
				return false;
			}
			return true;
		}

		public override string ToString()
		{
			return base.ToString() + "Exit Call From[" + reportingComponentID + "] to [" + getToComponent() + "]";
		}

		/// <summary>
		/// Reuses this thread's spare when there is one and otherwise constructs a new counter.
		/// isMethod becomes addTypeToMetricIdentifier, and customExitPointId becomes the custom
		/// exit point ID.
		/// </summary>
		public static ComponentExitCallCustomMetricCounter get(long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? type, TransactionExitPointType? exitPointType, string toComponent,string customMetricName, bool isMethod, string customExitPointId, AExitComponent exitComponent)
		{
			ComponentExitCallCustomMetricCounter counter = cache.get();
			if(counter == null)
			{
				return new ComponentExitCallCustomMetricCounter(reportingComponentID, type,exitPointType,toComponent,customMetricName,isMethod,customExitPointId, exitComponent);
			}
			else
			{
				return setValues(counter,reportingComponentID, asyncActivityAddId, type,exitPointType,toComponent,customMetricName,isMethod,customExitPointId, exitComponent);
			}
		}

		private static ComponentExitCallCustomMetricCounter setValues(ComponentExitCallCustomMetricCounter cachedCounter, long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? type, TransactionExitPointType? exitPointType, string toComponent, string customMetricName, bool isMethod, string exitPointName, AExitComponent exitComponent)
		{
			// Emptying the slot first keeps a second get on this thread from handing out the same
			// instance while it is still in use.
			cache.set(null);
			cachedCounter.reportingComponentID = reportingComponentID;
			cachedCounter.asyncActivityAddId = asyncActivityAddId;
			cachedCounter.type = type;
			cachedCounter.exitType = exitPointType;
			cachedCounter.toComponent = toComponent;
			cachedCounter.customMetricName = customMetricName;
			cachedCounter.addTypeToMetricIdentifier = isMethod;
			cachedCounter.customExitPointId = exitPointName;
            cachedCounter.exitComponent = exitComponent;
			return cachedCounter;
		}

		/// <summary>
		/// An instance is parked only if canRecycleField allows it and this thread's slot is free;
		/// otherwise it is not cached, so each thread keeps at most one spare.
		/// </summary>
		public override void release()
		{
			if (canRecycleField && cache.get() == null)
			{
				recycle();
				cache.set(this);
			}
		}

		/// <summary>
		/// Clears the custom fields after the base fields, so a parked instance carries no name or
		/// flag from its last use.
		/// </summary>
		protected internal override void recycle()
		{
			base.recycle();
			customMetricName = null;
			addTypeToMetricIdentifier = false;
		}
	}

}
