using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using System;
using System.Collections.Generic;
using ILogger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add
{
	public class ADDRegistrationChannel
	{
		private const int BAD_RESPONSE_MAX_WARNINGS = 5;
		private const int DEFAULT_ADD_BLACKLIST_LIMIT = 500;

		public ADDRegistrationChannel(IConfigurationChannel configChannel, RestRequestFactory restRequestFactory,
			BTRegistrationChannelDebugHelper btRegistrationChannelDebugHelper,
			ADDRegistrationSender addRegistrationSender, ADDRetryCoordinator addRetryCoordinator)
		{
			this.configChannel = configChannel;
			this.restRequestFactory = restRequestFactory;
			this.btRegistrationChannelDebugHelper = btRegistrationChannelDebugHelper;
			blacklistedADDs = new ADConcurrentSet<string>();
			this.addRegistrationSender = addRegistrationSender;
			this.addRetryCoordinator = addRetryCoordinator;
			// The retry coordinator is created here, so constructing a channel builds the retry
			// chain.
			addRetryCoordinator.create();
		}

		public virtual bool isInitialized()
		{
			return configChannel.isInitialized();
		}

		public virtual bool isControllerCommunicationActive()
		{
			return configChannel.isControllerCommunicationActive();
		}

		/// <summary>
		/// Register ADDs with Controller to get unique ids that can be then sent along with
		/// a BT to complete BT registration.
		/// <p> NOTE: should NOT contain a null result, but may contain a response where the registerADDs (Map of name Vs Id)
		/// is empty </p>
		/// </summary>
		/// <param name="addsToRegister"> ADDs that need to be sent to Controller for registration </param>
		/// <returns> Empty ADDRegistrationResponse object if Controller communication is down </returns>
		public virtual ADDRegistrationResponse registerWithController(IList<ApplicationDiagnosticData> addsToRegister, ILogger logger)
		{
			ADDSuccessfulPool successfulPool = addRetryCoordinator.getSuccessfulPool();
			ADDRegistrationResponse responseFromSuccessfulFastTrackADDs = new ADDRegistrationResponse(new ADHashMap<string, long?>(), null);
			bool hasSuccessfulFastTrackADDs = false;
			// Items the retry chain registered since the last call are drained first, so their ids
			// are returned and their names leave the blacklist even when this call sends nothing
			// or fails.
			while (!successfulPool.isEmpty())
			{
				hasSuccessfulFastTrackADDs = true;
				ApplicationDiagnosticData @add = successfulPool.poll();
				responseFromSuccessfulFastTrackADDs.getVerifiedRegisteredADDs().put(@add.getKey(), @add.getId());
				// The pool yields registered items; removing them from the blacklist can clear the
				// limit flag before the check below runs.
				removeFromBlacklist(@add.getKey());
			}

			if (addsToRegister.Count == 0)
			{
				if (hasSuccessfulFastTrackADDs)
				{
					return responseFromSuccessfulFastTrackADDs;
				}
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}

			if (!configChannel.isControllerCommunicationActive())
			{
				logger.Debug("Config channel is not initialized");
				if (hasSuccessfulFastTrackADDs)
				{
					return responseFromSuccessfulFastTrackADDs;
				}
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}

			if (blacklistLimitHit)
			{
				sendEventForBlacklistCapIfNeeded("ADD blacklist limit reached. No new ADDs will be registered.");
				logger.Debug("ADD blacklist limit reached. No new ADDs will be registered.");
				if (hasSuccessfulFastTrackADDs)
				{
					return responseFromSuccessfulFastTrackADDs;
				}
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}

			try
			{
				IList<ApplicationDiagnosticData> addsNotBlacklisted = filterOutBlacklistToRegister(addsToRegister, logger);
				logger.Info($"Sending {addsNotBlacklisted.Count} ADDs to register: {CollectionHelper.collectionToString<ApplicationDiagnosticData>(addsNotBlacklisted)}");
				ADDRegistrationSender.ADDSenderResponse addSenderResponse = addRegistrationSender.sendADDRequest(logger, addsNotBlacklisted);
				if (addSenderResponse.errorOccurred)
				{
					logger.Warn("Error has occurred during ADD registration.");
					if (hasSuccessfulFastTrackADDs)
					{
						return responseFromSuccessfulFastTrackADDs;
					}
					return ADDRegistrationResponse.getNullADDRegistrationResponse();
				}

				// The filtered list is passed, so items skipped as blacklisted are not blacklisted
				// and queued for retry again.
				ADDRegistrationResponse inspectedADDRegistrationResponse = processADDRegistrationResponse(addsNotBlacklisted, logger, addSenderResponse.request, addSenderResponse.response);
				if (hasSuccessfulFastTrackADDs)
				{
					// Ids from the retry chain are merged into the live response, so a key present
					// in both takes the pool's id.
					inspectedADDRegistrationResponse.getVerifiedRegisteredADDs().putAll(responseFromSuccessfulFastTrackADDs.getVerifiedRegisteredADDs());
				}
				return inspectedADDRegistrationResponse;
			}
			catch (ResponseReadException ex)
			{
				logger.Error(ex, "Error in processing response from controller");
				// Ids drained from the successful pool earlier in this call are still returned on
				// this path.
				if (hasSuccessfulFastTrackADDs)
				{
					return responseFromSuccessfulFastTrackADDs;
				}
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}
		}

		private ADDRegistrationResponse processADDRegistrationResponse(IList<ApplicationDiagnosticData> addsToRegister, ILogger logger, IBTRegistrationRequest request, IHttpExecutionResponse response)
		{
			IBTRegistrationRequest btRegistrationResponse = getBtRegistrationResponse(new AlviRel.Log.ChattyLogger(logger), response);
			// This code is heavy, so protect by checking for debug
			if (AgentDebugEventSender.hasBTChannelListeners)
			{
				btRegistrationChannelDebugHelper.handleBTRegistrationResponse(request, btRegistrationResponse, addsToRegister);
			}

			if (btRegistrationResponse == null)
			{
				// Post-increment compares the old count, so at most five warnings are logged in a
				// row; the counter resets once a response parses, so a later run of bad responses
				// warns again.
				if (numBadResponseWarningsIssued++ < BAD_RESPONSE_MAX_WARNINGS)
				{
					logger.Warn("Unable to get BTRegistrationResponse from controller");
				}
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}

			numBadResponseWarningsIssued = 0;

			ADDRegistrationResponse errorInResponse = addRegistrationSender.checkADDRegistrationForError(request, btRegistrationResponse, logger);
			// Reference comparison against the shared null response marks a controller-level
			// error; nothing is blacklisted or retried in that case.
			if (errorInResponse == ADDRegistrationResponse.NULL_ADD_REGISTRATION_RESPONSE)
			{
				return errorInResponse;
			}

			List<string> controllerLimitedADDKeyList = new List<string>();
			ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> registeredADDMap = btRegistrationResponse.getRegisteredApplicationDiagnosticDataMap();
			ADMap<string, long?> verifiedRegisteredADDs = verifyApplicationDiagnosticDataIds(addsToRegister, logger, registeredADDMap, controllerLimitedADDKeyList);
			// Every item sent that lacks a verified id, including refused and null-id ones, is
			// blacklisted here and handed to the retry chain, so a later success can undo the
			// blacklisting.
			blacklistUnverifiedADDIds(addsToRegister, logger, verifiedRegisteredADDs);
			return new ADDRegistrationResponse(verifiedRegisteredADDs, controllerLimitedADDKeyList);
		}

		private ADMap<string, long?> verifyApplicationDiagnosticDataIds(IList<ApplicationDiagnosticData> addsToRegister, ILogger logger, ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> registeredADDMap, IList<string> controllerLimitedADDKeyList)
		{
			ADMap<string, long?> verifiedRegisteredADDs = new ADHashMap<string, long?>();
			foreach (ApplicationDiagnosticDataType typeInMap in registeredADDMap.Keys)
			{
				ADMap<string, long?> addsOfOneType = registeredADDMap.@get(typeInMap);
				if (addsOfOneType == null || addsOfOneType.Count == 0)
				{
					logger.Error($"Controller failed to register ADDs type [{typeInMap}], ADDs sent for registration {addsToRegister}");
					continue;
				}
				foreach (string key in addsOfOneType.Keys)
				{
					long? id = addsOfOneType.@get(key);
					if (id != null)
					{
						long idValue = id.Value;
						if (idValue < 0L)
						{
							logger.Warn($"ADD {key} has been flagged for blacklisting. Registration will not be re-attempted until agent reset.");
							// A negative id means the controller refused the item; -3 is also
							// reported back in the controller-limited key list, while other
							// negatives are only logged.
							if (idValue == -3L)
							{
								controllerLimitedADDKeyList.Add(key);
							}
						}
						else
						{
							verifiedRegisteredADDs.put(key, id.Value);
						}
					}
					else
					{
						logger.Warn($"Error in registering {EnumHelper.getNameForEnumConstant<ApplicationDiagnosticDataType>((int)typeInMap, typeInMap)} ADD [{key}]. Please verify controller logs for details on failure");
					}
				}
			}
			return verifiedRegisteredADDs;
		}

		/// <summary>
		/// If an ADD was requested and there was no response for its registration,
		/// flag it to be blacklisted.
		/// </summary>
		/// <param name="adds"> ADDs to be registered </param>
		/// <param name="logger"> logger object </param>
		/// <param name="verifiedRegisteredADDs"> ADDs for which controller responded for registration </param>
		private void blacklistUnverifiedADDIds(IList<ApplicationDiagnosticData> adds, ILogger logger, ADMap<string, long?> verifiedRegisteredADDs)
		{
			foreach (ApplicationDiagnosticData @add in adds)
			{
				string key = @add.getKey();
				if (!verifiedRegisteredADDs.containsKey(key))
				{
					logger.Warn($"ADD {@add.getName()} failed to register w/ the Controller");
					blackListADD(key, logger);
					addRetryCoordinator.retryADD(@add);
				}
			}
		}

		private IList<ApplicationDiagnosticData> filterOutBlacklistToRegister(IList<ApplicationDiagnosticData> adds, ILogger logger)
		{
			IList<ApplicationDiagnosticData> certifiedADDS = new List<ApplicationDiagnosticData>();
			foreach (ApplicationDiagnosticData @add in adds)
			{
				string name = @add.getKey();
				if (blacklistedADDs.contains(name))
				{
					logger.Debug($"ADD {name} is blacklisted from ADD registration. Will not re-attempt to register");
				}
				else
				{
					certifiedADDS.Add(@add);
				}
			}
			return certifiedADDS;
		}

		/// <summary>
		/// Package-private for test
		/// </summary>
		protected internal virtual IBTRegistrationRequest getBtRegistrationRequest(ILogger iLogger)
		{
			return restRequestFactory.agentRestRequestFactory().getBTRegistrationRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), iLogger);
		}

		/// <summary>
		/// Package-private for test
		/// </summary>
		protected internal virtual IBTRegistrationRequest getBtRegistrationResponse(ILogger iLogger, IHttpExecutionResponse executionResponse)
		{
			return restRequestFactory.agentRestRequestFactory().getBTRegistrationResponse(executionResponse, iLogger);
		}

		protected internal virtual void blackListADD(string name, ILogger logger)
		{
			// if this will be the add that pushes us over the limit.
			if (blacklistedADDs.Count + 1 > addBlacklistLimit)
			{
				logger.Warn("ADD registration blacklist limit reached. Future ADDs will not be registered.");
				sendEventForBlacklistCapIfNeeded("ADD registration blacklist limit reached. Future ADDs will not be registered.");
				blacklistLimitHit = true;
			}
			else
			{
				blacklistedADDs.add(name);
			}
		}

		/// <summary>
		/// Removes the name from the ADD blacklist and clears the limit flag once the blacklist is below its limit.
		/// Returns whether the name was removed,
		/// which is effectively a check for whether the name was being blacklisted / not registered.
		/// </summary>
		/// <param name="name"> The name of the ADD to remove from the blacklist </param>
		/// <returns> whether or not the name was removed </returns>
		protected internal virtual bool removeFromBlacklist(string name)
		{
			bool removed = blacklistedADDs.remove(name);
			// The flag clears only when the set is under the limit, so one successful retry at a
			// full set of 500 re-enables registration.
			if (blacklistedADDs.Count < addBlacklistLimit)
			{
				blacklistLimitHit = false;
			}
			return removed;
		}

		protected internal virtual void sendEventForBlacklistCapIfNeeded(string message)
		{
			IEventGenerationService eventGenerationService = configChannel.getConfigurationContext().getLifeCycleManager().getEventHandler().getEventService();
			EventType? eventType = new EventType?(EventType.AGENT_ADD_BLACKLIST_REG_LIMIT_REACHED);
			// this may still fail to suppress due to no signalling of previous
			// events,
			// but it is no longer a memory leak
			if (eventGenerationService.getInternalEventGenerator().lastEventTimedOut(eventType, 900000))
			{
				ADMap<string, string> eventProperties = new ADHashMap<string, string>();
				// The event carries a snapshot of every blacklisted key, at most addBlacklistLimit
				// entries.
				eventProperties.put("Blacklisted ADDs", StringOperations.convertToCommaSeparateString(blacklistedADDs.getProperSet()));
				eventGenerationService.getInternalEventGenerator().throwCappedInternalEvent(eventType, message, eventProperties);
			}
		}

		/// <summary>
		/// Static, so the limit is shared by every channel in the process and a change affects all
		/// of them.
		/// </summary>
		protected internal static int addBlacklistLimit = DEFAULT_ADD_BLACKLIST_LIMIT;
		protected internal volatile bool blacklistLimitHit = false;
		/// <summary>
		/// Blacklisted ADD names
		/// </summary>
		protected internal ADConcurrentSet<string> blacklistedADDs;

		private void reset()
		{
			// Clearing both the set and the flag lets previously refused items be registered again
			// after a hot disable.
			blacklistedADDs.clear();
			blacklistLimitHit = false;
		}

		public virtual void hotDisable()
		{
			reset();
		}

		public virtual void hotEnable() { }

		#region Fields

		private IConfigurationChannel configChannel;
		private RestRequestFactory restRequestFactory;
		private BTRegistrationChannelDebugHelper btRegistrationChannelDebugHelper;
		private ADDRegistrationSender addRegistrationSender;
		private ADDRetryCoordinator addRetryCoordinator;
		private int numBadResponseWarningsIssued;

		#endregion
	}

}
