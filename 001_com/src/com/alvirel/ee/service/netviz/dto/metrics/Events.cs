/*
 * Wraps one agent event made of a description, a detail map and the agent's severity, and
 * translates that severity into a controller NotificationSeverity name when it is read.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using NetVizAgentCommunication = netvizagent.api.configuration.NetVizAgentCommunication;

namespace com.alvirel.ee.service.netviz.dto.metrics
{

	public class Events
	{
		private string eventDescription;
		private ADMap<string, string> eventDetails;
		private NetVizAgentCommunication.EventsSeverity eventSeverity;

		public Events(string eventDescription, ADMap<string, string> eventDetails, NetVizAgentCommunication.EventsSeverity eventSeverity)
		{
			this.eventDescription = eventDescription;
			this.eventDetails = eventDetails;
			this.eventSeverity = eventSeverity;
		}

		public virtual string getEventDescription()
		{
			return eventDescription;
		}

		public virtual ADMap<string, string> getEventDetails()
		{
			return eventDetails;
		}

		/// <summary>
		/// Maps ES_INFO to INFO, ES_WARN to WARN, ES_CRIT and ES_ERR to ERROR, and any other value
		/// to INFO. It then returns the enum name as a string, so ES_CRIT yields "ERROR".
		/// </summary>
		public virtual string getEventSeverity()
		{
			NotificationSeverity? notificationSeverity;
			// Upper-casing the enum name first makes the comparisons below ignore case.
			string lowerCaseSeverity = eventSeverity.ToString().ToUpper();

			if (lowerCaseSeverity.Equals("ES_INFO"))
			{
				notificationSeverity = NotificationSeverity.INFO;
			}
			else if (lowerCaseSeverity.Equals("ES_WARN"))
			{
				notificationSeverity = NotificationSeverity.WARN;
			}
			else if (lowerCaseSeverity.Equals("ES_CRIT") || lowerCaseSeverity.Equals("ES_ERR"))
			{
				notificationSeverity = NotificationSeverity.ERROR;
			}
			else
			{
				notificationSeverity = NotificationSeverity.INFO;
			}

			return notificationSeverity.ToString();
		}
	}
}
