/*
 * Declares a writer whose only calls are start and stop.
 */
namespace com.alvirel.ee.service.analytics.autodata
{
    public interface IAnalyticsAutoDataWriter
    {
        void start();
        void stop();
    }
}
