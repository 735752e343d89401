/*
 * Identifies the backend of a Service Bus sender call from two values that MessageSenderReflector
 * reads off the sender object: its URI and its entity path. generateIdentifyingProperties stores
 * the full URI as Address, its host as Host, and the entity path as Path. generateDisplayName
 * joins Address and Path back together. GetDestination performs the same join directly from the
 * sender. That string is the cache key in identifyBackendHost, and the interceptors use it as
 * snapshot and continuation detail. The legacy configuration hooks all return null.
 */
using System;
using System.IO;

using AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore
{
    internal class MessageSenderBackendResolver : AFastBackendResolver
    {
        protected static readonly LazyLogger
            Log = new LazyLogger("com.alvirel.tm.MessageSenderBackendResolver");

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointSubtype()
        {
            return "Azure Service Bus";
        }

        protected internal override string generateDisplayName(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue,
            CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // Reads back the Address and Path that generateIdentifyingProperties stored; either is
            // null if that method returned an empty map.
            var address = identifyingProperties.get(BackendIdentifyingProperty.Address.ToEnumString());
            var path = identifyingProperties.get(BackendIdentifyingProperty.Path.ToEnumString());
            if (address != null && path != null)
            {
                return Path.Combine(address, path);
            }

            Log.Debug(
                $"Cannot generate name for Service Bus exit call if Address [{address}] or Path [{path}] is null");
            return null;
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject,
            string className, string methodName, object[] paramValues, Exception thrownException, object returnValue,
            CurrentExitCall exitCall)
        {
            // Returned empty rather than partially filled when the URI or the path is missing, so
            // Address, Host and Path are either all present or all absent.
            ADHashMap<string, string> info = new ADHashMap<string, string>();

            Uri uri = GetUri(invokedObject);
            string entityPath = GetEntityPath(invokedObject);
            if (uri == null || entityPath == null)
            {
                Log.Debug(
                    $"Cannot set identifying properties for Service Bus exit call if Uri [{uri}] or Path [{entityPath}] is null");
                return info;
            }

            // Uri.ToString gives the full address; Host keeps only the host name, so backends can
            // be grouped by namespace host.
            var address =  uri.ToString();
            var host = uri.Host;

            info[BackendIdentifyingProperty.Address.ToEnumString()] = address;
            info[BackendIdentifyingProperty.Host.ToEnumString()] = host;
            info[BackendIdentifyingProperty.Path.ToEnumString()] = entityPath;
            return info;
        }

        public override void identifyBackendHost(object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            // The destination doubles as the cache key; when it is null, findBackendInfo is
            // skipped and no backend is recorded for this call.
            var cacheableDestination = GetDestination(invokedObject);
            if (cacheableDestination == null)
            {
                Log.Debug("Cannot find Backend Info if cache-able identifier is null");
                return;
            }

            findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall,
                cacheableDestination);

        }

        /// <summary>
        /// This hook and the next two return null; this resolver identifies backends only through
        /// the URI and entity path.
        /// </summary>
        public override string[] getInputArray()
        {
            return null;
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio,
            CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        public string GetDestination(object invokedObject)
        {
            Uri uri = GetUri(invokedObject);
            string entityPath = GetEntityPath(invokedObject);
            if (uri != null && entityPath != null)
            {
                // Same join as generateDisplayName, but computed from the live sender object
                // rather than from stored properties.
                return Path.Combine(uri.ToString(), entityPath);
            }

            Log.Debug($"Cannot generate details for Service Bus exit call if Uri [{uri}] or Path [{entityPath}] is null");
            return null;
        }

        private static Uri GetUri(object invokedObject)
        {
            return MessageSenderReflector.GetUri(invokedObject);
        }

        private static string GetEntityPath(object invokedObject)
        {
            return MessageSenderReflector.GetEntityPath(invokedObject);
        }
    }
}
