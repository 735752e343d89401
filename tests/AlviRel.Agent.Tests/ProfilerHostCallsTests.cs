using System;
using System.Linq;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The WCF and remoting calls and the message-queue and cache calls played once by the profiler
    /// host example; what the agent sends to the controller stand-in is then looked at per group.
    /// </summary>
    public class ProfilerHostCallsTests : IClassFixture<ProfilerHostCallsTests.Calls>
    {
        public sealed class Calls : IDisposable
        {
            internal readonly ProfilerHostRun Run = new ProfilerHostRun(25, null, "WcfFrontBack", "RemotingAdd", "RabbitMQPublishConsume", "RedisGetSet", "KafkaProduce");

            /// <summary>
            /// Business transactions and the backends of their exit calls, both posted in btregistration_PB_.
            /// </summary>
            internal string Registration => string.Join("\n", Run.Controller.Received.Where(r => r.Path.EndsWith("/btregistration_PB_")).Select(r => r.Body));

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
        public void WcfAndRemotingCallsRegisterTheirEntryBusinessTransactionsAndTheirExitBackends()
        {
            Assert.Contains("WcfFrontBack: front(back(wcf))", _calls.Run.Output);
            Assert.Contains("RemotingAdd: 6", _calls.Run.Output);
            string registration = _calls.Registration;
            Assert.Contains("HostWcfService.Front", registration);
            Assert.Contains("HostServerSink.ProcessMessage", registration);
            Assert.Matches("Remote Address\\W*http://127.0.0.1:\\d+/HostWcf", registration);
            Assert.Matches("URL\\W*tcp://127.0.0.1:\\d+/Calculator", registration);
        }

        [Fact]
        public void QueueAndCacheCallsRegisterTheConsumersBusinessTransactionsAndTheirExitBackends()
        {
            Assert.Contains("RabbitMQPublishConsume: orders:order-1 shipping:order-1 audit:order-1", _calls.Run.Output);
            string registration = _calls.Registration;
            Assert.Contains("orders", registration);
            Assert.Contains("stock", registration);
            Assert.Matches("Host\\W*127.0.0.1:6379\\W*Redis Cache", registration);
            Assert.Matches("Topic Name\\W*events\\W*Kafka", registration);
        }
    }
}
