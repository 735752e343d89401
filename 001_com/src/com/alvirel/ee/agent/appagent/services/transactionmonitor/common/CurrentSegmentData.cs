using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.collection.hppc;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// Holds information that is created or aggregated for the current segment.
    /// </summary>
    public class CurrentSegmentData
    {
        /// <summary>
        /// May be null. Together with a non-null threshold result, null here indicates a pending
        /// segment.
        /// </summary>
        private AgentBusinessTransaction businessTransaction;
        private bool @async;
        /// <summary>
        /// Nullable: null means no user experience has been assigned to this segment yet.
        /// </summary>
        private RequestUserExperience? userExperience;
        private string requestGUID;
        private IList<IRequestDataGatherer> dataGatherers;
        private ADMap<string, string> userData;
        private ICollection<IErrorObject> errors;
        private bool snapshotEnabled;
        private string threadID;
        private string threadName;
        private long localStartTime;
        /// <summary>
        /// Measured in nanoseconds, unlike the local start time, whose unit is whatever the caller
        /// supplies. Convert the units before comparing or combining the two.
        /// </summary>
        private long cpuTimeTakenNanos;
        private string summary;
        /// <summary>
        /// Passed to the constructor and never changed afterwards. When no BT is published, a null
        /// business transaction together with this result marks a pending segment.
        /// </summary>
        private ThresholdCompareResult thresholdCompareResult;
        private LongArrayList serviceEndPoints;

        /// <summary>
        /// The constructor sets only the transaction, the GUID and the threshold result. Every
        /// other member keeps its default until a setter runs: null for the references, false for
        /// the flags, 0 for the times.
        /// </summary>
        public CurrentSegmentData(AgentBusinessTransaction businessTransactions, string requestGUID, ThresholdCompareResult thresholdCompareResult)
        {
            this.businessTransaction = businessTransactions;
            this.requestGUID = requestGUID;
            this.thresholdCompareResult = thresholdCompareResult;
        }

        /// <summary>
        /// Gets the business transaction that this segment is aggregated into.
        /// </summary>
        /// <returns> The business transaction associated with the segment data. </returns>
        public virtual AgentBusinessTransaction getBusinessTransaction()
        {
            return businessTransaction;
        }

        /// <summary>
        /// If non null, indicates whether the currently aggregating segment's own total processing time or own CPU time
        /// (that of the aggregating segment itself, not that of its contributors/exits) exceeded its configuration-defined
        /// thresholds for being granted an 'interesting' business transaction (holding off on reporting, rather than
        /// immediately reporting 'normal').  Never null if the request does not have a published BT - in this case, if
        /// {@link #getBusinessTransaction()} is null, then we have a pending segment.
        /// </summary>
        /// <returns> The threshold comparison result of the segment. </returns>
        public virtual ThresholdCompareResult getThresholdCompareResult()
        {
            return thresholdCompareResult;
        }

        /// <summary>
        /// Gets the (optionally) set summary string for associated with the current segment data.
        /// </summary>
        /// <returns> The summary string associated with the current segment data </returns>
        public virtual string getSummary()
        {
            return summary;
        }

        /// <summary>
        /// Sets the (optional) summary string associated with the current segment data.
        /// </summary>
        /// <param name="summary"> The summary string associated with the current segment data. </param>
        public virtual void setSummary(string summary)
        {
            this.summary = summary;
        }

        /// <summary>
        /// Returns true of the request is processed asynchronously.
        /// </summary>
        /// <returns> True if the request is processed asynchronously. </returns>
        public virtual bool isAsync()
        {
            return this.@async;
        }

        /// <summary>
        /// Tells if the request is processed asynchronously, if <code>true</code>.
        /// </summary>
        /// <param name="async"> set to <code>true</code> if the transaction is an async type transaction </param>
        public virtual void setAsync(bool @async)
        {
            this.@async = @async;
        }

        /// <summary>
        /// Gets the user experience of the request.
        /// </summary>
        /// <returns> The user experience of the request. </returns>
        public virtual RequestUserExperience? getUserExperience()
        {
            return userExperience;
        }

        /// <summary>
        /// Sets the user experience of the request.
        /// </summary>
        /// <param name="userExperience"> The user experience of teh request. </param>
        public virtual void setUserExperience(RequestUserExperience? userExperience)
        {
            this.userExperience = userExperience;
        }

        /// <summary>
        /// Gets a unique identifier for the request.
        /// </summary>
        /// <returns> A unique identifier for the request. </returns>
        public virtual string getRequestGUID()
        {
            return requestGUID;
        }

        /// <summary>
        /// Gets the list of data gatherers associated with the request.
        /// </summary>
        /// <returns> The list of data gatherers associated with the request. </returns>
        public virtual IList<IRequestDataGatherer> getDataGatherers()
        {
            return dataGatherers;
        }

        /// <summary>
        /// Sets the list of data gatherers associated with the request.
        /// </summary>
        /// <param name="dataGatherers"> The list of data gatherers associated with the request </param>
        public virtual void setDataGatherers(IList<IRequestDataGatherer> dataGatherers)
        {
            this.dataGatherers = dataGatherers;
        }

        /// <summary>
        /// Gets an identifier of the current thread.
        /// </summary>
        /// <returns> An identifier of the current thread. </returns>
        public virtual string getThreadID()
        {
            return threadID;
        }

        /// <summary>
        /// Sets an identifier of the current thread.
        /// </summary>
        /// <param name="threadID"> An identifier of the current thread. </param>
        public virtual void setThreadID(string threadID)
        {
            this.threadID = threadID;
        }

        /// <summary>
        /// Gets the time stamp of the start of the request.
        /// </summary>
        /// <returns> The time stamp of the start of the request. </returns>
        public virtual long getLocalStartTime()
        {
            return localStartTime;
        }

        /// <summary>
        /// Sets the time stamp of the start of the request.
        /// </summary>
        /// <param name="localStartTime"> The time stamp of the start of the request </param>
        public virtual void setLocalStartTime(long localStartTime)
        {
            this.localStartTime = localStartTime;
        }

        /// <summary>
        /// Gets the total CPU time taken for the request, measured in nanoseconds.
        /// </summary>
        /// <returns> The total CPU time taken for the request in nanoseconds. </returns>
        public virtual long getCpuTimeTakenNanos()
        {
            return cpuTimeTakenNanos;
        }

        /// <summary>
        /// Sets the total CPU time taken for the request, measured in nanoseconds.
        /// </summary>
        /// <param name="cpuTimeTakenNanos"> The total CPU time taken for the request in nanoseconds. </param>
        public virtual void setCpuTimeTakenNanos(long cpuTimeTakenNanos)
        {
            this.cpuTimeTakenNanos = cpuTimeTakenNanos;
        }

        /// <summary>
        /// Gets the thread name.
        /// </summary>
        /// <returns> The thread name. </returns>
        public virtual string getThreadName()
        {
            return threadName;
        }

        /// <summary>
        /// Sets the thread name.
        /// </summary>
        /// <param name="threadName"> The thread name. </param>
        public virtual void setThreadName(string threadName)
        {
            this.threadName = threadName;
        }

        /// <summary>
        /// Gets the errors associated with the request.
        /// </summary>
        /// <returns> The errors associated with the request. </returns>
        public virtual ICollection<IErrorObject> getErrors()
        {
            return errors;
        }

        /// <summary>
        /// Sets the errors associated with the request.
        /// </summary>
        /// <param name="errors"> THe errors associated with the request </param>
        public virtual void setErrors(ICollection<IErrorObject> errors)
        {
            this.errors = errors;
        }

        /// <summary>
        /// Tells if a snapshot has been enabled for the request, so any changes can safely modify the
        /// {@link MethodCallStack}.
        /// </summary>
        /// <returns> True if the snapshot has been enabled </returns>
        public virtual bool isSnapshotEnabled()
        {
            return snapshotEnabled;
        }

        /// <summary>
        /// Enables snapshotting.
        /// </summary>
        /// <param name="snapshotEnabled"> bool for whether the <code>snapshotting</code>should be enabled </param>
        public virtual void setSnapshotEnabled(bool snapshotEnabled)
        {
            this.snapshotEnabled = snapshotEnabled;
        }

        /// <summary>
        /// Gets a map representation of the current user data for the request.
        /// </summary>
        /// <returns> A map representation of the current user data for the request. </returns>
        public virtual ADMap<string, string> getUserData()
        {
            return userData;
        }

        /// <summary>
        /// Sets a map representation of the current user data for the request.
        /// </summary>
        /// <param name="userData"> map representation of the current user data for the request </param>
        public virtual void setUserData(ADMap<string, string> userData)
        {
            this.userData = userData;
        }

        /// <summary>
        /// Gets a list of service endpoints used by the request.
        /// </summary>
        /// <returns> A list of service endpoints used by the request. </returns>
        public virtual LongArrayList getServiceEndPoints()
        {
            return serviceEndPoints;
        }

        /// <summary>
        /// Sets a list of service endpoints used by the request.
        /// </summary>
        /// <param name="serviceEndPoints"> A list of service endpoints used by the request. </param>
        public virtual void setServiceEndPoints(LongArrayList serviceEndPoints)
        {
            this.serviceEndPoints = serviceEndPoints;
        }

        /// <summary>
        /// This method is expected to be used for debugging purposes only, since it prints
        /// a lot of information about the object in a string.
        /// </summary>
        /// <returns> A string describing this object </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CurrentSegmentData");
            // Debug output only. It includes every field, so nulls print as empty text through
            // StringBuilder.
            sb.Append("{businessTransaction=").Append(businessTransaction);
            sb.Append(", async=").Append(@async);
            sb.Append(", userExperience=").Append(userExperience);
            sb.Append(", requestGUID='").Append(requestGUID).Append('\'');
            // The collections are printed through the helper so their elements are listed.
            // Appending them directly would print only the type name.
            sb.Append(", dataGatherers=").Append(CollectionHelper.collectionToString(dataGatherers));
            sb.Append(", errors=").Append(CollectionHelper.collectionToString(errors));
            sb.Append(", snapshotEnabled=").Append(snapshotEnabled);
            sb.Append(", threadID='").Append(threadID).Append('\'');
            sb.Append(", threadName='").Append(threadName).Append('\'');
            sb.Append(", localStartTime=").Append(localStartTime);
            sb.Append(", cpuTimeTakenNanos=").Append(cpuTimeTakenNanos);
            sb.Append(", summary='").Append(summary).Append('\'');
            // The endpoints are appended directly, so the text depends on the list type's own
            // ToString.
            sb.Append(", serviceEndPointIds=").Append(serviceEndPoints).Append('\'');
            sb.Append('}');
            return sb.ToString();
        }
    }

}
