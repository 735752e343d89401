/*
 * Carries the state of one transient operation as agent event data: its session, the operation
 * name and parameter list, the results, any error, and the node and operation ids. Callers fill it
 * through setters and read it back through getters. Nothing is computed except the error check,
 * which looks at both exceptionMessage and errorDetails, and the two string forms.
 * shouldExecuteAsynchronously and getStatus return fixed values rather than stored state.
 */
using System.Text;

namespace com.alvirel.ee.events
{
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;
    using ITransientOperationParameters = com.alvirel.ee.controller.api.dto.transientoperations.ITransientOperationParameters;
    using ITransientOperationResult = com.alvirel.ee.controller.api.dto.transientoperations.ITransientOperationResult;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
    using Serializable = AlviRel.Utils.Wrappers.Serializable;

    public class TransientEventData : AgentEventData, ITransientOperationInfo, RalbevelSerializable, Serializable
    {

        private const long serialVersionUID = 1L;
        private string sessionId;
        private string sessionType;
        private string exceptionMessage;
        /// <summary>
        /// This array and nvp are stored by reference, not copied, so later changes to the caller's
        /// array show through the getters.
        /// </summary>
        private ITransientOperationResult[] data;

        private ITransientOperationResult errorDetails;
        private string operation;
        private ITransientOperationParameters[] nvp;

        private long nodeId;
        private string opId;
        private string transientBTSessionId;
        private string transientBTSessionOperationId;


        public virtual string getOpId()
        {
            return opId;
        }

        public virtual void setOpId(string opId)
        {
            this.opId = opId;
        }

        public virtual void setExceptionMessage(string errMsg)
        {
            exceptionMessage = errMsg;
        }

        public virtual long getNodeId()
        {
            return nodeId;
        }

        public virtual void setNodeId(long nodeId)
        {
            this.nodeId = nodeId;
        }

        public virtual string getSessionType()
        {
            return sessionType;
        }

        public virtual void setSessionType(string sessionType)
        {
            this.sessionType = sessionType;
        }

        public virtual string getSessionId()
        {
            return sessionId;
        }


        public virtual void setSessionId(string sessionId)
        {
            this.sessionId = sessionId;
        }


        /// <summary>
        /// True when either error field is non-null. An empty exceptionMessage still counts,
        /// because only null is tested, and errorDetails alone, with no message, also reports an
        /// error.
        /// </summary>
        public virtual bool hasErrorOccurred()
        {
            return (null != exceptionMessage || null != errorDetails);
        }

        public virtual string getExceptionMessage()
        {
            return exceptionMessage;
        }

        public virtual ITransientOperationResult[] getData()
        {
            return data;
        }


        /// <summary>
        /// Always false whatever the fields hold, so this data never asks for asynchronous
        /// execution.
        /// </summary>
        public virtual bool shouldExecuteAsynchronously()
        {
            return false;
        }


        /// <summary>
        /// Always null; no field backs a status.
        /// </summary>
        public virtual string getStatus()
        {
            return null;
        }

        public virtual string getOperation()
        {
            return operation;
        }

        public virtual void setOperation(string operationName)
        {
            operation = operationName;
        }

        public virtual ITransientOperationParameters[] getNvpList()
        {
            return nvp;
        }

        public virtual void setNvpList(ITransientOperationParameters[] nvpList)
        {
            nvp = nvpList;
        }

        public virtual void setData(ITransientOperationResult[] data)
        {
            this.data = data;
        }

        public virtual ITransientOperationResult getErrorDetails()
        {
            return errorDetails;
        }

        public virtual void setErrorDetails(ITransientOperationResult errorDetails)
        {
            this.errorDetails = errorDetails;
        }

        public virtual string getTransientBTSessionId()
        {
            return transientBTSessionId;
        }

        public virtual void setTransientBTSessionId(string transientBTSessionId)
        {
            this.transientBTSessionId = transientBTSessionId;
        }

        public virtual string getTransientBTSessionOperationId()
        {
            return transientBTSessionOperationId;
        }

        public virtual void setTransientBTSessionOperationId(string transientBTSessionOperationId)
        {
            this.transientBTSessionOperationId = transientBTSessionOperationId;
        }

        /// <summary>
        /// The status slot is printed as an empty quoted string and is not taken from getStatus.
        /// sessionId, errorDetails and transientBTSessionId are not printed, and base.ToString() is
        /// appended last.
        /// </summary>
        public override string ToString()
        {
            return "TransientEventData{" + "sessionType='" + sessionType + '\'' + ", exceptionMessage='" + exceptionMessage + '\'' + ", data=" + CollectionHelper.arrayToString(data) + ", status='" + "" + '\'' + ", operation='" + operation + '\'' + ", nvp=" + CollectionHelper.arrayToString(nvp) + ", nodeId=" + nodeId + ", opId='" + opId + '\'' + ", transientBTSessionOperationId='" + transientBTSessionOperationId + '\'' + "} " + base.ToString();
        }

        /// <summary>
        /// Compact form with only operation, opId and the parameter list. For example, operation x
        /// and opId 7 give "TransientEventData{ operation [x], opId [7], nvp = [...]}", where the
        /// bracketed part is whatever CollectionHelper.arrayToString returns for nvp.
        /// </summary>
        public virtual string toShortString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("TransientEventData{ operation [").Append(operation).Append("], opId [").Append(opId).Append("], nvp = [").Append(CollectionHelper.arrayToString(nvp)).Append("]}");
            return builder.ToString();
        }
    }
}
