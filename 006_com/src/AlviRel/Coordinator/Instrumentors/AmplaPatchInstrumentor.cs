/*
 * Registers one method of one class for a simple-name match with a transformation whose second
 * argument is 0. It also reports that it always needs updating.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class AmplaPatchInstrumentor : AInstrumentor
    {
        /// <summary>
        /// A constant true, independent of any state.
        /// </summary>
        public override bool needsAlwaysUpdating
        {
            get
            {
                return true;
            }
        }
    
        public AmplaPatchInstrumentor()
        {
            this.Instrumentation = AInstrumentor.CreateInstrumentation(false);
            // Uses MethodMatchType.SIMPLE with an explicit MethodTransformation taking 0, where
            // the sibling instrumentors pass -1.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 6, 5, 1277666184), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256183, 'Ò', 7), MethodMatchType.SIMPLE, new MethodTransformation(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 5, 5, 1277666233), 0)));
        }
    }

}
