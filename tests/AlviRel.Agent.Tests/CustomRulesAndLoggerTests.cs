using System;
using System.Linq;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The profiler host example plays methods the controller's rules name (a custom POCO entry
    /// point, a service endpoint) and error messages logged through NLog and Serilog inside a
    /// request; the agent reports them to the controller stand-in.
    /// </summary>
    public class CustomRulesAndLoggerTests : IClassFixture<CustomRulesAndLoggerTests.Run>
    {
        public sealed class Run : IDisposable
        {
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(controller =>
            {
                controller.PocoEntryPoints.Add("ProfilerHost.Calls+OrderImporter.Import", "Order Import");
                controller.PocoEntryPoints.Add("ProfilerHost.Calls+OrderImporter.Reconcile", "Order Reconcile");
                controller.ServiceEndpoints.Add("ProfilerHost.Calls+OrderImporter.Reconcile", "Reconcile Service");
            }, 15, "LoggerMessages", "PocoEntry", "ServiceEndpoint");

            public bool Registered(string name)
            {
                return Host.Controller.Received.Any(r => r.Path.EndsWith("/btregistration_PB_") && r.Body.Contains(name));
            }

            public void Dispose()
            {
                Host.Dispose();
            }
        }

        private readonly Run _run;

        public CustomRulesAndLoggerTests(Run run)
        {
            _run = run;
        }

        [Fact]
        public void PocoEntryPointIsABtNamedByItsRule()
        {
            Assert.Contains("PocoEntry: 5 orders imported", _run.Host.Output);
            Assert.Contains("Name [Order Import] Type [POCO] Custom [True]", _run.Host.Output);
            Assert.True(_run.Registered("Order Import"));
        }

        [Fact]
        public void ServiceEndpointInsideItsBtIsRegistered()
        {
            Assert.True(_run.Registered("Order Reconcile"));
            Assert.True(_run.Registered("Reconcile Service:POCO"));
        }

        [Fact]
        public void NLogAndSerilogErrorsAreTheRequestsErrorsByLevelOrException()
        {
            Assert.Contains("LoggerMessages: /logs/errors 200", _run.Host.Output);
            Assert.True(_run.Registered(".NET Logger Fatal Messages"));
            Assert.True(_run.Registered(".NET Logger Error Messages"));
            Assert.True(_run.Registered("System.Collections.Generic.KeyNotFoundException"));
        }
    }
}
