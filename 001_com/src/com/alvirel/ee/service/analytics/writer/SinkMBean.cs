/*
 * Exposes a sink's sent and failed message counts and its latency in milliseconds.
 */
namespace com.alvirel.ee.service.analytics.writer
{
    public interface SinkMBean
    {
        long getNumSentMessages();

        long getNumSendErrors();

        double getLatencyMillis();
    }
}
