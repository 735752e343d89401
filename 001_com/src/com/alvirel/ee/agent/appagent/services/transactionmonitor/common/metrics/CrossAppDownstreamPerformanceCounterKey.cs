/*
 * Keys one cross-app aggregator: it stores the caller, backend, exit, counter, component, BT,
 * metric-type and correlation fields, strips an unresolved wrapper from the backend id, and
 * computes an XOR hash of the fields once in the constructor. Equals checks that hash first and
 * then every field, so keys built from the same arguments find the same map entry.
 * generateMetricIdentifier lays out a metric path under "BTM" whose segments depend on the metric
 * type, the correlation type and sometimes the call type, then pairs it with the counter type to
 * form the identifier the aggregator factory takes. A recycle flag is kept for cache users.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;

	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;
	using PerformanceCounter = com.alvirel.ee.metrics.boot.PerformanceCounter;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using IAgentCacheable = com.alvirel.ee.agent.util.IAgentCacheable;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using ObjectComparisonUtils = com.alvirel.ee.util.@object.ObjectComparisonUtils;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using CrossAppCorrelationType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CrossAppBreadCrumb.CrossAppCorrelationType;
	using CallType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CrossAppBreadCrumb.CallType;
	using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
	/// <summary>
	/// A performance counter key that is specific for external calls from an app to another app.
	/// </summary>
	public class CrossAppDownstreamPerformanceCounterKey : IAgentCacheable
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CrossAppDownstreamPerformanceCounterKey");

		private readonly string fromAppId;
		private readonly string backendId;
		/// <summary>
		/// Backend id exactly as passed in, wrapper included; metric paths that name an unresolved
		/// backend use this form.
		/// </summary>
		private readonly string fullBackendId;
		/// <summary>
		/// True when the id has the unresolved wrapper; backendId then holds only the inner part.
		/// </summary>
		private readonly bool fullBackendIdIsUnresolved;
		private readonly TransactionExitPointType? exitType;
		private readonly string exitSubType;
		private readonly string fromAccountGuid;
		// fromComponent, toComponent, upstream, and downstream Bt ID are only needed for specific metric types.
		// There are additional bits needed for those types because we aggregate the various metric
		// types into a single map - which requires extra bits when the metric type doesn't use those fields.
		private readonly string fromComponent;
		private readonly string upstreamBtid;
		private readonly string toComponent;
		private readonly string downstreamBTId;
		private readonly string toAppId;
		protected internal readonly BTPerformanceCounterType? type;
		/// <summary>
		/// Written only in the constructor, and all fields it covers are readonly, so the cached
		/// value stays consistent with Equals.
		/// </summary>
		private int hashValue;
		private readonly CallType? callType;
		private readonly CrossAppCorrelationType? crossAppCorrelationType;
		/// <summary>
		/// The type of metrics can be reported.
		/// </summary>
		public enum MetricType
		{
			/// <summary>
			/// In the agreggated B&T ETE summary metric categories.
			/// </summary>
			APP_SUMMARY_CROSS_APP,

			/// <summary>
			/// In the agreggated B&T ETE summary metric categories.
			/// For async EC, with an async DBC.
			/// </summary>
			APP_SUMMARY_CROSS_APP_ASYNC,

			/// <summary>
			/// In the agreggated B&T category of metrics for a specific exit component. (approximates node level calls)
			/// </summary>
			APP_SUMMARY_FOR_COMPONENT,

			/// <summary>
			/// In the aggregated B&T category of metrics for a specific exit component, broken down by upstream B&T. Applies only to async calls.
			/// </summary>
			BT_METRIC_FOR_UPSTREAM_BT_ASYNC,

			/// <summary>
			/// In the agreggated B&T category of metrics broken down by downstream BT. Applies only to sync calls.
			/// </summary>
			BT_METRIC_FOR_DOWNSTREAM_BT_SYNC,

			/// <summary>
			/// In the aggregated B&T category of metrics broken down by downstream BT. Applies only to async calls.
			/// </summary>
			BT_METRIC_FOR_DOWNSTREAM_BT_ASYNC,

			/// <summary>
			/// In the custom service monitoring metrics category.
			/// </summary>
			BT_TO_BT_SERVICE_MONITORING
		}
		
		private readonly MetricType? metricType;
		/// <summary>
		/// fromAccountGuid, fromAppId and backendId must be non-null and exitType and type must
		/// have values, or the constructor throws; all other arguments may be null.
		/// </summary>
		internal CrossAppDownstreamPerformanceCounterKey(string fromAccountGuid, string fromAppId, string backendId, TransactionExitPointType? exitType, string exitSubType, BTPerformanceCounterType? type, string fromComponent, string upstreamBtid, string toComponent, string downstreamBTId, MetricType? metricType, CallType? callType, CrossAppCorrelationType? crossAppCorrelationType, string toAppId)
		{
			this.fromAccountGuid = fromAccountGuid;
			this.fromAppId = fromAppId;
			this.exitType = exitType;
			this.exitSubType = exitSubType;
			this.type = type;
			this.fullBackendId = backendId;
			this.fromComponent = fromComponent;
			this.upstreamBtid = upstreamBtid;
			this.toComponent = toComponent;
			this.downstreamBTId = downstreamBTId;
			this.metricType = metricType;
			this.callType = callType;
			this.crossAppCorrelationType = crossAppCorrelationType;
			this.toAppId = toAppId;
			// Example: "{[UNRESOLVED][abc]}" has length 19, the prefix 14 and the suffix 2, so
			// Substring(14, 19 - 2 - 14) gives "abc".
			this.fullBackendIdIsUnresolved = backendId.StartsWith("{[UNRESOLVED][") && backendId.EndsWith("]}");
			if (fullBackendIdIsUnresolved)
			{
				this.backendId = backendId.Substring("{[UNRESOLVED][".Length, backendId.Length - "]}".Length - "{[UNRESOLVED][".Length);
			}
			else
			{
				this.backendId = backendId;
			}
			hashValue = fromAccountGuid.GetHashCode();
			hashValue ^= fromAppId.GetHashCode();
			// Uses the stripped id, so the wrapped and bare forms of one backend hash alike;
			// Equals still tells them apart through fullBackendId.
			hashValue ^= this.backendId.GetHashCode();
			hashValue ^= EnumHelper.getHashCode((int)this.exitType.Value);
			// Optional strings enter the hash only when StringOperations.isEmpty reports them
			// non-empty; fields that do not apply to a metric type then leave the hash unchanged.
			if (!StringOperations.isEmpty(exitSubType))
			{
				hashValue ^= exitSubType.GetHashCode();
			}
			hashValue ^= EnumHelper.getHashCode((int)this.type.Value);

			if (!StringOperations.isEmpty(fromComponent))
			{
				hashValue ^= fromComponent.GetHashCode();
			}
			if (!StringOperations.isEmpty(upstreamBtid))
			{
				hashValue ^= upstreamBtid.GetHashCode();
			}
			if (!StringOperations.isEmpty(toComponent))
			{
				hashValue ^= toComponent.GetHashCode();
			}
			if (!StringOperations.isEmpty(downstreamBTId))
			{
				hashValue ^= downstreamBTId.GetHashCode();
			}
			if (metricType.HasValue)
			{
				hashValue ^= EnumHelper.getHashCode((int)metricType.Value);
			}
			if (crossAppCorrelationType.HasValue)
			{
				hashValue ^= EnumHelper.getHashCode((int)crossAppCorrelationType.Value);
			}
			// Checked for null rather than emptiness, so an empty toAppId still mixes into the
			// hash.
			if (toAppId != null)
			{
				hashValue ^= toAppId.GetHashCode();
			}
			if (callType.HasValue)
			{
				hashValue ^= EnumHelper.getHashCode((int)callType.Value);
			}
		}

		public virtual BTPerformanceCounterType? getType()
		{
			return type;
		}

		/// <summary>
		/// With no metric type the path is just the "BTM" root. FEDERATED correlation swaps the
		/// caller labels to "From:ExApp" and "From:ExComp".
		/// </summary>
		protected internal virtual CategoryNav generateMetricRoot()
		{
			CategoryNav root = new CategoryNav("BTM");

			if (metricType.HasValue)
			{
				switch (metricType.Value)
				{
				case MetricType.APP_SUMMARY_CROSS_APP:

					// Example of a non-federated result: BTM, Application Summary, Cross App, Exit
					// Call with the exit type name, From:App with fromAppId.
					if (crossAppCorrelationType.GetValueOrDefault() == CrossAppCorrelationType.FEDERATED)
					{
						root.addMetricLink("Application Summary");
						root.addMetricLink("Cross App");
						root.addMetricLink("Exit Call", getExitType());
						root.addMetricLink("From:ExApp", fromAppId);
						break;
					}
					else
					{
						root.addMetricLink("Application Summary");
						root.addMetricLink("Cross App");
						root.addMetricLink("Exit Call", getExitType());
						root.addMetricLink("From:App", fromAppId);
						break;
					}

				case MetricType.APP_SUMMARY_CROSS_APP_ASYNC:

					root.addMetricLink("Application Summary");
					root.addMetricLink("Cross App");
					root.addMetricLink("Exit Call", getExitType());
					// The async summary carries no components, so the caller segment uses the full
					// backend id, wrapper included when unresolved.
					root.addMetricLink("From", fullBackendId);
					break;

				case MetricType.APP_SUMMARY_FOR_COMPONENT:

					if (crossAppCorrelationType.GetValueOrDefault() == CrossAppCorrelationType.FEDERATED)
					{
						root.addMetricLink("Application Summary");
						root.addMetricLink("Component", toComponent);
						root.addMetricLink("Exit Call", getExitType());
						root.addMetricLink("From:ExApp", fromAppId);
						root.addMetricLink("From:ExComp", fromComponent);
						break;
					}
					else
					{
						root.addMetricLink("Application Summary");
						root.addMetricLink("Component", toComponent);
						root.addMetricLink("Exit Call", getExitType());
						root.addMetricLink("From:App", fromAppId);
						// A SYNC call names the calling component; any other call type names the
						// full backend id instead.
						root.addMetricLink("From", callType == CrossAppBreadCrumb.CallType.SYNC ? fromComponent : fullBackendId);
						break;
					}

				case MetricType.BT_METRIC_FOR_UPSTREAM_BT_ASYNC:

					root.addMetricLink("BTs");
					root.addMetricLink("BT", upstreamBtid);
					root.addMetricLink("Component", fromComponent);
					root.addMetricLink("Exit Call", getExitType());
					// An unresolved backend is named by its full wrapped id; otherwise the target
					// component is used.
					root.addMetricLink("To", fullBackendIdIsUnresolved ? fullBackendId : toComponent);
					break;

				case MetricType.BT_METRIC_FOR_DOWNSTREAM_BT_SYNC:

					if (crossAppCorrelationType.GetValueOrDefault() == CrossAppCorrelationType.FEDERATED)
					{
						root.addMetricLink("BTs");
						root.addMetricLink("BT", downstreamBTId);
						root.addMetricLink("Component", toComponent);
						root.addMetricLink("Exit Call", getExitType());
						root.addMetricLink("From:ExApp", fromAppId);
						root.addMetricLink("From:ExComp", fromComponent);
						break;
					}
					else
					{
						root.addMetricLink("BTs");
						root.addMetricLink("BT", downstreamBTId);
						root.addMetricLink("Component", toComponent);
						root.addMetricLink("Exit Call", getExitType());
						root.addMetricLink("From:App", fromAppId);
						root.addMetricLink("From", fromComponent);
						break;
					}


				case MetricType.BT_METRIC_FOR_DOWNSTREAM_BT_ASYNC:

					root.addMetricLink("BTs");
					root.addMetricLink("BT", downstreamBTId);
					root.addMetricLink("Component", toComponent);
					root.addMetricLink("Exit Call", getExitType());
					root.addMetricLink("From:App", fromAppId);
					// Same rule as the upstream async metric: wrapped backend id when unresolved,
					// else the target component.
					root.addMetricLink("From", fullBackendIdIsUnresolved ? fullBackendId : toComponent);
					break;

				case MetricType.BT_TO_BT_SERVICE_MONITORING:

					root.addMetricLink("BTs");
					root.addMetricLink("BT", downstreamBTId);
					root.addMetricLink("Component", toComponent);
					root.addMetricLink("Exit Call", getExitType());

					if (crossAppCorrelationType.GetValueOrDefault() == CrossAppCorrelationType.FEDERATED)
					{
						root.addMetricLink("From:ExApp", fromAppId);
						root.addMetricLink("From:ExComp", fromComponent);
					}
					else
					{						
						root.addMetricLink("From:App", fromAppId);
						root.addMetricLink("From", fromComponent);
					}

					// Only this metric type adds the upstream BT, after the caller segments.
					root.addMetricLink("From:BT", upstreamBtid);
					break;
				}
			}
			return root;
		}

		/// <summary>
		/// Rebuilds the path on each call; the data holder calls it only when no aggregator exists
		/// yet for the key.
		/// </summary>
		public virtual AgentRawMetricIdentifier generateMetricIdentifier()
		{
			PerformanceCounter performanceCounter = new PerformanceCounter(generateMetricRoot(), BTPerformanceCounterTypeHelper.getID(type));
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"CrossAppDownstreamPerformanceCounterKey Metric Generated [{performanceCounter.getStringRepresentation()}]");
			}
			// The counter type goes in both as the PerformanceCounter id and as an argument here.
			return MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
		}

		public override int GetHashCode()
		{
			return hashValue;
		}

		private string getExitType()
		{
			// The exit type name comes from ExitTypeConfiguration using both the exit type and the
			// subtype.
			return ExitTypeConfiguration.getExitTypeName(exitType, exitSubType);
		}

		public override bool Equals(object o)
		{
			// Same reference is equal at once; comparing the cached hashes first rules out most
			// unequal keys before any string checks.
			if (this == o)
			{
				return true;
			}
			if (!(o is CrossAppDownstreamPerformanceCounterKey))
			{
				return false;
			}
			CrossAppDownstreamPerformanceCounterKey other = (CrossAppDownstreamPerformanceCounterKey)o;
			// Both the full and stripped backend ids are compared, so a wrapped and a bare id for
			// the same backend stay separate keys.
			return this.hashValue == other.hashValue && this.exitType == other.exitType && this.type == other.type && this.crossAppCorrelationType.Equals(other.crossAppCorrelationType) && StringOperations.eqOrNull(this.fromAccountGuid, other.fromAccountGuid) && StringOperations.eqOrNull(this.fullBackendId, other.fullBackendId) && StringOperations.eqOrNull(this.exitSubType, other.exitSubType) && StringOperations.eqOrNull(this.fromAppId, other.fromAppId) && StringOperations.eqOrNull(this.backendId, other.backendId) && StringOperations.eqOrNull(this.fromComponent, other.fromComponent) && StringOperations.eqOrNull(this.upstreamBtid, other.upstreamBtid) && StringOperations.eqOrNull(this.toComponent, other.toComponent) && StringOperations.eqOrNull(this.downstreamBTId, other.downstreamBTId) && ObjectComparisonUtils.compareEquals(this.metricType, other.metricType) && StringOperations.eqOrNull(this.toAppId, other.toAppId) && ObjectComparisonUtils.compareEquals(this.callType, other.callType);
		}

		/// <summary>
		/// Holds no pooled resources, so there is nothing to release.
		/// </summary>
		public virtual void release()
		{
		}

		/// <summary>
		/// Set by callers to mark the key as reusable; the key itself never reads it.
		/// </summary>
		protected internal bool canRecycleField;
		public virtual void setCanRecycle(bool canRecycle)
		{
			this.canRecycleField = canRecycle;
		}

		public virtual bool canRecycle()
		{
			return canRecycleField;
		}

		private static com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel config;
	}
}
