using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Log capture in a running agent under the coordinator: the controller's log capture operation
    /// ends with the agent's logs zipped by the coordinator (IPC 9).
    /// </summary>
    public class LogCaptureTests
    {
        [Fact]
        public void ControllerLogCaptureEndsWithTheCoordinatorsZip()
        {
            using (var run = ProfilerHostRun.UnderCoordinator(75, true))
            {
                Assert.Matches("Log capture operation [0-9]+: SUCCESSFUL, logs at .*AlviRelLogs.*\\.zip", run.Output);
            }
        }
    }
}
