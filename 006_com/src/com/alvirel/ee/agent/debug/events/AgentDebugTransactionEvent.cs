/*
 * Debug event whose payload is a BusinessTransaction built from the constructor arguments. The
 * type string says what happened to that transaction: excluded, deleted, discovered, registered
 * and so on. Both constructors end in the five-argument one, which builds the transaction in a
 * static helper before the base constructor runs. getBusinessTransactions later casts the payload
 * back and hands it out as a one-element list.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System;
	using Business=com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using ITransactionEntryPointType=com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType;
	
	
	/// <summary> The creation of these events will cause the agent to send information about a business transaction
	/// to the UI.  The business transaction is the event object of the event.
	/// </summary>
	[Serializable]
	public class AgentDebugTransactionEvent:AgentDebugEventBase, com.alvirel.ee.controller.api.dto.RalbevelSerializable
	{
		/// <summary>
		/// Event type values passed as eventType; the base class receives them unchanged as the
		/// event type.
		/// </summary>
		public static readonly string TRANSACTION_EXCLUDED = "EXCLUDED";
		public static readonly string TRANSACTION_DELETED = "DELETED";
		public static readonly string TRANSACTION_REMOTE_DISCOVERY = "REMOTE_DISCOVERY";
		public static readonly string TRANSACTION_SLIPPED = "SLIPPED";
		public static readonly string TRANSACTION_FAILED_REGISTRATION = "FAILED_REGISTRATION";
		public static readonly string TRANSACTION_OVERFLOW = "OVERFLOW";
		public static readonly string TRANSACTION_DISCOVERY = "DISCOVERY";
		public static readonly string TRANSACTION_REGISTERED = "REGISTERED";
		private const long serialVersionUID = 6249971593884242580L;
		
		/// <summary>
		/// Shortcut for when there is no id: uses NO_ID, so the transaction gets id -1.
		/// </summary>
		public AgentDebugTransactionEvent(string eventType, string name, ITransactionEntryPointType? type, bool bg):this(eventType, name, type, bg, NO_ID)
		{
		}
		
		/// <summary>
		/// The transaction must come from a static method because it is built inside the base
		/// constructor call, before the instance exists. Example: (TRANSACTION_DISCOVERY,
		/// "checkout", type, false) yields a transaction named "checkout" with id -1 and background
		/// false.
		/// </summary>
		public AgentDebugTransactionEvent(string eventType, string name, ITransactionEntryPointType? type, bool bg, long id):base(eventType, createBusinessTransaction(name, type, id, bg))
		{
		}
		
		/// <summary>
		/// Builds a new list on every call, holding only the payload, so adding to or removing from
		/// the result does not change the event. The cast throws if the event object is not a
		/// BusinessTransaction.
		/// </summary>
		public virtual System.Collections.Generic.ICollection<Business> getBusinessTransactions()
		{
			System.Collections.Generic.ICollection<Business> allBts = new System.Collections.Generic.List<Business>();
			allBts.Add((Business) getEventObject());
			return (System.Collections.Generic.IList<Business>) allBts;
		}
		
		private static Business createBusinessTransaction(string ename, ITransactionEntryPointType? type, long id, bool bg)
		{
			Business bt = new Business();
			bt.setInternalName(ename);
			bt.setEntryPointType(type);
			bt.setId(id);
			bt.setBackground(bg);
			return bt;
		}
		
		/// <summary>
		/// Sentinel id for a transaction with no assigned id.
		/// </summary>
		public const int NO_ID = - 1;
	}
}
