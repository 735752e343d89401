using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// SecureApp under the profiler host: the node property enables the secapp dynamic service, the
    /// SecAppService registers with the security server (the controller stand-in) and takes its
    /// policy, process starts the policy names are blocked and reported as a security event batch.
    /// </summary>
    public class SecureAppTests
    {
        [Fact]
        public void PolicyBlocksTheNamedCommandAndReportsIt()
        {
            using (var run = new ProfilerHostRun(controller =>
            {
                controller.NodeProperties.Add("enable-secapp-service", "true");
                controller.BlockedCommands.Add("*touch");
            }, 3, "ProcessStarts"))
            {
                Assert.Contains("ProcessStarts: echo ran, touch blocked", run.Output);
                Assert.Contains(run.Controller.Received, r => r.Path == "/controller/secapp/register");
                Assert.Contains(run.Controller.Received, r => r.Path == "/controller/secapp/events" && r.Body.Contains("touch"));
            }
        }
    }
}
