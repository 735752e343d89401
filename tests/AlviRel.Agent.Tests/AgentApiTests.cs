using System.Linq;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The agent's public transaction API in a running agent: a transaction with one external call,
    /// registered with the controller by its name.
    /// </summary>
    public class AgentApiTests
    {
        [Fact]
        public void ApiTransactionWithAnExitCallIsRegisteredWithTheController()
        {
            using (var run = new ProfilerHostRun(12, null, "ApiTransaction"))
            {
                Assert.Matches("ApiTransaction: transaction [0-9a-f-]{36}, exit call .*exitguid=1, ended True", run.Output);
                Assert.Contains(run.Controller.Received, r => r.Path.EndsWith("/btregistration_PB_") && r.Body.Contains("Checkout API"));
                // The synchronous external call's backend is registered as a custom one.
                Assert.Equal("CUSTOM", run.Controller.Applications.Single().Backends.Single().ExitPointType);
            }
        }
    }
}
