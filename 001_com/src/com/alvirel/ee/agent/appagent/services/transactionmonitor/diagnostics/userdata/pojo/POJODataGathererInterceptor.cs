/*
 * Intercepts instrumented methods and, when each one returns, routes its target, arguments,
 * exception and return value into the current business transaction. Nothing is recorded at method
 * entry. At exit the call is dropped if the account profile disables data collectors or no
 * transaction is active. Otherwise the data goes to the transaction snapshot and, separately, to
 * the analytics gatherer supplied at construction.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo
{
    using System;
    using FastInterceptorClassRegistry = com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry;
    using AFastTrackedMethodInterceptor = com.alvirel.ee.agent.appagent.services.bciengine.AFastTrackedMethodInterceptor;
    using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
    using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
    using AccountProfile = com.alvirel.ee.controller.api.dto.AccountProfile;
    public class POJODataGathererInterceptor : AFastTrackedMethodInterceptor
    {
        public const string NAME = "com.alvirel.POJODataGathererInterceptor";

        private const string DESCRIPTION = "data.POJOGatherer";
        public readonly AnalyticsPojoDataGatherer analyticsPojoDataGatherer;

        public POJODataGathererInterceptor(AnalyticsPojoDataGatherer dataGatherer)
        {
            this.analyticsPojoDataGatherer = dataGatherer;
        }


        /// <summary>
        /// Returns null, so no per-call state is carried from entry to exit.
        /// </summary>
        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return null;
        }

        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            AccountProfile accountProfile = com.alvirel.ee.agent.appagent.kernel.AgentProperties.getInstance().getAccountProfile();
            // A missing profile does not block collection; only a profile that exists and reports
            // collectors as disabled causes an early return.
            if (accountProfile != null && !accountProfile.isDataCollectorsEnabled())
            {
                return;
            }
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            IBTContext btContext = transactionMonitor.getBTContext();
            ICurrentTransactionContext currTxnContext = btContext.getCurrentTransaction();
            // Calls made outside an active transaction are ignored.
            if (currTxnContext != null)
            {
                // The snapshot check and the analytics check are independent, so one call may feed
                // both, either or neither.
                if (currTxnContext.isSnapshotEnabled())
                {
                    currTxnContext.addDataForMethod(invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
                }
                // The guard keeps the two status lookups inside the message from running when
                // debug output is off.
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Analytics data collect: collector enabled={btContext.getAnalyticsCollector().isEnabled()}, shouldReportToAnalytics={transactionMonitor.shouldReportToAnalytics(currTxnContext)}");
                }
                if (btContext.getAnalyticsCollector().isEnabled() && transactionMonitor.shouldReportToAnalytics(currTxnContext))
                {
                    // Receives the same values as the snapshot path, plus the gatherer held by
                    // this interceptor.
                    POJODataGathererHelper.processFromTransformationId(analyticsPojoDataGatherer
                            , invokedObject
                            , className
                            , methodName
                            , paramValues
                            , thrownException
                            , returnValue
                            , transformationId);
                }
            }
        }

        /// <summary>
        /// Each of the three flags below answers true; onMethodEndTracked reads both paramValues
        /// and returnValue, while onMethodBeginTracked ignores its parameters.
        /// </summary>
        public override bool shouldPassParamsToOnMethodBegin()
        {
            return true;
        }

        public override bool shouldCallOnMethodEnd()
        {
            return true;
        }

        public override bool shouldPassReturnValueToOnMethodEnd()
        {
            return true;
        }

        public override string getName()
        {
            return NAME;
        }

        public override string getDescription()
        {
            return DESCRIPTION;
        }

        public virtual AnalyticsPojoDataGatherer getAnalyticsPojoDataGatherer()
        {
            return analyticsPojoDataGatherer;
        }

        /// <summary>
        /// The id comes from the shared registry rather than from a constant held in this class.
        /// </summary>
        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getPojoDgInterceptorId();
        }

        /// <summary>
        /// Static logger shared by every instance and used only for the debug line in
        /// onMethodEndTracked.
        /// </summary>
        private static AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.dataPOJODataGatherer");
    }
}
