/*
 * Debug event for business transaction detection outcomes. The constructors build a minimal
 * BusinessTransaction from a name, entry point type, id and background flag, and store it as the
 * event object. getBusinessTransactions returns that object wrapped in a one-element list.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System.Collections.Generic;
	using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	/// <summary>
	/// Agent debug for business transaction detection information.
	/// </summary>
	public class AgentDebugTransactionEvent : AgentDebugEventBase, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 6249971593884242580L;

		/// <summary>
		/// Used when the caller has no id; the four-argument constructor passes it, so such events
		/// carry id -1.
		/// </summary>
		public const int NO_ID = -1;

		public const string TRANSACTION_EXCLUDED = "transaction_excluded";
		public const string TRANSACTION_DELETED = "transaction_deleted";
		public const string TRANSACTION_REMOTE_DISCOVERY = "transaction_remote_discovery";
		public const string TRANSACTION_SLIPPED = "transaction_slipped";
		public const string TRANSACTION_FAILED_REGISTRATION = "transaction_failed_registration";
		public const string TRANSACTION_OVERFLOW = "transaction_overflow";
		public const string TRANSACTION_DISCOVERY = "transaction_discovery";
		public const string TRANSACTION_REGISTERED = "transaction_registered";

		public AgentDebugTransactionEvent(string eventType, string name, string type, bool bg) : this(eventType, name, type, bg, NO_ID)
		{
		}

		public AgentDebugTransactionEvent(string eventType, string name, string type, bool bg, long id) : base(eventType, createBusinessTransaction(name, type, id, bg))
		{
		}

		/// <summary>
		/// Sets only these four properties; every other BusinessTransaction property keeps its
		/// default.
		/// </summary>
		private static BusinessTransaction createBusinessTransaction(string name, string type, long id, bool bg)
		{
			BusinessTransaction bt = new BusinessTransaction();
			bt.setInternalName(name);
			bt.setEntryPointTypeString(type);
			bt.setId(id);
			bt.setBackground(bg);
			return bt;
		}

		public virtual ICollection<BusinessTransaction> getBusinessTransactions()
		{
			// Builds a new list on each call, so adding to or removing from the result does not
			// change the event.
			return new List<BusinessTransaction>{(BusinessTransaction) getEventObject()};
		}
	}

}
