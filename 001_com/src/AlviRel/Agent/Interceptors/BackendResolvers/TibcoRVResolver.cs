using com.alvirel.ee.agent.util.reflect;
using System;
namespace AlviRel.Agent.Interceptors.BackendResolvers
{
	internal class TibcoRVResolver : JMSBackendResolver
	{
		private const string RVTransport = "Transport";
		private const string RVListener = "Listener";
		private const string RVNetwork = "Network";
		private const string RVService = "Service";
		private const string RVSubject = "GetSendSubject";
		private const string RVType = "Queue";

		private readonly object _destinationMsg;

		public TibcoRVResolver(object[] paramValues)
		{
			// Without a first argument, the destination and destination type are both empty
			// strings.
			if (paramValues != null && paramValues.Length >= 1)
			{
				_destinationMsg = paramValues[0];
			}
		}

		public override string GetHost(object invokedObject)
		{
			if (invokedObject == null)
			{
				return null;
			}

			string _host = "";
			object source_transport = invokedObject;
			try
			{
				// Listeners do not expose Network and Service themselves, so the chain switches to
				// their transport.
				if (ReflectionUtility.getClassName(invokedObject.GetType()) == RVListener)
				{
					source_transport = ReflectionUtility.invokeSimplePropertyOrFieldGetter(source_transport, RVTransport, false);
				}

				object source_ip = ReflectionUtility.invokeSimplePropertyOrFieldGetter(source_transport, RVNetwork, false);
				string source_ip_str = "";
				if (source_ip != null)
				{
					// A non-string Network value becomes null through the as cast and is then
					// treated as empty.
					source_ip_str = source_ip as string;
				}

				object source_port = ReflectionUtility.invokeSimplePropertyOrFieldGetter(source_transport, RVService, false);

				if (string.IsNullOrEmpty(source_ip_str))
				{
					// An empty network falls back to "localhost", giving for example
					// "localhost_7500".
					_host = "localhost";
				}
				else
				{
					_host = source_ip_str;
				}

				if (source_port != null)
				{
					// A non-string or empty Service value leaves the host without a port suffix.
					string source_port_str = source_port as string;
					if (!string.IsNullOrEmpty(source_port_str))
					{
						_host += "_";
						_host += source_port_str;
					}
				}
			}
			catch (Exception) {
				// Any reflection failure above replaces the whole host with this fixed name.
				_host = "TibcoRV";
			}

			return _host;
		}

		public override string GetDestination(object invokedObject)
		{
			if (_destinationMsg == null)
			{
				return "";
			}

			return ReflectionUtility.invokeSimpleMethodGetter(_destinationMsg, RVSubject) as string;
		}

		public override string GetDestinationType(object invokedObject)
		{
			if (_destinationMsg == null)
			{
				return "";
			}

			// The destination type is reported as "Queue" whenever a message argument exists.
			return RVType;
		}

		public override string GetVendor(object invokedObject)
		{
			return "TIBCO Message Server";
		}
	}
}
