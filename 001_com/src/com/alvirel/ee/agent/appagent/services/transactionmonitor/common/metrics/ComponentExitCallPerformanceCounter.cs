/*
 * Identifies one exit call made from the reporting component and turns it into metric identifiers.
 * Its identity is the exit type or subtype, an optional custom exit point ID, the target component
 * and the exit component. generateMetricIdentifier builds the name from generateMetricPrefix,
 * which appends "Exit Call" and "To" links to the root from the base class.
 * generateOtherMetricIdentifiers adds a backend-level identifier unless the exit component is
 * foreign. Equals and GetHashCode let instances key aggregators, and a per-thread cache keeps one
 * spare instance that get reuses and release returns.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    using System;
	using AExitComponent = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AExitComponent;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using com.alvirel.ee.agent.util;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;
	using PerformanceCounter = com.alvirel.ee.metrics.boot.PerformanceCounter;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	public class ComponentExitCallPerformanceCounter : ComponentPerformanceCounter
	{

		private static AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.ComponentExitCallPerformanceCounter");

		/// <summary>
		/// Holds one spare per thread. A null slot means the spare is in use or none has been
		/// released yet.
		/// </summary>
		internal static readonly ClearableThreadLocal<ComponentExitCallPerformanceCounter> cache = new ClearableThreadLocal<ComponentExitCallPerformanceCounter>();

		protected internal TransactionExitPointType? exitType;
	    protected internal string exitPointSubtype;
		protected internal string toComponent;
		/// <summary>
		/// When set, this replaces the exit type and subtype as the Exit Call segment of the metric
		/// name.
		/// </summary>
		protected internal string customExitPointId;
        protected internal AExitComponent exitComponent;

		public ComponentExitCallPerformanceCounter(long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? type, TransactionExitPointType? exitPointType,string exitPointSubtype, string toComponent, AExitComponent exitComponent) : base(reportingComponentID, asyncActivityAddId, type)
		{
            this.exitType = exitPointType;
			this.exitPointSubtype = exitPointSubtype;
			this.toComponent = toComponent;
		    this.exitComponent = exitComponent;
        }

		public ComponentExitCallPerformanceCounter(long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? type, TransactionExitPointType? exitPointType, string exitPointSubtype, string toComponent, string customExitPointId, AExitComponent exitComponent) : base(reportingComponentID, asyncActivityAddId, type)
		{
            this.exitType = exitPointType;
			this.exitPointSubtype = exitPointSubtype;
			this.toComponent = toComponent;
			this.customExitPointId = customExitPointId;
		    this.exitComponent = exitComponent;
        }

		public virtual TransactionExitPointType? getExitType()
		{
			return exitType;
		}

        public virtual string getToComponent()
		{
			return toComponent;
		}

		/// <summary>
		/// A foreign exit component yields an empty array, so no backend metric is produced for it.
		/// Otherwise the name is the "BTM|Backends" prefix, a "Component:" link to toComponent, and
		/// the counter type's ID appended directly.
		/// </summary>
		public override AgentRawMetricIdentifier[] generateOtherMetricIdentifiers()
		{
            if (ExitComponentHelper.isForeignComponent(exitComponent))
            {
                return new AgentRawMetricIdentifier[0];
            }

			CategoryNav componentStringPrefix = new CategoryNav("BTM|Backends");

			componentStringPrefix.addMetricLink("Component:" + toComponent);
			return new AgentRawMetricIdentifier[]{MetricCounterUtil.generateMetricIdentifier(componentStringPrefix.getStringRepresentation() + BTPerformanceCounterTypeHelper.getID(type), type)};
		}

		public override AgentRawMetricIdentifier generateMetricIdentifier()
		{

			CategoryNav stringPrefix = generateMetricPrefix();
			PerformanceCounter performanceCounter = new PerformanceCounter(stringPrefix, BTPerformanceCounterTypeHelper.getID(type));

			if (logger.IsTraceEnabled)
			{
			    logger.Trace("Component Exit Call Metric generated [" + performanceCounter.getStringRepresentation() + "]");
			}

			return MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
		}

		/// <summary>
		/// The Exit Call segment is chosen in this order: a custom exit point ID wins, then a
		/// generic exit type's subtype text, then exitType's enum name. On that last path exitType
		/// must have a value, because casting a null nullable to int throws.
		/// </summary>
		protected internal virtual CategoryNav generateMetricPrefix()
		{
			CategoryNav stringPrefix = generateMetricRoot();

			if (customExitPointId == null)
			{
				if(ExitTypeConfiguration.isGenericExitType(exitType,exitPointSubtype))
				{
					stringPrefix.addMetricLink("Exit Call", exitPointSubtype);
				}
				else
				{
					stringPrefix.addMetricLink("Exit Call", EnumHelper.getName<TransactionExitPointType>((int)exitType,exitType));
				}
			}
			else
			{
				stringPrefix.addMetricLink("Exit Call", Convert.ToString(customExitPointId));
			}
            
            // The To segment is built from the exit component and the target together, not from
            // toComponent alone.
            string formattedExitComponentId = ExitComponentHelper.constructFormattedExitComponentIdentifier(exitComponent, toComponent);
		    stringPrefix.addMetricLink("To", formattedExitComponentId);
			return stringPrefix;
		}

        /// <summary>
        /// The hash starts at 629 plus the base hash and folds in exitType. It then adds
        /// toComponent, customExitPointId and exitComponent when each is not null, multiplying by
        /// 37 at every step. exitType must have a value here, for the same cast reason as in
        /// generateMetricPrefix.
        /// </summary>
        public override int GetHashCode()
		{
			int superHash = base.GetHashCode();
			int hash = 17;
			hash = 37 * hash + superHash;
			hash = 37 * hash + EnumHelper.getHashCode((int)exitType);
			if(toComponent != null)
			{
				hash = 37 * hash + toComponent.GetHashCode();
			}
			if(customExitPointId != null)
			{
				hash = 37 * hash + customExitPointId.GetHashCode();
			}
		    if (exitComponent != null)
		    {
		        hash = 37 * hash + exitComponent.GetHashCode();
		    }
			return hash;
		}

		/// <summary>
		/// Equal counters must agree on the base fields, exitType (two nulls match),
		/// customExitPointId and toComponent, with the exitComponent rule below.
		/// </summary>
		public override bool Equals(object o)
		{
			if(!(o is ComponentExitCallPerformanceCounter))
			{
				return false;
			}
			ComponentExitCallPerformanceCounter ob = (ComponentExitCallPerformanceCounter)o;
			if(base.Equals(ob))
			{
				if(exitType != ob.getExitType())
				{
					return false;
				}
				if(!StringOperations.eqOrNull(customExitPointId, ob.customExitPointId))
				{
					return false;
				}
				if(!StringOperations.eqOrNull(toComponent, ob.getToComponent()))
				{
					return false;
				}

                // Same instance always matches here. Otherwise a null exitComponent equals only
                // another null exitComponent.
                if (!ReferenceEquals(this, ob) && (exitComponent == null ? ob.exitComponent != null : !exitComponent.Equals(ob.exitComponent)))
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
			return base.ToString() + "Exit Call From[" + reportingComponentID + "] to [" + getToComponent() + "]";
		}

		/// <summary>
		/// Reuses this thread's spare when there is one, clearing the slot first so it is not
		/// handed out twice. It overwrites every field the constructor would set; customExitPointId
		/// stays null because recycle cleared it.
		/// </summary>
		public static ComponentExitCallPerformanceCounter get(long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? btType, TransactionExitPointType? exitPointType, string exitPointSubtype, string toComponent, AExitComponent exitComponent)
		{
			ComponentExitCallPerformanceCounter counter = cache.get();
			if(counter == null)
			{
				return new ComponentExitCallPerformanceCounter(reportingComponentID, asyncActivityAddId, btType, exitPointType,exitPointSubtype,toComponent, exitComponent);
			}
			else
			{
				cache.set(null);
				counter.reportingComponentID = reportingComponentID;
			    counter.asyncActivityAddId = asyncActivityAddId;
				counter.type = btType;
				counter.exitType = exitPointType;
				counter.exitPointSubtype = exitPointSubtype;
				counter.toComponent = toComponent;
			    counter.exitComponent = exitComponent;
				return counter;
			}
		}


		/// <summary>
		/// Parks this instance only when canRecycleField allows it and the slot is empty. After
		/// release the counter may be overwritten by a later get on this thread, so callers must
		/// stop using it.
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
		/// Clears customExitPointId, exitType and toComponent after the base fields; get sets the
		/// rest again on reuse.
		/// </summary>
		protected internal override void recycle()
		{
			base.recycle();
			customExitPointId = null;
			exitType = null;
			toComponent = null;
		}
	}

}
