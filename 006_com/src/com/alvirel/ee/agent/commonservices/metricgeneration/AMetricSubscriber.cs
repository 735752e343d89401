/*
 * Abstract base for sending agent metrics to a controller over HTTP in two phases: registration,
 * which trades metric names for numeric IDs, and publishing, which sends values for one timeslice.
 * registerMetrics splits large inputs into batches and passes each to doRegisterMetrics, which
 * builds a request from the subclass, leaves out blacklisted names, parses the reply and sets IDs
 * on the metrics it can match. Names the controller rejects or leaves unmapped go into a shared
 * blacklist up to a limit the subclass sets; once that limit is reached a capped internal event is
 * raised instead. Subclasses supply the request objects, response parsing and the failure and
 * completion hooks, and hotDisable empties the blacklist and clears the limit flag.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.rest;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.commonservices.metricgeneration
{

	using AgentType = com.alvirel.ee.controller.api.constants.AgentType;
	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using IEventGenerationService = commonservices.eventgeneration.IEventGenerationService;
	using IMetricAggregatorFactory = commonservices.metricgeneration.aggregation.IMetricAggregatorFactory;
	using MetricRegistrationException = commonservices.metricgeneration.metrics.MetricRegistrationException;
	using MetricsForTimeslice = commonservices.metricgeneration.metrics.MetricsForTimeslice;
	using AgentRawMetricData = commonservices.metricgeneration.metrics.spi.AgentRawMetricData;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;

	public abstract class AMetricSubscriber : IMetricSubscriber, IDataLifecycleListener
	{

		/// <summary>
		/// Passed to CollectionUtils.logElements as its size limit when the names that failed
		/// registration are logged as warnings.
		/// </summary>
		private const int MAX_BAD_METRIC_LOG_CHARS = 100;

		/// <summary>
		/// Largest batch one registration request carries; for example, 1,201 metrics are sent as
		/// batches of 500, 500 and 201.
		/// </summary>
		private const int MAX_REGISTRATION_LOAD = 500;

		/// <summary>
		/// Names that failed registration; doRegisterMetrics leaves them out of later requests. It
		/// grows only through flagMetricAsBlacklisted and is emptied only by hotDisable.
		/// </summary>
		protected internal ADConcurrentSet<string> blacklistedMetrics = new ADConcurrentSet<string>();

		protected internal ILogger logger;
		protected internal string controllerHost;
		protected internal int controllerPort;
		protected internal IEventGenerationService egs;
		/// <summary>
		/// Set once the blacklist has reached its limit; volatile so that a write from one thread
		/// is seen by readers on other threads. Only hotDisable resets it.
		/// </summary>
		protected internal volatile bool blacklistLimitHit = false;

		/// <summary>
		/// Set after the first non-zero execution code is logged and cleared by the next reply
		/// whose code is zero, so the same error is not logged on every call.
		/// </summary>
		private bool loggedOnce = false;

		protected internal abstract AgentType? getAgentType();
		protected internal abstract int getMetricBlacklistLimit();

		protected internal abstract IMetricRegistrationRequest getMetricRegistrationRequest();

		protected internal abstract IMetricRegistrationRequest getMetricRegistrationResponse(IMetricRegistrationRequest metricRegistrationRequest, string responseBody);

		protected internal abstract void handleRegistrationRequestError(IList<AgentRawMetricData> unregisteredMetrics, IHttpExecutionResponse httpExecutionResponse);

		protected internal abstract void handleRegistrationFailed(IList<AgentRawMetricData> unregisteredMetrics);

		protected internal abstract void onMetricRegistrationEndEvent(IList<RawMetricIdentifier> metricIDList, ADMap<string, string> registeredMetrics, IList<AgentRawMetricData> unregisteredMetrics, ADHashSet<string> invalidMetricNameSet);

		protected internal abstract IMetricDataRequest getMetricDataRequest();

		protected internal abstract IMetricDataRequest getMetricDataResponse(IHttpExecutionResponse httpExecutionResponse);

		protected internal abstract void handleEmptyMetricDataRequest(IMetricDataRequest request);

		/// <param name="metrics"> the metrics that could not be sent. </param>
		protected internal abstract void handleMetricSendFailureEvent(MetricsForTimeslice metrics);

		/// <param name="metrics"> the metrics that were sent. </param>
		/// <param name="request"> the request that's sent. </param>
		/// <param name="response"> the parsed response from the controller. </param>
		protected internal abstract void handleMetricDataResponse(MetricsForTimeslice metrics, IMetricDataRequest request, IMetricDataRequest response);

		protected internal abstract bool isShouldMergeDuplicateMetrics();

		public abstract bool isInitialized();

		protected internal AMetricSubscriber(ILogger logger, int controllerPort, string controllerHost, IEventGenerationService egs)
		{
			this.logger = logger;
			this.controllerPort = controllerPort;
			this.controllerHost = controllerHost;
			this.egs = egs;
		}

		/// <returns> a List of the registered metrics </returns>
		public virtual IList<AgentRawMetricData> registerMetrics(IList<AgentRawMetricData> unregisteredMetrics, IMetricAggregatorFactory aggregatorFactory)
		{
			// Null or empty input, and a subclass that is not initialized, both return an empty
			// list without sending any request.
			if (unregisteredMetrics == null || unregisteredMetrics.Count == 0)
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace("No metrics to process");
				}
				return CollectionHelper.emptySerializableList<AgentRawMetricData>();
			}

			if (!isInitialized())
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace("Config channel is not initialized");
				}
				return CollectionHelper.emptySerializableList<AgentRawMetricData>();
			}

			//break down unregisteredMetrics list into smaller ones and send them off
			if (unregisteredMetrics.Count > MAX_REGISTRATION_LOAD)
			{
				// Results of all batches are concatenated in order. A batch that fails adds
				// nothing, so the combined list can be shorter than the input, and an exception
				// from any batch stops the batches after it.
				List<AgentRawMetricData> registeredMetricsSet = CollectionHelper.createLinkedList<AgentRawMetricData>();
				List<AgentRawMetricData> tempUnregisteredMetrics = CollectionHelper.createLinkedList<AgentRawMetricData>();
				int counter = 0;
				IEnumerator<AgentRawMetricData> iterator = unregisteredMetrics.GetEnumerator();
				while (iterator.MoveNext())
				{
					AgentRawMetricData agentRawMetricData = iterator.Current;
					tempUnregisteredMetrics.Add(agentRawMetricData);
					counter++;
					// When the counter reaches 500 the batch is sent and both the batch and the
					// counter start over.
					if (counter >= MAX_REGISTRATION_LOAD)
					{
						IList<AgentRawMetricData> registeredSubset = doRegisterMetrics(tempUnregisteredMetrics, aggregatorFactory);
						registeredMetricsSet.AddRange(registeredSubset);
						tempUnregisteredMetrics.Clear();
						counter = 0;
					}
				}
				// Sends what is left after the last full batch, such as the final 201 of 1,201
				// metrics.
				if (tempUnregisteredMetrics.Count > 0)
				{
					registeredMetricsSet.AddRange(doRegisterMetrics(tempUnregisteredMetrics, aggregatorFactory));
				}
				return registeredMetricsSet;
			}
			else
			{
				return doRegisterMetrics(unregisteredMetrics, aggregatorFactory);
			}
		}

		/// <returns> a List of the registered metrics </returns>
		private IList<AgentRawMetricData> doRegisterMetrics(IList<AgentRawMetricData> unregisteredMetrics, IMetricAggregatorFactory aggregatorFactory)
		{
			// Starts empty so that every early return reports nothing registered; it is replaced
			// by a mutable list only once a usable ID map has arrived.
			IList<AgentRawMetricData> registeredMetricsSet = CollectionHelper.emptySerializableList<AgentRawMetricData>();
			if (logger.IsDebugEnabled)
			{
				logger.Debug("Registering metrics with the Controller");
			}
			IMetricRegistrationRequest request = getMetricRegistrationRequest();
			List<RawMetricIdentifier> metricIDList = new List<RawMetricIdentifier>();
			// Blacklisted names are left out of the request, but the matching loop below still
			// looks up every input metric in the returned map.
			foreach (AgentRawMetricData metric in unregisteredMetrics)
			{
				//don't add blacklisted metrics from re-registering
				if (!blacklistedMetrics.contains(metric.getMetricIdentifier().getName()))
				{
					metricIDList.Add(metric.getMetricIdentifier().toDTO());
				}
			}
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Added for metric registration {CollectionHelper.collectionToString(metricIDList)}");
			}
			request.setUnregisteredMetrics(metricIDList, getAgentType());
			IHttpExecutionResponse httpExecutionResponse = request.sendRequest();
			if (httpExecutionResponse.isExceptionHappened() || httpExecutionResponse.isStatusNotOk() || httpExecutionResponse.isConnectionLimitActive())
			{
				logger.Warn($"Problem registering metrics: {httpExecutionResponse.getExceptionMessage()}");
				// When the connection limit is active, this returns an empty list before any error
				// handling, so nothing is blacklisted and the same metrics can be retried on a
				// later call. Other failures are handled and then also return an empty list.
				if (httpExecutionResponse.isConnectionLimitActive())
				{
					return registeredMetricsSet;
				}
				// Subclass hook receives the whole batch for failures other than the connection
				// limit.
				handleRegistrationRequestError(unregisteredMetrics, httpExecutionResponse);
				return registeredMetricsSet;
			}
			string responseBody = httpExecutionResponse.getResponseBody();
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Response body for metric registration {responseBody}");
			}
			// An empty body only logs a warning; parsing still runs, and any exception it throws
			// is wrapped by the catch below.
			if (StringOperations.isEmpty(responseBody))
			{
				logger.Warn("Invalid metric registration response from Controller");
			}
			try
			{
				// A non-zero execution code returns the empty list without blacklisting anything.
				// The message is written at Error level, but only when debug logging is on.
				IMetricRegistrationRequest response = getMetricRegistrationResponse(request, responseBody);
				ADMap<string, string> metricIDMap = response.getRegisteredMetrics();
				if (response.getExecutionCode() != 0)
				{
					//need to log the debug only once so the agent.log file don't grow too large
					if (logger.IsDebugEnabled && !loggedOnce)
					{
						loggedOnce = true;
						logger.Error($"Metric registration error: [{response.getExecutionOutput()}]");
					}
					return registeredMetricsSet; //return emptySerializableList - let new metrics get re-registered
				}
				else
				{
					loggedOnce = false;
				}
				// A missing or empty map means nothing was registered. Every input metric is
				// blacklisted, its aggregator state is purged when a factory was given, and the
				// subclass is told. The exception thrown here is caught below and wrapped again,
				// with this one as its inner exception.
				if (metricIDMap == null || metricIDMap.isEmpty())
				{
					List<string> metricNames = new List<string>(unregisteredMetrics.Count);
					foreach (AgentRawMetricData metric in unregisteredMetrics)
					{
						string name = metric.getMetricIdentifier().getName();
						metricNames.Add(name);
						flagMetricAsBlacklisted(name);
						if (aggregatorFactory != null)
						{
							aggregatorFactory.purge(metric.getMetricIdentifier());
						}
					}
					handleRegistrationFailed(unregisteredMetrics);
					string errorMsg = "Invalid metric registration response from controller, empty map returned. Metrics sent for registration \n" + CollectionHelper.collectionToString(metricNames) + "\nResponse Object :" + responseBody;
					throw new MetricRegistrationException(errorMsg);
				}

				registeredMetricsSet = CollectionHelper.createLinkedList<AgentRawMetricData>();
				ADHashSet<string> invalidMetricNameSet = new ADHashSet<string>();
				// Names the controller reports as invalid are blacklisted even if no input metric
				// carries them.
				foreach (string invalidMetricName in response.getInvalidMetrics())
				{
					flagMetricAsBlacklisted(invalidMetricName);
					invalidMetricNameSet.add(invalidMetricName);
				}

				foreach (AgentRawMetricData metric in unregisteredMetrics)
				{
					string metricName = metric.getMetricIdentifier().getName();
					string metricIDstring = metricIDMap.get(metricName);
					// Falls back to the name with non-ASCII characters escaped when the map has no
					// entry for the raw name.
					if (Objects.isNull(metricIDstring))
					{
						metricIDstring = metricIDMap.get(StringEncoder.escapeNonAsciiCharacters(metricName));
					}
					// An empty ID string or a negative parsed ID marks the metric invalid and
					// blacklists it.
					if (StringOperations.isEmpty(metricIDstring))
					{
						invalidMetricNameSet.add(metricName);
						flagMetricAsBlacklisted(metricName);
					}
					else
					{
						long metricID = StringOperations.safeParseLong(metricIDstring);
						if (metricID < 0)
						{
							invalidMetricNameSet.add(metricName);
							flagMetricAsBlacklisted(metricName);
						}
						else
						{
							// The ID is written into the caller's own identifier object, and only
							// metrics that got a non-negative ID are returned.
							metric.getMetricIdentifier().setId(metricID);
							registeredMetricsSet.Add(metric);
						}
					}
				}
				if (invalidMetricNameSet.Count > 0)
				{
					logger.Warn("Error in registering following metrics with controller ");
					CollectionUtils.logElements(invalidMetricNameSet, logger, CollectionUtils.LogType.WARN, MAX_BAD_METRIC_LOG_CHARS);
				}
				// The end hook receives the sent IDs, the raw map, the full batch and all invalid
				// names, including names from getInvalidMetrics that match no input metric.
				onMetricRegistrationEndEvent(metricIDList, metricIDMap, unregisteredMetrics, invalidMetricNameSet);
			}
			catch (Exception t)
			{
				logger.Warn(t, "Problem registering metrics with controller : ");
				// Any exception, whether from parsing, the empty-map case or a subclass hook,
				// becomes a MetricRegistrationException that carries the response body.
				throw new MetricRegistrationException("Error registering metrics with controller. Response:" + responseBody, t);
			}
			return registeredMetricsSet;
		}

		private void flagMetricAsBlacklisted(string metricName)
		{
			// With a limit of 100 and 99 names stored, the name is added, bringing the count to
			// 100; the next call fires the event path and sets blacklistLimitHit instead. From
			// then on the set stops growing, even for a name it already holds.
			if (blacklistedMetrics.Count + 1 > getMetricBlacklistLimit())
			{
				//fire event to let the Controller know that we cannot register the metric and thus will not be able to publish it. This way
				//a Silo user does not have to trawl thru the logs to see why the metric is being dropped.
				fireMetricBlacklistCapIfNeeded();
				this.blacklistLimitHit = true;
			}
			else
			{
				blacklistedMetrics.add(metricName);
			}
		}

		private void fireMetricBlacklistCapIfNeeded()
		{
			EventType? eventType = EventType.AGENT_METRIC_BLACKLIST_REG_LIMIT_REACHED;
			// The window passed to lastEventTimedOut is 15*60*1000 = 900,000 ms; the warning and
			// the capped event are sent only when it returns true.
			if (egs.getInternalEventGenerator().lastEventTimedOut(eventType, 15 * 60 * 1000))
			{
				const string message = "Metric registration blacklist limit reached. Future metrics will not be registered.";
				logger.Warn(message);
				ADMap<string, string> properties = new ADHashMap<string, string>();
				// The event carries every stored blacklisted name as one comma-separated string.
				properties.put("Blacklisted metrics", StringOperations.convertToCommaSeparateString(blacklistedMetrics.getProperSet()));
				egs.getInternalEventGenerator().throwCappedInternalEvent(eventType, message, properties);
			}
		}

		/// <summary>
		/// Sends one timeslice to the controller, stamped with the slice start. Only the registered
		/// metrics in the slice are added to the request, so unregistered ones are not sent. A
		/// transport error or non-OK status runs the failure hook and then throws
		/// MetricSendException.
		/// </summary>
		public virtual void publish(MetricsForTimeslice metrics)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Sending metric data to controller on host-[{controllerHost}] controller port [{controllerPort}]");
			}
			IMetricDataRequest request = getMetricDataRequest();
			request.setTimestamp(metrics.getTimesliceStartTimestamp());
			if (isShouldMergeDuplicateMetrics())
			{
				// Runs before the registered metrics are read, so whatever it changes is what gets
				// added to the request.
				metrics.getMetrics().fixDuplicateMetrics(logger);
			}
			AgentRawMetricData[] registeredMetrics = metrics.getMetrics().getRegisteredMetrics();
			foreach (AgentRawMetricData metric in registeredMetrics)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Adding metric to the Queue to publish [{metric.getMetricIdentifier().getName()}]");
				}
				request.addMetric(metric.toDTO());
			}

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Now publishing {registeredMetrics.Length} metric data to the controller.");
			}
			IHttpExecutionResponse httpExecutionResponse = request.sendRequest();
			if (httpExecutionResponse.isExceptionHappened() || httpExecutionResponse.isStatusNotOk())
			{
				// With the connection limit active, only the warning is skipped; the failure hook
				// and the exception still follow.
				if (!httpExecutionResponse.isConnectionLimitActive())
				{
					logger.Warn($"Error sending metric data to controller:{httpExecutionResponse.getExceptionMessage()}");
				}
				handleMetricSendFailureEvent(metrics);
				throw new MetricSendException(httpExecutionResponse.getExceptionMessage());
			}
			// Called before the response is parsed, so the sent count is reported even if reading
			// the response fails below.
			report2MetricManager(registeredMetrics.Length);
			IMetricDataRequest response = null;
			try
			{
				response = getMetricDataResponse(httpExecutionResponse);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Successfully published {registeredMetrics.Length} metric data to the controller.");
				}
			}
			catch (ResponseReadException e)
			{
				logger.Error(e, "Error occurred in getting metric data response from the Controller");
				handleMetricSendFailureEvent(metrics);
				throw new MetricSendException(e);
			}
			handleMetricDataResponse(metrics, request, response);
		}

		public virtual void hotDisable()
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("Hot disable metric subscriber");
			}
			// Emptying the blacklist means names rejected earlier are sent for registration again
			// after the subscriber is re-enabled.
			blacklistedMetrics.clear();
			blacklistLimitHit = false;
		}

		public virtual void hotEnable()
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("Hot enable metric subscriber");
			}
		}

		/// <summary>
		/// Does nothing here; subclasses can override it to receive the number of metrics sent in
		/// each successful publish.
		/// </summary>
		public virtual void report2MetricManager(int count)
		{

		}
	}

}
