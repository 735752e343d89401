/*
 * Identifies a Redis cache backend reached through a connection multiplexer, using the first DNS
 * or IP endpoint it exposes as the host. The host is discovered once per resolver instance and
 * cached, and identifyBackendHost, generateIdentifyingProperties and GetDetails all go through
 * that cached lookup. generateIdentifyingProperties stores the host under the key Host, which
 * generateDisplayName reads back, so the display name is the host string. Runtime values and
 * legacy cache keys come back as null.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using AlviRel.Common.Utilities.Delegates;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Common.Utilities.TypeUtils;
using static AlviRel.Agent.Instrumentors.Redis;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.BackendResolvers 
{
    internal class RedisStackExchangeResolver : AFastBackendResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RedisStackExchangeResolver");

        /// <summary>
        /// Static and shared by all instances; reads the EndPoints collection from a marked
        /// multiplexer.
        /// </summary>
        private static MarkedGetter<System.Collections.ObjectModel.Collection<EndPoint>, IConnectionMultiplexer> _endpointsGetter = new("EndPoints");

        /// <summary>
        /// Reads the Host property of a DNS endpoint, which carries no port.
        /// </summary>
        private static SafeGetter<string, EndPoint> _dnsEndpointHostGetter = new(new[] { "Host" }, false);

        private string _host;
        /// <summary>
        /// Set in the finally block, so discovery runs once per instance whether it succeeds, finds
        /// nothing or throws; after a failure _host stays null for good.
        /// </summary>
        private bool _hostDiscoveryDone;

        public string GetHost(Marker<IConnectionMultiplexer> invokedObject)
        {
            if (_hostDiscoveryDone)
            {
                return _host;
            }

            try
            {
                System.Collections.ObjectModel.Collection<EndPoint> endPointsCollection = _endpointsGetter.Invoke(invokedObject);

                if (endPointsCollection is { Count: > 0 })
                {
                    foreach (var endPointObject in endPointsCollection)
                    {
                        Log.Trace($"Redis endpoint type [{endPointObject.GetType().FullName}]: {endPointObject}");
                        
                        // DNS endpoints are matched by full type name and yield only the host
                        // name, without a port.
                        if (endPointObject.GetType().FullName == "System.Net.DnsEndPoint")
                        {
                            _host = _dnsEndpointHostGetter.Invoke(endPointObject);
                        }
                        else if (endPointObject is IPEndPoint ipEndPoint)
                        {
                            _host = $"{ipEndPoint.Address}:{ipEndPoint.Port}";
                        }
                        
                        // The first endpoint that yields a host wins; any other endpoint type
                        // leaves _host null and the loop moves on.
                        if (_host != null)
                        {
                            break;
                        }
                    }

                    if (_host == null)
                    {
                        Log.Debug("Could not determine Redis cache host. No known endpoints (DNS or IP) found.");
                    }
                    else
                    {
                        Log.Trace($"Determined Redis host name: {_host}");
                    }
                }
                else
                {
                    Log.Debug("Could not determine Redis cache host. No endpoints found.");
                }
            }
            catch (Exception x)
            {
                // The exception is logged and swallowed, so the caller receives a null host.
                Log.Warn(x , "Failed to determine Redis cache host name with exception");
            }
            finally
            {
                _hostDiscoveryDone = true;
            }

            return _host;
        }


        public string GetDetails(Marker<IConnectionMultiplexer> invokedObject)
        {
            return GetHost(invokedObject);
        }

        #region NotUtil Interface: MethodInterceptorCallback     
        public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, 
            object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            // The invoked object is wrapped as a multiplexer marker before the host lookup, and
            // the resulting host is handed to findBackendInfo with the call's data.
            findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, GetHost(Marker.Mark<IConnectionMultiplexer>(invokedObject)));
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CACHE;
        }

        protected internal override string getExitPointSubtype()
        {
            return "Redis Cache";
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
        {
            // The host may be null here when discovery found nothing or failed.
            return new ADHashMap<string, string> {["Host"] = GetHost(Marker.Mark<IConnectionMultiplexer>(invokedObject))};
        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // Uses the Host entry, which generateIdentifyingProperties fills with the discovered
            // host.
            return identifyingProperties.get("Host");
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            // No backend identity option is resolved at runtime; every option yields null.
            return null;
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            // No legacy cache key is produced for this backend.
            return null;
        }
        #endregion
    }
}
