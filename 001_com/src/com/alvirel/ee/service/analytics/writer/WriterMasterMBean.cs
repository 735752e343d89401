/*
 * Exposes the number of running sinks, pending messages, and totals of sent messages and send
 * errors.
 */
namespace com.alvirel.ee.service.analytics.writer
{
    public interface WriterMasterMBean
    {
        int getNumRunningSinks();

        int getNumPendingMessages();

        long getNumSentMessages();

        long getNumSendErrors();
    }
}
