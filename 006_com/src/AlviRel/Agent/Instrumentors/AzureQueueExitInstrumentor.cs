using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments Azure queue methods.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class AzureQueueExitInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the exit interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "Azure Queue Send Exit";

		/// <summary>
		/// Creates a new instance of this instrumentor.
		/// </summary>
		public AzureQueueExitInstrumentor()
		{
            // Intercepts AddMessage on both queue APIs as outgoing calls.
            Instrumentation = CreateDefaultInstrumentationInstance();
			
			// This exit interceptor uses index 0, like the other exit instrumentors, while the
			// queue entry instrumentor uses -1.
			MethodTransformation md = new MethodTransformation(InterceptorName, 0);
			// The first three overloads belong to StorageClient; the last one, with request
			// options and an operation context, belongs to the v2 Storage API.
			MethodMatch[] mms = new[]
			{
				new MethodMatch("System.Void AddMessage(Microsoft.WindowsAzure.StorageClient.CloudQueueMessage)", md),
				new MethodMatch("System.Void AddMessage(Microsoft.WindowsAzure.StorageClient.CloudQueueMessage,System.TimeSpan)", md),
				new MethodMatch("System.Void AddMessage(Microsoft.WindowsAzure.StorageClient.CloudQueueMessage,System.Nullable`1<System.TimeSpan>,System.Nullable`1<System.TimeSpan>)", md),
				new MethodMatch("System.Void AddMessage(Microsoft.WindowsAzure.Storage.Queue.CloudQueueMessage,System.Nullable`1<System.TimeSpan>,System.Nullable`1<System.TimeSpan>,Microsoft.WindowsAzure.Storage.Queue.QueueRequestOptions,Microsoft.WindowsAzure.Storage.OperationContext)", md),
			};
			// The same list goes to both CloudQueue types so that either client library is
			// covered.
			Instrumentation.AddClassToInstrument("Microsoft.WindowsAzure.StorageClient.CloudQueue", mms);
			Instrumentation.AddClassToInstrument("Microsoft.WindowsAzure.Storage.Queue.CloudQueue", mms);
		}
	}
}
