/*
 * Prints an untyped exitCalls object under a log message header supplied by the caller.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
    public interface IPrintHandler
    {
        void print(object exitCalls, string logMsgHeader);
    }
}
