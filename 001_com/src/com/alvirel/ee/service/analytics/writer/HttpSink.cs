/*
 * Sends batches of byte-array messages to a remote HTTP endpoint as one JSON array per POST,
 * retrying on IO failures. writeToOutput loops over DoWrite and pauses between IOExceptions.
 * DoWrite has ReusableJsonEntity size the batch, passes it to HttpCommunicator and updates the
 * inherited sent, error, latency and throughput counters. As the entity writes each message, it
 * moves it from the batch list into its own assumed-sent list. Clear later returns those arrays to
 * the pool on success, or puts them back into the batch list in their original order for
 * resending.
 */
namespace com.alvirel.ee.service.analytics.writer
{
	using com.alvirel.ee.service.analytics.common;
	using com.alvirel.ee.util.csspecific;
	using HttpCommunicator = AlviRel.Controller_api.Communication.Http.HttpCommunicator;
	using HttpCommunicatorException = AlviRel.Controller_api.Communication.Http.HttpCommunicatorException;

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Threading;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using LogManager = AlviRel.Log.LogManager;
	using AlviRel.Agent.Analytics;

	internal class HttpSink : Sink
	{
		private static readonly LazyLogger Log = new LazyLogger("com.ralbevel.ee.service.analytics.writer.HttpSink");
		/// <summary>
		/// Wraps Log with a rate limit; used for the pause message that repeats on every retry.
		/// </summary>
		private static readonly ILogger RateLimitLog = LogManager.CreateRateLimitLogger(Log, 2, 600000);

		private readonly HttpCommunicator _httpCommunicator;
		private readonly SinkParameters _sinkParameters;
		private readonly ReusableJsonEntity _reusableJsonEntity;
		private readonly System.Uri _uri;

		internal HttpSink(HttpCommunicator httpCommunicator, long inputPollMillis, com.alvirel.ee.util.csspecific.collections.ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool, SinkParameters sinkParameters) : base(inputPollMillis, pendingWriteByteBuffers, asyncTaskStopPoisonInput, pool, sinkParameters.getThroughputCollectionIntervalMillis(), sinkParameters.getThroughputCollectionIntervalClock())
		{
			this._httpCommunicator = httpCommunicator;
			this._sinkParameters = sinkParameters;

			if (sinkParameters.isAuthenticationRequired())
			{
				// Only the path and query of the server URL are kept, as a relative URI, so
				// scheme, host and port are dropped here; with authentication the account name
				// becomes one more path segment.
				_uri = new System.Uri(new System.Uri(sinkParameters.getServerUrlHttp() + "/" + sinkParameters.getAccountName()).PathAndQuery, System.UriKind.Relative);
			}
			else
			{
				_uri = new System.Uri(new System.Uri(sinkParameters.getServerUrlHttp()).PathAndQuery, System.UriKind.Relative);
			}

			this._sinkParameters = sinkParameters;

			// One entity is shared by every batch this sink writes and holds per-batch state
			// between Reuse and Clear.
			this._reusableJsonEntity = new ReusableJsonEntity(asyncTaskStopPoisonInput, pool);
		}

