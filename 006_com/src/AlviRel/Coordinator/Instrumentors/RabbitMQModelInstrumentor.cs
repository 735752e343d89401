/*
 * Registers the same two content header receive method matches on two consumer classes. The
 * basic-deliver consumer uses the default class match type, and the basic-get consumer is matched
 * by its exact name.
 */
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Coordinator.MachineAgent.Metric;


namespace AlviRel.Coordinator.Instrumentors 
{
    #region Class: RabbitMQModelInstrumentor

    sealed class RabbitMQModelInstrumentor : AInstrumentor 
    {
        public RabbitMQModelInstrumentor()
        {
            Instrumentation = GetNewConfiguration(false);

            // Built once and handed to both registrations below. The two pairings, each with id
            // -1, are the same for both consumer classes.
            var methodMatch = new MethodMatch[] {
                new MethodMatch(RABBITMQ_CLIENT_ASSEMBLY, METHOD_MODEL_RECV_CONTENT_HEADER, -1),
                new MethodMatch(CLASS_MODEL_BASE_DRIVER, METHOD_RECV_CONTENT_HEADER_DELIVER, -1) 
            };

            Instrumentation.AddClassToInstrument(CLASS_MODEL_BASIC_DELIVER_CONSUMER, methodMatch);
            Instrumentation.AddClassToInstrument(CLASS_MODEL_BASIC_GET_CONSUMER, ClassMatchType.EXACT, methodMatch);
        }
    }
    #endregion
}
