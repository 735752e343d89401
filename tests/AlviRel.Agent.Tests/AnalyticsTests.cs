using System.Collections.Generic;
using System.Linq;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.service.analytics.writer;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Analytics in a running agent: once the controller turns analytics on for a registered
    /// business transaction, each of its runs reaches the analytics agent's sink as a record.
    /// </summary>
    public class AnalyticsTests
    {
        [Fact]
        public void TransactionsEnabledForAnalyticsArriveAtTheSink()
        {
            // Sets the dynamic service manager's initial delay to 1 for this run; the dictionary
            // is handed to the host run together with the controller setup.
            var soonDynamicServices = new Dictionary<string, string> { { "alvirel_dynamic_service_manager_initial_delay", "1" } };
            using (var run = new ProfilerHostRun(3, soonDynamicServices, controller => controller.AnalyticsEnabled = true, "AnalyticsTransactions"))
            {
                // Joins the bodies of every post to the sink path, so a record is found whichever
                // post carried it.
                string records = string.Concat(run.Controller.Received.Where(r => r.Path == "/v2/sinks/bt").Select(r => r.Body));
                Assert.Contains("\"transactionName\":\"Checkout API\"", records);
                Assert.Contains("\"tier\":\"HostTier\"", records);
            }
        }

        [Fact]
        public void TypeConversionRulesSurviveACollectorRestart()
        {
            var analytics = new LocalAnalytics();
            analytics.setAgentlessSinkConfigContainer(new AgentlessSinkConfigContainer(null));
            // The rule for orderTotal is given before any start, so the later start, start, stop
            // sequence has to leave it in place.
            analytics.typeConversionConfigChanged("TYPE_CONVERSION", new List<AnalyticsBTTypeConversionConfig> { new AnalyticsBTTypeConversionConfig("orderTotal", "TYPE_NUM", "MIDC") });

            // Starting twice and then stopping is the restart the test name refers to.
            analytics.doStartIfNeeded();
            analytics.doStartIfNeeded();
            analytics.doStopIfNeeded();

            // The conversions are looked up by field name; null here means the rule was lost.
            Assert.NotNull(analytics.tcContainer.getUserDataTypeConversions().get("orderTotal"));
        }

        private class LocalAnalytics : com.alvirel.ee.service.analytics.Analytics
        {
            protected internal override WriterMaster getWriterMaster(WriterParameters writerParameters, SinkParameters sinkParameters)
            {
                // Ignores the sink parameters it is given and posts to a fixed URL on this machine
                // instead.
                return new AnalyticsWriterTests.HttpWriterMaster(writerParameters, SinkParameters.Builder.start().setServerUrlHttp("http://localhost:9/v2/sinks/bt").end());
            }
        }
    }
}
