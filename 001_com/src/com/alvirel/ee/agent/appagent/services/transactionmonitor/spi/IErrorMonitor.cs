/*
 * Accepts IErrorObject instances for reporting through one void method.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
    public interface IErrorMonitor
    {
        void reportError(IErrorObject errorObject);
    }
}
