using System.Collections.Generic;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Log metadata injection in a running agent: the node's names in the logging libraries'
    /// global context, the transaction's request guid in log4net's, NLog's and Serilog's context
    /// while it runs, gone after it.
    /// </summary>
    public class LogMetadataInjectionTests
    {
        [Fact]
        public void TransactionAndNodeIdsReachTheLoggingLibrariesContexts()
        {
            var enrichment = new Dictionary<string, string> { { "alvirel_enable_log_metadata_enrichment", "true" } };
            using (var run = new ProfilerHostRun(0, enrichment, "LogMetadata"))
            {
                Assert.Matches("global \\[torlelin_app_name=HostApp,torlelin_tier_name=HostTier,torlelin_node_id=[0-9]+", run.Output);
                Assert.Matches("NLog \\[torlelin_request_guid=([0-9a-f-]{36})\\] log4net \\[torlelin_request_guid=\\1,.*Serilog \\[torlelin_request_guid=\"\\1\"\\]; after it NLog holds 0; once the BT is registered torlelin_bt_id=[0-9]+", run.Output);
            }
        }
    }
}
