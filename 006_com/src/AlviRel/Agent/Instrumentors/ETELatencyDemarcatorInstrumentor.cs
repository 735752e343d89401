using System;
using System.Collections.Generic;
using System.Reflection;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Security;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instrumentor that intecepts creation of business transactions, where the entry point is
	/// described in the instrumentation definition provided to the constructor.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class ETELatencyDemarcatorInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor that will be used.
		/// </summary>
		public const string InterceptorName = "ETE Demarcator";

		// Each AInstrumentor has a patchwork of instrumentation comprised of default
		// instrumentation, installed patches, and possibly custom patches.  We need to keep
		// track of both the default instrumentation (in case server config is disabled) and
		// the custom instrumentation (if server config is enabled), so that we can adjust
		// the custom instrumentation based upon server config notifications
		private readonly Instrumentation _defaultInstrumentation;
		/// <summary>
		/// Volatile, so a reader on another thread sees the instance that UpdateInstrumentation
		/// assigned last, without taking a lock.
		/// </summary>
		private volatile	Instrumentation _customInstrumentation;
		/// <summary>
		/// Set only in the constructor and read on every access to the Instrumentation property.
		/// </summary>
		private string		_defaultDisabledFeatures;

		/// <summary>
		/// Constructor.  
		/// We are implementing our own decision about what to return from
			/// Instrumentation based upon the defaultDisabledFeatures parameter.
		/// </summary>
		/// <param name="defaultDisabledFeatures">The default features that should be disabled
		/// on the agent.</param>
		public ETELatencyDemarcatorInstrumentor(string defaultDisabledFeatures)
		{
			// create and store defaults as usual
			_defaultInstrumentation = CreateDefaultInstrumentationInstance();
			// initialize custom instance to defaults as well, to avoid null pointer/race conditions
			_customInstrumentation = _defaultInstrumentation;
			// If this value contains ALL, the custom instrumentation is never returned.
			_defaultDisabledFeatures = defaultDisabledFeatures;
		}

		// override getter to return the user defined instrumentation (when present and
		// enabled in config) and default instrumentation otherwise.
		public override Instrumentation Instrumentation
		{
			// When ALL appears in the disabled features, the default instrumentation is returned,
			// so rules from server notifications do not apply. Null or empty means nothing is
			// disabled.
			get
			{
				// check disabled features
				string disabled	= _defaultDisabledFeatures;
				// The value is upper-cased first, so "all" or "All" also switch off the custom
				// rules.
				if (!string.IsNullOrEmpty(disabled))
					{
					// case insensitive ALL keyword check.  if ALL is in there,
					// and it tends to be the only thing if present, we are turning
					// off all the features
					if (disabled.ToUpper().Contains(SecuredComponent.ALL.ToString()))
						return _defaultInstrumentation;
				}
				// This holds the defaults until the first UpdateInstrumentation call.
				return _customInstrumentation;
			}
		}

		/// <summary>
		/// Update the code execution instrumentation with data provided in a server notification message.
		/// </summary>
		/// <param name="appToAsyncTransactionConfigs"></param>
		public void UpdateInstrumentation(Dictionary<string /*appName*/, AsyncTransactionConfigs> appToAsyncTransactionConfigs)
		{
			// build a default instrumentation object and add in the entry point
			// info from the server notification for this instrumentor
			Instrumentation instrumentation = CreateDefaultInstrumentationInstance();
			// The rules from all applications are merged into one instrumentation; an empty
			// dictionary leaves only the defaults.
			foreach(AsyncTransactionConfigs appConfigs in appToAsyncTransactionConfigs.Values)
			{
				// Every async transaction definition becomes its own class match, and each is
				// demarcated by "ETE Demarcator".
				foreach(AsyncTransactionConfig config in appConfigs.getAsyncTransactionConfigs())
				{
					POJOMethodDefinition methodDef	= config.getMethodDefinition();
					MethodTransformation methTrans	=
						new MethodTransformation(InterceptorName, -1);
					instrumentation.ClassMatches.Add(PojoToClassMatch(methodDef, methTrans));
				}
			}
			// The new object is fully built before this one assignment, so readers get either the
			// old set or the complete new set, never a partly filled one.
			_customInstrumentation = instrumentation;
		}
	}
}
