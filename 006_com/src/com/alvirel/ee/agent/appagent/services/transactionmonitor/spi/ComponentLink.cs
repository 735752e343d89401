/*
 * Represents a call edge from one component to another, tagged with an exit point type and
 * subtype, or a thread fork marked by a thread id with no target and no type. Every constructor
 * ends by caching the hash code, and setLatestThreadAddId recomputes it, because the thread id is
 * the only field that can change after construction. Equals compares source, target, exit type and
 * thread id, but not the subtype. getMetricSegmentLength and ToString build size estimates and
 * text from the same fields.
 */
using System;
using System.Text;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
    public class ComponentLink
    {
        private readonly String fromComponentID;
        private readonly String toComponentID;
        private Nullable<TransactionExitPointType> exitPointType;
        private readonly String exitPointSubType;
        private volatile String latestThreadAddId;
        private int integerHashCode;

        /// <summary>
        /// The subtype comes from Enumeration.getValue applied to the exit type; a null type gives
        /// a null subtype.
        /// </summary>
        public ComponentLink(String fromComponentID, String toComponentID, Nullable<TransactionExitPointType> exitPointType) {
            this.fromComponentID = fromComponentID;
            this.toComponentID = toComponentID;
            this.exitPointType = exitPointType;
            this.exitPointSubType = exitPointType==null?null:Enumeration.getValue<TransactionExitPointType>((int)exitPointType, exitPointType);


            // Cached here, so GetHashCode does no work per call.
            this.integerHashCode = computeHashCode();
        }

        public ComponentLink(String fromComponentID, String toComponentID, Nullable<TransactionExitPointType> exitPointType, String exitPointSubType) {
            this.fromComponentID = fromComponentID;
            this.toComponentID = toComponentID;
            this.exitPointType = exitPointType;
            this.exitPointSubType = exitPointSubType;

            this.integerHashCode = computeHashCode();
        }

        /// <summary>
        /// The thread id is the second argument, ahead of toComponentID, unlike the order of the
        /// fields.
        /// </summary>
        public ComponentLink(String fromComponentID, String latestThreadAddId, String toComponentID, Nullable<TransactionExitPointType> exitPointType) {
            this.fromComponentID = fromComponentID;
            this.toComponentID = toComponentID;
            this.exitPointType = exitPointType;
            this.exitPointSubType = exitPointType==null?null:Enumeration.getValue<TransactionExitPointType>((int)exitPointType, exitPointType);
            this.latestThreadAddId = latestThreadAddId;

            this.integerHashCode = computeHashCode();
        }

        public ComponentLink(String fromComponentID, String latestThreadAddId, String toComponentID, Nullable<TransactionExitPointType> exitPointType, String exitPointSubType) {
            this.fromComponentID = fromComponentID;
            this.toComponentID = toComponentID;
            this.exitPointType = exitPointType;
            this.exitPointSubType = exitPointSubType;
            this.latestThreadAddId = latestThreadAddId;

            this.integerHashCode = computeHashCode();
        }

        /// <summary>
        /// Thread-fork form: no target and no exit type, so isCapturingThreadFork returns true when
        /// the thread id is non-null.
        /// </summary>
        public ComponentLink(String fromComponentID, String latestThreadAddId) {
            this.fromComponentID = fromComponentID;
            this.toComponentID = null;
            this.exitPointType = null;
            this.exitPointSubType = null;
            this.latestThreadAddId = latestThreadAddId;

            this.integerHashCode = computeHashCode();
        }

        /// <summary>
        /// True only when a thread id is set and both toComponentID and exitPointType are null, as
        /// the two-argument constructor produces.
        /// </summary>
        public virtual bool isCapturingThreadFork()
        {
            if (this.latestThreadAddId == null)
            {
                return false;
            }
            else
            {
                if (this.toComponentID != null)
                {
                    return false;
                }
                else
                {
                    if (this.exitPointType == null)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        public virtual String getLatestThreadAddId() {
            return this.latestThreadAddId;
        }

        /// <summary>
        /// The thread id takes part in Equals and the hash, so the cached hash is recomputed;
        /// changing it while the link is a key in a hash collection would leave it in the wrong
        /// bucket.
        /// </summary>
        public virtual void setLatestThreadAddId(String latestThreadAddId) {
            this.latestThreadAddId = latestThreadAddId;
            this.integerHashCode = this.computeHashCode();
        }

        public virtual String getFromComponentID() {
            return this.fromComponentID;
        }

        public virtual String getToComponentID() {
            return this.toComponentID;
        }

        public virtual Nullable<TransactionExitPointType> getExitPointType() {
            return this.exitPointType;
        }

        public virtual String getExitPointSubType() {
            return this.exitPointSubType;
        }


        public override bool Equals(Object o) {
            if (this == o) return true;
            if (!(o is ComponentLink)) return false;
            ComponentLink that = (ComponentLink) o;
            if (!object.Equals(fromComponentID, that.getFromComponentID())) return false;
            if (!object.Equals(toComponentID, that.toComponentID)) return false;
            // Both null, or both holding the same value, count as equal; any other combination
            // makes the links differ.
            if (exitPointType == that.exitPointType) {
                //Skip Compare
            } else if (exitPointType == null || that.exitPointType == null || this.exitPointType != that.exitPointType) {
                return false;
            }

            return object.Equals(this.latestThreadAddId, that.latestThreadAddId);
        }

        public override int GetHashCode() {
            return this.integerHashCode;
        }

        /// <summary>
        /// Combines the non-null fields as result = 37 * result + hash, starting from 17; with no
        /// fields set the result stays 17.
        /// </summary>
        private int computeHashCode() {
            int result = 17;
            if (fromComponentID != null) result = 37 * result + fromComponentID.GetHashCode();
            if (exitPointType != null) result = 37 * result + Enumeration.getHashCode((int)exitPointType);
            if (toComponentID != null) result = 37 * result + toComponentID.GetHashCode();
            // This replaces rather than extends the running result, so with a thread id whose hash
            // is h the value is 37 * (37 * 17 + h) = 37 * (629 + h), whatever the other fields
            // are.
            if (latestThreadAddId != null) result = 37 * this.getPropertyHashCode();

            return result;
        }

        private int getPropertyHashCode() {
            int result = 17;

            result = 37 * result + latestThreadAddId.GetHashCode();

            return result;
        }

        /// <summary>
        /// Estimates the length of this link's text as 30 plus the lengths of its parts; for
        /// example, "A1" to "B22" with no type and no thread id gives 30 + 2 + 3 = 35.
        /// </summary>
        public virtual int getMetricSegmentLength() {
            // 30 should be good here
            int length = 30;

            length += fromComponentID.Length;
            length += (this.exitPointType == null) ? 0 : Enumeration.getValue<TransactionExitPointType>((int)exitPointType, exitPointType).Length;
            length += (toComponentID == null) ? 0 : toComponentID.Length;
            length += (latestThreadAddId == null) ? 0 : latestThreadAddId.Length;

            return length;
        }

        /// <summary>
        /// With a thread id, it prints that id after "type:" and leaves out the exit type and
        /// target.
        /// </summary>
        public override String ToString() {
            StringBuilder sb = new StringBuilder();

            sb.Append("fc Id: ").Append(fromComponentID).Append(" type: ");

            if (latestThreadAddId != null) {
                sb.Append(latestThreadAddId);
            } else {
                sb.Append(exitPointType).Append(" tc Id: ").Append(toComponentID);
            }

            return sb.ToString();
        }
    }
}
