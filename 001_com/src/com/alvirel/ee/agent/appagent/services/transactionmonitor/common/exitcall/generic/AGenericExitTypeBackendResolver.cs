/*
 * Base backend resolver for generic exit types. The delegate's exit point type string selects the
 * default discovery config and is reported as the subtype under the CUSTOM exit point type. Cache
 * key and display name work is handed to the current exit call when it is an
 * AGenericTypeCurrentExitCall; otherwise the result is null. Identifying properties come from the
 * base class's constructIdentifyingPropertiesMap, using the exit call's matched config.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic
{
    using DoNotObfuscate = com.alvirel.ee.agent.appagent.kernel.spi.DoNotObfuscate;

	public abstract class AGenericExitTypeBackendResolver : AFastBackendResolver, DoNotObfuscate
	{
		private readonly AGenericExitPointDelegate exitPointDelegate;

		public AGenericExitTypeBackendResolver(AGenericExitPointDelegate exitPointDelegate) : base(AgentBackendDiscoveryConfigDefaults.getGenericExitDefaultDiscoveryConfig(exitPointDelegate.getGenericExitPointType()))
		{
			this.exitPointDelegate = exitPointDelegate;
		}

		public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
		{
			// A null exit call, or any other exit call type, gives a null key.
			if (exitCall != null && exitCall is AGenericTypeCurrentExitCall)
			{
				return ((AGenericTypeCurrentExitCall) exitCall).getOldFashionedCacheKey(invokedObject);
			}
			return null;
		}

		protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
		{
			if (exitCall != null && exitCall is AGenericTypeCurrentExitCall)
			{
				// Generate display name
				return ((AGenericTypeCurrentExitCall)exitCall).generateDisplayName(this, invokedObject, className, methodName, paramValues, thrownException, returnValue, identifyingProperties, metaData);
			}
			return null;
		}

		protected internal override TransactionExitPointType? getExitPointType()
		{
			return TransactionExitPointType.CUSTOM;
		}

		protected internal override string getExitPointSubtype()
		{
			return exitPointDelegate.getGenericExitPointType();
		}

		protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall exitCall)
		{
			// Unlike the other overrides, this dereferences exitCall without checking it, so it
			// requires a non-null exit call.
			return constructIdentifyingPropertiesMap(getInputArray(), exitCall.getMatchedConfig(), exitCall, invokedObject);
		}

		public virtual string generateUserFriendlyNameWrapper(ADMap<string, string> identifyingProperties, string[] optionPrefix, CurrentExitCall currentExitCall)
		{
			// The name is built from the id properties of the default discovery config, not the
			// matched one, with the caller's optional prefix; the matched config is still passed
			// along.
			return (generateUserFriendlyBackendName(getDefaultDiscoveryConfig().getIdProperties(), optionPrefix, identifyingProperties, currentExitCall.getMatchedConfig()));
		}
	}
}
