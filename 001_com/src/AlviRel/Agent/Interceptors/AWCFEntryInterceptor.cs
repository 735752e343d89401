/*
 * Base for WCF entry interceptors: it resolves the WCF operation name for the incoming call,
 * optionally captures the System.Web request and response for end-user monitoring, and starts and
 * ends the transaction through the EUM-aware base methods. MethodBeginTracked tries three sources
 * for the operation name in turn and stores it as the signature. initPayLoad then builds a SOAP
 * payload around a WCFEndPointReflector kept on the instance. MethodEndTracked uses that reflector
 * to attach a data gatherer to snapshot-enabled transactions. A WCF header marks a call as
 * correlated, and each service class gets a snapshot display name once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Web;
using AlviRel.Agent.Interceptors.Entry_Points.WCF;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    ///     Abstract Interceptor class for WCF Entry Point.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal abstract class AWCFEntryInterceptor : AEUMInterceptor, ICachedInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AWCFEntryInterceptor");

        // ReSharper disable once InconsistentNaming
        private const string DSProcessMessage = "ProcessRequestForMessage";

        /// <summary>
        /// Guards the lookup of the MethodName property stored in the static piMethodName.
        /// </summary>
        private static readonly object reflectionLock = new object();

        /// <summary>
        /// Only the first name-resolution exception is logged; once set, this flag stays true, so
        /// repeated failures give a single warning.
        /// </summary>
        private static bool exceptionLogged = false;

        /// <summary>
        /// When true, MethodBeginTracked also captures the request and response from
        /// HttpContext.Current.
        /// </summary>
        public static bool EUMEnabled;

        /// <summary>
        /// Holds the MethodName property found on the type of an intercepted object; Cleanup resets
        /// it to null.
        /// </summary>
        private static PropertyInfo piMethodName;

        /// <summary>
        /// Set by initPayLoad and read in MethodEndTracked; Cleanup clears it.
        /// </summary>
        private WCFEndPointReflector reflector;

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.WCF;
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public object MethodBeginTracked(MethodExecutionEnv env)
        {
            // GET WCF method name
            string methodName = null;
            try
            {
                OperationContext wcfContext = OperationContext.Current;
                // First source: the incoming action header is matched against each dispatch
                // operation's Action, and the first match supplies the operation name.
                string contextAction = wcfContext.IncomingMessageHeaders.Action;
                foreach (DispatchOperation dispatchOperation in wcfContext.EndpointDispatcher.DispatchRuntime.Operations)
                {
                    // With no action header, finding a ProcessRequestForMessage operation returns
                    // null and starts no transaction; otherwise the loop finishes without a name.
                    if (contextAction == null)
                    {
                        if (dispatchOperation.Name == DSProcessMessage)
                            return null;
                    }
                    else if (dispatchOperation.Action == contextAction)
                    {
                        methodName = dispatchOperation.Name;
                        break;
                    }
                }
                // Second source: the HttpOperationName incoming message property, read only when
                // the message taken from clientReply or request is not closed.
                if (methodName == null && wcfContext != null)
                {
                    // When all matches are to "*", we will not be able to tell for sure the service method name
                    // But we might be able to find the method name in the request. Try:
                    var wcfContextClientReply = DynamicMethodUtils.InitOnceGetterDelegateCache<object, OperationContext>(wcfContext, "clientReply");
                    var wcfContextRequest = DynamicMethodUtils.InitOnceGetterDelegateCache<object, OperationContext>(wcfContext, "request");
                    var wcfMessage = wcfContextClientReply.Call(wcfContext) ?? wcfContextRequest.Call(wcfContext);
                    if (wcfMessage != null)
                    {
                        var messageStateGetter = DynamicMethodUtils.InitOnceGetterDelegateCache<MessageState, Message>(wcfMessage, "State");
                        if (messageStateGetter.Call((Message)wcfMessage) != MessageState.Closed)
                        {
                            var incomingMessageProperties = wcfContext.IncomingMessageProperties;
                            if (incomingMessageProperties != null)
                            {
                                incomingMessageProperties.TryGetValue("HttpOperationName", out object methodNameFromWCF);
                                if (methodNameFromWCF is string)
                                {
                                    methodName = methodNameFromWCF as string;
                                }
                            }
                        }
                    }
                }
                // Third source: a MethodName property on the intercepted object itself.
                if (methodName == null)
                {
                    // The field is checked outside the lock and set inside it, so concurrent first
                    // calls may repeat the lookup, each only overwriting the field.
                    if (piMethodName == null)
                    {
                        lock (reflectionLock)
                        {
                            // WCF
                            piMethodName = env.This.GetType().GetProperty("MethodName");
                        }
                    }
                    if (piMethodName != null)
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        var methodRetValue = piMethodName.GetValue(env.This, null) as string;
                        if (!string.IsNullOrEmpty(methodRetValue))
                        {
                            methodName = methodRetValue;
                        }
                    }
                }
                // Only a resolved name replaces the signature; if all three sources fail, it is
                // left unchanged.
                if (methodName != null)
                {
                    env.SetSignature(methodName);
                }
            }
            catch (Exception e)
            {
                if (!exceptionLogged)
                {
                    exceptionLogged = true;
                    Log.Warn($"Trying to get methodName Exception: {e}");
                }
            }

            bool requestResponse = false;
            object httpRequest = null;
            object httpResponse = null;
            // requestResponse stays false when EUM is off or HttpContext.Current lacks a request
            // or response, and both objects are then passed as null.
            if (EUMEnabled)
            {
                var httpContext = HttpContext.Current;
                if (httpContext != null && httpContext.Request != null && httpContext.Response != null)
                {
                    requestResponse = true;
                    httpRequest = httpContext.Request;
                    httpResponse = httpContext.Response;
                }
            }
            return onMethodBeginTransactionAndEum(httpRequest, httpResponse, RequestReflector.getInstance(), ResponseReflector.getInstance(), requestResponse, env);
        }

        public void MethodEndTracked(object state, MethodExecutionEnv env)
        {
            // The reflector exists only once initPayLoad has run; a snapshot-enabled current
            // transaction then gets a WCFDataGatherer built on it before the transaction ends.
            if (reflector != null)
            {
                // [BT-17814] - Add snapshot capture for Faulted WCF calls in .Net
                var bt_context = TransactionMonitoringService.getTransactionMonitor().getBTContext();

                if (bt_context != null)
                {
                    var cur_xactn = bt_context.getCurrentTransaction();

                    if ((cur_xactn != null) && (cur_xactn.isSnapshotEnabled()))
                    {
                        cur_xactn.addCustomDataGatherer(new WCFDataGatherer(reflector));
                    }
                }
            }

            onMethodEndTransactionAndEum(state, env);
        }


        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            // Registers a "WCF Service - " display name once per class name; later calls for the
            // same class return early.
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
            {
                return;
            }
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.WCF, "WCF Service - " + className);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            var payload = (SOAPPayload)btContext.getCachedPayloadInstance(typeof(SOAPPayload));
            // Kept on the instance so MethodEndTracked can hand the same reflector to the data
            // gatherer.
            reflector = new WCFEndPointReflector(methodName);
            payload.init(reflector);

            return payload;
        }

        public override void Cleanup()
        {
            this.reflector = null;
            // Also clears the static MethodName cache, so the next call looks the property up
            // again, possibly on a different type.
            piMethodName = null;
            base.Cleanup();
        }

        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // A call counts as correlated whenever SOAPPayload finds a WCF header, whatever the
            // arguments.
            return SOAPPayload.getWCFHeader() != null;
        }
    }
}
