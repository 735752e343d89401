using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The profiler host example runs ASP.NET requests (System.Web), an ASP.NET Core request and
    /// requests that log errors (one through a custom logger the controller names) and throw; the
    /// agent registers their BTs, named from the URL, and the errors with the controller stand-in.
    /// </summary>
    public class WebEntryAndErrorTests : IClassFixture<WebEntryAndErrorTests.Run>
    {
        public sealed class Run : IDisposable
        {
            // The controller picks the ASP.NET Core hosting-application entry with this node property.
            // It also names the host's AuditLog.Failure(exception, message) as a custom logger.
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(controller =>
            {
                controller.NodeProperties.Add("aspdotnet-core-instrumentation", "Http");
                controller.CustomLoggers.Add("ProfilerHost.Calls+AuditLog.Failure");
            }, 15, "AspNetRequests", "AspNetCoreRequest", "ErrorRequests");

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

        public WebEntryAndErrorTests(Run run)
        {
            _run = run;
        }

        [Fact]
        public void AspNetRequestsAreBtsNamedByTheirFirstTwoSegmentsAndStatus500IsAnError()
        {
            Assert.Contains("AspNetRequests: /shop/cart/checkout 200 ok, /shop/orders/view 500 failed", _run.Host.Output);
            Assert.Contains("Name [/shop/orders] Type [ASP_DOTNET]", _run.Host.Output);
            Assert.True(_run.Registered("/shop/cart"));
            Assert.True(_run.Registered("/shop/orders"));
            Assert.True(_run.Registered("Internal Server Error : 500"));
        }

        [Fact]
        public void AspNetCoreRequestIsABt()
        {
            Assert.Contains("Name [/api/orders] Type [ASP_DOTNET]", _run.Host.Output);
            Assert.True(_run.Registered("/api/orders"));
        }

        [Fact]
        public void LoggedErrorsAndTheThrownExceptionAreErrors()
        {
            Assert.True(_run.Registered("/errors/logged"));
            Assert.True(_run.Registered(".NET Logger Error Messages"));
            Assert.True(_run.Registered("System.TimeoutException"));
            Assert.True(_run.Registered("System.ArgumentException"));
            Assert.True(_run.Registered("System.InvalidOperationException"));
        }

        [Fact]
        public void CustomLoggerCallsAreErrorsByTheirExceptionOrElseTheirMessage()
        {
            Assert.True(_run.Registered("System.FormatException"));
            Assert.True(_run.Registered("Custom Error Messages"));
        }
    }
}
