/*
 * Holds the descriptive and timing fields of one process snapshot as a serializable bean, with a
 * getter and a setter for each field and no logic of its own. The setters store whatever they
 * receive, so range rules are enforced elsewhere: ProcessSnapshotData.validate rejects a negative
 * local start time, a negative CPU time, and any negative time taken other than -1. Fields that
 * are never set keep their defaults of false, 0 or null.
 */
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public class ProcessSnapshotDataSummary : RalbevelSerializable, Serializable
    {
        /// <summary>
        /// These are independent flags that each default to false; setting one does not change the
        /// other.
        /// </summary>
        private bool hasDeepDiveData;
        private bool hasDeepDiveAllocationData;
        private const long serialVersionUID = 1L;

        /// <summary>
        /// This is an int, unlike the long CPU time, so it cannot hold more than int.MaxValue,
        /// which is 2,147,483,647 ms or about 24.8 days. ProcessSnapshotData.validate accepts -1
        /// here and rejects every other negative value.
        /// </summary>
        private int timeTakenInMilliSecs;

        /// <summary>
        /// Must be zero or more to pass ProcessSnapshotData.validate.
        /// </summary>
        private long cpuTimeTakenInMilliSecs;

        /// <summary>
        /// String and string are the same type in C#, so the mixed spellings in this class make no
        /// difference.
        /// </summary>
        private String summary;

        /// <summary>
        /// id, snapshotRequestID and localID are separate fields that no setter keeps in step;
        /// localID is an int, while the other two are long.
        /// </summary>
        private long id;

        private bool archived;

        private String requestGUID;

        private long snapshotRequestID;

        private long applicationId;

        private long applicationComponentId;

        private long applicationComponentNodeId;

        /// <summary>
        /// ProcessSnapshotData.validate throws for any value below 0 here; serverStartTime, next to
        /// it, has no such check.
        /// </summary>
        private long localStartTime;

        private long serverStartTime;

        private int localID;

        /// <summary>
        /// The setter keeps the caller's array reference, so later changes to that array show
        /// through getUserComments; the field is null until set.
        /// </summary>
        private UserComment[] userComments;

        private string asyncActivity;

        public virtual long getId()
        {
            return id;
        }

        public virtual void setId(long id)
        {
            this.id = id;
        }

        public virtual UserComment[] getUserComments()
        {
            return userComments;
        }

        public virtual void setUserComments(UserComment[] userComments)
        {
            this.userComments = userComments;
        }

        public virtual bool isArchived()
        {
            return archived;
        }

        public virtual void setArchived(bool archived)
        {
            this.archived = archived;
        }

        public virtual string getRequestGUID()
        {
            return requestGUID;
        }

        public virtual void setRequestGUID(String requestGUID)
        {
            this.requestGUID = requestGUID;
        }

        public virtual long getSnapshotRequestID()
        {
            return snapshotRequestID;
        }

        public virtual void setSnapshotRequestID(long snapshotRequestID)
        {
            this.snapshotRequestID = snapshotRequestID;
        }

        public virtual long getApplicationId()
        {
            return applicationId;
        }

        public virtual void setApplicationId(long applicationId)
        {
            this.applicationId = applicationId;
        }

        public virtual long getApplicationComponentId()
        {
            return applicationComponentId;
        }

        public virtual void setApplicationComponentId(long applicationComponentId)
        {
            this.applicationComponentId = applicationComponentId;
        }

        public virtual long getApplicationComponentNodeId()
        {
            return applicationComponentNodeId;
        }

        public virtual void setApplicationComponentNodeId(long applicationComponentNodeId)
        {
            this.applicationComponentNodeId = applicationComponentNodeId;
        }

        public virtual long getLocalStartTime()
        {
            return localStartTime;
        }

        public virtual void setLocalStartTime(long localStartTime)
        {
            this.localStartTime = localStartTime;
        }

        public virtual long getServerStartTime()
        {
            return serverStartTime;
        }

        public virtual void setServerStartTime(long serverStartTime)
        {
            this.serverStartTime = serverStartTime;
        }

        public virtual int getLocalID()
        {
            return localID;
        }

        public virtual void setLocalID(int localID)
        {
            this.localID = localID;
        }

        public virtual bool isHasDeepDiveData()
        {
            return hasDeepDiveData;
        }

        public virtual void setHasDeepDiveData(bool hasDeepDiveData)
        {
            this.hasDeepDiveData = hasDeepDiveData;
        }

        public virtual bool isHasDeepDiveAllocationData()
        {
            return hasDeepDiveAllocationData;
        }

        public virtual void setHasDeepDiveAllocationData(bool hasDeepDiveAllocationData)
        {
            this.hasDeepDiveAllocationData = hasDeepDiveAllocationData;
        }

        public virtual int getTimeTakenInMilliSecs()
        {
            return timeTakenInMilliSecs;
        }

        public virtual void setTimeTakenInMilliSecs(int timeTakenInMilliSecs)
        {
            this.timeTakenInMilliSecs = timeTakenInMilliSecs;
        }

        public virtual long getCpuTimeTakenInMilliSecs()
        {
            return cpuTimeTakenInMilliSecs;
        }

        public virtual void setCpuTimeTakenInMilliSecs(long cpuTimeTakenInMilliSecs)
        {
            this.cpuTimeTakenInMilliSecs = cpuTimeTakenInMilliSecs;
        }

        public virtual string getSummary()
        {
            return summary;
        }

        public virtual void setSummary(string summary)
        {
            this.summary = summary;
        }

        public virtual string getAsyncActivity()
        {
            return asyncActivity;
        }

        /// <summary>
        /// The parameter is named value, unlike in the other setters, but it is stored the same way
        /// with no check.
        /// </summary>
        public virtual void setAsyncActivity(string value)
        {
            this.asyncActivity = value;
        }
    }
}
