/*
 * Holds a request for a process snapshot on one node: the node ID, a capture length in seconds and
 * a timestamp, each in a plain field behind a get/set pair, with no checks on any value.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class ProcessSnapshotNodeRequest : APersistentObject
    {
        private const long serialVersionUID = 1L;
        private int captureTimeInSeconds;
        private long nodeId;
        private long timestamp;

        public virtual long getNodeId()
        {
            return nodeId;
        }

        public virtual void setNodeId(long nodeId)
        {
            this.nodeId = nodeId;
        }

        public virtual int getCaptureTimeInSeconds()
        {
            return captureTimeInSeconds;
        }

        public virtual void setCaptureTimeInSeconds(int captureTimeInSeconds)
        {
            this.captureTimeInSeconds = captureTimeInSeconds;
        }

        public virtual long getTimestamp()
        {
            return timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        /// <summary>
        /// Returns an instance whose capture time is 0, the same as an unset int; node ID and
        /// timestamp also stay 0.
        /// </summary>
        public static ProcessSnapshotNodeRequest getDefaultValue()
        {
            ProcessSnapshotNodeRequest processSnapshotNodeRequest = new ProcessSnapshotNodeRequest();
            processSnapshotNodeRequest.setCaptureTimeInSeconds(0);
            return processSnapshotNodeRequest;
        }
    }
}
