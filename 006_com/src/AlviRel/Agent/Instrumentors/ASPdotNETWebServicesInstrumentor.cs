using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Intercepts every call of an ASP.NET web service method through LogicalMethodInfo.Invoke, the
	/// point where the web service protocol calls the service method.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class ASPdotNETWebServicesInstrumentor : AInstrumentor, INetFxInstrumentor
	{
        /// <summary>
        /// Name of the interceptor. This must match the interceptor type defined in
        /// an entry in the interceptors.xml file.
        /// </summary>
        public const string InterceptorName = "ASP.NET Web Services";

        /// <summary>
        /// Sets up the single web service rule at construction, and the Instrumentation property
        /// returns that set of rules.
        /// </summary>
        public ASPdotNETWebServicesInstrumentor()
        {
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();

		    // LogicalMethodInfo.Invoke takes the target object and an argument array, so one match
		    // covers every web method.
		    Instrumentation.AddClassAndMethodToInstrument("System.Web.Services.Protocols.LogicalMethodInfo", "System.Object[] Invoke(System.Object,System.Object[])", InterceptorName, -1);
		}
	}
}
