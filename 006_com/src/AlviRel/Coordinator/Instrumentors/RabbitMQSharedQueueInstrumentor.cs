/*
 * Builds a fixed configuration of two class matches that share one add-consumer transformation
 * with id -1. The first matches classes whose name starts with the RabbitMQ client assembly
 * constant and selects the raw consume and set consumer methods by name containment. The second
 * matches classes starting with the client namespace methods constant and adds the basic get,
 * incoming content header and basic deliver methods with the default method match type.
 */
using System;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Coordinator.MachineAgent.Metric;


namespace AlviRel.Coordinator.Instrumentors 
{
    #region Class: RabbitMQSharedQueueInstrumentor

    sealed class RabbitMQSharedQueueInstrumentor : AInstrumentor 
    {
        public RabbitMQSharedQueueInstrumentor()
        {
            Instrumentation = GetNewConfiguration(false);

            MethodTransformation methodTransformation = new MethodTransformation(METHOD_ADD_CONSUMER, -1);


                // Built by hand and added straight to class_matches so that each method match can
                // carry the CONTAINS type.
                ClassMatch iBasicConsumerClass = new ClassMatch(RABBITMQ_CLIENT_ASSEMBLY, ClassMatchType.STARTSWITH);
                iBasicConsumerClass.method_matches.Add(new MethodMatch(METHOD_RABBITMQ_CLIENT_CONSUME_RAW, MethodMatchType.CONTAINS, methodTransformation));
                iBasicConsumerClass.method_matches.Add(new MethodMatch(METHOD_RABBITMQ_CLIENT_SET_CONSUMER, MethodMatchType.CONTAINS, methodTransformation));
                this.Instrumentation.class_matches.Add(iBasicConsumerClass);


            // STARTSWITH lets every class under this prefix be considered, not just one class
            // name.
            ClassMatch iModelClass = new ClassMatch(RABBITMQ_CLIENT_NS_METHODS, ClassMatchType.STARTSWITH);
            iModelClass.method_matches.Add(new MethodMatch(METHOD_BLOCKING_CONSUMER_BASICGET, methodTransformation));
            iModelClass.method_matches.Add(new MethodMatch(METHOD_MODEL_HANDLE_INCOMING_CONTENT_HEADER, methodTransformation));
            iModelClass.method_matches.Add(new MethodMatch(METHOD_HANDLE_BASIC_DELIVER, methodTransformation));

            this.Instrumentation.class_matches.Add(iModelClass);
        }

        /// <summary>
        /// Plain holder with no behaviour. It groups a method's name, enabled flag, id and
        /// definition with its parameter type names, resolved types, class name and method name;
        /// callers fill the fields directly.
        /// </summary>
        internal sealed class MethodDefinitionInfo
        {
            internal string name;
            internal bool enabled;
            internal long id;
            internal com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition definition;
            internal string[] parameterTypeNames;
            internal Type[] parameterTypes;
            internal string className;
            internal string methodName;

            internal MethodDefinitionInfo()
            {
            }
        }
    }
        #endregion
    }
