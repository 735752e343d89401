/*
 * Carries one transient operation: session type and id, operation id and name,
 * ITransientOperationParameters entries in and ITransientOperationResult entries out, status, an
 * async flag and error state. The error message has a setter, but hasErrorOccurred has no matching
 * setter in this interface.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transientoperations;

namespace com.alvirel.ee.events
{
    public interface ITransientOperationInfo
    {
        string getSessionType();

        void setSessionType(string sessionType);

        string getSessionId();

        void setSessionId(string sessionId);

        bool hasErrorOccurred();

        string getExceptionMessage();

        ITransientOperationResult[] getData();

        bool shouldExecuteAsynchronously();

        string getStatus();

        string getOperation();

        ITransientOperationParameters[] getNvpList();

        
        void setData(ITransientOperationResult[] data);

        void setOperation(string operationName);


        void setNvpList(ITransientOperationParameters[] nvpList);

        string getOpId();


        void setOpId(string opId);

        void setExceptionMessage(string errMsg);
    }
}
