using com.alvirel.ee.util.csspecific.collections;
using System.IO.Compression;

namespace com.alvirel.ee.rest.controller.request
{
    using NodeResolutionInfo = com.alvirel.ee.controller.api.dto.NodeResolutionInfo;

    /// <summary>
    /// decompress always returns a new empty map whatever the input, so callers can iterate the
    /// result without a null check.
    /// </summary>
    internal class MachinesIPPortConfigHelper
    {
        internal static ADMap<long?, ADMap<long?, NodeResolutionInfo[]>> decompress(MachinesIPPortConfig machinesIPPortConfig)
        {
            return new ADHashMap<long?, ADMap<long?, NodeResolutionInfo[]>>();
        }
    }

    /// <summary>
    /// Throttles reconnect attempts once the error count passes errorCountLimit. One instance is
    /// meant to be shared, so state changes are made under a lock on the instance.
    /// </summary>
    internal class ConnectionBackOffHelper
    {
        private const int MAX_CALLS_BETWEEN_CONNECTION_ATTEMPTS_DEFAULT = 5;

        private int callsSinceLastAttempt;
        private int maxCallsBetweenAttempts;
        private int errorCountLimit;

        public ConnectionBackOffHelper()
        {
            maxCallsBetweenAttempts = MAX_CALLS_BETWEEN_CONNECTION_ATTEMPTS_DEFAULT;
            errorCountLimit = AControllerRequest.ERROR_COUNT_LIMIT;
        }

        /// <summary>
        /// No range check is made here. With maxCallsBetweenAttempts at zero or below, the second
        /// test in isRequestOverConnectionLimit always passes, so no call is ever skipped.
        /// </summary>
        public ConnectionBackOffHelper(int maxCallsBetweenAttempts, int errorCountLimit)
        {
            this.maxCallsBetweenAttempts = maxCallsBetweenAttempts;
            this.errorCountLimit = errorCountLimit;
        }

        /*
        * True-> if you should skip the call
        * False-> if you should go ahead with the calls
        */

        public virtual bool isRequestOverConnectionLimit(int errorCount)
        {
            // Every call counts, including the ones that are then allowed, and an allowed call
            // resets the count to zero.
            lock (this)
            {
                //Increment the call count since last attempt
                callsSinceLastAttempt++;

                //Allow when error count is less than or equal to connection limit
                if (errorCount <= errorCountLimit)
                {
                    callsSinceLastAttempt = 0;
                    return false;
                }

                //Check if sufficient number of calls have elapsed since last attempt.
                if ((errorCount - errorCountLimit) <= callsSinceLastAttempt || callsSinceLastAttempt >= maxCallsBetweenAttempts)
                {
                    // The wait grows with the excess errors but is capped. With limit 3 and max 5,
                    // errorCount 5 allows every second call, and errorCount 20 allows every fifth
                    // call.
                    callsSinceLastAttempt = 0;
                    return false;
                }

                //Not allowed to call as the error count is greater than connection error count
                //and we have not waited for sufficient number of times.
                return true;
            }
        }
    }

    /// <summary>
    /// Where the nodes of the other tiers can be reached, as the controller sends it with the app
    /// agent configuration: per component, the resolution info of each node and of each unresolved
    /// backend.
    /// </summary>
    public class MachinesIPPortConfig
    {
        private long timestamp;
        private long applicationId;
        private long currentNodeComponentId;
        private string nodeName;
        private string nodeUniqueLocalId;
        private ADMap<long?, ADMap<long?, NodeResolutionInfo[]>> componentIdVsNodeIdVsResolutionInfo = new ADHashMap<long?, ADMap<long?, NodeResolutionInfo[]>>();
        private ADMap<long?, ADMap<long?, NodeResolutionInfo[]>> componentIdVsUnresolvedIdVsResolutionInfo = new ADHashMap<long?, ADMap<long?, NodeResolutionInfo[]>>();

        public virtual long getTimestamp()
        {
            return timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual void setApplicationId(long applicationId)
        {
            this.applicationId = applicationId;
        }

        public virtual void setCurrentNodeComponentId(long currentNodeComponentId)
        {
            this.currentNodeComponentId = currentNodeComponentId;
        }

        public virtual void setNodeName(string nodeName)
        {
            this.nodeName = nodeName;
        }

        public virtual void setNodeUniqueLocalId(string nodeUniqueLocalId)
        {
            this.nodeUniqueLocalId = nodeUniqueLocalId;
        }

        public virtual void setComponentIdVsNodeIdVsResolutionInfo(ADMap<long?, ADMap<long?, NodeResolutionInfo[]>> componentIdVsNodeIdVsResolutionInfo)
        {
            this.componentIdVsNodeIdVsResolutionInfo = componentIdVsNodeIdVsResolutionInfo;
        }

        public virtual ADMap<long?, ADMap<long?, NodeResolutionInfo[]>> getComponentIdVsUnresolvedIdVsResolutionInfo()
        {
            return componentIdVsUnresolvedIdVsResolutionInfo;
        }

        public virtual void setComponentIdVsUnresolvedIdVsResolutionInfo(ADMap<long?, ADMap<long?, NodeResolutionInfo[]>> componentIdVsUnresolvedIdVsResolutionInfo)
        {
            this.componentIdVsUnresolvedIdVsResolutionInfo = componentIdVsUnresolvedIdVsResolutionInfo;
        }
    }
}
