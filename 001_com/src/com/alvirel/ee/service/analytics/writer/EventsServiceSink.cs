/*
 * Sends batches of analytics events to the events service over HTTP as a Sink. Before each write
 * attempt, satisfyCreators makes sure the event type schema is registered, using POST with a PUT
 * update on Conflict, and caches success. doWrite sends the batch through the reusable JSON entity
 * with PATCH for business transaction events or POST for auto-collected data, and
 * ResponsePostProcessing turns the status into counters or a SinkWriterException. writeToOutput
 * drives this with a retry loop whose pauses come from SinkParameters or from the exception.
 */
using AlviRel.Agent.Analytics;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using AlviRel.Shared;
using com.alvirel.ee.util.csspecific.collections;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

using static com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;

namespace com.alvirel.ee.service.analytics.writer
{

	public class EventsServiceSink : Sink
	{
		private const string QUERY_PARAMS = "?_idPath=requestGUID&_mergeFields=segments";
		private const string EVENT_SUFFIX = "/event";
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.analytics.EventsServiceSink");
		private static readonly ILogger RateLimitLog = LogManager.CreateRateLimitLogger(Log, 2, 600000L);
		private readonly HttpCommunicator _httpCommunicator;
		private readonly SinkParameters _sinkParameters;
		private readonly ReusableJsonEntity _reusableJsonEntity;
		/// <summary>
		/// Set once the schema is accepted; while false, every write attempt first sends the schema
		/// again.
		/// </summary>
		private bool isRegistered;

		/// <summary>
		/// Builds on getEventsUri; for a business transaction sink this gives the event service URL
		/// followed by /v3/events/biz_txn_v1/event?_idPath=requestGUID&amp;_mergeFields=segments.
		/// </summary>
		protected static Uri getPatchUri(SinkParameters sinkParameters)
		{
			return new Uri(getEventsUri(sinkParameters).AbsoluteUri + QUERY_PARAMS);
		}

		protected static Uri getEventsUri(SinkParameters sinkParameters)
		{
			return new Uri(getApiUri(sinkParameters).AbsoluteUri + EVENT_SUFFIX);
		}

		/// <summary>
		/// Event service URL plus the per-type path from EventTypeConstants; schemas are registered
		/// and updated here.
		/// </summary>
		protected static Uri getApiUri(SinkParameters sinkParameters)
		{
            return new Uri(sinkParameters.getEventServiceUrl() + EventTypeConstants.getApiPath(sinkParameters.getEventType()));
		}

		/// <summary>
		/// The throughput interval and clock come from SinkParameters, and the JSON entity is given
		/// the same poison input and buffer pool as the base Sink.
		/// </summary>
		public EventsServiceSink(HttpCommunicator httpCommunicator, long inputPollMillis, com.alvirel.ee.util.csspecific.collections.ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, com.alvirel.ee.service.analytics.common.Pool<byte[]> pool, SinkParameters sinkParameters, com.alvirel.ee.util.spi.IAgentAtomicLong numDroppedMessages) : base(inputPollMillis, pendingWriteByteBuffers, asyncTaskStopPoisonInput, pool, sinkParameters.getThroughputCollectionIntervalMillis(), sinkParameters.getThroughputCollectionIntervalClock())
		{
			_httpCommunicator = httpCommunicator;
			_sinkParameters = sinkParameters;
			_reusableJsonEntity = new ReusableJsonEntity(asyncTaskStopPoisonInput, pool);
		}

