/*
 * Offers two static checks on a match-point payload; both ignore the payload and return false, so
 * every call reports no match whatever the input.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	using IMatchPointPayload = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload;

	internal class CallGraphGeneratorHelper
	{
		internal static bool checkIfJRubyRequest(IMatchPointPayload payload)
		{
			return false;
		}

		internal static bool checkIfColdFusionRequest(IMatchPointPayload payload)
		{
			return false;
		}
	}
}
