/*
 * Holds the mutable state for one tracked result set. This includes the last call's start time,
 * the summed iteration time, the row count, whether a call sample was taken, and the SQL and
 * target component. It can also hold two snapshot exit calls: one for the statement and one for
 * the iteration. Instances are pooled, and recycle returns one to its default state.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	 public class ResultSetTrackingInfo
	{
		/// <summary>
		/// Clock time from the latest onNextBegin. Per-call durations are measured from it, and it
		/// is also written out as a start-time value.
		/// </summary>
		private long @base = 0; 
		private long iterationTime = 0;
		private int rows = 0;
		/// <summary>
		/// Once true, onNextEnd stops trying to take a sample for this result set.
		/// </summary>
		private bool callSampleTaken = false;
    	
		private string sqlDetail;
		private string toComponentID;

		/// <summary>
		/// When set, this exit call's detail string and component ID take precedence over the plain
		/// sqlDetail and toComponentID fields.
		/// </summary>
		private SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToStmt;
		private SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToRS;

		public ResultSetTrackingInfo()
		{
		}

		public virtual bool isCallSampleTaken()
		{
			return callSampleTaken;
		}

		public virtual void setCallSampleTaken(bool callSampleTaken)
		{
			this.callSampleTaken = callSampleTaken;
		}

		public ResultSetTrackingInfo(string sqlDetail, string toComponentID){
	        
			this.sqlDetail = sqlDetail;
			this.toComponentID = toComponentID;
	    }
    
		public ResultSetTrackingInfo(SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToStmt)
		{
			this.snapshotExitCallPartOfCGCorrespondingToStmt = snapshotExitCallPartOfCGCorrespondingToStmt;
		}

		public virtual long getBase()
		{
			return this.@base;
		}

		public virtual void setBase(long @base)
		{
			this.@base = @base;
		}

		public virtual long getIterationTime()
		{
			return iterationTime;
		}

		public virtual void setIterationTime(long iterationTime)
		{
			this.iterationTime = iterationTime;
		}

		public virtual void addIterationTime(long elapsed){
			iterationTime += elapsed;
		}

		public virtual int getRows()
		{
			return rows;
		}

		public virtual void setRows(int rows)
		{
			this.rows = rows;
		}

		public virtual void incrementRows(){
			rows++;
		}

		/// <summary>
		/// Prefers the statement exit call's detail string, so the stored sqlDetail is returned
		/// only when no such exit call is attached.
		/// </summary>
		public virtual string getSqlDetail()
		{
			if (snapshotExitCallPartOfCGCorrespondingToStmt != null){
				return snapshotExitCallPartOfCGCorrespondingToStmt.getDetailString();
			}
			return sqlDetail;
		}

		public virtual void setSqlDetail(string sqlDetail)
		{
			this.sqlDetail = sqlDetail;
		}

		public virtual string getToComponentID()
		{
			if (snapshotExitCallPartOfCGCorrespondingToStmt != null){
				return snapshotExitCallPartOfCGCorrespondingToStmt.getToComponentId();
			}
			return toComponentID;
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
			return snapshotExitCallPartOfCGCorrespondingToStmt;
		}

		public virtual void setSnapshotExitCallPartOfCGCorrespondingToStmt(SnapshotExitCall snapshotExitCallPartOfCGCorrespondingToStmt)
		{
			this.snapshotExitCallPartOfCGCorrespondingToStmt = snapshotExitCallPartOfCGCorrespondingToStmt;
		}

		/// <summary>
		/// Resets every field to its declared default so a pooled instance carries nothing over
		/// from the previous result set.
		/// </summary>
		public virtual void recycle(){
			this.@base = 0;
		    toComponentID = null;
			rows = 0;
			iterationTime = 0;
			callSampleTaken = false;
			sqlDetail = null;
			snapshotExitCallPartOfCGCorrespondingToStmt = null;
			snapshotExitCallPartOfCGCorrespondingToRS = null;
		}
	}
}
