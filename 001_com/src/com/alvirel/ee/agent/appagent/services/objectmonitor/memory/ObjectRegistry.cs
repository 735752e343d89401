/*
 * Records objects whose size is monitored and classes whose instances are counted, and drives the
 * periodic reporting of both. monitorSize and reportInstanceCount only store entries under one
 * lock. A fixed-rate task on the global scheduler calls monitor, which first registers keys that
 * have no id yet with the controller through the ADD registration channel. It then copies the
 * id-keyed maps and reports deep sizes, collection counts, instance counts and shallow sizes
 * outside the lock. Only entries that have received an id are reported. The enabled flag governs
 * both recording and the scheduled task, and the setters change the limits or reschedule.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.objectmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.memory.calc;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.collections;
using ADDRegistrationChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
	/// <summary>
	/// The objects whose size is monitored and the classes whose instances are counted, each known
	/// to the controller as an application diagnostic data (ADD). Every size-monitoring interval
	/// the entries still without an ADD id are registered, the monitored objects' deep sizes are
	/// measured and reported, and the instance counts are reported. At most maxObjects objects and
	/// maxInstanceTypes classes are kept.
	/// </summary>
	public class ObjectRegistry : IObjectRegistry
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.objectmonitor.ObjectRegistry");

		/// <summary>
		/// Starting values of the matching fields below, in effect until the setters change them.
		/// </summary>
		public const int DEFAULT_MAX_OBJECTS = 250;
		public const int DEFAULT_MAX_INSTANCE_TYPES = 200;
		public const int DEFAULT_CALCULATOR_MAX_VISIT = 500000;
		public const int DEFAULT_CALCULATOR_MAX_DEPTH = 500000;

		private readonly IConfigurationChannel configChannel;
		private readonly IAgentSchedulerManager schedulerManager;
		private readonly IBCIEngineService bciEngine;
		private readonly AgentKernel agentKernel;
		private readonly EventGenerationServiceFactory eventFactory;
		private readonly Instrumentation instrumentation;
		private readonly LeakManager leakManager;
		private readonly ADDRegistrationChannel addChannel;
		private readonly ApplicationMetricReporter metricReporter;

		/// <summary>
		/// Guards all five dictionaries and monitorFuture; the weak table is read without it.
		/// </summary>
		private readonly object registryLock = new object();
		/// <summary>
		/// Every monitored object by its unique key, whether it has been registered yet or not.
		/// </summary>
		private readonly Dictionary<string, MemoryInfo> memoryInfoByKey = new Dictionary<string, MemoryInfo>();
		/// <summary>
		/// Only monitored objects that already have an ADD id; monitor measures just these.
		/// </summary>
		private readonly Dictionary<long, MemoryInfo> memoryInfoById = new Dictionary<long, MemoryInfo>();
		/// <summary>
		/// The ADD ids returned by the controller, for object keys and class names alike, in one
		/// map.
		/// </summary>
		private readonly Dictionary<string, long> idByKey = new Dictionary<string, long>();
		/// <summary>
		/// Every counted class by class name; it holds the newest InstanceInfo for each class.
		/// </summary>
		private readonly Dictionary<string, InstanceInfo> instanceInfoByClass = new Dictionary<string, InstanceInfo>();
		/// <summary>
		/// The counted classes that already have an ADD id; only these are reported.
		/// </summary>
		private readonly Dictionary<long, InstanceInfo> instanceInfoById = new Dictionary<long, InstanceInfo>();
		/// <summary>
		/// Maps an object to its key without keeping the object alive; the entry goes when the
		/// object is collected, which lets getADDIdForObject find a monitored object by identity.
		/// </summary>
		private readonly ConditionalWeakTable<object, string> keyByObject = new ConditionalWeakTable<object, string>();

		/// <summary>
		/// These settings are volatile because the recording methods and monitor read them without
		/// the lock.
		/// </summary>
		private volatile bool enabled = true;
		private volatile int maxObjects = DEFAULT_MAX_OBJECTS;
		private volatile int maxInstanceTypes = DEFAULT_MAX_INSTANCE_TYPES;
		private volatile int calculatorMaxVisit = DEFAULT_CALCULATOR_MAX_VISIT;
		private volatile int calculatorMaxDepth = DEFAULT_CALCULATOR_MAX_DEPTH;
		/// <summary>
		/// Raised to at least 1 in scheduleMonitoring.
		/// </summary>
		private volatile int sizeMonitoringIntervalInMins = 1;
		/// <summary>
		/// Null leaves the calculator's own excludes and includes unchanged.
		/// </summary>
		private ADHashSet<string> calculatorCustomExcludes;
		private ADHashSet<string> calculatorCustomIncludes;
		/// <summary>
		/// Handle of the current scheduled task; it is null while monitoring is disabled.
		/// </summary>
		private IAgentScheduledFuture monitorFuture;

		public ObjectRegistry(IConfigurationChannel configChannel, IAgentSchedulerManager schedulerManager, IBCIEngineService bciEngine, AgentKernel agentKernel, EventGenerationServiceFactory eventFactory, Instrumentation instrumentation, LeakManager leakManager, ADDRegistrationChannel addChannel, ApplicationMetricReporter metricReporter)
		{
			this.configChannel = configChannel;
			this.schedulerManager = schedulerManager;
			this.bciEngine = bciEngine;
			this.agentKernel = agentKernel;
			this.eventFactory = eventFactory;
			this.instrumentation = instrumentation;
			this.leakManager = leakManager;
			this.addChannel = addChannel;
			this.metricReporter = metricReporter;
			// Schedules at once with the default settings, so the first round runs one minute
			// after construction.
			scheduleMonitoring();
		}

		private void scheduleMonitoring()
		{
			lock (registryLock)
			{
				// The old task is cancelled before a new one is scheduled, so each call leaves at
				// most one active schedule.
				if (monitorFuture != null)
				{
					monitorFuture.cancel(false);
					monitorFuture = null;
				}
				if (enabled)
				{
					// Example: an interval of 5 gives a first run after 300 seconds and then one
					// every 300 seconds.
					long interval = Math.Max(1, sizeMonitoringIntervalInMins);
					monitorFuture = schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(new MonitorTask(this), interval * 60, interval * 60, AgentTimeUnit.SECONDS);
				}
			}
		}

		/// <summary>
		/// Monitors the size of an object that an interceptor hands over; the object is known by
		/// its class and identity.
		/// </summary>
		public virtual bool monitorSize(object obj, int transformationId, ApplicationDiagnosticDataType? type)
		{
			if (obj == null)
			{
				return false;
			}
			string className = obj.GetType().FullName;
			// Example: an object of type Foo.Bar whose identity hash is 1234 gets the key
			// Foo.Bar@1234. RuntimeHelpers.GetHashCode ignores any overridden GetHashCode.
			string key = className + "@" + RuntimeHelpers.GetHashCode(obj);
			ADMap<string, string> properties = new ADHashMap<string, string>(1);
			// The transformation id is stored as a string property of the entry.
			properties.put("TRANSFORMATION_ID", Convert.ToString(transformationId));
			// A null type falls back to MEMORY.
			return monitorSize(new MemoryInfo(obj, key, className, "Size of " + className, properties, type ?? ApplicationDiagnosticDataType.MEMORY, 0, null, null));
		}

		public virtual bool monitorSize(MemoryInfo memoryInfo)
		{
			if (!enabled || memoryInfo == null)
			{
				return false;
			}
			lock (registryLock)
			{
				// A key that is already present counts as success and keeps the first MemoryInfo,
				// so a repeat call for the same object changes nothing.
				if (memoryInfoByKey.ContainsKey(memoryInfo.getUniqueKey()))
				{
					return true;
				}
				// The limit applies only to new keys; lowering maxObjects later keeps the existing
				// entries and only blocks new ones.
				if (memoryInfoByKey.Count >= maxObjects)
				{
					logger.Debug($"Not monitoring {memoryInfo}: the limit of [{maxObjects}] monitored objects is reached");
					return false;
				}
				memoryInfoByKey[memoryInfo.getUniqueKey()] = memoryInfo;
				if (memoryInfo.getObject() != null)
				{
					// Remove comes before Add because ConditionalWeakTable.Add throws when the
					// object already has an entry.
					keyByObject.Remove(memoryInfo.getObject());
					keyByObject.Add(memoryInfo.getObject(), memoryInfo.getUniqueKey());
				}
				long id;
				// When the key already has an id, the id mapping is set here; otherwise it waits
				// for registerNewEntries in the next round.
				if (idByKey.TryGetValue(memoryInfo.getUniqueKey(), out id))
				{
					memoryInfoById[id] = memoryInfo;
				}
			}
			return true;
		}

		/// <summary>
		/// Keeps the newest count of the class; it is reported at the next interval.
		/// </summary>
		public virtual bool reportInstanceCount(InstanceInfo instanceInfo)
		{
			if (!enabled || instanceInfo == null)
			{
				return false;
			}
			lock (registryLock)
			{
				string className = instanceInfo.getClassName();
				// A class that is already counted is updated even at the limit; only new classes
				// are refused.
				if (!instanceInfoByClass.ContainsKey(className) && instanceInfoByClass.Count >= maxInstanceTypes)
				{
					logger.Debug($"Not counting instances of [{className}]: the limit of [{maxInstanceTypes}] classes is reached");
					return false;
				}
				instanceInfoByClass[className] = instanceInfo;
				long id;
				// flushInstanceTypes leaves idByKey untouched, so a class counted again after a
				// flush gets its old id back here without a new registration.
				if (idByKey.TryGetValue(className, out id))
				{
					instanceInfoById[id] = instanceInfo;
				}
			}
			return true;
		}

		public virtual InstanceInfo getInstanceTypeForId(long addId)
		{
			lock (registryLock)
			{
				InstanceInfo info;
				return instanceInfoById.TryGetValue(addId, out info) ? info : null;
			}
		}

		public virtual MemoryInfo getMemoryInfoForId(long addId)
		{
			lock (registryLock)
			{
				MemoryInfo info;
				return memoryInfoById.TryGetValue(addId, out info) ? info : null;
			}
		}

		public virtual long? getADDIdForClassName(string className)
		{
			lock (registryLock)
			{
				long id;
				return idByKey.TryGetValue(className, out id) ? id : (long?)null;
			}
		}

		public virtual long? getADDIdForObject(object obj)
		{
			string key;
			// The weak table is read outside the lock; ConditionalWeakTable is thread-safe.
			if (obj == null || !keyByObject.TryGetValue(obj, out key))
			{
				return null;
			}
			lock (registryLock)
			{
				long id;
				return idByKey.TryGetValue(key, out id) ? id : (long?)null;
			}
		}

		public virtual bool isObjectPresentForId(long addId)
		{
			lock (registryLock)
			{
				// True for an id of either kind, a monitored object or a counted class.
				return memoryInfoById.ContainsKey(addId) || instanceInfoById.ContainsKey(addId);
			}
		}

		/// <summary>
		/// The controller's memory configuration switches size monitoring on and off and sets its
		/// polling interval.
		/// </summary>
		public virtual void applyMemoryConfiguration(MemoryConfiguration memoryConfiguration)
		{
			bool wasEnabled = enabled;
			// enabled is set before scheduleMonitoring reads it, so a reschedule cancels the task
			// when monitoring is switched off.
			enabled = memoryConfiguration.isEnableMemoryMonitoring();
			int interval = memoryConfiguration.getMemorySizePollingIntervalInMinutes();
			logger.Info($"Memory monitoring enabled [{enabled}], polling every [{interval}] minutes");
			// Example: at an interval of 1, a configuration with interval 5 reschedules to every 5
			// minutes. An interval of 0, or the same interval, reschedules only when the enabled
			// flag changed.
			if (interval > 0 && interval != sizeMonitoringIntervalInMins)
			{
				sizeMonitoringIntervalInMins = interval;
				scheduleMonitoring();
			}
			else if (wasEnabled != enabled)
			{
				scheduleMonitoring();
			}
		}

		/// <summary>
		/// Forgets the counted classes, for instance when instance tracking is switched off.
		/// </summary>
		public virtual void flushInstanceTypes()
		{
			lock (registryLock)
			{
				// The aggregators are unregistered by id before the id map is cleared; idByKey
				// keeps the class ids.
				foreach (KeyValuePair<long, InstanceInfo> entry in instanceInfoById)
				{
					metricReporter.unregisterInstanceCountADDAggregator(ApplicationDiagnosticDataType.TRACKED_OBJECT, entry.Key);
					metricReporter.unregisterShallowSizeADDAggregator(ApplicationDiagnosticDataType.TRACKED_OBJECT, entry.Key);
				}
				instanceInfoByClass.Clear();
				instanceInfoById.Clear();
			}
		}

		public virtual void hotDisable()
		{
			// Switching off also cancels the task; the recorded entries stay until hotEnable
			// reschedules.
			enabled = false;
			scheduleMonitoring();
		}

		public virtual void hotEnable()
		{
			enabled = true;
			scheduleMonitoring();
		}

		public virtual void setSizeMonitoringIntervalInMins(int sizeMonitoringIntervalInMins)
		{
			// Zero, negative and unchanged values are ignored, so no needless rescheduling takes
			// place.
			if (sizeMonitoringIntervalInMins > 0 && sizeMonitoringIntervalInMins != this.sizeMonitoringIntervalInMins)
			{
				this.sizeMonitoringIntervalInMins = sizeMonitoringIntervalInMins;
				scheduleMonitoring();
			}
		}

		public virtual void setMaxInstanceTypes(int maxInstanceTypes)
		{
			// Not checked here; the new limit applies only to later additions.
			this.maxInstanceTypes = maxInstanceTypes;
		}

		public virtual void setMaxObjects(int maxObjects)
		{
			this.maxObjects = maxObjects;
		}

		public virtual void setCalculatorMaxVisit(int calculatorMaxVisit)
		{
			// reportSize reads this for each new calculator, so it takes effect from the next
			// measurement.
			this.calculatorMaxVisit = calculatorMaxVisit;
		}

		public virtual void setCalculatorMaxDepth(int calculatorMaxDepth)
		{
			this.calculatorMaxDepth = calculatorMaxDepth;
		}

		public virtual void setCalculatorCustomExcludes(ADHashSet<string> calculatorCustomExcludes)
		{
			this.calculatorCustomExcludes = calculatorCustomExcludes;
		}

		public virtual void setCalculatorCustomIncludes(ADHashSet<string> calculatorCustomIncludes)
		{
			this.calculatorCustomIncludes = calculatorCustomIncludes;
		}

		/// <summary>
		/// One monitoring round: registration of the new entries, then the size and count
		/// metrics of the registered ones.
		/// </summary>
		internal virtual void monitor()
		{
			// Rounds are skipped while monitoring is disabled or controller communication is not
			// active; the entries wait, unregistered and unreported.
			if (!enabled || !configChannel.isControllerCommunicationActive())
			{
				return;
			}
			// Registration comes first, so entries that get an id in this round are also reported
			// in this round.
			registerNewEntries();
			List<KeyValuePair<long, MemoryInfo>> objects;
			List<KeyValuePair<long, InstanceInfo>> instances;
			// The id maps are copied under the lock and reported outside it, so slow measuring
			// does not block recording; entries added in the meantime wait for the next round.
			lock (registryLock)
			{
				objects = new List<KeyValuePair<long, MemoryInfo>>(memoryInfoById);
				instances = new List<KeyValuePair<long, InstanceInfo>>(instanceInfoById);
			}
			foreach (KeyValuePair<long, MemoryInfo> entry in objects)
			{
				reportSize(entry.Key, entry.Value);
			}
			foreach (KeyValuePair<long, InstanceInfo> entry in instances)
			{
				metricReporter.reportInstanceCount(ApplicationDiagnosticDataType.TRACKED_OBJECT, entry.Key, entry.Value.getCount());
				metricReporter.reportShallowSize(ApplicationDiagnosticDataType.TRACKED_OBJECT, entry.Key, entry.Value.getShallowSize());
			}
		}

		private void reportSize(long addId, MemoryInfo info)
		{
			object obj = info.getObject();
			// An entry that holds no object is not measured.
			if (obj == null)
			{
				return;
			}
			try
			{
				// A fresh calculator is used for each object and configured from the current
				// limits and include and exclude sets.
				AdvancedMemoryCalculator calculator = new AdvancedMemoryCalculator(instrumentation, logger);
				calculator.setMaxObjectsToVisit(calculatorMaxVisit);
				calculator.setMaxStackDepth(calculatorMaxDepth);
				if (calculatorCustomExcludes != null)
				{
					calculator.setCustomExcludes(calculatorCustomExcludes);
				}
				if (calculatorCustomIncludes != null)
				{
					calculator.setCustomIncludes(calculatorCustomIncludes);
				}
				long size = calculator.deepSize(obj);
				// A null type falls back to MEMORY, as it does during registration.
				ApplicationDiagnosticDataType? type = info.getAddType() ?? ApplicationDiagnosticDataType.MEMORY;
				metricReporter.reportDeepSize(type, addId, size);
				// A collection also reports its element count: for example, a list of 3 items
				// reports its deep size and a count of 3.
				System.Collections.ICollection collection = obj as System.Collections.ICollection;
				if (collection != null)
				{
					metricReporter.reportCollectionSize(type, addId, collection.Count);
				}
			}
			catch (Exception e)
			{
				// A failure for one object is logged and does not stop the loop in monitor.
				logger.Warn(e, $"Could not measure the size of {info}");
			}
		}

		private void registerNewEntries()
		{
			List<ApplicationDiagnosticData> toRegister = new List<ApplicationDiagnosticData>();
			// Candidates are collected under the lock, but the controller call below runs outside
			// it.
			lock (registryLock)
			{
				foreach (MemoryInfo info in memoryInfoByKey.Values)
				{
					if (!idByKey.ContainsKey(info.getUniqueKey()))
					{
						toRegister.Add(ADDs.createAppDiagnosticData(info.getUniqueKey(), info.getName(), info.getDescription(), info.getAddType() ?? ApplicationDiagnosticDataType.MEMORY));
					}
				}
				foreach (InstanceInfo info in instanceInfoByClass.Values)
				{
					if (!idByKey.ContainsKey(info.getClassName()))
					{
						toRegister.Add(ADDs.createAppDiagnosticData(info.getClassName(), info.getClassName(), "Instances of " + info.getClassName(), ApplicationDiagnosticDataType.TRACKED_OBJECT));
					}
				}
			}
			if (toRegister.Count == 0)
			{
				return;
			}
			ADDRegistrationResponse response = addChannel.registerWithController(toRegister, logger);
			ADMap<string, long?> registered = response != null ? response.getVerifiedRegisteredADDs() : null;
			// With no response or no verified ADDs nothing is recorded, and every candidate is
			// tried again in the next round.
			if (registered == null)
			{
				return;
			}
			lock (registryLock)
			{
				foreach (string key in registered.Keys)
				{
					long? id = registered.get(key);
					if (id == null)
					{
						// A key that the controller answered without an id stays unregistered and
						// is retried later.
						continue;
					}
					idByKey[key] = id.Value;
					MemoryInfo memoryInfo;
					// The key is looked up in both maps, since the same string may name an object
					// entry and a class.
					if (memoryInfoByKey.TryGetValue(key, out memoryInfo))
					{
						memoryInfoById[id.Value] = memoryInfo;
					}
					InstanceInfo instanceInfo;
					if (instanceInfoByClass.TryGetValue(key, out instanceInfo))
					{
						instanceInfoById[id.Value] = instanceInfo;
					}
				}
			}
		}

		private class MonitorTask : IAgentRunnable
		{
			private readonly ObjectRegistry registry;

			internal MonitorTask(ObjectRegistry registry)
			{
				this.registry = registry;
			}

			public virtual void run()
			{
				// Catches every exception, so a failing round is logged and does not escape the
				// scheduled task.
				try
				{
					registry.monitor();
				}
				catch (Exception e)
				{
					logger.Warn(e, "Error monitoring object sizes and instance counts");
				}
			}
		}
	}
}
