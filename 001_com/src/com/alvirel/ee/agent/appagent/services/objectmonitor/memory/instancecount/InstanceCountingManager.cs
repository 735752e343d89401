/*
 * Runs object instance counting. It creates a counter through the injected factory, enables it,
 * and schedules a repeating task on the agent's global scheduler that passes each counted
 * InstanceInfo to the object registry. The public initialize stores the event service, which
 * sendEvent then uses directly for every status message, and it sets up counting only when
 * instance monitoring is on in the service config. The initialized flag guards start, stop and
 * disable, and the volatile disabled flag makes the scheduled task skip its work after a hot
 * disable. The tracked classes reach the counter through configure, either from MemoryConfigCache
 * or from instance tracker configurations.
 */
using System;

using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

using System.Linq;

using com.alvirel.ee.agent.appagent.services.objectmonitor.config.boot;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.events;
using com.alvirel.ee.agent.appagent.services.objectmonitor.config;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.system;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.memory;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
	public class InstanceCountingManager 
	{
		/// <summary>
		/// Both defaults are 60 seconds, so unless they are changed the first count runs a minute
		/// after start and then once a minute.
		/// </summary>
		private const int DEFAULT_INSTANCE_COUNTING_TASK_INTERVAL_IN_SECS = 60;
		private const int DEFAULT_INSTANCE_COUNTING_TASK_INITIAL_DELAY_IN_SECS = 60;
		
		private static readonly ILogger logger = new LazyLogger("com.alvirel.objectmonitor.InstanceCountingManager");

		private int instanceCountingTaskIntervalInSecs = DEFAULT_INSTANCE_COUNTING_TASK_INTERVAL_IN_SECS;
		private int instanceCountingTaskInitialDelayInSecs = DEFAULT_INSTANCE_COUNTING_TASK_INITIAL_DELAY_IN_SECS;

		private readonly ObjectRegistry objRegistry;
		private readonly IAgentScheduledExecutorService scheduler;
		private readonly InstanceCounterFactory instanceCounterFactory;
		private readonly InstanceCountingManagerHelper instanceCountingManagerHelper;
		/// <summary>
		/// Null until the private initialize gets one from the factory. The scheduled task uses it
		/// without a null check and relies on start having run only after a successful
		/// initialization.
		/// </summary>
		private IInstanceCounter instanceCounter;
		private bool initialized;
		/// <summary>
		/// Handle of the repeating task; null means nothing is scheduled, and start uses that to
		/// avoid scheduling a second copy.
		/// </summary>
		private IAgentScheduledFuture future;
		private volatile bool disabled;
		private IEventGenerationService eventService;

		public InstanceCountingManager(IAgentSchedulerManager schedulerManager,ObjectRegistry objRegistry,
			InstanceCounterFactory instanceCounterFactory,InstanceCountingManagerHelper instanceCountingManagerHelper)
		{
			this.objRegistry = objRegistry;
			this.scheduler = schedulerManager.getAgentGlobalScheduler();
			this.instanceCounterFactory = instanceCounterFactory;
			this.instanceCountingManagerHelper = instanceCountingManagerHelper;
		}

		public virtual void initialize(IEventGenerationService eventService)
		{
			this.eventService = eventService;
			// The event service is stored even when monitoring is off, so a later hotEnable or
			// enable can still send status events.
			if (ObjectMonitoringServiceConfig.isInstanceMonitoringEnabled())
			{
				if (initialize())
				{
					enable();
				}
			}
		}

		private bool initialize()
		{
			logger.Info("######### Initializing Instance Tracking ##############");
			//check to see if we really want to attach to java 9
			if (this.instanceCountingManagerHelper.defineJava9AttachProperties(logger))
			{
				this.instanceCounter = this.instanceCounterFactory.createInstanceCounter(this, eventService,logger);
				// A null counter returns false at once: no warning or event is sent, and
				// initialized keeps its value.
				if (instanceCounter == null)
				{
					return false;
				}
				initialized = instanceCounter.init();
			}

			// Reached with initialized false when the helper declines or when init fails; both
			// cases log one warning and send one event.
			if (!initialized)
			{
				string msg = "Object instance counting could not be initialized.";
				logger.Warn(msg);
				sendEvent(eventService, msg);
				return false;
			}


			// The default configuration applies until enable or applyInstanceTrackerConfiguration
			// passes the tracked class set.
			instanceCounter.configure(InstanceCounterConfig.DEFAULT_CONFIG);

			return true;
		}

		public virtual void setJMapHistoOption(string jmapHistoOption)
		{
			// Only a JMapHistoInstanceCounter accepts this option; for any other counter, or for
			// none, the call does nothing.
			if (instanceCounter is JMapHistoInstanceCounter)
			{
				((JMapHistoInstanceCounter) instanceCounter).setJMapHistoOption(jmapHistoOption);
			}
		}

		public virtual void hotDisable()
		{
			disable();
		}

		public virtual void hotEnable()
		{
			disabled = false;
			// The flag is cleared even when monitoring is off in the config, and the scheduled
			// task's own config check then keeps it idle.
			if (ObjectMonitoringServiceConfig.isInstanceMonitoringEnabled())
			{
				enable();
			}
		}

		public virtual void disable()
		{
			// Before a successful initialization, disabled is left unchanged and no event is sent.
			if (!initialized)
			{
				return;
			}
			disabled = true;
			stop();
			//reset the object registry coz we don't want anything from the old lot
			objRegistry.flushInstanceTypes();
			string msg = "Instance Tracking is [disabled]";
			logger.Info(msg);
			sendEvent(eventService, msg);
		}

		public virtual void enable()
		{
			disabled = false;
			// Because of the short circuit, initialize is tried only while not yet initialized, so
			// each enable retries an earlier failed attempt.
			if (!initialized && !initialize())
			{
				return;
			}
			start();
			// The configuration is applied again even when the counter refused to enable in start.
			if (instanceCounter != null)
			{
				//pickup new instrumented methods
				//Anyway we need it for re-configuration
				ADHashSet<string> classesToTrack = MemoryConfigCache.getCurrentInstanceTrackingClasses();
				instanceCounter.configure(new InstanceCounterConfig(classesToTrack));
			}
		}

		public virtual void start()
		{
			if (!initialized)
			{
				string msgg = "Object instance counting could not be started as it failed to initialize.";
				logger.Warn(msgg);
				sendEvent(eventService, msgg);
				return;
			}
			// If the counter refuses, nothing is scheduled and no event or warning is sent.
			if (instanceCounter.enable())
			{
				if (future == null)
				{
					// The delay and the interval are read here, so a new interval takes effect
					// only after a reschedule, which updateInstanceCountingTaskInterval does
					// through stop and start.
					future = scheduler.scheduleAtFixedRate(new InstanceCounterTask(this), instanceCountingTaskInitialDelayInSecs, instanceCountingTaskIntervalInSecs, AgentTimeUnit.SECONDS);
				}

				string msg = "Instance Tracking is [enabled]";
				logger.Info(msg);
				sendEvent(eventService, msg);
			}
		}

		public virtual void stop()
		{
			if (!initialized)
			{
				return;
			}
			if (future != null)
			{
				future.cancel(false);
				future = null;
			}
			instanceCounter.disable();
		}


		public virtual void applyInstanceTrackerConfiguration(InstanceTrackerConfiguration[] instanceTrackerConfigs)
		{
			// Every tracker adds its id to the id set and to MemoryConfigCache, but only enabled
			// trackers add their class. For example, three trackers, one of them disabled, give
			// three ids and at most two classes, because duplicate class names collapse in the
			// set.
			ADHashSet<string> instanceTrackingClassesFromTC = new ADHashSet<string>(instanceTrackerConfigs.Length);
			ADHashSet<long?> instanceTrackerIDsFromTC = new ADHashSet<long?>();
			for (int i = 0; i < instanceTrackerConfigs.Length; ++i)
			{
				InstanceTrackerConfiguration instanceTrackerConfig = instanceTrackerConfigs[i];
				instanceTrackerIDsFromTC.add(instanceTrackerConfig.getId());
				POJOMethodDefinition mdef = instanceTrackerConfig.getPojoClass().getPojoMethod();
				if (instanceTrackerConfig.isEnabled())
				{
					instanceTrackingClassesFromTC.add(mdef.getClassName());
				}

				MemoryConfigCache.addConfigInfo(new ConfigurationInfo(instanceTrackerConfig.getId(),instanceTrackerConfig.isEnabled(), instanceTrackerConfig.isEnabled(), ConfigurationInfo.Type.INSTANCE_TRACKING), mdef.getClassName());
			}
			MemoryConfigCache.updateConfigCache(instanceTrackerIDsFromTC, ConfigurationInfo.Type.INSTANCE_TRACKING);
			
			//following is just for the initial UI changes we want activation information be pushed to UI
			ADMap<string, string> instanceState = new ADHashMap<string, string>(1);
			instanceState.put("SUB_TYPE", "CUSTOM");
			foreach (string instanceField in instanceTrackingClassesFromTC)
			{
				objRegistry.reportInstanceCount(new InstanceInfo(JMapHistoInstanceCounter.getExternalName(instanceField), instanceState, 0, 0));
			}
		   // The registry reports above are made even when no counter exists yet; only the
		   // reconfiguration needs a counter.
		   if (instanceCounter != null)
			{
				instanceCounter.configure(new InstanceCounterConfig(instanceTrackingClassesFromTC));
			}
		}

		public virtual void updateInstanceCountingTaskInterval(int interval)
		{
			// The interval is stored first, so when counting is not running it is picked up by the
			// next start.
			instanceCountingTaskIntervalInSecs = interval;
			if (!initialized || disabled)
			{
				return;
			}
			stop();
			start();
		}
		public virtual void sendEvent(IEventGenerationService eventService, string msg)
		{
			// Every message, including the task's error message, is sent with INFO severity and
			// the MEMORY type.
			AgentEventData eventdata = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.MEMORY, CollectionHelper.emptySerializableMap<string, string>(), msg);
			eventdata.setSubType("Object Instance Tracking");
			eventService.addApplicationEventIgnoreLimits(eventdata);
		}

		public virtual int getInstanceCountingTaskIntervalInSecs()
		{
			return instanceCountingTaskIntervalInSecs;
		}

		public virtual void setInstanceCountingTaskInitialDelayInSecs(int instanceCountingTaskInitialDelayInSecs)
		{
			this.instanceCountingTaskInitialDelayInSecs = instanceCountingTaskInitialDelayInSecs;
		}

		public virtual int getInstanceCountingTaskInitialDelayInSecs()
		{
			return instanceCountingTaskInitialDelayInSecs;
		}

		public virtual bool isDisabled()
		{
			return disabled;
		}


		/// <summary>
		/// Scheduled by start. It reads the manager's private fields directly, as a nested class is
		/// allowed to do.
		/// </summary>
		private class InstanceCounterTask : IAgentRunnable
		{
			private readonly InstanceCountingManager manager;

			public InstanceCounterTask(InstanceCountingManager manager)
			{
				this.manager = manager;
			}

			public virtual void run()
			{
				// Checked on every tick, so a hot disable or a config change stops the counting at
				// the next run even though the schedule is still active.
				if (manager.isDisabled() || !ObjectMonitoringServiceConfig.isInstanceMonitoringEnabled())
				{
					return;
				}

				try
				{
					foreach (InstanceInfo info in manager.instanceCounter.run())
					{
						manager.objRegistry.reportInstanceCount(info);
					}
				}
				catch (Exception)
				{
                    // Any exception from the counter or the registry leads to manager.stop, which
                    // cancels this schedule. disabled is not set, so a later enable or start can
                    // restart counting.
                    string msg = "Exception Occured: Instance Tracking is [disabled]";
                    logger.Error(msg);
                    manager.sendEvent(manager.eventService, msg);
					manager.stop();
				}
			}
		}
	}
}
