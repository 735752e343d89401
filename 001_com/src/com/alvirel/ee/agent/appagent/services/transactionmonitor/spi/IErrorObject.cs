/*
 * Describes one reported error: a reassignable id, a nullable type, application-error and
 * transaction-error flags, code and count, several string forms for summaries and event detail,
 * and a settable registered BT key.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
    public interface IErrorObject
    {
        long getId();
        ErrorType? getType();
        void setId(long id);
        bool isApplicationErrorEvent();
        void setApplicationErrorEvent(bool appError);
        bool matchName(string name);
        string getDisplayName();
        string getSummary();
        string getSummaryForADD();
        ErrorKey getErrorKey();
        string getUniqueKeyString();
        string getEventSummary();
        string getKeyForEventDetail();
        string getEventDetail();
        void setIsTransactionError(bool value);
        bool isTransactionError();
        int getErrorCode();
        void setErrorCode(int errorCode);
        int getCount();
        IRegisteredBTKey getRegisteredBTKey();
        void setRegisteredBTKey(IRegisteredBTKey registeredBTInfo);
    }
}
