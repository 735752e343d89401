/*
 * All tests share one ProfilerHostRun through the class fixture. The host runs the listed
 * scenarios once against a controller preset in the fixture. Each test then reads only the host's
 * console output or the BT registration bodies the controller received.
 */
using System;
using System.Linq;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The profiler host example runs the ASP.NET entries beside IHttpHandler (MVC and Web API
    /// controllers, asynchronous handlers ending on another thread), ASP.NET Core 1.x middleware
    /// requests, and what refines a request's BT (redirects to error pages, status codes, EUM
    /// scripts, thread switches); the agent reports their BTs and errors to the controller stand-in.
    /// </summary>
    public class AspNetFrameworkPiecesTests : IClassFixture<AspNetFrameworkPiecesTests.Run>
    {
        public sealed class Run : IDisposable
        {
            // The controller enables EUM for the known BT /store/home and names an error page.
            internal readonly ProfilerHostRun Host = new ProfilerHostRun(controller =>
            {
                controller.EumEnabled = true;
                controller.SlowThresholds.Add("/store/home", 10000);
                controller.ErrorRedirectPages.Add("Oops page", "/errors/oops");
            }, 13, "MvcControllerExecute", "MvcControllerBeginEnd", "AsyncHandlerBeginEnd", "ApiControllerExecuteAsync",
                "HttpContextThreadSwitches", "RedirectToErrorPage", "EumHeadFooterPage", "AspNetCoreMiddlewareRequests");

            /// <summary>
            /// A substring match over every BT registration body, so a name also matches inside a
            /// longer one.
            /// </summary>
            public bool Registered(string name)
            {
                return Host.Controller.Received.Any(r => r.Path.EndsWith("/btregistration_PB_") && r.Body.Contains(name));
            }

            public void Dispose()
            {
                // Disposes the shared host once, after the last test of the class.
                Host.Dispose();
            }
        }

        private readonly Run _run;

        public AspNetFrameworkPiecesTests(Run run)
        {
            _run = run;
        }

        [Fact]
        public void MvcAndWebApiControllersAreBtsNamedByTheirUrl()
        {
            Assert.True(_run.Registered("/catalog/items"));
            Assert.True(_run.Registered("/api/stock"));
        }

        [Fact]
        public void AsyncMvcControllerAndAsyncHandlerEndTheirBtOnAnotherThreadWithItsError()
        {
            // (\d+) captures the Begin thread and (?!\1 ) rejects an End thread equal to it.
            // Because the space ends the number, 12 against 12 fails while 12 against 123 passes.
            Assert.Matches(@"MvcControllerBeginEnd: BeginExecute on thread (\d+), EndExecute on thread (?!\1 )\d+ threw NotSupportedException", _run.Host.Output);
            Assert.Matches(@"AsyncHandlerBeginEnd: BeginProcessRequest on thread (\d+), EndProcessRequest on thread (?!\1 )\d+ threw InvalidDataException", _run.Host.Output);
            Assert.True(_run.Registered("/catalog/async"));
            Assert.True(_run.Registered("/reports/async"));
            // The exceptions thrown at the end also appear in the registrations.
            Assert.True(_run.Registered("System.NotSupportedException"));
            Assert.True(_run.Registered("System.IO.InvalidDataException"));
        }

        [Fact]
        public void HttpContextThreadSwitchesAreCountedInTheContext()
        {
            Assert.Contains("HttpContextThreadSwitches: switches 3", _run.Host.Output);
        }

        [Fact]
        public void RedirectToAnErrorPageAndKestrelStatusCodeAreErrors()
        {
            Assert.Contains("RedirectToErrorPage: /checkout/pay/card 302 /errors/oops.aspx", _run.Host.Output);
            // The 302 target /errors/oops.aspx matches the error page set up in the fixture, and
            // the rule's name appears in the reported error.
            Assert.True(_run.Registered("Error Page - /errors/oops.aspx matched rule Oops page"));
            // The 503 returned in the middleware scenario is reported as an HTTP error code.
            Assert.True(_run.Registered("HTTP Error Code : 503"));
        }

        [Fact]
        public void EumBtPageGetsTheHeaderScriptInItsHeadAndTheFooterAfterTheRequest()
        {
            // Starts at the scenario's marker, so output from scenarios before it is skipped.
            string page = _run.Host.Output.Substring(_run.Host.Output.IndexOf("EumHeadFooterPage: ", StringComparison.Ordinal));
            Assert.StartsWith("EumHeadFooterPage: <html><head>\n<script type='text/javascript'>", page);
            Assert.Contains("window['adrum-app-key'] = 'EUM-STUB-KEY';\n//]]>\n</script>\n<title>Home</title></head>", page);
            Assert.Contains("</body></html>\n<script type='text/javascript'>\n//<![CDATA[\nif (window.ADRUM) { ADRUM.footerMetadataChunks = [", page);
        }

        [Fact]
        public void AspNetCoreMiddlewareRequestsAreBtsOnceTheRouterIsCaptured()
        {
            Assert.Contains("AspNetCoreMiddlewareRequests: /core/first/request 200, /core/orders/list 200, /core/stock/count 503", _run.Host.Output);
            // The router is captured only on the second attempt, so the first request does not
            // become a BT.
            Assert.Contains("MVC naming initialized with UsePathBaseMiddleware in 2 attempts.", _run.Host.Output);
            Assert.False(_run.Registered("/core/first"));
            Assert.True(_run.Registered("/core/orders"));
            Assert.True(_run.Registered("/core/stock"));
        }
    }
}
