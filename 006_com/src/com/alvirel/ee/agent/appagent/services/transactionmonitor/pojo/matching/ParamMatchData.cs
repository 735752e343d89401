/*
 * Describes how to match one piece of method data: which argument position or the return value to
 * read, an array of getter method names to apply to it, and the StringMatch to test the result
 * against. One constructor copies all of this from a MethodInvocationDataMatchCondition; the other
 * takes only the getter names and the match. Index, getters and match can be changed later through
 * setters; the return-value flag cannot.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.matching {
    public class ParamMatchData {
        private int index_Renamed;

        private System.String[] operation;

        private com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch matchData;

        private bool returnValue;

        /// <summary>
        /// Each call in these chains returns an object that is dereferenced at once, so a null at
        /// any step throws NullReferenceException.
        /// </summary>
        public ParamMatchData(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataMatchCondition matchCondition) {
            index_Renamed = matchCondition.getMethodDataGathererConfig().getPosition();
            returnValue = matchCondition.getMethodDataGathererConfig().isReturnValue();
            operation = matchCondition.getMethodDataGathererConfig().getObjectDataTransformer().getObjectStateGetterMethods();
            this.matchData = matchCondition.getMatch();
        }

        /// <summary>
        /// Index stays 0 and returnValue stays false here, and since there is no setter for
        /// returnValue it remains false for objects built this way.
        /// </summary>
        public ParamMatchData(System.String[] operation, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch matchData) {
            this.operation = operation;
            this.matchData = matchData;
        }

        public virtual int getIndex() {
            return index_Renamed;
        }

        public virtual void setIndex(int index) {
            this.index_Renamed = index;
        }

        /// <summary>
        /// Returns the stored array itself, so changing its elements changes this object's
        /// operation.
        /// </summary>
        public virtual System.String[] getOperation() {
            return operation;
        }

        public virtual void setOperation(System.String[] operation) {
            this.operation = operation;
        }

        public virtual com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch getMatchData() {
            return matchData;
        }

        public virtual void setMatchData(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch matchData) {
            this.matchData = matchData;
        }

        public virtual bool isReturnValue() {
            return returnValue;
        }

        /// <summary>
        /// returnValue is not included in the text.
        /// </summary>
        public override System.String ToString() {
            return "ParamMatchData{" + "index=" + index_Renamed + ", operation=" + com.alvirel.ee.util.collections.CollectionHelper.arrayToString(operation) + ", matchData=" + matchData + '}';
        }
    }
}
