/*
 * Always-enabled instrumentor that registers one class-and-method pair on the call context class
 * at construction, pairing the set-current-thread and get-call-context constants with id -1.
 */
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Agent.Conf;
using com.alvirel.ee.controller.api.dto;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class HttpContextCurrentThreadInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Fixed to true, so this instrumentor reports itself as enabled on every read.
        /// </summary>
        public override bool Enabled { get { return true; } }

        public HttpContextCurrentThreadInstrumentor()
        {
            Instrumentation = GetNewConfiguration(false);

            Instrumentation.AddClassAndMethodToInstrument(CLASS_CALL_CONTEXT, METHOD_SET_CURRENT_THREAD, METHOD_GET_CALL_CONTEXT, -1);
        }
    }
}
