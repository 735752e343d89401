using System;
using System.Linq;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The WCF and remoting calls and the message-queue and cache calls played by the profiler host
    /// example, again once the agent has registered their BTs and backends; what the agent sends to
    /// the controller stand-in is then looked at per group.
    /// </summary>
    public class ProfilerHostCallsTests : IClassFixture<ProfilerHostCallsTests.Calls>
    {
        public sealed class Calls : IDisposable
        {
            /// <summary>
            /// Each name is one call the host plays and prints as "&lt;name&gt;: &lt;result&gt;".
            /// </summary>
            private static readonly string[] Round = { "WcfFrontBack", "RemotingAdd", "RabbitMQPublishConsume", "RedisGetSet", "KafkaProduce",
                "ServiceBusSendProcess", "NServiceBusSendHandle", "NServiceBusLearningTransport", "NServiceBusV5Send", "MsmqSend" };

            /// <summary>
            /// The calls run as the round, then "Pause", then the round again.
            /// </summary>
            internal readonly ProfilerHostRun Run = new ProfilerHostRun(75, null, Round.Concat(new[] { "Pause" }).Concat(Round).ToArray());

            /// <summary>
            /// Business transactions and the backends of their exit calls, both posted in btregistration_PB_.
            /// </summary>
            internal string Registration => Posted("btregistration_PB_");

            /// <summary>
            /// The names of the metrics metrics_PB_ reports by id.
            /// </summary>
            internal string Metrics => Run.Controller.Received.Any(r => r.Path.EndsWith("/metrics_PB_")) ? Posted("metricregistration") : "";

            /// <summary>
            /// Matches on the path suffix "/" + endpoint and joins the bodies with newlines; with
            /// no match the result is empty.
            /// </summary>
            private string Posted(string endpoint) => string.Join("\n", Run.Controller.Received.Where(r => r.Path.EndsWith("/" + endpoint)).Select(r => r.Body));

            public void Dispose()
            {
                Run.Dispose();
            }
        }

        private readonly Calls _calls;

        public ProfilerHostCallsTests(Calls calls)
        {
            _calls = calls;
        }

        [Fact]
        public void WcfAndRemotingCallsRegisterTheirBusinessTransactionsAndBackendsAndReportTheirExitCalls()
        {
            Assert.Contains("WcfFrontBack: front(back(wcf))", _calls.Run.Output);
            Assert.Contains("RemotingAdd: 6", _calls.Run.Output);
            string registration = _calls.Registration;
            Assert.Contains("HostWcfService.Front", registration);
            Assert.Contains("HostServerSink.Sum", registration);
            // \W* allows any separators between a property name and its value in the body. The
            // port is matched as \d+ because the test does not fix it.
            Assert.Matches("Remote Address\\W*http://127.0.0.1:\\d+/HostWcf", registration);
            Assert.Matches("URL\\W*tcp://127.0.0.1:\\d+/Calculator", registration);
            // Exit-call metrics are named "Exit Call:<type>|To:" followed by the target.
            Assert.Contains("Exit Call:WCF|To:", _calls.Metrics);
            Assert.Contains("Exit Call:DOTNETRemoting|To:", _calls.Metrics);
        }

        [Fact]
        public void QueueAndCacheCallsRegisterTheConsumersBusinessTransactionsAndBackendsAndReportTheirExitCalls()
        {
            Assert.Contains("RabbitMQPublishConsume: orders:order-1 shipping:order-1 audit:order-1", _calls.Run.Output);
            string registration = _calls.Registration;
            Assert.Contains("orders", registration);
            Assert.Contains("stock", registration);
            // The Redis backend is expected to show its host and port before its type, "Redis
            // Cache".
            Assert.Matches("Host\\W*127.0.0.1:6379\\W*Redis Cache", registration);
            Assert.Matches("Topic Name\\W*events\\W*Kafka", registration);
            Assert.Contains("Exit Call:RABBITMQ|To:", _calls.Metrics);
            Assert.Contains("Exit Call:CACHE|To:", _calls.Metrics);
            Assert.Contains("Exit Call:Kafka|To:", _calls.Metrics);
        }

        [Fact]
        public void ServiceBusNServiceBusAndMsmqCallsRegisterTheirBusinessTransactionsAndBackendsAndReportTheirExitCalls()
        {
            Assert.Contains("ServiceBusSendProcess: sborders:order-2 sbinvoices:order-2 correlated", _calls.Run.Output);
            Assert.Contains("NServiceBusSendHandle: Sales:order-3 Billing:order-3 correlated", _calls.Run.Output);
            string registration = _calls.Registration;
            Assert.Contains("sb://shop.servicebus.127.0.0.1/sborders", registration);
            Assert.Matches("Path\\W*sbinvoices\\W*Azure Service Bus", registration);
            Assert.Matches("Path\\W*sbaudit\\W*Azure Service Bus", registration);
            Assert.Matches("Path\\W*sbreminders\\W*Azure Service Bus", registration);
            Assert.Matches("Destination\\W*Billing\\W*NServiceBus", registration);
            Assert.Matches("Base Path\\W*.learningtransport\\W*Destination\\W*Billing", registration);
            Assert.Contains("private$\\payments", registration);
            // The host prints the header keys that the V5 send carried on its message to refunds.
            Assert.Contains("NServiceBusV5Send: refunds: NServiceBus.MessageIntent;ADCorrelationHeader;ADQueueName", _calls.Run.Output);
            Assert.Matches("DESTINATION_NAME\\W*refunds\\W*DESTINATION_TYPE\\W*Queue\\W*VENDOR\\W*NServiceBus", registration);
            Assert.Contains("Exit Call:Azure Service Bus|To:", _calls.Metrics);
            Assert.Contains("Exit Call:NServiceBus|To:", _calls.Metrics);
            Assert.Contains("Exit Call:MSMQ|To:", _calls.Metrics);
        }
    }
}
