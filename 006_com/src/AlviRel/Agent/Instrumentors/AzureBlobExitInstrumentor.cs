/*
 * Registers exit points for Azure blob storage calls in two client generations. For the older
 * StorageClient classes, the synchronous upload, download, copy and list methods all map to one
 * exit interceptor. For the v2 library, the generic executor is hooked instead. There, synchronous
 * execution uses that same exit interceptor, while asynchronous calls are split between a begin
 * interceptor on BeginExecuteAsync and an end interceptor on the async result's OnComplete.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
	/// <summary>
	/// Instruments Azure Blob methods.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=false)]
	internal sealed class AzureBlobExitInstrumentor : AInstrumentor, INetFxInstrumentor
	{
		/// <summary>
		/// Name of the exit interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string ExitInterceptorName = "Azure Blob Exit";

		/// <summary>
		/// Name of the exit interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string ExitAsyncBeginInterceptorName = "Azure Blob Exit Async Begin";

		/// <summary>
		/// Name of the exit interceptor. This must match the interceptor type defined in
		/// an entry in the interceptors.xml file.
		/// </summary>
		public const string ExitAsyncEndInterceptorName = "Azure Blob Exit Async End";

		/// <summary>
		/// Creates a new instance of this instrumentor.
		/// </summary>
		public AzureBlobExitInstrumentor()
		{
            // Assigned first because every later step reads ClassMatches or calls helper methods
            // on this instance.
            Instrumentation = CreateDefaultInstrumentationInstance();
		    
			// md1 covers each synchronous call, including the v2 ExecuteSync, so both library
			// generations report through the same exit interceptor.
			MethodTransformation md1 = new MethodTransformation(ExitInterceptorName, 0);
			// md2 and md3 form a pair: md2 marks the start of a v2 asynchronous request and md3
			// its completion.
			MethodTransformation md2 = new MethodTransformation(ExitAsyncBeginInterceptorName, 0);
			MethodTransformation md3 = new MethodTransformation(ExitAsyncEndInterceptorName, 0);

			// Shared base list of CloudBlob operations, copied into the match for CloudBlob and
			// into the match for each blob subclass below, since each class gets its own
			// ClassMatch.
			MethodMatch[] mms = new[]
			{
				new MethodMatch("System.Void CopyFromBlob(Microsoft.WindowsAzure.StorageClient.CloudBlob)", md1),
				new MethodMatch("System.Void CopyFromBlob(Microsoft.WindowsAzure.StorageClient.CloudBlob, Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.String DownloadText(Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.Void DownloadToFile(String,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.Void DownloadToStream(System.IO.Stream,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.Byte[] DownloadByteArray(Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.String UploadText(String,Encoding,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.Void UploadFile(String,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.Void UploadFromStream(System.IO.Stream,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
				new MethodMatch("System.Void UploadByteArray(uint8[],Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
			};
			ClassMatch cMatch = new ClassMatch("Microsoft.WindowsAzure.StorageClient.CloudBlob", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
			cMatch.MethodMatches.AddRange(mms);
			Instrumentation.ClassMatches.Add(cMatch);

			// Page blobs get the base list plus the two WritePages overloads, which are matched
			// only for this class.
			ClassMatch pbCMatch = new ClassMatch("Microsoft.WindowsAzure.StorageClient.CloudPageBlob", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
			pbCMatch.MethodMatches.AddRange(mms);
			pbCMatch.MethodMatches.Add(new MethodMatch("System.Void WritePages(System.IO.Stream,System.Int64)", md1));
			pbCMatch.MethodMatches.Add(new MethodMatch("System.Void WritePages(System.IO.Stream,System.Int64,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1));
			Instrumentation.ClassMatches.Add(pbCMatch);

			// Block blobs get the base list plus the block-list download and the PutBlock and
			// PutBlockList uploads.
			ClassMatch bbCMatch = new ClassMatch("Microsoft.WindowsAzure.StorageClient.CloudBlockBlob", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
			bbCMatch.MethodMatches.AddRange(mms);
			bbCMatch.MethodMatches.Add(new MethodMatch("System.Collections.Generic<Microsoft.WindowsAzure.StorageClient.ListBlockItem> DownloadBlockList(Microsoft.WindowsAzure.StorageClient.BlockListingFilter,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1));
			bbCMatch.MethodMatches.Add(new MethodMatch("System.Void PutBlock(String,System.IO.Stream,String,Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1));
			bbCMatch.MethodMatches.Add(new MethodMatch("System.Void PutBlockList(System.Collections.Generic.IEnumerable<String>,BlobRequestOptions)", md1));
			Instrumentation.ClassMatches.Add(bbCMatch);

			// Container listing goes through the helper with a single signature, so only ListBlobs
			// on CloudBlobContainer is hooked.
			Instrumentation.AddClassToInstrument("Microsoft.WindowsAzure.StorageClient.CloudBlobContainer", new[]
			{
				new MethodMatch("System.Collections.Generic.IEnumerable`1<Microsoft.WindowsAzure.StorageClient.IListBlobItem> ListBlobs(Microsoft.WindowsAzure.StorageClient.BlobRequestOptions)", md1),
			});

			// Azure Blob Storage v2
			ClassMatch cmAz2ComplEvents = new ClassMatch("Microsoft.WindowsAzure.Storage.Core.Util.StorageCommandAsyncResult", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
			// Completion side of a v2 async call, paired with the BeginExecuteAsync match below.
			cmAz2ComplEvents.MethodMatches.Add(new MethodMatch("System.Void OnComplete()", md3));
			Instrumentation.ClassMatches.Add(cmAz2ComplEvents);
			ClassMatch cmAz2Storage = new ClassMatch("Microsoft.WindowsAzure.Storage.Core.Executor.Executor", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
			// Generic begin method, where T1 is the command's result type; the begin interceptor
			// is attached here rather than on each blob method.
			cmAz2Storage.MethodMatches.Add(new MethodMatch("Microsoft.WindowsAzure.Storage.ICancellableAsyncResult BeginExecuteAsync<T1>(Microsoft.WindowsAzure.Storage.Core.Executor.RESTCommand`1<T1>,Microsoft.WindowsAzure.Storage.RetryPolicies.IRetryPolicy,Microsoft.WindowsAzure.Storage.OperationContext,System.AsyncCallback,System.Object)", md2));
			cmAz2Storage.MethodMatches.Add(new MethodMatch("T1 ExecuteSync<T1>(Microsoft.WindowsAzure.Storage.Core.Executor.RESTCommand`1<T1>,Microsoft.WindowsAzure.Storage.RetryPolicies.IRetryPolicy,Microsoft.WindowsAzure.Storage.OperationContext)", md1));
			Instrumentation.ClassMatches.Add(cmAz2Storage);
		}
	}
}
