namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{
    /// <summary>
    /// The identification a segment hands to the async work it announces: the segment that
    /// announced it, the server transaction both belong to and the transformation id of the
    /// announcing interceptor.
    /// </summary>
    public class SegmentOriginInfo : TransactionIdentificationContext
    {
        private readonly LocalSegmentContext parentSegment;

        private readonly int announcingId;

        public SegmentOriginInfo(LocalSegmentContext parentSegment, int transformationId, bool disableTxDetection)
            : base(parentSegment, disableTxDetection, true, parentSegment.getRequestGUIDAndCreateTicIfNotExist())
        {
            this.parentSegment = parentSegment;
            announcingId = transformationId;
        }

        public virtual LocalSegmentContext parent()
        {
            return parentSegment;
        }

        public virtual ServerTransaction txn()
        {
            return parentSegment.txn();
        }

        public virtual int getAnnouncingId()
        {
            return announcingId;
        }
    }
}
