/*
 * Describes a diagnostic session event by mapping session data onto the shared fields: start time
 * to timestamp, message to summary and session id to guid. End time, sub-type and triggering
 * entity are also set.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.events
{
	internal class DiagnosticSessionEventData : AgentEventData, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private long[] businessTransactionIds;

		/// <summary>
		/// Passes an empty map as the event details, so the base builds its own empty details map
		/// rather than leaving it null.
		/// </summary>
		public DiagnosticSessionEventData(long startTimestamp, NotificationSeverity? notificationSeverity, EventType? type, string message, long[] businessTransactionIds, long endTime, string diagnosticSessionId, string subType, EntityDefinition triggeredEntity) : base(startTimestamp, notificationSeverity, type, CollectionHelper.emptySerializableMap<string, string>(), message)
		{
		setEndTime(endTime);
		setGuid(diagnosticSessionId);
		setSubType(subType);
		setTriggeredEntity(triggeredEntity);
		// Stored as passed, not copied; it is not part of Equals or GetHashCode.
		this.businessTransactionIds = businessTransactionIds;
		}

	  public DiagnosticSessionEventData()
	  {
	  }

	  public virtual long[] getBusinessTransactionIds()
		{
			return businessTransactionIds;
		}

		public virtual void setBusinessTransactionIds(long[] businessTransactionIds)
		{
			this.businessTransactionIds = businessTransactionIds;
		}
	}

}
