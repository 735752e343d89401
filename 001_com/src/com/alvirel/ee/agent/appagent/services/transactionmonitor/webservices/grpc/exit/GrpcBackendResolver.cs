/*
 * Identifies the backend of a gRPC exit call and builds its identifying properties and display
 * name. Discovery configuration is static, shared by every instance and replaced through
 * setStaticDiscoveryConfig, which also records whether the new configuration equals the default
 * .NET web-service one. identifyBackendHost picks its path from that flag. The default path reuses
 * the first configured entry and the older cache key, while the other path looks up a matching
 * entry and derives the key from it. Both paths end in findBackendInfo with that key.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.csspecific.mutable;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.grpc.exit
{

    public class GrpcBackendResolver : AWebserviceBackendResolver
    {
        public static new readonly ILogger logger = new LazyLogger("com.alvirel.tm.grpc.GrpcBackendResolver");
        /// <summary>
        /// Volatile, so calls on other threads see a list installed by setStaticDiscoveryConfig. It
        /// stays null until the first set.
        /// </summary>
        private static volatile IList<AgentBackendDiscoveryConfig> discoveryConfig = null;
        /// <summary>
        /// True at start, so before any configuration arrives identifyBackendHost takes the default
        /// path.
        /// </summary>
        private static bool defaultConfigAsIs = true;

        public GrpcBackendResolver() : base(AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WEB_SERVICE_CONFIG())
        {}

        /// <summary>
        /// The flag is recomputed from the new list on every call.
        /// </summary>
        public static void setStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            discoveryConfig = discoveryConfigs;
            defaultConfigAsIs = AFastBackendResolver.isDefaultConfigAsIs(discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WEB_SERVICE_CONFIG());
        }
        protected override internal string getVendorName() {
            return GrpcConstants.GRPC_VENDOR;
        }

        /// <summary>
        /// Holds one empty slot per identifying property of the default configuration, and is
        /// handed to getMatchedConfig and getCacheKey on the non-default path.
        /// </summary>
        public override String[] getInputArray() {
            return new String[AgentBackendDiscoveryConfigDefaults.getDEFAULT_DOTNET_WEB_SERVICE_CONFIG().getIdProperties().Length];
        }

        /// <summary>
        /// Returns null when the exit call carries no invoke info. Empty service names and URLs are
        /// left out, so the map may hold only the vendor. Service name and URL pass through
        /// cropString with limits of 50 and 100.
        /// </summary>
        protected override internal ADMap<String, String> old_generateIdentifyingProperties(WebServiceCurrentExitCall exitCall) {
            IWebServiceInvokeInfo invokeInfo = exitCall.getServiceInfo();
            if (invokeInfo == null) {
                logger.Debug("Cannot extract identifying properties as no WebServiceInvokeInfo found in exit call.");
                return null;
            }

            logger.Debug("old generate identifying properties");
            ADMap<String, String> identifyingProperties = new ADHashMap<String, String>();

            String webServiceName = invokeInfo.getWebServiceName();
            if (StringOperations.isNotEmpty(webServiceName)) {
                identifyingProperties.put(EnumHelper.getNameForEnumConstant(1, WebServiceExitCallConstants.SERVICE_NAME),
                        StringOperations.cropString(webServiceName, 50));
            }

            String serviceURL = invokeInfo.getServiceURL();
            if (StringOperations.isNotEmpty(serviceURL)) {
                identifyingProperties.put(EnumHelper.getNameForEnumConstant(0, WebServiceExitCallConstants.TRANSPORT_URL),
                        StringOperations.cropString(serviceURL, 100));
            }

            identifyingProperties.put(EnumHelper.getNameForEnumConstant(3, WebServiceExitCallConstants.VENDOR_NAME), getVendorName());

            return identifyingProperties;

        }

        /// <summary>
        /// Example: service helloworld.Greeter gives helloworld.Greeter-gRPC, and UnknownService
        /// with URL localhost:50051 gives localhost:50051-gRPC. A missing service name appends
        /// nothing, so the result is just gRPC, the same as UnknownService without a URL.
        /// </summary>
        protected override internal String old_generateDisplayName(ADMap<String, String> identifyingProperties, ADMap<String, String> metaData) {
            StringBuilder sb = new StringBuilder();
            String serviceName = identifyingProperties.get(EnumHelper.getNameForEnumConstant(1, WebServiceExitCallConstants.SERVICE_NAME));
            if (GrpcConstants.UNKNOWN_SERVICE_NAME.Equals(serviceName)) {
                String serviceURL = identifyingProperties.get(EnumHelper.getNameForEnumConstant(0, WebServiceExitCallConstants.TRANSPORT_URL));
                if (StringOperations.isNotEmpty(serviceURL)) {
                    sb.Append(serviceURL);
                }
            }
            else {
                sb.Append(serviceName);
            }
            if (sb.Length > 0) {
                sb.Append("-");
            }
            sb.Append(getVendorName());
            return (sb.ToString());
        }

        public override void identifyBackendHost(System.Object invokedObject, String className, String methodName,
            System.Object[] paramValues, Exception thrownException, System.Object returnValue, IRequestDataStore exitCallTracker,
            CurrentExitCall exitCall) {
            String cacheKey;
            if (defaultConfigAsIs)
            {
                // With no list installed the matched config is left unset, yet the default path
                // still runs.
                if (discoveryConfig != null)
                {
                    exitCall.setMatchedConfig(discoveryConfig[0]);
                }

                cacheKey = getOldFashionedCacheKey(exitCall, invokedObject);

                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheKey);

            }
            else
            {
                // The same input array goes to getMatchedConfig and then to getCacheKey.
                String[] inputValues = getInputArray();
                AgentBackendDiscoveryConfig matchedConfig = getMatchedConfig(discoveryConfig, inputValues, exitCall, invokedObject);

                cacheKey = getCacheKey(matchedConfig, inputValues, exitCall, invokedObject);

                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheKey);
            }
        }
    }
}
