using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Makes sure that the business transaction for an ASP.NET has the HttpContext set as root data.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class ASPdotNETInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "ASP.NET";
        /// <summary>
        /// Constructor.
        /// </summary>
        public ASPdotNETInstrumentor()
		{
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
		    Instrumentation = CreateDefaultInstrumentationInstance();
		    // One transformation is shared by every match in this class, so all of them report to
		    // the same "ASP.NET" interceptor.
		    MethodTransformation md = new MethodTransformation(InterceptorName, -1);
		    // TransferRequestHandler implements IHttpHandler and would otherwise be caught by the
		    // interface rule below, so it is excluded by exact name.
		    Instrumentation.AddClassToIgnore("System.Web.Handlers.TransferRequestHandler", StringMatchType.Equals);
            // Requests run in ASP compatibility mode pass through ExecuteAspCompatCode, so that
            // method is intercepted as well.
            Instrumentation.AddClassToInstrument("System.Web.Util.AspCompatApplicationStep", ClassMatchType.IsClass, new[]
            {
                new MethodMatch("System.Void ExecuteAspCompatCode()", md)
            });
            // Both the public and the explicit ProcessRequest signatures are listed, so handlers
            // implementing the interface either way are caught.
            Instrumentation.AddClassToInstrument("System.Web.IHttpHandler", ClassMatchType.ImplementsInterfaceSearchAll, new[]
            {
                new MethodMatch("System.Void ProcessRequest(System.Web.HttpContext)", md),
                new MethodMatch("System.Void System.Web.IHttpHandler.ProcessRequest(System.Web.HttpContext)", md)
            });
		}
	}
}
