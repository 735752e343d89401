// Part of the profiler host example (stand-in for the native profiler): the OpenTelemetry bridge (004) inside
// the business transaction of an ASP.NET request. The request's body does what OpenTelemetry .NET Automatic
// Instrumentation does with the plug-in (as stubs/OtelHost does) and answers the tags of a root span and its
// child.
using System;
using System.Diagnostics;
using System.Linq;
using AlviRel.OtelBridge;
using OpenTelemetry;
using OpenTelemetry.Trace;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        internal static object OtelBridgeInBT()
        {
            return Request("/orders/place", RunPlugin);
        }

        private static string RunPlugin()
        {
            const string sourceName = "ProfilerHost.Otel";
            var plugin = new Plugin();
            plugin.Initializing();
            var builder = plugin.BeforeConfigureTracerProvider(Sdk.CreateTracerProviderBuilder().AddSource(sourceName));
            using (var provider = builder.Build())
            using (var source = new ActivitySource(sourceName))
            {
                plugin.TracerProviderInitialized(provider);
                using (var root = source.StartActivity("root"))
                using (var child = source.StartActivity("child"))
                {
                    return "root: " + Tags(root) + "; child: " + Tags(child);
                }
            }
        }

        private static string Tags(Activity activity)
        {
            if (activity == null)
            {
                return "(not sampled)";
            }
            return activity.Tags.Any() ? string.Join(", ", activity.Tags.Select(t => t.Key + "=" + t.Value)) : "no tags";
        }
    }
}
