/*
 * Builds the list of enabled instrumentors the agent works from and hands out their
 * instrumentations for each runtime. The constructor creates every instrumentor and keeps a field
 * reference to the six whose rules change at runtime. It then resolves the remoting conflict and
 * filters the list through the per-type enabled flags from configuration. CreateInstrumentations
 * later picks from that list by CLR kind, and the Update methods rebuild rule-driven
 * instrumentation on the referenced instrumentors. One shared id mapper hands out context ids,
 * which GetCustomTransformationIdMap reads back. ShouldLogProfilerDiagnostic separately packs the
 * logger's enabled levels into a bit mask.
 */
using AlviRel.Agent.Instrumentors;
using System;
using System.Collections.Generic;
using AlviRel.Agent.Conf;
using AlviRel.Agent.InstrumentationConfiguration;
using AlviRel.Agent.Conf.Security;
using AlviRel.Agent.Interceptors;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Central management class for instrumentors. Each instrumentor
	/// instance is defined here and can be enabled or disabled with the
	/// agent configuration file.
	/// </summary>
	class InstrumentorManager
	{
		/// <summary>
		/// Static, so ShouldLogProfilerDiagnostic can query its levels without an instance.
		/// </summary>
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.InstrumentorManager");
		/// <summary>
		/// Holds only instrumentors that passed SanitizeDisabledInstrumentors. It is assigned once
		/// at the end of the constructor, even when construction failed part way.
		/// </summary>
		private readonly List<AInstrumentor> _instrumentors;
        /// <summary>
        /// These six are kept as fields besides the list so the Update methods can reach them. Any
        /// of them stays null if an earlier constructor threw, which is why the Update methods call
        /// them with ?.
        /// </summary>
        private readonly POCOInstrumentor _pocoInstrumentor;
        private readonly CustomExitPointInstrumentor _customExitPointInstrumentor;
        private readonly CustomLoggerInstrumentor _customLoggerInstrumentor;
        private readonly ETELatencyDemarcatorInstrumentor _eteLatencyDemarcatorInstrumentor;
        private readonly InfoPointInstrumentor _infoPointInstrumentor;
        private readonly POCODataGathererInstrumentor _pocoDataGathererInstrumentor;
        /// <summary>
        /// One mapper lives as long as the manager. Each Update method derives a typed mapper from
        /// it, so the ids of all four kinds are read back through this one instance.
        /// </summary>
        private readonly CustomTransformationContextIdMapper _idMapper = new CustomTransformationContextIdMapper();

		/// <summary>
		/// instrumentorStatus maps an instrumentor's runtime type name to an enabled flag and may
		/// be changed here by the remoting rule. instrumentorArgs goes only to the two remoting
		/// instrumentors, and defaultDisabledFeatures goes to the three rule-driven ones that check
		/// it.
		/// </summary>
		public InstrumentorManager(Dictionary<string, bool> instrumentorStatus, Dictionary<string, string> instrumentorArgs, IEnumerable<CustomActivityDefinition> customActivityDefinitions, string defaultDisabledFeatures)
		{
			// If any constructor throws, the catch keeps this partly filled list after
			// sanitizing it, so instrumentors that are disabled by default stay out.
			var tempList = new List<AInstrumentor>();
            try
            {
                // The six referenced instrumentors are created before anything is added to the
                // list, so a failure here leaves the list empty.
                _pocoInstrumentor = new POCOInstrumentor();
                _customExitPointInstrumentor = new CustomExitPointInstrumentor();
                _customLoggerInstrumentor = new CustomLoggerInstrumentor();
                _eteLatencyDemarcatorInstrumentor = new ETELatencyDemarcatorInstrumentor(defaultDisabledFeatures);
                _infoPointInstrumentor = new InfoPointInstrumentor(defaultDisabledFeatures);
                _pocoDataGathererInstrumentor = new POCODataGathererInstrumentor(defaultDisabledFeatures);

                // List order is kept through sanitizing and is the order in which
                // CreateInstrumentations returns instrumentations.
                tempList.Add(new CustomActivityInstrumentor(customActivityDefinitions));
                tempList.Add(_pocoInstrumentor);
                tempList.Add(_eteLatencyDemarcatorInstrumentor);
                tempList.Add(new RemoteCommandExecutionInstrumentor());
                tempList.Add(new ASPdotNETInstrumentor());
                tempList.Add(new IISPipelineInstrumentor());
                tempList.Add(new ASPdotNETMVCControllerInstrumentor());
                tempList.Add(new ASPdotNETHttpAsyncHandlerInstrumentor());
                tempList.Add(new AspDotNetWebApiInstrumentor());
                tempList.Add(new ASPdotNETWebServicesInstrumentor());
                tempList.Add(new WebApiInstrumentor());
                tempList.Add(new AspDotNetCoreInstrumentor());
                tempList.Add(new AspDotNetCoreHostingInstrumentor());
                tempList.Add(new AspDotNetCoreV2Instrumentor());
                tempList.Add(new AspDotNetCoreV3Instrumentor());
                tempList.Add(new AspDotNetCoreEumInstrumentor());
                tempList.Add(new RabbitMQBasicConsumerInstrumentor());
                tempList.Add(new RabbitMQSharedQueueInstrumentor());
                tempList.Add(new WCFEntryInstrumentor());
                tempList.Add(new WCFAsyncEntryInstrumentor());
                tempList.Add(new IBMXMSEntryInstrumentor());
                tempList.Add(new IBMXMSExitInstrumentor());
                tempList.Add(new IBMWMQInstrumentor());
                tempList.Add(new ActiveMQInstrumentor());
                tempList.Add(new TibcoEMSInstrumentor());
                tempList.Add(new TibcoRVInstrumentor());
                tempList.Add(new MicrosoftServiceBusSyncCallbackInstrumentor());
                tempList.Add(new MicrosoftServiceBusEntryInstrumentor());
                tempList.Add(new MicrosoftServiceBusExitInstrumentor());
                tempList.Add(new MicrosoftServiceBusQueueExitInstrumentor());
                tempList.Add(new RemotingEntryInstrumentor());
                tempList.Add(new RemotingMscorlibEntryInstrumentor(instrumentorArgs));
                tempList.Add(new NServiceBusEntryInstrumentor());
                tempList.Add(new MessagingEntryInstrumentor());
                tempList.Add(new BizTalkSendInstrumentor());
                tempList.Add(new ServiceFabricEntryInstrumentor());
                tempList.Add(new HttpWebRequestGetResponseExitInstrumentor());
                tempList.Add(_customExitPointInstrumentor);
                tempList.Add(new ADOdotNETInstrumentor());
                tempList.Add(new ADOdotNETConnectionInstrumentor());
                tempList.Add(new AdoDotNetAsyncInstrumentor());
                tempList.Add(new HttpWebRequestAsyncExitInstrumentor());
                tempList.Add(new HttpClientSyncExitInstrumentor());
                tempList.Add(new HttpClientAsyncExitInstrumentor());
                tempList.Add(new RabbitMQModelInstrumentor());
                tempList.Add(new MongoDBInstrumentor());
                tempList.Add(new MicrosoftAzureServiceBusCoreInstrumentor());
                tempList.Add(new AzureMessagingServiceBusInstrumentor());
                tempList.Add(new NServiceBusV6ExitInstrumentor());
                tempList.Add(new NServiceBusV6LearningTransportExitInstrumentor());
                tempList.Add(new NServiceBusV6EntryInstrumentor());
                tempList.Add(new CosmosDbExitInstrumentor());
                tempList.Add(new WCFExitCallInstrumentor());
                tempList.Add(new WCFAsyncExitInstrumentor());
                tempList.Add(new SOAPExitInstrumentor());
                tempList.Add(new DirectoryServicesExitInstrumentor());
                tempList.Add(new RemotingExitInstrumentor(instrumentorArgs));
                tempList.Add(new MicrosoftServiceBusAsyncInstrumentor());
                tempList.Add(new NServiceBusExitInstrumentor());
                tempList.Add(new NServiceBusPublishExitInstrumentor());
                tempList.Add(new MessagingExitInstrumentor());
                tempList.Add(new MessagingSendHeaderInstrumentor());
                tempList.Add(new ServiceFabricExitInstrumentor());
                tempList.Add(new WCFAsyncExitCoreInstrumentor());
                tempList.Add(new RedisStackExchangeInstrumentor());
                tempList.Add(_customLoggerInstrumentor);
                tempList.Add(new NLogInstrumentor());
                tempList.Add(new TraceErrorInstrumentor());
                tempList.Add(new EventLogErrorInstrumentor());
                tempList.Add(new log4netInstrumentor());
                tempList.Add(new NetFxHTTPResponseInstrumentor());
                tempList.Add(new NetCoreHTTPResponseInstrumentor());
                tempList.Add(new MsExtensionsILoggerInstrumentor());
                tempList.Add(new SerilogInstrumentor());
                tempList.Add(new GrpcAspNetCoreEntryInstrumentor());
                tempList.Add(new GrpcNetClientExitInstrumentor());
                tempList.Add(new GrpcCoreEntryInstrumentor());
                tempList.Add(new GrpcCoreExitInstrumentor());
                tempList.Add(new KafkaInstrumentor());
                tempList.Add(new SocketInstrumentor());
                tempList.Add(new AzureQueueExitInstrumentor());
                tempList.Add(new AzureQueueEntryInstrumentor());
                tempList.Add(new AzureFunctionsEntryInstrumentor());
                tempList.Add(new AzureBlobExitInstrumentor());
                tempList.Add(new AzureFunctionsGenericTriggerInstrumentor());
                tempList.Add(new WCFDSEntryInstrumentor());
                tempList.Add(new WCFDSExitCallInstrumentor());
                tempList.Add(new OrleansExitInstrumentor());
                tempList.Add(new OrleansEntryInstrumentor());
                tempList.Add(_pocoDataGathererInstrumentor);
                tempList.Add(_infoPointInstrumentor);
                tempList.Add(new ThreadStartCLR2Instrumentor());
                tempList.Add(new ThreadStartCLR4Instrumentor());
                tempList.Add(new ThreadCorrelationThreadPoolCLR2Instrumentor());
                tempList.Add(new ThreadCorrelationThreadPoolCLR4Instrumentor());
                tempList.Add(new UnsafeThreadCorrelationInstrumentor());
                tempList.Add(new NetFxAsyncStateMachineInstrumentor());
                tempList.Add(new NetFxTaskInstrumentor());
                tempList.Add(new NetCore20AsyncStateMachineInstrumentor());
                tempList.Add(new NetCore20TaskInstrumentor());
                tempList.Add(new HttpContextCurrentThreadInstrumentor());
                tempList.Add(new EUMFooterInstrumentor());
                tempList.Add(new EUMHeadInstrumentor());
                tempList.Add(new EUMCPHInstrumentor());
                tempList.Add(new MethodWithTaskReturnInstrumentor());
                tempList.Add(new AmplaPatchInstrumentor());
                tempList.Add(new WCFRoutingServiceInstrumentor());

                bool remotingEntryInstrumentor;
                bool remotingMscorlibEntryInstrumentor;

                // The plain remoting entry instrumentor is switched off only when both remoting
                // entry keys are present and true. The change is written into the caller's
                // dictionary, so the sanitize step below sees that instrumentor as explicitly
                // disabled.
                if (instrumentorStatus.TryGetValue("RemotingEntryInstrumentor", out remotingEntryInstrumentor)
                    && remotingEntryInstrumentor
                    && instrumentorStatus.TryGetValue("RemotingMscorlibEntryInstrumentor", out remotingMscorlibEntryInstrumentor)
                    && remotingMscorlibEntryInstrumentor)
                {
                    Log.Warn("Both RemotingEntryInstrumentor and RemotingMscorlibEntryInstrumentor are specified, defaulting to RemotingMscorlibEntryInstrumentor");
                    instrumentorStatus["RemotingEntryInstrumentor"] = false;
                }

                tempList = SanitizeDisabledInstrumentors(tempList, instrumentorStatus);
            }
            catch (Exception e)
            {
                // The remoting rule above may not have run on this path, so both remoting entry
                // flags are applied as configured.
                Log.Warn(e.ToString());
                tempList = SanitizeDisabledInstrumentors(tempList, instrumentorStatus);
            }

            _instrumentors = tempList; 
        }

        /// <summary>
        /// Applies configuration overrides keyed by each instrumentor's type name, then keeps only
        /// those whose Instrumentation ends up enabled. A setting can only move an instrumentor
        /// away from its default. True turns on one that is disabled by default, and false turns
        /// off one that is enabled by default. A missing name, or a value equal to the default,
        /// leaves the Enabled flag untouched. For example, mapping NetCoreHTTPResponseInstrumentor
        /// to false removes it if it is enabled by default, while the NetFx variant is unaffected
        /// because its type name differs.
        /// </summary>
        private static List<AInstrumentor> SanitizeDisabledInstrumentors(List<AInstrumentor> instrumentors, Dictionary<string, bool> instrumentorStatus)
        {
            var retVal = new List<AInstrumentor>();
            string name;
            bool enabled;
            foreach (var inst in instrumentors)
            {
                // GetType().Name carries no namespace, so configuration keys must be the bare
                // class name, such as HttpClientSyncExitInstrumentor.
                name = inst.GetType().Name;
                if (inst.DisabledByDefault && instrumentorStatus.TryGetValue(name, out enabled) && enabled)
                {
                    Log.Debug($"Instrumentor {name} disabled by default but enabled in config");
                    inst.Instrumentation.Enabled = true;
                }
                if (!inst.DisabledByDefault && instrumentorStatus.TryGetValue(name, out enabled) && !enabled)
                {
                    Log.Debug($"Instrumentor {name} enabled by default but disabled in config");
                    inst.Instrumentation.Enabled = false;
                }
                // The final decision reads Instrumentation.Enabled rather than the configuration,
                // so an instrumentor whose instrumentation starts disabled and has no override is
                // dropped here.
                if (!inst.Instrumentation.Enabled)
                {
                    Log.Info($"Instrumentor {name} is disabled");
                }
                else
                {
                    Log.Debug($"Instrumentor {name} is enabled");
                    retVal.Add(inst);
                }
            }
            return retVal;
        }

		/// <summary>
		/// Creates a clone of the current instrumentation instances preconfigured for a CLR.
		/// </summary>
		public List<Instrumentation> CreateInstrumentations(bool coreClr)
		{
			var retVal = new List<Instrumentation>();
            // An instrumentor marked INetCoreInstrumentor is skipped for the .NET Framework, and
            // one marked INetFxInstrumentor is skipped for Core. One with neither marker goes into
            // both lists. With coreClr true, NetFxHTTPResponseInstrumentor is skipped and
            // NetCoreHTTPResponseInstrumentor is kept.
            foreach (var inst in _instrumentors)
            {
                if (inst is INetCoreInstrumentor && !coreClr)
                    continue;
                if ((inst is INetFxInstrumentor) && coreClr)
                    continue;
                // Reads the Instrumentation property at call time. For the info point instrumentor
                // this gives the instance built by the latest UpdateInfoPointInstrumentation,
                // unless its disabled-feature string contains ALL or INFO_POINT, in which case the
                // default instance comes back.
                retVal.Add(inst.Instrumentation);
            }
			return retVal;
		}

        /// <summary>
        /// Returns C1 identifier to BCI code mappings for custom exit call, custom logger, info point, data gatherer.
        /// </summary>
        public Dictionary<int, CustomTransformation> GetCustomTransformationIdMap()
        {
            // Built from the shared mapper, so it covers ids handed out through the typed mappers
            // created in the Update methods.
            return _idMapper.CreateConfiguration();
        }

        /// <summary>
        /// This is a hack - we cannot easily merge in the logback instrumentor instance since generation of the instrumentations
        /// serializes entire byte code frames. Therefore we are only providing the equivalent of entry/exit diagnosis flags.
        /// </summary>
        public static UInt32 ShouldLogProfilerDiagnostic()
		{
			UInt32 retVal = 0U;

			// Bit i is set when the logger reports level (LogLevel)i as enabled, for i from 0 to
			// 5, so only the low six bits can be set. For example, if levels 2 through 5 are
			// enabled the result is 4 + 8 + 16 + 32 = 60.
			for (int i = 0; i < 6; i++)
			{
				LogLevel level = (LogLevel) i;
				retVal |= Log.IsEnabled(level) ? (1u << i) : 0U;
			}

			return retVal;
		}

		/// <summary>
		/// Update POCO instrumentation with newly fetched rule configs.
		/// </summary>
		/// <param name="ruleConfigs">The newly fetched rule configs.</param>
		public void UpdatePocoInstrumentation(IEnumerable<POCOBasedRuleConfig> ruleConfigs)
		{
			// If construction failed before this field was assigned, the field is null and the
			// update is skipped.
			_pocoInstrumentor?.UpdateInstrumentation(ruleConfigs);
		}

		/// <summary>
		/// Update custom EXIT POINT resolution to enable (possibly) new contextIds being assigned from
		/// newly fetched <code>ExitPointDefinition</code>s.
		/// </summary>
		/// <param name="exitPointDefinitions">The newly fetched custom EXIT POINT definitions. Map
		/// key is the contextId - replaces any old configuration.</param>
		public void UpdateCustomExitPointInstrumentation(Dictionary<long, CustomExitPointDefinition> exitPointDefinitions)
		{
            // Derives a mapper typed for custom exit points from the shared id mapper, so the ids
            // assigned during this update fall under that category.
            var intMapper = _idMapper.CreateTypedInstrumentationMapper(CustomTransformation.Types.CustomTransformationType.CustomExitPoint);
            _customExitPointInstrumentor?.UpdateInstrumentation(exitPointDefinitions, intMapper);
		}

        /// <summary>
        /// Update custom LOGGER resolution to enable (possibly) new contextIds being assigned from newly fetched loggers.
        /// </summary>
        /// <param name="customLoggers">Map from class name to custom logger definitions.</param>
        public void UpdateCustomLoggerInstrumentation(Dictionary<string, CustomLoggerDefinition[]> customLoggers)
        {
            // Same pattern as the exit point update, with the mapper typed for custom loggers.
            var intMapper = _idMapper.CreateTypedInstrumentationMapper(CustomTransformation.Types.CustomTransformationType.CustomLogger);
            _customLoggerInstrumentor?.UpdateInstrumentation(customLoggers, intMapper);
        }

        /// <summary>
        /// Updates the instrumentation based on configuration updates.
        /// </summary>
        /// <param name="appToAsyncTransactionConfigs">Mapping from app agent name to an AsyncTransactionConfigs instance.</param>
        public void UpdateEteLatencyDemarcatorInstrumentation(Dictionary<string, AsyncTransactionConfigs> appToAsyncTransactionConfigs)
        {
            // n.b.: There is no need for a context id mapper because this basically instruments transaction demarcation endpoints.
            _eteLatencyDemarcatorInstrumentor?.UpdateInstrumentation(appToAsyncTransactionConfigs);
        }

        /// <summary>
        /// Updates the instrumentation based on configuration updates.
        /// </summary>
        /// <param name="appToIpgcs">Mapping from app agent name to an InfoPointGathererConfigs instance.</param>
        public void UpdateInfoPointInstrumentation(Dictionary<string, InfoPointGathererConfigs> appToIpgcs)
        {
            // Typed for info points; the instrumentor uses it to assign a context id to each
            // gatherer config id while it rebuilds its custom instrumentation.
            var intMapper = _idMapper.CreateTypedInstrumentationMapper(CustomTransformation.Types.CustomTransformationType.InfoPoint);
            _infoPointInstrumentor?.UpdateInstrumentation(appToIpgcs, intMapper);
        }

        /// <summary>
        /// Updates the instrumentation based on configuration updates.
        /// </summary>
        /// <param name="dgcs">Mapping from app agent name to an POJODataGathererConfig instances contained in a list.</param>
        public void UpdatePocoDataGathererInstrumentation(Dictionary<string, List<POJODataGathererConfig>> dgcs)
        {
            // Typed for POCO data gatherers, following the same pattern as the other mapped
            // updates.
            var intMapper = _idMapper.CreateTypedInstrumentationMapper(CustomTransformation.Types.CustomTransformationType.PocoDataGatherer);
            _pocoDataGathererInstrumentor?.UpdateInstrumentation(dgcs, intMapper);
        }
    }
}
