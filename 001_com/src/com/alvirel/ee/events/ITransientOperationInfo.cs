/*
 * Defines a public contract for a transient operation that carries a session type and id, an
 * operation name and id, parameter and result arrays, and error and status details. The parameter
 * and result types come from the imported transientoperations namespace.
 */
using com.alvirel.ee.controller.api.dto.transientoperations;

namespace com.alvirel.ee.events
{

    public interface ITransientOperationInfo
    {
        string getSessionType();

        void setSessionType(string sessionType);

        string getSessionId();

        void setSessionId(string sessionId);

        /// <summary>
        /// Error state is exposed as a flag alongside a message; the message has a setter here but
        /// the flag does not.
        /// </summary>
        bool hasErrorOccurred();

        string getExceptionMessage();

        /// <summary>
        /// Results are handed over as a whole array through setData, not added one at a time.
        /// </summary>
        ITransientOperationResult[] getData();

        /// <summary>
        /// Only a getter is declared for the asynchronous choice, so it is set outside this
        /// contract.
        /// </summary>
        bool shouldExecuteAsynchronously();

        string getStatus();

        string getOperation();

        /// <summary>
        /// Parameters are likewise read and replaced as a whole array.
        /// </summary>
        ITransientOperationParameters[] getNvpList();

        void setData(ITransientOperationResult[] data);

        void setOperation(string operationName);

        void setNvpList(ITransientOperationParameters[] nvpList);

        string getOpId();

        void setOpId(string opId);

        void setExceptionMessage(string errMsg);
    }

}
