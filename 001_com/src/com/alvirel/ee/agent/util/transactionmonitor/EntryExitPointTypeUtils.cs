using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.util.transactionmonitor
{
	/// <summary>
	/// Some util functions to help code clean use TransactionExitPointType
	/// 
	/// @since 3.9.4
	/// </summary>
	public class EntryExitPointTypeUtils
	{
		private EntryExitPointTypeUtils()
		{
		}

		public static bool isDatabaseType(TransactionExitPointType? exitPointType)
		{
			// Nullable comparison: a null type is never a database type.
			return TransactionExitPointType.JDBC == exitPointType || TransactionExitPointType.ADODOTNET == exitPointType || TransactionExitPointType.DB == exitPointType;
		}

		/// <returns> database exit type for JDBC and ADO.NET calls </returns>
		public static TransactionExitPointType? getDatabaseExitTypeName()
		{
			// The result depends on the agent delegate and may differ from the types accepted by
			// isDatabaseType.
			return AgentDelegateFactory.getAgentDelegate().getDatabaseExitTypeName();
		}
		
		public static bool isExitMQ(CurrentExitCall currentExitCall)
		{
			TransactionExitPointType? exitPointType = currentExitCall.getExitType();
			// The Kafka subtype counts as messaging whatever the exit type is.
			return StringOperations.eqOrNull(currentExitCall.getExitSubtype(), "Kafka") || TransactionExitPointType.JMS == exitPointType || TransactionExitPointType.MQ == exitPointType || TransactionExitPointType.RABBITMQ == exitPointType || TransactionExitPointType.WEBSPHERE_MQ == exitPointType;
		}

		/// <summary>
		/// Specify if the exit type is one of the async messaging type, which is either JMS client or custom async.
		/// 
		/// @since 4.2.3
		/// </summary>
		/// <param name="exitPointType"> the exit point type to check </param>
		/// <returns> boolean to specify if it is async messaging type
		///  </returns>
		public static bool isAsyncMessaging(TransactionExitPointType? exitPointType)
		{
			return TransactionExitPointType.JMS == exitPointType || TransactionExitPointType.CUSTOM_ASYNC == exitPointType;
		}
	}

}
