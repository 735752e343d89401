/*
 * Starts a message-style transaction when an Azure Functions invocation is intercepted, and builds
 * its payload from the trigger message. MethodBegin hands the call to the base onMethodBegin.
 * initPayLoad treats the first argument as the function instance and reads its binding source. The
 * binding source's generic type argument selects a storage-queue path or a service-bus path, and
 * the message found is wrapped in a reflector inside a JMSMessage. Ending is deferred: MethodEnd
 * registers non-null state with TaskEndInterceptorHelper, which later calls EndTransaction, and
 * only then does onMethodEnd run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class AzureFunctionsEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ITaskEndInterceptor
    {
        public const string Name = "AzureFunctions Entry";

        /// <summary>
        /// Chain of member names read in order, starting at the binding source, to reach the
        /// storage queue message.
        /// </summary>
        private static readonly string[] QueueTriggerMessagePath = { "_value", "SdkObject" };
        /// <summary>
        /// Chain read from the function instance to its parameter list; only the first element is
        /// used, as the queue parameter.
        /// </summary>
        private static readonly string[] QueuePath = { "FunctionDescriptor", "Parameters" };
        private const string BindingSource = "BindingSource";
        private const string ServiceTriggerMessagePath = "_value";
        private const string QueueName = "QueueName";

        /// <summary>
        /// Each getter is static, so every instance and thread shares it; InitOnceGetterDelegate
        /// builds it from the first object passed and later calls reuse it.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _bindingsourceGetter = null;
        private static DynamicMethodUtils.SafeGetterDelegate<List<object>, object> _queueparameterGetter = null;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _queueGetter = null;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _queueTriggerMessageGetter = null;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _serviceBusMessageGetter = null;

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureFunctionsEntryInterceptor");

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "AzureFunctions Entry Interceptor";
        }

        public override string getEntryPointType()
        {
            // Reported as a message entry point, which matches the JMSMessage payloads built in
            // initPayLoad.
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null state means no transaction was started, so nothing is registered for task-end
            // handling.
            if (state == null)
            {
                return;
            }

            // Waits for the intercepted task to finish, so EndTransaction, not this method, closes
            // the transaction.
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        /// <summary>
        /// Left empty, so no snapshot class mapping is added for this entry point.
        /// </summary>
        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
        }

        /// <summary>
        /// isServiceEndPoint is ignored; the payload always comes from initPayLoad.
        /// </summary>
        public override IMatchPointPayload getPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndPoint, int transformationId)
        {
            return initPayLoad(btContext, invokedObject, className, methodName, paramValues, transformationId);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Requires at least one argument, since an empty array throws IndexOutOfRangeException
            // here; a null first argument gives no payload.
            var functionInstance = paramValues[0];
            if (functionInstance == null)
            {
                Log.Debug($"Failed to extract functionInstance for {Name}");
                return null;
            }

            DynamicMethodUtils.InitOnceGetterDelegate(ref _bindingsourceGetter, functionInstance, BindingSource, false);

            var bindingSource = _bindingsourceGetter.Call(functionInstance);
            if (bindingSource == null)
            {
                Log.Debug($"Failed to extract Binding source for {Name}");
                return null;
            }

            // Stays empty when the binding source is not generic, which sends control to the
            // default branch.
            var type = string.Empty;
            if (bindingSource.GetType().IsGenericType)
            {
                // Type.ToString gives the full name of a non-generic type, so a binding source
                // whose first type argument is IStorageQueueMessage yields exactly the first case
                // label.
                type = bindingSource.GetType().GetGenericArguments()[0].ToString();
            }

            object queueParameter;
            object triggerQueue;
            object queueTriggerMessage;
            object serviceBusMessage;

            switch (type)
            {
                case "Microsoft.Azure.WebJobs.Host.Storage.Queue.IStorageQueueMessage":
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _queueparameterGetter, functionInstance, QueuePath, false);
                    // Takes element 0 of the returned list, so the list must have at least one
                    // entry before the null check below is reached.
                    queueParameter = _queueparameterGetter.Call(functionInstance)[0];
                    if (queueParameter == null)
                    {
                        Log.Debug($"Failed to extract FunctionDescriptor / Parameters property for queue trigger in {Name}");
                        return null;
                    }
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _queueGetter, queueParameter, QueueName, false);
                    // The queue name is not null-checked; whatever is read here, null included, is
                    // handed to the reflector.
                    triggerQueue = _queueGetter.Call(queueParameter);
                    
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _queueTriggerMessageGetter, bindingSource, QueueTriggerMessagePath, false);
                    queueTriggerMessage = _queueTriggerMessageGetter.Call(bindingSource);

                    if (queueTriggerMessage == null)
                    {
                        Log.Debug($"Failed to extract cloud queue message for queue trigger in {Name}");
                        return null;
                    }
                    // Pairs the message with the queue value so the reflector has both.
                    return new JMSMessage(new AzureQueueMessageReflector(queueTriggerMessage, triggerQueue));

                case "Microsoft.ServiceBus.Messaging.BrokeredMessage":
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _serviceBusMessageGetter, bindingSource, ServiceTriggerMessagePath, false);
                    serviceBusMessage = _serviceBusMessageGetter.Call(bindingSource);
                    if (serviceBusMessage == null)
                    {
                        Log.Debug($"Failed to extract brokered message for service bus trigger in {Name}");
                        return null;
                    }
                    return new JMSMessage(new MicrosoftServiceBusMessageReflector(serviceBusMessage));

                default:
                    // Any other generic argument, and the empty string from a non-generic binding
                    // source, produce no payload.
                    Log.Debug($"Failed to extract the trigger which matches either to queue trigger or service bus trigger in {Name}");
                    return null;
            }
        }

        public override int getInterceptorId()
        {
            // Returns -1 as its id.
            return -1;
        }
    }
}
