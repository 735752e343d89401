using System;
using AlviRel.Agent.Services.Events;
using AlviRel.Agent.Services.Policy;
using AlviRel.Log;
using com.alvirel.ee.controller.api.constants;
using Newtonsoft.Json;

namespace AlviRel.Agent.Services.SecureApp
{
    /// <summary>
    /// The SecureApp facade that DynamicSecAppService starts and stops: it registers the node with
    /// the security server through the communicator it is given, applies the policy the server
    /// returns and runs the runtime event dispatcher. Enabled is the server's answer at
    /// registration.
    /// </summary>
    internal class SecAppService : ISecureAppService
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.agent.secapp.SecAppService");

        private readonly object _lock = new object();
        private readonly ICaldenexCommunicator _communicator;
        private readonly PolicyEngine _policyEngine;
        private readonly RuntimeEventDispatcher _dispatcher;
        private bool _registeredBefore;
        private volatile bool _enabled;

        public SecAppService(ICaldenexCommunicator communicator, IServiceMetadata serviceMetadata, ISystemProperties systemProperties)
        {
            _communicator = communicator ?? throw new ArgumentNullException(nameof(communicator));
            _policyEngine = new PolicyEngine(this, systemProperties);
            _dispatcher = new RuntimeEventDispatcher(_policyEngine, communicator, serviceMetadata, this);
        }

        public bool Enabled => _enabled;

        public IPolicyEngine PolicyEngine => _policyEngine;

        public IRuntimeEventDispatcher RuntimeEventDispatcher => _dispatcher;

        public event ServerConnectedEventHandler OnServerReconnected;

        /// <summary>
        /// A start after a stop registers again and tells the dispatcher the server is back. The
        /// dispatcher runs once a policy has arrived, since it reads its batching from the policy.
        /// </summary>
        public void Start()
        {
            lock (_lock)
            {
                _communicator.Start();
                _communicator.Authenticate();
                CaldenexRegistration registration = _communicator.Register(AgentType.DOT_NET_APP_AGENT.ToString(), AlviRel.Shared.Version.GetAgentVersion(), true);
                _enabled = registration.SecurityEnabled;
                if (registration.HasPolicyContent)
                {
                    _policyEngine.UpdatePolicy(JsonConvert.DeserializeObject<SecureAppPolicy>(registration.PolicyFileContent));
                }
                if (_policyEngine.EventProcessingPolicy != null)
                {
                    _dispatcher.Start();
                }
                else
                {
                    Log.Warn("The security server sent no policy; runtime events are not dispatched");
                }
                if (_registeredBefore)
                {
                    OnServerReconnected?.Invoke(EventArgs.Empty);
                }
                _registeredBefore = true;
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _enabled = false;
                _communicator.Stop();
            }
        }
    }
}
