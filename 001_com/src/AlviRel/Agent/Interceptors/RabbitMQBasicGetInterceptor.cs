/*
 * Starts a transaction when a RabbitMQ basic get returns a message carrying the "ralbevelheader"
 * property, and does nothing inside an NServiceBus receive context, which already has its own
 * transaction. The work is done in MethodEnd: the returned result and the first parameter, read as
 * a string, are wrapped in a reflector stored on the instance. The base class then fetches that
 * reflector through CreateMessageReflector, and Cleanup clears it before the base cleanup runs.
 */
using AlviRel.Log;
using CallType = com.alvirel.ee.controller.api.constants.CallType;
using JMSMessageReflector = com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.JMSMessageReflector;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
using RabbitMQBasicGetResultReflector =
  com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.RabbitMQBasicGetResultReflector;
using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;


namespace AlviRel.Agent.Interceptors
{
    class RabbitMQBasicGetInterceptor : ARabbitMQGetMessageInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RabbitMQBasicGetInterceptor");

        public const string Name = "RabbitMQ BasicGet Entry";

        /// <summary>
        /// Instance field, not per thread, filled in MethodEnd and read back when the base class
        /// calls CreateMessageReflector.
        /// </summary>
        private RabbitMQBasicGetResultReflector _reflector;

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
            // A null return value means the get produced no message, so no transaction is
            // recorded.
            if (NServiceBusSupport.InNServiceBusReceiveContext() || env.Returnvalue == null)
            {
                return;
            }

            // Only instrument messages that include ralbevel headers
            // Reflector needs to stay open for getQueue in createCurrentEntryCall
            _reflector = new RabbitMQBasicGetResultReflector(env.Returnvalue, env.ParameterValues[0] as string);

            // Messages without the header stop here without calling base.MethodEnd, though
            // _reflector keeps them until Cleanup.
            if (_reflector.propertyExists("ralbevelheader"))
            {
                base.MethodEnd(state, env);
            }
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
