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
        public void FailingRequestsOfARegisteredBusinessTransactionArriveAsErrorSnapshots()
        {
            using (var run = new ProfilerHostRun(12, null, "FailingRequests"))
            {
                StubNode node = run.Controller.Applications.Single().Nodes.Single();
                var snapshots = node.Reports.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                    .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                    .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList).ToList();
                Assert.NotEmpty(snapshots);
                Assert.All(snapshots, s =>
                {
                    Assert.Equal(node.Id, s.ApplicationComponentNodeId);
                    Assert.Equal("ERROR_SAMPLING", s.DeepDivePolicy);
                    Assert.Equal("InvalidOperationException: order store unavailable", s.ErrorSummary);
                });
            }
        }
    }
}