		protected internal override long writeToOutput(IList<byte[]> sources) //throws SinkWriterException
		{
			// A configured maximum of -1 means retry without limit; other values are counted down
			// below.
			bool unlimitedRetry = _sinkParameters.getSendAttemptMax() == -1;
			if (unlimitedRetry)
			{
				Log.Debug($"Unlimited retry set to send data to {_uri}");
			}

			int numConnectAttempted = _sinkParameters.getSendAttemptMax();
			bool setConnectAttemptMaxToZeroRetryOnClientCertificateHandshakeFailure = false;
			// Trace with a maximum of 2: failures at counts 2, 1 and 0. At 0 the large pause is
			// used and the count is bumped to 1, the decrement brings it back to 0, and the flag
			// restores it to 2 on the next pass. IOExceptions therefore keep being retried until a
			// write succeeds, the thread is interrupted or another exception type is thrown.
			while (unlimitedRetry || numConnectAttempted >= 0)
			{
				try
				{
					if (setConnectAttemptMaxToZeroRetryOnClientCertificateHandshakeFailure)
					{
						setConnectAttemptMaxToZeroRetryOnClientCertificateHandshakeFailure = false; // reset it
						numConnectAttempted = _sinkParameters.getSendAttemptMax();
					}

					Log.Debug($"Write output using {_sinkParameters}");

					Stopwatch clock = Stopwatch.StartNew();
					int res = DoWrite(sources);
					// Latency covers only the successful attempt, not earlier failures or pauses.
					latencyMillis.set(clock.ElapsedMilliseconds);
					computeThroughputAndReset();

					Log.Debug($"Write successful with write response {res}");

					return res;
				}
				catch (IOException e)
				{
					long pauseIntervalMillis = _sinkParameters.getSendAttemptPauseMillis();

					// Attempts are used up: use the longer pause and arrange for the count to be
					// restored on the next pass.
					if (numConnectAttempted == 0)
					{
						pauseIntervalMillis = _sinkParameters.getSendAttemptPauseLargeMillis();
						numConnectAttempted++;
						setConnectAttemptMaxToZeroRetryOnClientCertificateHandshakeFailure = true;
					}

					Log.Warn(e, $"Error occurred while attempting to send data to [{_uri}]. Retry attempts remaining [{(unlimitedRetry ? "Unlimited" : (numConnectAttempted - 1).ToString())}]");

					try
					{
						ILogger rateLimitLog = RateLimitLog;
						rateLimitLog.Info($"Thread will pause for [{pauseIntervalMillis}] millis before re-attempting");

						// Thread.Sleep takes int milliseconds, hence the cast.
						Thread.Sleep((int) pauseIntervalMillis);
					}
					catch (ThreadInterruptedException)
					{
						Log.Warn("Thread was interrupted");
						// An interrupt ends retrying; the method falls through and returns 0.
						break;
					}
				}
				catch (Exception t)
				{
					// Exceptions other than IOException are logged and rethrown without any retry.
					Log.Warn(t, "Encountered non-retryable exception");
					throw;
				}

				if (!unlimitedRetry)
				{
					numConnectAttempted--;
				}
			}

			// Reached after an interrupted pause, or when the configured maximum is below -1 and
			// the loop never runs.
			return 0;
		}

		private int DoWrite(IList<byte[]> sources) //throws IOException
		{
			int totalSize = sources.Count;
			// Reuse returns false when the poison marker is in the batch; -1 is then returned with
			// no request sent and no counter changed.
			if (!_reusableJsonEntity.Reuse(sources))
			{
				return -1;
			}
			// Captured before the request because WriteRequest removes messages from this same
			// list as it writes them.
			int numNotSent = sources.Count;

			bool requestExceptionFree = false;
			try
			{
				HttpStatusCode httpStatusCode;
				string reasonPhrase;
				try
				{
					httpStatusCode = _httpCommunicator.ExecuteHttpRequest(_sinkParameters, _uri, "POST", null, _reusableJsonEntity, out reasonPhrase);
				}
				catch (HttpCommunicatorException e)
				{
					throw new IOException("Remote server at [" + _uri + "] failed", e);
				}

				// Only 200 and 202 count as success; any other status becomes an IOException, so
				// writeToOutput retries it.
				if (HttpStatusCode.OK == httpStatusCode || HttpStatusCode.Accepted == httpStatusCode)
				{
					numSentMessages.addAndGet(numNotSent);
					throughputMessageCount += numNotSent;
					requestExceptionFree = true;
				}
				else
				{
					throw new IOException("Remote server at [" + _uri + "] returned:\n  Status code: " + httpStatusCode + "\n  Reason: " + reasonPhrase);
				}
			}
			finally
			{
				// One send error is counted per failed request, whatever the number of messages in
				// it.
				if (!requestExceptionFree)
				{
					numSendErrors.addAndGet(1);
				}

				// On success the written arrays go back to the pool; on failure they are restored
				// to the sources list for the next attempt.
				_reusableJsonEntity.Clear(requestExceptionFree);
			}

			// Returns the batch size, not the HTTP status.
			return totalSize;
		}


		public override void close()
		{
			// Puts any messages still held as assumed sent back into the batch list rather than
			// the pool.
			_reusableJsonEntity.Clear(false);
		}
	}

