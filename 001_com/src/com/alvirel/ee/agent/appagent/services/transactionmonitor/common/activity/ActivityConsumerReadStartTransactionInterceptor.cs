/*
 * Reads correlation information at a configured method, sets up affinity and context propagation,
 * and may start a continuing transaction. In the normal mode, begin reads the header and calls
 * Affinities.setUpAffinity with the linked activity context. It starts a transaction through the
 * base begin only when the context identifies transactions and a correlation was accepted. The
 * returned state merges the base state with the propagation result. The end callback always hands
 * a non-null state to the base end, so tracking begun at begin is closed. With a null state in
 * apply-on-end mode, it reads correlation from the arguments, exception and return value and sets
 * up affinity, but starts no transaction.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    using CorrelationHeaders = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CorrelationHeaders;
    using FastInterceptorClassRegistry = com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry;
    using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
    using ITransactionAcceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionAcceptor;
    using APOJOEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.APOJOEntryPointInterceptor;
    using InterceptorStateUtils = com.alvirel.ee.agent.util.transactionmonitor.InterceptorStateUtils;
    using Exception = System.Exception;
    using dagger;

    /// <summary>
    /// Intercepts the user defined point onMethodBegin to read correlation info
    /// 
    /// As the interceptor uses the POJO method begin/end callbacks, Ideally this interceptor should be used to read correlation info
    /// at the BEGINNING of the method.
    /// <p>
    /// 
    /// In order to support similar behaviour as the {@link ActivityConsumerReadInitTransactionInterceptor} this interceptor
    /// tweaks the transaction owner to take techniques of POJO interceptors into play. End of Tx will be controlled by this interceptor
    /// irrespective of the marking of any other intereceptors as the transaction owner</p>
    /// 
    /// </summary>
    /// <seealso cref= APOJOEntryPointInterceptor for details of POJO interceptor callbacks </seealso>
    public class ActivityConsumerReadStartTransactionInterceptor : APOJOEntryPointInterceptor
    {
        public const string NAME = "com.alvirel.ActivityConsumerReadStartTransactionInterceptor";
        public const string DESC = "activity.consumer.CorrelationReadStart";

        private readonly Lazy<TransactionMonitoringService> transactionMonitoringService;
        /// <summary>
        /// Created on first use by getTransactionAcceptor and reused afterwards.
        /// </summary>
        private ITransactionAcceptor customActivityTxAcceptor;

        public ActivityConsumerReadStartTransactionInterceptor(Lazy<TransactionMonitoringService> transactionMonitoringService) : base()
        {
            this.transactionMonitoringService = transactionMonitoringService;
        }

        /// <summary>
        /// Returns null for excluded threads, for failed validation, and in apply-on-end mode.
        /// Otherwise it returns the merged state, which end uses to decide whether to call the base
        /// end.
        /// </summary>
        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            if (CustomActivityUtil.isExcludedThread())
            {
                return null;
            }

            bool isDebugEnabled = logger.IsDebugEnabled;

            var transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            var activityContext = CustomActivityUtil.getActivityContext(transactionMonitor, transformationId);
            if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject,
                className, methodName, paramValues, null, null))
            {
                if (isDebugEnabled)
                {
                    logger.Debug("InstrumentationPoint validation failed. No continuous transaction will be discovered");
                }
                return null;
            }

            // In apply-on-end mode, begin does nothing so that the end callback can read
            // correlation from the return value or exception.
            if (!activityContext.isApplyInstrumentationOnMethodEnd())
            {
                // corrExists is true only when a value was found and downstream detection was not
                // disabled; in that case affinity cleanup is already registered.
                bool corrExists = readAndSetUpCorrelationHeaderOnBTContext(activityContext, invokedObject, className, methodName, paramValues,
                    null, null, transformationId);
                CustomActivityContext linkedActivityContext = activityContext.getLinkedContext();

                object state = null;
                // Affinity setup runs whether or not correlation was found. A transaction is
                // started only when the context identifies transactions and corrExists is true;
                // otherwise state stays null.
                bool doesContextPropagated = Affinities.setUpAffinity(corrExists, activityContext, linkedActivityContext, transactionMonitor);

                // If there was a valid input correlation info we must have an affinity set up by readAndSetUpCorrelationHeaderOnBTContext
                // This is to determine whether to start a tx or not.
                if (activityContext.isIdentifyTransaction() && corrExists)
                {
                    //Nothing else. Takes care of starting tx, marking it correctly.
                    state = base.onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);
                    // This transaction lookup happens only for debug logging and does not affect
                    // the returned state.
                    if (logger.IsDebugEnabled)
                    {
                        ICurrentTransactionContext currTx = transactionMonitor.getCurrentTransaction();
                        if ((currTx != null) && currTx.isContinuingTransaction())
                        {
                            logger.Debug($"Started continuing transaction : {currTx}");
                        }
                    }
                }
                // The propagation flag is merged even when no transaction was started and state is
                // still null.
                return InterceptorStateUtils.mergeStatus(state, doesContextPropagated);
            }
            return null;
        }


        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            // Excluded threads never got a state at begin, so returning early here leaves nothing
            // open.
            if (CustomActivityUtil.isExcludedThread())
            {
                return;
            }
            bool isDebugEnabled = logger.IsDebugEnabled;

            var transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            var activityContext = CustomActivityUtil.getActivityContext(transactionMonitor, transformationId);
            if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className,
                methodName, paramValues, thrownException, returnValue))
            {
                if (isDebugEnabled)
                {
                    logger.Debug("InstrumentationPoint validation failed. No continuous transaction will be discovered");
                }
                // Even when end-time validation fails, a state produced at begin is still passed
                // to the base end, so the tracking begun then gets its end callback.
                if (state != null)
                {
                    base.onMethodEndTracked(state, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
                }
                return;
            }

            // A non-null state means begin handled correlation, so end only closes tracking and
            // does not read correlation again.
            if (state != null)
            {
                ICurrentTransactionContext currentTx = transactionMonitor.getCurrentTransaction();
                if ((currentTx != null) && currentTx.isContinuingTransaction() && logger.IsDebugEnabled)
                {
                    logger.Debug($"Ending continuing transaction : {currentTx}");
                }
                base.onMethodEndTracked(state, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
                return;
            }

            // This is reached only with a null state. It covers apply-on-end mode, which reads
            // correlation with the exception and return value; no transaction is started here and
            // the propagation result is discarded.
            if (activityContext.isApplyInstrumentationOnMethodEnd())
            {
                bool corrExists = readAndSetUpCorrelationHeaderOnBTContext(activityContext, invokedObject, className, methodName, paramValues,
                    thrownException, returnValue, transformationId);
                CustomActivityContext linkedActivityContext = activityContext.getLinkedContext();
                Affinities.setUpAffinity(corrExists, activityContext, linkedActivityContext, transactionMonitor);
            }
        }

        /// <summary>
        /// Returns true only when a correlation value is found and downstream detection is not
        /// disabled. In that case it also registers affinity cleanup with the transformation id and
        /// this interceptor.
        /// </summary>
        private bool readAndSetUpCorrelationHeaderOnBTContext(CustomActivityContext activityContext, object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            var transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            // Extract the correlation header
            object correlationHeaderValue = CustomActivityUtil.findCorrelationInfo(activityContext, invokedObject, className,
                methodName, paramValues, thrownException, returnValue, transactionMonitor, logger);
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Found correlation info : {correlationHeaderValue}");
            }
            if (correlationHeaderValue != null)
            {
                // The found value is treated as a string; a non-string value would make this cast
                // throw InvalidCastException.
                if (!CustomActivityUtil.checkAndDisableDownStreamTxDetection((string)correlationHeaderValue, transactionMonitor, logger))
                {
                    var correlationHeaders = CorrelationHeaders.create((string)correlationHeaderValue);

                    transactionMonitor.setUpCorrelationAffinityCleanup(correlationHeaders, transformationId, this);
                    return true;
                }
            }
            return false;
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

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getActivityConsumerReadStartInterceptorId();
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
            return "com.alvirel.tm.correlation.customactivity.CorrelationReadStartInterceptor";
        }
    }
}
