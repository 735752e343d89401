/*
 * Carries operation requests between the configuration exchange and an operations manager. On
 * outgoing requests it sends the last operation-info timestamp together with the manager's status
 * map, or only -1 on a full update. On incoming data it hands new operations and cancellations to
 * the manager and records the new timestamp.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config;

using IAppAgentConfigurationRequest = com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest;
using AppAgentOperationInfo = com.alvirel.ee.rest.controller.request.AppAgentOperationInfo;
using AppAgentOperation = com.alvirel.ee.controller.api.dto.AppAgentOperation;
using AppAgentOperationStatus = com.alvirel.ee.controller.api.constants.AppAgentOperationStatus;
using IServiceConfigListener = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener;
using IServiceConfigListenerBase = com.alvirel.ee.agent.appagent.kernel.spi.IServiceConfigListenerBase;
using IAgentOperationsManager = com.alvirel.ee.agent.appagent.services.objectmonitor.spi.IAgentOperationsManager;

using System.Collections.Generic;

public class OperationInfoConfigurationListener : IServiceConfigListener
{
    private IAgentOperationsManager opsMgr;

    /// <summary>
    /// -1 until the first serviceConfigChanged call; after that, whatever timestamp the last
    /// response carried.
    /// </summary>
    private long appAgentOperationInfoTimestamp = -1;

    public OperationInfoConfigurationListener(IAgentOperationsManager opsMgr)
    {
        this.opsMgr = opsMgr;
    }

    public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
    {
        if (appAgentConfigRequest.isFullConfigUpdateRequested())
        {
            // No status map is attached on a full update.
            appAgentConfigRequest.setAppAgentOperationInfoTimestamp(-1);
        }
        else
        {
            appAgentConfigRequest.setAppAgentOperationInfoTimestamp(this.appAgentOperationInfoTimestamp);
            appAgentConfigRequest.setAppAgentOperationStatus(this.opsMgr.getOperationsStatusUpdate());
        }
    }

    public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
    {
        var appAgentOperationInfo = serviceConfigData.getAppAgentOperationInfo();
        if (appAgentOperationInfo != null)
        {
            ICollection<AppAgentOperation> newOperations = appAgentOperationInfo.getNewOperations();
            ICollection<long?> cancelOperationIds = appAgentOperationInfo.getCancelOperationIds();
            // Both collections are read without a null check, so the operation info must supply
            // them even when empty; an empty collection causes no call to the manager.
            if (newOperations.Count > 0)
            {
                this.opsMgr.addOperations(newOperations);
            }
            if (cancelOperationIds.Count > 0)
            {
                this.opsMgr.cancelOperations(cancelOperationIds);
            }
        }
        // Taken even when the operation info is null, so the stored timestamp follows every
        // response.
        this.appAgentOperationInfoTimestamp = serviceConfigData.getAppAgentOperationInfoTimestamp();
    }
}
