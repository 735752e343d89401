using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using File = AlviRel.Utils.Wrappers.File;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;

namespace AlviRel.Agent.AgentOperations.LogCaptureService
{
    /// <summary>
    /// One log capture the controller asked for: on a pool thread the coordinator packs this
    /// agent's logs into a zip (IPC PrepareLogsForUpload) that the agent's account may read, and
    /// the agent uploads it to the controller. The status is SUCCESSFUL once the zip is uploaded,
    /// FAILED otherwise; a cancel wins over both.
    /// </summary>
    internal class LogCaptureOperation : IAgentOperation
    {
        static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.ops.LogCaptureOperation");

        private AppAgentOperation _operation;
        private int _status = (int)AppAgentOperationStatus.PENDING;

        public void Init(AppAgentOperation operation)
        {
            _operation = operation;
        }

        public void Start()
        {
            if (Interlocked.CompareExchange(ref _status, (int)AppAgentOperationStatus.IN_PROGRESS, (int)AppAgentOperationStatus.PENDING)
                == (int)AppAgentOperationStatus.PENDING)
            {
                Task.Run(() => Capture());
            }
        }

        public void Cancel()
        {
            Interlocked.Exchange(ref _status, (int)AppAgentOperationStatus.CANCELLED);
        }

        public AppAgentOperationStatus GetOperationStatusUpdates()
        {
            return (AppAgentOperationStatus)Volatile.Read(ref _status);
        }

        private void Capture()
        {
            string path = null;
            var result = AppAgentOperationStatus.FAILED;
            try
            {
                // The coordinator logs the first argument as the node id.
                path = DotNetAgent.Communicator?.PrepareLogsForUpload(_operation.getApplicationComponentNodeId().ToString(), WindowsIdentity.GetCurrent().Name);
                if (!string.IsNullOrEmpty(path))
                {
                    IConfigurationChannel channel = DotNetAgent.Kernel.getConfigManager().getIConfigChannel();
                    IFileUploadRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getFileUploadRequest(channel.getControllerHost(), channel.getControllerPort(), channel.getMachineID(), Log,
                        new List<NameValuePair> { new NameValuePair("operation-id", _operation.getId().ToString()) });
                    request.addFile(new File(path));
                    result = request.sendRequest().isExceptionHappened() ? AppAgentOperationStatus.FAILED : AppAgentOperationStatus.SUCCESSFUL;
                }
            }
            catch (Exception e)
            {
                Log.Warn(e, $"Log capture operation {_operation.getId()} failed");
            }

            Interlocked.CompareExchange(ref _status, (int)result, (int)AppAgentOperationStatus.IN_PROGRESS);
            Log.Info($"Log capture operation {_operation.getId()}: {GetOperationStatusUpdates()}, logs at {path}");
        }
    }
}
