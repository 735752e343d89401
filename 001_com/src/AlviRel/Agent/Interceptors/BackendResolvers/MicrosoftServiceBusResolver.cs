/*
 * Resolves Microsoft Service Bus exits. The constructor checks whether the invoked object's type
 * name is Microsoft.ServiceBus.NamespaceManager. If it is, the destination is the first call
 * argument and the host is read through Address.Host. Otherwise the host comes from
 * MessagingFactory.Address.Host and the destination from the Path member. ReplaceHeader writes
 * into a message's Properties dictionary.
 */
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System.Collections.Generic;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
	using ExitPointType = TransactionExitPointType;

	internal class MicrosoftServiceBusResolver: JMSBackendResolver
	{
		private const string MicrosoftServiceBusNamespaceManager = "Microsoft.ServiceBus.NamespaceManager";
		private readonly bool _isNamespaceManager;
		private readonly string _queueDescriptionDestination;
		public MicrosoftServiceBusResolver(object invokedObject, object[] paramValues)
		{
			// Only this exact full type name is treated as a namespace manager.
			_isNamespaceManager = invokedObject.GetType().ToString() == MicrosoftServiceBusNamespaceManager;
			// A non-string first argument gives a null destination through the as cast.
			if (_isNamespaceManager) _queueDescriptionDestination = paramValues[0] as string;
		}

		protected internal override ExitPointType? getExitPointType()
		{
			return ExitPointType.DOTNETMessaging;
		}

		public override string GetHost(object invokedObject)
		{
			if (_isNamespaceManager)
			{
				return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, new[] { "Address", "Host" }, null, false) as string;
			}

			// Non-manager objects reach the host one level deeper, via their MessagingFactory.
			return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, new []{"MessagingFactory", "Address", "Host"}, null, false) as string;
		}

		public override string GetDestination(object invokedObject)
		{
			if (_isNamespaceManager)
			{
				return _queueDescriptionDestination;
			}

			return ReflectionUtility.invokeSimplePropertyOrFieldGetter(invokedObject, "Path", false) as string;
		}

		public override string GetDestinationType(object invokedObject)
		{
			return "Queue";
		}

		public override string GetVendor(object invokedObject)
		{
			return "Microsoft";
		}

		public string GetDetails(object invokedObject)
		{
			return GetHost(invokedObject);
		}

		/// <summary>
		/// The indexer assignment adds the header or overwrites an existing one with the same name.
		/// </summary>
		internal static void ReplaceHeader(object message, string headerName, string headerValue)
		{
			(ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, "Properties", false) as IDictionary<string, object>)[headerName] = headerValue;
		}
	}
}
