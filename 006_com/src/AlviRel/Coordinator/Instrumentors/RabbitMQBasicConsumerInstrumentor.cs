/*
 * Constructs a fixed configuration that ignores the produce/consume backend class by its exact
 * name. For classes whose name contains the RabbitMQ client assembly constant, it instruments the
 * raw consume method and the produce method. Both method matches share one transformation object
 * with id -1. A nested snapshot type pairs a version number with an array of custom cache
 * configurations.
 */
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Coordinator.MachineAgent.Metric;


namespace AlviRel.Coordinator.Instrumentors 
{
    #region Class: RabbitMQBasicConsumerInstrumentor

    sealed class RabbitMQBasicConsumerInstrumentor : AInstrumentor 
    {
        public RabbitMQBasicConsumerInstrumentor()
        {
            Instrumentation = GetNewConfiguration(false);

            MethodTransformation methodTransformation = new MethodTransformation(METHOD_BASIC_DELIVER_AND_PUBLISH, -1);

            Instrumentation.AddClassToIgnore(CLASS_PRODUCE_CONSUME_BACKEND, StringMatchType.EXACT);

            Instrumentation.AddClassToInstrument(RABBITMQ_CLIENT_ASSEMBLY, ClassMatchType.CONTAINS, new MethodMatch(METHOD_RABBITMQ_CLIENT_CONSUME_RAW, methodTransformation),
                new MethodMatch(METHOD_RABBITMQ_CLIENT_PRODUCE, methodTransformation));
        }

        /// <summary>
        /// Plain holder with no behaviour; callers set its two fields directly.
        /// </summary>
        internal sealed class CacheConfigurationSnapshot
        {
            internal long version;
            internal com.alvirel.ee.controller.api.dto.memory.CustomCacheConfiguration[] configurations;

            internal CacheConfigurationSnapshot()
            {
            }
        }
    }
        #endregion
    }
