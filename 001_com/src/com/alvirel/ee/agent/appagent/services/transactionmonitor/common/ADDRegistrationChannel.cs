/*
 * Sends application diagnostic data entries to the controller for registration and keeps a
 * per-instance blacklist of keys the controller rejected or did not register.
 * registerWithController returns early when controller communication is inactive or the blacklist
 * cap has been hit. Otherwise it drops blacklisted keys and sends one request. It then turns the
 * reply into a map of accepted id-to-type-id pairs plus the ids returned with type id -3. Each
 * failure path returns the shared null response object. flagMetricAsBlacklisted adds keys until
 * the static cap would be exceeded, which latches blacklistLimitHit and may fire an internal
 * event; hotDisable clears both.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using IBTRegistrationRequest = com.alvirel.ee.rest.controller.request.spi.IBTRegistrationRequest;

	using ChattyLogger = com.alvirel.ee.agent.util.log4j.ChattyLogger;

	using ADDRegistrationResponse = com.alvirel.ee.util.collections.ADDRegistrationResponse;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	using AgentDebugEventSender = com.alvirel.ee.agent.debug.AgentDebugEventSender;

	using AgentRestRequestFactory = com.alvirel.ee.agent.appagent.kernel.AgentRestRequestFactory;

	/// <summary>
	/// ADD = Application Diagnostic Data
	/// </summary>
	public class ADDRegistrationChannel
	{
		/// <summary>
		/// Static, so every channel instance checks against the same cap in
		/// flagMetricAsBlacklisted.
		/// </summary>
		protected internal static int addBlacklistLimit = DEFAULT_ADD_BLACKLIST_LIMIT;

		private const int BAD_RESPONSE_MAX_WARNINGS = 5;
		/// <summary>
		/// Counts consecutive unreadable replies so only the first BAD_RESPONSE_MAX_WARNINGS of a
		/// run are logged; any parsed reply sets it back to zero.
		/// </summary>
		private int numBadResponseWarningsIssued = 0;
		private const int DEFAULT_ADD_BLACKLIST_LIMIT = 500;

		/// <summary>
		/// must be injected
		/// </summary>
		private IConfigurationChannel configChannel;

		/// <summary>
		/// Latched by flagMetricAsBlacklisted; while true, registerWithController sends nothing,
		/// and only reset, reached through hotDisable, clears it. Volatile so a latch set on one
		/// thread is seen by callers on others.
		/// </summary>
		protected internal volatile bool blacklistLimitHit = false;
		/// <summary>
		/// Filled by flagMetricAsBlacklisted, consulted on every call to filter the outgoing list,
		/// and emptied only by reset.
		/// </summary>
		protected internal ADConcurrentSet<string> blacklistedADDs;

		public ADDRegistrationChannel(IConfigurationChannel configChannel)
		{
			this.configChannel = configChannel;
			this.blacklistedADDs = new ADConcurrentSet<string>(); 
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
		/// Main entry point to register ADDs with backend </summary>
		/// <param name="adds">
		/// @return </param>
		public virtual ADDRegistrationResponse registerWithController(IList<ApplicationDiagnosticData> adds, IADLogger logger)
		{

			if (!configChannel.isControllerCommunicationActive())
			{
				logger.debug("Config channel is not initialized");
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}

			// Any event raised here is gated by the lastEventTimedOut check inside
			// fireMetricBlacklistCapIfNeeded.
			if (blacklistLimitHit)
			{
				fireMetricBlacklistCapIfNeeded("ADD blacklist limit reached. No new ADDs will be registered.");
				logger.debug("ADD blacklist limit reached. No new ADDs will be registered.");
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}

			// This filtered list is logged and the request below is built from it, so
			// blacklisted keys are left out.
			IList<ApplicationDiagnosticData> applicationADDs = new List<ApplicationDiagnosticData>();

			foreach (ApplicationDiagnosticData addData in adds)
			{
				string addKey = addData.getKey();
				if (blacklistedADDs.Contains(addKey))
				{
					logger.debug("ADD " + addKey + " is blacklisted from ADD registration. Will not re-attempt to register");
					continue;
				}
				applicationADDs.Add(addData);
			}

			logger.info("Sending ADDs to register " + CollectionHelper.collectionToString(applicationADDs));

			// One ChattyLogger wraps the caller's logger and is passed to both the request builder
			// and the response parser.
			ILogger btLogger = new ChattyLogger(logger);


			IBTRegistrationRequest registroRequest = getBtRegistrationRequest(btLogger);
			registroRequest.setComponentNodeId(configChannel.getNodeIDString());
			registroRequest.registerApplicationDiagnosticData(applicationADDs);

			IHttpExecutionResponse response = registroRequest.sendRequest();
			// A transport exception or non-OK status blacklists nothing, so the same ADDs go out
			// again on the next call.
			if (response.isExceptionHappened() || response.isStatusNotOk())
			{
				logger.error("Failed to register ADD " + response.getExceptionMessage());
				return ADDRegistrationResponse.getNullADDRegistrationResponse();
			}

			try
			{
					IBTRegistrationRequest registroResponse = getBtRegistrationResponse(btLogger, response);
					if (AgentDebugEventSender.hasBTChannelListeners)
					{
						// The debug helper gets the original adds list, blacklisted keys included,
						// not the filtered one.
						BTRegistrationChannelDebugHelper.handleBTRegistrationResponse(registroRequest, registroResponse, adds);
					}

					if (registroResponse != null)
					{
						numBadResponseWarningsIssued = 0;
						if (registroResponse.isContextualLoggingEnabled())
						{
							AgentRequestLogger.log("ADDRegistration", registroRequest, registroResponse);
						}

						if (!registroResponse.isStatusSuccess())
						{
							logger.error("Controller failed to register errors, reason :" + registroResponse.getStatusMessage());
							return ADDRegistrationResponse.getNullADDRegistrationResponse();
						}

						// The outer key is the ADD type; the inner map goes from ADD id to its
						// assigned type id, and the sign of that id decides the outcome below.
						ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> addRegistMap = registroResponse.getRegisteredApplicationDiagnosticDataMap();
						if (addRegistMap == null)
						{
							logger.error("Controller response with NULL map for registered errors, payload from controller :" + registroResponse.toStringPayload());
							return ADDRegistrationResponse.getNullADDRegistrationResponse();
						}

						ADMap<string, long?> registeredADDNames = new ADHashMap<string, long?>();
						List<string> limitReachedADDNames = new List<string>();
						foreach (ApplicationDiagnosticDataType addType in addRegistMap.Keys)
						{
							ADMap<string, long?> addIdAndTypeIdMap = addRegistMap.get(addType);
							// An empty or missing type entry is only logged here; its ADDs never
							// reach registeredADDNames, so the loop after this one blacklists
							// them.
							if (addIdAndTypeIdMap == null || addIdAndTypeIdMap.Count == 0)
							{
								logger.error("Controller failed to register adds  type [" + addType.ToString() + "], adds sent for registration " + (adds == null ? null : adds.ToString()));
							}
							else
							{
								foreach (string addId in addIdAndTypeIdMap.Keys)
								{
									long? typeId = addIdAndTypeIdMap.get(addId);
									if (typeId != null)
									{
										// Negative ids are blacklisted, and -3 is also reported
										// back in the limit-reached list. Example: {a:12, b:-3,
										// c:-1, d:null} gives registeredADDNames {a:12} and
										// limitReachedADDNames [b], and blacklists b and c here.
										if (typeId < 0)
										{
											logger.warn("ADD " + addId + " has been flagged for blacklisting. Registration will not be re-attempted until agent reset.");
											flagMetricAsBlacklisted(addId, logger);
											if (typeId == -3L)
											{
												limitReachedADDNames.Add(addId);
											}
										}
										else
										{
											registeredADDNames.put(addId, typeId);
										}
									}
									else
									{
										// A null type id only produces a warning here; d from the
										// example above is blacklisted by the next loop because it
										// never reached registeredADDNames.
										logger.warn("Error in registering " + EnumHelper.getNameForEnumConstant((int)addType, addType) + " ADD [" + addId + "]. Please verify controller logs for details on failure");
									}
								}
							}
						}

						IList<string> failedToRegistADDs = null;
						// Blacklists every sent key that the controller did not accept with a
						// non-negative id, whether it was omitted, null or negative; negative ones
						// are flagged a second time here.
						foreach (ApplicationDiagnosticData appADD in applicationADDs)
						{
							string addId = appADD.getKey();
							if (!registeredADDNames.containsKey(addId))
							{
									if (failedToRegistADDs == null)
									{
										failedToRegistADDs = new List<string>();
									}
									logger.warn("ADD " + appADD.getName() + " failed to register w/ the Controller");
									failedToRegistADDs.Add(appADD.getName());
									flagMetricAsBlacklisted(addId, logger);
							}
						}
						return new ADDRegistrationResponse(registeredADDNames, limitReachedADDNames);
					}
					else
					{
						// The post-increment compares the old value: counts 0 to 4 warn, and from
						// 5 on the warning is skipped until a parsed reply resets the counter.
						if (numBadResponseWarningsIssued++ < BAD_RESPONSE_MAX_WARNINGS)
						{
							logger.warn("Unable to get BTRegistrationResponse from controller");
						}
						return ADDRegistrationResponse.getNullADDRegistrationResponse();
					}
			}
			catch (ResponseReadException e)
			{
				logger.error("Error in processing response from controller", e);
			}

			return ADDRegistrationResponse.getNullADDRegistrationResponse();

		}

		/// <summary>
		/// Virtual so a subclass can supply its own request; builds it from the controller host,
		/// port and machine id held by configChannel.
		/// </summary>
		protected internal virtual IBTRegistrationRequest getBtRegistrationRequest(ILogger iLogger)
		{
			return AgentRestRequestFactory.getAgentRESTRequestFactory().getBTRegistrationRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), iLogger);
		}

		/// <summary>
		/// registerWithController treats a null result from this parser as a bad reply.
		/// </summary>
		protected internal virtual IBTRegistrationRequest getBtRegistrationResponse(ILogger iLogger, IHttpExecutionResponse executionResponse)
		{
			return AgentRestRequestFactory.getAgentRESTRequestFactory().getBTRegistrationResponse(executionResponse, iLogger);
		}

		protected internal virtual void flagMetricAsBlacklisted(string name, ILogger logger)
		{
			// With the default limit of 500, a set already holding 500 keys makes 501 > 500 true,
			// so the 501st key is not added and the latch is set instead.
			if (blacklistedADDs.Count + 1 > addBlacklistLimit)
			{
				logger.warn("ADD registration blacklist limit reached. Future ADDs will not be registered.");
				fireMetricBlacklistCapIfNeeded("ADD registration blacklist limit reached. Future ADDs will not be registered.");
				blacklistLimitHit = true;
				return;
			}
			blacklistedADDs.add(name);
		}

		protected internal virtual void fireMetricBlacklistCapIfNeeded(string message)
		{
			IEventGenerationService evtService = this.configChannel.getConfigurationContext().getLifeCycleManager().getEventHandler().getEventService();

			EventType? evtType = EventType.AGENT_ADD_BLACKLIST_REG_LIMIT_REACHED;
			// The event is thrown only when lastEventTimedOut allows it for this event type and
			// interval; its properties list the currently blacklisted keys as one comma-separated
			// string.
			if (evtService.getInternalEventGenerator().lastEventTimedOut(evtType, 900000))
			{
				ADMap<string, string> evtProps = new ADHashMap<string, string>();
				evtProps.put("Blacklisted ADDs", StringOperations.convertToCommaSeparateString(blacklistedADDs.getProperSet()));
				evtService.getInternalEventGenerator().throwCappedInternalEvent(evtType, message, evtProps);
			}
		}

		/// <summary>
		/// Leaves the static addBlacklistLimit and the bad-response counter unchanged.
		/// </summary>
		private void reset()
		{
			this.blacklistedADDs.clear();
			this.blacklistLimitHit = false;
		}

		public virtual void hotDisable()
		{
			this.reset();
		}

		/// <summary>
		/// Nothing to restore here: after hotDisable the blacklist is empty and refills as the
		/// controller rejects ADDs.
		/// </summary>
		public virtual void hotEnable()
		{
		}
	}

}
