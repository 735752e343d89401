/*
 * Single call that triggers stack trace collection, with no inputs and no result.
 */
namespace com.alvirel.ee.agent.appagent.services.analytics
{
    public interface IAnalyticsAutoDataCollector
    {
        void collectStackTrace();
    }
}
