/*
 * Describes one metric of an information point: a data gatherer that reads a value from a method
 * invocation, a metric id and an optional time rollup type. deepCopy builds a fresh instance. It
 * copies the name, metric id and rollup type directly and deep-copies the gatherer config when
 * there is one. It sets no id or version.
 */
using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto
{
	using MethodInvocationDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataGathererConfig;
	using MetricTimeRollupType = com.alvirel.ee.controller.api.constants.MetricTimeRollupType;

	public class InfoPointMetricDefinition : AConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private MethodInvocationDataGathererConfig methodDataGathererConfig;
		private long metricId;
		/// <summary>
		/// Nullable, so null means no rollup type was chosen; copies carry the null through
		/// unchanged.
		/// </summary>
		private MetricTimeRollupType? metricTimeRollupType;

		public virtual InfoPointMetricDefinition deepCopy()
		{
			InfoPointMetricDefinition copy = new InfoPointMetricDefinition();
			copy.setName(getName());
			MethodInvocationDataGathererConfig method = getMethodDataGathererConfig();
			// A null gatherer config stays unset on the copy rather than throwing.
			if (method != null)
			{
				copy.setMethodDataGathererConfig(method.deepCopy());
			}
			copy.setMetricId(getMetricId());
			// The nullable enum is a value type, so the copy holds its own value and shares
			// nothing with the original.
			copy.setMetricTimeRollupType(getMetricTimeRollupType());
			return copy;
		}

		public virtual MethodInvocationDataGathererConfig getMethodDataGathererConfig()
		{
			return methodDataGathererConfig;
		}

		public virtual void setMethodDataGathererConfig(MethodInvocationDataGathererConfig methodDataGathererConfig)
		{
			this.methodDataGathererConfig = methodDataGathererConfig;
		}

		public virtual long getMetricId()
		{
			return metricId;
		}

		public virtual void setMetricId(long metricId)
		{
			this.metricId = metricId;
		}

		public virtual MetricTimeRollupType? getMetricTimeRollupType()
		{
			return metricTimeRollupType;
		}

		public virtual void setMetricTimeRollupType(MetricTimeRollupType? metricTimeRollupType)
		{
			this.metricTimeRollupType = metricTimeRollupType;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("InfoPointMetricDefinition{");
			// StringBuilder.Append(object) adds nothing for null, so a missing config prints as
			// "methodDataGathererConfig=," and a null rollup type prints as
			// "metricTimeRollupType=}".
			sb.Append("methodDataGathererConfig=").Append(methodDataGathererConfig);
			sb.Append(", metricId=").Append(metricId);
			sb.Append(", metricTimeRollupType=").Append(metricTimeRollupType);
			sb.Append('}');
			return sb.ToString();
		}
	}
}
