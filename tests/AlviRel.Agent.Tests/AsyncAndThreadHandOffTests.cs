/*
 * Runs the profiler host once for this test class, with three thread and async hand-off scenarios,
 * and checks that handed-off work stays tied to the BT that started it. Before the host starts,
 * the Run fixture tells the stub controller to turn on the startup snapshot policy and to set a
 * slow threshold and an end-to-end demarcation for /async/ete. Each test instance decodes every
 * snapshot post into a flat list of request segments. The tests then compare the correlation
 * headers the host printed with those segments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Com.Ralbevel.Ee.Dto.Pb;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The profiler host example hands work to other threads and continuations inside BTs; the
    /// agent tracks that work as part of the BT that handed it off, in async segments whose
    /// snapshots (startup snapshot policy) reach the controller stand-in with the BT's.
    /// </summary>
    public class AsyncAndThreadHandOffTests : IClassFixture<AsyncAndThreadHandOffTests.Run>
    {
        public sealed class Run : IDisposable
        {
            /// <summary>
            /// The lambda fills in the stub controller's configuration before the host runs; the
            /// names that follow are the host scenarios whose output lines Output reads.
            /// </summary>
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(controller =>
            {
                controller.NodeProperties.Add("enable-startup-snapshot-policy", "true");
                // The threshold and the demarcation share the /async/ete key. The demarcation
                // names the method where end-to-end latency stops, and the last test checks this
                // through EndToEndLatency.
                controller.SlowThresholds.Add("/async/ete", 10000);
                controller.EndToEndDemarcations.Add("/async/ete", "ProfilerHost.OrderWorkflow.Complete");
            }, 12, "ThreadHandOffs", "WcfAsync", "EndToEndLatency");

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly ProfilerHostRun _run;
        private readonly List<RequestSegmentData> _snapshots;

        public AsyncAndThreadHandOffTests(Run run)
        {
            _run = run.Host;
            // xUnit builds a new test class instance for each test, so this decoding runs once per
            // test over the fixture's shared Received list. Only posts whose path ends in
            // /snapshotdata_PB_ are read, and only their request-segment-data entries, each
            // holding a protobuf RequestSegmentDataList.
            _snapshots = _run.Controller.Received.Where(r => r.Path.EndsWith("/snapshotdata_PB_"))
                .SelectMany(r => PayloadEntries.Read(r.RawBody).Where(e => e.Key == "request-segment-data"))
                .SelectMany(e => RequestSegmentDataList.Parser.ParseFrom(e.Value).RequestsegmentdataList).ToList();
        }

        [Fact]
        public void ExitCallsOnTheThreadsATaskAWorkItemAThreadAndAnAwaitHandOffToBelongToTheRequestsBusinessTransaction()
        {
            string[] received = Output("ThreadHandOffs").Split(';');
            // For each path, the last received entry containing the path followed by a space must
            // carry a header with btid, guid, and an exitguid ending in "|1" followed by '*' or a
            // space; for example "*btid=5*...*guid=ab-12*exitguid=3|1*" yields groups "5" and
            // "ab-12".
            var segments = new[] { "/ontask", "/onpool", "/onthread", "/onawait" }
                .Select(path => Regex.Match(received.Last(r => r.Contains(path + " ")), @"\*btid=(\d+)\*.*\*guid=([0-9a-f-]+)\*exitguid=\d+\|1[* ]"))
                .ToList();
            Assert.All(segments, s => Assert.True(s.Success));
            // Joining btid and guid and requiring a single distinct value means all four hand-offs
            // carried the same BT and the same request.
            Assert.Single(segments.Select(s => s.Groups[1].Value + s.Groups[2].Value).Distinct());
            string guid = segments[0].Groups[2].Value;
            // One async CONTINUING segment is expected per hand-off, so there must be exactly four
            // for the request.
            Assert.Equal(4, _snapshots.Count(s => s.RequestGUID == guid && s.Async && s.DeepDivePolicy == "CONTINUING"));
            RequestSegmentData request = _snapshots.Single(s => s.RequestGUID == guid && s.FirstInChain);
            // Subset takes the superset first, so both correlation exit points must be among the
            // request's own exit call names; others may also be present.
            Assert.Subset(new HashSet<string>(request.SnapshotExitCalls.Select(c => c.ExitPointName)),
                new HashSet<string> { "Thread Pool Correlation@HostTier", "Thread.Start Correlation@HostTier" });
            Assert.Contains("ProfilerHost.Calls:StartQuoteTask", CallGraph(request).Select(e => e.Name));
        }

        [Fact]
        public void AnAsynchronousWcfCallAndItsRoutedContinuationCarryTheRequestsCorrelationToTheRegisteredBackend()
        {
            string[] answers = Output("WcfAsync").Split(';');
            // The first answer must carry exitguid exactly 1. The second starts with a space and
            // must carry an exitguid ending in "|1".
            Match call = Regex.Match(answers[0], @"^quote\(wcf\) ralbevelheader=appId=.*\*btid=(\d+)\*.*\*guid=([0-9a-f-]+)\*exitguid=1\*");
            Match routed = Regex.Match(answers[1], @"^ quote\(routed\) ralbevelheader=appId=.*\*btid=(\d+)\*.*\*guid=([0-9a-f-]+)\*exitguid=\d+\|1\*");
            Assert.True(call.Success && routed.Success);
            Assert.Equal(call.Groups[1].Value + call.Groups[2].Value, routed.Groups[1].Value + routed.Groups[2].Value);
            // Any port is accepted, but the backend must be registered under the loopback address
            // with the service path.
            Assert.Matches("Remote Address\\W*http://127.0.0.1:\\d+/HostWcfAsync", Posted("btregistration_PB_"));
            RequestSegmentData request = _snapshots.Single(s => s.RequestGUID == call.Groups[2].Value && s.FirstInChain);
            SnapshotExitCall wcf = request.SnapshotExitCalls.Single(c => c.ExitPointName == "WCF");
            Assert.EndsWith("/HostWcfAsync", wcf.DetailString);
            Assert.True(wcf.TimeTakenInMillis > 0);
            Assert.Contains(request.SnapshotExitCalls, c => c.ExitPointName == "CallOperation@HostTier");
        }

        /// <summary>
        /// The snapshot's call graph elements, depth first.
        /// </summary>
        private static IEnumerable<CallElement> CallGraph(RequestSegmentData snapshot)
        {
            // Both the gzip stream and the memory stream are closed when the enumeration finishes
            // or the enumerator is disposed.
            using (var data = new GZipStream(new MemoryStream(snapshot.SnapshotData.CompressedData.ToByteArray()), CompressionMode.Decompress))
            {
                // The Stack constructor pushes the roots in order, so the last root is popped
                // first. Children are pushed after their parent is yielded, so siblings also come
                // out in reverse order; this is depth first, but not in document order.
                var pending = new Stack<CallElement>(DotnetTransactionSnapshotDataWrapper.Parser.ParseFrom(data).CgWrapper.CallElementWrappers.Select(w => w.CallElement));
                while (pending.Count > 0)
                {
                    CallElement element = pending.Pop();
                    yield return element;
                    foreach (CallElement child in element.Children)
                    {
                        pending.Push(child);
                    }
                }
            }
        }

        [Fact]
        public void TheEndToEndLatencyOfABusinessTransactionEndsAtTheMethodTheControllerDemarcatesOnTheThreadTheWorkWasHandedTo()
        {
            // Single fails unless exactly one segment in the whole run reports end-to-end latency.
            RequestSegmentData segment = _snapshots.Single(s => s.EndToEndLatency > 0);
            Assert.True(segment.Async && segment.EndToEndLatency >= 20);
            // The latency segment must belong to a request whose first segment was also captured.
            Assert.Contains(_snapshots, s => s.RequestGUID == segment.RequestGUID && s.FirstInChain);
        }

        private string Output(string call)
        {
            // Single throws if the scenario's line is missing or appears twice. The Substring
            // skips the name and the two characters of ": ".
            return _run.Output.Split('\n').Single(l => l.StartsWith(call + ": ")).Substring(call.Length + 2);
        }

        private string Posted(string endpoint)
        {
            return string.Join("\n", _run.Controller.Received.Where(r => r.Path.EndsWith("/" + endpoint)).Select(r => r.Body));
        }
    }
}
