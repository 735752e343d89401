/*
 * Provides the OpenTelemetry SDK object for the agent, which here is always the no-op SDK.
 * loadOtelSdk logs that the real SDK is not supported and falls back, and getOtelSdk restores the
 * no-op instance with a warning if the field was ever null.
 */
using AlviRel.Log;
using com.alvirel.opentelemetry;
using com.alvirel.opentelemetry.api;

namespace com.alvirel.ee.agent.appagent.kernel.config.opentelemetry
{
    public class OpenTelemetryModule
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.OpenTelemetry.OpenTelemetryModule");
        private OtelSdk alvirelOtelSdk;
        public OpenTelemetryModule()
        {
            alvirelOtelSdk = NoopOtelSDK.INSTANCE;
        }
        public virtual OtelSdk loadOtelSdk()
        {
            Log.Info("Otel SDK not supported on this version of .NET. Defaulting to NoopOtelSDK.");
            return loadNoopOtelSdk();
        }
        public virtual OtelSdk loadNoopOtelSdk()
        {
            alvirelOtelSdk = NoopOtelSDK.INSTANCE;
            return alvirelOtelSdk;
        }

        /// <summary>
        /// The field is set in the constructor, so the null branch only runs if a subclass clears
        /// it.
        /// </summary>
        public virtual OtelSdk getOtelSdk()
        {
            if (alvirelOtelSdk == null)
            {
                alvirelOtelSdk = NoopOtelSDK.INSTANCE;
                Log.Warn("com.alvirel.opentelemetry.OtelSDK is not initialized. Defaulting to NoopOtelSDK.");
            }
            return alvirelOtelSdk;
        }
    }
}
