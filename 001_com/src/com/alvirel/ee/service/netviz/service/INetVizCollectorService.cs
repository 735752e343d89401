/*
 * Declares the network visibility collector as a dynamic service. It gives access to the
 * flow-group registry, agent request, connection manager, property reader, service context,
 * transaction monitor, config channel and flow-group managers. It also holds toggles for
 * monitoring, unmapped entry flow groups, DPI and the flow-group API version, the agent id and DMM
 * mode, and starts or stops the data service and the app-assist manager.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.config.properties;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.rest.agent;
using com.alvirel.ee.util.version;
using com.alvirel.netviz.api.dto.agentconfig;

namespace com.alvirel.ee.service.netviz.service
{
    public interface INetVizCollectorService : IDynamicService
    {
        INetVizFlowGroupRegistry getFlowGroupRegistry();
        INetVizAgentRequest getAsyncNetworkAgentRequest();
        NetVizAgentConnectionManager getNetVizAgentConnectionManager();
        NetVizPropertyReader getNetVizPropertyReader();
        IServiceContext getAgentServiceContext();
        ITransactionMonitor getTxMonitor();
        IConfigurationChannel getConfigChannel();
        NetVizActiveFlowGroupManager getActiveFlowGroupManager();
        NetVizAppAssistManager getNetVizAppAssistManager();
        bool isEnabled();
        void disableMonitoring();
        void enableMonitoring();
        bool isMonitoringDisabled();
        long getAgentId();
        void setAgentId(long agentId);
        NetVizDMMMode getDmmMode();
        void setDmmMode(NetVizDMMMode dmmMode);
        void printDebugInfo();
        void enableUnmappedEntryFlowgroup();
        void disableUnmappedEntryFlowgroup();
        bool isUnmappedEntryFlowgroupEnabled();
        void enableDPI();
        void disableDPI();
        bool isDPIEnabled();
        bool isNetLibModeEnabled();
        /// <summary>
        /// Takes a ControllerVersion, the same type the flow-group registry returns from
        /// getSupportedControllerVersion.
        /// </summary>
        bool supportsControllerVersion(ControllerVersion supportedControllerVersion);
        bool isSocketInstrumentationEnabled();
        void startNetvizDS();
        void startAppAssistManager(string appAssistChannel);
        void stopAppAssistManager();
        bool isUseFGApiV2();
        /// <summary>
        /// Pairs with isUseFGApiV2, and the agent request offers getFlowGroupMetricsV2 beside the
        /// original call.
        /// </summary>
        void setUseFGApiV2(bool useFGApiV2);
    }
}
