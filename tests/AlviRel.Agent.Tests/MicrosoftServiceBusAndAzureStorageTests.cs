using System;
using System.Linq;
using System.Text.RegularExpressions;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The older Microsoft.ServiceBus client, Azure Storage queues and blobs and Azure Functions runs played
    /// by the profiler host example; what the agent registers and reports at the controller stand-in is looked at
    /// per group.
    /// </summary>
    public class MicrosoftServiceBusAndAzureStorageTests : IClassFixture<MicrosoftServiceBusAndAzureStorageTests.Run>
    {
        public sealed class Run : IDisposable
        {
            private static readonly string[] Round = { "MicrosoftServiceBusReceiveSend", "AzureQueueAndBlob", "AzureFunctionsRuns" };

            /// <summary>
            /// The calls again once their BTs and backends are registered, so that their exits reach the metrics.
            /// </summary>
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(75, null, Round.Concat(new[] { "Pause" }).Concat(Round).ToArray());

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly ProfilerHostRun _run;
        private readonly string _registration;
        private readonly string _metrics;

        public MicrosoftServiceBusAndAzureStorageTests(Run run)
        {
            _run = run.Host;
            _registration = string.Join("\n", _run.Controller.Received.Where(r => r.Path.EndsWith("/btregistration_PB_")).Select(r => r.Body));
            _metrics = string.Join("\n", _run.Controller.Received.Where(r => r.Path.EndsWith("/metrics_PB_")).Select(r => r.Body));
        }

        [Fact]
        public void MicrosoftServiceBusReceivesStartBusinessTransactionsAndSendsAreCorrelatedExitCalls()
        {
            Assert.Contains("MicrosoftServiceBusReceiveSend: legacyorders:order-6 legacyinvoices:refund-6 legacyinvoices:order-6 correlated legacyaudit:1 correlated", _run.Output);
            AssertBusinessTransaction("legacyorders", "destination-name");
            AssertBusinessTransaction("legacyinvoices", "destination-name");
            foreach (string queue in new[] { "legacyshipping", "legacyinvoices", "legacyaudit" })
            {
                Assert.Equal("DOTNETMessaging", Backend("legacy.servicebus.127.0.0.1-" + queue + "-Queue-Microsoft").ExitPointType);
            }
            // The asynchronous send is counted when EndSend ends it.
            Assert.Contains("|Exit Call:DOTNETMessaging|To:{[UNRESOLVED][" + Backend("legacy.servicebus.127.0.0.1-legacyaudit-Queue-Microsoft").Id + "]}|Calls per Minute", _metrics);
        }

        [Fact]
        public void AzureQueueMessagesStartBusinessTransactionsAndSendsAreExitCalls()
        {
            Assert.Contains("AzureQueueAndBlob: uploads:cat.txt", _run.Output);
            AssertBusinessTransaction("http://shop.queue.127.0.0.1/uploads", "destination-name");
            Assert.Equal("JMS", Backend("shop.queue.127.0.0.1-thumbnails-/thumbnails-AzureQueue").ExitPointType);
        }

        [Fact]
        public void AzureBlobCallsAreFileServerExitCalls()
        {
            Assert.Contains("photos:meow blobs:/photos/cat.txt,/thumbnails/cat.txt,/thumbnails/cat.txt.bak thumbnails:1", _run.Output);
            Assert.Equal("FILE_SERVER", Backend("Azure Blob :shop.blob.127.0.0.1").ExitPointType);
            // The executor's asynchronous call is counted, under its exit point name, when OnComplete ends it.
            Assert.Contains("|Exit Call:AzureBlob|To:{[UNRESOLVED][" + Backend("Azure Blob :shop.blob.127.0.0.1").Id + "]}|Calls per Minute", _metrics);
        }

        [Fact]
        public void AzureFunctionsRunsAreBusinessTransactionsNamedByTriggerOrFunction()
        {
            Assert.Contains("AzureFunctionsRuns: ShipOrder:order-7 MakeThumbnail:thumbnails/order-7.png ResizeImage:dog.txt BillInvoice:order-7 correlated", _run.Output);
            AssertBusinessTransaction("legacyshipping", "destination-name");
            AssertBusinessTransaction("thumbnails", "destination-name");
            AssertBusinessTransaction("ResizeImage", "fully-qualified-class-name");
        }

        /// <summary>
        /// A business transaction registered under its name, named by the rule given (the message's
        /// destination, the entry's class).
        /// </summary>
        private void AssertBusinessTransaction(string name, string namingRule)
        {
            Assert.Matches(Regex.Escape(name) + "\\W+" + namingRule, _registration);
        }

        private StubBackend Backend(string name)
        {
            return _run.Controller.Applications.Single().Backends.Single(b => b.Name == name);
        }
    }
}
