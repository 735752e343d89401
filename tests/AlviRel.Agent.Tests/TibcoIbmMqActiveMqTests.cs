/*
 * Shares one profiler host run across all the facts through a class fixture. The example plays
 * four messaging scenarios, pauses, and plays them all again. The constructor keeps the single
 * application the controller stub recorded, plus the combined bodies of every BT registration
 * request. Each fact checks one scenario's printed line, an entry name in the registrations, and
 * the exact backends with their exit point types. The last fact calls TibcoRVResolver directly on
 * local types shaped like a Rendezvous listener.
 */
using System;
using System.Linq;
using AlviRel.Agent.Interceptors.BackendResolvers;
using ControllerStub;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The TIBCO EMS and Rendezvous, IBM XMS and WebSphere MQ, ActiveMQ and RabbitMQ SharedQueue calls
    /// played by the profiler host example, again once the agent has registered their BTs and backends
    /// (the second round's sends carry a correlation header with the BT); what reaches the controller
    /// stand-in is looked at per group.
    /// </summary>
    public class TibcoIbmMqActiveMqTests : IClassFixture<TibcoIbmMqActiveMqTests.Run>
    {
        /// <summary>
        /// xUnit creates this fixture once for the class and disposes it, with the host run, after
        /// the last fact.
        /// </summary>
        public sealed class Run : IDisposable
        {
            private static readonly string[] Round = { "TibcoEms", "TibcoRendezvous", "IbmMq", "RabbitSharedQueueActiveMq" };

            /// <summary>
            /// The step list is the four scenarios, then "Pause", then the same four again, nine
            /// steps in all. The second round runs after the agent has registered BTs and backends.
            /// </summary>
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(12, null, Round.Concat(new[] { "Pause" }).Concat(Round).ToArray());

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly ProfilerHostRun _run;
        private readonly StubApplication _application;
        private readonly string _registration;

        public TibcoIbmMqActiveMqTests(Run run)
        {
            _run = run.Host;
            // Single() throws unless the stub saw exactly one application, in which case every
            // fact in the class fails at construction.
            _application = _run.Controller.Applications.Single();
            // Joins the bodies of all requests ending in /btregistration_PB_ with newlines, so one
            // Contains call searches them all.
            _registration = string.Join("\n", _run.Controller.Received.Where(r => r.Path.EndsWith("/btregistration_PB_")).Select(r => r.Body));
        }

        [Fact]
        public void TibcoEmsCallbackIsABusinessTransactionWhoseSendsAndReceivesAreReportedAgainstTheServer()
        {
            Assert.Contains("TibcoEms: ems.orders:order-1 ems.stock:stock-1 ems.billing:order-1 correlated", _run.Output);
            Assert.Contains("ems.orders", _registration);
            // Assert.Single also fails if the same backend is reported twice. The name repeats the
            // broker URL on both sides and ends with the server kind.
            Assert.Single(_application.Backends, b => b.Name == "tcp://127.0.0.1:7222-tcp://127.0.0.1:7222-TIBCO Message Server" && b.ExitPointType == "JMS");
        }

        [Fact]
        public void TibcoRendezvousCallbackIsABusinessTransactionWhoseSendsAreReportedAgainstTheTransport()
        {
            Assert.Contains("TibcoRendezvous: rv.prices:price-1 rv.quotes:price-1 correlated", _run.Output);
            Assert.Contains("127.0.0.1_7500", _registration);
            // The Rendezvous backend name is host_service, then the subject, then "Queue", then
            // the server kind.
            Assert.Single(_application.Backends, b => b.Name == "127.0.0.1_7500-rv.quotes-Queue-TIBCO Message Server" && b.ExitPointType == "JMS");
        }

        [Fact]
        public void IbmXmsListenerIsABusinessTransactionWhoseSendsReceivesAndMqPutsAreReported()
        {
            Assert.Contains("IbmMq: xms.orders:order-2 xms.stock:stock-2 xms.billing:order-2 correlated WMQ.AUDIT:order-2", _run.Output);
            Assert.Contains("xms.orders", _registration);
            // The billing send is reported as a Queue destination and the stock send as Text, both
            // as JMS. The put to WMQ.AUDIT is reported separately, under exit point type
            // DOTNETMessaging.
            Assert.Single(_application.Backends, b => b.Name == "xms.billing-xms.billing-Queue-Websphere MQ" && b.ExitPointType == "JMS");
            Assert.Single(_application.Backends, b => b.Name == "xms.stock-xms.stock-Text-Websphere MQ" && b.ExitPointType == "JMS");
            Assert.Single(_application.Backends, b => b.Name == "Host-WMQ.AUDIT-Queue-IBM" && b.ExitPointType == "DOTNETMessaging");
        }

        [Fact]
        public void ActiveMqSendsAreReportedAgainstTheBrokerAndItsConsumerIsABusinessTransaction()
        {
            Assert.Contains("amq.billing:order-3 correlated amq.billing:return-3 correlated amq.refunds:refund-3", _run.Output);
            Assert.Contains("queue://amq.refunds", _registration);
            Assert.Single(_application.Backends, b => b.Name == "tcp://127.0.0.1:61616/-queue://amq.billing-Queue-Active MQ" && b.ExitPointType == "JMS");
        }

        [Fact]
        public void RabbitMqSharedQueueDeliveriesAreBusinessTransactionsUpToTheNextTake()
        {
            // RabbitMQ is checked through its output line and its two registration names only; no
            // backend is asserted.
            Assert.Contains("RabbitSharedQueueActiveMq: rmq.orders:order-3 rmq.returns:return-3", _run.Output);
            Assert.Contains("rmq.orders", _registration);
            Assert.Contains("rmq.returns", _registration);
        }

        /// <summary>
        /// The Rendezvous resolver tells a listener by its class name and reads the host through its
        /// transport.
        /// </summary>
        [Fact]
        public void TibcoRendezvousResolverReadsAListenersHostThroughItsTransport()
        {
            Assert.Equal("127.0.0.1_7500", new TibcoRVResolver(new object[0]).GetHost(new Listener()));
        }

        /// <summary>
        /// The class name Listener and its Transport property are what the resolver reads; renaming
        /// either changes what it finds.
        /// </summary>
        private sealed class Listener
        {
            public Transport Transport { get; } = new Transport();
        }

        private sealed class Transport
        {
            public string Network => "127.0.0.1";

            public string Service => "7500";
        }
    }
}
