/*
 * Holds the ten activity interceptors built by dependency injection, so code that needs any of
 * them can depend on this one object. The constructor stores each argument unchanged, and each
 * getter returns its stored instance. The fields are readonly, so the set cannot change after
 * construction.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    /// <summary>
    /// Dagger holder for the set of activity interceptors.
    /// </summary>
    public class ActivityInterceptorContainer
    {
        /// <summary>
        /// Producer-side interceptors; this first one sets up in-process correlation through
        /// payload decoration or payload tracking.
        /// </summary>
        private readonly ActivityInProcessProducerInterceptor activityInProcessProducerInterceptor;
        private readonly ActivityProducerOutgoingCorrelationInterceptor activityProducerOutgoingCorrelationInterceptor;

        /// <summary>
        /// Consumer-side and entry-point interceptors follow; the marker and loop-entry ones both
        /// extend the POJO entry-point base.
        /// </summary>
        private readonly ActivityProducerMultiExitInterceptor activityProducerMultiExitInterceptor;
        private readonly ActivityInProcessConsumerInterceptor activityInProcessConsumerInterceptor;
        private readonly ActivityConsumerReadStartTransactionInterceptor activityConsumerReadStartTransactionInterceptor;
        private readonly ActivityMarkerInterceptor activityMarkerInterceptor;
        private readonly ActivityConsumerReadInitTransactionInterceptor activityConsumerReadInitTransactionInterceptor;
        private readonly ActivityLoopEntryPointInterceptor activityLoopEntryPointInterceptor;
        private readonly ActivityProcessingLoopInterceptor activityProcessingLoopInterceptor;
        private readonly ActivityConsumerPOJOEntryPointInterceptor activityConsumerPOJOEntryPointInterceptor;


        /// <summary>
        /// Each argument is assigned to the field of the same type, in the order written, with no
        /// null checks.
        /// </summary>
        public ActivityInterceptorContainer(ActivityInProcessProducerInterceptor activityInProcessProducerInterceptor,
            ActivityProducerOutgoingCorrelationInterceptor activityProducerOutgoingCorrelationInterceptor,
            ActivityProducerMultiExitInterceptor activityProducerMultiExitInterceptor,
            ActivityInProcessConsumerInterceptor activityInProcessConsumerInterceptor,
            ActivityConsumerReadStartTransactionInterceptor activityConsumerReadStartTransactionInterceptor,
            ActivityMarkerInterceptor activityMarkerInterceptor,
            ActivityConsumerReadInitTransactionInterceptor activityConsumerReadInitTransactionInterceptor,
            ActivityLoopEntryPointInterceptor activityLoopEntryPointInterceptor,
            ActivityProcessingLoopInterceptor activityProcessingLoopInterceptor,
            ActivityConsumerPOJOEntryPointInterceptor activityConsumerPOJOEntryPointInterceptor)
        {
            // A null argument is stored as given and shows up only when a caller uses the
            // interceptor returned by its getter.
            this.activityInProcessProducerInterceptor = activityInProcessProducerInterceptor;
            this.activityProducerOutgoingCorrelationInterceptor = activityProducerOutgoingCorrelationInterceptor;
            this.activityProducerMultiExitInterceptor = activityProducerMultiExitInterceptor;
            this.activityInProcessConsumerInterceptor = activityInProcessConsumerInterceptor;
            this.activityConsumerReadStartTransactionInterceptor = activityConsumerReadStartTransactionInterceptor;
            this.activityMarkerInterceptor = activityMarkerInterceptor;
            this.activityConsumerReadInitTransactionInterceptor = activityConsumerReadInitTransactionInterceptor;
            this.activityLoopEntryPointInterceptor = activityLoopEntryPointInterceptor;
            this.activityProcessingLoopInterceptor = activityProcessingLoopInterceptor;
            this.activityConsumerPOJOEntryPointInterceptor = activityConsumerPOJOEntryPointInterceptor;
        }

        /// <summary>
        /// The getters are virtual, so a subclass can return a different interceptor without
        /// changing the constructor.
        /// </summary>
        public virtual ActivityInProcessProducerInterceptor getActivityInProcessProducerInterceptor()
        {
            return activityInProcessProducerInterceptor;
        }

        public virtual ActivityProducerOutgoingCorrelationInterceptor getActivityProducerOutgoingCorrelationInterceptor()
        {
            return activityProducerOutgoingCorrelationInterceptor;
        }

        public virtual ActivityProducerMultiExitInterceptor getActivityProducerMultiExitInterceptor()
        {
            return activityProducerMultiExitInterceptor;
        }

        public virtual ActivityInProcessConsumerInterceptor getActivityInProcessConsumerInterceptor()
        {
            return activityInProcessConsumerInterceptor;
        }

        public virtual ActivityConsumerReadStartTransactionInterceptor getActivityConsumerReadStartTransactionInterceptor()
        {
            return activityConsumerReadStartTransactionInterceptor;
        }

        /// <summary>
        /// The marker interceptor opens a POJO request context on begin and passes a merged
        /// ownership state to the base end routine.
        /// </summary>
        public virtual ActivityMarkerInterceptor getActivityMarkerInterceptor()
        {
            return activityMarkerInterceptor;
        }

        public virtual ActivityConsumerReadInitTransactionInterceptor getActivityConsumerReadInitTransactionInterceptor()
        {
            return activityConsumerReadInitTransactionInterceptor;
        }

        /// <summary>
        /// The loop entry-point interceptor uses the root node definition for its custom entry
        /// points.
        /// </summary>
        public virtual ActivityLoopEntryPointInterceptor getActivityLoopEntryPointInterceptor()
        {
            return activityLoopEntryPointInterceptor;
        }

        public virtual ActivityProcessingLoopInterceptor getActivityProcessingLoopInterceptor()
        {
            return activityProcessingLoopInterceptor;
        }

        public virtual ActivityConsumerPOJOEntryPointInterceptor getActivityConsumerPOJOEntryPointInterceptor()
        {
            return activityConsumerPOJOEntryPointInterceptor;
        }
    }
}
