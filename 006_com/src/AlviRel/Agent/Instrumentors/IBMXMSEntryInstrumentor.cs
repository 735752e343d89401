using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Intercepts message delivery to an XMS message listener as a transaction entry.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class IBMXMSEntryInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "IBM XMS Entry";

		/// <summary>
		/// Constructor.
		/// </summary>
		public IBMXMSEntryInstrumentor()
		{
			//Need to set this instance to the instance we will return when the Instrumentation
			//property is accessed.
			Instrumentation = CreateDefaultInstrumentationInstance();

            // OnMessage runs for each message the XMS provider hands to the listener.
            Instrumentation.AddClassAndMethodToInstrument("IBM.XMS.Client.Impl.XmsProviderMessageListener", "System.Void OnMessage(IBM.XMS.Provider.ProviderMessage)", InterceptorName, -1);
		}
	}
}
