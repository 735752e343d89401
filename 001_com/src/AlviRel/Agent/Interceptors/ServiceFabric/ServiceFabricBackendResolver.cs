/*
 * Names the backend of an outgoing Service Fabric remoting call and adds headers to the outgoing
 * message. A resolver is built per call from the service interface type, the actor and v2 flags,
 * the method id, the call target and the call's first argument. Its Uri, MethodName and TypeName
 * properties supply the URL, OperationContract and ServiceContract values through getRuntimeValue.
 * When the static discovery config counts as the default, the URI alone identifies the backend.
 * Otherwise identifyBackendHost must run first, because it sets the matched config and cache key
 * that the display-name and identifying-property methods read.
 */
using AlviRel.Agent.Interceptors.ServiceFabric.Reflectors;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Text;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    internal class ServiceFabricBackendResolver : AFastBackendResolver
    {
        /// <summary>
        /// Shared by all instances: it maps a service interface type to a table from method id to
        /// method name, built by MethodName when a type is missing.
        /// </summary>
        private static readonly ConcurrentReferenceHashMap<Type, Dictionary<int, string>> ServiceMethods = new BoundedConcurrentReferenceHashMap<Type, Dictionary<int, string>>(16, 0.75f, 5000);
        protected static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ServiceFabricBackendResolver");
        /// <summary>
        /// These are the option names that getRuntimeValue answers, in the order passed to
        /// generateUserFriendlyBackendName.
        /// </summary>
        private static readonly string[] OrderedOptionList = {
            "OperationContract", "ServiceContract", "URL"
        };
        /// <summary>
        /// Has one slot per entry of OrderedOptionList and is passed alongside it when a name is
        /// built.
        /// </summary>
        private static readonly string[] OptionPrefix = new string[OrderedOptionList.Length];
        /// <summary>
        /// Static and set by SetStaticDiscoveryConfig, so one config list and one default flag
        /// govern every resolver.
        /// </summary>
        private static IList<AgentBackendDiscoveryConfig> _discoveryConfig;
        private static bool _defaultConfigAsIs;
        private readonly ServiceRemotingPartitionClientReflector _serviceRemotingPartitionClientReflector;
        private readonly ServiceRemotingMessageHeadersReflector _serviceRemotingMessageHeadersReflector;
        private readonly ServiceRemotingRequestMessageReflector _serviceRemotingRequestMessageReflector;
        private readonly bool _isActor;
        private readonly bool _isv2;
        private readonly int _methodId;
        private string _uri;
        private string _typeName;
        private string _methodName;
        private AgentBackendDiscoveryConfig _matchedConfig;
        private string _cacheKey;

        /// <summary>
        /// paramValues needs at least one element. Its first entry is wrapped as a v2 request
        /// message when isv2 is true and as v1 message headers otherwise, so exactly one of the two
        /// reflectors exists.
        /// </summary>
        public ServiceFabricBackendResolver(Type serviceType, bool isActor, bool isv2, int methodId, object invokedObject, object[] paramValues)
        {
            ServiceType = serviceType;
            _isActor = isActor;
            _isv2 = isv2;
            _methodId = methodId;
            _serviceRemotingPartitionClientReflector = new ServiceRemotingPartitionClientReflector(invokedObject);
            if(_isv2)
            {
                _serviceRemotingRequestMessageReflector = new ServiceRemotingRequestMessageReflector(paramValues[0]);
            }
            else
            {
                _serviceRemotingMessageHeadersReflector = new ServiceRemotingMessageHeadersReflector(paramValues[0]);
            }
        }

        public static void SetStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs)
        {
            _discoveryConfig = discoveryConfigs;
            // The comparison with the default config is made once here and stored, so each call
            // only checks a flag to pick default or custom handling.
            _defaultConfigAsIs = isDefaultConfigAsIs(_discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_SERVICE_FABRIC_CONFIG());
        }

        public Type ServiceType { get; }

        public string Uri
        {
            get
            {
                if(_uri == null)
                {
                    var uri = _serviceRemotingPartitionClientReflector.ServiceUri;
                    // Falls back to the text "Unknown URI" when the partition client yields no
                    // URI; the result is cached for this resolver.
                    _uri = uri != null ? uri.ToString() : "Unknown URI";
                }
                return _uri;
            }
        }

        public string MethodName
        {
            get
            {
                // Stays null when ServiceType is null; otherwise it is resolved once per resolver
                // and cached.
                if(_methodName == null && ServiceType != null)
                {
                    var serviceApi = ServiceMethods.get(ServiceType);
                    if(serviceApi == null)
                    {
                        serviceApi = new Dictionary<int, string>();

                        // The flags choose the description source: v2 actors go through
                        // CreateUsingCRCId, v1 actors through Create, and non-actor services
                        // through the matching service reflectors.
                        var methodList = _isv2 
                            ? (_isActor ? ActorInterfaceDescriptionv2Reflector.Create(ServiceType) : ServiceInterfaceDescriptionv2Reflector.Create(ServiceType)).MethodsReflectors 
                            : _isActor ? ActorInterfaceDescriptionReflector.Create(ServiceType).MethodsReflectors : ServiceInterfaceDescriptionReflector.Create(ServiceType).MethodsReflectors;

                        foreach(var method in methodList)
                        {
                            string val;
                            // Duplicate ids keep the first name. For example, ids 5 Get, 5 Fetch
                            // and 7 Put give {5: Get, 7: Put}, with one Info line for the clash.
                            if(serviceApi.TryGetValue(method.Id, out val))
                            {
                                Log.Info($"Duplicate method id: {method.Id} for {val} and {method.Name}");
                            }
                            else
                            {
                                serviceApi.Add(method.Id, method.Name);
                            }
                        }
                        ServiceMethods.put(ServiceType, serviceApi);
                    }

                    // With the table above, a method id of 9 gives "Unknown method".
                    if(!serviceApi.TryGetValue(_methodId, out _methodName))
                    {
                        _methodName = "Unknown method";
                    }
                }
                
                return _methodName;
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName ?? (_typeName = ServiceType != null
                    ? ServiceType.FullName 
                    : "Unknown Type");
            }
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // On the default path the display name is only the URL property that
            // generateIdentifyingProperties stored.
            if(_defaultConfigAsIs)
            {
                return identifyingProperties.get("URL");
            }
            else
            {
                string displayName = null;
                if(_matchedConfig != null)
                {
                    if(identifyingProperties != null && !identifyingProperties.isEmpty())
                    {
                        // Prefers the cache key computed in identifyBackendHost and builds a name
                        // from the ordered options only when that key is null; with no matched
                        // config, the method returns null.
                        displayName = _cacheKey ?? generateUserFriendlyBackendName(OrderedOptionList, OptionPrefix, identifyingProperties, _matchedConfig);
                    }
                    else
                    {
                        // Non-empty identifying properties are required for the built name;
                        // without them the matched config's own name is used.
                        displayName = _matchedConfig.getName();
                    }
                }
                return displayName;
            }
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointSubtype()
        {
            return "Azure Service Fabric";
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
        {
            ADHashMap<string, string> identifyingProperties = new ADHashMap<string, string>();

            if(_defaultConfigAsIs)
            {
                string uri = Uri;
                // The URL property is added only for a non-empty URI; otherwise the map stays
                // empty.
                if(!string.IsNullOrEmpty(uri))
                {
                    identifyingProperties["URL"] = uri;
                }
            }
            else
            {
                if(_matchedConfig != null)
                {
                    // Relies on identifyBackendHost having set _matchedConfig; the array has one
                    // slot per id property of the default config, as in getInputArray.
                    identifyingProperties = (ADHashMap<string, string>)constructIdentifyingPropertiesMap(new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_SERVICE_FABRIC_CONFIG().getIdProperties().Length], _matchedConfig, exitCall, invokedObject);
                }
                else
                {
                    // Reached when this runs before identifyBackendHost, or when
                    // identifyBackendHost found no matching config.
                    throw new InvalidOperationException("No config matched for Remoting while obtaiing identifying properties");
                }
            }
            return identifyingProperties;
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            if ( bio == null )
            {
                return null;
            }

            // An unrecognized option name leaves value null and, like an empty value, returns
            // APP_NULL.
            string value = null;
            if(bio.getName().Equals("URL"))
            {
                value = Uri;
            }
            else if(bio.getName().Equals("OperationContract"))
            {
                value = MethodName;
            }
            else if(bio.getName().Equals("ServiceContract"))
            {
                value = TypeName;
            }

            if(string.IsNullOrEmpty(value))
            {
                return APP_NULL;
            }

            return value;
        }

        public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            if(_defaultConfigAsIs)
            {
                // On the default path the first discovery config is recorded as matched when a
                // list is set, and the URI serves as the backend key.
                if(_discoveryConfig != null)
                {
                    exitCall.setMatchedConfig(_discoveryConfig[0]);
                }
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, Uri);
                return;
            }

            // Order matters here: the matched config feeds the cache key, and both fields are read
            // later by generateDisplayName and generateIdentifyingProperties.
            var runtimeValues = getInputArray();
            _matchedConfig = getMatchedConfig(_discoveryConfig, runtimeValues, exitCall, invokedObject);
            _cacheKey = getCacheKey(_matchedConfig, runtimeValues, exitCall, invokedObject);
            findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, _cacheKey);
        }

        public override string[] getInputArray()
        {
            // Returns a fresh array of nulls, one slot per identifying property of the default
            // config.
            return new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_SERVICE_FABRIC_CONFIG().getIdProperties().Length];
        }

        public void AddHeader(string headerName, string headerValue)
        {
            // The v1 headers reflector exists only when isv2 was false, so its absence selects the
            // v2 request message. Values are written as UTF-8 bytes, and a null value makes
            // GetBytes throw.
            if(_serviceRemotingMessageHeadersReflector != null)
            {
                _serviceRemotingMessageHeadersReflector.AddHeader(headerName, Encoding.UTF8.GetBytes(headerValue));
            }
            else
            {
                _serviceRemotingRequestMessageReflector.AddHeader(headerName, Encoding.UTF8.GetBytes(headerValue));
            }
        }
    }
}
