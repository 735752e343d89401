/*
 * Supplies the analytics writer with sink tasks that send queued byte buffers over HTTP. One
 * communicator is built from the sink parameters at construction and passed to every sink this
 * instance creates. getNewSinkWriterTask picks the sink type on each call, and destroy disposes
 * the communicator.
 */
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.service.analytics.writer;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace AlviRel.Agent.Analytics
{
	public class DotNetWriteMaster : WriterMaster
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.analytics.DotNetWriteMaster");

		private readonly HttpCommunicator _httpCommunicator;

		public DotNetWriteMaster(WriterParameters parameters, SinkParameters sinkParameters) : base(parameters, sinkParameters)
		{
			// Built once here, so every sink from this instance shares this communicator until
			// destroy disposes it.
			_httpCommunicator = sinkParameters.CreateHttpCommunicator();
		}

		protected internal override SinkWriterTask getNewSinkWriterTask(long inputPollMillis, ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool, SinkParameters sinkParameters, IAgentAtomicLong numDroppedMessages)
		{
			SinkWriterTask sinkWriterTask;

			// With agentless mode off, HttpSink gets the regular batch limit; otherwise
			// EventsServiceSink gets the agentless batch limit and the dropped-message counter.
			if (!isAgentlessEnabled())
			{
				Log.Log(LogLevel.Info, "Using HttpSink");

				sinkWriterTask = new SinkWriterTask(new HttpSink(_httpCommunicator, 
					inputPollMillis, 
					pendingWriteByteBuffers, 
					asyncTaskStopPoisonInput, 
					pool, 
					sinkParameters), 
					sinkParameters.getSendBatchMax());
			}
			else
			{
				Log.Log(LogLevel.Info, "Using EventsServiceSink");

				sinkWriterTask = new SinkWriterTask(new EventsServiceSink(_httpCommunicator, 
						inputPollMillis, 
						pendingWriteByteBuffers, 
						asyncTaskStopPoisonInput, 
						pool,
						sinkParameters, 
						numDroppedMessages), 
						sinkParameters.getAgentlessSendBatchMax());
			}

			return sinkWriterTask;
		}

		public override void destroy(bool graceful)
		{
			// Disposed before base.destroy runs, which receives the graceful flag unchanged.
			_httpCommunicator.Dispose();
			base.destroy(graceful);
		}
	}
}
