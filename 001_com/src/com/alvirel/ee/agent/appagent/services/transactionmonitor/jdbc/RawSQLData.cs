/*
 * Holds the data for one captured SQL call: its text, its time taken, and bind variables in a map
 * keyed by nullable ints. It also keeps a prepared-statement flag that, unlike the other fields,
 * can be changed after construction.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class RawSQLData
    {
        private string rawSQL;
        private int timeTaken;
        private ADMap<int?, object> bindVariables;
        private bool preparedStatementFlag = false;

        public RawSQLData(string rawSQL, ADMap<int?, object> bindVariables, int timeTaken)
        {
            this.rawSQL = rawSQL;
            this.bindVariables = bindVariables;
            this.timeTaken = timeTaken;
        }

        /// <summary>
        /// Chains to the three-argument constructor and then sets the flag, which otherwise stays
        /// false.
        /// </summary>
        public RawSQLData(string sql, ADMap<int?, object> bindVariables, int timeTaken, bool preparedStatementFlag) : this(sql, bindVariables, timeTaken)
        {
            this.preparedStatementFlag = preparedStatementFlag;
        }

        public virtual string getRawSQL()
        {
            return rawSQL;
        }

        public virtual int getTimeTaken()
        {
            return timeTaken;
        }

        public virtual ADMap<int?, object> getBindVariables()
        {
            return bindVariables;
        }

        public override string ToString()
        {
            // The null-conditional call makes a null bind-variable map print nothing after the
            // label instead of throwing.
            return "sql [" + rawSQL + "]" +
                    "Time taken [" + timeTaken.ToString() + "] bind variables..." + bindVariables?.ToString();
        }

        public virtual bool isPreparedStatement()
        {
            return preparedStatementFlag;
        }

        public virtual void setPreparedStatement(bool preparedStatement)
        {
            this.preparedStatementFlag = preparedStatement;
        }
    }
}