        internal protected override long writeToOutput(IList<byte[]> sources)
        {
            // A send attempt maximum of -1 means retry forever; a value below -1 makes the loop
            // condition false at once, so the method returns 0 without sending.
            bool retryCountIsInfinite = _sinkParameters.getSendAttemptMax() == -1;
            int remainingRetryAttempts = _sinkParameters.getSendAttemptMax();
            bool isFirstLargerPause = false;
            // The loop ends only by returning a write result, by an interrupted sleep returning 0,
            // or by rethrowing a non-IO exception. With a finite maximum N, a failure seen when
            // remaining is 0 uses the large pause and keeps remaining at 0, and the next attempt
            // that gets past registration restores N. For N=2 the pauses run normal, normal,
            // large, then repeat. An infinite setting never reaches the large pause.
            for (; retryCountIsInfinite || remainingRetryAttempts >= 0;)
            {
                try
                {
                    Log.Debug($"Write output using {_sinkParameters}");
                    // at this point, registration may have been undergoing, re-check and block to ensure resiliency
                    satisfyCreators();
                    // The full attempt count is restored only once registration has succeeded on
                    // the attempt after a large pause.
                    if (isFirstLargerPause)
                    {
                        isFirstLargerPause = false;
                        remainingRetryAttempts = _sinkParameters.getSendAttemptMax();
                    }
                    // Latency covers only doWrite, not registration, and throughput is computed
                    // only after a completed write.
                    Stopwatch sw = Stopwatch.StartNew();
                    int writeResponse = doWrite(sources);
                    latencyMillis.set(sw.ElapsedMilliseconds);
                    computeThroughputAndReset();
                    Log.Debug($"Write successful with write response {writeResponse}");
                    return writeResponse;
                }
                catch (IOException e)
                {
                    long pauseBeforeReattemptMillis = _sinkParameters.getSendAttemptPauseMillis();
                    // A SinkWriterException carries its own pause, such as the license-limit pause
                    // for NotAcceptable, which replaces the configured default.
                    if (e is SinkWriterException sinkWriterException)
                    {
                        pauseBeforeReattemptMillis = sinkWriterException.getPauseIntervalMillis();
                    }
                    if (remainingRetryAttempts == 0)
                    {
                        pauseBeforeReattemptMillis = _sinkParameters.getSendAttemptPauseLargeMillis();
                        remainingRetryAttempts++;
                        isFirstLargerPause = true;
                    }
                    Log.Warn(e, $"Error occurred while attempting to send data to [{_sinkParameters.getEventServiceUrl()}]. " +
                             $"Retry attempts remaining [{(retryCountIsInfinite ? "Unlimited" : (remainingRetryAttempts - 1).ToString())}]");
                    try
                    {
                        RateLimitLog.Info($"Thread will pause for [{pauseBeforeReattemptMillis}] millis before re-attempting");
                        // Interrupting this sleep ends the retries: the loop breaks and the method
                        // returns 0.
                        Thread.Sleep((int)pauseBeforeReattemptMillis);
                    }
                    catch (ThreadInterruptedException)
                    {
                        Log.Warn( "Thread was interrupted");
                        break;
                    }
                }
                catch (Exception t)
                {
                    // Any other exception, such as the ArgumentException for an unsupported event
                    // type, is logged and rethrown without retry.
                    Log.Warn(t, "Encountered non-retryable exception");
                    throw;
                }
                if (!retryCountIsInfinite)
                {
                    remainingRetryAttempts--;
                }
            }
            return 0;
        }

        private void satisfyCreators()
		{
            // Once registration succeeds it is skipped for the rest of this sink's lifetime.
            if (isRegistered)
            {
                Log.Trace("Event type already registered.");
                return;
            }
            HttpStatusCode status = registerEventType(out string errorMsg);
            // A Conflict on POST is answered with a PUT of the current schema; if that update
            // returns BadRequest or Conflict, the method returns without marking registration, so
            // the next attempt tries again.
            if (status == HttpStatusCode.Conflict)
            {
				status = updateEventType(out string errMsg);
				if (status == HttpStatusCode.OK || status == HttpStatusCode.Accepted)
				{
					Log.Debug( "Event type updated.");
					isRegistered = true;
					return;
				}
			}
			else
			{
				if (status == HttpStatusCode.OK || status == HttpStatusCode.Accepted)
				{
					Log.Debug( "Event type registered.");
					isRegistered = true;
					return;
				}

				// Any other registration result becomes a SinkWriterException, so writeToOutput
				// pauses and retries.
				long pauseBeforeReattemptMillis = _sinkParameters.getSendAttemptPauseMillis();
				if (status == HttpStatusCode.NotAcceptable)
				{
					pauseBeforeReattemptMillis = _sinkParameters.getLicenseLimitPauseMillis();
				}
				throw new SinkWriterException("Remote server at [" + _sinkParameters.getEventServiceUrl() + "] returned for updating event type:\n  Status code: " + status.ToString() + "\n  Reason: " + errorMsg, pauseBeforeReattemptMillis);
			}
		}

