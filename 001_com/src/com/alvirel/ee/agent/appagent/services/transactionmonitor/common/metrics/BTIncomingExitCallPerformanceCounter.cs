/*
 * Mirrors the exit-call counter for calls arriving from another component, ending the metric path
 * in a "From" link where the parent writes "To". Construction, logging and the null-safe
 * comparisons follow the parent. Hashing and equality first run the parent's full checks and then
 * repeat the exit-field checks. The parent's release parks only objects of exactly its own class,
 * so instances of this subclass are never reused through the per-thread pool.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public class BTIncomingExitCallPerformanceCounter : BTExitCallPerformanceCounter
	{
		public BTIncomingExitCallPerformanceCounter(long reportingComponentID, BTPerformanceCounterType? counterType,
			IList<ComponentLink> callerChain, TransactionExitPointType? exitPointType, string exitPointName, string toComponent, AExitComponent exitComponent) : base(reportingComponentID, counterType, callerChain,
			exitPointType, exitPointName, toComponent, exitComponent)
		{
			// Assigns the same values the base constructor already stored.
			exitType = exitPointType;
			this.exitPointName = exitPointName;
			this.toComponent = toComponent;
			this.exitComponent = exitComponent;
		}

		public override AgentRawMetricIdentifier generateMetricIdentifier(long btID)
		{
			string exitIdentifier = ExitComponentHelper.constructFormattedExitComponentIdentifier(exitComponent, toComponent);
			CategoryNav metricRoot = generateBTMetricRoot(btID);
			string exitTypeText;
			// Generic exit types use exitPointName as the label; other types use the enum name.
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitPointName))
			{
				exitTypeText = exitPointName;
			}
			else
			{
				exitTypeText = EnumHelper.getName<TransactionExitPointType>((int)exitType.Value, exitType);
			}
			metricRoot.addMetricLink("Exit Call", exitTypeText);
			// Same identifier helper as outgoing counters, but filed under From, so an incoming
			// and an outgoing counter with identical fields yield different paths.
			metricRoot.addMetricLink("From", exitIdentifier);
			PerformanceCounter performanceCounter = new PerformanceCounter(metricRoot, BTPerformanceCounterTypeHelper.getID(type));
			if (logger.IsTraceEnabled)
			{
				ILogger logger = BTIncomingExitCallPerformanceCounter.logger;
				ILogger.TraceLogInterpolatedStringHandler logInterpolatedStringHandler = new ILogger.TraceLogInterpolatedStringHandler(43, 1, logger, out bool enabled);
				if (enabled)
				{
					logInterpolatedStringHandler.AppendLiteral("BT In comming Exit Call Metric Generated [");
					logInterpolatedStringHandler.AppendFormatted(performanceCounter.getStringRepresentation());
					logInterpolatedStringHandler.AppendLiteral("]");
				}
				logger.Trace(logInterpolatedStringHandler);
			}
			return MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
		}

		public override int GetHashCode()
		{
			// base.GetHashCode is the parent override, which already covers every exit field
			// including exitComponent; the lines below fold exitType, the two strings and
			// exitCallInfo in once more.
			int result = base.GetHashCode();
			result = 31 * result + EnumHelper.getHashCode((int)exitType.Value);
			result = 31 * result + (exitPointName != null ? exitPointName.GetHashCode() : 0);
			result = 31 * result + (toComponent != null ? toComponent.GetHashCode() : 0);
			result = 31 * result + (exitCallInfo != null ? exitCallInfo.GetHashCode() : 0);
			return result;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}
			// The parent Equals already compares every exit field, exitComponent included, because
			// its exact-type check passes for two instances of this class; the checks below repeat
			// that comparison.
			if (!base.Equals(o))
			{
				return false;
			}
			BTIncomingExitCallPerformanceCounter that = (BTIncomingExitCallPerformanceCounter)o;
			if (exitType != that.exitType)
			{
				return false;
			}
			if (!EqualsUtil.safeCompareStrings(toComponent, that.toComponent))
			{
				return false;
			}
			if (!EqualsUtil.safeCompareStrings(exitPointName, that.exitPointName))
			{
				return false;
			}

			return safeCompareExitCallInfo(exitCallInfo, that.getExitCallInfo());
		}

		private static bool safeCompareExitCallInfo(ExitCallInfo ec1, ExitCallInfo ec2)
		{
			return EqualsUtil.checkBothNull(ec1, ec2) || ec1 != null && ec1.Equals(ec2);
		}

		public override string ToString()
		{
			// Labels reportingComponentID as the target and toComponent as the source, matching
			// the From link in the metric path.
			return base.ToString() + "Exit To Component [" + reportingComponentID + "] Exit From Component [" + toComponent + "] Type [" + exitType + "]";
		}

		/// <summary>
		/// Uses a separate logger name, so trace output for incoming counters is controlled apart
		/// from outgoing ones.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.BTIncomingExitCallPerformanceCounter");
	}
}
