/*
 * Assembly-internal choice between blocking and circular queue kinds.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    internal enum BackgroundTransactionDataReporterQueueType
    {
        blocking,
        circular
    }
}
