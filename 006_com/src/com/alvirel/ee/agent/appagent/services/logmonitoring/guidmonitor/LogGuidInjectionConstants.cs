/*
 * Builds, once in a static constructor, the MDC key, format string, method names and parameter
 * type arrays for two logging frameworks, then packs each framework's set into a LogGuidInjector.
 * Callers only read the public fields.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel;

namespace com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor
{
	public class LogGuidInjectionConstants
	{
		/// <summary>
		/// Matches the two cache indices below, 0 and 1, one per injector built in the static
		/// constructor.
		/// </summary>
		public const int NUM_FRAMEWORKS_SUPPORTED = 2;
		public const int MAX_FRAMEWORK_FAIL_COUNT = 5;
		/// <summary>
		/// Index relationships established between arrays
		/// </summary>
		public const int LOG4J_CACHE_INDEX = 0;
		public const int SLF4J_CACHE_INDEX = 1;
		public static readonly string DEFAULT_MDC_KEY;

		public static readonly string DEFAULT_FORMAT_STRING;

		public static readonly string PUT_METHOD_NAME;
		public static readonly string REMOVE_METHOD_NAME;

		// Log4J
		public static readonly string LOG4J_MDC_CLASS_NAME;
		public static readonly string LOG4J_MDC_PUT_METHOD_NAME;
		public static readonly System.Type[] LOG4J_MDC_PUT_METHOD_ARG_TYPES;
		public static readonly string LOG4J_MDC_REMOVE_METHOD_NAME;
		public static readonly System.Type[] LOG4J_MDC_REMOVE_METHOD_ARG_TYPES;
		public static readonly LogGuidInjector LOG4J_GUID_INJECTOR;

		// SLF4J
		public static readonly string SLF4J_MDC_CLASS_NAME;
		public static readonly string SLF4J_MDC_PUT_METHOD_NAME;
		public static readonly System.Type[] SLF4J_MDC_PUT_METHOD_ARG_TYPES;
		public static readonly string SLF4J_MDC_REMOVE_METHOD_NAME;
		public static readonly System.Type[] SLF4J_MDC_REMOVE_METHOD_ARG_TYPES;
		public static readonly LogGuidInjector SLF4J_GUID_INJECTOR;

		static LogGuidInjectionConstants()
		{
			DEFAULT_MDC_KEY = "fb4eb3ed-178c-4c89-9c96-83035bf1a090";
			// The suffix is chosen once, at type initialization: "%X{" when AgentProperties
			// reports .NET, the other literal otherwise.
			DEFAULT_FORMAT_STRING = "$[9cd2242d-7636-4e40-b24c-db8ac789f434]" + (AgentProperties.getInstance().isDotNet() ? "%X{" : "$[2a4e9052-7f88-41fb-938d-47d654a4c578]");

			PUT_METHOD_NAME = "put";
			REMOVE_METHOD_NAME = "remove";

			// Log4J MDC class and method constants
			LOG4J_MDC_CLASS_NAME = "caee78cd-d7d6-4168-8350-860fd09a91f9";
			// Copies PUT_METHOD_NAME, so that assignment must come first; a static readonly string
			// read before its assignment is null.
			LOG4J_MDC_PUT_METHOD_NAME = PUT_METHOD_NAME;

			Type[] putArgs = new Type[2];
			putArgs[0] = typeof(string);
			// Log4J's put takes (string, object), whereas SLF4J's below takes (string, string);
			// both remove methods take one string.
			putArgs[1] = typeof(object);
			LOG4J_MDC_PUT_METHOD_ARG_TYPES = putArgs;

			LOG4J_MDC_REMOVE_METHOD_NAME = REMOVE_METHOD_NAME;


			Type[] removeArgs = new Type[1];
			removeArgs[0] = typeof(string);
			LOG4J_MDC_REMOVE_METHOD_ARG_TYPES = removeArgs;

			// Built only after all its arguments are assigned; if moved earlier, it would receive
			// null names or arrays. The arrays are stored by reference, not copied.
			LOG4J_GUID_INJECTOR = new LogGuidInjector(DEFAULT_MDC_KEY, LOG4J_MDC_CLASS_NAME, LOG4J_MDC_PUT_METHOD_NAME, LOG4J_MDC_PUT_METHOD_ARG_TYPES, LOG4J_MDC_REMOVE_METHOD_NAME, LOG4J_MDC_REMOVE_METHOD_ARG_TYPES, LOG4J_CACHE_INDEX);

			// SLF4J MDC class and method constants
			SLF4J_MDC_CLASS_NAME = "6b08501d-9553-4dbe-80ab-bfe8079ede73";
			SLF4J_MDC_PUT_METHOD_NAME = PUT_METHOD_NAME;
			Type[] slf4jPutArgs = new Type[2];
			slf4jPutArgs[0] = typeof(string);
			slf4jPutArgs[1] = typeof(string);
			SLF4J_MDC_PUT_METHOD_ARG_TYPES = slf4jPutArgs;
			SLF4J_MDC_REMOVE_METHOD_NAME = REMOVE_METHOD_NAME;
			Type[] slf4jRemoveArgs = new Type[1];
			slf4jRemoveArgs[0] = typeof(string);
			SLF4J_MDC_REMOVE_METHOD_ARG_TYPES = slf4jRemoveArgs;
			// Same ordering rule: every SLF4J field above must be set before this call.
			SLF4J_GUID_INJECTOR = new LogGuidInjector(DEFAULT_MDC_KEY, SLF4J_MDC_CLASS_NAME, SLF4J_MDC_PUT_METHOD_NAME, SLF4J_MDC_PUT_METHOD_ARG_TYPES, SLF4J_MDC_REMOVE_METHOD_NAME, SLF4J_MDC_REMOVE_METHOD_ARG_TYPES, SLF4J_CACHE_INDEX);
		}
	}
}