	internal class ReusableJsonEntity
	{
		/// <summary>
		/// Messages already copied to the output stream for the current request, in write order,
		/// which is reverse list order.
		/// </summary>
		private readonly IList<byte[]> _messagesAssumedSent;
		private readonly byte[] _asyncTaskStopPoisonInput;
		private readonly Pool<byte[]> _pool;
		private readonly byte[] _jsonArrayStart = Encoding.UTF8.GetBytes("[");
		private readonly byte[] _jsonCommaSpace = Encoding.UTF8.GetBytes(", ");
		private readonly byte[] _jsonArrayEnd = Encoding.UTF8.GetBytes("]");
		/// <summary>
		/// Byte length of the JSON array as computed by Reuse; -1 between batches.
		/// </summary>
		private int _contentLength;
		/// <summary>
		/// The caller's batch list itself, not a copy, so removals in WriteRequest and re-adds in
		/// Clear change the caller's list.
		/// </summary>
		private IList<byte[]> _messagesToSend;


		public ReusableJsonEntity(byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool)
		{
			this._asyncTaskStopPoisonInput = asyncTaskStopPoisonInput;
			this._pool = pool;
			this._messagesAssumedSent = new List<byte[]>();
			_messagesToSend = new List<byte[]>();
			Clear(true);
		}

		public void Clear(bool shouldClearContents)
		{
			// clear contents and return back to the pool or send back to queues for re-sending


			//Note: the following code is sensitive to the order of the removal from the lists.  The removal from the _messagesAssumedSent should not be changed from LIFO in order to maintain order.

			for (int i = (_messagesAssumedSent.Count - 1); i >= 0; i--)
			{
				// Walking from the end undoes WriteRequest's order. With sources [A, B, C],
				// WriteRequest writes C, B, A, so this list holds [C, B, A], and on failure the
				// loop re-adds A, B, C, restoring the original order.
				byte[] @event = _messagesAssumedSent[i];
				_messagesAssumedSent.RemoveAt(i);
				if (shouldClearContents)
				{
					_pool.resetAndReturn(@event);
				}
				else
				{
					// message not sent. Add back to '_messagesToSend' so that it gets re-sent
					_messagesToSend.Add(@event);
				}
			}

			// Drops only the reference; the caller's list keeps any messages re-added above.
			_messagesToSend = null;
			_contentLength = -1;
		}

		// not considered threadsafe
		public bool Reuse(IList<byte[]> msgs)
		{
			bool asyncStopTaskPoisonFound = false;
			this._messagesToSend = msgs;
			// Example: three messages of 10, 20 and 30 bytes give 1 + 30 + (2 + 20) + (2 + 10) + 1
			// = 66. The separator is added for every message except the one at the last index,
			// which is visited first.
			_contentLength = _jsonArrayStart.Length;
			for (int i = (_messagesToSend.Count - 1); i >= 0; i--)
			{
				byte[] msg = _messagesToSend[i];
				// Reference comparison: only the exact poison array instance stops the scan, not
				// an array with equal bytes.
				if (msg == _asyncTaskStopPoisonInput)
				{
					asyncStopTaskPoisonFound = true;
					break;
				}
				if (i < (_messagesToSend.Count - 1))
				{
					_contentLength += _jsonCommaSpace.Length;
				}
				_contentLength += msg.Length;
			}

			_contentLength += _jsonArrayEnd.Length;

			return !asyncStopTaskPoisonFound;
		}

		public void WriteRequest(Stream strm) //throws IOException
		{
			strm.Write(_jsonArrayStart, 0, _jsonArrayStart.Length);
			int lastIndex = _messagesToSend.Count - 1;
			// Messages are written from last index to first, so the JSON array lists them in
			// reverse of batch order.
			for (int i = lastIndex; i >= 0; i--)
			{
				if (i < lastIndex)
				{
					strm.Write(_jsonCommaSpace, 0, _jsonCommaSpace.Length);
				}
				bool assumeSent = false;

				byte[] msg = _messagesToSend[i];
				// Removed before writing, so each message ends up in exactly one of the two lists
				// whether the write succeeds or throws.
				_messagesToSend.RemoveAt(i);
				try
				{
					strm.Write(msg, 0, msg.Length);
					assumeSent = true;
				}
				finally
				{
					if (assumeSent)
					{
						_messagesAssumedSent.Add(msg);
					}
					else
					{
						//need to add these back so that the .Clear() can do it's job releasing them back to their source (thread pool):
						_messagesToSend.Add(msg);
					}
				}
			}

			strm.Write(_jsonArrayEnd, 0, _jsonArrayEnd.Length);
		}
	}

}
