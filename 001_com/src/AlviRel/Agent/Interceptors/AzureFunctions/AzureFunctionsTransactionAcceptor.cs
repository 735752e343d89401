/*
 * Accepts Azure Functions invocations as business transactions; discovery is always enabled and
 * names come from AzureFunctionsNamingScheme. checkForContinuingTransaction reads the function's
 * binding source. When that source is generic and its first type argument is one of two Service
 * Bus message types, it reads the message's property dictionary. If the ralbevelheader entry is
 * present and non-null, the upstream transaction continues from that header. Getters are cached in
 * static fields, and any failure means the call does not continue an upstream transaction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using AlviRel;
using AlviRel.Log;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AzureFunctions
{
    class AzureFunctionsTransactionAcceptor : POCOTransactionAcceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureFunctionsTransactionAcceptor");
        /// <summary>
        /// getName never reads its properties map, which is why null is passed for it below.
        /// </summary>
        private readonly INamingScheme _namingScheme = new AzureFunctionsNamingScheme();
        private static readonly String[] BindingSourcePath = new String[] { "BindingSource" };
        /// <summary>
        /// Each path is followed step by step from the binding source: first _value, then the
        /// property bag, named UserProperties for the newer message type and Properties for the
        /// older one.
        /// </summary>
        private static readonly String[] UserPropertiesPath = new String[] { "_value", "UserProperties" };
        private static readonly String[] PropertiesPath = new String[] { "_value", "Properties" };
        private const string ServiceBusMessageTypeName = "Microsoft.Azure.ServiceBus.Message";
        private const string ServiceBusV1MessageTypeName = "Microsoft.ServiceBus.Messaging.BrokeredMessage";
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getBindingSource;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getUserProperties;

        public AzureFunctionsTransactionAcceptor(ITransactionMonitor monitor)
            : base(monitor)
        {
        }

        protected internal override Boolean isDiscoveryEnabled(IConfigHolder configHolder)
        {
            return true;
        }

        protected internal override String getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload, IConfigHolder configHolder)
        {
            return _namingScheme.getName(matchPointPayload, null);
        }

        protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload, IBTContext btContext)
        {
            MethodExecutionEnvironment env = ((BasicMatchPointPayload)payload).getMethodEnv();

            try
            {
                // As in the naming scheme, the function instance is taken from the first argument
                // of the intercepted method.
                var actionInstance = env.getParamValues()[0];
                var actionInstanceType = AzureFunctionsNamingScheme.IFunctionInstance.FindInObjectTypeHierarchy(actionInstance);
                if (actionInstanceType == null)
                {
                    Log.Debug("IFunctionInstance interface type cannot be found from function instance object");
                    return false;
                }
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getBindingSource, actionInstanceType, BindingSourcePath, bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                var bindingSource = _getBindingSource.Call(actionInstance);
                // Only generic binding sources are examined, because the message type is read from
                // their first generic type argument; for example, an argument of
                // Microsoft.Azure.ServiceBus.Message selects UserPropertiesPath.
                if (bindingSource.GetType().IsGenericType)
                {
                    var messageType = bindingSource.GetType().GetGenericArguments()[0].FullName;
                    IDictionary<string, object> userProperties = null;
                    Log.Trace($"Received message type = {messageType}");
                    if (messageType == ServiceBusMessageTypeName)
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _getUserProperties, bindingSource, UserPropertiesPath, bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                        userProperties = _getUserProperties.Call(bindingSource) as IDictionary<string, object>;
                    }
                    else if (messageType == ServiceBusV1MessageTypeName)
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate(ref _getUserProperties, bindingSource, PropertiesPath, bindingAttr: BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                        userProperties = _getUserProperties.Call(bindingSource) as IDictionary<string, object>;
                    }

                    // A missing key, a null value, or an unrecognised message type (which leaves
                    // userProperties null) all fall through to return false.
                    if (userProperties != null && userProperties.ContainsKey("ralbevelheader"))
                    {
                        var correlationHeader = userProperties["ralbevelheader"];
                        if (correlationHeader != null)
                        {
                            Log.Debug("Correlation header is found, continuing azure function");
                            // The header value is converted to a string and parsed into
                            // correlation headers, and processContinuingTransaction's result
                            // becomes this method's result.
                            return processContinuingTransaction(CorrelationHeaders.create(correlationHeader.ToString()), null);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reflection and cast failures are logged and treated as no continuation.
                Log.Debug(e, "Exception while checking for continuing transaction for azure function");
            }
            return false;
        }
    }
}
