/*
 * Holds the state of one operation: its id, type, add id, start time, duration, last size,
 * completion flag, logger name and level, and several GUIDs. Start time and last size live in an
 * event builder rather than in fields of their own, so their getters and setters go through that
 * builder. Duration, action GUID, RSD GUID, policy id and previous level are not declared here, so
 * they come from the base class. There are three constructors: a timed operation with an add id, a
 * log zip-and-upload, and one built from an AppAgentOperation.
 */
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
	public class OperationInfo : OperationInfoConstants
	{
		public enum OperationType
		{
			DEEP_SIZE,
			OBJECT_CONTENT_SUMMARY,
			OBJECT_CONTENT_DUMP,
			UPLOAD_LOGS,
			THREAD_DUMP
		}

		private AppAgentOperation operation;

		private long addId;

		private readonly long operationId;
		private readonly OperationType? type;

		/// <summary>
		/// Marked volatile so a setDone call made on one thread is seen by isDone on another thread
		/// without locking.
		/// </summary>
		private volatile bool done;

		private string loggerName;

		private string eventGuid;

		private bool uploadLogsStarted;

		/// <summary>
		/// Each instance owns its builder, which keeps startTime and lastSizeKilo for getStartTime,
		/// getLastSize and setLastSize.
		/// </summary>
		private TransientEventChannel.AppAgentEventBuilder eventBuilder = new TransientEventChannel.AppAgentEventBuilder();

		/// <summary>
		/// True only for instances made by the two-argument constructor; the other constructors
		/// leave it false.
		/// </summary>
		public virtual bool isJustZipAndUploadLogs()
		{
			return uploadLogsStarted;
		}

		public OperationInfo(long addId, long startTime, long durationInMillis, OperationType? type, long operationId) : base()
		{
			// -1 means no size has been recorded yet, and getLastSize returns it until setLastSize
			// runs; every constructor sets it.
			eventBuilder.lastSizeKilo = -1;
			this.addId = addId;
			eventBuilder.startTime = startTime;
			this.durationInMillis = durationInMillis;
			this.type = type;
			this.operationId = operationId;
		}

		/// <summary>
		/// Leaves the add id, start time and duration at zero and the operation null.
		/// </summary>
		public OperationInfo(OperationType? type, long operationId) : base()
		{
			eventBuilder.lastSizeKilo = -1;
			this.type = type;
			this.operationId = operationId;
			uploadLogsStarted = true;
		}

		/// <summary>
		/// The operation must not be null, because its action GUID is read; a null action GUID
		/// leaves the inherited actionGUID unchanged.
		/// </summary>
		public OperationInfo(long startTime, long durationInMillis, OperationType? type, long operationId, AppAgentOperation operation) : base()
		{
			eventBuilder.lastSizeKilo = -1;
			eventBuilder.startTime = startTime;
			this.durationInMillis = durationInMillis;
			this.type = type;
			this.operationId = operationId;
			this.operation = operation;
			if (operation.getActionGUID() != null)
			{
				this.actionGUID = operation.getActionGUID();
			}
		}

		public virtual string getActionGUID()
		{
			return actionGUID;
		}

		public virtual void setActionGUID(string actionGUID)
		{
			this.actionGUID = actionGUID;
		}

		public virtual string getEventGuid()
		{
			return eventGuid;
		}

		public virtual void setEventGuid(string eventGuid)
		{
			this.eventGuid = eventGuid;
		}

		public virtual string getRsdGuid()
		{
			return rsdGuid;
		}

		public virtual void setRsdGuid(string rsdGuid)
		{
			this.rsdGuid = rsdGuid;
		}

		public virtual string getPolicyId()
		{
			return policyId;
		}

		public virtual void setPolicyId(string policyId)
		{
			this.policyId = policyId;
		}

		public virtual string getLoggerName()
		{
			return loggerName;
		}

		public virtual void setLoggerName(string loggerName)
		{
			this.loggerName = loggerName;
		}

		public virtual Level getPreviousLevel()
		{
			return this.previousLevel;
		}

		public virtual void setPreviousLevel(Level previousLevel)
		{
			this.previousLevel = previousLevel;
		}

		public virtual AppAgentOperation getAppAgentOperation()
		{
			return operation;
		}

		public virtual long getStartTime()
		{
			return eventBuilder.startTime;
		}

		public virtual long getDurationInMillis()
		{
			return this.durationInMillis;
		}

		public virtual long getAddId()
		{
			return addId;
		}

		public virtual long getOperationId()
		{
			return operationId;
		}

		public virtual OperationType? getType()
		{
			return type;
		}

		public virtual long getLastSize()
		{
			return eventBuilder.lastSizeKilo;
		}

		public virtual bool isDone()
		{
			return done;
		}

		public virtual void setDone(bool done)
		{
			this.done = done;
		}

		public virtual void setLastSize(long lastSize)
		{
			this.eventBuilder.lastSizeKilo = lastSize;
		}

		public override string ToString()
		{
			System.Text.StringBuilder sbuf = new System.Text.StringBuilder();
			// A null type appends nothing after "type=", so the text ends there.
			sbuf.Append("OperationInfo{addId=").Append(addId).Append(", operationId=").Append(operationId).Append(", type=").Append((object)type);
			return sbuf.ToString();
		}
	}
}
