using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using ILogger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation
{
	
    /// <summary>
    /// Keeps the map from async task metadata to controller registered ids, queues unknown metadata
    /// for background registration, and caps the total number of registrations.
    /// </summary>
    public class AsyncCorrelationADDRepository : IServiceConfigListener
	{
		private static readonly ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.async.AsyncCorrelationADDRepository");
		/// <summary>
		/// A separate logger for throttling, otherwise we just end up throttling regular warns and errors
		/// </summary>

		private static readonly ILogger throttlingLogger = AlviRel.Log.LogManager.CreateRateLimitLogger(logger, 10, 60 * 1000);

		/// <summary>
		/// Registration runs with a fixed delay of 10 seconds between runs, so pending metadata
		/// waits at most about one interval plus the run time.
		/// </summary>
		private static readonly int ADD_REGISTRATION_INTERVAL_IN_SEC = 10;

		//5mins
		private static readonly int ADD_REG_FAILURE_REPORT_INTERVAL_IN_SEC = 5 * 60;

		//15mins
		private static readonly int MAX_ADD_REGISTRATION_EVENT_INTERVAL = 900000;
		/// <summary>
		/// With the default of 500, once 500 metadata keys are registered every new key is refused
		/// and counted as a failure.
		/// </summary>
		private static readonly int DEFAULT_MAX_ADD_REGISTRATIONS = 500;
		private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add.ADDRegistrationChannel registrationChannel;
		private readonly com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService eventService;
		private readonly com.alvirel.ee.util.spi.IAgentScheduledExecutorService agentGlobalScheduler;
		private volatile bool disabled;

		//state around metadata, a placeholder for the entries we have gotten from the controller
		/// <summary>
		/// This are the metadatas that have already been registered we maintain a map of key to registered id value</summary>
		private readonly com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.util.javalang.ADLong> registeredMetadata = new com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.util.javalang.ADLong>(1);

		//This is where all the metadata objects are dumped when they are waiting to register (NETPE-105085)
		/// <summary>
		/// There may be metadata that is waiting registration. We just maintain a set of the metadata, and do the check
		/// for existence sync (lightweight as we just hit upon an concurrent hashmap)
		/// This concurrent set is a container of all the metadata that is known but do NOT have a registered id yet.
		/// This will be drained by the registration task and then replaced with a new container. The assumption is that someone downstream of the registration task uses
		/// the metadatas, potentially provoking some more pendingRegistration metadatas. If we try and put this new additions in the same container we just drained via
		/// and iterator, we will get into a https://docs.oracle.com/javase/8/docs/api/java/util/ConcurrentModificationException.html</summary>
		private volatile com.alvirel.ee.util.csspecific.collections.ADConcurrentSet<string> pendingRegistration = new com.alvirel.ee.util.csspecific.collections.ADConcurrentSet<string>();
		private volatile com.alvirel.ee.util.spi.IAgentScheduledFuture registrationTaskFuture;
		private volatile com.alvirel.ee.util.spi.IAgentScheduledFuture loggerFailureTaskFuture;
		/// <summary>
		/// This is the maximum number of allowed registrations allowed per controller account as indicated by the config payload.
		/// By default this will have a value of <seealso cref="DEFAULT_MAX_ADD_REGISTRATIONS"/> unless explicitly set
		/// eg. via CLI.
		/// This feature is put in place as a breaker circuit so that async operations do not end up bomb the java agent with ADD
		/// registration requests which overwhelm agent resources (CPU/Heap) and also get dropped downstream at the controller. </summary>
		private volatile int maxAllowedAsyncTaskRegistrationRequests = DEFAULT_MAX_ADD_REGISTRATIONS;
		/// <summary>
		/// The number of registrations the agent by the convention of sequential increment will be doing. So if an account
		/// is able to register 8 different async task add registrations, then the agent will expect 9th onwards to not be
		/// registered by the controller. This will be set immediately (ie before the controller does it) so that there is
		/// no lag on agent side whereby many registration requests are made before controller "freezes" registrations.
		/// Please note this feature is similar to early warning but not exactly the same. The underlying theory assumes that
		/// the tasks that are consuming the metadata (eg ExecutorTxDelegate<???>) and the WRAP_ASYNC thread that
		/// actually requests these metadata operate in tandem. In the case of developers writing code such that tasks that are
		/// not fanned out do large processing the WRAP_ASYNC task could be placing burden on the application.
		/// </summary>
		private volatile bool reachedLimit = false;
		/// <summary>
		/// The background reporter tasks if any change in the configuration of max allowed tasks is changed via ETI.
		/// The reasoning is that there may be tasks that failed to get added to the registration queue and hence not registered for upload.
		/// </summary>
		private volatile bool limitChangedInLast5Mins = false;
		/// <summary>
		/// The async reporter that keeps track of metadatas that have failed to be registered and hence could not be uploaded.
		/// This will happen when by the time the background registration thread runs , the maxAllowedAsyncTaskRegistrationRequests
		/// has been hit. Most likely a customer error, but is a situation we need to report once every 5 minutes or so. We will
		/// continue to do that until the issue gets resolved.
		/// </summary>
		private volatile int failedToBeAddedToRegistrationQueueInLast5Mins = 0;
		/// <summary>
		/// Registering as a config listener before scheduling means controller pushed thread tasks
		/// can fill registeredMetadata from the start.
		/// </summary>
		public AsyncCorrelationADDRepository(IConfigManager configManager,
				                             IAgentSchedulerManager agentSchedulerManager, com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler eventHandler,
		                                     IConfigurationChannel configChannel,
		                                     ADDRegistrationChannel addRegistrationChannel)
		{
			agentGlobalScheduler = agentSchedulerManager.getAgentGlobalScheduler();
			registrationChannel = addRegistrationChannel;
			//Lets record the registrations performed on the controller withiin the event service
			eventService = eventHandler.getEventService();
			configManager.registerConfigDataChangeListener(typeof (AsyncCorrelationADDRepository).Name, this);
			scheduleThreads();
		}

		/// <summary>
		/// Synchronized so that concurrent enable and construction cannot schedule the same task
		/// twice; a non-null future means the task is already running.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void scheduleThreads()
		{

			if (registrationTaskFuture == null)
			{
				registrationTaskFuture = agentGlobalScheduler.scheduleWithFixedDelay(new RegistrationTask(this), ADD_REGISTRATION_INTERVAL_IN_SEC, ADD_REGISTRATION_INTERVAL_IN_SEC, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);
				logger.Info($"Started ADD registration thread to run every [" + ADD_REGISTRATION_INTERVAL_IN_SEC + "] seconds");
				logger.Info($"Max ADD registrations allowed [{maxAllowedAsyncTaskRegistrationRequests}]");
			}
			else
			{
				logger.Info("ADD registration thread already running");
			}
			if (loggerFailureTaskFuture == null)
			{
				loggerFailureTaskFuture = agentGlobalScheduler.scheduleWithFixedDelay(new FailureToRegisterLoggerTask(this), ADD_REG_FAILURE_REPORT_INTERVAL_IN_SEC, ADD_REG_FAILURE_REPORT_INTERVAL_IN_SEC, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);
				// The interval is 300 seconds, logged as 5 minutes.
				logger.Info($"Reporting ADD registration failures every [" + (ADD_REG_FAILURE_REPORT_INTERVAL_IN_SEC / 60) + "] minutes");
			}
			else
			{
				logger.Info("ADD registration failure thread already running");
			}
		}

		/// <summary>
		/// Cancels both tasks and nulls their futures so a later scheduleThreads starts them again.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void cancelThreads()
		{
			if (registrationTaskFuture != null)
			{
				registrationTaskFuture.cancel(true);
				registrationTaskFuture = null;
			}
			if (loggerFailureTaskFuture != null)
			{
				loggerFailureTaskFuture.cancel(true);
				loggerFailureTaskFuture = null;
			}
		}
		/// <summary>
		/// Every 5 minutes, reports how many metadata keys were refused since the last run as a
		/// warning event and log line.
		/// </summary>
		private sealed class FailureToRegisterLoggerTask : IAgentRunnable
		{
			private readonly AsyncCorrelationADDRepository asyncCorrelationADDRepository;

			public FailureToRegisterLoggerTask(AsyncCorrelationADDRepository asyncCorrelationADDRepository)
			{
				this.asyncCorrelationADDRepository = asyncCorrelationADDRepository;
			}

			public void run()
			{
				// The read and the reset are not atomic, so a refusal counted between them is lost
				// rather than reported twice.
				int failureCount = asyncCorrelationADDRepository.failedToBeAddedToRegistrationQueueInLast5Mins;
				//1. Reset to 0 for next round
				asyncCorrelationADDRepository.failedToBeAddedToRegistrationQueueInLast5Mins = 0;
				if (failureCount > 0)
				{
					StringBuilder warnMessageBuilder = new StringBuilder();
					warnMessageBuilder.Append("In the last 5 mins [").Append(failureCount).Append("] requests could not be registered due to hitting Async Task Registration Limit [").Append(asyncCorrelationADDRepository.maxAllowedAsyncTaskRegistrationRequests).Append("].");
					if (asyncCorrelationADDRepository.limitChangedInLast5Mins)
					{
						warnMessageBuilder.Append(" Please note that limit has been changed in the last 5 minutes, and requests may have failed ").Append(" to register prior the limit change.");
					}
					string warnMessage = warnMessageBuilder.ToString();
					AgentEventData warnAppEvent = new AgentEventData(ClockUtils.getCurrentTime(), com.alvirel.ee.controller.api.constants.NotificationSeverity.WARN, EventType.AGENT_EVENT, com.alvirel.ee.util.collections.CollectionHelper.emptySerializableMap<string, string>(), warnMessage);
					//Just bypass the limits here, we really do want this event recorded
					TransactionMonitoringService.getTransactionMonitor().getEventService().addApplicationEventIgnoreLimits(warnAppEvent);
					logger.Warn(warnMessage);
				}
				//2. Maintenance : this may or may not be needed, as the limit change events may be large and we do not want them hanging around.
				asyncCorrelationADDRepository.limitChangedInLast5Mins = false;
			}
		}

		/// <summary>
		/// The registration task is an agent runnable thread which will periodically invoke registration with the controller by way of using
		/// a registration channel. The Runnable keeps running till cancelled, but will usually receive updated configuration data from the controller
		/// as these run periodically as a response to the registration requests that the agent makes in its own run loop.
		/// </summary>
		internal sealed class RegistrationTask : IAgentRunnable
		{
			private readonly AsyncCorrelationADDRepository asyncCorrelationADDRepository;

			public RegistrationTask(AsyncCorrelationADDRepository asyncCorrelationADDRepository)
			{
				this.asyncCorrelationADDRepository = asyncCorrelationADDRepository;
			}

			public void run()
			{
				try
				{
					// Checked on each run because a hot disable can race with a run that has
					// already been scheduled.
					if (asyncCorrelationADDRepository.disabled)
					{
						//whoops, we just got disabled
						return;
					}
					// The container is swapped rather than drained in place, so callers adding
					// during the drain go into the new set and are picked up next run.
					if (!asyncCorrelationADDRepository.pendingRegistration.isEmpty())
					{
		/// <summary>
						/// Pause the addition of new entries to the pendingRegistration. We will quickly drain the pending registration entries and create an ADDRegistrationRequest</summary>
						ADConcurrentSet<string> candidates = asyncCorrelationADDRepository.pendingRegistration;
		//Now replace with a new container, that is all that we need to do. The only thing keeping the old container (i.e candidates) from every
		//being garbage collected is the iterator, which does terminate after the drain is done. We can then move the whole thing to a IO operation.
		//A race condition between here (where we obtain the container reference and replace it with a new container) and the drain operation where
		//another thread may try and add items to the pendingRegistration queue with the new container is perfectly OK, as the queue will begin to
		//drain again the next run.
						asyncCorrelationADDRepository.pendingRegistration = new ADConcurrentSet<string>();
						IList<ApplicationDiagnosticData> addsToRegister = createRegistrationList(candidates);
						if (addsToRegister.Count > 0)
						{
							registerNewItems(addsToRegister);
						}
					}
					// Runs even when nothing was pending, so the limit event keeps being raised
					// while the limit stays hit.
					if (asyncCorrelationADDRepository.reachedLimit)
					{
						EventType? type = EventType.AGENT_ASYNC_ADD_REG_LIMIT_REACHED;
						var iInternalEventGenerator = asyncCorrelationADDRepository.eventService.getInternalEventGenerator();
						// Limits the limit reached event to one per 900000 ms, which is 15
						// minutes.
						if (iInternalEventGenerator.lastEventTimedOut(type, MAX_ADD_REGISTRATION_EVENT_INTERVAL))
						{
							iInternalEventGenerator.throwCappedInternalEvent(type, "Async ADD registration max limit of " + asyncCorrelationADDRepository.maxAllowedAsyncTaskRegistrationRequests + " reached");
						}
					}
				}
				catch (Exception t)
				{
					logger.Error(t, "Error occurred while registering async thread execution metadata - ");
				}
			}

			/// <summary>
			/// Creates a registration list out of the candidates provided (taken from the pending registration eventually)
			/// It also enforces the limits imposed on max ADD registration. Please note that this is not a direct enforcement of the ADD registration
			/// request, as there are registrations that may be in flight, while there may also be registrations that are being dropped downstream by virtue
			/// of the existing limits.
			/// </summary>
			/// <param name="candidates"> the candidates which are pending registration

			/// </param>
			/// <returns> the ADDs that are to be submitted for registration to the controller. This could be less than the size of candidates
			/// in the event we hit the registration limit. </returns>
			private IList<ApplicationDiagnosticData> createRegistrationList(ADConcurrentSet<string> candidates)
			{
				List<ApplicationDiagnosticData> addsToRegister = new List<ApplicationDiagnosticData>();
				// Quota counts only confirmed registrations; for example, with a limit of 500 and
				// 480 registered, at most 20 candidates are sent this run, and in-flight ones are
				// not counted.
				int remainingRequestQuota = asyncCorrelationADDRepository.maxAllowedAsyncTaskRegistrationRequests - asyncCorrelationADDRepository.registeredMetadata.Count;
				if (remainingRequestQuota <= 0)
				{
		/// <summary>
					/// No remaining requests, then we need to set the reachedLimit flag to signal the run loop that we need to generate events/limit breaches. The
					/// reason this occurs here is that we drain the pendingRegistration at the top of the run loop, meaning that we are going to keep forgetting
					/// any mention of pendingRegistration by the time we make it back to the top. This ensures we capture the registration rejections, which is going to
					/// dictate our stat collection/events generated. This means that if we get a value later which contradicts the registeredRequests
					/// (aka the limit has changed the account), then we just reset reachedLimit to false for next round.
					/// </summary>
					asyncCorrelationADDRepository.reachedLimit = true;
				}
				ADIterator<string> candidateADDIterator = candidates.itemsIterator();
				while (candidateADDIterator.hasNext())
				{
					string candidate = candidateADDIterator.next();
					// A key may have been registered through serviceConfigChanged after it was
					// queued; it is skipped and uses no quota.
					if (asyncCorrelationADDRepository.registeredMetadata.containsKey(candidate))
					{
		//already registered, unlikely but it is a possibility
						continue;
					}
					if (remainingRequestQuota > 0)
					{
						remainingRequestQuota--;
						addsToRegister.Add(ADDs.createAppDiagnosticData(candidate, candidate, candidate, com.alvirel.ee.controller.api.constants.ApplicationDiagnosticDataType.THREAD_TASK));
					}
					else
					{
						// Candidates past the quota are dropped, not requeued; they come back only
						// if a caller asks for them again.
						asyncCorrelationADDRepository.refuseRegistration(candidate);
					}
				}
				return addsToRegister;
			}

			private void registerNewItems(IList<ApplicationDiagnosticData> addsToRegister)
			{
				// A null or empty verified map is logged as a failure, and those keys are not
				// requeued.
				ADMap<string, long?> metadataToRegisteredIdMap = asyncCorrelationADDRepository.registerWithController(addsToRegister).getVerifiedRegisteredADDs();
				if (metadataToRegisteredIdMap != null && metadataToRegisteredIdMap.Count != 0)
				{
					logger.Info($"Registered ADDs [{metadataToRegisteredIdMap}]");
					foreach (string key in metadataToRegisteredIdMap.Keys)
					{
						ADLong adLong = new ADLong(metadataToRegisteredIdMap.get(key));
						// putIfAbsent keeps an id that was already stored by serviceConfigChanged
						// rather than overwriting it.
						asyncCorrelationADDRepository.registeredMetadata.putIfAbsent(key, adLong);
					}
				}
				else
				{
					logger.Error("Failed to register ADDs");
				}
			}
		}

		/// <summary>
		/// Sets the maximum ADD registration allowed. This is currently not controller driven, and will come in from the application configuration in "max-async-task-registration-requests-allowed"
		/// It exists in case other linked issues exist (eg for NETPE-105085, we need to break the circuit of the application if applicable).
		/// </summary>
		/// <param name="maxAllowedAsyncTaskRegistrationRequests"> </param>
		public virtual void setMaxAllowedAsyncTaskRegistrationRequests(int maxAllowedAsyncTaskRegistrationRequests)
		{
			this.maxAllowedAsyncTaskRegistrationRequests = maxAllowedAsyncTaskRegistrationRequests;
		/// <summary>
			/// If we arrive here , we need to reset the reached limit to false as the recipient may require more ADD registrations. In the event that the
			/// controller still does not support more than this, we end up hitting this limit quite quickly, and then subsequent background registrations
			/// trigger the flag again. Simple and elegant.
			/// </summary>
			reachedLimit = false;
			limitChangedInLast5Mins = true;
			logger.Info("Setting max-async-task-registration-requests-allowed = " + maxAllowedAsyncTaskRegistrationRequests);
		}

		public virtual int getMaxAllowedAsyncTaskRegistrationRequests()
		{
			return maxAllowedAsyncTaskRegistrationRequests;
		}

		/// <summary>
		/// Returns the registered id, or null when the key is not registered yet. In that case the
		/// key is either queued or, once the limit is hit, refused and counted.
		/// </summary>
		public virtual long? getRegisteredIdOrQueueForRegistration(string metadata)
		{

		/// <summary>
			/// Check the simple case of whether it (ie the metadata) has already been registered, only string comparison on the map.
			/// Basic Impact : This operation is light weight.
			/// </summary>
			ADLong registeredId = registeredMetadata.get(metadata);
			if (registeredId == null)
			{
		//reached max add registration, hence the id is not going to be registered
				if (reachedLimit)
				{
					refuseRegistration(metadata);
				}
				else
				{
					//okay, so its not registered, and we can queue it for background task registration. This set is drained on the registration task
					/// lets not hold onto the thread any longer as we can register it a later point in
		//time
					pendingRegistration.add(metadata);
				}
			}
			return registeredId == null ? null : registeredId.get();
		}

		private void refuseRegistration(string metadata)
		{
			// Goes through the rate limited logger, which allows 10 messages per 60000 ms, so a
			// flood of refusals does not swamp the regular log.
			throttlingLogger.Warn($"Dropping async task [" + metadata + "] from registration due to hitting limit [" + maxAllowedAsyncTaskRegistrationRequests + "]");
			// A plain increment on a volatile field is not atomic, so concurrent refusals can
			// undercount.
			failedToBeAddedToRegistrationQueueInLast5Mins++;
		}

		/// <summary>
		/// Sets disabled first so an in-flight registration run returns early, then drops all known
		/// and pending metadata; after a re-enable everything is registered again.
		/// </summary>
		public virtual void onHotDisable()
		{
			disabled = true;
			cancelThreads();
			registrationChannel.hotDisable();
			registeredMetadata.clear();
			pendingRegistration.clear();
			reachedLimit = false;
		}

		public virtual void onHotEnable()
		{
			disabled = false;
			scheduleThreads();
		}

		public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
		{
			//ask to fetch all updated serviceConfig 
			if (appAgentConfigRequest.isFullConfigUpdateRequested())
			{
				// -1 asks the controller for the full configuration rather than only the changes
				// since the last timestamp.
				appAgentConfigRequest.setApplicationConfigTimestamp(-1);
			}
			else
			{
				appAgentConfigRequest.setApplicationConfigTimestamp(configTimeStamp);
			}
		}

		private long configTimeStamp = -1;

		public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
		{
			ICollection<ApplicationDiagnosticData> threadTasks = serviceConfigData.getThreadTasks();

			//since serviceConfig data could be null if there were no task definitions changed or newly added
			if (threadTasks != null)
			{
				foreach (ApplicationDiagnosticData task in threadTasks)
				{
					// Only THREAD_TASK entries with a positive id are stored; all other entries
					// are taken as refused by the controller because of its limit.
					if (task.getDiagnosticType().GetValueOrDefault() == ApplicationDiagnosticDataType.THREAD_TASK && task.getId() > 0)
					{
						registeredMetadata.putIfAbsent(task.getKey(), new ADLong(task.getId()));
					}
					else
					{
						logger.Warn($"Async ADD " + task.getKey() + " did not register with controller due to hitting limit.");
					}
				}
			}

			// The timestamp is stored even when no thread tasks came back, so the next request
			// asks only for changes after it.
			configTimeStamp = serviceConfigData.getApplicationConfigTimestamp();
		}

		//This is to facilitate actual tests that fake out the channel
		protected internal virtual ADDRegistrationResponse registerWithController(IList<ApplicationDiagnosticData> addsToRegister)
		{
			return registrationChannel.registerWithController(addsToRegister, logger);
		}

	}
}
