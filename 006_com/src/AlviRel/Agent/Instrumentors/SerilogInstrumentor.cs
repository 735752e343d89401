/*
 * Hooks Emit(LogEvent) on Serilog.Core.Sinks.SafeAggregateSink under a single interceptor key.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    internal sealed class SerilogInstrumentor : AInstrumentor
    {
        /// <summary>
        /// The key text names Logger.Dispatch, but the method hooked is SafeAggregateSink.Emit.
        /// </summary>
        public const string SerilogInterceptorName = "Serilog.Logger.Dispatch";

        public SerilogInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            Instrumentation.AddClassAndMethodToInstrument("Serilog.Core.Sinks.SafeAggregateSink", "System.Void Emit(Serilog.Events.LogEvent)", SerilogInterceptorName);
        }
    }
}
