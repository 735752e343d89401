/*
 * A debug event for snapshot and diagnostic-session activity, whose type strings are the SNAPSHOT
 * event type plus a suffix. The full constructor puts the snapshot guid in x, the diagnostic
 * session guid in o and the business transaction in t. It keeps the snapshot type and the policy
 * text in this class, and the getters and setters read and write those same fields.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;

	public class AgentDebugSnapshotEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = 7740613761876449055L;
		public static readonly string TYPE_SNAPSHOT_STARTED = EventType.SNAPSHOT.ToString() + "_STARTED";

		/// <summary>
		/// The field name says FINISHED but the suffix is _SENT; likewise
		/// DIAGNOSTIC_SESSION_STOPPED ends in _DIAGNOSTIC_SESSION_STOP, so match on the values, not
		/// the names.
		/// </summary>
		public static readonly string TYPE_SNAPSHOT_FINISHED = EventType.SNAPSHOT.ToString() + "_SENT";

		public static readonly string TYPE_SNAPSHOT_FAILED_TO_START = EventType.SNAPSHOT.ToString() + "_FAILED_TO_START";

		/// <summary>
		/// This and SNAPSHOT_ORIG are plain strings without the SNAPSHOT prefix.
		/// </summary>
		public static readonly string SNAPSHOT_CONT = "Snapshot_Count";

		public static readonly string SNAPSHOT_ORIG = "Snapshot_Orig";

		public static readonly string DIAGNOSTIC_SESSION_STARTED = EventType.SNAPSHOT.ToString() + "_DIAGNOSTIC_SESSION_STARTED";

		public static readonly string DIAGNOSTIC_SESSION_STOPPED = EventType.SNAPSHOT.ToString() + "_DIAGNOSTIC_SESSION_STOP";

		public static readonly string SNAPSHOT_DROPPED = EventType.SNAPSHOT.ToString() + "_DROPPED";

		private string snapshotType;

		private com.alvirel.ee.controller.api.dto.memory.CacheConfiguration.aam policy = new com.alvirel.ee.controller.api.dto.memory.CacheConfiguration.aam();

		/// <summary>
		/// Leaves guid, session, transaction and type unset and passes a null event object; policy
		/// still exists because its field initializer runs for both constructors.
		/// </summary>
		public AgentDebugSnapshotEvent(string type) : base(type, null)
		{
		}

		public override string ToString()
		{
			// String concatenation turns null parts into empty text, so an event from the
			// one-argument constructor prints its labels with empty values.
			return "Name: " + t + " SNAPSHOT_ORIG:'" + x + '\'' + " DiagSessionGuid: '" + o + '\'' + " Type: '" + snapshotType + '\'' + " SnapshotPolicy:'" + policy.h + '\'' + '}';
		}

		public AgentDebugSnapshotEvent(string eventType, object eventObject, string snapshotType, string snapshotGuid, string diagSessionGuid, BusinessTransaction bt, string snapshotPolicy) : base(eventType, eventObject)
		{
			x = snapshotGuid;
			o = diagSessionGuid;
			t = bt;
			this.snapshotType = snapshotType;
			policy.h = snapshotPolicy;
		}

		public virtual BusinessTransaction getBusinessTransaction()
		{
			return t;
		}

		public virtual void setBusinessTransaction(BusinessTransaction businessTransaction)
		{
			t = businessTransaction;
		}

		public virtual string getGuid()
		{
			return x;
		}

		public virtual void setGuid(string guid)
		{
			x = guid;
		}


		public virtual string getDiagSessionGuid()
		{
			return o;
		}

		public virtual void setDiagSessionGuid(string diagSessionGuid)
		{
			o = diagSessionGuid;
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
