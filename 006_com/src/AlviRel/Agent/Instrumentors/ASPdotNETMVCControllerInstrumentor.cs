using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments MVC.NET controllers.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class ASPdotNETMVCControllerInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor for the BeginExecute. This must match the interceptor type 
		/// defined in an entry in the interceptors.xml file.
		/// </summary>
		public const string BeginInterceptorName = "ASP.NET MVC Controller Begin";

		/// <summary>
		/// Name of the interceptor for the EndExecute. This must match the interceptor type 
		/// defined in an entry in the interceptors.xml file.
		/// </summary>
		public const string EndInterceptorName = "ASP.NET MVC Controller End";

		/// <summary>
		/// Name of the interceptor for the Execute. This must match the interceptor type 
		/// defined in an entry in the interceptors.xml file.
		/// </summary>
		public const string ExecuteInterceptorName = "ASP.NET MVC Controller Execute";

		/// <summary>
		/// Constructor.
		/// </summary>
		public ASPdotNETMVCControllerInstrumentor()
		{
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();

            // The same three matches cover both the asynchronous BeginExecute and EndExecute pair
            // and the synchronous Execute, each with its own interceptor name.
            MethodMatch[] controllerMethodMatch =
            {
                new MethodMatch("System.IAsyncResult BeginExecute(System.Web.Routing.RequestContext,System.AsyncCallback,System.Object)"
                                , BeginInterceptorName,-1),
                new MethodMatch("System.Void EndExecute(System.IAsyncResult)"
                                , EndInterceptorName,-1),
                new MethodMatch("System.Void Execute(System.Web.Routing.RequestContext)"
                                , ExecuteInterceptorName,-1)
            };

		    // This rule matches ControllerBase itself, which the subclass rule below does not.
		    Instrumentation.AddClassToInstrument("System.Web.Mvc.ControllerBase", controllerMethodMatch);

            // Every subclass of ControllerBase, including application controllers, gets the same
            // three method matches.
            Instrumentation.AddClassToInstrument("System.Web.Mvc.ControllerBase", ClassMatchType.IsSubClass, controllerMethodMatch);
		}
	}
}
