/*
 * An entry-point interceptor for remoting dispatch at the mscorlib level. It reads the incoming
 * `IMessage` from the first parameter. `MethodBegin` reads the message's `Uri` through a
 * reflective getter and stores a class name and a "uri.method" method name in instance fields
 * before calling the base `onMethodBegin`. `initPayLoad` builds the payload from those fields, so
 * each call's values must be set by `MethodBegin` before the payload is initialised. A fixed root
 * node is used for snapshots, and a "Remoting - " display name is registered once per class.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Runtime.Remoting.Messaging;
using System.Reflection;
using AlviRel.Agent;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using AlviRel.Log;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors
{
    internal class RemotingMscorlibEntryInterceptor : APOJOEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "RemotingMscorlibEntry";
        public string TransactionName { get; set; }

        /// <summary>
        /// Per-call values that pass from `MethodBegin` to `initPayLoad`. Each `MethodBegin` that
        /// reaches a call message overwrites them.
        /// </summary>
        private object _Uri;
        private string _MethodName;
        private string _ClassName;

        /// <summary>
        /// A fixed root node type `INTERCEPTOR` that `getRootNodeDefinition` returns for every
        /// call.
        /// </summary>
        private static readonly RootNode MSCORLIB_INTERCEPTOR_ROOT_NODE = new RootNode("AlviRel.Agent.MSCORLIb.MethodExecutionEnvironment", "MethodBegin", new RootNodeType?(RootNodeType.INTERCEPTOR));

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "RemotingMscorlibEntry Interceptor";
        }

        public bool IsExit { get { return false; } }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_REMOTING;
        }


        public object MethodBegin(MethodExecutionEnv env)
        {
            Object[] parameterValues = env.ParameterValues;
            IMessage message = null;

            // Needs at least one parameter. If the first is not an `IMessage`, `message` and
            // `mcMsg` are null and nothing is tracked.
            message = parameterValues[0] as IMessage;

            IMethodCallMessage mcMsg = message as IMethodCallMessage;
            if (mcMsg == null) 
            {
                Log.Warn("Cannot convert to IMethodCallMessage");
                return null;
            }

            try
            {
                // A getter for the message's `Uri` member, obtained through `DynamicMethodUtils`
                // and matching public or non-public, instance or static members.
                var getUriMethod = DynamicMethodUtils.InitOnceGetterDelegateCache<string, object>(message, "Uri", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                this._Uri = getUriMethod.Call(message);
            }
            catch (Exception ex)
            {
                // The failure is logged at most once per process, because `errLogged` is static.
                // Later failures fall back silently.
                if (!errLogged)
                {
                    Log.Warn(string.Format("Using invoked object because we cannot find URL object in message. Exception:  {0}", ex.ToString()));
                    errLogged = true;
                }
                // A missing `Uri` gives an empty prefix in the method name.
                _Uri = null;
            }
            // For example, Uri "/Calc.rem" and method `Add` give "/Calc.rem.Add". Without a Uri
            // this becomes ".Add".
            this._MethodName = string.Format("{0}.{1}", _Uri == null ? "" : _Uri.ToString(), mcMsg.MethodBase.Name);
            this._ClassName = mcMsg.MethodBase.DeclaringType.FullName;
            // With declaring type `MyApp.Calc`, the name becomes "MyApp.Calc./Calc.rem.Add".
            TransactionName = _ClassName + "." + _MethodName;
            Log.Trace($"{Name} transaction name: {TransactionName}");
            return base.onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            this.onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
                return;
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, new CallType?(CallType.POCO), "Remoting - " + className);
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Uses the fields set in `MethodBegin`, not the `className` and `methodName`
            // arguments.
            return ((BasicMatchPointPayload)btContext.getCachedPayloadInstance(typeof(BasicMatchPointPayload))).init(invokedObject, _ClassName, _MethodName, paramValues);
        }

        protected internal override RootNode getRootNodeDefinition()
        {
            return MSCORLIB_INTERCEPTOR_ROOT_NODE;
        }
        
		/// <summary>
		/// Shared by all instances. Once the first Uri lookup failure has been logged, later ones
		/// stay silent.
		/// </summary>
		private static bool errLogged = false;

		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.rmi.RemotingMscorlibEntryInterceptor");
    }
}
