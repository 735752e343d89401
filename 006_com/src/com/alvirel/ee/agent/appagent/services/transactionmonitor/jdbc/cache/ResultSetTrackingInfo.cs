/*
 * Tracks one JDBC result set: its SQL detail, destination component, row count, accumulated
 * iteration time, a base value and whether a call sample was taken. Counters and the flag live in
 * backendSpecificData, while the SQL detail and component ID are kept in local fields. When a
 * statement exit call is attached, getSqlDetail and getToComponentID answer from it instead of the
 * local fields. recycle resets the object so one instance can be reused for another result set.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
    public class ResultSetTrackingInfo
    {
        private string sqlDetail;
        private string toComponentID;
        /// <summary>
        /// The result-set exit call is held here directly, separate from the statement exit call
        /// kept in backendSpecificData.q.
        /// </summary>
        private SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToRS;
        private MetricDataHolder.i backendSpecificData = new MetricDataHolder.i();


        public ResultSetTrackingInfo()
        {

        }

        public virtual bool isCallSampleTaken()
        {
            return backendSpecificData.n;
        }

        public virtual void setCallSampleTaken(bool callSampleTaken)
        {
            this.backendSpecificData.n = callSampleTaken;
        }

        public ResultSetTrackingInfo(string sqlDetail, string toComponentID)
        {
            this.sqlDetail = sqlDetail;
            this.toComponentID = toComponentID;
        }

        /// <summary>
        /// Only the statement exit call is set; SQL detail and component ID then come from it,
        /// leaving the local fields null.
        /// </summary>
        public ResultSetTrackingInfo(SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToStmt)
        {
            this.backendSpecificData.q = snapshotExitCallPartOfCGCorrespondingToStmt as SnapshotExitCall;
        }

        public virtual long getBase()
        {
            return backendSpecificData.t;
        }

        public virtual void setBase(long @base)
        {
            this.backendSpecificData.t = @base;
        }

        public virtual long getIterationTime()
        {
            return backendSpecificData.s;
        }

        public virtual void setIterationTime(long iterationTime)
        {
            this.backendSpecificData.s = iterationTime;
        }

        public virtual void addIterationTime(long elapsed)
        {
            // Adds to the running total, so 5 already recorded plus an elapsed 3 gives 8.
            this.backendSpecificData.s = this.backendSpecificData.s + elapsed;
        }

        public virtual int getRows()
        {
            return backendSpecificData.asm;
        }

        public virtual void setRows(int rows)
        {
            this.backendSpecificData.asm = rows;
        }

        public virtual void incrementRows()
        {
            // Counts one more row on each call, so after three calls starting from zero getRows
            // returns 3.
            this.backendSpecificData.asm = this.backendSpecificData.asm + 1;
        }

        public virtual string getSqlDetail()
        {
            // The statement exit call takes precedence: while it is set, a value stored by
            // setSqlDetail is kept but not returned.
            if (backendSpecificData.q != null)
            {
                return backendSpecificData.q.getDetailString();
            }
            else
            {
                return sqlDetail;
            }
        }

        public virtual void setSqlDetail(string sqlDetail)
        {
            this.sqlDetail = sqlDetail;
        }

        public virtual string getToComponentID()
        {
            // Same precedence as getSqlDetail, so setToComponentID has no visible effect while a
            // statement exit call is attached.
            if (backendSpecificData.q != null)
            {
                return backendSpecificData.q.getToComponentId();
            }
            else
            {
                return toComponentID;
            }
        }

        public virtual void setToComponentID(string toComponentID)
        {
            this.toComponentID = toComponentID;
        }

        public virtual SnapshotExitCall getSnapshotExitCallPartOfCGCorrespondingToRS()
        {
            return snapshotExitCallPartOfCGCorrespondingToRS;
        }

        public virtual void setSnapshotExitCallPartOfCGCorrespondingToRS(SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToRS)
        {
            this.snapshotExitCallPartOfCGCorrespondingToRS = snapshotExitCallPartOfCGCorrespondingToRS;
        }

        public virtual SnapshotExitCall getSnapshotExitCallPartOfCGCorrespondingToStmt()
        {
            return backendSpecificData.q;
        }

        public virtual void setSnapshotExitCallPartOfCGCorrespondingToStmt(SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToStmt)
        {
            this.backendSpecificData.q = snapshotExitCallPartOfCGCorrespondingToStmt as SnapshotExitCall;
        }

        /// <summary>
        /// Sets the two strings and both exit calls to null and base, rows and iteration time to
        /// zero, matching a freshly built instance for those fields so it can track another result
        /// set.
        /// </summary>
        public virtual void recycle()
        {
            toComponentID = null;
            sqlDetail = null;
            backendSpecificData.t = 0;
            backendSpecificData.asm = 0;
            backendSpecificData.s = 0;
            backendSpecificData.q = null;
            snapshotExitCallPartOfCGCorrespondingToRS = null;
        }

        /// <summary>
        /// Plain holder for three strings, assigned after construction through its fields.
        /// </summary>
        internal sealed class StringTriple
        {
            internal string first;
            internal string second;
            internal string third;

            internal StringTriple()
            {
            }
        }

        /// <summary>
        /// Groups a name with an array of StringMatch patterns.
        /// </summary>
        internal sealed class NamedMatches
        {
            internal string name;
            internal StringMatch[] matches;

            internal NamedMatches()
            {
            }
        }
    }
}
