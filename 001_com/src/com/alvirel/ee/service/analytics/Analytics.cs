/*
 * Runs the analytics collector as a dynamic agent service that reacts to controller config and
 * node-property changes rather than to its own start(). Starting builds sink parameters from the
 * agentless config container, or uses default ones when no event service URL is set or agentless
 * mode is disabled by node property. It then starts a WriterMaster from the subclass and installs
 * a delegate in the collector factory that builds collectors bound to that writer. Stopping clears
 * the factory delegate first, then stops auto-data collection and the metrics reporter, and
 * destroys the writer last. Start and stop routines are synchronized on the instance, and
 * type-conversion rules live in one container that survives restarts.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.service.analytics.autodata;
using com.alvirel.ee.service.analytics.collector;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.service.analytics.config;
using com.alvirel.ee.service.analytics.writer;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using com.alvirel.ee.agent;
using com.alvirel.ee.service.analytics.workspace;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.analytics {
	/// <summary>
	/// Subclasses supply only the WriterMaster through getWriterMaster; lifecycle, config dispatch
	/// and collector wiring all live here.
	/// </summary>
	public abstract class Analytics : IDynamicService, Service, IAnalyticsConfigListener, IServiceConfigListenerBase {
		private static readonly String NAME = ReflectionUtility.getClassSimpleName(typeof(Analytics));

		internal static readonly ILogger LOGGER = new LazyLogger("com.alvirel.ee.service.analytics.Analytics");
		/// <summary>
		/// Created once and never replaced, so rules set by typeConversionConfigChanged reach every
		/// collector built afterwards, including collectors built after a restart.
		/// </summary>
		internal readonly TypeConversionConfigContainer tcContainer;
		/// <summary>
		/// Null unless the constructor found an injector or the setter was called; most methods
		/// dereference it directly, so it must be set before any config callback arrives, and only
		/// hotDisable checks for null.
		/// </summary>
		private AgentlessSinkConfigContainer agentlessSinkConfigContainer;

		private SensitiveDataScrubber dataScrubber;
		internal const String PROP_SERVICE_ENABLED = "analytics-dynamic-service-enabled";
		private IAnalyticsAutoDataCollectionService autoDataCollectionService;
		/// <summary>
		/// Non-null from its creation in doStartAutoDataCollectionIfNeeded until
		/// doStopAutoDataCollectionIfNeeded clears it; getAutoDataCollectionServiceStatus reports
		/// running from this field alone.
		/// </summary>
		private IAnalyticsAutoDataWriter autoDataWriter;
		private AnalyticsDynamicServiceConfigListener analyticsDynamicServiceConfigListener;
		private AgentlessAnalyticsNodePropertyListener agentlessAnalyticsNodePropertyListener;
		private AnalyticsMetricsHolder analyticsMetricsHolder;
		/// <summary>
		/// Only created when an injector was available; each successful start schedules it and each
		/// stop shuts it down, and both steps are skipped when it is null.
		/// </summary>
		private ADSMetricsReporter adsMetricsReporter;

		// volatile defines access order, making rest of the fields visible at the cost of performance
		private volatile WriterMaster writerMaster;
		/// <summary>
		/// Created lazily by the first collector after a start and shared by later ones;
		/// doStopIfNeeded clears both spies so the next start rebuilds them from fresh agent
		/// information.
		/// </summary>
		private volatile HeaderFooterSpy headerFooterSpy;
		private volatile TransactionSpy transactionSpy;

		/// <summary>
		/// Without an injector, every injected collaborator stays null and must be supplied through
		/// the internal setters before use.
		/// </summary>
		public Analytics() {
			tcContainer = new TypeConversionConfigContainer();

			var serviceComponent = LifeCycleManager.getInjector();
			if (serviceComponent != null) {
				this.dataScrubber = serviceComponent.getSensitiveDataScrubber();
				this.autoDataCollectionService = new AnalyticsAutoDataCollectionService(serviceComponent.getIBCIEngineService(), serviceComponent.getThreadLocalManager(), serviceComponent.getConfigManager().getIConfigChannel(), serviceComponent.getSnapshotPolicyHandler().getCallGraphFilteringConfig(), serviceComponent.getGeneratedClassChecker());
				this.agentlessSinkConfigContainer = new AgentlessSinkConfigContainer(serviceComponent.getConfigManager());
				var agentGlobalScheduler = serviceComponent.getSchedulerManager().getAgentGlobalScheduler();
				this.analyticsMetricsHolder = new AnalyticsMetricsHolder(serviceComponent.getMetricHandler());
				this.adsMetricsReporter = new ADSMetricsReporter(analyticsMetricsHolder, agentGlobalScheduler);
			}
		}

		/// <summary>
		/// These setters replace collaborators that the constructor or setServiceContext would
		/// otherwise create.
		/// </summary>
		internal void setAutoDataCollectionService(IAnalyticsAutoDataCollectionService autoDataCollectionService) {
			this.autoDataCollectionService = autoDataCollectionService;
		}

		internal void setAgentlessSinkConfigContainer(AgentlessSinkConfigContainer agentlessSinkConfigContainer) {
			this.agentlessSinkConfigContainer = agentlessSinkConfigContainer;
		}

		internal void setAgentlessAnalyticsNodePropertyListener(AgentlessAnalyticsNodePropertyListener agentlessAnalyticsNodePropertyListener) {
			this.agentlessAnalyticsNodePropertyListener = agentlessAnalyticsNodePropertyListener;
		}

		internal void setAnalyticsDynamicServiceConfigListener(AnalyticsDynamicServiceConfigListener analyticsDynamicServiceConfigListener) {
			this.analyticsDynamicServiceConfigListener = analyticsDynamicServiceConfigListener;
		}

		/// <summary>
		/// Restarts instead of starting twice: each loop pass calls doStopIfNeeded, which sets
		/// writerMaster to null and ends the loop. The method is synchronized, so concurrent config
		/// callbacks cannot interleave a stop with a start. If the writer fails to start, the
		/// exception propagates and the factory keeps the null delegate left by the stop.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void doStartIfNeeded() {
			while (writerMaster != null) {
				LOGGER.Info($"Attempting to stop previously running [{NAME}] collector");
				doStopIfNeeded();
			}

			LOGGER.Debug($"Starting [{NAME}] collector");

			// startWriterMasterAndGetDelegate assigns writerMaster before it returns, so the
			// reporter below receives the new writer rather than null.
			var wmDelegate = startWriterMasterAndGetDelegate();
			AnalyticsCollectorFactory.getInstance().configure(wmDelegate);

			if (adsMetricsReporter != null) {
				this.adsMetricsReporter.setWriterMaster(writerMaster);
				this.adsMetricsReporter.setAnalyticsCollectorFactory(AnalyticsCollectorFactory.getInstance());
				this.adsMetricsReporter.schedule();
			}

			LOGGER.Info($"Started [{NAME}] collector");
		}

		/// <summary>
		/// In agentless mode the sink targets the event service with the account, key, trust store
		/// and proxy settings from the container and tags events as business-transaction events;
		/// otherwise a default sink is built.
		/// </summary>
		private AnalyticsCollectorFactory.CollectorDelegate startWriterMasterAndGetDelegate() {
			var writerParameters = WriterParameters.Builder.start().end();
			SinkParameters sinkParameters;
			if (useAgentlessAnalytics()) {
				sinkParameters = SinkParameters.Builder.start()
					.setEventServiceUrl(agentlessSinkConfigContainer.getEventServiceURL())
					.setAccountName(agentlessSinkConfigContainer.getGlobalAccountName())
					.setAccessKey(agentlessSinkConfigContainer.getAccountAccessKey())
					.setAgentTrustStore(agentlessSinkConfigContainer.getAgentTrustStore())
					.setEventServiceProxyHost(agentlessSinkConfigContainer.getProxyHost())
					.setEventServiceProxyPort(agentlessSinkConfigContainer.getProxyPort())
					.setEventServiceProxyUser(agentlessSinkConfigContainer.getProxyUserName())
					.setEventServiceProxyPassword(agentlessSinkConfigContainer.getProxyPassword())
					.setEventType(EventType.BIZ_TXN_EVENT).end();
			}
			else {
				sinkParameters = SinkParameters.Builder.start().end();
			}
			// The concrete writer comes from the subclass; this class only starts it, destroys it
			// and hands it to delegates.
			WriterMaster wmLocal = getWriterMaster(writerParameters, sinkParameters);
			try {
				wmLocal.start();
			}
			catch (System.IO.IOException e) {
				// The half-started writer is destroyed before rethrowing. A failure during cleanup
				// is only logged, so the original IOException remains the cause of the wrapping
				// exception.
				try {
					wmLocal.destroy(false);
				} catch (Exception) {
					LOGGER.Warn($"Exception occurred while cleaning up a corrupt [{ReflectionUtility.getClassSimpleName(typeof(WriterMaster))}]");
				}

				throw new Exception("Error occurred while starting [" +
				                    ReflectionUtility.getClassSimpleName(typeof(WriterMaster)) + "]", e);
			}

			// Assigned only after a successful start, so getAnalyticsServiceStatus never reports a
			// writer that failed to start.
			writerMaster = wmLocal;

			// The delegate receives the local reference, so its collectors stay bound to this
			// writer even after the field is cleared or replaced by a later restart.
			return new AnalyticsCollectorDelegate(this, wmLocal);
		}

		/// <summary>
		/// Auto-data collection needs both the ADS flag and agentless mode. For example, adsEnabled
		/// true with an empty event service URL makes agentlessEnabled false, so the call only
		/// logs. Any running auto-data writer is stopped first, so repeated calls replace it
		/// instead of stacking writers.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal virtual void doStartAutoDataCollectionIfNeeded(Boolean adsEnabled) {
			var agentlessEnabled = useAgentlessAnalytics();
			if (adsEnabled & agentlessEnabled) {
				doStopAutoDataCollectionIfNeeded();

				// The sink settings match the business-transaction sink but tag events as
				// auto-data events.
				var sinkParameters = SinkParameters.Builder.start()
					.setEventServiceUrl(agentlessSinkConfigContainer.getEventServiceURL())
					.setAccountName(agentlessSinkConfigContainer.getGlobalAccountName())
					.setAccessKey(agentlessSinkConfigContainer.getAccountAccessKey())
					.setAgentTrustStore(agentlessSinkConfigContainer.getAgentTrustStore())
					.setEventServiceProxyHost(agentlessSinkConfigContainer.getProxyHost())
					.setEventServiceProxyPort(agentlessSinkConfigContainer.getProxyPort())
					.setEventServiceProxyUser(agentlessSinkConfigContainer.getProxyUserName())
					.setEventServiceProxyPassword(agentlessSinkConfigContainer.getProxyPassword())
					.setEventType(EventType.AUTO_DATA_EVENT).end();

				var writerParameters = WriterParameters.Builder.start().end();

				autoDataWriter = getAnalyticsAutoDataWriter(writerParameters, sinkParameters);

				// Order matters: the writer starts before the service receives it, and the
				// collector provider is configured last, so collectors only reach a service that
				// is already running.
				autoDataWriter.start();
				autoDataCollectionService.start(autoDataWriter);
				AnalyticsAutoDataCollectorProvider.getProviderInstance().configureCollector(autoDataCollectionService);
			}
			else {
				LOGGER.Info($"Auto data collection cannot be started without analytics [{adsEnabled}] and agentless [{agentlessEnabled}] being enabled.");
			}
		}

		/// <summary>
		/// Overridable factory, so a subclass can return a different writer for the same
		/// parameters.
		/// </summary>
		protected internal virtual AnalyticsAutoDataWriter getAnalyticsAutoDataWriter(
			WriterParameters writerParameters, SinkParameters sinkParameters) {
			return new AnalyticsAutoDataWriter(writerParameters, sinkParameters);
		}

		/// <summary>
		/// The factory delegate is cleared before anything is torn down, so no new collector can be
		/// created against the writer being destroyed. Auto-data collection and the reporter stop
		/// next, and the writer is destroyed last. Does nothing when no writer is running, and in
		/// that case auto-data collection is left untouched.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void doStopIfNeeded() {
			var wmLocal = writerMaster;
			if (wmLocal == null) {
				LOGGER.Info($"[{NAME}] collector was not running. Stop routine will not be performed");
				return;
			}

			LOGGER.Info($"Stopping [{NAME}] collector");

			AnalyticsCollectorFactory.getInstance().configure((AnalyticsCollectorFactory.CollectorDelegate) null);

			doStopAutoDataCollectionIfNeeded();

			if (adsMetricsReporter != null) {
				this.adsMetricsReporter.shutDown();
			}

			wmLocal.destroy(true);
			writerMaster = null;

			// Clearing the spies makes the first collector after the next start rebuild them from
			// its own agent information.
			headerFooterSpy = null;
			transactionSpy = null;

			// Type conversion rules are kept: the controller resends them only when they change,
			// so a restart must not drop them.

			LOGGER.Info($"Stopped [{NAME}] collector");
		}

		/// <summary>
		/// Each stop sits in try/finally, so the provider is cleared even if the service's stop
		/// throws, and the writer field is nulled even if the writer's stop throws; the exception
		/// still propagates. The service object is kept for reuse, while the writer is discarded.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal virtual void doStopAutoDataCollectionIfNeeded() {
			if (autoDataCollectionService != null) {
				try {
					autoDataCollectionService.stop();
				}
				finally {
					AnalyticsAutoDataCollectorProvider.getProviderInstance().configureCollector(null);
				}
			}

			if (autoDataWriter != null) {
				try {
					autoDataWriter.stop();
				}
				finally {
					autoDataWriter = null;
				}
			}
		}

		protected internal abstract WriterMaster getWriterMaster(WriterParameters writerParameters,
			SinkParameters sinkParameters);

		/// <summary>
		/// Within this class the collector starts only from config callbacks; these lifecycle
		/// hooks, apart from stop, do nothing.
		/// </summary>
		public virtual void setDynamicServiceManager(IDynamicServiceManager serviceManager) {
		}

		public virtual String getName() {
			return NAME;
		}

		/// <summary>
		/// Must run before any start, because it creates the node-property listener that
		/// useAgentlessAnalytics reads. The service-enabled property gets a no-op listener. The ADS
		/// adapter routes its mapped properties to adsConfigChanged, and the type-conversion
		/// adapter routes to typeConversionConfigChanged.
		/// </summary>
		public virtual void setServiceContext(IServiceContext serviceContext) {
			serviceContext.getKernel().getConfigManager().registerConfigPropertyChangeListener(
				"DynamicService", PROP_SERVICE_ENABLED, new AnalyticsNoopServiceConfigListener());

			// Replaces any listener supplied through setAgentlessAnalyticsNodePropertyListener.
			agentlessAnalyticsNodePropertyListener = new AgentlessAnalyticsNodePropertyListener(this);
			serviceContext.getKernel().getConfigManager().registerConfigPropertyChangeListener(agentlessAnalyticsNodePropertyListener);

			ADMap<AnalyticsDynamicServiceConfigListener.ConfigProperty?, IAnalyticsConfigListener> adsCAdapter = new ADHashMap<AnalyticsDynamicServiceConfigListener.ConfigProperty?, IAnalyticsConfigListener>();
			adsCAdapter.put(AnalyticsDynamicServiceConfigListener.ConfigProperty.ENABLED, this);
			adsCAdapter.put(AnalyticsDynamicServiceConfigListener.ConfigProperty.AUTO_DATA_COLLECTION, this);
			adsCAdapter.put(AnalyticsDynamicServiceConfigListener.ConfigProperty.EVENT_SERVICE_URL, this);
			adsCAdapter.put(AnalyticsDynamicServiceConfigListener.ConfigProperty.GLOBAL_ACCOUNT_NAME, this);

			analyticsDynamicServiceConfigListener = new AnalyticsDynamicServiceConfigListener(adsCAdapter);
			serviceContext.getKernel().getConfigManager().registerConfigDataChangeListener(
				"AnalyticsDynamicServiceConfigListener", analyticsDynamicServiceConfigListener);

            ADMap<AnalyticsTypeConversionConfigListener.ConfigProperty?, IAnalyticsConfigListener> tccAdapter = new ADHashMap<AnalyticsTypeConversionConfigListener.ConfigProperty?, IAnalyticsConfigListener>();
			tccAdapter.put(AnalyticsTypeConversionConfigListener.ConfigProperty.TYPE_CONVERSION, this);
			serviceContext.getKernel().getConfigManager().registerConfigDataChangeListener(
				AnalyticsTypeConversionConfigListener.CONFIG_NAME, new AnalyticsTypeConversionConfigListener(tccAdapter));

			// The auto-data service gets the config manager and scheduler only when it exists.
			if (autoDataCollectionService != null) {
				autoDataCollectionService.registerConfigPropertyListener(serviceContext.getKernel().getConfigManager());
				autoDataCollectionService.setScheduler(serviceContext.getAgentScheduler());
			}
		}

		/// <summary>
		/// Empty values are ignored, and only the agentless-disabled property is acted on. When the
		/// value is false, both the ADS listener and the sink container are reset, so the next ADS
		/// config from the controller is applied as new. When the value is true and an event
		/// service URL is set, the container is cleared and the collector restarted; with the URL
		/// now empty, useAgentlessAnalytics is false and the restart uses the default sink.
		/// Convert.ToBoolean throws FormatException for strings other than true or false.
		/// </summary>
		public virtual void agentlessNodePropertyChanged(String propertyName, String newPropertyValue) {
			LOGGER.Info($"Agentless Analytics node property [{propertyName}] = {newPropertyValue}");

			if (StringOperations.isEmpty(newPropertyValue)) {
				LOGGER.Debug($"Ignoring empty value for node property [{propertyName}]");
				return;
			}

			if (EnumHelper.getNameForEnumConstant<AgentlessAnalyticsNodePropertyListener.ConfigProperty>(0, AgentlessAnalyticsNodePropertyListener.ConfigProperty.AGENTLESS_ANALYTICS_DISABLED).Equals(propertyName)) {
				if (!Convert.ToBoolean(newPropertyValue)) {
					LOGGER.Info("Agentless node property, reset. Will apply the next ADS config received from Controller.");
					analyticsDynamicServiceConfigListener.reset();
					agentlessSinkConfigContainer.reset();
				}
				else if (StringOperations.isNotEmpty(agentlessSinkConfigContainer.getEventServiceURL())) {
					LOGGER.Info("Analytics collector is running in Agentless mode, will restart in Analytics Agent mode");
					agentlessSinkConfigContainer.reset();
					doStartIfNeeded();
				}
			}
		}

		/// <summary>
		/// Dispatches on the property name. When ENABLED is "true" and the container's URL is still
		/// "", setConfig copies the URL from newConfig and the collector starts. When ENABLED is
		/// "false", the sink config is reset and the collector stops. The sink-setting properties
		/// go through applyPropertyChange, and unknown names are logged and ignored.
		/// </summary>
		public virtual void adsConfigChanged(String propertyName, String newPropertyValue, AnalyticsDynamicServiceConfig newConfig) {
			LOGGER.Info($"Analytics Dynamic Service config [{propertyName}] = {newPropertyValue}");

			if (StringOperations.isEmpty(newPropertyValue)) {
				LOGGER.Debug("Ignoring empty newPropertyValue");
				return;
			}

			if (EnumHelper.getNameForEnumConstant<AnalyticsDynamicServiceConfigListener.ConfigProperty>(0, AnalyticsDynamicServiceConfigListener.ConfigProperty.ENABLED).Equals(propertyName)) {
				Boolean adsEnabled = Convert.ToBoolean(newPropertyValue);

				if (adsEnabled == true && StringOperations.isEmpty(agentlessSinkConfigContainer.getEventServiceURL())) {
					// ADS stop and start is taken care of by other sub-routines
					setConfigAndStart(newConfig);
				}
				else if (!adsEnabled) {
					resetConfigAndStop();
				}
			}
			else if (EnumHelper.getNameForEnumConstant<AnalyticsDynamicServiceConfigListener.ConfigProperty>(1, AnalyticsDynamicServiceConfigListener.ConfigProperty.AUTO_DATA_COLLECTION)
			         .Equals(propertyName)) {
				// Turning auto-data on first makes sure the collector runs under the same
				// condition as ENABLED, then asks for auto-data, which itself still requires
				// agentless mode; turning it off stops only auto-data.
				if (Convert.ToBoolean(newPropertyValue)) {
					Boolean enabled = newConfig.getEnabled();
					if (enabled == true && StringOperations.isEmpty(agentlessSinkConfigContainer.getEventServiceURL())) {
						setConfigAndStart(newConfig);
					}

					doStartAutoDataCollectionIfNeeded(newConfig.getEnabled());
				}
				else {
					doStopAutoDataCollectionIfNeeded();
				}
			}
			else if (EnumHelper.getNameForEnumConstant<AnalyticsDynamicServiceConfigListener.ConfigProperty>(2, AnalyticsDynamicServiceConfigListener.ConfigProperty.EVENT_SERVICE_URL).Equals(propertyName)) {
				// Each sink setting is compared against the value the running collector was built
				// with.
				applyPropertyChange(propertyName, agentlessSinkConfigContainer.getEventServiceURL(), newPropertyValue, newConfig);
			}
			else if (EnumHelper.getNameForEnumConstant<AnalyticsDynamicServiceConfigListener.ConfigProperty>(3, AnalyticsDynamicServiceConfigListener.ConfigProperty.GLOBAL_ACCOUNT_NAME).Equals(propertyName)) {
				applyPropertyChange(propertyName, agentlessSinkConfigContainer.getGlobalAccountName(), newPropertyValue, newConfig);
			} else if (EnumHelper.getNameForEnumConstant<AnalyticsDynamicServiceConfigListener.ConfigProperty>(4, AnalyticsDynamicServiceConfigListener.ConfigProperty.ACCOUNT_ACCESS_KEY).Equals(propertyName)) {
				applyPropertyChange(propertyName, agentlessSinkConfigContainer.getAccountAccessKey(), newPropertyValue, newConfig);
			}
			else {
				LOGGER.Warn($"Unknown property [{propertyName}] received. Ignoring.");
			}
		}

		/// <summary>
		/// Ignored while the config is disabled. The auto-data status is read before the restart
		/// because doStopIfNeeded stops auto-data and clears its writer. For example, if the URL
		/// changes from "a" to "b" while auto-data runs, the status is true, the restart rebuilds
		/// the writer for "b", and auto-data is started again.
		/// </summary>
		private void applyPropertyChange(String propertyName, String currentValue, String newPropertyValue, AnalyticsDynamicServiceConfig newConfig) {
			if (!newConfig.getEnabled()) {
				return;
			}

			if (!StringOperations.eqOrNull(currentValue, newPropertyValue)) {
				// restart ADS if not already running
				var adsEnabled = getAutoDataCollectionServiceStatus();
				setConfigAndStart(newConfig);

				if (adsEnabled) {
					doStartAutoDataCollectionIfNeeded(newConfig.getEnabled());
				}
			}
			else {
				LOGGER.Debug($"Ignoring [{propertyName}] property change. Collector already started with correct params.");
			}
		}

		internal virtual Boolean getAnalyticsServiceStatus() {
			return writerMaster != null;
		}

		internal virtual Boolean getAutoDataCollectionServiceStatus() {
			return autoDataWriter != null;
		}

		internal virtual void setConfigAndStart(AnalyticsDynamicServiceConfig newConfig) {
			setConfig(newConfig);

			doStartIfNeeded();
		}

		/// <summary>
		/// Empty URL and account values are stored as ""; for the access key, defaultIfEmpty is
		/// given the agent account store's key as the fallback.
		/// </summary>
		internal virtual void setConfig(AnalyticsDynamicServiceConfig newConfig) {
			agentlessSinkConfigContainer.setEventServiceURL(StringOperations.defaultIfEmpty(newConfig.getEventServiceURL(), ""));
			agentlessSinkConfigContainer.setGlobalAccountName(StringOperations.defaultIfEmpty(newConfig.getGlobalAccountName(), ""));
			agentlessSinkConfigContainer.setAccountAccessKey(StringOperations.defaultIfEmpty(newConfig.getAccessKey(),
					getAgentAccountInfoStore().getAccountAccessKey()));
		}

		/// <summary>
		/// Clearing the URL first means a later ENABLED "true" passes the empty-URL check and
		/// triggers a fresh start.
		/// </summary>
		internal virtual void resetConfigAndStop() {
			agentlessSinkConfigContainer.reset();
			doStopIfNeeded();
		}

		/// <summary>
		/// Agentless mode needs both a non-empty event service URL and the node property not
		/// disabling it.
		/// </summary>
		internal virtual Boolean useAgentlessAnalytics() {
			return StringOperations.isNotEmpty(agentlessSinkConfigContainer.getEventServiceURL()) && !agentlessAnalyticsNodePropertyListener.isAgentlessAnalyticsDisabled();
		}

		/// <summary>
		/// Config type tags that typeConversionConfigChanged uses to sort rules into the
		/// HTTP-parameter map or the user-data map.
		/// </summary>
		public const String HTTP_PARAM = "PARAM";
		public const String USER_DATA = "MIDC";

		/// <summary>
		/// Both maps are rebuilt from scratch on each call, so rules missing from the newest list
		/// are dropped, and entries of unknown type are logged and skipped. The container is
		/// updated only after the loop finishes, so an exception inside the loop leaves the
		/// previous rules in place.
		/// </summary>
		public virtual void typeConversionConfigChanged(String propertyName,
			IList<AnalyticsBTTypeConversionConfig> newConfig) {
			if (EnumHelper.getNameForEnumConstant<AnalyticsTypeConversionConfigListener.ConfigProperty>(0, AnalyticsTypeConversionConfigListener.ConfigProperty.TYPE_CONVERSION).Equals(propertyName)) {
				try {
					if (LOGGER.IsInfoEnabled) {
						LOGGER.Info($"Received [{newConfig.Count}] type conversion configurations.");
					}

					var userDataType = new ADHashMap<String, TypeConversionDetail>();
					var paramType = new ADHashMap<String, TypeConversionDetail>();

					foreach (var c in newConfig) {
						TypeConversionDetail tcd = new TypeConversionDetail(EnumHelper.getEnum<ConversionType>(typeof(ConversionType), c.getFieldType()));
						var name = c.getFieldName();
						var type = c.getConfigType();

						if (type.Equals(USER_DATA)) {
							userDataType.put(name, tcd);
						}
						else if (type.Equals(HTTP_PARAM)) {
							paramType.put(name, tcd);
						}
						else {
							if (LOGGER.IsWarnEnabled) {
								LOGGER.Warn($"Unknown configuration type [{type}] received. Ignoring.");
							}
						}
					}

					tcContainer.setHttpParamTypeConversions(paramType);
					tcContainer.setUserDataTypeConversions(userDataType);
				}
				catch (Exception e) {
					if (LOGGER.IsWarnEnabled) {
						LOGGER.Warn(e, $"There was an exception while refreshing the received type conversion configuration: [{newConfig}]. Ignoring.");
					}
				}
			}
			else {
				if (LOGGER.IsWarnEnabled) {
					LOGGER.Warn($"Unknown property [{propertyName}] received. Ignoring.");
				}
			}
		}

		public virtual void configure(IServiceConfig serviceConfig) {
		}

		public virtual void start() {
		}

		public virtual void allServicesStarted() {
		}

		/// <summary>
		/// Stops only the running collector; hotDisable additionally resets the ADS listener and
		/// sink config so that re-enabling applies the next controller config as new.
		/// </summary>
		public virtual void stop() {
			doStopIfNeeded();
		}

		public virtual void hotDisable() {
			doStopIfNeeded();
			if (analyticsDynamicServiceConfigListener != null) {
				analyticsDynamicServiceConfigListener.reset();
			}

			if (agentlessSinkConfigContainer != null) {
				agentlessSinkConfigContainer.reset();
			}
		}

		public virtual void hotEnable() {
		}

		/// <summary>
		/// Overridable access to the account store whose key setConfig uses as its fallback.
		/// </summary>
		internal virtual AgentAccountInfoStore getAgentAccountInfoStore() {
			return AgentAccountInfoStore.getInstance();
		}

		/// <summary>
		/// Each delegate holds the writer master it was created with, so the sink writer task
		/// references it hands out come from that instance. The workspace is built on that same
		/// instance.
		/// </summary>
		private class AnalyticsCollectorDelegate : AnalyticsCollectorFactory.CollectorDelegate {
			private readonly Analytics analytics;
			private readonly WriterMaster finalWM;

			public AnalyticsCollectorDelegate(Analytics analytics, WriterMaster finalWM) {
				this.analytics = analytics;
				this.finalWM = finalWM;
			}

			/// <summary>
			/// The header/footer and transaction spies are created from the first caller's agent
			/// information and then reused by later collectors. Each collector gets its own
			/// workspace on the captured writer and its own user-data spy with a 64-capacity
			/// identity map. The servlet spy shares the type-conversion container and the data
			/// scrubber.
			/// </summary>
			public virtual IAnalyticsCollector createNew(Object tag, AnalyticsCollectorFactory.IAgentInformation agentInfo) {
				HeaderFooterSpy headerFooterSpy = this.analytics.headerFooterSpy;
				if (headerFooterSpy == null) {
					headerFooterSpy = new HeaderFooterSpy(LOGGER,
						agentInfo.getApplicationName(), agentInfo.getApplicationId());
					this.analytics.headerFooterSpy = headerFooterSpy;
				}

				TransactionSpy transactionSpy = this.analytics.transactionSpy;
				if (transactionSpy == null) {
					transactionSpy = new TransactionSpy(
						agentInfo.getComponentName(), agentInfo.getComponentId(),
						agentInfo.getNodeName(), agentInfo.getNodeId());
					this.analytics.transactionSpy = transactionSpy;
				}

				var ws = new LocalWorkspace(finalWM);

				return AnalyticsHelper.createSpyMaster(tag, LOGGER, ws, analytics.headerFooterSpy, transactionSpy,
					new UserDataSpy(
						new AlviRel.Utils.Collections.IdentityHashMap<String, Object>(64)
						, new Object(), analytics.tcContainer),
					new ServletSpy(LOGGER, analytics.tcContainer, analytics.dataScrubber),
					finalWM.getSinkWriterTaskRefs());
			}

			/// <summary>
			/// Reports the runtime class name of the owning instance, which is the concrete
			/// subclass.
			/// </summary>
			public virtual String getDescription() {
				return ReflectionUtility.getClassName(analytics);
			}
		}
	}
}
