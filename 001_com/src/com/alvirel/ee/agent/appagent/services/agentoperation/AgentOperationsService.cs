/*
 * Passes agent operations between the controller's configuration traffic and a
 * DotNetAgentOperationsManager. Incoming config changes add and cancel operations and record the
 * operation-info timestamp. Each outgoing configuration request carries that timestamp back, or -1
 * for a full update, along with any pending status changes. The timestamp field is the state the
 * two paths share, and stop cancels every operation.
 */
using System.Collections.Generic;
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.constants;
using AlviRel.Agent.AgentOperations;

namespace com.alvirel.ee.agent.appagent.services.agentoperation
{
    [UsedViaAttribute(UsedViaType.Reflection, "XMLConfigManager initializes services via named types.", Reference = typeof(AgentOperationsService))]
    internal class AgentOperationsService : IAgentService, Service, IServiceConfigListener, IServiceConfigListenerBase
    {
        private IServiceContext serviceContext;
        private IServiceConfig config;

        private readonly DotNetAgentOperationsManager operationsManager = new DotNetAgentOperationsManager();
        /// <summary>
        /// Stays -1 until a config change that carries operation info arrives.
        /// </summary>
        private long appAgentOperationInfoTimeStamp = -1L;

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ops.AgentOperationService");

        public string getName()
        {
            return "AgentOperationService";
        }

        void Service.setServiceContext(IServiceContext serviceContext)
        {
            this.serviceContext = serviceContext;
        }

        void Service.configure(IServiceConfig serviceConfig)
        {
            this.config = serviceConfig;
        }

        void Service.start()
        {
            // Registers under the name from getName so that config changes reach
            // serviceConfigChanged.
            serviceContext.getKernel().getConfigManager().registerConfigDataChangeListener(getName(), this);
            LoadConfiguration();
            ApplyDefaults();
        }

        void Service.allServicesStarted()
        {
            // noop
        }

        void Service.stop()
        {
            // Cancels every operation still held by the manager when the service shuts down.
            operationsManager.cancelAllOperations();
        }

        void Service.hotDisable()
        {
            //no need
        }

        void Service.hotEnable()
        {
            //no need
        }

        private void LoadConfiguration()
        {
            // no op
        }

        private void ApplyDefaults()
        {
            // no op
        }

        public void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
        {
            // A full update sends -1 instead of the stored timestamp.
            if (appAgentConfigRequest.isFullConfigUpdateRequested())
            {
                appAgentConfigRequest.setAppAgentOperationInfoTimestamp(-1L);
            }
            else
            {
                appAgentConfigRequest.setAppAgentOperationInfoTimestamp(appAgentOperationInfoTimeStamp);
            }

            // Status is attached only when the map has entries; a null or empty map leaves the
            // request's status unset.
            ADMap<long?, AppAgentOperationStatus?> status = operationsManager.getOperationsStatusUpdate();
            if (status != null && status.Count > 0)
            {
                Log.Info("Sending following operation statuses:");
                foreach (long? operationId in status.Keys)
                {
                    Log.Info($"Operation id {operationId}, status: {status.get(operationId)}");
                }
                appAgentConfigRequest.setAppAgentOperationStatus(status);
            }
            // Runs after the status snapshot has been taken and attached to the request.
            operationsManager.CleanCompletedOperations();
        }

        public void serviceConfigChanged(IAppAgentConfigurationRequest configReq)
        {
            AppAgentOperationInfo opInfo = configReq.getAppAgentOperationInfo();
            if (opInfo != null)
            {
                // Stored only when operation info is present, and sent back on the next outgoing
                // request unless a full update is requested.
                appAgentOperationInfoTimeStamp = configReq.getAppAgentOperationInfoTimestamp();

                ICollection<AppAgentOperation> newOperations = opInfo.getNewOperations();
                if (newOperations != null && newOperations.Count > 0)
                {
                    operationsManager.addOperations(newOperations);
                }

                // Cancellations are applied after additions, and null or empty lists are skipped.
                ICollection<long?> cancelIds = opInfo.getCancelOperationIds();
                if (cancelIds != null && cancelIds.Count > 0)
                {
                    operationsManager.cancelOperations(cancelIds);
                }
            }
        }
    }
}
