using System;
using System.Linq;

using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util;

using AlviRel.Agent.Interceptors.Entry_Points.WCF;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    //Interceptor for the WCFDS Entry Exit point
    //This interceptor starts transactions from the WCF DataService framework using the syncronous paradigm
    //supported by WCF.
    //The methods targeted are the methods invoked on a class that is a sub-type of DataService<T>
    //Those methods represent the unified interface to a DS service, a set of OData Entity Service adapters.
    internal class WCFDSEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "WCFDS Entry";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFDSEntryInterceptor");

        protected WCFDSEndPointReflector reflector;

        const String wcfURL = "WCF Service URL";

        public override String getName() => Name;

        public override String getDescription() => "WCFDS Entry Interceptor";

        public override String getEntryPointType()
        {
            return TransactionEntryPointTypeString.WCF;
        }

        /// <summary>
        /// A new reflector is built per call and kept in a field that MethodEnd and initPayLoad
        /// read; if Init fails, null is returned and no transaction starts.
        /// </summary>
        public object MethodBegin(MethodExecutionEnv env)
        {
            //Build a reflector for this call... if it fails return
            reflector = new WCFDSEndPointReflector();
            if (!reflector.Init())
                return null;

            //See if this is a Batch, which is a special case
            //Regular call case... no parameters and not a batch request, then Process
            if (env.ParameterValues == null || env.ParameterValues.Length == 0)
            {
                if (!reflector.IsBatchRequest())
                    return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
            }
            //Special case where a single parameter... and it's a Batch request
            else if (env.ParameterValues.Length == 1 && reflector.IsBatchRequest())
                return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);

            return null;
        }

        /// <summary>
        /// The transport URL is added to the snapshot before onMethodEnd so it is recorded while
        /// the transaction is still current.
        /// </summary>
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (reflector != null)
            {
                IBTContext btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
                if (btContext != null)
                {
                    ICurrentTransactionContext currentTransaction = btContext.getCurrentTransaction();
                    // Only snapshot-enabled transactions get the URL property; a null or empty URL
                    // is never written.
                    if (currentTransaction != null && currentTransaction.isSnapshotEnabled())
                    {
                        Snapshot snapshot = currentTransaction.getSnapshot();
                        if (snapshot != null)
                        {
                            String transportURL = reflector.getTransportURL();
                            if (!String.IsNullOrEmpty(transportURL))
                            {
                                snapshot.addToProperty(wcfURL, transportURL);
                            }
                        }
                    }
                }
            }

            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        /// <summary>
        /// A mapping is added only once per class name, so an existing display name is never
        /// overwritten.
        /// </summary>
        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, String className, IMatchPointPayload payload)
        {
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
                return;

            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.WCF, "WCF Service - " + className);
        }

        /// <summary>
        /// -1 here is not a registry id, unlike the exit interceptors that look theirs up in
        /// FastInterceptorClassRegistry.
        /// </summary>
        public override int getInterceptorId() => -1;

        /// <summary>
        /// Drops the per-call reflector so the next MethodBegin cannot see a stale one.
        /// </summary>
        public override void Cleanup()
        {
            reflector = null;
            base.Cleanup();
        }

        /// <summary>
        /// The payload is a cached instance reused per BT context, so init must overwrite all its
        /// fields from the current reflector.
        /// </summary>
        protected internal override IMatchPointPayload initPayLoad(
            IBTContext btContext, Object invokedObject, String className, String methodName, Object[] paramValues, int transformationId)
        {
            WCFDSPayload payload = (WCFDSPayload)btContext.getCachedPayloadInstance(typeof(WCFDSPayload));
            payload.init(reflector);
            return payload;
        }
    }
}
