/*
 * Queues ADD registration requests under a configurable cap, registers them with the controller in
 * periodic batches, and serves the returned ids from a cache. Callers use
 * getRegisteredIdOrQueueForRegistration, which returns a known id or files the request in
 * pendingRegistration. The scheduled RegistrationTask later drains that map, has the subclass
 * build the DTOs, sends them through the channel and stores the returned ids in
 * registeredMetadata. A second scheduled task reads and resets a failure counter and raises a
 * warning event when it was above zero. The disabled and reachedLimit flags are shared between
 * caller threads and the scheduler thread.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using ApplicationDiagnosticData = com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData;
	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.cache;
	using AgentCollectionHelper = com.alvirel.ee.agent.util.collection.AgentCollectionHelper;
	using NotificationSeverity = com.alvirel.ee.controller.api.constants.NotificationSeverity;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using IAgentScheduledFuture = com.alvirel.ee.util.spi.IAgentScheduledFuture;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
	using AgentEventData = com.alvirel.ee.events.AgentEventData;
	using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using ILogger = AlviRel.Log.ILogger;
	using ADDRegistrationInfo = com.alvirel.ee.dexter.reportservice.model.appdiagnostic.ADDRegistrationInfo;

	public abstract class AbstractADDRegistrar
	{
		/// <summary>
		/// Both periodic tasks are scheduled with fixed delay as soon as the base constructor runs,
		/// and they keep their futures in fields.
		/// </summary>
		protected internal AbstractADDRegistrar(@add.ADDRegistrationChannel registrationChannel, IEventGenerationService egs, ILogger logger, ILogger log4jLogger, int maxAllowedADDRegistrationRequests, int registrationTaskInitialDelayInSecs, int registrationTaskPeriodInSecs, int failureToRegisterLoggerTaskInitialDelayInSecs, int failureToRegisterLoggerTaskPeriodInSecs, int maxADDRegistrationLimitReachedEventEmitterTaskPeriodInSecs, IAgentSchedulerManager schedulerManager)
		{
			this.registrationChannel = registrationChannel;
			this.egs = egs;
			this.logger = logger;
			this.log4jLogger = log4jLogger;
			this.MAX_ADD_REGISTRATION_EVENT_INTERVAL = maxADDRegistrationLimitReachedEventEmitterTaskPeriodInSecs;
			this.maxAllowedADDRegistrationRequests = maxAllowedADDRegistrationRequests;
			// Instance field initializers run before this body, so
			// WARNING_MESSAGE_LIMITER_CAPACITY already holds 2000 here.
			warningMessageLimiter = new LRUCache<ADDRegistrationInfo, bool?>(WARNING_MESSAGE_LIMITER_CAPACITY / 2, WARNING_MESSAGE_LIMITER_CAPACITY, 0.75f);

			registrationTaskFuture = schedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(new RegistrationTask(this), registrationTaskInitialDelayInSecs, registrationTaskPeriodInSecs, AgentTimeUnit.SECONDS);

			failureToRegisterLoggerTaskFuture = schedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(new FailureToRegisterLoggerTask(this), failureToRegisterLoggerTaskInitialDelayInSecs, failureToRegisterLoggerTaskPeriodInSecs, AgentTimeUnit.SECONDS);
			 logger.Info($"Starting ADD Registrar with registration period [{registrationTaskPeriodInSecs}] secs");
		}

		/// <summary>
		/// Sub classes can override if they want a different size to be applied to warningMessageLimiter.
		/// But make sure the capacity is at least 5 times income number of add dumps.
		/// </summary>
		protected internal virtual int getWarningMessageCapacity()
		{
			return WARNING_MESSAGE_LIMITER_CAPACITY;
		}

		private class FailureToRegisterLoggerTask : IAgentRunnable
		{
			private readonly AbstractADDRegistrar outerInstance;

			public FailureToRegisterLoggerTask(AbstractADDRegistrar outerInstance)
			{
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// Copies and then zeroes the counter, so each period reports only what was counted
			/// since the previous run; when the count is zero nothing is logged or emitted.
			/// </summary>
			public virtual void run()
			{
				int toBeReportedFailures = outerInstance.failedToBeAddedToRegistrationQueueInLast5Mins;
				outerInstance.failedToBeAddedToRegistrationQueueInLast5Mins = 0;
				if (toBeReportedFailures > 0)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("In the last 5 mins [").Append(toBeReportedFailures).Append("] requests could not be registered due to hitting Async Task Registration Limit [").Append(outerInstance.maxAllowedADDRegistrationRequests).Append("]");
					string message = sb.ToString();
					AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.WARN, EventType.AGENT_EVENT, AgentCollectionHelper.emptyMap<string, string>(), message);
					outerInstance.egs.addApplicationEventIgnoreLimits(eventData);
					outerInstance.logger.Warn(message);
				}
			}
		}

		/// <summary>
		/// Per-run scratch buffers that only RegistrationTask uses; its finally block empties them
		/// after every run, including early returns.
		/// </summary>
		private readonly ADHashSet<ADDRegistrationInfo> toRegister = new ADHashSet<ADDRegistrationInfo>();
		private readonly System.Collections.Generic.IList<ApplicationDiagnosticData> addsToRegister = new List<ApplicationDiagnosticData>();

		private class RegistrationTask : IAgentRunnable
		{
			private readonly AbstractADDRegistrar outerInstance;

			public RegistrationTask(AbstractADDRegistrar outerInstance)
			{
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// Order per run: skip when disabled, re-raise the limit event when due, move pending
			/// entries into a batch, send the batch, then cache the ids the controller returns.
			/// </summary>
			public virtual void run()
			{
				try
				{
					// While disabled, pending entries stay queued and no limit event is raised.
					if (outerInstance.disabled)
					{
						return;
					}
					if (outerInstance.reachedLimit)
					{
						EventType? addRegistrationLimitEventType = outerInstance.getLimitReachedEventType();
						// The limit event is thrown again only when the internal generator reports
						// that the last event of this type is older than
						// MAX_ADD_REGISTRATION_EVENT_INTERVAL.
						if (outerInstance.egs.getInternalEventGenerator().lastEventTimedOut(addRegistrationLimitEventType, outerInstance.MAX_ADD_REGISTRATION_EVENT_INTERVAL))
						{
							outerInstance.egs.getInternalEventGenerator().throwCappedInternalEvent(addRegistrationLimitEventType, "ADD registration max limit of " + outerInstance.maxAllowedADDRegistrationRequests + " reached");
						}
					}

					if (outerInstance.pendingRegistration.isEmpty())
					{
						return;
					}

					// Each entry is removed as it is moved, so requests queued after getAllKeys
					// was read wait for the next run. A failed batch is not queued again here, but
					// because its keys never reach registeredMetadata, a later call to
					// getRegisteredIdOrQueueForRegistration queues them anew.
					foreach (string key in outerInstance.pendingRegistration.getAllKeys())
					{
						ADDRegistrationInfo addRegistrationInfo = outerInstance.pendingRegistration.remove(key);
						outerInstance.toRegister.add(addRegistrationInfo);
					}

					System.Collections.IEnumerator iter = outerInstance.toRegister.GetEnumerator();
					while (iter.MoveNext())
					{
						ADDRegistrationInfo addRegistrationInfo = (ADDRegistrationInfo) iter.Current;
						outerInstance.addsToRegister.Add(outerInstance.createApplicationDiagnosticData(outerInstance.registrationChannel, addRegistrationInfo.getUniqueKey(), addRegistrationInfo.getAddName(), addRegistrationInfo.getAddSummary(), addRegistrationInfo.getMetaInfoProperties()));
					}
					if (outerInstance.addsToRegister.Count > 0)
					{
						// The verified map is keyed by unique key, with the controller-assigned id
						// as the value, and those keys are what
						// getRegisteredIdOrQueueForRegistration looks up.
						ADMap<string, long?> registerdAddNamesToIdsMap = outerInstance.registrationChannel.registerWithController(outerInstance.addsToRegister, outerInstance.log4jLogger).getVerifiedRegisteredADDs();
						if (registerdAddNamesToIdsMap != null && registerdAddNamesToIdsMap.Count > 0)
						{
							outerInstance.logger.Info($"Registered ADDs [{registerdAddNamesToIdsMap}]");
							foreach (String registeredADDUniqueKey in registerdAddNamesToIdsMap.Keys)
							{
								// putIfAbsent keeps an id that is already cached for that key.
								outerInstance.registeredMetadata.putIfAbsent(registeredADDUniqueKey, registerdAddNamesToIdsMap.get(registeredADDUniqueKey));
							}
						}
						else
						{
							// A null or empty result means nothing from this batch is cached.
							outerInstance.logger.Error("Failed to register ADDs");
						}
					}
				}
				catch (Exception e)
				{
					// Any exception is logged here instead of leaving run.
					outerInstance.logger.Error(e, "Error occurred while registering ADDs - ");
				}
				finally
				{
					outerInstance.toRegister.clear();
					outerInstance.addsToRegister.Clear();
				}
			}
		}

		/// <summary>
		/// Unique key to registered id; stored as object and cast back to long? on read.
		/// </summary>
		private readonly ADConcurrentHashMap<string, object> registeredMetadata = new ADConcurrentHashMap<string, object>();
		/// <summary>
		/// Unique key to request awaiting the next RegistrationTask run; keying by unique key
		/// collapses repeated requests for the same ADD.
		/// </summary>
		private readonly ADConcurrentHashMap<string, ADDRegistrationInfo> pendingRegistration = new ADConcurrentHashMap<string, ADDRegistrationInfo>();

		private readonly int WARNING_MESSAGE_LIMITER_CAPACITY = 2000;

		protected internal @add.ADDRegistrationChannel registrationChannel;
		protected internal IEventGenerationService egs;
		protected internal ILogger logger;
		protected internal ILogger log4jLogger;
		private volatile bool disabled = false;

		protected internal int MAX_ADD_REGISTRATION_EVENT_INTERVAL;

		protected internal volatile int maxAllowedADDRegistrationRequests;
		/// <summary>
		/// Once set, this stays true until setMaxAllowedADDRegistrationRequests or onHotDisable
		/// resets it; unregisterId does not clear it.
		/// </summary>
		protected internal volatile bool reachedLimit;

		private IAgentScheduledFuture registrationTaskFuture;
		private IAgentScheduledFuture failureToRegisterLoggerTaskFuture;
		private volatile int failedToBeAddedToRegistrationQueueInLast5Mins = 0;

		/// <summary>
		/// Records the requests already warned about while over the limit, so only the first
		/// refusal per request logs at Warn and repeats log at Debug.
		/// </summary>
		internal LRUCache<ADDRegistrationInfo, bool?> warningMessageLimiter;

		protected internal abstract EventType? getLimitReachedEventType();

		protected internal abstract ApplicationDiagnosticData createApplicationDiagnosticData(@add.ADDRegistrationChannel registrationChannel, string uniqueKey, string addName, string addSummary, ADMap<string, string> metaInfoProperties);


		/// <summary>
		/// Returns the cached id, or null when the request is refused or only queued; a queued
		/// request has an id only after a later RegistrationTask run succeeds.
		/// </summary>
		public virtual long? getRegisteredIdOrQueueForRegistration(ADDRegistrationInfo addRegistrationInfo)
		{
			// A missing key reads as null, so HasValue is false.
			long? registeredId = (long?)registeredMetadata.get(addRegistrationInfo.getUniqueKey());
			bool debugEnabled = logger.IsDebugEnabled;

			if (registeredId.HasValue)
			{
				return registeredId;
			}
			if (reachedLimit)
			{
				bool firstWarning = !warningMessageLimiter.containsKey(addRegistrationInfo);
				string logMessage = null;
				// The message is built only when it will be logged at Warn or Debug.
				if (firstWarning || debugEnabled)
				{
					logMessage = (new StringBuilder(64)).Append("Over limit of [").Append(maxAllowedADDRegistrationRequests).Append("].  ").Append(addRegistrationInfo.getUniqueKey()).Append(" ADD will not be registered").ToString();
				}
				if (firstWarning)
				{
					logger.Warn(logMessage);
					warningMessageLimiter.put(addRegistrationInfo, true);
				}
				else if (debugEnabled)
				{
					logger.Debug(logMessage);
				}
				return null;
			}

			// Pending and registered entries together count against the cap. With a limit of 100,
			// 60 pending plus 39 registered makes 99, so the request is queued; at 61 plus 39 the
			// sum is 100, which is not below 100, so the else branch runs. A key that is already
			// pending still passes through putIfAbsent unchanged.
			if (pendingRegistration.fastApproximateSize() + registeredMetadata.fastApproximateSize() < maxAllowedADDRegistrationRequests)
			{
				pendingRegistration.putIfAbsent(addRegistrationInfo.getUniqueKey(), addRegistrationInfo);
			}
			else
			{
				// The request that trips the limit is itself not queued.
				reachedLimit = true;
				string logMessage = (new StringBuilder(64)).Append("Limit of [").Append(maxAllowedADDRegistrationRequests).Append("] reached.  ").Append(addRegistrationInfo.getUniqueKey()).Append(" ADD will not be registered").ToString();
				logger.Warn(logMessage);
			}

			return null;
		}

		public virtual void unregisterId(ADDRegistrationInfo addRegistrationInfo)
		{
			if (addRegistrationInfo != null)
			{
				// Frees a slot in the cap count, but a later lookup for this key queues it for
				// registration again.
				registeredMetadata.remove(addRegistrationInfo.getUniqueKey());
			}
		}

		public virtual void onHotDisable()
		{
			// Sets the disabled flag before clearing, so later task runs skip work; the cleared
			// caches and limit state mean that after onHotEnable every ADD is queued and
			// registered from scratch.
			disable();
			registrationChannel.hotDisable();
			registeredMetadata.clear();
			pendingRegistration.clear();
			reachedLimit = false;
			warningMessageLimiter.clear();
		}

		public virtual void onHotEnable()
		{
			enable();
		}

		public virtual void disable()
		{
			disabled = true;
		}

		public virtual void enable()
		{
			disabled = false;
		}

		public virtual void setMaxAllowedADDRegistrationRequests(int maxAllowedADDRegistrationRequests)
		{
			this.maxAllowedADDRegistrationRequests = maxAllowedADDRegistrationRequests;
			// Clearing the flag lets the next request re-check the sum against the new cap;
			// warningMessageLimiter is kept, so requests already warned about log only at Debug.
			reachedLimit = false;
			logger.Info($"Setting limit maxAllowedADDRegistrationRequests = {maxAllowedADDRegistrationRequests}");
		}

		public virtual bool isReachedLimit()
		{
			return reachedLimit;
		}
	}

}
