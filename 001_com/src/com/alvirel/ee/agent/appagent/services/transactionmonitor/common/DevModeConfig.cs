/*
 * Tracks whether the application runs at the DEVELOPMENT instrumentation level and tells
 * registered observers when that changes. The constructor registers the instance with the config
 * manager for both node property changes and config data changes. serviceConfigChanged derives the
 * flag from the configuration request, and updateDevModeSetting stores it and notifies observers
 * with an ADBoolean. A node property also sets the calls-per-minute threshold for dev mode
 * suspension; readers get both values through volatile fields without locking.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.util.csspecific.mutable;
using System;
using System.Runtime.CompilerServices;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    [NodePropertyListener(id = "DevModeConfig")]
    public class DevModeConfig : Observable, IServiceConfigListener
    {
        private static ILogger logger = new LazyLogger("com.alvirel.tm.DevModeConfig");

        private const int DEFAULT_DEV_MODE_SUSPEND_CPM = 500;
        
        public const string DEV_MODE_SUSPEND_CPM = "dev-mode-suspend-cpm";

        /// <summary>
        /// Volatile so that isDevModeEnabled can read it without taking the lock held by
        /// updateDevModeSetting.
        /// </summary>
        private volatile bool devModeEnabled;

        private volatile int devModeSuspendCpmThreshold = DEFAULT_DEV_MODE_SUSPEND_CPM;

        private readonly object devModeSettingProgressIndicator = new object();

        /// <summary>
        /// A per-thread marker that is set while observers are being notified, used to spot an
        /// observer that calls back into updateDevModeSetting on the same thread.
        /// </summary>
        private readonly ClearableThreadLocal<object> devModeUpdateProgress = new ClearableThreadLocal<object>();

        public DevModeConfig(IConfigManager configManager)
        {
            configManager.registerConfigPropertyChangeListener(this);
            configManager.registerConfigDataChangeListener("DevModeConfig", this);
        }

        public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
        {
        }

        public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
        {
            // If the request has no application configuration, the current dev mode setting is
            // kept.
            var appConfiguration = serviceConfigData.getApplicationConfiguration();
            if (appConfiguration != null)
            {
                var insType = appConfiguration.getInstrumentationLevel();
                var isDevMode = insType == InstrumentationLevel.DEVELOPMENT;
                updateDevModeSetting(isDevMode);
            }
        }

        [NodeProperty(key = DEV_MODE_SUSPEND_CPM, defaultValue = 500,
            description = "Dev mode suspend call per minute threshold")]
        public virtual void setDevModeSuspendCpmProperty(int devModeSuspendCpmThreshold)
        {
            this.devModeSuspendCpmThreshold = devModeSuspendCpmThreshold;
            logger.Info($"Setting [devModeSuspendCpmThreshold] to {this.devModeSuspendCpmThreshold}");
        }

        public virtual int getDevModeSuspendCPMValue()
        {
            return devModeSuspendCpmThreshold;
        }

        /// <summary>
        /// Locks the instance, but that lock is re-entrant, so the thread-local check is what stops
        /// an observer on the same thread from starting a nested update. Observers are notified
        /// only when the value really flips: two calls with true send one notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void updateDevModeSetting(bool devModeEnabledLatest)
        {
            if (devModeUpdateProgress.get() != null)
            {
                logger.Error(new Exception(), "Observer should not update the dev mode config while being updated");
                return;
            }

            devModeUpdateProgress.set(devModeSettingProgressIndicator);
            if (devModeEnabledLatest != devModeEnabled)
            {
                devModeEnabled = devModeEnabledLatest;
                setChanged();
                notifyObservers(new ADBoolean(devModeEnabled));
            }

            // Clears the marker so the next update on this thread is accepted.
            devModeUpdateProgress.remove();
        }

        public virtual void registerDevModeChangeObserver(Observer observer)
        {
            addObserver(observer);
        }

        public virtual bool isDevModeEnabled()
        {
            return devModeEnabled;
        }
    }
}
