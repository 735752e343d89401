// Stand-in for OpenTelemetry .NET Automatic Instrumentation's plug-in loading (the host is not in this
// repository): it creates AlviRel.OtelBridge.Plugin (in production named by OTEL_DOTNET_AUTO_PLUGINS), calls
// its hooks around the tracer provider, then starts a root span and a child and prints their tags.
using System;
using System.Diagnostics;
using System.Linq;
using AlviRel.OtelBridge;
using OpenTelemetry;
using OpenTelemetry.Trace;

namespace OtelHost;

internal static class Program
{
    private const string SourceName = "AlviRel.OtelHost";

    private static int Main()
    {
        var plugin = new Plugin();
        plugin.Initializing();
        var builder = plugin.BeforeConfigureTracerProvider(Sdk.CreateTracerProviderBuilder().AddSource(SourceName));
        using (var provider = builder.Build())
        {
            plugin.TracerProviderInitialized(provider);
            using (var source = new ActivitySource(SourceName))
            using (var root = source.StartActivity("root"))
            using (var child = source.StartActivity("child"))
            {
                Print(root);
                Print(child);
            }
        }
        return 0;
    }

    private static void Print(Activity? activity)
    {
        if (activity == null)
        {
            Console.WriteLine("(span not sampled)");
            return;
        }
        var tags = activity.Tags.Select(t => t.Key + "=" + t.Value).ToList();
        Console.WriteLine(activity.DisplayName + ": " + (tags.Count == 0 ? "no tags" : string.Join(", ", tags)));
    }
}
