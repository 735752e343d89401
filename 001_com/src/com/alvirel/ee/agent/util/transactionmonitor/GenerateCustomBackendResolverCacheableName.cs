/*
 * Builds a cache key string for a custom exit call from its property values, with the exit point
 * definition name as an optional prefix.
 */
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util.transactionmonitor
{
	public class GenerateCustomBackendResolverCacheableName
	{
		public static string generateCacheableName(ADMap<string, string> props, ICustomCurrentExitCall currentExitCall, bool isPrependingCustomDefPrefix)
		{
			StringBuilder cacheableName = new StringBuilder();

			// The prefix is added only when the definition has a name, the call is not identified
			// by definition name, and prefixing is requested.
			if (currentExitCall != null && !currentExitCall.isUsingDefinitionNameForIdentifyingProperties() && currentExitCall.getExitPointDefinition() != null && currentExitCall.getExitPointDefinition().getName() != null && isPrependingCustomDefPrefix)
			{
				cacheableName.Append(currentExitCall.getExitPointDefinition().getName());
				if (props != null && props.Count > 0)
				{
					cacheableName.Append(" - ");
				}
			}

			int counter = 0;
			if (props != null)
			{
				foreach (string key in props.Keys)
				{
					cacheableName.Append(props.get(key));
					// Values are joined with dots in the map's key order, so values a and b give
					// "a.b", or "N - a.b" with prefix N; with null or empty props only "N"
					// remains.
					if (++counter < props.Count)
					{
						cacheableName.Append(".");
					}
				}
			}

			return cacheableName.ToString();
		}
	}
}
