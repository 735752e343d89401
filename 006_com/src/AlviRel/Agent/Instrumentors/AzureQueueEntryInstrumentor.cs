using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments Azure queue methods.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class AzureQueueEntryInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the entry interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string InterceptorName = "Azure Queue Receive Entry";

		/// <summary>
		/// Creates a new instance of this instrumentor.
		/// </summary>
		public AzureQueueEntryInstrumentor()
		{
            // Intercepts queue message reads, covering both the older StorageClient API and the v2
            // Storage Queue API.
            Instrumentation = CreateDefaultInstrumentationInstance();
			
			// The entry interceptor uses index -1, as the other entry instrumentors do.
			MethodTransformation md = new MethodTransformation(InterceptorName, -1);
			// The same three signatures go to both CloudQueue types; each type only has the
			// signatures of its own API.
			MethodMatch[] mms = new[]
			{
				new MethodMatch("Microsoft.WindowsAzure.StorageClient.CloudQueueMessage GetMessage()", md),
				new MethodMatch("Microsoft.WindowsAzure.StorageClient.CloudQueueMessage GetMessage(System.TimeSpan)", md),
				new MethodMatch("Microsoft.WindowsAzure.Storage.Queue.CloudQueueMessage GetMessage(System.Nullable`1<System.TimeSpan>,Microsoft.WindowsAzure.Storage.Queue.QueueRequestOptions,Microsoft.WindowsAzure.Storage.OperationContext)", md),
			};
			// The older StorageClient queue.
			Instrumentation.AddClassToInstrument("Microsoft.WindowsAzure.StorageClient.CloudQueue", mms);
			// The v2 Storage queue.
			Instrumentation.AddClassToInstrument("Microsoft.WindowsAzure.Storage.Queue.CloudQueue", mms);
		}
	}
}
