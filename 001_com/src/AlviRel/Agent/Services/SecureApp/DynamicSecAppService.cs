/*
 * Starts or stops a secure-app agent service as its enabling conditions change. A nested singleton
 * listener registers with the agent's config manager and config channel. It tracks two flags: the
 * controller's supported-feature flag and the node property "enable-secapp-service". When either
 * flag changes, it raises an event carrying a snapshot of both. On hotEnable, the outer service
 * starts at once if the controller host ends with one of the listed domain suffixes. Otherwise it
 * subscribes to the event and starts only if a flag is already set. All start and stop work runs
 * under the outer lock.
 */
using System;
using System.Linq;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.util.culture;


namespace AlviRel.Agent.Services.SecureApp
{
    using DynamicServiceManager = IDynamicServiceManager;
    using IService = IDynamicService;

       

    internal class DynamicSecAppService : IService, Service
    {
        
        /*#####################################################################*
        *                           CONFIGURATION
        *#####################################################################*/

        [NodePropertyListener(id = "SecAppConfigNodePropertyListener")]
        internal class SecAppConfigListener : IServiceConfigListener
        {
            /// <summary>
            /// Each property get and set below takes this lock on its own, so a read on one thread
            /// sees the last value written on another.
            /// </summary>
            private readonly object _lock = new object();
            private bool _enableSecAppNodePropertySet;
            private bool _isSecAppFeatureOn;

            /// <summary>
            /// Private and reached only through Instance, so registration happens the first time
            /// Instance is read; until then no config change reaches this listener.
            /// </summary>
            private SecAppConfigListener()
            {
                var configManager = DotNetAgent.Kernel.getConfigManager();
                configManager.registerConfigPropertyChangeListener(this);
                configManager.getIConfigChannel().addListener("SecAppTracker", this);
            }

            /// <summary>
            /// ExecutionAndPublication builds exactly one instance even if several threads read
            /// Instance at once, so the listener is never registered twice.
            /// </summary>
            private static readonly Lazy<SecAppConfigListener> lazyConfigListener = new Lazy<SecAppConfigListener>(() => new SecAppConfigListener(), LazyThreadSafetyMode.ExecutionAndPublication);
            public event Action<SecAppConfig> ServiceConfigChanged;

            public bool EnableSecAppNodePropertySet
            {
                get { lock (_lock) return _enableSecAppNodePropertySet; }
                set { lock (_lock) _enableSecAppNodePropertySet = value; }
            }

            public bool IsSecAppFeatureOn
            {
                get { lock (_lock) return _isSecAppFeatureOn; }
                set { lock (_lock) _isSecAppFeatureOn = value; }
            }

            public static SecAppConfigListener Instance => lazyConfigListener.Value;

            /// <summary>
            /// PublicationOnly lets racing first reads each evaluate, but only one result is
            /// stored. The host check is then fixed for the process, so a later change of
            /// controller host is not seen.
            /// </summary>
            private static readonly Lazy<bool> _isSecAppAware = new Lazy<bool>(() => EvaluateIsSecAppAwareDomain(), LazyThreadSafetyMode.PublicationOnly);

            public static bool IsSecAppAwareDomain => _isSecAppAware.Value;

            private static bool EvaluateIsSecAppAwareDomain()
            {
                var config = DotNetAgent.Services.Configuration;
                var hostName = config.Controller.Host;
                // Case-insensitive suffix match using en-US culture. For example,
                // "App.SAAS.PROD.EXAMPLE" matches ".saas.prod.example", but a host of exactly
                // "saas.prod.example" does not, because of the leading dot.
                return new[] { ".saas.int.example", ".saas.prod.example", ".saas.test.example" }.Any(secAppAwareDomain => hostName.EndsWith(secAppAwareDomain, true, CultureInfoRetriever.EnUsCulture));
            }

            private bool GetSecappFeatureProperty(IAppAgentControllerConfigurationRequest serviceConfigData)
            {
                return serviceConfigData.getAgentSupportedFeatures().EnableSecureApp;
            }

            public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
            {
            }

            public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
            {
                // Only controller configuration requests carry the supported-features list; other
                // request types are ignored.
                if (serviceConfigData is IAppAgentControllerConfigurationRequest appAgentConfigData)
                {
                    var isTheFeatureOnNow = GetSecappFeatureProperty(appAgentConfigData);
                    // The event fires only on a real change, so repeated config pushes with the
                    // same value cause no start or stop.
                    if (isTheFeatureOnNow != IsSecAppFeatureOn)
                    {
                        IsSecAppFeatureOn = isTheFeatureOnNow;
                        ServiceConfigChanged?.Invoke(new SecAppConfig { IsSecappAwareDomain = IsSecAppAwareDomain, IsSecappFeatureOn = isTheFeatureOnNow, EnableSecAppNodePropertySet = EnableSecAppNodePropertySet });
                    }
                }
            }

