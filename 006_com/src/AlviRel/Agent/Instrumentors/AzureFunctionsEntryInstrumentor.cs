/*
 * Marks the start of each Azure Functions execution by hooking the WebJobs host's function
 * executor with the entry interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments Azure Functions executions.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal sealed class AzureFunctionsEntryInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the entry interceptor.
		/// </summary>
		public const string InterceptorName = "AzureFunctions Entry";

		/// <summary>
		/// Creates a new instance of this instrumentor.
		/// </summary>
		public AzureFunctionsEntryInstrumentor()
		{
			Instrumentation = CreateDefaultInstrumentationInstance();

			// Built as an explicit ClassMatch and added to ClassMatches directly. The method is
			// matched by full signature, so all four parameter types must match exactly, and an
			// overload with a different parameter list is not hooked.
			ClassMatch cm = new ClassMatch("Microsoft.Azure.WebJobs.Host.Executors.FunctionExecutor", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
			cm.MethodMatches.Add(new MethodMatch("System.Threading.Tasks.Task ExecuteWithWatchersAsync(Microsoft.Azure.WebJobs.Host.Executors.IFunctionInstance,System.Collections.Generic.IReadOnlyDictionary`2<System.String,Microsoft.Azure.WebJobs.Host.Bindings.IValueProvider>,Microsoft.Azure.WebJobs.Host.TraceWriter,System.Threading.CancellationTokenSource)", MethodMatchType.Signature, InterceptorName, -1));
			Instrumentation.ClassMatches.Add(cm);
		}
	}
}