        internal virtual int doWrite(IList<byte[]> sources)
        {
            // The count read before Reuse is the return value, while the count read after Reuse is
            // credited to the sent-message counters.
            bool success = false;
            int numMessagesToSend = sources.Count;
            // When Reuse returns false, nothing is sent, no error is counted and -1 is returned,
            // which writeToOutput passes back as the write result.
            if (!_reusableJsonEntity.Reuse(sources))
            {
                return -1;
            }
            int currentMessageCount = sources.Count;
            string method;
            Uri address;
            try
            {
                if (_sinkParameters.getEventType() == EventType.BIZ_TXN_EVENT)
                {
                    method = "PATCH";
                    // Only the path and query are passed, as a relative URI, together with
                    // _sinkParameters to the communicator.
                    address = new Uri(getPatchUri(_sinkParameters).PathAndQuery, UriKind.Relative);
                }
                else if (_sinkParameters.getEventType() == EventType.AUTO_DATA_EVENT)
                {
                    method = "POST";
                    address = new Uri(getEventsUri(_sinkParameters).PathAndQuery, UriKind.Relative);
                }
                else
                {
                    throw new ArgumentException($"Unsupported event type {_sinkParameters.getEventType()}. " +
                                                $"Suspect Sink Parameters: {_sinkParameters}");
                }
                HttpStatusCode status;
                string errorMsg;
                try
                {
                    status = _httpCommunicator.ExecuteHttpRequest(_sinkParameters, address, method, getUserAgent(),
                                                                    _reusableJsonEntity, out errorMsg);
                }
                catch (HttpCommunicatorException e)
                {
                    // Wrapped as IOException so that writeToOutput retries communicator failures.
                    throw new IOException(string.Format("Remote server at [{0}] failed", address), e);
                }
                ResponsePostProcessing(status, errorMsg, _sinkParameters, currentMessageCount, out success);
            }
            finally
            {
                // A BadRequest, a Conflict or any exception counts one send error, and the entity
                // is cleared with the success flag. Because BadRequest and Conflict do not throw,
                // such a batch still returns its count and is not retried.
                if (!success)
                {
                    numSendErrors.addAndGet(1);
                }
                _reusableJsonEntity.Clear(success);
            }
            return numMessagesToSend;
        }

		private HttpStatusCode registerEventType(out string errorMsg)
		{
			return sendEventTypeMessage(true, out errorMsg);
		}

		private HttpStatusCode updateEventType(out string errorMsg)
		{
			return sendEventTypeMessage(false, out errorMsg);
		}

		/// <summary>
		/// Sends the schema JSON from EventTypeConstants to the API URI, with POST to register or
		/// PUT to update, and returns the status for satisfyCreators to inspect.
		/// </summary>
		private HttpStatusCode sendEventTypeMessage(bool regEvent, out string errorMsg)
		{
			HttpStatusCode status;
			bool success = false;
			try
			{
                try
                {
                    status = _httpCommunicator.ExecuteHttpRequest(_sinkParameters,
                                                            new Uri(getApiUri(_sinkParameters).PathAndQuery, UriKind.Relative),
                                                            regEvent ? "POST" : "PUT",
                                                            getUserAgent(),
                                                            EventTypeConstants.getStringEntity(_sinkParameters.getEventType()),
                                                            out errorMsg);
                }
                catch (HttpCommunicatorException e)
                {
                    throw new IOException($"Remote server at [{getApiUri(_sinkParameters)}] failed", e);
                }
                // Passes a count of 1, so a successful registration or update also adds one to the
                // sent-message and throughput counters.
                ResponsePostProcessing(status, errorMsg, _sinkParameters, 1, out success);
            }
            finally
            {
                if (!success)
                {
                    numSendErrors.addAndGet(1);
                }
            }
            return status;
        }

        private void ResponsePostProcessing(HttpStatusCode status, string errorMsg, SinkParameters sinkParameters, int currentMessageCount, out bool success)
        {
            // OK and Accepted count the messages as sent. BadRequest and Conflict only log at
            // debug and report failure. NotAcceptable throws with the license-limit pause, and any
            // other status throws with the normal send pause.
            switch (status)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.Accepted:
                    numSentMessages.addAndGet(currentMessageCount);
                    throughputMessageCount += currentMessageCount;
                    success = true;
                    break;

                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Conflict:
                    Log.Debug($"Remote server at [{sinkParameters.getEventServiceUrl()}] returned:" +
                                $"\n  Status code: {status}" +
                                $"\n  Reason: {errorMsg}");
                    success = false;
                    break;

                case HttpStatusCode.NotAcceptable:
                    throw new SinkWriterException("Remote server at [" + sinkParameters.getEventServiceUrl() +
                                                    "] returned:\n  Status code: " + status.ToString() +
                                                    "\n  Reason: " + errorMsg, sinkParameters.getLicenseLimitPauseMillis());

                default:
                    throw new SinkWriterException("Remote server at [" + sinkParameters.getEventServiceUrl() +
                                                    "] returned:\n  Status code: " + status.ToString() +
                                                    "\n  Reason: " + errorMsg, sinkParameters.getSendAttemptPauseMillis());
            }

        }

		public override void close()
		{
			_reusableJsonEntity.Clear(false);
		}

        private static string getUserAgent()
        {
            return "Agentless Analytics / .Net " + AlviRel.Shared.Version.GetFileVersionFormatted(Assembly.GetExecutingAssembly()) + 
                " / Host " + getInjector().getConfigManager().getIConfigChannel().getUniqueHostInformation();
        }
    }
}
