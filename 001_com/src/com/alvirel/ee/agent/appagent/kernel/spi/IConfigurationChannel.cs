/*
 * Declares the agent's view of its link to the controller. It exposes identity values for the
 * account, machine, node, component, application, vendor and server, along with controller host,
 * port, version and time-skew handler. It also reports registration, enablement and reporting
 * flags. Other code can use it to subscribe to service config changes, registration completion,
 * controller GUID updates and connectivity events, and to hand in metric aggregator factories.
 */
using com.alvirel.ee.agent.commonservices.config;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.version;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IConfigurationChannel
    {
        /// <summary>
        /// Returns the context whose IConfigurationChannelState objects move registration forward
        /// through nextTransition.
        /// </summary>
        IConfigurationChannelContext getConfigurationContext();

        string getAccountKey();

        bool isStopReportingData();

        bool isInitialized();
        
        bool isControllerCommunicationActive();
        
        bool isRegisteredAndAgentEnabled();
        
        string getControllerHost();
        
        int getControllerPort();
        
        string getMachineID();
        
        string getNodeIDString();
        
        long getNodeID();
        
        string getComponentIDString();
        
        long getComponentID();
        
        string getApplicationID();
        
        string getVendorID();
        
        string getServerID();
        
        IControllerTimeSkewHandler getSkewHandler();

        bool isTestMode();

        void setServerVersion(string serverVersion);
        
        bool isAgentEnabled();

        bool isRegistered();

        string getApplicationName();

        string getComponentName();

        string getComponentNodeName();

        string getUniqueHostInformation();

        ControllerVersion getControllerVersion();

        void addListener(string serviceName, IServiceConfigListenerBase listener);

        string getAccountGUID();

        string getControllerGUID();

        bool isSelfService();

        bool isComponentNameGenerated();
        
        /// <summary>
        /// Listeners added here can be removed again with deregisterRegistrationCompleteListener.
        /// The controller GUID listener further down uses the same listener type but has no
        /// matching removal.
        /// </summary>
        void registerRegistrationCompleteListener(IConfigChannelRegistrationCompleteListener newListener);

        void deregisterRegistrationCompleteListener(IConfigChannelRegistrationCompleteListener listener);

        void receivedContinuingTranFromSameComponent(string componentId);

        bool isSupportCrossAppCorrelation();

        int getFullConfigRequestsCount();

        void addEventListener(IConnectivityEventListener configurationListener);

        void addMetricAggregatorFactory(IMetricAggregatorFactory factory);

        HttpProxyCredential getHttpProxyCredential();

        void registerControllerGuidUpdateListener(IConfigChannelRegistrationCompleteListener controllerGuidListener);

    }
}
