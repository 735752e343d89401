/*
 * Describes one per-business-transaction performance counter for an outgoing exit call and turns
 * it into a raw metric identifier. The identifier's path ends in an "Exit Call" link naming the
 * exit type and a "To" link naming the called component. The static get overloads hand out a
 * recycled instance when one is parked for the current thread, and release clears a counter and
 * parks it again. Equality and hashing combine the base counter with every exit field. A separate
 * creator class builds a heap-allocations counter only when an aggregator is requested, then asks
 * a data holder for that aggregator.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics {
	public class BTExitCallPerformanceCounter : BTPerformanceCounter {
		protected internal TransactionExitPointType? exitType;
		protected internal string exitPointName;
		/// <summary>
		/// Name of the called component; null makes hasIncompleteMetricName report true, as happens
		/// with counters built from an ExitCallInfo.
		/// </summary>
		protected internal string toComponent;
		protected internal AExitComponent exitComponent;
		/// <summary>
		/// Set only by the ExitCallInfo constructor or get overload; the string-based paths leave
		/// it null.
		/// </summary>
		protected internal ExitCallInfo exitCallInfo;

		public BTExitCallPerformanceCounter(long reportingComponentID, BTPerformanceCounterType? counterType,
			IList<ComponentLink> callerChain, TransactionExitPointType? exitPointType, string exitPointName, string toComponent, AExitComponent exitComponent) : base(reportingComponentID, counterType, callerChain) {
			this.exitType = exitPointType;
			this.exitPointName = exitPointName;
			this.toComponent = toComponent;
			this.exitComponent = exitComponent;
		}

		/// <summary>
		/// Keeps an ExitCallInfo instead of a toComponent string, so toComponent stays null and the
		/// metric name counts as incomplete.
		/// </summary>
		public BTExitCallPerformanceCounter(long reportingComponentID, BTPerformanceCounterType? counterType,
			IList<ComponentLink> callerChain, TransactionExitPointType? exitPointType, string exitPointName,
			ExitCallInfo exitCallInfo, AExitComponent exitComponent) : base(reportingComponentID, counterType, callerChain) {
			this.exitType = exitPointType;
			this.exitPointName = exitPointName;
			this.exitCallInfo = exitCallInfo;
			this.exitComponent = exitComponent;
		}

		public virtual TransactionExitPointType? getExitType() {
			return exitType;
		}

		public virtual string getToComponent() {
			return toComponent;
		}

		public override bool hasIncompleteMetricName() {
			return toComponent == null;
		}

		public virtual ExitCallInfo getExitCallInfo() {
			return exitCallInfo;
		}

		public virtual string getExitPointName() {
			return exitPointName;
		}

		public override AgentRawMetricIdentifier generateMetricIdentifier(long btID) {
			string exitIdentifier = ExitComponentHelper.constructFormattedExitComponentIdentifier(exitComponent, toComponent);
			CategoryNav metricRoot = generateBTMetricRoot(btID);
			string exitTypeText;
			// Generic exit types are labelled by their configured exitPointName; all other types
			// use the enum constant's name.
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitPointName)) {
				exitTypeText = exitPointName;
			} else {
				exitTypeText = EnumHelper.getName<TransactionExitPointType>((int)exitType.Value, exitType);
			}
			metricRoot.addMetricLink("Exit Call", exitTypeText);
			metricRoot.addMetricLink("To", exitIdentifier);
			// The string form of this counter, built from the category path and the numeric
			// counter-type ID, is what becomes the returned identifier.
			PerformanceCounter performanceCounter = new PerformanceCounter(metricRoot, BTPerformanceCounterTypeHelper.getID(type));
			// The outer check avoids building the log text when trace is off; the handler reports
			// enabled again for the inner check.
			if (logger.IsTraceEnabled) {
				ILogger logger = BTExitCallPerformanceCounter.logger;
				ILogger.TraceLogInterpolatedStringHandler logInterpolatedStringHandler = new ILogger.TraceLogInterpolatedStringHandler(32, 1, logger, out bool enabled);
				if (enabled) {
					logInterpolatedStringHandler.AppendLiteral("BT Exit Call Metric Generated [");
					logInterpolatedStringHandler.AppendFormatted(performanceCounter.getStringRepresentation());
					logInterpolatedStringHandler.AppendLiteral("]");
				}
				logger.Trace(logInterpolatedStringHandler);
			}
			return MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
		}

		public override int GetHashCode() {
			int result = base.GetHashCode();
			// Standard 31-multiplier combination: each field is folded into the running value,
			// null fields contribute 0, and the enum is hashed through EnumHelper.
			result = 31 * result + EnumHelper.getHashCode((int)exitType.Value);
			result = 31 * result + (exitPointName != null ? exitPointName.GetHashCode():0);
			result = 31 * result + (toComponent != null ? toComponent.GetHashCode():0);
			result = 31 * result + (exitComponent != null ? exitComponent.GetHashCode():0);
			result = 31 * result + (exitCallInfo != null ? exitCallInfo.GetHashCode():0);
		return result;
	}
	public override bool Equals(object o) {
			if (this == o) {
				return true;
			}
			// Requires an exact type match, so a subclass instance such as the incoming variant
			// never equals a plain exit counter with the same fields.
			if (o == null || GetType() != o.GetType()) {
				return false;
			}
			if (!base.Equals(o)) {
				return false;
			}
			BTExitCallPerformanceCounter that = (BTExitCallPerformanceCounter) o;
			if (exitType != that.exitType) {
				return false;
			}
		if (!EqualsUtil.safeCompareStrings(toComponent, that.toComponent)) {
			return false;
		}
		if (!EqualsUtil.safeCompareStrings(exitPointName, that.exitPointName)) {
			return false;
		}
		if (!EqualsUtil.safeCompareObjects(exitComponent, that.exitComponent)) {
			return false;
		}
		return safeCompareExitCallInfo(exitCallInfo, that.getExitCallInfo());
	}

	private static bool safeCompareExitCallInfo(ExitCallInfo ec1, ExitCallInfo ec2) {
		// Equal when both are null, or when the first is non-null and its Equals accepts the
		// second.
		return EqualsUtil.checkBothNull(ec1, ec2) || ec1 != null && ec1.Equals(ec2);
	}

		public override string ToString() {
			return base.ToString() + "Exit To Component [" + toComponent + "] Type [" + exitType + "]";
		}

		public static BTExitCallPerformanceCounter get(long reportingComponentID, BTPerformanceCounterType? counterType, IList<ComponentLink> callerChain,
			TransactionExitPointType? exitPointType, string toComponent, AExitComponent exitComponent) {
			// Each thread has at most one parked counter; taking it clears the slot so a nested
			// get on the same thread builds a new instance instead of sharing it.
			BTExitCallPerformanceCounter counter = cache.get();
			if (counter == null) {
				// This overload always passes a null exitPointName.
				return new BTExitCallPerformanceCounter(reportingComponentID, counterType, callerChain, exitPointType, null,
					toComponent, exitComponent);
			}
			cache.set(null);
			// initialize the cached counter with the supplied args
			counter.reportingComponentID = reportingComponentID;
			counter.type = counterType;
			counter.callerChain = callerChain;
			counter.exitType = exitPointType;
			counter.toComponent = toComponent;
			counter.exitCallInfo = null;
			counter.exitComponent = exitComponent;
			return counter;
		}

		public static BTExitCallPerformanceCounter get(long reportingComponentID, BTPerformanceCounterType? counterType, IList<ComponentLink> callerChain,
			TransactionExitPointType? exitPointType, ExitCallInfo exitCallInfo, AExitComponent exitComponent) {
			// Reuses the string overload with a null toComponent, then attaches the ExitCallInfo
			// that the overload had reset to null.
			BTExitCallPerformanceCounter counter = get(reportingComponentID, counterType, callerChain, exitPointType, (string)null,
				exitComponent);
			counter.exitCallInfo = exitCallInfo;
			return counter;
		}

		public override void release() {
			// Parks this instance only when recycling is allowed, the thread slot is empty and the
			// object is exactly this class, so get never hands out subclass instances.
			if (canRecycleField && cache.get() == null && GetType() == typeof(BTExitCallPerformanceCounter)) {
				recycle();
				cache.set(this);
			}
		}

		protected internal override void recycle() {
			base.recycle();
			// exitComponent is not cleared here; both get overloads overwrite it before reuse.
			exitType = null;
			exitPointName = null;
			toComponent = null;
			exitCallInfo = null;
		}

		public virtual AExitComponent getExitComponent() {
			return exitComponent;
		}

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BTExitCallPerformanceCounter");

		/// <summary>
		/// Per-thread one-slot pool shared by get and release.
		/// </summary>
		private static ClearableThreadLocal<BTExitCallPerformanceCounter> cache =
			new ClearableThreadLocal<BTExitCallPerformanceCounter>();
	}

	/// <summary>
	/// Captures everything needed for a heap-allocations exit counter except the component ID, and
	/// builds that counter only when createAggregator is called.
	/// </summary>
	class BTExitCallPerformanceCounterHeapCreator : IHeapAllocationsAggregatorCreator {

		private BTPerformanceDataHolder btPerformanceDataHolder;

		private IList<ComponentLink> callerChain;

		private TransactionExitPointType? exitType;

		private string exitPointName;

		private ExitCallInfo exitCallInfo;

		private AExitComponent exitComponent;


		public BTExitCallPerformanceCounterHeapCreator(BTPerformanceDataHolder btPerformanceDataHolder,
			IList<ComponentLink> callerChain, TransactionExitPointType? exitType, string exitPointName,
			ExitCallInfo exitCallInfo, AExitComponent exitComponent) {
			this.btPerformanceDataHolder = btPerformanceDataHolder;
			this.callerChain = callerChain;
			this.exitType = exitType;
			this.exitPointName = exitPointName;
			this.exitCallInfo = exitCallInfo;
			this.exitComponent = exitComponent;
		}

		public virtual IMetricAggregator createAggregator() {
			// The reporting component ID is read at call time, and a freshly constructed counter
			// is used rather than a pooled one.
			return btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.HEAP_ALLOCATIONS, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
		}

	}
}
