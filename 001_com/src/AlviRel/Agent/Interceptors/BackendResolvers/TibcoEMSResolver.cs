/*
 * Resolves TIBCO EMS exits by reading the connection's ActiveURL through a chain of getters. An
 * object whose class name is "_session" uses Connection.ActiveURL; any other object goes through
 * _session first. The destination reuses the host value. The destination type comes from the
 * MsgType method on the second call argument.
 */
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
	internal class TibcoEMSResolver : JMSBackendResolver
	{
		private const string EMSConnection = "Connection";
		private const string EMSHostName = "ActiveURL";
		private const string EMSSession = "_session";
		private const string EMSType = "MsgType";

		private readonly object _destinationTypeMessage;

		public TibcoEMSResolver(object[] paramValues)
		{
			// With fewer than two arguments the message stays null and GetDestinationType returns
			// an empty string.
			if (paramValues != null && paramValues.Length >= 2)
			{
				_destinationTypeMessage = paramValues[1];
			}
		}

		private static string[] getter_Session = new string[] { EMSConnection, EMSHostName };
		private static string[] getter_Dest = new string[] { EMSSession, EMSConnection, EMSHostName };

		public override string GetHost(object invokedObject)
		{
			if (invokedObject == null)
			{
				return null;
			}

			string _hostName = "";
			// The same "_session" string serves as the class name tested here and as the first
			// member in getter_Dest.
			if (ReflectionUtility.getClassName(invokedObject.GetType()) == EMSSession)
			{
				_hostName = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, getter_Session, null, false) as string;
			}
			else
			{
				_hostName = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, getter_Dest, null, false) as string;
			}

			return _hostName;
		}

		public override string GetDestination(object invokedObject)
		{
			// Destination equals the ActiveURL, so the default-mode cache key and display name are
			// that URL.
			return GetHost(invokedObject);
		}

		public override string GetDestinationType(object invokedObject)
		{
			if (_destinationTypeMessage == null)
			{
				return "";
			}

			// A non-string MsgType result becomes null, and the base class turns it into APP_NULL.
			return ReflectionUtility.invokeSimpleMethodGetter(_destinationTypeMessage, EMSType) as string;
		}

		public override string GetVendor(object invokedObject)
		{
			return "TIBCO Message Server";
		}
	}
}
