using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The OpenTelemetry plug-in (004) in a process the agent runs in: inside an ASP.NET request it
    /// reads the agent's application, tier, business transaction and request GUID.
    /// </summary>
    public class OtelBridgeInAgentTests
    {
        [Fact]
        public void TheRootSpanOfARequestCarriesItsBusinessTransactionAndTheChildNone()
        {
            using (var run = new ProfilerHostRun(0, null, "OtelBridgeInBT"))
            {
                Assert.Matches("OtelBridgeInBT: root: torlelin.app.name=HostApp, torlelin.tier.name=HostTier, torlelin.bt.name=/orders/place, "
                    + "torlelin.request.guid=[0-9a-f-]{36}; child: no tags", run.Output);
            }
        }
    }
}
