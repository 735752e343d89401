/*
 * Base for entry-point interceptors that treat a plain method call as a transaction entry point.
 * getPayLoad fills a BasicMatchPointPayload with the invoked object, class, method and arguments;
 * the naming schemes and runtime matcher later read that payload. A call counts as correlated when
 * the current thread's BT context holds either a correlation header or in-process correlation
 * info. These entry points never discover service endpoints, and each subclass reports the POJO
 * entry-point type with priority 9900.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config
{
    public abstract class APOJOEntryPointInterceptor : ATransactionEntryPointInterceptor
    {
        public APOJOEntryPointInterceptor(ATEPConstructorArgs args) : base(args)
        {
        }

        public APOJOEntryPointInterceptor()
        {
        }

        /// <summary>
        /// The isServiceEndPoint flag is dropped here, so the payload is built the same way whether
        /// or not the call is a service endpoint.
        /// </summary>
        public override IMatchPointPayload getPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndPoint, int transformationId)
        {
            return initPayLoad(btContext, invokedObject, className, methodName, paramValues, transformationId);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // The payload object is fetched from the context's cache by type instead of being
            // constructed here, then initialised with this call's data; the transformation id
            // plays no part.
            return ((BasicMatchPointPayload)btContext.getCachedPayloadInstance(typeof(BasicMatchPointPayload))).init(invokedObject, className, methodName, paramValues);
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            POJOEntryPointInterceptorUtil.addJavaPojoDisplayNameForSnapshot(btContext, logger, btContext.getCurrentRequestContext());
        }

        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {

            // The arguments are not consulted: the answer comes only from the BT context the
            // transaction monitor holds for the current thread.
            IBTContext threadLocalBTContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
            // Either a ralbevel header or in-process correlation info counts as a found
            // correlation.
            if (threadLocalBTContext.getCorrelationHeaders().getRalbevelHeader() == null && threadLocalBTContext.getInProcessCorrelationInfo() == null)
            {
                return false;
            }
            return true;
        }

        protected internal override bool shouldDiscoverServiceEndPoint(int transformationId)
        {
            return false;
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.POJO;
        }

        public override int getPriority()
        {
            return 9900;
        }
    }
}
