/*
 * Intercepts synchronous ADO.NET command execution and reports it through the exit-point
 * interceptor base as a database exit call. MethodBegin finds the command, either the invoked
 * object or the select command argument of a data adapter fill. It skips tracking when the command
 * has no connection, and otherwise creates a backend resolver from that connection before handing
 * over to the tracked begin. The base class then calls back for the resolver, snapshot details and
 * analytics data, which read the command and resolver held in instance fields. MethodEnd finishes
 * tracking only when a resolver was made and always clears both fields.
 */
using System;
using System.Data;
using System.Threading;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Agent.Interceptors.BackendResolvers.ADO;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Tracks a synchronous ADO.NET command (ExecuteReader, ExecuteNonQuery, ExecuteScalar, Prepare,
    /// or a data adapter fill) as a database exit call. The backend is resolved from the command's
    /// connection and the snapshot gets the command text. The command and resolver are kept on the
    /// instance from MethodBegin to MethodEnd.
    /// </summary>
    internal class ADOdotNetInterceptor : AFastTransactionExitPointInterceptor, IInterceptor, ICachedInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ADOdotNetInterceptor");

        public const string Name = "ADO.NET";

        /// <summary>
        /// The data adapter's FillInternal takes the select command as its sixth argument.
        /// </summary>
        private const int FillCommandParameterIndex = 5;

        /// <summary>
        /// Shared by all instances and created on the first SqlDataCollectorUtil read.
        /// </summary>
        private static SQLDataCollectorUtil _sqlDataCollectorUtil;

        /// <summary>
        /// Set by MethodBegin and cleared by Cleanup, so it is non-null only between a tracked
        /// begin and its end.
        /// </summary>
        private IDbCommand _command;
        /// <summary>
        /// Non-null marks this call as tracked; MethodEnd and isHostResolverOnMethodBegin both test
        /// it.
        /// </summary>
        private AADOdotNETBackendResolver _resolver;

        /// <summary>
        /// Sends the configured bind variables of a query to analytics; built on first use from the
        /// kernel's JDBC configuration and SQL cache.
        /// </summary>
        internal static SQLDataCollectorUtil SqlDataCollectorUtil
        {
            get
            {
                // EnsureInitialized may run the factory more than once under a race but publishes
                // a single instance to every caller.
                return LazyInitializer.EnsureInitialized(ref _sqlDataCollectorUtil, () =>
                {
                    // The kernel injector must be available by the first read, since the collector
                    // is built from its JDBC configuration and SQL cache.
                    var injector = LifeCycleManager.getInjector();
                    return new SQLDataCollectorUtil(injector.getJDBCConfiguration(), injector.getSqlCacheHolder());
                });
            }
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Parameters are converted once and reused for the command lookup and for the tracked
            // begin.
            var paramValues = MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues);
            _command = GetCommand(env.This, paramValues);
            var connection = _command?.Connection;
            // A command with no connection gives no backend to resolve, so the call is dropped and
            // a null state is returned.
            if (connection == null)
            {
                Log.Trace($"No connection for the command of {env.DeclaringType}.{env.MethodName}, not tracked");
                _command = null;
                return null;
            }

            _resolver = ADOUtils.CreateBackendResolver(connection);
            // The -1 transformation id is passed on unchanged; the correlation overrides below
            // ignore it.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, paramValues, -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null resolver means MethodBegin skipped tracking, so there is no begin to end.
            if (_resolver != null)
            {
                onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            }

            // Runs on both paths so a command or resolver from this call never carries into the
            // next intercepted call on this instance.
            Cleanup();
        }

        /// <summary>
        /// The invoked object is the command, except for a data adapter fill, where the command is
        /// an argument.
        /// </summary>
        private static IDbCommand GetCommand(object invokedObject, object[] paramValues)
        {
            if (invokedObject is IDbCommand command)
            {
                return command;
            }

            // For a fill, the command is the sixth argument: with six or more arguments index 5 is
            // read, and a value that is not an IDbCommand gives null; with five or fewer there is
            // no command.
            if (paramValues != null && paramValues.Length > FillCommandParameterIndex)
            {
                return paramValues[FillCommandParameterIndex] as IDbCommand;
            }

            return null;
        }

        public void Cleanup()
        {
            _command = null;
            _resolver = null;
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className,
                                                                          string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        /// <summary>
        /// A command runs on an open connection, so the backend is known at begin.
        /// </summary>
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // False after an untracked begin, since no resolver exists then.
            return _resolver != null;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues,
                                                                            Exception thrownException, object returnValue, IRequestDataStore context,
                                                                            CurrentExitCall exitCall)
        {
            return _resolver;
        }

        /// <summary>
        /// A database call carries no correlation header.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // Falls back to a fresh lookup from the arguments when the field has already been
            // cleared.
            var command = _command ?? GetCommand(invokedObject, paramValues);
            if (command != null)
            {
                ADOUtils.AddQueryBackendCallDetailsForSnapshot(command, exitCallDetail);
            }
        }

        protected internal override void addDataForAnalytics(object invokedObject, string className, object[] paramValues, ICurrentTransactionContext context,
            CurrentExitCall currentExitCall, bool collectDataForAnalytics)
        {
            base.addDataForAnalytics(invokedObject, className, paramValues, context, currentExitCall, collectDataForAnalytics);
            var analyticsCollector = txMonitor.getBTContext().getAnalyticsCollector();
            // SQL data goes to analytics only when the collector is enabled, the transaction is
            // reported to analytics, and the base asks for data collection.
            if (analyticsCollector.isEnabled() && txMonitor.shouldReportToAnalytics(context) && collectDataForAnalytics)
            {
                // The stored command is preferred; without one the invoked object is passed as is.
                SqlDataCollectorUtil.addSqlDataForAnalytics(context, currentExitCall, _command ?? invokedObject, className, analyticsCollector, null);
            }
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.ADODOTNET;
        }

        public override int getInterceptorId()
        {
            // The id comes from the shared registry rather than being fixed here.
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.ADOdotNetInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ADO.NET Interceptor";
        }
    }
}
