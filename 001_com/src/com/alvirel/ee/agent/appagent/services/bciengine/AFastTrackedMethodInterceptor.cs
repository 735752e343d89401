/*
 * Wraps a subclass's begin and end hooks for intercepted methods so that exceptions they throw are
 * logged, not propagated, and status is always reported afterwards. Subclasses implement the two
 * Tracked methods, while the sealed onMethodBegin and onMethodEnd add error handling and report to
 * the boot service provider's interceptor status mediator. The boot service provider and
 * transaction monitor are looked up lazily and cached in static fields shared by all subclasses.
 * Helpers build diagnostic text: exception messages with both transaction contexts, and object
 * descriptions with type and identity hash.
 */
namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    using AlviRel.Log;
    using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
    using com.alvirel.ee.agent.appagent.kernel.boot;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.appagent.services.bciengine.spi;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.boot;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
    using com.alvirel.ee.agent.util.reflect;
    using System;
    using System.Runtime.CompilerServices;



    public abstract class AFastTrackedMethodInterceptor : AFastMethodInterceptor
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.AFastTrackedMethodInterceptor");
        /// <summary>
        /// Single-bit flags (1, 2, 4, 8, 16, 32, 64) that can be OR-combined into one byte.
        /// </summary>
        public const byte INTERCEPTOR_OWNS_CRC = 1;
        public const byte INTERCEPTOR_OWNS_CTC = 2;
        public const byte SERVICE_ENDPOINT_MARKER = 4;
        public const byte TRANSIENT_BT_MARKER = 8;
        public const byte LIVEMODE_BT_MARKER = 16;
        public const byte BT_CONTEXT_STASHED = 64;

        /// <summary>
        /// Uses the free bit between 16 and 64, so no two flags overlap and all seven OR together
        /// to 127.
        /// </summary>
        public const byte DOTNET_INTERCEPTOR_OWNS_EUM = 32;

        /// <summary>
        /// Filled on first use by locateBootServiceProvider and reused afterwards by every
        /// subclass.
        /// </summary>
        private static IBootServiceProvider bootServiceProvider;
        /// <summary>
        /// Volatile so a monitor stored by one thread is seen by others; stays null until
        /// resolveTxMonitor finds a provider.
        /// </summary>
        protected internal static volatile ITransactionMonitorBase txMonitorBase;

        public abstract object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId);

        public abstract void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId);

        public override sealed object onMethodBegin(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            try
            {
                // An exception from the subclass is caught below, so the intercepted call is not
                // disturbed and null is returned as the begin state.
                return this.onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);
            }
            catch (Exception e)
            {
                logger.Error(e, $"Error in onBegin {getName()}");
                return null;
            }
            finally
            {
                // The finally block runs on success and on failure, so status is reported after
                // every begin; the provider is located first because the cached field may still be
                // null.
                locateBootServiceProvider();
                bootServiceProvider.safeReportStatusToInterceptorStatusMediator(className, methodName, transformationId, GetType());
            }
        }

        public override sealed void onMethodEnd(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            try
            {
                this.onMethodEndTracked(state, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
            }
            catch (Exception e)
            {
                logger.Error(e, $"Error in onEnd {getName()}");
            }
            finally
            {
                // As in onMethodBegin, status is reported even when the tracked end hook threw.
                locateBootServiceProvider();
                bootServiceProvider.safeReportStatusToInterceptorStatusMediator(className, methodName, transformationId, GetType());
            }
        }

        protected internal static ITransactionMonitorBase resolveTxMonitor()
        {
            // Once a monitor is cached the lookup is skipped; while no provider is found, null is
            // returned and the lookup is retried on the next call.
            if (txMonitorBase == null)
            {
                locateBootServiceProvider();
                if (bootServiceProvider != null)
                {
                    txMonitorBase = bootServiceProvider.getTransactionMonitor();
                }
            }
            return txMonitorBase;
        }

        protected internal virtual void logException(object invokedObject, string className, string methodName, object[] paramValues, bool isDebug, ICurrentTransactionContextBase transactionContext, string onMethod, Exception e, ILogger logger)
        {
            // Errors judged serious are logged at error level; others are logged at debug only
            // when isDebug is true; otherwise nothing is logged and the monitor is not queried.
            bool warnOrAbove = InterceptorExceptionLogging.LogAtErrorLevel(e);
            if (warnOrAbove || isDebug)
            {
                // With no monitor the fetched copy is null and the message shows "unknown" for it.
                ICurrentTransactionContextBase copyOfTxContext = resolveTxMonitor()?.getCurrentTransactionBase();
                String msg = $"Error in TEP : {onMethod} for : {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues)}, transactionContext local copy: {transactionContext}, transactionContext fetched from btContext {copyOfTxContext?.ToString() ?? "unknown"}";
                if (warnOrAbove)
                {
                    logger.Error(e, msg);
                }
                else
                {
                    logger.Debug(e, msg);
                }
            }
        }

        private static IBootServiceProvider locateBootServiceProvider()
        {
            if (bootServiceProvider == null)
            {
                bootServiceProvider = JavaAgentBootExtension.getInstance().getBootServiceProvider();
            }
            return bootServiceProvider;
        }

        protected internal virtual string descriptionOf(object o)
        {
            if (o == null)
            {
                return "NULL";
            }
            // RuntimeHelpers.GetHashCode ignores any GetHashCode override, so two equal objects
            // still show different identities, as in "Name@12345".
            return $"toString: {o} - identity: {AgentReflectionUtility.getClassName(o.GetType())}@{RuntimeHelpers.GetHashCode(o)}";
        }
    }
}
