/*
 * Base for method interceptors: subclasses put their logic in onMethodBeginTracked and
 * onMethodEndTracked, and the two public hooks wrap those calls. An exception from a subclass is
 * logged and swallowed, so it never reaches the instrumented method. After every call, whether it
 * succeeded or not, the interceptor status is reported for the execution environment through the
 * boot service provider.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.boot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using Exception = System.Exception;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.boot
{
    /// <summary>
    ///     Base class for BCI method interceptors that call segment or service endpoint code in the agent.
    /// </summary>
    [System.Obsolete]
    public abstract class ATrackedMethodInterceptor : AMethodInterceptor
    {
        private static AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.ATrackedMethodInterceptor");


        /// <summary>
        /// Left for subclasses to assign and use; this class never reads or writes it.
        /// </summary>
        protected internal ICurrentTransactionContextBase context;

        /// <summary>
        /// Resolved once per interceptor instance, when the instance is created, from the boot
        /// extension singleton.
        /// </summary>
        private IJavaAgentBootExtension javaAgentBootExtension = JavaAgentBootExtension.getInstance();

        /// <summary>
        ///     Interception call for start of instrumented method.
        /// </summary>
        /// <param name="env"></param>
        public void onMethodBegin(MethodExecutionEnvironment env)
        {
            try
            {
                onMethodBeginTracked(env);
            }
            catch (Exception e)
            {
                // Every Exception-derived type is logged at error level here and not rethrown.
                logger.Error(e, $"Error in{getName()} interceptor for {env}");
            }
            finally
            {
                // Placed in finally so the status report also runs when the tracked hook throws.
                javaAgentBootExtension.getBootServiceProvider().safeReportStatusToInterceptorStatusMediator(env);
            }
        }

        /// <summary>
        ///     Interception call for end of instrumented method.
        /// </summary>
        /// <param name="env"></param>
        public void onMethodEnd(MethodExecutionEnvironment env)
        {
            try
            {
                onMethodEndTracked(env);
            }
            catch (Exception e)
            {
                logger.Error(e, $"Error in{getName()} interceptor for {env}");
            }
            finally
            {
                javaAgentBootExtension.getBootServiceProvider().safeReportStatusToInterceptorStatusMediator(env);
            }
        }


        public abstract void onMethodBeginTracked(MethodExecutionEnvironment env);
        public abstract void onMethodEndTracked(MethodExecutionEnvironment env);

        /// <summary>
        /// Subclasses get priority 4000 unless they override it.
        /// </summary>
        public override int getPriority()
        {
            return 4000;
        }
    }
}
