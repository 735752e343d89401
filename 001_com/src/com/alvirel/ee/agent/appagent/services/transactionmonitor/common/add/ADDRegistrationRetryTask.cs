/*
 * Retries controller registration for queued diagnostic data entries: each run sends the whole
 * queue, reads the ids from the response and keeps only non-null, non-negative ones. Verified
 * entries leave the queue, get their id filled in if needed and go to the shared successful pool.
 * Unverified entries move to the next task set with setNextTask, so several tasks form a chain.
 * The last task has no next task, so it keeps its unverified entries queued for its own next run.
 * If the channel is inactive, the send fails or the response is rejected, the queue stays
 * unchanged.
 */
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using System;
using System.Collections.Generic;
using ILogger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add
{
	public class ADDRegistrationRetryTask : IAgentRunnable
	{
		/// <summary>
		/// Caps the retry queue at 500 entries.
		/// </summary>
		private const int QUEUE_UPPER_LIMIT = 500;

		/// <summary>
		/// Delegates with the task name "no-name".
		/// </summary>
		public ADDRegistrationRetryTask(IConfigurationChannel configurationChannel, ADDRegistrationSender sender, IAgentRESTRequestFactory agentRestRequestFactory , ADDSuccessfulPool successfulPool) : this("no-name", configurationChannel, sender, agentRestRequestFactory, successfulPool) { }

		public ADDRegistrationRetryTask(string taskName, IConfigurationChannel configurationChannel, ADDRegistrationSender sender, IAgentRESTRequestFactory agentRestRequestFactory, ADDSuccessfulPool successfulPool)
		{
			this.name = taskName;
			this.configChannel = configurationChannel;
			this.sender = sender;
			this.agentRestRequestFactory = agentRestRequestFactory;
			this.successfulPool = successfulPool;
			this.addToRetry = new BoundedConcurrentLinkedQueue<ApplicationDiagnosticData>(QUEUE_UPPER_LIMIT);
		}

		public virtual void setNextTask(ADDRegistrationRetryTask nextTask)
		{
			this.nextTask = nextTask;
		}

		public virtual void queueForRetry(IList<ApplicationDiagnosticData> data)
		{
			addToRetry.addAll(data);
		}

		public virtual void queueForRetry(ApplicationDiagnosticData data)
		{
			addToRetry.add(data);
		}

		/// <summary>
		/// Package-private for test
		/// </summary>
		protected internal virtual bool containsData(ApplicationDiagnosticData add)
		{
			return addToRetry.contains(add);
		}

		/// <summary>
		/// Package-private for test
		/// </summary>
		protected internal virtual ADDRegistrationRetryTask getNextTask()
		{
			return nextTask;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual void run()
		{
			retry();
		}

		public virtual void retry()
		{
			// Returning here leaves the queue untouched, so the entries are tried again on a later
			// run.
			if (!configChannel.isControllerCommunicationActive())
			{
				logger.Warn($"Task: {getName()} - ADD Registration Retry: Config channel is not initialized");
				return;
			}

			if (addToRetry.isEmpty())
			{
				return;
			}

			try
			{
				// The queue is copied once for sending and again for processing. Entries queued
				// between the two copies were not sent, so they count as unverified and move to
				// the next task, if there is one.
				ADDRegistrationSender.ADDSenderResponse senderResponse = send(addToRetry.copy());
				// A null result means the sender reported an error, which is already logged, so
				// nothing is dequeued.
				if (senderResponse == null)
				{
					return;
				}

				ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> responseADDMap = getResponse(senderResponse);
				// Null means the response could not be read or the controller rejected it, both
				// already logged.
				if (responseADDMap == null)
				{
					return;
				}

				process(addToRetry.copy(), responseADDMap);
			}
			catch (ResponseReadException rre)
			{
				logger.Warn(rre, $"Task: {getName()} - ADD registration retry is failing with Exception.");
			}

			logger.Debug($"Task: {getName()} - just finished running in the ADD Registration Retry chain.");
		}

		private ADDRegistrationSender.ADDSenderResponse send(ICollection<ApplicationDiagnosticData> addToRetry)
		{
			// Snapshots the collection into a list so the sender and the debug log see the same
			// contents.
			List<ApplicationDiagnosticData> state = new List<ApplicationDiagnosticData>(addToRetry);
			logger.Debug($"Task: {getName()} - retry sending ADDs: [{state}]");
			ADDRegistrationSender.ADDSenderResponse senderResponse = sender.sendADDRequest(new AlviRel.Log.ChattyLogger(logger), state);
			if (senderResponse.errorOccurred)
			{
				logger.Warn($"Task: {getName()} - Error has occurred during ADD registration.");
				return null;
			}

			return senderResponse;
		}

		private ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> getResponse(ADDRegistrationSender.ADDSenderResponse senderResponse)
		{
			IBTRegistrationRequest btRegistrationResponse = agentRestRequestFactory.getBTRegistrationResponse(senderResponse.response, logger);
			if (btRegistrationResponse == null)
			{
				logger.Warn($"Task: {getName()} - Error in response during ADD registration.");
				return null;
			}

			ADDRegistrationResponse errorInResponse = sender.checkADDRegistrationForError(senderResponse.request, btRegistrationResponse, logger);
			if (errorInResponse == ADDRegistrationResponse.NULL_ADD_REGISTRATION_RESPONSE)
			{
				logger.Warn($"Task: {getName()} - ADD registration retry failed with Controller.");
				return null;
			}

			return btRegistrationResponse.getRegisteredApplicationDiagnosticDataMap();
		}

		private void process(ICollection<ApplicationDiagnosticData> originalADDs, ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> respondADDMap)
		{
			ADMap<string, long?> verifiedADDs = verifyADDResponse(respondADDMap);
			processValidAndQueueToRetryUnverified(originalADDs, verifiedADDs);
		}

		/// <summary>
		/// Builds a key-to-id map of accepted ids only. For example, a response of {k1: 12, k2: -3,
		/// k3: null} yields {k1: 12}, so k2 and k3 are treated as unverified when processing.
		/// </summary>
		private ADMap<string, long?> verifyADDResponse(ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> respondADDMap)
		{
			ADMap<string, long?> verifiedADDs = new ADHashMap<string, long?>();
			foreach (ApplicationDiagnosticDataType type in respondADDMap.Keys)
			{
				ADMap<string, long?> addsByType = respondADDMap.@get(type);
				if (addsByType == null || addsByType.isEmpty())
				{
					continue;
				}

				foreach (string key in addsByType.Keys)
				{
					long? id = addsByType.@get(key);
					if (id == null)
					{
						logger.Warn($"Task: {getName()} - Unexpected null id during ADD registration retry for ADD key [{key}]. Please verify controller logs for details on failure");
					}
					else if (id.Value < 0L)
					{
						logger.Debug($"Task: {getName()} - putting invalid ADD [{key}] to the retry queue.");
					}
					else
					{
						verifiedADDs.put(key, id);
					}
				}
			}
			return verifiedADDs;
		}

		/// <summary>
		/// Matches entries by key against the verified map. Each entry either goes to the
		/// successful pool, moves to the next task, or, when there is no next task, stays in this
		/// queue.
		/// </summary>
		private void processValidAndQueueToRetryUnverified(ICollection<ApplicationDiagnosticData> originalADDs, ADMap<string, long?> verifiedADDs)
		{
			foreach (ApplicationDiagnosticData @add in originalADDs)
			{
				string key = @add.getKey();
				if (verifiedADDs.containsKey(key))
				{
					logger.Info($"Task: {getName()} - processing valid ADD [{key}]");
					// The entry is removed before it is added to the pool, so one entry never sits
					// in both the queue and the pool.
					addToRetry.remove(@add);
					patchADDIdIfNeeded(verifiedADDs, @add, key);
					successfulPool.add(@add);
				}
				else if (nextTask != null)
				{
					logger.Debug($"For next task {nextTask.getName()}, queueing to retry ADD registration for {@add.getName()}");
					addToRetry.remove(@add);
					nextTask.queueForRetry(@add);
				}
			}
		}

		/// <summary>
		/// Fills in the controller id only when the stored id is zero or negative. For example, a
		/// stored id of 0 with a response of 42 becomes 42, while a stored id of 7 is kept. The id
		/// is non-null because the verified map holds only non-null values.
		/// </summary>
		private void patchADDIdIfNeeded(ADMap<string, long?> verifiedADDs, ApplicationDiagnosticData add, string key)
		{
			long? id = verifiedADDs.@get(key);
			if (add.getId() <= 0L)
			{
				add.setId(id.Value);
			}
		}

		private static readonly ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.error.ADDRegistrationRetryTask");

		private readonly IConfigurationChannel configChannel;
		private readonly ADDRegistrationSender sender;
		private readonly IAgentRESTRequestFactory agentRestRequestFactory;
		private readonly ADDSuccessfulPool successfulPool;
		private readonly string name;

		/// <summary>
		/// Written both by retry and by callers of queueForRetry, so it uses a concurrent queue.
		/// </summary>
		private readonly BoundedConcurrentLinkedQueue<ApplicationDiagnosticData> addToRetry;

		/// <summary>
		/// Null for the last task in the chain.
		/// </summary>
		private ADDRegistrationRetryTask nextTask;
	}
}
