using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Intercepts ScriptBuilder.addNamespaces by name alone, so every overload of that name is
	/// caught and handled by the "Ampla Patch" interceptor.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class AmplaPatchInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "Ampla Patch";

		/// <summary>
		/// Off unless turned on in configuration, so applications that lack the Ampla framework see
		/// no interception from this class.
		/// </summary>
		public override bool DisabledByDefault
		{
			get { return true; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public AmplaPatchInstrumentor()
		{
			//Need to set this instance to the instance we will return when the Instrumentation
			//property is accessed.
			Instrumentation = CreateDefaultInstrumentationInstance();
			Instrumentation.AddClassToInstrument("Citect.Ampla.Framework.Scripting.ScriptBuilder", new[]
			{
				new MethodMatch("addNamespaces", MethodMatchType.Name, new MethodTransformation(InterceptorName, 0)),
			});
		}
	}
}
