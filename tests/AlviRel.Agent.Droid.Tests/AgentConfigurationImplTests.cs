using System;
using System.Collections.Generic;
using System.Linq;
using Java.Net;
using Xunit;
using Binding = AlviRel.Agent.Droid.Binding;

namespace AlviRel.Agent.Tests
{
    public class AgentConfigurationImplTests
    {
        [Theory]
        [InlineData(LoggingLevel.Verbose, 1)]
        [InlineData(LoggingLevel.Error, 2)]
        [InlineData(LoggingLevel.None, 4)]
        public void LoggingLevelGoesToTheNativeBuilderAsItsLevel(LoggingLevel level, int nativeLevel)
        {
            var configuration = new AgentConfigurationImpl("app-key") { LoggingLevel = level };

            var built = configuration.Build();

            Assert.Equal(nativeLevel, built.LoggingLevel);
            Assert.Equal("app-key", built.AppKey);
            Assert.False(built.AutoInstrument);
            Assert.True(built.CrashReportingEnabled);
        }

        [Fact]
        public void NetworkRequestsGoThroughTheHandlerAndItsUriIsWrittenBack()
        {
            var configuration = new AgentConfigurationImpl("app-key");
            var callback = configuration.Build().NetworkRequestCallback!;
            var unhandled = new Tracker("http://127.0.0.1/a");
            var handled = new Tracker("http://127.0.0.1/b");

            Assert.True(callback.OnNetworkRequest(unhandled));
            configuration.OnNetworkRequest = t =>
            {
                t.Uri = new Uri(t.Uri, "c");
                return false;
            };
            Assert.False(callback.OnNetworkRequest(handled));

            Assert.Equal("http://127.0.0.1/a", unhandled.Url.ToString());
            Assert.Equal("http://127.0.0.1/c", handled.Url.ToString());
        }

        [Fact]
        public void ReportedCrashesReachOnCrash()
        {
            var configuration = new AgentConfigurationImpl("app-key");
            object? sender = null;
            List<CrashReportSummary>? received = null;
            configuration.OnCrash += (s, crashes) =>
            {
                sender = s;
                received = crashes.ToList();
            };

            configuration.Build().CrashCallback!.OnCrashesReported(new List<Binding.CrashReportSummary>
            {
                new() { CrashId = "1", ExceptionClass = "java.lang.IllegalStateException", ExceptionMessage = "bad state" }
            });

            Assert.Same(configuration, sender);
            var crash = Assert.Single(received!);
            Assert.Equal(("1", "java.lang.IllegalStateException", "bad state"), (crash.ExceptionId, crash.ExceptionName, crash.ExceptionReason));
        }

        private class Tracker : Binding.IHttpRequestTracker
        {
            public Tracker(string url)
            {
                Url = new URL(url);
            }

            public URL Url { get; private set; }

            public Binding.IHttpRequestTracker WithURL(URL url)
            {
                Url = url;
                return this;
            }

            public Binding.IHttpRequestTracker WithException(Exception? exception) => this;
            public Binding.IHttpRequestTracker WithRequestHeaderFields(IDictionary<string, IList<string>> fields) => this;
            public Binding.IHttpRequestTracker WithResponseCode(int responseCode) => this;
            public Binding.IHttpRequestTracker WithResponseHeaderFields(IDictionary<string, IList<string>> fields) => this;
            public Binding.IHttpRequestTracker WithStatusLine(string statusLine) => this;
            public Binding.IHttpRequestTracker WithUserData(string key, string value) => this;
            public Binding.IHttpRequestTracker WithUserDataLong(string key, long value) => this;
            public Binding.IHttpRequestTracker WithUserDataBoolean(string key, bool value) => this;
            public Binding.IHttpRequestTracker WithUserDataDouble(string key, double value) => this;
            public Binding.IHttpRequestTracker WithUserDataDate(string key, DateTime value) => this;
            public void ReportDone() { }
        }
    }
}
