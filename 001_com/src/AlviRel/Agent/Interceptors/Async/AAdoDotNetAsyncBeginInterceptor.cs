/*
 * Base class for interceptors that report the start of asynchronous ADO.NET calls as database exit
 * calls. getBackendResolver runs when the method begins, because isHostResolverOnMethodBegin
 * returns true. It builds a resolver from the connection and keeps it in a per-thread slot.
 * addBackendCallDetailsForSnapshot and GetContinuationDetails read that same slot later, so they
 * rely on the resolver having been set first on the same thread. Snapshot details come from the
 * query for a command and from the stored resolver otherwise; no continuation type or correlation
 * header is produced.
 */
using System;
using System.Threading;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Agent.Interceptors.BackendResolvers.ADO;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System.Data;

namespace AlviRel.Agent.Interceptors.Async
{
    internal abstract class AAdoDotNetAsyncBeginInterceptor : AExitPointInterceptorAsyncBegin
    {
        /// <summary>
        /// Per-thread holder, so the resolver built in getBackendResolver reaches later callbacks
        /// on the same thread without being shared with calls running on other threads.
        /// </summary>
        private readonly ThreadLocal<AADOdotNETBackendResolver> _resolver = new ThreadLocal<AADOdotNETBackendResolver>();

        public override String getDescription()
        {
            return getName() + " Interceptor";
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(Object invokedObject, String className,
            String methodName, Object[] paramValues, Exception thrownException, Object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            // invokedObject is expected to be a connection or a command; a command contributes its
            // Connection, and any other type makes the cast throw InvalidCastException.
            var connection = invokedObject as IDbConnection;

            if (connection == null)
            {
                connection = ((IDbCommand) invokedObject).Connection;
            }
            // The resolver is stored as well as returned so the snapshot and continuation
            // callbacks can reuse it instead of building another.
            _resolver.Value = ADOUtils.CreateBackendResolver(connection);
            return _resolver.Value;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, Object invokedObject,
            String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue,
            SnapshotExitCall exitCallDetail)
        {
            // Anything that is not a command is treated as a connection open, whose details come
            // from the stored resolver rather than from a query.
            var command = invokedObject as IDbCommand;

            if (command == null)
            {
                ADOUtils.AddConnectionOpenBackendCallDetailsForSnapshot(_resolver.Value, exitCallDetail);
            }
            else
            {
                ADOUtils.AddQueryBackendCallDetailsForSnapshot(command, exitCallDetail);
            }

           base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues,
                thrownException, returnValue, exitCallDetail);
        }

        protected internal override void addDataForAnalytics(Object invokedObject, String className, Object[] paramValues, ICurrentTransactionContext context,
            CurrentExitCall currentExitCall, bool collectDataForAnalytics)
        {
            var analyticsCollector = txMonitor.getBTContext().getAnalyticsCollector();
            // Analytics data is added only when all three hold: the collector is enabled, the
            // transaction should be reported, and the caller asked for collection.
            if (analyticsCollector.isEnabled() && txMonitor.shouldReportToAnalytics(context) && collectDataForAnalytics)
            {
                ADOdotNetInterceptor.SqlDataCollectorUtil.addSqlDataForAnalytics(context, currentExitCall, invokedObject,
                    className, analyticsCollector, null);
            }
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.ADODOTNET;
        }

        protected override ContinuationType GetContinuationType(object invokedObject, object[] paramValues, object returnValue)
        {
            return ContinuationType.None;
        }

        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues,
            Exception thrownException, object returnValue, CurrentExitCall currentExitCall)
        {
            // Assumes getBackendResolver has already run on this thread; otherwise Value is null
            // and reading DatabaseName throws.
            return _resolver.Value.DatabaseName;
        }

        protected internal override object GetCorrelationObject(object invokedObject, Object[] paramValues, object returnValue)
        {
            // The value the intercepted call returned is the object that ties this begin to its
            // later continuation.
            return returnValue;
        }

        /// <summary>
        /// Intentionally empty: no header is written into ADO.NET calls.
        /// </summary>
        protected internal override void ReplaceHeader(object invokedObject, Object[] paramValues,
            Exception thrownException, object returnValue, string headerName, string headerValue)
        {
        }
    }
}
