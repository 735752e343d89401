/*
 * Holds the latest security policy and derives the views that event processing uses from it. An
 * accepted update rebuilds the event-processing policy and raises OnPolicyUpdated with it. It also
 * discards the cached process-execute filter. That filter is built lazily from the cached policy
 * on first request.
 */
using System;
using System.Linq;
using AlviRel.Agent.SecureApp;
using AlviRel.Agent.Services.SecureApp;
using AlviRel.Agent.Services.SecureApp.Policy;
using AlviRel.Log;

namespace AlviRel.Agent.Services.Policy
{
    internal class PolicyEngine : IPolicyEngine
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.agent.secapp.PolicyEngine");

        private readonly SecAppService _secAppService;
        private readonly ISystemProperties _systemProperties;

        // latest received policy version
        private String _latestPolicyVersion;

        // cached policy
        private volatile SecureAppPolicy _policy;

        // the current policy view for event processors
        private volatile IEventProcessingPolicy _eventProcessingPolicy;

        // policy filters
        private readonly Object _createProcessFilterLock = new Object();
        /// <summary>
        /// Set once a build attempt has run, even when it produced no filter, so a policy lacking a
        /// matching entry is not rescanned on every request.
        /// </summary>
        private bool _processExecuteFilterCreated = false;
        private volatile IPolicyFilter<ProcessExecuteEvent> _processExecuteFilter;

        public PolicyEngine(SecAppService secAppService, ISystemProperties systemProperties)
        {
            _secAppService = secAppService;
            _systemProperties = systemProperties;
        }

        public event PolicyUpdatedEventHandler OnPolicyUpdated;

        public IEventProcessingPolicy EventProcessingPolicy
        {
            get { return _eventProcessingPolicy; }
        }

        public void UpdatePolicy(SecureAppPolicy secAppPolicy)
        {
            // A null version always counts as new. A version equal to the last one is ignored, so
            // redelivering a policy neither clears the filter nor raises OnPolicyUpdated.
            if (secAppPolicy.Version == null || !secAppPolicy.Version.Equals(_latestPolicyVersion))
            {
                Log.Info($"Updating policy to version {secAppPolicy.Version ?? "<null>"}");

                // update our latest received policy version
                _latestPolicyVersion = secAppPolicy.Version;

                // clear caches
                ClearFilters();

                // cache the policy
                _policy = secAppPolicy;

                // update event processing policy
                _eventProcessingPolicy = new EventProcessingPolicy(_policy);

                // notify observers
                if (OnPolicyUpdated != null)
                {
                    // Subscribers receive the freshly built view, the same object
                    // EventProcessingPolicy now returns.
                    var e = new PolicyUpdatedEventArgs(_eventProcessingPolicy);
                    OnPolicyUpdated(e);
                }
            }
        }

        public bool IsEnabled
        {
            get { return _secAppService.Enabled; }
        }

        public IPolicyFilter<T> GetPolicyFilter<T>() where T : RuntimeEvent
        {
            if (typeof(T) == typeof(ProcessExecuteEvent))
            {
                // Only ProcessExecuteEvent gets a filter; any other RuntimeEvent subtype gets null
                // from the branch below, so callers must handle null.
                return GetOrCreateProcessPolicyFilter() as IPolicyFilter<T>;
            }
            else
            {
                // log debug message and return null
                Log.Debug($"No policy filter for {typeof(T).Name} events");
                return null;
            }
        }

        private void ClearFilters()
        {
            lock (_createProcessFilterLock)
            {
                _processExecuteFilter = null;
                _processExecuteFilterCreated = false;
            }
        }

        private IPolicyFilter<ProcessExecuteEvent> GetOrCreateProcessPolicyFilter()
        {
            // Double-checked: the unlocked read skips the lock once built, and the check under the
            // lock stops two threads that both saw false from building twice.
            if (!_processExecuteFilterCreated)
            {
                // cache a process runtime filter if it hasn't been cached already
                lock (_createProcessFilterLock)
                {
                    System.Threading.Thread.MemoryBarrier();
                    if (!_processExecuteFilterCreated)
                    {
                        // Requires a policy cached by UpdatePolicy. Selects include entries whose
                        // permission is FilePermission and whose action contains execute; the lazy
                        // query runs again for Any and First.
                        var processRuntimeIncludeFilters = from p in _policy.EventManagementPermissionsPolicy.IncludePermissionFilter
                                                           where p.Permission == "FilePermission" && p.Action.Contains("execute")
                                                           select p;

                        if (processRuntimeIncludeFilters.Any())
                        {
                            // With several matches only the first is used, so two execute entries
                            // yield a filter built from the first alone.
                            _processExecuteFilter = new ProcessExecutePolicyFilter(processRuntimeIncludeFilters.First(), _systemProperties);
                        }
                        else
                        {
                            Log.Warn("Policy filter for event type ProcessExecuteEvent could not be created");
                        }

                        _processExecuteFilterCreated = true;
                    }
                }
            }

            // Null when no entry matched, and it stays null until the next accepted update resets
            // the flag.
            return _processExecuteFilter;
        }
    }
}
