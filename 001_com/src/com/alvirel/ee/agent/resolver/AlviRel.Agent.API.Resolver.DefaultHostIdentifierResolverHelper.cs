using AlviRel.Log;
using AlviRel.Dexter;
using com.alvirel.ee.agent.appagent.kernel;
using AlviRel.Common.Translation;
using AlviRel.Common.Platform;
using com.alvirel.ee.agent.appagent.kernel.interceptor.type.impl;
using com.alvirel.ee.agent.resolver.messages;
using com.alvirel.ee.util.csspecific.threads;
using AlviRel.Utils.Helpers;
using AlviRel.Common.Providers;

namespace com.alvirel.ee.agent.resolver {
	internal class DefaultHostIdentifierResolverHelper {

		
		/// <summary>
		/// Ignores the logger, resolver name and truncation setting and always returns the
		/// configured computer name.
		/// </summary>
		internal static string determineHostInfo(ILogger logger, string resolverName, DefaultHostIdentifierResolver.TruncateHostname hostnameTruncationFromConfigs) {

			return DotNetAgent.Configuration.ComputerName;
		}
		
		/// <summary>
		/// Always returns null rather than an empty array.
		/// </summary>
		internal static string[] determineIPAddresses(ILogger logger) {
			return null;
		}
	}

}
