/*
 * Carries the fields of one exit call metric, with ToString for logging.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class DeferredExitCallMetric
    {
        public string componentId;
        public ExitCallInfo exitCallInfo;
        public string exitPointName;
        internal bool isError;
        internal bool hasCustomExitPoint;
        internal bool toReportARTAndErrorMetric;
        internal TransactionExitPointType? exitPointType;
        internal long customExitPointId;
        internal int timeTaken;

        /// <summary>
        /// Prints every field, so a new field has to be added here too or it will not show in the
        /// log.
        /// </summary>
        public override string ToString()
            => "DeferredExitCallMetric{" + "componentId='" + componentId + '\'' + ", exitCallInfo=" + exitCallInfo +
               ", exitPointName=" + exitPointName + ", isError=" + isError + ", hasCustomExitPoint=" +
               hasCustomExitPoint + ", toReportARTAndErrorMetric=" + toReportARTAndErrorMetric + ", exitPointType=" +
               exitPointType + ", customExitPointId=" + customExitPointId + ", timeTaken=" + timeTaken + '}';
    }

}
