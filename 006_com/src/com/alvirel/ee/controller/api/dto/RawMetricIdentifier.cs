/*
 * Identifies a metric either by a numeric id or by a name with optional time rollup, cluster
 * rollup, hole handling and agent type. Equality and hashing use the name when one is set and fall
 * back to the id otherwise, while ToString and print show the id whenever it is positive. Only the
 * id field lacks [NonSerialized], so a serializer that honors that attribute carries the id alone.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System;
	using MetricClusterRollupType = com.alvirel.ee.controller.api.constants.MetricClusterRollupType;
	using MetricHoleHandlingType = com.alvirel.ee.controller.api.constants.MetricHoleHandlingType;
	using MetricTimeRollupType = com.alvirel.ee.controller.api.constants.MetricTimeRollupType;
	using AgentType = com.alvirel.ee.controller.api.constants.AgentType;


	/// <summary>
	/// Represents the metric ID.
	/// </summary>
	public class RawMetricIdentifier:RalbevelSerializable
	{
		private const long serialVersionUID = 1L;
		private long id;
		[NonSerialized]
		private string name;
		[NonSerialized]
		private System.Nullable<MetricTimeRollupType> timeRollupType;
		[NonSerialized]
		private System.Nullable<MetricClusterRollupType> clusterRollupType;
		[NonSerialized]
		private System.Nullable<MetricHoleHandlingType> holeType;
		[NonSerialized]
		private System.Nullable<AgentType> agentType;
		[NonSerialized]
		private string liteAlertConfigId;


		public RawMetricIdentifier()
		{
		}

		/// <summary>
		/// Leaves id at 0, so an identifier built this way is matched and printed by its name.
		/// </summary>
		public RawMetricIdentifier(string name, System.Nullable<MetricTimeRollupType> timeRollupType, System.Nullable<MetricClusterRollupType> clusterRollupType, System.Nullable<MetricHoleHandlingType> holeType, System.Nullable<AgentType> agentType)
		{
			this.name = name;
			this.timeRollupType = timeRollupType;
			this.clusterRollupType = clusterRollupType;
			this.holeType = holeType;
			this.agentType = agentType;
		}
		/// <summary>
		/// Leaves name null, so Equals and GetHashCode go by this id.
		/// </summary>
		public RawMetricIdentifier(long id)
		{
			this.id = id;
		}
		/// <summary>
		/// Copies through the virtual getters and setters, so subclass overrides take part;
		/// liteAlertConfigId is not copied and stays null.
		/// </summary>
		public RawMetricIdentifier(RawMetricIdentifier source)
		{
			this.setId(source.getId());
			this.setName(source.getName());
			this.setTimeRollupType(source.getTimeRollupType());
			this.setClusterRollupType(source.getClusterRollupType());
			this.setHoleType(source.getHoleType());
			this.setAgentType(source.getAgentType());
		}

		public virtual System.Nullable<MetricHoleHandlingType> getHoleType()
		{
			return holeType;
		}

		public virtual void setHoleType(System.Nullable<MetricHoleHandlingType> holeType)
		{
			this.holeType = holeType;
		}

		public virtual System.Nullable<AgentType> getAgentType()
		{
			return agentType;
		}

		public virtual void setAgentType(System.Nullable<AgentType> agentType)
		{
			this.agentType = agentType;
		}
		/// <returns> the name. </returns>
		public virtual string getName()
		{
			return name;
		}
		/// <returns> the id. </returns>
		public virtual long getId()
		{
			return id;
		}
		/// <summary>
		/// Sets the ID.
		/// </summary>
		/// <param name="id"> the id to set. </param>
		public virtual void setId(long id)
		{
			this.id = id;
		}

		public virtual System.Nullable<MetricTimeRollupType> getTimeRollupType()
		{
			return timeRollupType;
		}
		public virtual System.Nullable<MetricClusterRollupType> getClusterRollupType()
		{
			return clusterRollupType;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}
		public virtual void setTimeRollupType(System.Nullable<MetricTimeRollupType> timeRollupType)
		{
			this.timeRollupType = timeRollupType;
		}

		public virtual void setClusterRollupType(System.Nullable<MetricClusterRollupType> clusterRollupType)
		{
			this.clusterRollupType = clusterRollupType;
		}

		public virtual string getLiteAlertConfigId()
		{
			return liteAlertConfigId;
		}

		[Obsolete]
		public virtual void setLiteAlertConfigId(string liteAlertConfigId)
		{
			this.liteAlertConfigId = liteAlertConfigId;
		}

		public override int GetHashCode()
		{
			// A named identifier hashes its name; otherwise the cast keeps the low 32 bits of id
			// in the default unchecked context, so id 5 hashes to 5.
			return name != null ? name.GetHashCode(): (int) id;
		}

		/// <summary>
		/// Names are compared when both sides have one, ids when neither has; a named identifier
		/// never equals an unnamed one, as GetHashCode requires. Any RawMetricIdentifier subclass
		/// can match.
		/// </summary>
		public override bool Equals(object o)
		{
			if (!(o is RawMetricIdentifier))
			{
				return false;
			}

			RawMetricIdentifier metricIdentifier = (RawMetricIdentifier) o;

			if (getName() != null)
			{
				if (metricIdentifier.getName() == null)
				{
					return false;
				}
				// Once both names are set the ids are ignored, so two identifiers with the same
				// name but ids 3 and 7 are equal; rollup, hole and agent settings never take part.
				return metricIdentifier.getName().Equals(getName());
			}
			return metricIdentifier.getName() == null && metricIdentifier.getId() == getId();
		}

		public override string ToString()
		{
			// An id of 0 or below picks the name form, so a default-built identifier with a null
			// name prints as Metric Name[].
			return (id > 0) ? "Metric Identifier[" + id + "]" : "Metric Name[" + name + "]";
		}

		private string printId()
		{
			return "id='" + id + "'";
		}

		private String printName()
		{
			return "name='" + name + "'";
		}

		public virtual String print()
		{
			// Makes the same choice as ToString: id 12 gives id='12', while id 0 gives the name
			// form.
			return (id > 0)?printId():printName();
		}
	}
}
