using com.alvirel.ee.util.csspecific.collections;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.generic
{
	using DoNotObfuscate = com.alvirel.ee.agent.appagent.kernel.spi.DoNotObfuscate;

	/// <summary>
	/// Exit call base type for generic exit points; its subclasses must provide the legacy cache
	/// key.
	/// </summary>
	public abstract class AGenericTypeCurrentExitCall : CurrentExitCall, DoNotObfuscate
	{
		public AGenericTypeCurrentExitCall(AFastTransactionExitPointInterceptor interceptor) : base(interceptor)
		{
		}

		public AGenericTypeCurrentExitCall(AFastTransactionExitPointInterceptor exitInterceptor, long startTimeInMS, long startTimeInNS) : base(exitInterceptor, startTimeInMS, startTimeInNS)
		{
		}

		public virtual string generateDisplayName(AFastBackendResolver backendResolver, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
		{
			// The resolver passed in must be an AGenericExitTypeBackendResolver, or the cast
			// throws.
			return ((AGenericExitTypeBackendResolver)backendResolver).generateUserFriendlyNameWrapper(identifyingProperties, getOptionPrefix(), this);
		}

		/// <returns> prefix override for name, like "Custom Exit Call" </returns>
		protected internal virtual string[] getOptionPrefix()
		{
			// Null means no prefix override.
			return null;
		}

		/// <returns> this is the old identifying property cache key, note some modifications were to use addendums. older versions of api-agent, etc use a convention to create a cache key </returns>
		public abstract string getOldFashionedCacheKey(object invokedObject);

	}
}
