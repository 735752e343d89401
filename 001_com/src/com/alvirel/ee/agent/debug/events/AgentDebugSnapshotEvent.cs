/*
 * Debug event that describes a transaction snapshot. The event type tells what happened: started,
 * finished, failed to start, dropped, or a diagnostic session start or stop. Fields carry the
 * business transaction, the snapshot and diagnostic session ids, the snapshot type and the
 * snapshot policy.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;

	public class AgentDebugSnapshotEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = 7740613761876449055L;

		public const string TYPE_SNAPSHOT_STARTED = "snapshot_started";

		public const string TYPE_SNAPSHOT_FINISHED = "snapshot_object";

		public const string TYPE_SNAPSHOT_FAILED_TO_START = "snapshot_failed_to_start";

		/// <summary>
		/// Originating and continuing are the two kinds described on the snapshotType field, as
		/// opposed to the event type constants above.
		/// </summary>
		public const string SNAPSHOT_CONT = "continuing";

		public const string SNAPSHOT_ORIG = "originating";

		public const string DIAGNOSTIC_SESSION_STARTED = "diagnostic_session_started";

		public const string DIAGNOSTIC_SESSION_STOPPED = "diagnostic_session_stopped";

		public const string SNAPSHOT_DROPPED = "snapshot_dropped";

		private BusinessTransaction businessTransaction;
		private string guid;
		private string diagSessionGuid;

		/// <summary>
		/// Type of the snapshot, whether it is the start of a snapshot, or a part of the snapshot call flow
		/// </summary>
		private string snapshotType;

		/// <summary>
		/// Snapshot policy of whether the snapshot is an outlier snapshot or a regular snapshot at the BT level.
		/// </summary>
		private string snapshotPolicy;

		/// <summary>
		/// Leaves the event object and every field null; ToString then shows the business
		/// transaction as empty text and each other field as ''.
		/// </summary>
		public AgentDebugSnapshotEvent(string type) : base(type, null)
		{
		}

		public override string ToString()
		{
			// businessTransaction is checked for null because calling ToString on null would
			// throw; the string fields need no check because concatenation turns null into empty
			// text.
			return "AgentDebugSnapshotEvent{" + "businessTransaction=" + (businessTransaction == null?"":businessTransaction.ToString()) + ", guid='" + guid + '\'' + ", diagSessionGuid='" + diagSessionGuid + '\'' + ", snapshotType='" + snapshotType + '\'' + ", snapshotPolicy='" + snapshotPolicy + '\'' + '}';
		}

		/// <summary>
		/// The argument order differs from the field order: snapshotType comes before the two
		/// guids, and the policy comes last.
		/// </summary>
		public AgentDebugSnapshotEvent(string eventType, object eventObject, string snapshotType, string snapshotGuid, string diagSessionGuid, BusinessTransaction bt, string snapshotPolicy) : base(eventType, eventObject)
		{
			this.guid = snapshotGuid;
			this.diagSessionGuid = diagSessionGuid;
			this.businessTransaction = bt;
			this.snapshotType = snapshotType;
			this.snapshotPolicy = snapshotPolicy;
		}

		public virtual BusinessTransaction getBusinessTransaction()
		{
			return businessTransaction;
		}

		public virtual void setBusinessTransaction(BusinessTransaction businessTransaction)
		{
			this.businessTransaction = businessTransaction;
		}

		public virtual string getGuid()
		{
			return guid;
		}

		public virtual void setGuid(string guid)
		{
			this.guid = guid;
		}

		public virtual string getDiagSessionGuid()
		{
			return diagSessionGuid;
		}

		public virtual void setDiagSessionGuid(string diagSessionGuid)
		{
			this.diagSessionGuid = diagSessionGuid;
		}

		public virtual string getSnapshotType()
		{
			return snapshotType;
		}

		public virtual void setSnapshotType(string snapshotType)
		{
			this.snapshotType = snapshotType;
		}
	}

}
