/*
 * Runs controller operations through DotNetAgentOperationsManager and checks its status map. Only
 * log capture operations get an entry. Without a coordinator, a capture reaches FAILED and
 * CleanCompletedOperations then removes it. A cancel drops the ids the manager holds and ignores
 * unknown ones. The upload test points the static controller communicator at a local
 * ControllerServer, posts a small file with an operation id and compares what the server recorded.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlviRel.Agent.AgentOperations;
using AlviRel.Agent.Conf;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Controller operations through the agent's operations manager: only log captures are taken,
    /// a capture the coordinator cannot serve ends FAILED and is then cleaned, a cancel drops it,
    /// also when the cancel names ids that it does not hold.
    /// </summary>
    public class AgentOperationsTests
    {
        /// <summary>
        /// Operations carry only an id and a name; the name decides whether the manager takes them.
        /// </summary>
        private static AppAgentOperation Operation(long id, string name)
        {
            var operation = new AppAgentOperation();
            operation.setId(id);
            operation.setOperationName(name);
            return operation;
        }

        [Fact]
        public void LogCaptureIsTakenRunsToAnEndAndIsCleaned()
        {
            var manager = new DotNetAgentOperationsManager();
            // 8 is a thread dump, which the manager does not take, so only 7 enters the status
            // map.
            manager.addOperations(new List<AppAgentOperation> { Operation(7, "OPERATION_APP_AGENT_LOGS"), Operation(8, "OPERATION_THREAD_DUMP") });

            var status = manager.getOperationsStatusUpdate();
            Assert.True(status.containsKey(7));
            Assert.False(status.containsKey(8));

            // No coordinator in the test process: the capture cannot get a zip and fails.
            var watch = Stopwatch.StartNew();
            // The capture runs on its own, so the loop polls every 20 ms for up to 10 s; the
            // assertion after the loop fails if FAILED never came.
            while (manager.getOperationsStatusUpdate().get(7) != AppAgentOperationStatus.FAILED && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(20);
            }
            Assert.Equal(AppAgentOperationStatus.FAILED, manager.getOperationsStatusUpdate().get(7));

            manager.CleanCompletedOperations();
            Assert.False(manager.getOperationsStatusUpdate().containsKey(7));
        }

        [Fact]
        public void CancelledCaptureIsDropped()
        {
            var manager = new DotNetAgentOperationsManager();
            manager.addOperations(new List<AppAgentOperation> { Operation(9, "OPERATION_APP_AGENT_LOGS") });

            // Id 5 was never added; it is ignored and 9 is still dropped.
            manager.cancelOperations(new List<long?> { 5, 9 });

            Assert.False(manager.getOperationsStatusUpdate().containsKey(9));
        }
    
        [Fact]
        public void CapturedZipIsUploadedToTheController()
        {
            // Port 0 lets the system pick a free port, which is released again for
            // ControllerServer to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string zip = Path.Combine(Path.GetTempPath(), "AlviRelLogsTest" + port + ".zip");
            File.WriteAllBytes(zip, new byte[] { 0x50, 0x4b, 5, 6, 0, 13, 10, 45, 45 });
            using (var controller = new ControllerServer(port, "customer1", "key-1"))
            {
                // The upload goes through this static communicator, whose password matches the key
                // the server was created with.
                com.alvirel.ee.agent.appagent.kernel.DotNetAgent.ControllerCommunicator = new ControllerConfiguration { Host = "127.0.0.1", Port = port, Password = "key-1" }.CreateHttpCommunicator();
                var request = new com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RestRequestFactory().agentRestRequestFactory().getFileUploadRequest("127.0.0.1", port, "3", new LazyLogger("AgentOperationsTests"),
                    new List<NameValuePair> { new NameValuePair("operation-id", "7") });
                request.addFile(new AlviRel.Utils.Wrappers.File(zip));

                Assert.False(request.sendRequest().isExceptionHappened());
                // The server keys uploaded contents by file name, and the bytes must arrive
                // unchanged.
                Assert.Equal(File.ReadAllBytes(zip), controller.UploadedFiles[Path.GetFileName(zip)]);
                Assert.Contains(controller.Received, r => r.Path == "/controller/instance/3/fileupload" && r.Query == "?operation-id=7");
            }
            File.Delete(zip);
            // Also removes any file of the same name in the working directory.
            File.Delete(Path.GetFileName(zip));
        }
    }
}
