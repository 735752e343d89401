/*
 * A debug event whose event object is a string-keyed NS map. The three collection getters cast
 * that object and read business transactions from it under the keys pn.p, pn.q and pn.w. A second
 * map, the request payload, and a list of ApplicationDiagnosticData are kept in their own fields;
 * they are only set and read back, never merged into the event object.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System.Collections.Generic;
	using NS = com.alvirel.ee.util.csspecific.collections.ns<string, object>;
	using ApplicationDiagnosticData = com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using CommandConstants = com.alvirel.ee.rest.controller.request.spi.CommandConstants;

	public class AgentDebugBTRegistrationEvent : AgentDebugEventBase
	{

		/// <summary>
		/// Value of type command.
		/// </summary>
		public static readonly string REQUEST = EventType.BT.ToString() + CommandConstants.CMD_SEPARATOR + AgentDebugEventListener.DEBUG_REQUEST.ToString();

		/// <summary>
		/// Built the same way as REQUEST, from the BT event type and the command separator, so the
		/// two strings differ only in their final DEBUG_REQUEST or DEBUG_RESPONSE part.
		/// </summary>
		public static readonly string RESPONSE = EventType.BT.ToString() + CommandConstants.CMD_SEPARATOR + AgentDebugEventListener.DEBUG_RESPONSE.ToString();

		private const long serialVersionUID = 7802299396243615864L;


		/// <summary>
		/// Kept apart from the event object and null until setRequestPayload is called.
		/// </summary>
		private NS requestPayload;

		public AgentDebugBTRegistrationEvent(string type, object eventObject) : base(type, eventObject)
		{
		}

		public virtual NS getPayload()
		{
			// Every collection getter goes through this cast, so an event object of another type
			// makes all of them throw.
			return (NS) getEventObject();
		}

		public virtual ICollection<BusinessTransaction> getBusinessTransactions()
		{
			// The entry under pn.p must hold an ICollection of BusinessTransaction, or this cast
			// throws.
			return (ICollection<BusinessTransaction>) getPayload().e(com.alvirel.ee.rest.controller.request.spi.pn.p);
		}
        
		public virtual ICollection<BusinessTransaction> getUnregisteredBusinessTransactions()
		{
			return (ICollection<BusinessTransaction>) getPayload().e(com.alvirel.ee.rest.controller.request.spi.pn.q);
		}

		public virtual ICollection<BusinessTransaction> getInvalidBusinessTransactions()
		{
			return (ICollection<BusinessTransaction>) getPayload().e(com.alvirel.ee.rest.controller.request.spi.pn.w);
		}

		public virtual void setRequestPayload(NS requestPayload)
		{
			this.requestPayload = requestPayload;
		}

		public virtual NS getRequestPayload()
		{
			return requestPayload;
		}

		private com.alvirel.ee.controller.api.dto.transactionmonitor.CallerStack.v diagnosticDatas = new com.alvirel.ee.controller.api.dto.transactionmonitor.CallerStack.v();

		public virtual void setApplicationDiagnosticDatas(IList<ApplicationDiagnosticData> adds)
		{
			// Replaces the list held in the diagnosticDatas holder; the getter returns whatever
			// list was stored here last.
			this.diagnosticDatas.w = adds;
		}

		public virtual IList<ApplicationDiagnosticData> getApplicationDiagnosticDatas()
		{
			return this.diagnosticDatas.w;
		}
	}

}
