/*
 * Resolves the backend host for an exit call by adapting the fast-resolver base class to hooks
 * that take only the current exit call. Invocation details (invoked object, class, method,
 * parameters, exception, return value) come from the stored MethodExecutionEnvironment rather than
 * from call arguments. getBackendInfo passes them to the base findBackendInfo, then builds a
 * HostInfo from the exit call's component ID, backend call ID and exit call info. Several
 * fast-resolver entry points are stubbed here: they return null, return true or throw.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System;
using static com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
    public abstract class ABackendResolver : AFastBackendResolver, IBackendResolver
    {
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.ABackendResolver");

        /// <summary>
        /// getBackendInfo dereferences this whenever the exit call is non-null, so the constructor
        /// that sets it must be used before that path runs; the parameterless constructor leaves it
        /// null.
        /// </summary>
        protected internal MethodExecutionEnvironment methodExecutionEnvironment;
        public abstract HostInfo identifyBackendHost(CurrentExitCall currentExitCall);

        protected internal abstract override TransactionExitPointType? getExitPointType();

        protected internal abstract ADMap<String, String> generateIdentifyingProperties(CurrentExitCall exitCall);

        protected internal abstract string generateDisplayName(ADMap<string, string> identifyingProperties, ADMap<string, string> metaData);

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            // Returns null, so these resolvers supply no legacy cache key.
            logger.Trace(" Get old fashioned cache key not supported for A backend resolvers");
            return null;
        }

        public override void identifyBackendHost(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            // Always throws, so callers must use identifyBackendHost(CurrentExitCall) for these
            // resolvers.
            throw new Exception("This is not a fast backend resolver. Don't call this here!");
        }


        /// <summary>
        /// Always true, because no setup is required.
        /// </summary>
        public override bool isInitialized()
        {
            return true;
        }

        public ABackendResolver() { }

        public ABackendResolver(MethodExecutionEnvironment methodExecutionEnvironment)
        {
            this.methodExecutionEnvironment = methodExecutionEnvironment;
        }


        public override string getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            // Always throws; this resolver does not evaluate backend identity options at runtime.
            throw new System.NotImplementedException("getRuntimeValue should not be invoked in ABackendResolver");
        }

        /// <summary>
        /// Here we replace the arguments for the legacy method call.
        /// Subclasses which don't support this original format can override this method
        /// </summary>
        /// <param name="currentExitCall"></param>
        /// <param name="cacheableBackendInfo"></param>
        /// <returns></returns>
        protected internal virtual HostInfo getBackendInfo(CurrentExitCall currentExitCall, String cacheableBackendInfo)
        {
            // An empty cacheableBackendInfo returns null before any lookup, so findBackendInfo is
            // not reached.
            if (StringOperations.isEmpty(cacheableBackendInfo))
            {
                return null;
            }
            if (currentExitCall != null)
            {
                // Runs the base lookup with the captured invocation details; the values copied
                // into HostInfo below are read from currentExitCall after this call returns.
                base.findBackendInfo(methodExecutionEnvironment.getInvokedObject(), methodExecutionEnvironment.getClassName(),
                                        methodExecutionEnvironment.getMethodName(), methodExecutionEnvironment.getParamValues(),
                                        methodExecutionEnvironment.getThrownException(), methodExecutionEnvironment.getReturnValue(),
                                        currentExitCall,
                                        cacheableBackendInfo);

                // For an overflow backend, an unregistered overflow backend yields null; otherwise
                // the exit call's backend call ID is replaced with the overflow backend, and
                // HostInfo reports that ID.
                if (currentExitCall.getExitCallInfo() != null && currentExitCall.getExitCallInfo().isOverflowBackend())
                {
                    if (!currentExitCall.getExitCallInfo().isOverflowBackendRegistered())
                    {
                        return null;
                    }
                    currentExitCall.setBackendCallID(currentExitCall.getExitCallInfo().getOverflowBackend());
                }
                // The result copies three values from the exit call: component ID, backend call ID
                // and exit call info.
                var backendInfo = new HostInfo();
                backendInfo.setComponentID(currentExitCall.getComponentID());
                backendInfo.setBackendCallID(currentExitCall.getBackendCallID());
                backendInfo.setExitCallInfo(currentExitCall.getExitCallInfo());
                return backendInfo;
            }
            // A null exit call is logged as an error and returns null.
            logger.Error($"Could not find exit call for {cacheableBackendInfo}");
            return null;

        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // Bridges the long base signature to the short abstract overload; only the two maps
            // are passed on.
            return generateDisplayName(identifyingProperties, metaData);
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues,
            Exception thrownException, object returnValue, CurrentExitCall exitCall)
        {
            // Bridges to the abstract overload; only the exit call is passed on and the other
            // invocation arguments are dropped.
            return generateIdentifyingProperties(exitCall);
        }

        public override string[] getInputArray()
        {
            if (logger.IsTraceEnabled)
            {
                logger.Trace(" Get input array not supported for this backend resolver.");
            }
            // Returns null because input arrays are not supported.
            return null;
        }

        public static String cropString(string str)
        {
            const int maxFieldSize = 50;
            const int tooLong = 55;

            // Only strings over 55 characters are cut, and they are cut to 50: a 60-character
            // string becomes 50 characters, while a 53-character string is returned whole. Null is
            // returned unchanged.
            if (str != null && str.Length > tooLong)
            {
                str = str.Substring(0, maxFieldSize);
            }
            return str;
        }
    }
}
