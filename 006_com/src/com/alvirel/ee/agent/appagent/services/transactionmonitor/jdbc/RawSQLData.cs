/*
 * Holds one captured SQL execution: its text, bind values keyed by parameter index, elapsed time
 * and whether it ran as a prepared statement. Only the prepared flag can be changed after
 * construction.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class RawSQLData
    {
        private string rawSQL;

        private int timeTaken;

        /// <summary>
        /// Stored exactly as passed to the constructor, so it may be null, and the getter hands
        /// back this same map.
        /// </summary>
        private HashMap<int?, object> bindVariables;

        private bool preparedStatement;

        public RawSQLData(string rawSQL, HashMap<int?, object> bindVariables, int timeTaken)
        {
            this.rawSQL = rawSQL;
            this.bindVariables = bindVariables;
            this.timeTaken = timeTaken;
        }

        /// <summary>
        /// Runs the three-argument constructor first, so the prepared flag is the only thing this
        /// overload adds. The other overload leaves the flag false.
        /// </summary>
        public RawSQLData(string sql, HashMap<int?, object> bindVariables, int timeTaken, bool preparedStatementFlag)
            : this(sql, bindVariables, timeTaken)
        {
            this.preparedStatement = preparedStatementFlag;
        }

        public virtual string getRawSQL()
        {
            return rawSQL;
        }

        public virtual int getTimeTaken()
        {
            return timeTaken;
        }

        public virtual HashMap<int?, object> getBindVariables()
        {
            return bindVariables;
        }

        public override string ToString()
        {
            return "RawSQLData{" + "rawSQL='" + rawSQL + '\'' + ", timeTaken=" + timeTaken + ", bindVariables=" + bindVariables;
        }

        public virtual bool isPreparedStatement()
        {
            return preparedStatement;
        }

        public virtual void setPreparedStatement(bool preparedStatement)
        {
            this.preparedStatement = preparedStatement;
        }
    }
}
