/*
 * Decides whether an exit call goes to an asynchronous messaging service. JMS exit points always
 * do. Other exit points do when their subtype is listed in a static table with its flag set to
 * true, and the static constructor seeds that table with the Kafka and Azure Service Bus subtypes.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.messagetypes
{
	public class AsyncMessagingType
	{
		private static readonly ADMap<string, ADBoolean> customAsyncMessagingServices;

		private const string KAFKA = "Kafka";
		private const string AZURE_SERVICE_BUS = "Azure Service Bus";

		private AsyncMessagingType()
		{
		}

		static AsyncMessagingType()
		{
			customAsyncMessagingServices = new ADHashMap<string, ADBoolean>();
			customAsyncMessagingServices.put(KAFKA, new ADBoolean(true));
			customAsyncMessagingServices.put(AZURE_SERVICE_BUS, new ADBoolean(true));
		}

		public static bool isCustomAsyncMessagingService(string exitPointSubType)
		{
			// A subtype that is not in the table gives a null flag, so the method returns false.
			ADBoolean enabledFlag = customAsyncMessagingServices.get(exitPointSubType);
			if (enabledFlag == null)
			{
				return false;
			}
			return enabledFlag.get();
		}

		public static bool isAsyncMessagingService(TransactionExitPointType? exitPointType, string exitPointSubType)
		{
			// A null exit type is not equal to JMS, so only the subtype check can make the result
			// true.
			return (TransactionExitPointType.JMS.Equals(exitPointType) || isCustomAsyncMessagingService(exitPointSubType));
		}
	}
}
