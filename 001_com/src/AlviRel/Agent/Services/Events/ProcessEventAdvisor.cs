/*
 * Decides whether a process-execute event may go ahead. It checks that the policy engine is
 * enabled, gets the engine's filter for ProcessExecuteEvent, and runs that filter with the current
 * transaction and web request metadata. Any result it gets is dispatched, and a blocked result is
 * turned into an exception that stops the execution.
 */
using System;
using AlviRel.Agent.Services.SecureApp.Policy;
using AlviRel.Log;

namespace AlviRel.Agent.Services.Events
{
    internal class ProcessEventAdvisor : IProcessEventAdvisor, IAgentComponent
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.agent.secapp.ProcessEventAdvisor");

        private readonly IPolicyEngine _policyEngine;
        private readonly IRuntimeEventDispatcher _runtimeEventDispatcher;
        private readonly IMetadataExtractor<ITransactionMetadata> _transactionMetadataExtractor;
        private readonly IMetadataExtractor<IWebRequestMetadata> _webRequestMetadataExtractor;

        /// <summary>
        /// All four dependencies are required, and a null one throws ArgumentNullException here, so
        /// ValidateEventAllowed never checks them for null.
        /// </summary>
        public ProcessEventAdvisor(IPolicyEngine policyEngine,
            IRuntimeEventDispatcher runtimeEventDispatcher,
            IMetadataExtractor<ITransactionMetadata> transactionMetadataExtractor,
            IMetadataExtractor<IWebRequestMetadata> webRequestMetadataExtractor)
        {
            _policyEngine = policyEngine ?? throw new ArgumentNullException(nameof(policyEngine));
            _runtimeEventDispatcher = runtimeEventDispatcher ?? throw new ArgumentNullException(nameof(runtimeEventDispatcher));
            _transactionMetadataExtractor = transactionMetadataExtractor ?? throw new ArgumentNullException(nameof(transactionMetadataExtractor));
            _webRequestMetadataExtractor = webRequestMetadataExtractor ?? throw new ArgumentNullException(nameof(webRequestMetadataExtractor));
        }

        public void ValidateEventAllowed(ProcessExecuteEvent processEvent)
        {
            // Logging happens before the enabled check, so events are logged even when security is
            // off.
            Log.Debug($"Validating process execute event: {processEvent}");

            // With the engine disabled, no filter is looked up, no metadata is extracted and
            // nothing is dispatched, so the event is allowed.
            if (!_policyEngine.IsEnabled)
            {
                Log.Debug($"Security is not enabled, hence skipping the process execute event ..");

                return;
            }

            var policyFilter = _policyEngine.GetPolicyFilter<ProcessExecuteEvent>();
            // A null filter means no policy covers this event type, and the event is allowed.
            if (policyFilter == null)
                return;

            // Metadata is fetched fresh on every call. A null result means the filter reached no
            // decision, and the event is allowed without dispatching anything.
            var policyResult = policyFilter.Filter(processEvent, _transactionMetadataExtractor.TryGetMetadata(), _webRequestMetadataExtractor.TryGetMetadata());
            if (policyResult == null)
                return;

            // Dispatch comes before the block check, so blocked and allowed results both reach the
            // dispatcher.
            _runtimeEventDispatcher.Dispatch(policyResult);

            if (policyResult.IsBlocked)
            {
                Log.Warn($"Terminating process execution [{processEvent}] based on policy {policyResult.Name}: {policyResult.Message}");

                // Throwing is the only way this method denies an event. The inner
                // InvalidOperationException carries the policy's message.
                throw new TerminateMethodExecutionException("Terminating process execution based on policy " + policyResult.Name, new InvalidOperationException("AlviRel Runtime Command Execution has evaluated this operation as not allowed: " + policyResult.Message));
            }

        }
    }
}
