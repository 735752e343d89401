/*
 * Adds the bridge processor to a tracer provider builder unless settings turn it off; the factory
 * runs only when enabled, so a disabled setup never constructs an agent bridge.
 */
using System;
using OpenTelemetry;
using OpenTelemetry.Trace;

namespace AlviRel.OtelBridge;

internal sealed class BridgeModule
{
    private readonly Func<IAgentBridge> _bridgeFactory;

    internal BridgeModule(Func<IAgentBridge> bridgeFactory)
    {
        _bridgeFactory = bridgeFactory;
    }

    internal TracerProviderBuilder Configure(TracerProviderBuilder builder, BridgeSettings? settings = null)
    {
        settings ??= BridgeSettings.FromEnvironment();

        if (!settings.IsBridgeEnabled)
            return builder;

        return builder.AddProcessor(
            new BridgeActivityProcessor(_bridgeFactory()));
    }
}
