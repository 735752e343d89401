using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments BizTalk send calls.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal sealed class BizTalkSendInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the exit interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "BizTalk Send";

		/// <summary>
		/// Creates a new instance of this instrumentor.
		/// </summary>
		public BizTalkSendInstrumentor()
		{
			// Both send paths report through the same "BizTalk Send" interceptor.
			Instrumentation = CreateDefaultInstrumentationInstance();
			// WcfClient`2 is a generic type with two type parameters, named with its arity;
			// SendMessage is matched by name, so every overload is caught.
			Instrumentation.AddClassToInstrument(
				"Microsoft.BizTalk.Adapter.Wcf.Runtime.WcfClient`2",
				ClassMatchType.IsClass,
				new[] { new MethodMatch("SendMessage", MethodMatchType.Name, InterceptorName, -1) });

			// SOAP transport sends are caught through every ProcessMessage overload.
			Instrumentation.AddClassToInstrument(
				"Microsoft.BizTalk.SoapTransport",
				ClassMatchType.IsClass,
				new[] { new MethodMatch("ProcessMessage", MethodMatchType.Name, InterceptorName, -1) });
		}
	}

}
