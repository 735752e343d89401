using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments directory services calls that query the directory and update it.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class DirectoryServicesExitInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the exit interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file. This is for making searcher calls.
		/// </summary>
		public const string SearcherExitInterceptorName = "Directory Searcher Exit";

		/// <summary>
		/// Name of the exit interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file. This is for making entry calls.
		/// </summary>
		public const string ServicesExitInterceptorName = "Directory Services Exit";

		/// <summary>
		/// Creates a new instance of this instrumentor.
		/// </summary>
		public DirectoryServicesExitInstrumentor()
		{
			//Need to set this instance to the instance we will return when the Instrumentation
			//property is accessed.
			Instrumentation = CreateDefaultInstrumentationInstance();

			// Calls that write to or reload a directory entry are reported as "Directory Services
			// Exit".
			Instrumentation.AddClassToInstrument("System.DirectoryServices.DirectoryEntry", new[]
			{
				new MethodMatch("System.Void CommitChanges()", ServicesExitInterceptorName, 0),
				new MethodMatch("System.Void RefreshCache()", ServicesExitInterceptorName, 0),
			});
			// Only the FindAll overload that takes a Boolean is listed; other search methods are
			// not intercepted here.
			Instrumentation.AddClassToInstrument("System.DirectoryServices.DirectorySearcher", new[]
			{
				new MethodMatch("System.DirectoryServices.SearchResultCollection FindAll(System.Boolean)", SearcherExitInterceptorName, 0),
			});
		}
	}
}
