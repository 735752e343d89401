/*
 * Routes Web API and task-based async handler requests through the same Begin and End interceptors
 * used for IHttpAsyncHandler. It does this by reusing that instrumentor's interceptor names in the
 * method signatures registered here.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments Asp.Net WebApi
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class AspDotNetWebApiInstrumentor : AInstrumentor, INetFxInstrumentor
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public AspDotNetWebApiInstrumentor()
        {
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Each Begin and End method appears twice, once as a plain signature and once as an
            // explicit interface implementation, so a handler matches whichever form it declares.
            MethodMatch[] methodMatch =
            {
                new MethodMatch("System.IAsyncResult BeginProcessRequest(System.Web.HttpContext,System.AsyncCallback,System.Object)",
                    ASPdotNETHttpAsyncHandlerInstrumentor.AsyncBeginInterceptorName,-1),
                new MethodMatch("System.IAsyncResult System.Web.IHttpAsyncHandler.BeginProcessRequest(System.Web.HttpContext,System.AsyncCallback,System.Object)",
                    ASPdotNETHttpAsyncHandlerInstrumentor.AsyncBeginInterceptorName,-1),
                new MethodMatch("System.Void EndProcessRequest(System.IAsyncResult)",
                    ASPdotNETHttpAsyncHandlerInstrumentor.AsyncEndInterceptorName,-1),
                new MethodMatch("System.Void System.Web.IHttpAsyncHandler.EndProcessRequest(System.IAsyncResult)",
                    ASPdotNETHttpAsyncHandlerInstrumentor.AsyncEndInterceptorName,-1),
            };

            // The same array is registered for both handler classes, so editing one entry changes
            // the instrumentation of both.
            Instrumentation.AddClassToInstrument("System.Web.Http.WebHost.HttpControllerHandler", methodMatch);
            Instrumentation.AddClassToInstrument("System.Web.HttpTaskAsyncHandler", methodMatch);
		}
	}
}
