using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using AlviRel.Agent.AgentOperations;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Controller operations through the agent's operations manager: only log captures are taken,
    /// a capture the coordinator cannot serve ends FAILED and is then cleaned, a cancel drops it.
    /// </summary>
    public class AgentOperationsTests
    {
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
            manager.addOperations(new List<AppAgentOperation> { Operation(7, "OPERATION_APP_AGENT_LOGS"), Operation(8, "OPERATION_THREAD_DUMP") });

            var status = manager.getOperationsStatusUpdate();
            Assert.True(status.containsKey(7));
            Assert.False(status.containsKey(8));

            // No coordinator in the test process: the capture cannot get a zip and fails.
            var watch = Stopwatch.StartNew();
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

            manager.cancelOperations(new List<long?> { 9 });

            Assert.False(manager.getOperationsStatusUpdate().containsKey(9));
        }
    }
}
