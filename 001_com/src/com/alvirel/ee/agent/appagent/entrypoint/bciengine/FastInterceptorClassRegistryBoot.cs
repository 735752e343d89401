/*
 * Returns fixed interceptor ids for activity-related interceptors. Each getter returns its own
 * constant: 12, 13, 14, 16 and 17, with no getter for 15.
 */
namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    public class FastInterceptorClassRegistryBoot
    {
        public static int getActivityMarkerInterceptorId()
        {
            return 12;
        }

        public static int getActivityProcessingLoopInterceptorId()
        {
            return 13;
        }

        public static int getActivityProducerInProcessCorrelationInterceptorId()
        {
            return 14;
        }

        public static int getActivityProducerMultiExitInterceptorId()
        {
            return 16;
        }

        public static int getActivityProducerOutgoingCorrelationInterceptorId()
        {
            return 17;
        }
    }
}
