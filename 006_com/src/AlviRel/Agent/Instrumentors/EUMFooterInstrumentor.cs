using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instrument the services to provide an ASP application's footer with EUM information/JavaScript.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class EUMFooterInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "EUMFooter";

        /// <summary>
        /// Constructor.
        /// </summary>
        public EUMFooterInstrumentor()
		{
			//Need to set this instance to the instance we will return when the Instrumentation
			//property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();
			// FinishRequestNotification is matched by name, so every overload on HttpRuntime is
			// intercepted as the request finishes.
			Instrumentation.AddClassToInstrument("System.Web.HttpRuntime", new[]
			{
				new MethodMatch("FinishRequestNotification", MethodMatchType.Name, new MethodTransformation(InterceptorName, 0))
			});
		}
	}
}
