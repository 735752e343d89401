/*
 * Builds, in its constructor, a fixed configuration for the session class's
 * create-message-producer method, passing the producer class constant and an id of -1.
 */
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors 
{
    #region Class: IBMXMSEntryInstrumentor

    sealed class IBMXMSEntryInstrumentor : AInstrumentor 
    {
        public IBMXMSEntryInstrumentor()
        {
            Instrumentation = GetNewConfiguration(false);

            Instrumentation.AddClassAndMethodToInstrument(SESSION_CLASS, METHOD_CREATE_MESSAGE_PRODUCER, CREATE_PRODUCER_CLASS, -1);
        }
    }

    #endregion
}
