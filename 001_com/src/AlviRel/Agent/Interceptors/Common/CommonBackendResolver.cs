/*
 * Adapts an IBackendInfo to the fast backend resolver base. The display name, identifying
 * properties and exit-point type and subtype all come from values fixed at construction rather
 * than from the intercepted call. identifyBackendHost passes the display name to findBackendInfo
 * as its key. MethodContext packages an intercepted call's target, arguments, exception and return
 * value behind IMethodContext.
 */
using System;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.Common
{
    class CommonBackendResolver : AFastBackendResolver
    {
        private readonly TransactionExitPointType? exitPointType;
        private readonly string exitPointName;
        private readonly IBackendInfo backendInfo;

        public CommonBackendResolver(TransactionExitPointType? exitPointType, string exitPointName, IBackendInfo backendInfo)
        {
            this.exitPointType = exitPointType;
            this.exitPointName = exitPointName;
            this.backendInfo = backendInfo;
        }

        /// <summary>
        /// No legacy cache key is produced here.
        /// </summary>
        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        /// <summary>
        /// Config-driven identity options are not supported here, so every option resolves to null.
        /// </summary>
        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // The display name ignores the call arguments and the identifying properties.
            return backendInfo.DisplayName;
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
        {
            // The backend info fills a dictionary keyed by BackendIdentifyingProperty, and each
            // key is then converted to its enum string for the string-keyed map the base expects.
            var strDictionary = new System.Collections.Generic.Dictionary<BackendIdentifyingProperty, string>();

            backendInfo.AddIdentifyingProperties(strDictionary);

            ADMap<string, string> resultSet = new ADHashMap<string, string>();

            foreach (var pair in strDictionary)
            {
                resultSet.put(pair.Key.ToEnumString(), pair.Value);
            }

            return resultSet;
        }

        public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            // Uses the backend's display name as the key passed to findBackendInfo, the same name
            // generateDisplayName returns.
            base.findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, backendInfo.DisplayName);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            // Nullable, so a resolver built with null reports no exit-point type.
            return exitPointType;
        }

        protected internal override string getExitPointSubtype()
        {
            // The exit-point name given to the constructor is reported as the subtype.
            return exitPointName;
        }
    }

    /// <summary>
    /// Immutable snapshot of one intercepted call; the properties have private setters and are
    /// assigned only in the constructor.
    /// </summary>
    struct MethodContext : IMethodContext
    {
        public MethodContext(object invokedObject, object[] paramValues, Exception thrownException = null, object returnValue = null)
        {
            this.This = invokedObject;
            this.ExceptionContent = thrownException;
            this.ReturnValue = returnValue;
            this.paramValues = paramValues;
        }

        public object This
        {
            get;
            private set;
        }

        public Exception ExceptionContent
        {
            get;
            private set;
        }

        public object ReturnValue
        {
            get;
            private set;
        }

        public int ParameterCount
        {
            get
            {
                // A null argument array counts as zero parameters.
                if (paramValues == null) return 0;
                return paramValues.Length;
            }
        }

        private object[] paramValues;

        public object GetParameterValue(int index)
        {
            // Null arguments give null for any index; otherwise an index outside the array throws
            // IndexOutOfRangeException.
            if (paramValues == null) return null;
            return paramValues[index];
        }


    }

}
