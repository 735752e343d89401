/*
 * Starts an entry transaction from a message returned by an intercepted receive, and ends it when
 * the next intercepted call begins on the same thread. When a call ends with a non-null return
 * value, MethodEnd stores that value, calls the base onMethodBegin, and pushes this instance with
 * the resulting state onto a per-thread stack. MethodBegin pops that stack, and once it is empty
 * it passes the popped state to the base onMethodEnd. The returned object is wrapped as a
 * JMS-style message, which serves as the payload and is used to look up the correlation header.
 */
using AlviRel.Agent.Interceptors.BackendResolvers;
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    class MicrosoftServiceBusEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "MicrosoftServiceBus Entry";

        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.MicrosoftServiceBusEntryInterceptor");

        /// <summary>
        /// These fields belong to the instance, not the thread, and Cleanup clears both.
        /// </summary>
        private JMSMessage _message;
        private object returnValue = null;

        public override string getName()
        {
            return Name;
        }

        public override string getDescription() { return "MicrosoftServiceBus Entry Interceptor"; }

        public string InterceptorName
        {
            get { return Name; }
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        /// <summary>
        /// Holds pairs of interceptor and begin state that are still waiting for their end. The
        /// CallingSequence property creates it lazily for each thread.
        /// </summary>
        [ThreadStatic]
        private static Stack<KeyValuePair<MicrosoftServiceBusEntryInterceptor, object>> callingSequence;

        private static Stack<KeyValuePair<MicrosoftServiceBusEntryInterceptor, object>> CallingSequence
        {
            get
            {
                if(callingSequence == null)
                {
                    callingSequence = new Stack<KeyValuePair<MicrosoftServiceBusEntryInterceptor, object>>();
                }
                return callingSequence;
            }
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Example: two receives return before any begin, pushing A and then B. The first begin
            // pops B (count 1, no end). The second begin pops A (count 0) and ends A. Only the pop
            // that empties the stack ends a transaction.
            if(CallingSequence.Count > 0)
            {
                KeyValuePair<MicrosoftServiceBusEntryInterceptor, object> method = CallingSequence.Pop();
                if(CallingSequence.Count == 0)
                {
                    // The end is reported with the arguments, exception and return value of the
                    // call that is now beginning, not those of the receive that started the
                    // transaction.
                    method.Key.onMethodEnd(method.Value, env.This, env.DeclaringType, env.MethodName,
                        env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
                }
            }

            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null return value means no message was received, so no transaction is started.
            if(env.Returnvalue == null)
            {
                return;
            }

            // The return value is stored before onMethodBegin, because initMessage reads it to
            // build the message wrapper.
            returnValue = env.Returnvalue;
            // Assigning to the parameter only carries the begin state into the stack entry below.
            state = onMethodBegin(env.This, env.DeclaringType, env.MethodName,
              env.ParameterValues, env.CurrentTransformationContextId);
            CallingSequence.Push(new KeyValuePair<MicrosoftServiceBusEntryInterceptor, object>(this, state));
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload payload)
        {
        }

        private void initMessage()
        {
            // With no stored return value, the previous _message is kept, or it stays null after
            // Cleanup.
            if(returnValue != null)
            {
                _message = new com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.JMSMessage(new com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.MicrosoftServiceBusMessageReflector(returnValue));
            }
        }

        protected internal override com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            initMessage();
            return _message;
        }

        /// <summary>
        /// Both this hook and initPayLoad call initMessage, so each works on a wrapper of the
        /// currently stored return value.
        /// </summary>
        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            initMessage();
            // The call counts as correlated only if the message has a "ralbevelheader" string
            // property.
            return _message != null && _message.getStringProperty("ralbevelheader") != null;
        }

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode.ROOT_NODE;
        }

        public override int getInterceptorId()
        {
            return -1;
        }
        /// <summary>
        /// The message and return value are dropped before the base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            _message = null;
            returnValue = null;
            base.Cleanup();
        }
    }
}
