/*
 * Identifies an application counter by a nullable BTPerformanceCounterType alone. It builds a "BTM
 * / Application Summary" path and turns that path plus the type's ID into an
 * AgentRawMetricIdentifier. Subclasses override generateMetricRoot to place the counter elsewhere,
 * and generateMetricIdentifier picks up that override.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.enums;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{

	public class ApplicationPerformanceCounter
	{
		protected internal readonly BTPerformanceCounterType? type;

		public ApplicationPerformanceCounter(BTPerformanceCounterType? type)
		{
			this.type = type;
		}

		public virtual BTPerformanceCounterType? getType()
		{
			return type;
		}

		protected internal virtual CategoryNav generateMetricRoot()
		{
			CategoryNav root = new CategoryNav("BTM");
			root.addMetricLink("Application Summary");
			return root;
		}

		public virtual AgentRawMetricIdentifier generateMetricIdentifier()
		{
			// The root path and the type's ID form the PerformanceCounter, and its string form
			// becomes the identifier.
			PerformanceCounter pc = new PerformanceCounter(generateMetricRoot(), BTPerformanceCounterTypeHelper.getID(type));

			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Application Counter Generated [{pc}]");
			}

			return MetricCounterUtil.generateMetricIdentifier(pc.getStringRepresentation(), type);
		}

		/// <summary>
		/// Adds a Component link holding the ID and appends the type ID to the path string
		/// directly, returning a one-element array. It builds its own root, so generateMetricRoot
		/// overrides do not apply.
		/// </summary>
		public virtual AgentRawMetricIdentifier[] generateComponenetMetricIdentifier(long componentId)
		{
			CategoryNav root = new CategoryNav("BTM");
			root.addMetricLink("Application Summary");
			root.addMetricLink("Component", Convert.ToString(componentId));
			return new AgentRawMetricIdentifier[]{MetricCounterUtil.generateMetricIdentifier(root.getStringRepresentation() + BTPerformanceCounterTypeHelper.getID(type), type)};
		}

		public override int GetHashCode()
		{
			// A null type hashes to the fixed value 17, and any other type hashes through
			// EnumHelper on its integer value.
			if (!type.HasValue)
			{
				return 17;
			}
			return EnumHelper.getHashCode((int) type.Value);
		}

		public override bool Equals(object o)
		{
			// Any ApplicationPerformanceCounter, subclasses included, matches when the types are
			// equal, and two null types count as equal.
			if (!(o is ApplicationPerformanceCounter))
			{
				return false;
			}
			ApplicationPerformanceCounter that = (ApplicationPerformanceCounter) o;
			if (type != that.getType())
			{
				return false;
			}
			return true;
		}

		public override string ToString()
		{
			// type.Value throws InvalidOperationException when the type is null.
			return "Application Counter [" + EnumHelper.getName<BTPerformanceCounterType>((int) type.Value, type) + "]";
		}

		private static readonly ILogger logger = new LazyLogger("com.alvirel.ApplicationPerformanceCounter");
	}
}
