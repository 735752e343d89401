/*
 * Treats delivery of a RabbitMQ message to a basic consumer as a transaction entry point,
 * forwarding begin and end to the RabbitMQ entry base class along with the current transformation
 * context id. The base class obtains message details through CreateMessageReflector, which picks
 * the delivery's values out of the parameters by position.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.controller.api.constants;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    class RabbitMQBasicConsumerInterceptor : ARabbitMQEntryInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RabbitMQBasicConsumerInterceptor");

        public const string Name = "RabbitMQ BasicConsumer Entry";

        public override string getName()
        {
            return Name;
        }

        public override object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (System.Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        protected override JMSMessageReflector CreateMessageReflector(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // Parameter 5 is the message object and parameters 3 and 4 are passed as strings in
            // that order; the as-casts give null for non-string values, while fewer than six
            // parameters makes the indexing throw.
            return new RabbitMQHandleBasicDeliverReflector(paramValues[5], paramValues[3] as string, paramValues[4] as string);
        }
    }
}
