/*
 * Builds instrumentation from a dictionary supplied by the caller. The constructor creates one
 * transformation and passes it, with the dictionary, to ConfigureInstrumentationCX, so the entries
 * of that dictionary decide what gets instrumented.
 */
using System.Collections.Generic;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class AgentTriggerInstrumentor : AInstrumentor
    {
        #region Properties

        /// <summary>
        /// Always true for this instrumentor, overriding the base setting.
        /// </summary>
        public override bool UseAsmResolutionIfUncertain
        {
            get { return true; }
        }

        #endregion Properties

        #region Constructors

        public AgentTriggerInstrumentor(IDictionary<string, string> cx)
        {
            _instrumentation = new Instrumentation(false);

            MethodTransformation transformation = null;

            transformation = new AlviRel.Agent.Conf.MethodTransformation("CX_EssentialNow_METHOD", -1);

            ConfigureInstrumentationCX(cx, transformation);
        }

        #endregion Constructors
    }
}
