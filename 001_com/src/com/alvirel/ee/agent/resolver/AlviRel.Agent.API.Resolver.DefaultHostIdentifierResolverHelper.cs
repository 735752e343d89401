/*
 * Supplies host details for the host identifier resolver. determineHostInfo returns the computer
 * name from the agent configuration and does not use the logger, resolver name or truncation
 * setting. determineIPAddresses returns null.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using AlviRel.Common.Translation;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver {
	internal class DefaultHostIdentifierResolverHelper {

		
		internal static string determineHostInfo(ILogger logger, string resolverName, DefaultHostIdentifierResolver.TruncateHostname hostnameTruncationFromConfigs) {

			return DotNetAgent.Configuration.ComputerName;
		}
		
		internal static string[] determineIPAddresses(ILogger logger) {
			return null;
		}
	}

}
