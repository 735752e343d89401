using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util
{
	public class AgentSystemInfo
	{
		/// <summary>
		/// Placeholder implementation for .NET. Returns the command line args used to start the CLR.
		/// JVM arguments are Console specific parameters that start the CLR and manage its startup configuration.
		/// These are ephemeral and only "exist" while the application is running.
		/// They cannot be added or managed similar to configuration files or other types for <see cref="System.Configuration"/>; once
		/// the application is running, they are already processed. This must be done during application start up.
		/// </summary>
		/// <returns>The <see cref="Environment"/> console parameters that are used to run the process.</returns>
		public static string[] getVMArgs()
		{
			// The whole command line is a single element; it is not split into arguments.
			return new List<string>() { Environment.CommandLine }.ToArray();
		}

		/// <summary>
		/// There are no system properties on .NET; an empty map is returned.
		/// </summary>
		/// <returns>an empty map</returns>
		public static ADMap<string, string> getVMSystemProperties()
		{
			return new ADHashMap<string, string>();
		}

		/// <summary>
		/// Returns all environment variables in the <see cref="Environment"/> variables
		/// </summary>
		/// <returns></returns>
		public static ADMap<string, string> getEnvironmentVariables()
		{
			ADMap<string, string> map = new ADHashMap<string, string>();
			// Gets a snapshot of the process variables at call time; later changes are not
			// reflected.
			foreach (System.Collections.DictionaryEntry variable in Environment.GetEnvironmentVariables())
			{
				// Keys are unique in the source, so each assignment adds a new entry.
				map.put(variable.Key.ToString(), variable.Value.ToString());
			}
			return map;
		}

		/// <summary>
		/// Logs nothing; the body is empty.
		/// </summary>
		public static void logVMInfo(AlviRel.Log.ILogger logger, ISensitiveDataScrubber scrubber)
		{
		}
	}
}
