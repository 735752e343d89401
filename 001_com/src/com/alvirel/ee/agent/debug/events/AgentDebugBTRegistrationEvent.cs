/*
 * Debug event for business transaction registration whose event object is a string-keyed map.
 * Typed getters pull transaction collections out of that map by fixed keys. A request payload and
 * a list of diagnostic data travel in separate fields that only their setters fill.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System.Collections.Generic;
	using ApplicationDiagnosticData = com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using com.alvirel.ee.util.csspecific.collections;

	public class AgentDebugBTRegistrationEvent : AgentDebugEventBase
	{
		public const string REQUEST = "agent_bt_regisration_request";

		public const string RESPONSE = "agent_bt_registration_response";

		private const long serialVersionUID = 7802299396243615864L;

		/// <summary>
		/// Kept apart from the event object, which is the map that getPayload returns; it stays
		/// null until setRequestPayload is called.
		/// </summary>
		private ADMap<string, object> requestPayload;

		public AgentDebugBTRegistrationEvent(string type, object eventObject) : base(type, eventObject)
		{
		}

		/// <summary>
		/// Casts the event object to the map, so this throws if the event was built with some other
		/// object; the three collection getters below call it and depend on that cast.
		/// </summary>
		public virtual ADMap<string, object> getPayload()
		{
			return (ADMap<string, object>) getEventObject();
		}

		public virtual ICollection<BusinessTransaction> getBusinessTransactions()
		{
			return (ICollection<BusinessTransaction>) getPayload().get("business-transactions");
		}

		public virtual ICollection<BusinessTransaction> getUnregisteredBusinessTransactions()
		{
			return (ICollection<BusinessTransaction>) getPayload().get("unregistered-transactions");
		}

		public virtual ICollection<BusinessTransaction> getInvalidBusinessTransactions()
		{
			return (ICollection<BusinessTransaction>) getPayload().get("invalid-business-transactions");
		}

		public virtual void setRequestPayload(ADMap<string, object> requestPayload)
		{
			this.requestPayload = requestPayload;
		}

		public virtual ADMap<string, object> getRequestPayload()
		{
			return requestPayload;
		}

		public virtual void setApplicationDiagnosticDatas(IList<ApplicationDiagnosticData> adds)
		{
			applicationDiagnosticDatas = adds;
		}

		public virtual IList<ApplicationDiagnosticData> getApplicationDiagnosticDatas()
		{
			return applicationDiagnosticDatas;
		}

		private IList<ApplicationDiagnosticData> applicationDiagnosticDatas;
	}

}
