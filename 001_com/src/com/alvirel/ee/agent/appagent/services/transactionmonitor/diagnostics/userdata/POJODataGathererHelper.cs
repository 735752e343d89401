/*
 * Helpers let the data gatherer interceptor run gatherers on intercepted calls and handle async
 * results. A gatherer runs only when its configuration is found by numeric id and that config's id
 * is in the current transaction's data gatherer set. Task inspection is delegated to the shared
 * TaskReflector instance. Pending tasks are registered with DotnetMIDCAsyncObjectsManager together
 * with their invocation config and a flag marking analytics gatherers.
 */
using System;
using AlviRel.Log;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata
{
    public class POJODataGathererHelper
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.POJODataGathererHelper");

        public static POJODataGathererInterceptor getPojoDgInterceptorInstance() {

            // The as-cast yields null when the interceptor found under this name is missing or is
            // of another type.
            var interceptor = InterceptorFactory.GetInterceptor("POCO Data Gatherer");
            return interceptor as POJODataGathererInterceptor;
        }

        public static void processFromTransformationId(POJODataGatherer pojoDataGatherer, object invokedObject, string className, string methodName, System.Object[] paramValues, Exception thrownException, object returnValue, int transformationID) {
            POJODataGathererConfig pojoDataGathererConfig = POJODataGathererRuleApplier.getPOJODataGathererConfigFromIntId(transformationID);
            // An id with no matching configuration ends the call without gathering anything.
            if (pojoDataGathererConfig == null) {
                return;
            }
            MethodEnvironmentTransformationContext methodEnvironmentTransformationContext =
                new MethodEnvironmentTransformationContext(pojoDataGathererConfig);
            ICurrentTransactionContext currentTransactionContext = TransactionMonitoringService.getTransactionMonitor()
                    .getCurrentTransaction();
            // The null-conditional call makes a missing current transaction skip gathering.
            // Otherwise the config's id must appear in the transaction's data gatherer set before
            // processFor runs.
            if (currentTransactionContext?.getTransaction().getDataGathererSet() != null &&
                    currentTransactionContext.getTransaction().getDataGathererSet().Contains(pojoDataGathererConfig.getId()))
            {
                pojoDataGatherer.processFor(methodEnvironmentTransformationContext, invokedObject, className, methodName, paramValues, thrownException, returnValue);
            }
        }

        public static bool isAsync(object data) {
            return TaskReflector.getInstance().IsTask(data);
        }

        public static bool isAsyncWithResult(object data) {
            return TaskReflector.getInstance().IsTaskWithResult(data);
        }

        public static bool isAsyncCompleted(object data) {
            return TaskReflector.getInstance().IsCompleted(data);
        }

        public static object getAsyncResult(object data) {
            return TaskReflector.getInstance().GetResult(data);
        }

        public static void addPendingTaskObjects(object data, MethodInvocationDataGathererConfig invocationTransformerConfig, POJODataGatherer pojoDataGathererObj) {
            if (data == null)
            {
                return;
            }
            // This is an exact type comparison, so a subclass of AnalyticsPojoDataGatherer is not
            // flagged as analytics.
            bool isAnalyticsObj = (pojoDataGathererObj.GetType() == typeof(AnalyticsPojoDataGatherer));
            PendingMIDCAsyncObjects asyncObject = new PendingMIDCAsyncObjects {InvocationTransformerConfig = invocationTransformerConfig, IsAnalyticsObj = isAnalyticsObj};
            // The task object is the key under which its config and analytics flag are stored as
            // pending.
            DotnetMIDCAsyncObjectsManager.addPendingTaskObject(data, asyncObject);
        }
    }
}
