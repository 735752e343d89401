/*
 * An entry-point interceptor for a synchronous message callback. It reads the `message` member of
 * the callback's first argument and wraps it as a JMS-style payload, so the entry is classified as
 * `DOTNET_JMS`. `MethodBegin` and `MethodEnd` pass the execution environment on to the base
 * `onMethodBegin` and `onMethodEnd`. `getPayLoad` builds the payload through `initPayLoad` and
 * runs `afterInitPayLoad` only for calls that are not service endpoints.
 */
using AlviRel.Agent;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors
{
    internal class MicrosoftServiceBusSyncCallbackInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "MicrosoftServiceBus SyncCallback";
        /// <summary>
        /// A static getter shared by every instance and thread. `initPayLoad` builds it once, from
        /// the runtime type of the first argument it sees, and all later calls reuse it.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getMessage;        
        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "MicrosoftServiceBus SyncCallback Interceptor";
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public override IMatchPointPayload getPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndPoint, int transformationId)
        {
            var li = this.initPayLoad(btContext, invokedObject, className, methodName, paramValues, transformationId);
            // For a service endpoint, `afterInitPayLoad` is skipped and the payload goes back
            // exactly as `initPayLoad` built it.
            if (!isServiceEndPoint)
            {
                afterInitPayLoad(li, btContext, invokedObject, className, methodName, paramValues, false);
            }
            return li;
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Needs at least one parameter, and the first must not be null. Because the getter is
            // fixed by the first argument type seen, later callbacks have to carry a compatible
            // type. The binding flags let a public or non-public, instance or static `message`
            // member match.
            DynamicMethodUtils.InitOnceGetterDelegate<object, object>(ref _getMessage, paramValues[0], "message", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // The raw message object goes into `MicrosoftServiceBusMessageReflector`, and
            // `JMSMessage` wraps that, so the common JMS payload type can read it.
            return new JMSMessage(new MicrosoftServiceBusMessageReflector(_getMessage.Call(paramValues[0])));
        }

        public override string getEntryPointType()
        {
            return com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString.DOTNET_JMS;
        }

        /// <summary>
        /// Left empty, so this interceptor registers no snapshot display name for the class.
        /// </summary>
        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return this.onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // `env.Exception` is cast directly to `Exception`, whereas the exit interceptors use
            // `as`.
            this.onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }
    }
}
