using System.IO;
using System.IO.Compression;
using System.Linq;
using Com.Ralbevel.Ee.Dto.Pb;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Snapshots of a running agent's business transactions, as the controller stand-in receives
    /// them on snapshotdata_PB_.
    /// </summary>
    public class SnapshotReportingTests
    {
        [Fact]
        public void FailingRequestsArriveAsSnapshotsWithTheErrorAndACallGraphOfTheRequestThread()
        {
            using (var run = new ProfilerHostRun(controller => controller.NodeProperties.Add("enable-startup-snapshot-policy", "true"), 12, "FailingRequests"))
            {
                // Single throws unless the controller saw exactly one application with one node.
                StubNode node = run.Controller.Applications.Single().Nodes.Single();
                var snapshots = node.Reports.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                    .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                    .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList).ToList();
                Assert.NotEmpty(snapshots);
                // Only the first snapshot is checked; the others may come from later requests.
                RequestSegmentData snapshot = snapshots[0];
                Assert.Equal(node.Id, snapshot.ApplicationComponentNodeId);
                Assert.Equal("APPLICATION_STARTUP", snapshot.DeepDivePolicy);
                Assert.Equal("InvalidOperationException: order store unavailable", snapshot.ErrorSummary);
                // The call graph comes gzip-compressed inside the snapshot, so it is inflated
                // before the wrapper is parsed.
                using (var data = new GZipStream(new MemoryStream(snapshot.SnapshotData.CompressedData.ToByteArray()), CompressionMode.Decompress))
                {
                    // The root of the first call-element wrapper is expected to be the host's
                    // request-thread method.
                    CallElement root = DotnetTransactionSnapshotDataWrapper.Parser.ParseFrom(data).CgWrapper.CallElementWrappers[0].CallElement;
                    Assert.Equal("ProfilerHost.Program:Call", root.Name);
                }
            }
        }
    
        /// <summary>
        /// The stand-in gives the application the BT and its static thresholds when the node
        /// registers, so the in-flight checker finds the second request slow while it runs.
        /// </summary>
        [Fact]
        public void SlowRequestsOfABtWithAStaticThresholdArriveAsInFlightSnapshots()
        {
            // The 600 given here is the value the expected summary states.
            using (var run = new ProfilerHostRun(controller => controller.SlowThresholds.Add("/orders/slow", 600), 12, "SlowRequests"))
            {
                StubNode node = run.Controller.Applications.Single().Nodes.Single();
                var snapshots = node.Reports.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                    .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                    .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList).ToList();
                Assert.NotEmpty(snapshots);
                RequestSegmentData snapshot = snapshots[0];
                Assert.Equal(node.Id, snapshot.ApplicationComponentNodeId);
                // The policy and the SLOW experience show that the in-flight checker, not the end
                // of the request, produced this snapshot.
                Assert.Equal("INFLIGHT_SLOW_SESSION", snapshot.DeepDivePolicy);
                Assert.Equal("SLOW", snapshot.UserExperience);
                Assert.Equal("Request was slower than static threshold (600 ms).", snapshot.Summary);
            }
        }
    }
}
