/*
 * An entry-point interceptor for .NET Remoting dispatch. It names the business transaction after
 * the remote target method, not the dispatching method. `MethodBegin` tracks the call only when
 * there are exactly seven parameters and the second is an `IMethodCallMessage`. It records
 * `TransactionName` and then hands off to the base `onMethodBegin`. `initPayLoad` reads the same
 * message again to build a `BasicMatchPointPayload` with the target's class and method name.
 * `addDisplayNameForSnapshot` registers a "Remoting - " display name once per class name.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Runtime.Remoting.Messaging;
using AlviRel.Agent;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class RemotingEntryInterceptor : APOJOEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "Remoting entry";
        /// <summary>
        /// An instance property that each `MethodBegin` which reaches a valid call message
        /// overwrites.
        /// </summary>
        public string TransactionName { get; set; }
        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Remoting entry Interceptor";
        }

        public bool IsExit { get { return false;  }  }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_REMOTING;
        }


        public object MethodBegin(MethodExecutionEnv env)
        {
            Object[] parameterValues = env.ParameterValues;
            IMessage message = null;
            // Any other arity gives a null state and no tracking. Likewise, a second argument that
            // is not an `IMessage` returns null without a log line.
            if (parameterValues.Length != 7)
                return null;
            message = parameterValues[1] as IMessage;
            if(message == null)
            {
                return null;
            }

            // An `IMessage` that is not a method call message, such as a response, is logged as a
            // warning and not tracked.
            IMethodCallMessage mcMsg = message as IMethodCallMessage;
            if(mcMsg == null)
            {
                Log.Warn("Cannot convert to IMethodCallMessage");
                return null;
            }

            string methodName = mcMsg.MethodBase.Name;
            string className = mcMsg.MethodBase.DeclaringType.FullName;
            // For example, a call to `Add` declared on `MyApp.Calc` gives "MyApp.Calc.Add".
            TransactionName = className + "." + methodName;
            Log.Trace($"{Name} transaction name: {TransactionName}");
            // The original environment values are passed on. The remote target's names reach the
            // payload through `initPayLoad`.
            return base.onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }
        
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            this.onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            // Registers the mapping only if the class name has none yet, so repeated calls do not
            // re-add it.
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
                 return;
            // Recorded as a POCO call type, with the display name "Remoting - " followed by the
            // class name.
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, new CallType?(CallType.POCO), "Remoting - " + className);
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // A direct cast that depends on `MethodBegin` having already checked that index 1 is
            // an `IMethodCallMessage`.
            var method = ((IMethodCallMessage)paramValues[1]).MethodBase;
            // Reuses the context's cached `BasicMatchPointPayload` and fills it with the remote
            // method's declaring type and name, not the intercepted method's.
            return ((BasicMatchPointPayload)btContext.getCachedPayloadInstance(typeof(BasicMatchPointPayload))).init(invokedObject, method.DeclaringType.FullName, method.Name, paramValues);
        }


        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.rmi.RemotingEntryInterceptor");
    }
}
