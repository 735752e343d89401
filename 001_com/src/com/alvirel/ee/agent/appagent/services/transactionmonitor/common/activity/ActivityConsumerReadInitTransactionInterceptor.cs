/*
 * Reads correlation information at a configured method and uses it to continue a transaction
 * linked to an upstream one. The activity context decides the phase. Normally the work happens at
 * method begin, which returns true as state on success. In apply-on-end mode, begin returns null
 * and the end callback does the work with the thrown exception and return value available.
 * processContinuingTransaction needs a current request context. It extracts the correlation value
 * and stops if downstream detection gets disabled. Otherwise it registers correlation affinity
 * cleanup for this interceptor and starts tracking through the base begin. The end callback acts
 * only on a null state, so a call already handled at begin is not processed twice.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    using CorrelationHeaders = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CorrelationHeaders;
    using FastInterceptorClassRegistry = com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry;
    using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
    using ITransactionAcceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionAcceptor;
    using APOJOEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.APOJOEntryPointInterceptor;
    using Exception = System.Exception;
    using dagger;

    /// <summary>
    /// Intercepts the user defined point onMethodBegin to read correlation info.
    /// As the interceptor uses the POJO method begin/end callbacks, this interceptor
    /// should ideally be used to discover continuing transactions at the END of the method after
    /// the POJO has run.
    /// 
    /// </summary>
    /// <seealso cref= APOJOEntryPointInterceptor for details of POJO interceptor callbacks </seealso>
    public class ActivityConsumerReadInitTransactionInterceptor : APOJOEntryPointInterceptor
    {
        public const string NAME = "com.alvirel.ActivityConsumerReadInitTransactionInterceptor";
        public const string DESC = "activity.consumer.ReadInitInterceptor";

        private readonly Lazy<TransactionMonitoringService> transactionMonitoringService;

        /// <summary>
        /// Created on first use by getTransactionAcceptor and reused for all later calls.
        /// </summary>
        private ITransactionAcceptor customActivityTxAcceptor;

        public ActivityConsumerReadInitTransactionInterceptor(Lazy<TransactionMonitoringService> transactionMonitoringService) : base()
        {
            this.transactionMonitoringService = transactionMonitoringService;
        }


        /// <summary>
        /// Returns true only when a continuing transaction was set up at begin, and null in all
        /// other cases. For example, with apply-on-end off and a header found, begin returns true
        /// and the end callback does nothing. With apply-on-end on, begin returns null and the end
        /// callback reads the correlation.
        /// </summary>
        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            if (CustomActivityUtil.isExcludedThread())
            {
                return null;
            }

            bool isDebugEnabled = logger.IsDebugEnabled;

            var activityContext = CustomActivityUtil.getActivityContext(transactionMonitoringService.get().getTransactionMonitorInstance(), transformationId);
            if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className,
                methodName, paramValues, null, null))
            {
                if (isDebugEnabled)
                {
                    logger.Debug("InstrumentationPoint validation failed. No continuous transaction will be discovered");
                }
                return null;
            }

            // Because of short-circuit evaluation, processContinuingTransaction is never called at
            // begin in apply-on-end mode.
            if (!activityContext.isApplyInstrumentationOnMethodEnd() &&
                processContinuingTransaction(invokedObject, className, methodName, paramValues, null, null, transformationId,
                    activityContext))
            {
                return true;
            }
            return null;
        }

        /// <summary>
        /// Returns true only when a request context exists, a correlation value was found, and
        /// downstream detection was not disabled. Every other path returns false.
        /// </summary>
        private bool processContinuingTransaction(object invokedObject, string className, string methodName, object[] paramValues,
            Exception throwable, object returnValue, int transformationId, CustomActivityContext activityContext)
        {
            bool isDebugEnabled = logger.IsDebugEnabled;
            var transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            var currentRequestContext = transactionMonitor.getCurrentRequestContext();
            // A continuing transaction can only be attached to an existing request context, so a
            // missing one is reported as an error.
            if (currentRequestContext != null)
            {
                // Extract the correlation header
                object correlationHeaderValue = CustomActivityUtil.findCorrelationInfo(activityContext, invokedObject, className,
                    methodName, paramValues, throwable, returnValue, transactionMonitor, logger);
                if (isDebugEnabled)
                {
                    logger.Debug($"Found correlation info : {correlationHeaderValue}");
                }
                // The value is cast to string, so a non-string result from findCorrelationInfo
                // would throw InvalidCastException here.
                if (correlationHeaderValue != null)
                {
                    // A true result means downstream transaction detection was turned off for this
                    // value, so no continuing transaction is set up.
                    if (!CustomActivityUtil.checkAndDisableDownStreamTxDetection((string)correlationHeaderValue, transactionMonitor, logger))
                    {
                        // The header string is parsed into CorrelationHeaders and registered
                        // together with the transformation id and this interceptor. This happens
                        // before the base begin starts tracking.
                        transactionMonitor.setUpCorrelationAffinityCleanup(CorrelationHeaders.create((string)correlationHeaderValue),
                            transformationId, this);

                        // The base begin's return value is dropped; callers only learn success
                        // through the boolean.
                        base.onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);
                        return true;
                    }
                }
            }
            else
            {
                logger.Error("Unable to locate CRC for continuing transaction");
            }
            return false;
        }


        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            // A non-null state means begin already handled this call, so the end callback skips
            // all work.
            if (state == null)
            {
                if (CustomActivityUtil.isExcludedThread())
                {
                    return;
                }
                bool isDebugEnabled = logger.IsDebugEnabled;

                var activityContext = CustomActivityUtil.getActivityContext(transactionMonitoringService.get().getTransactionMonitorInstance(), transformationId);
                // At end, the validator also receives the thrown exception and return value, which
                // can change its verdict compared with begin.
                if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className,
                    methodName, paramValues, thrownException, returnValue))
                {
                    if (isDebugEnabled)
                    {
                        logger.Debug("InstrumentationPoint validation failed. No continuous transaction will be discovered");
                    }
                    return;
                }
                // Outside apply-on-end mode, a null state means begin found nothing to do, so
                // nothing is retried here. The result of processContinuingTransaction is not used.
                if (activityContext.isApplyInstrumentationOnMethodEnd())
                {
                    processContinuingTransaction(invokedObject, className, methodName, paramValues, thrownException, returnValue,
                        transformationId, activityContext);
                }
            }

        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getActivityConsumerReadInitInterceptorId();
        }

        public override string getName()
        {
            return NAME;
        }

        public override string getDescription()
        {
            return DESC;
        }

        public override string getLoggerName()
        {
            return "com.alvirel.tm.correlation.customactivity.ConsumerReadInitInterceptor";
        }

        protected internal override ITransactionAcceptor getTransactionAcceptor()
        {
            if (customActivityTxAcceptor == null)
            {
                var transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
                customActivityTxAcceptor = new CustomActivityTransactionAcceptor(transactionMonitor);
            }
            return customActivityTxAcceptor;
        }

        
    }
}
