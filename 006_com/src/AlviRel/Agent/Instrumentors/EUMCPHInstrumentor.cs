using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Intercepts Page.OnInit for the "EUMCPH" interceptor; off unless turned on in configuration.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class EUMCPHInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "EUMCPH";

		/// <summary>
		/// Off unless it is turned on in configuration.
		/// </summary>
		public override bool DisabledByDefault
		{
			get { return true; }
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        public EUMCPHInstrumentor()
        {
            //Need to set this instance to the instance we will return when the Instrumentation
            //property is accessed.
            Instrumentation = CreateDefaultInstrumentationInstance();

		    // Only Page.OnInit with an EventArgs argument is matched, so every page is intercepted
		    // as it initializes.
		    Instrumentation.AddClassAndMethodToInstrument("System.Web.UI.Page", "System.Void OnInit(System.EventArgs)", InterceptorName, 0);
		}
	}
}
