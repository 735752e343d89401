/*
 * Public entry point with tracer-provider hooks. Only BeforeConfigureTracerProvider does work: it
 * hands the builder to a module whose factory creates a new agent bridge.
 */
using OpenTelemetry.Trace;

namespace AlviRel.OtelBridge;

public class Plugin
{
    private readonly BridgeModule _bridgeModule;

    public Plugin()
    {
        _bridgeModule = new BridgeModule(() => new AgentBridge());
    }

    public void Initializing()
    {
        // no-op
    }

    public TracerProviderBuilder BeforeConfigureTracerProvider(TracerProviderBuilder builder)
    {
        return _bridgeModule.Configure(builder);
    }

    public void TracerProviderInitialized(TracerProvider tracerProvider)
    {
        // no-op
    }
}
