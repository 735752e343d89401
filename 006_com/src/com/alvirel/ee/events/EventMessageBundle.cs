/*
 * Builds one fixed table that maps each listed EventMessage value to a readable description, and
 * answers lookups from it. The static field initializer creates the single instance, and its
 * private constructor fills the static eventMessages map, so the table is ready once getBundle can
 * be called. Callers fetch the bundle and then call getMessage with a key.
 */
using System;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using static com.alvirel.ee.events.EventMessage;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.events
{

	internal class EventMessageBundle
	{
		/// <summary>
		/// Creating the instance here runs the private constructor during type initialization, and
		/// that constructor is the only place that assigns the static eventMessages map.
		/// </summary>
		private static EventMessageBundle messageBundle = new EventMessageBundle();
		private static ADMap<EventMessage, string> eventMessages;

		private EventMessageBundle()
		{
			// Entries go into a local map first, and only the result of
			// CollectionHelper.unmodifiableMap is stored in a field, so no field keeps the
			// writable map.
			ADMap<EventMessage, string> tmp = new ADHashMap<EventMessage, string>();
			tmp.put(SERVER_STARTUP, "was re-started");
			tmp.put(SERVER_VM_STARTUP_OPTIONS_CHANGED, "Application Server VM startup options changed");
			tmp.put(SERVER_VM_SYSTEM_PROPERTIES_CHANGED, "Application Server VM system properties changed");
			tmp.put(SERVER_ENV_VARS_CHANGED, "Application Server environment variables changed");
			tmp.put(APP_AGENT_RESET_SUCCEEDED, "App Server Agent was reset");
			tmp.put(APP_AGENT_RESET_FAILED, "App Server Agent reset failed");
			tmp.put(APP_AGENT_MOVE_NODE_SUCCEEDED, "App Server Agent node was moved");
			tmp.put(APP_AGENT_MOVE_NODE_FAILED, "App Server Agent node move failed");
			tmp.put(MACHINE_AGENT_RESET_SUCCEEDED, "Machine Agent was reset");
			tmp.put(MACHINE_AGENT_AUTO_REGISTRATION_FAILED, "Machine Agent auto registration failed");
			tmp.put(MACHINE_AGENT_MOVE_NODE_SUCCEEDED, "Machine Agent node was moved");
			tmp.put(MACHINE_AGENT_MOVE_NODE_FAILED, "Machine Agent node move failed");
			tmp.put(CONTROLLER_EVENT_UPLOAD_LIMIT_REACHED, "Controller limited Agent event data upload");
			tmp.put(CONTROLLER_RSD_UPLOAD_LIMIT_REACHED, "Controller limited App Server Agent request data upload");
			tmp.put(CONTROLLER_PSD_UPLOAD_LIMIT_REACHED, "Controller limited App Server Agent process snapshot data upload");
			tmp.put(CONTROLLER_METRIC_REGISTRATION_LIMIT_REACHED, "Controller limited metric registration");
			tmp.put(CONTROLLER_METRIC_DATA_BUFFER_OVERFLOW, "Controller metric data buffer overflow (dropping metric data)");
			tmp.put(CONTROLLER_ERROR_ADD_REG_LIMIT_REACHED, "Controller limited Error ADD registration");
			tmp.put(CONTROLLER_ASYNC_ADD_REG_LIMIT_REACHED, "Controller limited Async ADD registration");
			tmp.put(CONTROLLER_STACKTRACE_ADD_REG_LIMIT_REACHED, "Controller limited StackTrace ADD registration");
			tmp.put(CONTROLLER_MEMORY_ADD_REG_LIMIT_REACHED, "Controller limited Memory ADD registration");
			tmp.put(CONTROLLER_TRACKED_OBJECT_ADD_REG_LIMIT_REACHED, "Controller limited TrackedObject ADD registration");
			tmp.put(CONTROLLER_COLLECTIONS_ADD_REG_LIMIT_REACHED, "Controller limited Collections ADD registration");
			tmp.put(CONTROLLER_SEP_ADD_REG_LIMIT_REACHED, "Controller limited Service Endpoint ADD registration");
			tmp.put(DEADLOCK, "JVM deadlock detected");
			tmp.put(JVM_CRASHED, "JVM Crash detected");

			eventMessages = CollectionHelper.unmodifiableMap(tmp);
		}

		public static EventMessageBundle getBundle()
		{
			return messageBundle;
		}

		/// <summary>
		/// The nullable key is unwrapped with .Value, so passing null throws
		/// InvalidOperationException before the map is consulted; a non-null value goes straight to
		/// the map's get.
		/// </summary>
		public virtual string getMessage(EventMessage? key)
		{
			return eventMessages.get(key.Value);
		}
	}
}
