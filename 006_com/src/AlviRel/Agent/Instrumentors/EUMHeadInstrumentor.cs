using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instrument the service to provide an ASP application's header with EUM information/JavaScript.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class EUMHeadInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "EUMHead";
        /// <summary>
        /// Constructor.
        /// </summary>
        public EUMHeadInstrumentor()
		{
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();
            // RenderChildren of HtmlHead runs while the page head is being written, which is where
            // the header script goes.
            Instrumentation.AddClassAndMethodToInstrument(
                                "System.Web.UI.HtmlControls.HtmlHead",
                                "System.Void RenderChildren(System.Web.UI.HtmlTextWriter)",
                                InterceptorName, 0);
		}
	}
}
