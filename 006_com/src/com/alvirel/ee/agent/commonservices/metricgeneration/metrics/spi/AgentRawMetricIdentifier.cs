/*
 * Identifies one agent metric by a sanitized name, its aggregator type, and its rollup and
 * hole-handling settings, plus a numeric id. The id starts at 0 and is assigned later through
 * setId. Equality matches on a shared nonzero id first and falls back to the name, while the hash
 * is fixed from the name at construction. toDTO copies the identity fields into the controller's
 * RawMetricIdentifier.
 */
using System;
using System.Text;
using RawMetricIdentifier = com.alvirel.ee.controller.api.dto.RawMetricIdentifier;
using MetricClusterRollupType = com.alvirel.ee.controller.api.constants.MetricClusterRollupType;
using MetricHoleHandlingType = com.alvirel.ee.controller.api.constants.MetricHoleHandlingType;
using MetricTimeRollupType = com.alvirel.ee.controller.api.constants.MetricTimeRollupType;
using IAgentVolatileLong = com.alvirel.ee.util.spi.IAgentVolatileLong;
using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{

	/// <summary>
	/// This class uniquely identifies a performance metric collected by an agent. Together with a RawMetricValue it forms
	/// an AgentRawMetricData, where it acts as the identifier of the data.
	/// </summary>
	public class AgentRawMetricIdentifier
	{

		private IAgentVolatileLong id;
		private readonly string name;
		private readonly MetricTimeRollupType?timeRollupType;
		private readonly MetricClusterRollupType?clusterRollupType;
		private readonly MetricHoleHandlingType? holeType;
		private readonly int hashValue;
		private MetricAggregatorType? metricAggregatorType;
		private readonly string liteAlertConfigId;


		public AgentRawMetricIdentifier(string name, MetricAggregatorType? aggregatorType, MetricTimeRollupType? timeRollupType, MetricClusterRollupType? clusterRollupType, MetricHoleHandlingType? holeType) : this(name, aggregatorType, timeRollupType, clusterRollupType, null, holeType)
		{
		}

		/// <summary>
		/// As above, with the lite alert configuration id that toDTO hands on (may be null).
		/// </summary>
		public AgentRawMetricIdentifier(string name, MetricAggregatorType? aggregatorType, MetricTimeRollupType? timeRollupType, MetricClusterRollupType? clusterRollupType, string liteAlertConfigId, MetricHoleHandlingType? holeType)
		{
			// Name and aggregator type are required; the rollup types, hole type and lite alert id
			// may be null.
			if (name == null)
			{
				throw new System.ArgumentException("Name cannot be null");
			}

			if (aggregatorType == null)
			{
				throw new System.ArgumentException("Aggregator type cannot be null");
			}
			// Characters rejected by XMLParseUtility.isValidChar are dropped, so a name made only
			// of such characters becomes empty.
			this.name = sanitizeName(name);
			this.metricAggregatorType = aggregatorType;
			this.timeRollupType = timeRollupType;
			this.clusterRollupType = clusterRollupType;
			this.holeType = holeType;
			this.liteAlertConfigId = liteAlertConfigId;
			this.id = new com.alvirel.ee.util.csspecific.atomic.AgentVolatileLongImpl(0);
			// Computed from the name argument as passed, before sanitizing, and never changed
			// afterwards, even after setId.
			hashValue = name.GetHashCode();
		}

		/// <summary>
		///  Removes the characters that are not valid XML characters from the metric name.
		/// </summary>
		/// <param name="name"> </param>
		/// <returns> sanitized name </returns>
		private string sanitizeName(string name)
		{
			StringBuilder buf = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (XMLParseUtility.isValidChar(c))
				{
					buf.Append(c);
				}
			}
			return buf.ToString();
		}

		public virtual MetricHoleHandlingType? getHoleType()
		{
			return holeType;
		}

		public virtual long getId()
		{
			return id.get();
		}

		public virtual void setId(long idVal)
		{
			this.id.set(idVal);
		}

		public virtual MetricTimeRollupType? getTimeRollupType()
		{
			return timeRollupType;
		}

		public virtual MetricClusterRollupType? getClusterRollupType()
		{
			return clusterRollupType;
		}

		public virtual MetricAggregatorType? getMetricAggregatorType()
		{
			return metricAggregatorType;
		}

		/// <summary>
		/// Used by RawMetrics when merging duplicates, to copy a non-null aggregator type onto an
		/// identifier that lacks one.
		/// </summary>
		[Obsolete]
		public virtual void setMetricAggregatorType(MetricAggregatorType? aggregatorType)
		{
			this.metricAggregatorType = aggregatorType;
		}

		public virtual string getName()
		{
			return name;
		}

		public override int GetHashCode()
		{
			return hashValue;
		}

		public override bool Equals(object o)
		{
			if (!(o is AgentRawMetricIdentifier))
			{
				return false;
			}

			AgentRawMetricIdentifier that = (AgentRawMetricIdentifier) o;

			// Example: two identifiers with id 7 are equal whatever their names; with id 0 on this
			// side, only the sanitized names decide.
			if (this.id.get() != 0 && that.id.get() == this.id.get())
			{
				return true;
			}

			return that.name.Equals(this.name);
		}

		public override string ToString()
		{
			return "Metric Identifier[" + name + "]" + " ID[" + id + "]";
		}

		public virtual RawMetricIdentifier toDTO()
		{
			// The aggregator type is not among the fields copied into the DTO, and the id is read
			// once at this point.
			RawMetricIdentifier dto = new RawMetricIdentifier();
			dto.setName(name);
			dto.setClusterRollupType(clusterRollupType);
			dto.setHoleType(holeType);
			dto.setId(id.get());
			dto.setTimeRollupType(timeRollupType);
			dto.setLiteAlertConfigId(liteAlertConfigId);

			return dto;
		}

	}

}
