using System;
using System.Collections.Generic;
using System.Globalization;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using static com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    /**
 * This abstract class implements the logic needed to resolve the URL in a channel that's derived from
 * IChannel. Other methods are left to be implemented by deriving classes which are both to extract
 * the Action (a string that contains the service contract and the operation contract) and retrieve
 * the remote address URI.
 */

    internal abstract class ASharedWCFResolver : AFastBackendResolver
    {
        protected const string WcfSoapAction = "SOAPAction";
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.AWCFResolver");

        /// <summary>
        /// Option names in display-name order; OptionPrefix must have the same length.
        /// </summary>
        private static readonly string[] OrderedOptionList = new string[] { "Configuration Name", "Remote Address", "OperationContract",
            "ServiceContract", "URL", "Host", "Port", "Soap Action"};

        private static readonly string[] OptionPrefix = new string[OrderedOptionList.Length];

        /**
         * The discovery config. Only the first (default) config is supported when setting the
         * transaction split off a destination. This logic implemented in the Backend Detection Service
         */
        private static volatile IList<AgentBackendDiscoveryConfig> _discoveryConfig;

        private static bool _defaultConfigAsIs = true;
        private static bool _disableSoapHeaderCorrelationNonHttp = false;

        /// <summary>
        /// May be null or empty; Action maps null to "" so splitting never sees null.
        /// </summary>
        private readonly string _action;
        private string _serviceContract = string.Empty;
        private string _operationContract = string.Empty;
        private AgentBackendDiscoveryConfig _matchedConfig;
        private string _cacheKey;

        /// <summary>
        /// Makes SplitActions run once, so later changes to Action are not reflected.
        /// </summary>
        private bool _splitDone;
        protected abstract System.Uri GetRemoteAddressUri();

        protected abstract object GetSoapActionHeader();

        /// <summary>
        /// Should this resolver disable setting the Soap Header Correlation
        /// If a non-HTTP <see cref="T:System.ServiceModel.Channels.Binding" /> is used,
        /// the SOAP header gets overwritten and could break the service call.
        /// Default value: <see langword="false" />
        /// </summary>
        public static bool DisableSoapHeaderCorrelationNonHttp
        {
            get => _disableSoapHeaderCorrelationNonHttp;
            set
            {
                if (_disableSoapHeaderCorrelationNonHttp != value)
                {
                    Log.Info($"Disable SOAP header correlation for non-HTTP setting updated to {value}");
                }

                _disableSoapHeaderCorrelationNonHttp = value;
            }
        }

        protected ASharedWCFResolver(string action)
        {
            _action = action;
            if (string.IsNullOrEmpty(_action) && Log.IsDebugEnabled)
            {
                Log.Debug("Unable to get operation action for this exit call");
            }
        }

        public string Action
        {
            get { return _action ?? ""; }
        }

        public static void SetStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs)
        {
            _discoveryConfig = discoveryConfigs;
            _defaultConfigAsIs = isDefaultConfigAsIs(_discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WCF_CONFIG());
        }

        public override string getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, Object invokedObject)
        {
            if (bio == null)
            {
                return null;
            }
            // May be null, in which case every URI-based branch below throws; only the contract
            // and Soap Action names avoid the dereference.
            Uri remoteAddr = GetRemoteAddressUri();
            String value = null;
            if (bio.getName().Equals("Remote Address"))
            {
                value = remoteAddr.OriginalString;
            }
            else if (bio.getName().Equals("Host"))
            {
                value = remoteAddr.Host;
            }
            else if (bio.getName().Equals("Port"))
            {
                value = remoteAddr.Port.ToString();
            }
            else if (bio.getName().Equals("URL"))
            {
                value = remoteAddr.AbsoluteUri.ToString();
            }
            else if (bio.getName().Equals("Query String"))
            {
                value = remoteAddr.Query;
            }
            else if (bio.getName().Equals("OperationContract"))
            {
                value = GetOperationContract();
            }
            else if (bio.getName().Equals("ServiceContract"))
            {
                value = GetServiceContract();
            }
            else if (bio.getName().Equals("Soap Action"))
            {
                object soapHeader = GetSoapActionHeader();
                if (soapHeader != null)
                {
                    value = soapHeader.ToString();
                }
            }
            if (string.IsNullOrEmpty(value))
            {
                return APP_NULL;
            }
            return value;
        }

        public override string[] getInputArray()
        {
            return new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WCF_CONFIG().getIdProperties().Length];
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, Object invokedObject)
        {
            return null;
        }

        public override void identifyBackendHost(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            if (_defaultConfigAsIs)
            {
                // With the default config only the first entry is recorded on the exit call, so
                // the list must hold at least one entry.
                if (_discoveryConfig != null)
                {
                    exitCall.setMatchedConfig(_discoveryConfig[0]);
                }
                // The cache key is the URI without query and fragment, so calls to one endpoint
                // with different query strings share one backend.
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, GetID(GetRemoteAddressUri()));
            }
            else
            {
                String[] input = getInputArray();
                _matchedConfig = getMatchedConfig(_discoveryConfig, input, exitCall, invokedObject);
                _cacheKey = getCacheKey(_matchedConfig, input, exitCall, invokedObject);
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, _cacheKey);
            }

            if (Log.IsTraceEnabled)
            {
                LogTraceInfo();
            }
        }

        public string GetServiceContract()
        {
            string serviceContract = "";
            // Action never returns null, so this guard does not trigger; an empty action yields an
            // empty service contract.
            if (Action == null)
            {
                return serviceContract;
            }
            SplitActions();
            serviceContract = _serviceContract;
            return serviceContract;
        }

        public string GetOperationContract()
        {
            string operationContract = "";
            if (Action == null)
            {
                return operationContract;
            }
            SplitActions();
            operationContract = _operationContract;
            return operationContract;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.WCF;
        }

        /// <summary>
        /// Maps the identifying properties of current exit call. We either populate the Remote Address if we 
        /// are using the default config or we populate all the identifying properties as per the custom config.
        /// </summary>
        /// <param name="invokedObject"></param>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <param name="paramValues"></param>
        /// <param name="thrownException"></param>
        /// <param name="returnValue"></param>
        /// <param name="exitCall"></param>
        /// <returns>identifyingProperties Map</returns>
        protected internal override ADMap<String, String> generateIdentifyingProperties(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException,
                                                                                           Object returnValue, CurrentExitCall exitCall)
        {
            ADMap<String, String> identifyingProperties = new ADHashMap<String, String>(); ;
            if (_defaultConfigAsIs)
            {
                // Same key as the cache key in identifyBackendHost, so the display name below
                // matches it; a null URI leaves the map empty.
                var id = GetID(GetRemoteAddressUri());
                if (!String.IsNullOrEmpty(id))
                {
                    identifyingProperties.put("Remote Address", id);
                }
            }
            else
            {
                if (_matchedConfig != null)
                {
                    identifyingProperties = constructIdentifyingPropertiesMap(new String[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WCF_CONFIG().getIdProperties().Length], _matchedConfig, exitCall, invokedObject);
                }
                else
                {
                    throw new InvalidOperationException(" No config matched for WCF and we are trying to get identifying properties");
                }
            }
            return identifyingProperties;
        }

        /// <summary>
        /// Generates a friendly identifier of the backend and exit point type being invoked.This friendly identifier is a
        /// combination of the matched config name + contact information about the backend.If an identifying property is
        /// available, the generated name would look something like "MyMatchedConfigName[url.value]".
        /// If there are no exposed identifying properties, the name would just
        /// equate to the name of the matched configuration.
        /// </summary>
        /// <param name="invokedObject">the object that is being invoked</param>
        /// <param name="className">the class that is being intercepted</param>
        /// <param name="methodName">method that is being intercepted inside of the class. Please note that full name of the
        /// method is passed in, including the param signature. E.g. send()</param>
        /// <param name="paramValues">the values of the parameters</param>
        /// <param name="thrownException">the exception that was thrown, null if no exception was observed</param>
        /// <param name="returnValue">the value of the method's return value, null if void</param>
        /// <param name="exitCall">the current call that's being tracked, the class that invokes the
        /// resolver should set the type of exit call and mark it properly</param>
        /// <param name="identifyingProperties">Name-Value pair of the Identifying properties.</param>
        /// <param name="metaData">Name-Value pair of the Meta data.</param>
        /// <returns>The user friendly name of the backend and exit point type.</returns>
        protected internal override String generateDisplayName(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException,
                                                                Object returnValue, CurrentExitCall exitCall, ADMap<String, String> identifyingProperties, ADMap<String, String> metaData)
        {

            if (_defaultConfigAsIs)
            {
                // Returns null when no remote address could be read.
                return identifyingProperties.get("Remote Address");
            }
            else
            {
                String displayName = null;
                if (_matchedConfig != null)
                {
                    if (identifyingProperties != null && !identifyingProperties.isEmpty())
                    {
                        // The cache key, when set, is used as the display name in preference to
                        // building one from the properties.
                        displayName = _cacheKey ?? generateUserFriendlyBackendName(OrderedOptionList, OptionPrefix, identifyingProperties, _matchedConfig);
                    }
                    else
                    {
                        displayName = _matchedConfig.getName();
                    }
                }
                return displayName;
            }
        }

        protected bool IsHttpBasedChannel
        {
            get
            {
                var uri = GetRemoteAddressUri();
                if (uri == null)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Remote address is null. Assuming channel is not HTTP based.");
                    }
                    return false;
                }
                // Only http and https count, compared case-insensitively, e.g. "net.tcp" yields
                // false.
                return
                  string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                  string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
		/// log the input property details.
		/// </summary>
		private void LogTraceInfo()
        {
            // Trace output only; any failure here, such as a null remote address, is logged and
            // swallowed so it cannot break the intercepted call.
            try
            {
                Uri remoteAddr = GetRemoteAddressUri();
                if (Log.IsTraceEnabled)
                {
                    Log.Trace($"The action value {remoteAddr.OriginalString}");
                    Log.Trace($"host {remoteAddr.Host}");
                    Log.Trace($"port {remoteAddr.Port.ToString(CultureInfo.InvariantCulture)}");
                    Log.Trace($"uri {remoteAddr.AbsoluteUri}");
                    Log.Trace($"query {remoteAddr.Query}");
                    Log.Trace($"opc {GetOperationContract()}");
                    Log.Trace($"svcc {GetServiceContract()}");
                }
                var soapHeader = GetSoapActionHeader();
                if (Log.IsTraceEnabled && soapHeader != null)
                {
                    Log.Trace($"soaa {soapHeader}");
                }
            }
            catch (Exception e)
            {
                Log.Trace(e, "trace values wcf");
            }
        }
        private static string GetID(Uri remoteAddrUri)
        {
            if (remoteAddrUri == null)
            {
                return null;
            }
            return remoteAddrUri.GetComponents(UriComponents.Scheme | UriComponents.Host | UriComponents.Port | UriComponents.Path,
                UriFormat.UriEscaped);
        }

        private void SplitActions()
        {
            if (_splitDone)
            {
                return;
            }
            var pos = Action.LastIndexOf('/');
            if (pos == -1)
            {
                _serviceContract = Action;
            }
            else
            {
                _operationContract = Action.Substring(pos + 1);
                _serviceContract = Action.Substring(0, pos);
            }
            _splitDone = true;
        }
    }
}
