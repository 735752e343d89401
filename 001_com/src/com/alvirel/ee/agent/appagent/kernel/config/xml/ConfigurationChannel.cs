/*
 * Keeps the agent registered with the controller and its configuration current. start runs one
 * request synchronously, then schedules PollingForConfigUpdate at a short retry interval until
 * registration succeeds and a longer refresh interval after that, and also starts the time-skew
 * handler. requestConfiguration, which runs under a lock, builds the request, lets listeners add
 * to it, sends it, and on success adopts the controller's ids and hands the response to the
 * listeners. The ids, flags and counters it writes are volatile or Interlocked fields, so the
 * getters can read them from any thread. When the controller asks for reregistration, the poller
 * clears registered and reschedules itself.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.config;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.timeskewhandling;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.dtobootimpl;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.version;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
    /// <summary>
    /// The agent's channel to the controller's configuration service. The first request
    /// (applicationConfiguration_PB_) registers the node under its application, tier and node
    /// names; the controller answers with the machine, tier, application and node ids, which the
    /// channel keeps and every later report carries. Later requests fetch configuration changes for
    /// the listeners. Once registered, the channel tells the registration listeners and the local
    /// coordinator (RegisterNode over the named pipe).
    /// </summary>
    public class ConfigurationChannel : IConfigurationChannel
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.ConfigurationChannel");
        /// <summary>
        /// Poll interval in seconds once the node is registered.
        /// </summary>
        private const long CONFIG_REFRESH_INTERVAL_SECONDS = 60;
        /// <summary>
        /// Poll interval in seconds while registration has not yet succeeded.
        /// </summary>
        private const long REGISTRATION_RETRY_INTERVAL_SECONDS = 10;

        /// <summary>
        /// FAILED_AND_WAITING stands for a transport failure while the response reports a
        /// connection limit. REREGISTRATION_REQUESTED makes the poller drop the registered state
        /// and register again.
        /// </summary>
        public enum ConfigRequestOutcome
        {
            SUCCEEDED,
            REREGISTRATION_REQUESTED,
            FAILED,
            FAILED_AND_WAITING
        }

        private readonly AgentInfo agentInfo;
        private readonly AgentAccountInfo accountInfo;
        private readonly IAgentScheduledExecutorService scheduler;
        private readonly ConfigurationContext configContext;
        private readonly AppAgentControllerTimeSkewHandler skewHandler = new AppAgentControllerTimeSkewHandler();
        private readonly ConcurrentDictionary<string, IServiceConfigListenerBase> listeners = new ConcurrentDictionary<string, IServiceConfigListenerBase>();
        /// <summary>
        /// These dictionaries serve as concurrent sets: the key is the member and the value is
        /// always true.
        /// </summary>
        private readonly ConcurrentDictionary<IConfigChannelRegistrationCompleteListener, bool> registrationCompleteListeners = new ConcurrentDictionary<IConfigChannelRegistrationCompleteListener, bool>();
        private readonly ConcurrentDictionary<IConnectivityEventListener, bool> connectivityListeners = new ConcurrentDictionary<IConnectivityEventListener, bool>();
        private readonly ConcurrentDictionary<IConfigChannelRegistrationCompleteListener, bool> controllerGuidListeners = new ConcurrentDictionary<IConfigChannelRegistrationCompleteListener, bool>();
        private readonly ConcurrentDictionary<IMetricAggregatorFactory, bool> metricAggregatorFactories = new ConcurrentDictionary<IMetricAggregatorFactory, bool>();
        private readonly object requestLock = new object();

        private string accountKey;
        /// <summary>
        /// "0" until the controller supplies a machine id. It is sent with every request, including
        /// the first registration attempt.
        /// </summary>
        private volatile string machineId = "0";
        private volatile string componentId;
        private volatile string applicationId;
        private volatile string serverId;
        private volatile string vendorId;
        /// <summary>
        /// A long cannot be volatile in C#, so all reads and writes go through Interlocked for
        /// atomic 64-bit access. Zero means no id has been assigned.
        /// </summary>
        private long nodeId;
        private volatile string serverVersion;
        private volatile ControllerVersion controllerVersion;
        private volatile bool registered;
        private volatile bool initialized;
        private volatile bool stopReportingData;
        private volatile bool controllerCommunicationActive = true;
        /// <summary>
        /// Counts only responses with a success status, incremented with Interlocked.Increment and
        /// read with Volatile.Read.
        /// </summary>
        private int fullConfigRequestsCount;
        /// <summary>
        /// Replaced whenever schedulePolling switches between the retry interval and the refresh
        /// interval.
        /// </summary>
        private IAgentScheduledFuture pollingFuture;
        private IAgentScheduledFuture skewFuture;

        internal ConfigurationChannel(AgentInfo agentInfo, AgentAccountInfo accountInfo, IAgentScheduledExecutorService scheduler, ILifeCycleManager lifeCycleManager)
        {
            this.agentInfo = agentInfo;
            this.accountInfo = accountInfo;
            this.scheduler = scheduler;
            // Null when no account info was given.
            this.accountKey = accountInfo?.getAccountAccessKey();
            this.configContext = new ConfigurationContext(this, lifeCycleManager);
            skewHandler.setConfigChannel(this);
        }

        /// <summary>
        /// Registers now and keeps polling: every REGISTRATION_RETRY_INTERVAL_SECONDS until the
        /// controller accepts the node, then every CONFIG_REFRESH_INTERVAL_SECONDS.
        /// </summary>
        public virtual void start(ILifeCycleManager lifeCycleManager)
        {
            // The manager given here replaces the one passed to the constructor.
            configContext.setLifeCycleManager(lifeCycleManager);
            var polling = new PollingForConfigUpdate(this);
            // The first request runs on the caller's thread before anything is scheduled.
            // pollingFuture is still null at this point, so run does not reschedule, and
            // schedulePolling below then picks the interval from the outcome of this attempt.
            polling.run();
            schedulePolling(polling);
            // Starts the skew calculation immediately (initial delay 0) and repeats it at the
            // handler's own interval.
            skewFuture = scheduler.scheduleWithFixedDelay(skewHandler, 0,
                AControllerTimeSkewHandler.SKEW_CALCULATION_INTERVAL_MILLIS, AgentTimeUnit.MILLISECONDS);
        }

        private void schedulePolling(PollingForConfigUpdate polling)
        {
            // Records the registration state the interval was chosen for, so that run can detect a
            // change. For example, while unregistered it polls every 10 s; after the first success
            // registered becomes true, which differs from the recorded false, so the poller
            // reschedules itself every 60 s.
            polling.scheduledRegistered = registered;
            long interval = registered ? CONFIG_REFRESH_INTERVAL_SECONDS : REGISTRATION_RETRY_INTERVAL_SECONDS;
            pollingFuture = scheduler.scheduleWithFixedDelay(polling, interval, interval, AgentTimeUnit.SECONDS);
        }

        public virtual void stop()
        {
            // Either future is null if start never ran.
            pollingFuture?.cancel(false);
            skewFuture?.cancel(false);
        }

        /// <summary>
        /// One configuration request: listeners add what they know, the controller answers, and on
        /// success the ids are taken over and the listeners get the response.
        /// </summary>
        public virtual ConfigRequestOutcome requestConfiguration()
        {
            // Serializes requests, so the registered transition and the id updates are applied for
            // one response at a time.
            lock (requestLock)
            {
                IAgentRESTRequestFactory factory = AgentRestRequestFactory.getAgentRESTRequestFactory();
                IAppAgentConfigurationRequest request = factory.getAppAgentConfigurationRequest(getControllerHost(), getControllerPort(), machineId, logger);
                // Only registration requests carry the host, install directory, names and version.
                // Once registered, a request carries the machine id plus whatever the listeners
                // add.
                if (!registered)
                {
                    decorateRegistrationRequest(request);
                }
                // Listeners that do not implement IServiceConfigListener are skipped here and
                // again when the response is handed out.
                foreach (IServiceConfigListenerBase listener in listeners.Values)
                {
                    (listener as IServiceConfigListener)?.updateAppAgentConfigurationRequest(request);
                }

                IHttpExecutionResponse httpResponse = request.sendRequest();
                // A transport failure or a non-OK HTTP status marks communication as down. Ids and
                // the registered flag stay untouched.
                if (httpResponse.isExceptionHappened() || httpResponse.isStatusNotOk())
                {
                    setControllerCommunicationActive(false);
                    logger.Warn($"Configuration request to the controller failed: {httpResponse.getExceptionMessage()}");
                    return httpResponse.isConnectionLimitActive() ? ConfigRequestOutcome.FAILED_AND_WAITING : ConfigRequestOutcome.FAILED;
                }
                // A switch from down to up fires RECONNECTED to the connectivity listeners.
                setControllerCommunicationActive(true);

                IAppAgentConfigurationRequest response = factory.getAppAgentConfigurationResponse(httpResponse, logger);
                // The controller answered but rejected the request. Communication still counts as
                // active, and nothing else changes.
                if (!response.isStatusSuccess())
                {
                    return ConfigRequestOutcome.FAILED;
                }
                Interlocked.Increment(ref fullConfigRequestsCount);
                takeOverIds(response);
                // Read from every successful response, so a later response can clear the stop flag
                // again.
                stopReportingData = response.isStopAgentFromReporting();
                // initialized is never cleared, so it stays true even after a later reregistration
                // request drops registered.
                if (!registered)
                {
                    registered = true;
                    initialized = true;
                    logger.Info($"Registered node [{getComponentNodeName()}] id [{nodeId}] of tier [{getComponentName()}] id [{componentId}] in application [{getApplicationName()}] id [{applicationId}]");
                    // Registration listeners run before the configuration listeners receive this
                    // response.
                    onRegistered();
                }
                foreach (IServiceConfigListenerBase listener in listeners.Values)
                {
                    // Each listener is isolated, so one that throws does not keep the others from
                    // the response or change the outcome.
                    try
                    {
                        (listener as IServiceConfigListener)?.serviceConfigChanged(response);
                    }
                    catch (Exception e)
                    {
                        logger.Warn(e, "Configuration listener failed");
                    }
                }
                // Returned only after the listeners have processed the response.
                // PollingForConfigUpdate.run acts on it.
                return response.isAppAgentReregistrationRequested() ? ConfigRequestOutcome.REREGISTRATION_REQUESTED : ConfigRequestOutcome.SUCCEEDED;
            }
        }

        private void decorateRegistrationRequest(IAppAgentConfigurationRequest request)
        {
            AgentRegistrationInfo registrationInfo = agentInfo.getAgentRegistrationInfo();
            // The flag stays true until onRegistered clears it, and a reregistration request sets
            // it again.
            if (configContext.isInitialAgentRegistrationAttempt())
            {
                request.setInitialAgentRegistrationAttempt();
            }
            request.setHostIdentifyingInfo(getUniqueHostInformation(), agentInfo.getResolvedHostIdentifier());
            request.setInstallDir(agentInfo.getInstallDir());
            request.setForceAgentRegistrationConfig(registrationInfo.isForceAgentRegistrationConfig());
            request.setApplicationName(registrationInfo.getApplicationName());
            request.setApplicationComponentName(registrationInfo.getApplicationComponentName());
            request.setApplicationComponentNodeName(registrationInfo.getApplicationComponentNodeName());
            request.setAgentVersion(agentInfo.getVersion());
        }

        private void takeOverIds(IAppAgentConfigurationRequest response)
        {
            // A null id in the response keeps the previous value. For example, a response carrying
            // only a tier id leaves the machine and application ids as they were.
            machineId = response.getMachineID() ?? machineId;
            componentId = response.getComponentID() ?? componentId;
            applicationId = response.getApplicationID() ?? applicationId;
            serverId = response.getServerID() ?? serverId;
            vendorId = response.getVendorId() ?? vendorId;
            long responseNodeId = response.getComponentNodeId();
            // A node id of zero counts as absent and keeps the current id.
            if (responseNodeId != 0)
            {
                Interlocked.Exchange(ref nodeId, responseNodeId);
            }
            string version = response.getControllerVersion();
            if (!string.IsNullOrEmpty(version))
            {
                controllerVersion = new ControllerVersion(version, null);
            }
        }

        /// <summary>
        /// Listeners first, then the coordinator, which records the node for this process (not
        /// in standalone mode, where there is none).
        /// </summary>
        private void onRegistered()
        {
            // Later registration requests no longer report an initial attempt until a
            // reregistration sets the flag again.
            configContext.setInitialAgentRegistrationAttempt(false);
            // Controller GUID listeners receive the same registrationComplete call as the
            // registration listeners. A failure in one of them is logged and the rest still run.
            foreach (IConfigChannelRegistrationCompleteListener listener in registrationCompleteListeners.Keys.Concat(controllerGuidListeners.Keys))
            {
                try
                {
                    listener.registrationComplete(this);
                }
                catch (Exception e)
                {
                    logger.Warn(e, "Registration listener failed");
                }
            }
            var configuration = DotNetAgent.Configuration;
            // A missing Standalone section counts as not standalone. Registering with the
            // coordinator also requires both a configuration and a communicator.
            if (configuration != null && configuration.Standalone?.IsStandalone != true && DotNetAgent.Communicator != null)
            {
                try
                {
                    // Passes this process's id, the node id just adopted, and the configuration's
                    // MarkNodeHistorical setting.
                    DotNetAgent.Communicator.RegisterNode(Process.GetCurrentProcess().Id, getNodeID(), configuration.MarkNodeHistorical);
                }
                catch (Exception e)
                {
                    logger.Warn(e, "Could not register the node with the coordinator");
                }
            }
        }

        private void setControllerCommunicationActive(bool active)
        {
            // RECONNECTED fires only on a change from down to up. The field starts as true, so the
            // first successful request does not fire it.
            bool reconnected = active && !controllerCommunicationActive;
            controllerCommunicationActive = active;
            if (reconnected)
            {
                foreach (IConnectivityEventListener listener in connectivityListeners.Keys)
                {
                    listener.notifyChannelListener(ConnectivityEvent.RECONNECTED);
                }
            }
        }

        public virtual bool isControllerCommunicationActive()
        {
            return controllerCommunicationActive;
        }

        public virtual IConfigurationChannelContext getConfigurationContext()
        {
            return configContext;
        }


        public virtual string getAccountKey()
        {
            return accountKey;
        }


        public virtual bool isStopReportingData()
        {
            return stopReportingData;
        }

        public virtual bool isInitialized()
        {
            return initialized;
        }


        public virtual bool isAgentEnabled()
        {
            // With no configuration loaded, the agent counts as enabled.
            return DotNetAgent.Configuration == null || DotNetAgent.Configuration.Enabled;
        }

        public virtual bool isRegistered()
        {
            return registered;
        }

        public virtual bool isRegisteredAndAgentEnabled()
        {
            return registered && isAgentEnabled();
        }

        public virtual string getControllerHost()
        {
            return agentInfo.getControllerHost();
        }

        public virtual int getControllerPort()
        {
            return agentInfo.getControllerPort();
        }

        public virtual string getMachineID()
        {
            return machineId;
        }

        public virtual string getNodeIDString()
        {
            long id = getNodeID();
            // A node id of zero, meaning not yet assigned, is reported as null rather than "0".
            return id == 0 ? null : id.ToString();
        }

        public virtual long getNodeID()
        {
            return Interlocked.Read(ref nodeId);
        }

        public virtual string getComponentIDString()
        {
            return componentId;
        }

        public virtual long getComponentID()
        {
            // A null or non-numeric tier id yields 0.
            return long.TryParse(componentId, out long id) ? id : 0;
        }

        public virtual string getApplicationID()
        {
            return applicationId;
        }

        public virtual string getVendorID()
        {
            return vendorId;
        }

        public virtual string getServerID()
        {
            return serverId;
        }

        public virtual IControllerTimeSkewHandler getSkewHandler()
        {
            return skewHandler;
        }

        public virtual bool isTestMode()
        {
            return AgentRestRequestFactory.TestMode;
        }

        public virtual void setServerVersion(string serverVersion)
        {
            this.serverVersion = serverVersion;
        }

        public virtual string getApplicationName()
        {
            return agentInfo.getAgentRegistrationInfo().getApplicationName();
        }

        public virtual string getComponentName()
        {
            return agentInfo.getAgentRegistrationInfo().getApplicationComponentName();
        }

        public virtual string getComponentNodeName()
        {
            return agentInfo.getAgentRegistrationInfo().getApplicationComponentNodeName();
        }

        /// <summary>
        /// The unique host id the configuration names, else the host name.
        /// </summary>
        public virtual string getUniqueHostInformation()
        {
            string uniqueHostId = KernelProperties.getKernelProperties().getProperty("unique-host-id");
            return string.IsNullOrEmpty(uniqueHostId) ? agentInfo.getResolvedHostIdentifier() : uniqueHostId;
        }

        public virtual ControllerVersion getControllerVersion()
        {
            return controllerVersion;
        }

        public virtual string getAccountGUID()
        {
            return accountInfo?.getAccountName();
        }

        public virtual string getControllerGUID()
        {
            // Built as host and port, for example "ctl.example:8090".
            return getControllerHost() + ":" + getControllerPort();
        }

        public virtual void addListener(string serviceName, IServiceConfigListenerBase listener)
        {
            // One listener per service name; registering again under the same name replaces the
            // earlier listener.
            listeners[serviceName] = listener;
        }

        public virtual bool isSelfService()
        {
            return false;
        }

        public virtual bool isComponentNameGenerated()
        {
            return false;
        }

        public virtual void registerRegistrationCompleteListener(IConfigChannelRegistrationCompleteListener newListener)
        {
            registrationCompleteListeners[newListener] = true;
            // A listener that registers after registration has already succeeded is called at once
            // on the caller's thread, so it does not miss the event.
            if (registered)
            {
                newListener.registrationComplete(this);
            }
        }

        public virtual void deregisterRegistrationCompleteListener(IConfigChannelRegistrationCompleteListener listener)
        {
            registrationCompleteListeners.TryRemove(listener, out bool _);
        }

        public virtual void receivedContinuingTranFromSameComponent(string componentId)
        {
            logger.Debug($"Continuing transaction from the same tier {componentId}");
        }

        public virtual bool isSupportCrossAppCorrelation()
        {
            return true;
        }

        public virtual int getFullConfigRequestsCount()
        {
            // A volatile read pairs with the Interlocked.Increment in requestConfiguration.
            return Volatile.Read(ref fullConfigRequestsCount);
        }

        public virtual void addEventListener(IConnectivityEventListener configurationListener)
        {
            connectivityListeners[configurationListener] = true;
        }

        /// <summary>
        /// Kept for the metrics the channel's owner reports; the factories register themselves here.
        /// </summary>
        public virtual void addMetricAggregatorFactory(IMetricAggregatorFactory factory)
        {
            metricAggregatorFactories[factory] = true;
        }

        /// <summary>
        /// The proxy of the controller configuration, or null when the agent talks to the
        /// controller directly.
        /// </summary>
        public virtual HttpProxyCredential getHttpProxyCredential()
        {
            var controller = DotNetAgent.Configuration?.Controller;
            if (controller == null || !controller.UseProxy)
            {
                return null;
            }
            // Without proxy authentication, the credential carries only the host and port.
            return controller.UseProxyAuthentication
                ? new HttpProxyCredential(controller.ProxyHost, controller.ProxyPort, controller.ProxyUserName, controller.ProxyPassword)
                : new HttpProxyCredential(controller.ProxyHost, controller.ProxyPort, null, null);
        }

        /// <summary>
        /// Called, like the registration listeners, once the controller has answered; the
        /// controller GUID is known from then on.
        /// </summary>
        public virtual void registerControllerGuidUpdateListener(IConfigChannelRegistrationCompleteListener controllerGuidListener)
        {
            controllerGuidListeners[controllerGuidListener] = true;
            // As with registration listeners, a late registrant is called at once.
            if (registered)
            {
                controllerGuidListener.registrationComplete(this);
            }
        }

        /// <summary>
        /// The recurring configuration request; it retries registration until the node is
        /// registered.
        /// </summary>
        public class PollingForConfigUpdate : IAgentRunnable
        {
            private readonly ConfigurationChannel channel;
            /// <summary>
            /// The registration state the current schedule was created for. schedulePolling sets
            /// it, and run compares it with the channel's state.
            /// </summary>
            internal bool scheduledRegistered;

            public PollingForConfigUpdate(ConfigurationChannel channel)
            {
                this.channel = channel;
            }

            public virtual void run()
            {
                try
                {
                    // Both the synchronous first call from start and every scheduled run come
                    // through here.
                    ConfigRequestOutcome outcome = channel.requestConfiguration();
                    ConfigurationChannelDebugHelper.notifyDebugClientOfOutcome(outcome, 0);
                    if (outcome == ConfigRequestOutcome.REREGISTRATION_REQUESTED)
                    {
                        // Clearing registered makes the next request a decorated registration
                        // request flagged as an initial attempt, and the check below switches the
                        // schedule back to the retry interval.
                        channel.registered = false;
                        channel.configContext.setInitialAgentRegistrationAttempt(true);
                    }
                    // pollingFuture is null during the synchronous first run, so rescheduling
                    // happens only from scheduled runs whose recorded state has gone stale.
                    if (channel.pollingFuture != null && scheduledRegistered != channel.registered)
                    {
                        channel.pollingFuture.cancel(false);
                        channel.schedulePolling(this);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including one thrown by a listener or a notification, is logged
                    // rather than thrown out of run.
                    logger.Warn(e, "Configuration request failed");
                }
            }
        }

        /// <summary>
        /// The registration state the request decorator and the channel's states share.
        /// </summary>
        public class ConfigurationContext : IConfigurationChannelContext
        {
            private readonly ConfigurationChannel channel;
            private ILifeCycleManager lifeCycleManager;
            /// <summary>
            /// Null until some state calls setNextState.
            /// </summary>
            private IConfigurationChannelState currentState;
            /// <summary>
            /// Starts as true, so the first registration request is marked as the initial attempt.
            /// </summary>
            private volatile bool initialAgentRegistrationAttempt = true;
            private volatile bool reregistrationInProgress;
            private volatile bool reregistrationForNewComponentNameRequired;
            private volatile bool agentReEnableTriggered;
            private volatile bool agentReEnableInProgress;
            private ReregisterNodeTicketBoot reregisterNodeTicket;

            public ConfigurationContext(ConfigurationChannel channel, ILifeCycleManager lifeCycleManager)
            {
                this.channel = channel;
                this.lifeCycleManager = lifeCycleManager;
            }

            public virtual ConfigurationChannel getConfigurationChannel()
            {
                return channel;
            }

            internal void setLifeCycleManager(ILifeCycleManager manager)
            {
                lifeCycleManager = manager;
            }

            public virtual bool isReuseNodeNode()
            {
                return ConfigurationChannelHelper.isNodeNameReuseEnabled(null, logger);
            }

            public virtual IConfigurationChannelState getCurrentState()
            {
                return currentState;
            }

            public virtual void setNextState(IConfigurationChannelState state)
            {
                currentState = state;
            }

            public virtual ILifeCycleManager getLifeCycleManager()
            {
                return lifeCycleManager;
            }

            public virtual void setInitialAgentRegistrationAttempt(bool isInitialAgentRegistration)
            {
                initialAgentRegistrationAttempt = isInitialAgentRegistration;
            }

            public virtual bool isInitialAgentRegistrationAttempt()
            {
                return initialAgentRegistrationAttempt;
            }

            public virtual void setStartedAgentReregistration()
            {
                reregistrationInProgress = true;
            }

            public virtual bool isAgentReregistrationEnabled()
            {
                // Always true: reregistration is never disabled here.
                return true;
            }

            public virtual bool isAgentReregistrationInProgress()
            {
                return reregistrationInProgress;
            }

            public virtual void setFinishedAgentReregistration()
            {
                reregistrationInProgress = false;
            }

            public virtual void setFirstTimeConfigFetch(bool firstTimeConfigFetch)
            {
                // Writes the same flag as setInitialAgentRegistrationAttempt, so the two setters
                // cannot be told apart.
                initialAgentRegistrationAttempt = firstTimeConfigFetch;
            }

            public virtual bool isAgentReEnableTriggered()
            {
                return agentReEnableTriggered;
            }

            public virtual void setAgentReEnableTriggered(bool reEnabled)
            {
                agentReEnableTriggered = reEnabled;
            }

            public virtual bool isAgentReEnableInProgress()
            {
                return agentReEnableInProgress;
            }

            public virtual void setAgentReEnableInProgress(bool reEnableInProgress)
            {
                agentReEnableInProgress = reEnableInProgress;
            }

            public virtual ReregisterNodeTicketBoot getReregisterNodeTicket()
            {
                return reregisterNodeTicket;
            }

            public virtual void setReregisterNodeTicket(ReregisterNodeTicketBoot ticket)
            {
                reregisterNodeTicket = ticket;
            }

            public virtual bool isReregistrationForNewComponentNameRequired()
            {
                return reregistrationForNewComponentNameRequired;
            }

            public virtual void setReregistrationForNewComponentNameRequired(bool required)
            {
                reregistrationForNewComponentNameRequired = required;
            }

        }
    }
}
