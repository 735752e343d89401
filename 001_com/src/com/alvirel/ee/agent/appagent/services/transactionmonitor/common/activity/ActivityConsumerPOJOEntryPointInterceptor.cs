/*
 * Starts a transaction when a configured method runs for a custom activity, and makes this
 * interceptor the one that ends it. onMethodBeginTracked skips excluded threads and calls rejected
 * by the activity context's instrumentation-point validator. Otherwise it lets the base POJO
 * interceptor begin tracking. If a current request context then exists, it merges a flag into the
 * returned state and registers this interceptor as the transaction owner. isCRCUsable accepts a
 * request context only when its affinity object is the very activity context instance found for
 * the same transformation id. The transaction acceptor is built on first request and reused
 * afterwards.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    using FastInterceptorClassRegistry = com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry;
    using APOJOEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.APOJOEntryPointInterceptor;
    using ITransactionAcceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionAcceptor;
    using InterceptorStateUtils = com.alvirel.ee.agent.util.transactionmonitor.InterceptorStateUtils;
    using dagger;

    /// <summary>
    /// POJO entry point interceptor for custom activity consumers.
    /// 
    /// Starts the transaction through the POJO entry point and becomes the owner of the
    /// current request context, so that it ends the transaction.
    /// </summary>
    public class ActivityConsumerPOJOEntryPointInterceptor : APOJOEntryPointInterceptor
    {
        private const string NAME = "com.alvirel.ActivityConsumerPOJOEntryPointInterceptor";
        private const string DESCRIPTION = "entry.pojo.ActivityConsumerPOJOEntryPointInterceptor";

        /// <summary>
        /// Built on the first getTransactionAcceptor call and returned unchanged on every later
        /// call.
        /// </summary>
        private ITransactionAcceptor customActivityTxAcceptor;
        /// <summary>
        /// The transaction monitoring service is fetched through get() each time it is needed, not
        /// at construction.
        /// </summary>
        private readonly Lazy<TransactionMonitoringService> transactionMonitoringService;

        public ActivityConsumerPOJOEntryPointInterceptor(Lazy<TransactionMonitoringService> transactionMonitoringService) : base()
        {
            this.transactionMonitoringService = transactionMonitoringService;
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getActivityConsumerPOJOEntryPointInterceptorId();
        }

        public override string getName()
        {
            return NAME;
        }

        public override string getDescription()
        {
            return DESCRIPTION;
        }

        public override bool isCRCUsable(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext crc,
            int transformationId)
        {

            // The activity context is looked up per transformation id, so each instrumented method
            // resolves its own context.
            var activityContext = CustomActivityUtil.getActivityContext(transactionMonitoringService.get().getTransactionMonitorInstance(), transformationId);
            // Only if CRC is created by this interceptor. Expected to be of type CustomActivityContext
            return (crc.getAffinityObject() == (object)activityContext);
        }

        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Excluded threads get a null state, so nothing is started or owned for them.
            if (CustomActivityUtil.isExcludedThread())
            {
                return null;
            }
            bool isDebugEnabled = logger.IsDebugEnabled;
            TransactionMonitor transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();

            // The validator sees only the arguments at method begin; the exception and return
            // value are passed as null because they do not exist yet.
            if (!CustomActivityUtil.isValid(CustomActivityUtil.getActivityContext(transactionMonitor, transformationId).getInstrumentationPointValidatorConfig(),
                invokedObject, className, methodName, paramValues, null, null))
            {
                if (isDebugEnabled)
                {
                    logger.Debug("InstrumentationPoint validation failed. No continuous transaction will be discovered");
                }
                return null;
            }

            // The base interceptor does the actual transaction start; ownership is adjusted only
            // afterwards.
            object originalState = base.onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);

            // Set the transaction owner to this interceptor - This owns ending
            // the transaction even if its nested within another interceptor
            var crc = transactionMonitor.getCurrentRequestContext();
            // With no request context, the base state is returned unchanged and no owner is set.
            if (crc != null)
            {
                originalState = InterceptorStateUtils.mergeStatus(originalState, true);
                // Ownership is set even when another interceptor is already active further out, so
                // this interceptor ends the transaction.
                crc.setTransactionOwner(this);
            }
            return originalState;
        }

        public override string getLoggerName()
        {
            return "com.alvirel.tm.correlation.customactivity.ActivityConsumerPOJOEntryPointInterceptor";
        }

        protected internal override ITransactionAcceptor getTransactionAcceptor()
        {
            if (customActivityTxAcceptor == null)
            {
                TransactionMonitor transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
                customActivityTxAcceptor = new CustomActivityTransactionAcceptor(transactionMonitor);
            }
            return customActivityTxAcceptor;
        }

    }
}
