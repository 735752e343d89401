using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    /// <summary>
    ///     Internal EUM Delegate.<br />
    /// </summary>
    public class EndUserMonitoringDelegateInternal : IEndUserMonitoringDelegate
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.eum.EUMDelegate");

        /// <summary>
        ///     Determine whether the injector should inject the EUM header
        /// </summary>
        /// <returns> true if the header should be injected as determined by the {@link IEndUserDataContext}, false otherwise. </returns>
        public virtual bool doInjectHeader()
        {
            //check whether EUM has been enabled. If disabled, finish here.
            if (!AgentEUMConfiguration.getInstance().isEnabled() || !AgentEUMConfiguration.getInstance().isAutomatic() ||
                !TransactionMonitoringService.getTransactionMonitor().getConfigChannel().isAgentEnabled())
                return false;
            // The three global switches above are checked first, so the per-request context is
            // consulted only when EUM is enabled, automatic and the agent is on.
            var eumContext = TransactionMonitoringService.getTransactionMonitor().getEUMContext();
            if (eumContext.isAutomaticInjectionEnabled() && !eumContext.hasInjectedHeader() &&
                eumContext.isInClientRequest())
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("EUM header injection will be done ");
                return true;
            }
            else
            {
                // Reached when the header is not injected for any reason, including when it was
                // already injected, so the context hears of every hook it passes.
                eumContext.notifyFoundHookForAutomaticHeaderInjection();
            }
            if (logger.IsDebugEnabled)
                logger.Debug(
                    $"EUM header injection will not be done: eumContext.isEnabled = {eumContext.isAutomaticInjectionEnabled()} !jsInjected = {!eumContext.hasInjectedHeader()} inFilterContext = {eumContext.isInClientRequest()}");
            return false;
        }

        /// <summary>
        ///     Notify that a servlet filter or other interceptor has begun to run.
        /// </summary>
        public virtual void filterStart()
        {
            TransactionMonitoringService.getTransactionMonitor().getEUMContext().notifyFilterStart();
        }

        /// <summary>
        ///     Notify that a servlet filter or other interceptor has finished its task.
        /// </summary>
        public virtual void filterEnd()
        {
            TransactionMonitoringService.getTransactionMonitor().getEUMContext().notifyFilterEnd();
        }

        /// <summary>
        ///     Determine whether the injector should inject the EUM footer
        /// </summary>
        /// <returns> true if the footer should be injected as determined by the {@link IEndUserDataContext}, false otherwise. </returns>
        public virtual bool doInjectFooter()
        {
            //check whether EUM has been enabled. If disabled, finish here.
            if (!AgentEUMConfiguration.getInstance().isEnabled() || !AgentEUMConfiguration.getInstance().isAutomatic() ||
                !TransactionMonitoringService.getTransactionMonitor().getConfigChannel().isAgentEnabled())
                return false;
            var eumContext = TransactionMonitoringService.getTransactionMonitor().getEUMContext();
            // The footer needs the header first: a page that never received the header never gets
            // a footer, and each is injected at most once per request.
            if (eumContext.isAutomaticInjectionEnabled() && eumContext.hasInjectedHeader() &&
                !eumContext.hasInjectedFooter() && eumContext.isInClientRequest())
            {
                if (logger.IsDebugEnabled) logger.Debug("EUM footer injection will be done");
                return true;
            }
            if (logger.IsDebugEnabled)
                logger.Debug(
                    $"EUM footer injection will not be done: eumContext.enabled: {eumContext.isAutomaticInjectionEnabled()}jsInjected = {eumContext.hasInjectedHeader()}!isFooterInjected = {!eumContext.hasInjectedFooter()}inFilterContext = {eumContext.isInClientRequest()}");
            return false;
        }

        /// <summary>
        /// Unlike the injection checks, this ignores the global EUM and agent switches and reports
        /// only whether a client request is in progress.
        /// </summary>
        public virtual bool isValidTransaction()
        {
            return TransactionMonitoringService.getTransactionMonitor().getEUMContext().isInClientRequest();
        }

        /// <summary>
        ///     Get the EUM header as a string, in the current thread's context.
        /// </summary>
        /// <returns>The EUM header</returns>
        public virtual string getHeader()
        {
            // Only the enabled flag is checked here, not the automatic or agent switches, so
            // manual callers still get a header when EUM is on.
            if (!AgentEUMConfiguration.getInstance().isEnabled())
            {
                if (logger.IsDebugEnabled) logger.Debug("getHeader called. EUM is disabled. return blank.");
                // An empty string rather than null lets callers write the result straight into the
                // page.
                return "";
            }
            var header = TransactionMonitoringService.getTransactionMonitor().getEUMContext().generateHeader();
            if (logger.IsDebugEnabled) logger.Debug($"getHeader called: {header}");
            return header;
        }

        /// <summary>
        ///     Get the EUM footer as a string, in the current thread's context.
        /// </summary>
        /// <returns>The EUM footer</returns>
        public virtual string getFooter()
        {
            if (!AgentEUMConfiguration.getInstance().isEnabled())
            {
                if (logger.IsDebugEnabled) logger.Debug("getFooter called. EUM is disabled. return blank.");
                return "";
            }
            var builder = new System.Text.StringBuilder();
            var eumContext = TransactionMonitoringService.getTransactionMonitor().getEUMContext();
            // The context is told before the footer text is built, so its state already reflects
            // the footer being injected while it generates it.
            eumContext.notifyAboutToInjectFooter();
            eumContext.generateFooter(builder);
            if (logger.IsDebugEnabled) logger.Debug($"getFooter called: {builder}");
            return builder.ToString();
        }
    }
}
