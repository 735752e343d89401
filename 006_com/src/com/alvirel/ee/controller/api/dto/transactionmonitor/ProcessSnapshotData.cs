/*
 * Bundles one process snapshot: per-entry call figures, the call graph and allocation graph
 * payloads, name/value transaction properties, and a summary object. A new instance starts with an
 * empty property array and a fresh summary, so countProps and validate can run before any setter
 * is called. validate reads only the summary's timing fields, and the two counting helpers just
 * report array lengths.
 */
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public class ProcessSnapshotData : RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;

        private ProcessSnapshotBTCalls[] btCalls;

        private ProcessCallGraphData snapshotData;

        private ProcessAllocationGraphData allocationData;

        private NameValuePair[] transactionProperties;

        /// <summary>
        /// Created up front so that validate and getProcessSnapshotDataSummary do not meet null,
        /// unless a caller passes null to the setter.
        /// </summary>
        internal ProcessSnapshotDataSummary processSnapshotDataSummary = new ProcessSnapshotDataSummary();

        public ProcessSnapshotData()
        {
            // Uses the shared empty array rather than null, because countProps reads Length
            // without a null check.
            transactionProperties = NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
        }

        public virtual ProcessCallGraphData getSnapshotData()
        {
            return snapshotData;
        }

        public virtual void setSnapshotData(ProcessCallGraphData snapshotData)
        {
            this.snapshotData = snapshotData;
        }

        public virtual NameValuePair[] getTransactionProperties()
        {
            return transactionProperties;
        }

        public virtual void setTransactionProperties(NameValuePair[] transactionProperties)
        {
            this.transactionProperties = transactionProperties;
        }

        public virtual ProcessSnapshotBTCalls[] getBtCalls()
        {
            return btCalls;
        }

        public virtual void setBtCalls(ProcessSnapshotBTCalls[] btCalls)
        {
            this.btCalls = btCalls;
        }

        public virtual ProcessSnapshotDataSummary getProcessSnapshotDataSummary()
        {
            return processSnapshotDataSummary;
        }

        public virtual void setProcessSnapshotDataSummary(ProcessSnapshotDataSummary processSnapshotDataSummary)
        {
            this.processSnapshotDataSummary = processSnapshotDataSummary;
        }

        public virtual ProcessAllocationGraphData getAllocationData()
        {
            return allocationData;
        }

        public virtual void setAllocationData(ProcessAllocationGraphData allocationData)
        {
            this.allocationData = allocationData;
        }

        public virtual void validate()
        {
            // -1 is the only negative value allowed for time taken: -1 passes, while -2 or -500
            // throws. The checks run in order, and the first one that fails stops validation.
            if (processSnapshotDataSummary.getTimeTakenInMilliSecs() < 0 && processSnapshotDataSummary.getTimeTakenInMilliSecs() != (-1))
            {
                throw new ArgumentException("Negative value for 'timeTakenInMillis' for Request Data ");
            }
            // Unlike time taken, no special value is allowed here or for CPU time; anything below
            // zero throws, and 0 passes.
            if (processSnapshotDataSummary.getLocalStartTime() < 0L)
            {
                throw new ArgumentException("Negative value for 'localstarttime' for Reqest Data");
            }
            if (processSnapshotDataSummary.getCpuTimeTakenInMilliSecs() < 0L)
            {
                throw new ArgumentException("Negative value for 'CpuTimeTakenInMilliSecs' for Request Data");
            }
        }

        public virtual int countProps()
        {
            return transactionProperties.Length;
        }

        public virtual int countBtCalls()
        {
            // btCalls starts as null, so an instance whose entries were never set reports 0
            // instead of throwing.
            if (btCalls == null)
            {
                return 0;
            }
            return btCalls.Length;
        }
    }
}