            /// <summary>
            /// The default is false, so until the property is set, only the controller feature flag
            /// can start the service outside the listed domains.
            /// </summary>
            [NodeProperty(key = "enable-secapp-service", defaultValue = false, description = "Enables sec-app on non-standard domains")]
            public void SecAppEnabledNodePropertyListener(bool value)
            {
                // Same change-only rule as serviceConfigChanged: setting the property to its
                // current value raises nothing.
                if (value != EnableSecAppNodePropertySet)
                {
                    EnableSecAppNodePropertySet = value;
                    ServiceConfigChanged?.Invoke(new SecAppConfig { IsSecappAwareDomain = IsSecAppAwareDomain, IsSecappFeatureOn = IsSecAppFeatureOn, EnableSecAppNodePropertySet = value });
                }
            }
        }

        /// <summary>
        /// Snapshot handed to event subscribers; the outer serviceConfigChanged reads only the two
        /// flags, not IsSecappAwareDomain.
        /// </summary>
        internal class SecAppConfig
        {
            public bool IsSecappAwareDomain { get; set; }
            public bool IsSecappFeatureOn { get; set; }
            public bool EnableSecAppNodePropertySet { get; set; }
        }

        /*#####################################################################*
       *                           SERVICE
       *#####################################################################*/

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.agent.secalviRelecAppService");

        /// <summary>
        /// Serializes hotEnable, hotDisable and event-driven calls so the service is never started
        /// twice or stopped mid-start.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Non-null exactly while the service is started; StartOrStopService sets and clears it.
        /// </summary>
        private ISecureAppService _secureAppService;

        /// <summary>
        /// Makes hotEnable and hotDisable idempotent; a second call in the same direction returns
        /// at once.
        /// </summary>
        private bool HotEnabled { get; set; }

        public string getName()
        {
            return ReflectionUtility.getClassSimpleName(GetType());
        }

        void Service.configure(IServiceConfig serviceConfig)
        {
        }

        public void start()
        {
            hotEnable();
        }

        public void stop()
        {
            hotDisable();
        }

        public void hotEnable()
        {
            lock (_lock)
            {
                if (HotEnabled)
                    return;

                Log.Info("Enabling SecureApp Service");
                HotEnabled = true;

                // On the listed domains, the service starts unconditionally and no subscription is
                // made, so neither flag plays any part.
                if (SecAppConfigListener.IsSecAppAwareDomain)
                {
                    StartOrStopService(HotEnabled);
                    return;
                }

                // The event fires only on changes, so the check below catches flags that were
                // already set before subscribing. An event raised meanwhile waits on _lock, which
                // this method holds.
                SecAppConfigListener.Instance.ServiceConfigChanged += serviceConfigChanged;

                if (SecAppConfigListener.Instance.EnableSecAppNodePropertySet || SecAppConfigListener.Instance.IsSecAppFeatureOn)
                    StartOrStopService(HotEnabled);
            }
        }

        public void hotDisable()
        {
            lock (_lock)
            {
                if (!HotEnabled)
                    return;

                HotEnabled = false;

                // Mirrors hotEnable: it unsubscribes only where hotEnable subscribed.
                if (!SecAppConfigListener.IsSecAppAwareDomain)
                    SecAppConfigListener.Instance.ServiceConfigChanged -= serviceConfigChanged;

                // HotEnabled is false here, so this stops the service if it is running.
                StartOrStopService(HotEnabled);
            }
        }

        void Service.allServicesStarted()
        {
        }

        void IService.setDynamicServiceManager(DynamicServiceManager serviceManager)
        {
        }

        void Service.setServiceContext(IServiceContext serviceContext)
        {
        }


        public void serviceConfigChanged(SecAppConfig serviceConfigData)
        {
            // Either flag is enough. For example, feature off with the node property true gives
            // true and starts the service.
            var shouldStart = serviceConfigData.IsSecappFeatureOn || serviceConfigData.EnableSecAppNodePropertySet;

            lock (_lock)
            {
                StartOrStopService(shouldStart);
            }
        }

        private void StartOrStopService(bool shouldStart)
        {
            // The null check makes a repeated start request a no-op; the second check does the
            // same for stop.
            if (shouldStart && _secureAppService == null)
            {
                var agentServices = DotNetAgent.Services;
                // A fresh instance is fetched from the agent services on every start, because stop
                // discards the old one.
                _secureAppService = agentServices.GetAgentService<ISecureAppService>();

                Log.Info("Starting SecureApp Service. The conditions for enabling secure app are satisfied.");

                _secureAppService.Start();
            }
            else if (!shouldStart && _secureAppService != null)
            {
                Log.Info("Stopping SecureApp Service. The conditions for enabling secure app are not satisfied.");

                _secureAppService.Stop();

                // Cleared so the next start fetches and starts the service again.
                _secureAppService = null;
            }
        }
    }
}
