/*
 * Runs the bridge plug-in as its host would, with no agent present. It checks, from the captured
 * console output and the span tags, how the plug-in answers the two enable switches. RunHost sets
 * both environment variables and redirects Console.Out. It then calls the plug-in's hooks around
 * building a tracer provider, starts the spans and restores everything in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using OpenTelemetry;
using OpenTelemetry.Trace;
using Xunit;

namespace AlviRel.OtelBridge.Tests
{
    // The plug-in logs through the host's OtelLogging (stubs/OtelHost), which writes to the console.
    public class PluginTests
    {
        /// <summary>
        /// The tests take this line in the log as the sign that the bridge's processor was added
        /// and ran.
        /// </summary>
        private const string NotDetected = "AlviRel .Net Agent not detected. Disabling bridge.";

        [Fact]
        public void WithoutAgentTheBridgeTurnsItselfOffAfterTheFirstSpan()
        {
            // With two roots, a second copy of the message would show the bridge still running
            // after the first span.
            var (log, tags) = RunHost(null, null, 2);

            Assert.Single(Regex.Matches(log, Regex.Escape(NotDetected)));
            Assert.Empty(tags);
        }

        /// <summary>
        /// Only "false", in any letter case, leaves the processor out. When both variables are set,
        /// ALVIREL_BRIDGE_ENABLED decides, and "0" does not count as false.
        /// </summary>
        [Theory]
        [InlineData("FALSE", null, false)]
        [InlineData(null, "False", false)]
        [InlineData("true", "false", true)]
        [InlineData("0", null, true)]
        public void OnlyFalseInAnyCaseKeepsTheProcessorOut(string? enabled, string? dottedKey, bool expectProcessor)
        {
            var (log, tags) = RunHost(enabled, dottedKey, 1);

            Assert.Equal(expectProcessor, log.Contains(NotDetected));
            Assert.Empty(tags);
        }

        // Does what the host does: create the plug-in, call its hooks around the tracer provider, start
        // root spans each with a child.
        private static (string Log, string[] Tags) RunHost(string? enabled, string? dottedKey, int roots)
        {
            // A unique source name keeps spans from other tests' sources out of this provider.
            var sourceName = "AlviRel.OtelBridge.Tests." + Guid.NewGuid();
            var output = new StringWriter();
            var console = Console.Out;
            Environment.SetEnvironmentVariable("ALVIREL_BRIDGE_ENABLED", enabled);
            Environment.SetEnvironmentVariable("torlelin.bridge.enabled", dottedKey);
            Console.SetOut(output);
            try
            {
                var plugin = new Plugin();
                plugin.Initializing();
                var builder = plugin.BeforeConfigureTracerProvider(Sdk.CreateTracerProviderBuilder().AddSource(sourceName));
                using var provider = builder.Build();
                plugin.TracerProviderInitialized(provider);
                using var source = new ActivitySource(sourceName);
                var tags = Enumerable.Range(0, roots).SelectMany(_ =>
                {
                    using var root = source.StartActivity("root");
                    using var child = source.StartActivity("child");
                    // StartActivity returns null when nothing listens to the source, so this shows
                    // that the provider built here is listening.
                    Assert.NotNull(root);
                    return root!.Tags.Concat(child!.Tags).Where(t => t.Key.StartsWith("torlelin.")).Select(t => t.Key).ToList();
                }).ToArray();
                return (output.ToString(), tags);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests start with the real console
                // and neither variable set.
                Console.SetOut(console);
                Environment.SetEnvironmentVariable("ALVIREL_BRIDGE_ENABLED", null);
                Environment.SetEnvironmentVariable("torlelin.bridge.enabled", null);
            }
        }
    }
}
