/*
 * Gathers process-execution policy results into protocol security events and sends them to the
 * server in batches from a single background thread. Dispatch, which runs on caller threads,
 * converts each result, appends it under a lock to a bounded accumulation list and wakes the
 * thread when the batch flush size is reached. The thread wakes on that signal or on the flush
 * interval, takes the accumulated list by swapping references and merges it into a retransmission
 * list it owns alone. The event-processing policy is held in a volatile field that policy updates
 * replace and that both threads read once per pass. Start must be called before events are
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AlviRel.Log;
using AlviRel.Agent.Services.SecureApp;
using AlviRel.Common.Utilities;
using AlviRel.Utils.Threading;
using TorbeRen;
using SecurityEvent = TorbeRen.SecurityEvent;
using Event = TorbeRen.Event;

namespace AlviRel.Agent.Services.Events
{
    internal class RuntimeEventDispatcher : IRuntimeEventDispatcher, IAgentService
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.agent.secapp.RuntimeEventDispatcher");

        private readonly ICaldenexCommunicator _caldenexCommunicator;
        private readonly IServiceMetadata _serviceMetadata;
        private readonly IPolicyEngine _policyEngine;
        private readonly ISecureAppService _secureAppService;

        /// <summary>
        /// Filled by Dispatch and emptied by the dispatcher thread swapping in its own empty list,
        /// so it is only read or replaced under _queueLock.
        /// </summary>
        private List<SecurityEvent> _accumulateQueue = new List<SecurityEvent>();
        /// <summary>
        /// Volatile so a policy swapped in by OnPolicyUpdated is seen by the dispatcher thread and
        /// by Dispatch without taking a lock.
        /// </summary>
        private volatile IEventProcessingPolicy _eventProcessingPolicy;

        private readonly object _queueLock = new object();
        private readonly object _startLock = new object();

        private Thread _dispatcherThead;
        /// <summary>
        /// Auto-reset, so each Set releases at most one wait and a signal with no waiter stays set
        /// until the next WaitOne consumes it.
        /// </summary>
        private readonly AutoResetEvent _runtimeEventSignal = new AutoResetEvent(false);
        /// <summary>
        /// Set on every server reconnect; a reconnect that happens before a retryable failure
        /// leaves it signalled, so the following wait returns at once.
        /// </summary>
        private readonly AutoResetEvent _reconnectSignal = new AutoResetEvent(false);
        /// <summary>
        /// Written only inside _startLock and read without a lock by Dispatch and the first check
        /// in Start.
        /// </summary>
        private volatile bool _started;

        public RuntimeEventDispatcher(IPolicyEngine policyEngine, ICaldenexCommunicator caldenexCommunicator,
            IServiceMetadata serviceMetadata, ISecureAppService secureAppService)
        {
            // Service metadata is not null-checked here, but ToSecurityEvent reads its properties
            // for every event.
            _policyEngine = policyEngine ?? throw new ArgumentNullException(nameof(policyEngine));
            _caldenexCommunicator = caldenexCommunicator ?? throw new ArgumentNullException(nameof(caldenexCommunicator));
            _serviceMetadata = serviceMetadata;
            _secureAppService = secureAppService ?? throw new ArgumentNullException(nameof(secureAppService));
            // Handlers are attached in the constructor, so a policy update can replace
            // _eventProcessingPolicy even before Start takes its first snapshot.
            _secureAppService.OnServerReconnected += OnServerReconnected;
            _policyEngine.OnPolicyUpdated += OnPolicyUpdated;
        }

        public void Dispatch(IPolicyResult<ProcessExecuteEvent> policyResult)
        {
            // Events that arrive before Start, or while the policy engine is disabled, are dropped
            // silently rather than queued.
            if (!_started || !_policyEngine.IsEnabled)
            {
                return;
            }

            var protoEvent = ToSecurityEvent(Guid.NewGuid(), policyResult);
            LogEvent(policyResult);

            var queueFull = false;
            lock (_queueLock)
            {
                // Reads the volatile policy once so the capacity check and the flush check below
                // use the same limits.
                var eventProcessingPolicy = _eventProcessingPolicy;

                // Caps the accumulation list at the retransmission queue size; for example, with a
                // size of 100 the hundred-and-first event in one flush interval is rejected.
                if (_accumulateQueue.Count < eventProcessingPolicy.EventRetransmissionQueueSize)
                {
                    _accumulateQueue.Add(protoEvent);
                    // Uses equality, so the thread is woken only once, when the count reaches the
                    // flush size; later additions wait for the flush interval.
                    if (_accumulateQueue.Count == eventProcessingPolicy.EventBatchFlushSize)
                    {
                        _runtimeEventSignal.Set();
                    }
                }
                else
                {
                    queueFull = true;
                }
            }

            if (queueFull)
            {
                // The warning is logged after the lock is released so logging does not hold up
                // other producers.
                Log.Warn("Accumulated event count exceeds the retransmission size, discarding event..");
            }
        }

        public void Start()
        {
            // Double-checked start: the cheap volatile read skips the lock after startup, and the
            // second check inside the lock stops two racing callers from creating two threads.
            if (_started)
            {
                return;
            }

            lock (_startLock)
            {
                if (_started)
                {
                    return;
                }

                // The policy snapshot is taken before _started becomes true, so Dispatch never
                // sees a started dispatcher with no policy.
                _eventProcessingPolicy = _policyEngine.EventProcessingPolicy;
                _dispatcherThead = new Thread(() =>
                {
                    using(NestedScopePreventor.PreventNestingScope.Enter())
                    {
                        DispatcherThread();
                    }
                })
                {
                    // A background thread does not keep the process alive, so events still queued
                    // at shutdown are lost.
                    IsBackground = true,
                    Name = "EventDispatcher"
                };
                _dispatcherThead.Start();
                _started = true;
                Log.Info($"Starting the runtime events dispatcher. Retransmission queue" +
                         $" size = {_eventProcessingPolicy.EventRetransmissionQueueSize}, flush interval = " +
                         $"{_eventProcessingPolicy.EventBatchFlushInterval}, events batch size = " +
                         $"{_eventProcessingPolicy.EventBatchFlushSize}");
            }
        }

        public void Stop()
        {
            throw new InvalidOperationException();
        }

        private void OnPolicyUpdated(PolicyUpdatedEventArgs eventArgs)
        {
            _eventProcessingPolicy = eventArgs.Policy;
        }

        private void OnServerReconnected(EventArgs eventArgs)
        {
            _reconnectSignal.Set();
        }

        private void DispatcherThread()
        {
            var retainedDispatchQueue = new List<SecurityEvent>();
            var interimDispatchQueue = new List<SecurityEvent>();
            var exponentialDelayInMinute = 1;
            while (true)
            {
                var eventProcessingPolicy = _eventProcessingPolicy;
                // Wakes either on the flush-size signal or after the flush interval, whichever
                // comes first, so partial batches are still sent periodically.
                _runtimeEventSignal.WaitOne(eventProcessingPolicy.EventBatchFlushInterval);
                lock (_queueLock)
                {
                    // Swapping references keeps the lock short, and interimDispatchQueue is always
                    // empty at this point, so producers continue on an empty list.
                    SwapEventList(ref interimDispatchQueue, ref _accumulateQueue);
                }

                if (interimDispatchQueue.Count != 0)
                {
                    // Free room in the retransmission list; for example, a queue size of 100 with
                    // 80 retained events leaves 20.
                    var availableRetrySpace = retainedDispatchQueue.Count < eventProcessingPolicy
                                                  .EventRetransmissionQueueSize
                        ? eventProcessingPolicy.EventRetransmissionQueueSize - retainedDispatchQueue.Count
                        : 0;
                    // Continuing that example, 30 new events give a dispatch size of 20, and the
                    // warning below reports 10 discarded.
                    var dispatchSize = interimDispatchQueue.Count < availableRetrySpace
                        ? interimDispatchQueue.Count
                        : availableRetrySpace;
                    if (interimDispatchQueue.Count > availableRetrySpace)
                    {
                        Log.Warn(
                            $"Discarding {interimDispatchQueue.Count - availableRetrySpace} events, as the transmission queue is full");
                    }

                    if (dispatchSize != 0)
                    {
                        // With events already retained from a failed send, only the first
                        // dispatchSize new events are appended and the rest are dropped.
                        if (retainedDispatchQueue.Count != 0)
                        {
                            retainedDispatchQueue.AddRange(interimDispatchQueue.GetRange(0, dispatchSize));
                            interimDispatchQueue.Clear();
                        }
                        else
                        {
                            // With nothing retained, the new list becomes the retransmission list
                            // by swapping references, and the emptied list is reused for the next
                            // swap.
                            SwapEventList(ref retainedDispatchQueue, ref interimDispatchQueue);
                        }

                        Log.Info($"Dispatching {dispatchSize} of {retainedDispatchQueue.Count} events.");
                    }
                    else
                    {
                        Log.Warn(
                            "Discarding all the accumulated events as retransmission queue is full");
                        interimDispatchQueue.Clear();
                    }
                }

                // Nothing new and nothing retained means nothing to send, so the thread goes back
                // to waiting.
                if (retainedDispatchQueue.Count == 0) continue;
                try
                {
                    // A false result means the helpers have already cleared the list after an
                    // unrecoverable send failure, so only success needs clearing here.
                    if (DispatchHelper(ref retainedDispatchQueue))
                    {
                        retainedDispatchQueue.Clear();
                    }

                    // Any pass that completes without an exception resets the back-off for
                    // unexpected errors to one minute.
                    exponentialDelayInMinute = 1;
                }
                catch (CaldenexCommunicatorExceptions.RetryableCommunicationError retryableCommunicationError)
                {
                    Log.Warn(retryableCommunicationError,
                        "Socket Exception Dispatching the events. Will accumulate the events in retransmission queue and retry once connection is established");
                    // Blocks the thread until the server reconnects, keeping the retained events
                    // for the next pass; meanwhile Dispatch keeps accumulating up to the queue
                    // size.
                    _reconnectSignal.WaitOne();
                    Log.Info("Connection established, will update the event queue before Dispatching");
                }
                catch (CaldenexCommunicatorExceptions.PayloadSizeExceededException payloadSizeExceededException)
                {
                    Log.Warn(payloadSizeExceededException,
                        $"Payload size exceeded even after retrying with halved batch size. The response was {payloadSizeExceededException.Message}. Discarding the events.");
                    // Reached when the halved retry in TryDispatchInRanges also exceeds the
                    // payload size.
                    retainedDispatchQueue.Clear();
                }
                catch (CaldenexCommunicatorExceptions.PayloadParsingException payloadParsingException)
                {
                    Log.Warn(payloadParsingException,
                        $"Server reported parsing error for the event batch: {payloadParsingException.Message}. Discarding the events.");
                    retainedDispatchQueue.Clear();
                }
                catch (Exception e)
                {
                    // Sleeps before discarding, doubling the delay on each consecutive unexpected
                    // error: 1, 2, 4, 8, then 16 minutes at most.
                    Thread.Sleep(TimeSpan.FromMinutes(exponentialDelayInMinute));
                    Log.Error(e,
                        $"Unexpected error in event dispatcher. Unexpected Exception Dispatching the events: {e.Message}. Discarding the events.");
                    retainedDispatchQueue.Clear();
                    exponentialDelayInMinute *= 2;
                    if (exponentialDelayInMinute > 16)
                    {
                        exponentialDelayInMinute = 16;
                    }
                }
            }
            // ReSharper disable once FunctionNeverReturns
        }

        private bool DispatchHelper(ref List<SecurityEvent> finalDispatchQueue)
        {
            // Sends the whole retained list as one range.
            return TryDispatchInRanges(ref finalDispatchQueue, 0, finalDispatchQueue.Count);
        }

        /// <summary>
        /// On a payload-size error, retries once with the first half of the range;
        /// DispatchInRangesRaw then sends the remainder as a single chunk, and a second size error
        /// escapes to the dispatcher loop.
        /// </summary>
        private bool TryDispatchInRanges(ref List<SecurityEvent> securityEvents, int rangeBegin, int rangeEnd)
        {
            try
            {
                return DispatchInRangesRaw(securityEvents, rangeBegin, rangeEnd);
            }
            catch (CaldenexCommunicatorExceptions.PayloadSizeExceededException pse)
            {
                Log.Warn(pse, $"Payload size exceeded exception: {pse.Message}.");
                // For example, a range of 0 to 7 gives a half batch of 3, and a single-event range
                // gives 0, which discards everything.
                var halfBatch = rangeEnd - rangeBegin;
                halfBatch /= 2;
                if (halfBatch == 0)
                {
                    Log.Warn("Payload size exceeded even for single event. Will discard the events");
                    securityEvents.Clear();
                    return false;
                }

                Log.Warn($"Initiating last chance retry with {halfBatch} number of events per batch.");
                return DispatchInRangesRaw(securityEvents, rangeBegin, rangeBegin + halfBatch);
            }
        }

        /// <summary>
        /// Sends the range from rangeBegin to rangeEnd first, then everything after rangeEnd as one
        /// more chunk, and returns true once the end of the list is reached.
        /// </summary>
        private bool DispatchInRangesRaw(List<SecurityEvent> securityEvents, int rangeBegin, int rangeEnd)
        {
            while (rangeBegin != rangeEnd)
            {
                var chunkSize = rangeEnd - rangeBegin;

                var batch = new SecurityEventBatch();
                // A range covering the whole list adds the list itself instead of copying a
                // sub-range.
                if (chunkSize == securityEvents.Count)
                {
                    batch.SecurityEventBatchList.AddRange(securityEvents);
                }
                else
                {
                    batch.SecurityEventBatchList.AddRange(securityEvents.GetRange(rangeBegin, chunkSize));
                }


                // A false report is not retried: the whole list is cleared and false is returned,
                // so events already sent in earlier chunks are not resent.
                if (!_caldenexCommunicator.ReportSecurityEventBatch(batch))
                {
                    Log.Warn(
                        $"Failed to dispatch the range ({rangeBegin} - {rangeEnd}]. Unanticipated error, check preceding logs for details. The batch size was {securityEvents.Count}. Discarding events.");
                    securityEvents.Clear();
                    return false;
                }

                Log.Info(
                    $"Dispatched events range ({rangeBegin} - {chunkSize}].Total {chunkSize} of {securityEvents.Count} events successfully");
                rangeBegin = rangeEnd;
                // After the first chunk, the next range runs to the end of the list, so at most
                // two chunks are sent per call.
                rangeEnd = securityEvents.Count;
            }

            return true;
        }

        /// <summary>
        /// Builds the envelope from the event time and web request, then attaches a single process
        /// event carrying the block decision and, when present, the policy message.
        /// </summary>
        private SecurityEvent ToSecurityEvent(Guid eventId, IPolicyResult<ProcessExecuteEvent> policyResult)
        {
            var se = ToSecurityEvent(eventId, policyResult.Event.EventTime, policyResult.WebRequest);
            var cproto = ConvertEvent(policyResult.Event, policyResult.Transaction);
            if (policyResult.Transaction?.BusinessTransactionName != null)
            {
                // The business transaction name is assigned by key, while the other detail entries
                // below are added with Add.
                se.TransactionDetailsMap["tx.detail.btname"] = policyResult.Transaction.BusinessTransactionName;
            }

            cproto.Blocked = new BlockedInfo {Blocked = policyResult.IsBlocked};
            if (policyResult.Message != null)
            {
                cproto.Blocked.Reason = policyResult.Message;
            }

            se.EventList.Add(cproto);
            return se;
        }

        private SecurityEvent ToSecurityEvent(Guid eventId, DateTime eventStartTime, IWebRequestMetadata webRequestMetadata)
        {
            // Event time is stored as whole milliseconds since the Unix epoch.
            var se = new SecurityEvent
            {
                EventId = eventId.ToString(),
                StartTimeEpochMsec = (long) eventStartTime.ToUnixEpochTimeSpan().TotalMilliseconds,
            };
            // Application, tier and node names are included only when set, so any of them may be
            // missing from the map.
            if (_serviceMetadata.ApplicationName != null)
            {
                se.TransactionDetailsMap.Add("tx.torlelin.app.name", _serviceMetadata.ApplicationName);
            }

            if (_serviceMetadata.TierName != null)
            {
                se.TransactionDetailsMap.Add("tx.torlelin.tier.name", _serviceMetadata.TierName);
            }

            if (_serviceMetadata.NodeName != null)
            {
                se.TransactionDetailsMap.Add("tx.torlelin.node.name", _serviceMetadata.NodeName);
            }

            // Events raised outside a web request carry only the service metadata entries.
            if (webRequestMetadata == null)
            {
                return se;
            }

            if (webRequestMetadata.RequestUrl != null)
            {
                se.TransactionDetailsMap.Add("tx.detail.url", webRequestMetadata.RequestUrl);
            }

            if (webRequestMetadata.ClientIpAddress != null)
            {
                se.TransactionDetailsMap.Add("tx.detail.client.address", webRequestMetadata.ClientIpAddress);
            }

            // A port of zero is treated as unknown and left out of the map.
            if (webRequestMetadata.ClientPort != 0)
            {
                se.TransactionDetailsMap.Add("tx.detail.client.port", webRequestMetadata.ClientPort.ToString());
            }

            if (webRequestMetadata.ServerIpAddress != null)
            {
                se.TransactionDetailsMap.Add("tx.detail.server.address", webRequestMetadata.ServerIpAddress);
            }

            if (webRequestMetadata.ServerPort != 0)
            {
                se.TransactionDetailsMap.Add("tx.detail.server.port", webRequestMetadata.ServerPort.ToString());
            }

            return se;
        }

        /// <summary>
        /// Exchanges the two list references so the caller's variables point at each other's lists;
        /// no elements are copied.
        /// </summary>
        private void SwapEventList(ref List<SecurityEvent> interimDispatchQueue, ref List<SecurityEvent> accumulateQueue)
        {
            var temp = interimDispatchQueue;
            interimDispatchQueue = accumulateQueue;
            accumulateQueue = temp;
        }

        private Event ConvertEvent(ProcessExecuteEvent processExecuteEvent, ITransactionMetadata transactionMetadata)
        {
            var cproto = new Event
            {
                StampEpochMsec = (long) processExecuteEvent.EventTime.ToUnixEpochTimeSpan().TotalMilliseconds,
                ProcessExecuteEvent = new ProcessExecute
                {
                    WorkingDirectory = processExecuteEvent.WorkingDirectory,
                    CommandElements = {processExecuteEvent.FileName, processExecuteEvent.Arguments}
                }
            };

            // Reads the current volatile policy, so a policy update changes stack capture for the
            // next event; the frames are joined with newlines.
            if (_eventProcessingPolicy.EventProvideStack && transactionMetadata != null)
            {
                var stackTrace = transactionMetadata.ExtractStackTrace();
                if (stackTrace != null)
                {
                    cproto.StackTrace = string.Join("\n", stackTrace.ToArray());
                }
            }

            if (transactionMetadata?.RequestGuid != null)
            {
                cproto.RequestGuid = transactionMetadata.RequestGuid;
            }

            // The business transaction id is set only when the transaction metadata has one.
            if (transactionMetadata != null && transactionMetadata.BusinessTransactionId.HasValue)
            {
                cproto.BtId = transactionMetadata.BusinessTransactionId.Value;
            }

            return cproto;
        }

        private void LogEvent(IPolicyResult<ProcessExecuteEvent> policyResult)
        {
            // Adds the request URL as the entry point when the event came from a web request.
            if (policyResult.WebRequest != null)
            {
                Log.Info(
                    $"Security event detected - Command - {policyResult.Event.FileName}, args - {policyResult.Event.Arguments}, " +
                    $"Entry Point - {policyResult.WebRequest.RequestUrl}");
                return;
            }

            Log.Info(
                $"Security event detected - Command - {policyResult.Event.FileName}, args - {policyResult.Event.Arguments}");
        }
    }
}
