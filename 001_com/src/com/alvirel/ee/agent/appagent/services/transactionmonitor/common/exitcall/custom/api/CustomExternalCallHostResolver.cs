/*
 * Resolves the backend for custom external calls, where the invoked object is a
 * CustomExternalCallMarker that carries its own identifying properties, display name and exit
 * point type. identifyBackendHost builds a cache key from the marker's properties and hands off to
 * the base class's findBackendInfo, and the generate overrides read the same marker.
 * getExitPointType instead asks the two delegates for their current marker, trying the API
 * transaction delegate first. Runtime values and the old-style cache key are not supported and
 * return null.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom.api
{
    public class CustomExternalCallHostResolver : AFastBackendResolver
    {
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.CustomCallHostResolver");

        private ApiTransactionDelegate apiTransactionDelegate;
        private CustomExternalCallDelegate externalCallDelegate;

        public CustomExternalCallHostResolver(ApiTransactionDelegate apiTransactionDelegate, CustomExternalCallDelegate externalCallDelegate)
        {
            this.apiTransactionDelegate = apiTransactionDelegate;
            this.externalCallDelegate = externalCallDelegate;
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            if (logger.IsTraceEnabled)
            {
                logger.Trace(" Get runtime value is not supported for this backend resolver.");
            }
            return null;
        }

        public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            // The cast requires invokedObject to be a CustomExternalCallMarker; any other type
            // throws InvalidCastException, and the same holds for the generate overrides below.
            ADMap<string, string> identifyingProperties = ((CustomExternalCallMarker)invokedObject).getIdentifyingProps();
            string cacheKey = base.getBackendCacheKey(identifyingProperties);
            base.findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheKey);
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        protected internal override System.Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType> getExitPointType()
        {
            // The API transaction delegate's marker wins; the external call delegate is consulted
            // only when the first one has none.
            CustomExternalCallMarker marker = apiTransactionDelegate.getCurrentExternalCallMarker();
            if (marker == null)
            {
                marker = externalCallDelegate.getCurrentExternalCallMarker();
            }
            // The marker's own exit type, as the interceptor reports it; CUSTOM when neither
            // delegate has a current marker.
            return marker == null ? com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType.CUSTOM : marker.getExitPointType();
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, CurrentExitCall exitCall)
        {
            // Returns what the marker reports, the same source identifyBackendHost uses for its
            // cache key, so the cache key and the identifying properties agree.
            return ((CustomExternalCallMarker)invokedObject).getIdentifyingProps();
        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            return ((CustomExternalCallMarker)invokedObject).getInvokedServiceDisplayName();
        }
    }
}
