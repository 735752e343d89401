/*
 * Keeps one static logger under the analytics publishing service name. The private constructor
 * blocks instances, and getLogWriter returns null.
 */
namespace com.alvirel.ee.agent.appagent.services.analytics
{

    public abstract class LogWriterSingleton {

        internal static readonly com.alvirel.util.org.apache.log4j.Logger logger = com.alvirel.util.org.apache.log4j.Logger.getLogger("com.alvirel.services.analytics.AnalyticsPublishingService");

        private LogWriterSingleton() {
        }


        public static object getLogWriter() {
            return null;
        }

    }

}
