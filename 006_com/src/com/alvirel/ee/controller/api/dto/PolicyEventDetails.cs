/*
 * Event details for a policy evaluation: the policy and incident ids, the policy name, the
 * triggered conditions, summary and description text, and an evaluation time window. An instance
 * is built empty or from name/value pairs handed to the EventDetails base, and every field
 * declared here is then filled through setters.
 */
using System;

namespace com.alvirel.ee.controller.api.dto
{
	[Serializable]
	internal class PolicyEventDetails : EventDetails
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Both ids default to 0 until set.
		/// </summary>
		private long policyId;
		private long incidentId;
		private string policyName;
		private AggregationScopeTriggeredConditions conditions;
		private string summary;
		private string description;
		/// <summary>
		/// Both window bounds default to -1 rather than 0, so an unset bound can be told apart from
		/// a real time of 0.
		/// </summary>
		private long evaluationStartTime = -1;
		private long evaluationEndTime = -1;

		public PolicyEventDetails()
		{
		}

		/// <summary>
		/// The pairs go only to the base constructor; none of this class's own fields are read from
		/// them here.
		/// </summary>
		public PolicyEventDetails(NameValuePair[] eventDetails)
                : base(eventDetails)
		{
    	}

		public virtual long getPolicyId()
		{
			return policyId;
		}

		public virtual void setPolicyId(long policyId)
		{
			this.policyId = policyId;
		}

		public virtual long getIncidentId()
		{
			return incidentId;
		}

		public virtual void setIncidentId(long incidentId)
		{
			this.incidentId = incidentId;
		}

		public virtual string getPolicyName()
		{
			return policyName;
		}

		public virtual void setPolicyName(string policyName)
		{
			this.policyName = policyName;
		}

		/// <summary>
		/// The conditions object is stored by reference, so changes to it show through this event.
		/// </summary>
		public virtual void setConditions(AggregationScopeTriggeredConditions conditions)
		{
			this.conditions = conditions;
		}

		public virtual AggregationScopeTriggeredConditions getConditions()
		{
			return conditions;
		}

        public virtual long getEvaluationStartTime()
        {
            return this.evaluationStartTime;
        }

        public virtual void setEvaluationStartTime(long evaluationStartTime)
        {
            this.evaluationStartTime = evaluationStartTime;
        }

        public virtual long getEvaluationEndTime()
        {
            return this.evaluationEndTime;
        }

        public virtual void setEvaluationEndTime(long evaluationEndTime)
        {
            this.evaluationEndTime = evaluationEndTime;
        }

		public virtual string getSummary()
		{
			return summary;
		}

		public virtual void setSummary(string summary)
		{
			this.summary = summary;
		}

		public virtual string getDescription()
		{
			return description;
		}

		public virtual void setDescription(string description)
		{
			this.description = description;
		}
	}
}
