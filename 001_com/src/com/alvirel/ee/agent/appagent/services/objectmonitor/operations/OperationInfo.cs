/*
 * Describes one agent operation and carries the mutable state that the object content handler
 * needs between size calculations. One of three constructors sets add id, start time, duration,
 * operation id and type, and nothing changes them afterwards. The handler updates lastSize and
 * done, while the GUID, policy and logger fields have plain getters and setters. The base class
 * OperationInfoConstants supplies the concurrency limits the handler reads.
 */
using System.Linq;
using System.Text;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    public class OperationInfo : OperationInfoConstants
    {
        public enum OperationType
        {
            DEEP_SIZE, OBJECT_CONTENT_SUMMARY, OBJECT_CONTENT_DUMP, UPLOAD_LOGS, THREAD_DUMP
        }

        /// <summary>
        /// Only the constructor that takes an AppAgentOperation sets this; the other constructors
        /// leave it null.
        /// </summary>
        private AppAgentOperation _operation = null;

        private long addId;

        private long startTime;

        private long durationInMillis;

        private readonly long operationId;

        private readonly OperationType? type;

        /// <summary>
        /// Volatile so that a done flag set during one calculation is seen by a finish check
        /// running on another thread.
        /// </summary>
        private volatile bool done = false;

        /// <summary>
        /// True only for objects built by the two-argument constructor.
        /// </summary>
        public virtual bool isJustZipAndUploadLogs()
        {
            return justZipAndUploadLogs;
        }

        /// <summary>
        /// A value of -1 means no baseline size yet. The handler stores the first measured size
        /// here and compares later sizes against it.
        /// </summary>
        private long lastSize = -1;

        /// <summary>
        /// Private auto-properties reached only through the get and set methods below.
        /// </summary>
        private string loggerName { get; set; }
        private AlviRel.Log.LogLevel? previousLevel { get; set; }
        private string actionGUID { get; set; }

        private string eventGuid { get; set; }

        private string rsdGuid { get; set; }

        private string policyId { get; set; }

        private bool justZipAndUploadLogs = false;

        /// <summary>
        /// Builds a timed operation on one add id. The handler ends a summary once the current time
        /// minus startTime exceeds durationInMillis.
        /// </summary>
        public OperationInfo(long addId, long startTime,
            long durationInMillis, OperationType? type, long operationId)
        {
            this.addId = addId;
            this.startTime = startTime;
            this.durationInMillis = durationInMillis;
            this.type = type;
            this.operationId = operationId;
        }

        /// <summary>
        /// Builds the log-upload-only form. addId, startTime and durationInMillis stay 0, and
        /// justZipAndUploadLogs becomes true.
        /// </summary>
        public OperationInfo(OperationType? type, long operationId)
        {
            this.type = type;
            this.operationId = operationId;
            this.justZipAndUploadLogs = true;
        }

        /// <summary>
        /// operation must not be null, because its action GUID is read immediately. addId stays 0,
        /// and the action GUID is copied only when present.
        /// </summary>
        public OperationInfo(long startTime,
            long durationInMillis, OperationType? type, long operationId, AppAgentOperation operation)
        {
            this.startTime = startTime;
            this.durationInMillis = durationInMillis;
            this.type = type;
            this.operationId = operationId;
            this._operation = operation;
            if (operation.getActionGUID() != null)
            {
                actionGUID = operation.getActionGUID();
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

        public virtual AlviRel.Log.LogLevel? getPreviousLevel()
        {
            return previousLevel;
        }

        public virtual void setPreviousLevel(AlviRel.Log.LogLevel? previousLevel)
        {
            this.previousLevel = previousLevel;
        }



        public virtual AppAgentOperation getAppAgentOperation()
        {
            return _operation;
        }

        public virtual long getStartTime()
        {
            return startTime;
        }

        public virtual long getDurationInMillis()
        {
            return durationInMillis;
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
            return lastSize;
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
            this.lastSize = lastSize;
        }

        /// <summary>
        /// Produces text such as addId: 7 operationId: 42 operationType: OBJECT_CONTENT_DUMP, which
        /// is what the handler logs for an operation.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("addId: ").Append(addId).Append(" ");
            sb.Append("operationId: ").Append(operationId).Append(" ").Append("operationType: ").Append(type);
            return sb.ToString();
        }
    }

    /// <summary>
    /// All three limits are 5. The handler compares queue size against them with &gt;, so a queue
    /// can reach 6.
    /// </summary>
    public abstract class OperationInfoConstants
    {
        public const long MAX_CONCURRENT_DEEP_SIZE_OPERATIONS = 5;

        public const long MAX_CONCURRENT_OBJECT_CONTENT_SUMMARY_OPERATIONS = 5;

        public const long MAX_CONCURRENT_OBJECT_CONTENT_OPERATIONS = 5;
    }
}
