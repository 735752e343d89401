using AlviRel.Log;
using CallType = com.alvirel.ee.controller.api.constants.CallType;
using JMSMessageReflector = com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.JMSMessageReflector;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
using RabbitMQBasicDeliverEventArgsReflector =
  com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.RabbitMQBasicDeliverEventArgsReflector;
using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;

namespace AlviRel.Agent.Interceptors
{
    class RabbitMQSharedQueueInterceptor : ARabbitMQGetMessageInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RabbitMQSharedQueueInterceptor");

        public const string Name = "RabbitMQ SharedQueue Entry";

        private RabbitMQBasicDeliverEventArgsReflector _reflector;


        public override string getName()
        {
            return Name;
        }


        public override object MethodBegin(MethodExecutionEnv env)
        {
            if (NServiceBusSupport.InNServiceBusReceiveContext())
            {
                // Already in receive transaction, don't start a new one
                return null;
            }

            return base.MethodBegin(env);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (NServiceBusSupport.InNServiceBusReceiveContext())
            {
                return;
            }

            // Get BasicDeliveryEventArgs
            object args = null;
            if (env.ParameterValues == null || env.ParameterValues.Length == 1)
            {
                args = env.Returnvalue;
            }
            else if (env.ParameterValues.Length == 2 && env.Returnvalue != null && (bool)env.Returnvalue)
            {
                args = env.ParameterValues[1];
            }

            if (args == null)
            {
                return;
            }

            if (args.GetType().FullName != "RabbitMQ.Client.Events.BasicDeliverEventArgs")
            {
                return;
            }

            // Reflector needs to stay open for getQueue in createCurrentEntryCall
            _reflector = new RabbitMQBasicDeliverEventArgsReflector(args);
            base.MethodEnd(state, env);
        }

        protected override JMSMessageReflector CreateMessageReflector(object invokedObject, string className,
            string methodName, object[] paramValues)
        {
            return _reflector;
        }

        public override void Cleanup()
        {
            _reflector = null;
            base.Cleanup();
        }
    }
}
