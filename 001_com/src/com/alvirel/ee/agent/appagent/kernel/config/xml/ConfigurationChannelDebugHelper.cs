/*
 * Passes agent configuration requests and responses through a debug client and reports
 * configuration outcomes to it, all via the AgentDebugEventSender singleton. The request and
 * response handlers wrap the entity's payload map in a config event and send it. If the client
 * sends back an event with a payload, that payload replaces the entity's own. The response handler
 * also reads a correlation id from the returned event, and notifyDebugClientOfOutcome takes such
 * an id with a success or failure message. A separate check tells whether a response payload asks
 * for an agent state flush.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.rest.controller.request.spi;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml;

public class ConfigurationChannelDebugHelper
{
    static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.ConfigurationChannel");

    internal static void notifyDebugClientOfOutcome(System.Nullable<ConfigurationChannel.ConfigRequestOutcome> outcome, int debugCorrelationId)
    {
        // Without config-channel listeners nothing is logged or sent, so the outcome mapping below
        // costs nothing when no debug client is attached.
        if (com.alvirel.ee.agent.debug.AgentDebugEventSender.hasConfigChannelListeners)
        {
            com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent evt = null;
            string msg = null;
            if (outcome != null)
            {
                // SUCCEEDED and REREGISTRATION_REQUESTED both become "success", while FAILED and
                // FAILED_AND_WAITING both become "failure". Any other value only logs an error and
                // leaves msg null.
                switch (outcome)
                {
                    case ConfigurationChannel.ConfigRequestOutcome.SUCCEEDED:
                    case ConfigurationChannel.ConfigRequestOutcome.REREGISTRATION_REQUESTED:
                        msg = "success";
                        break;
                    case ConfigurationChannel.ConfigRequestOutcome.FAILED:
                    case ConfigurationChannel.ConfigRequestOutcome.FAILED_AND_WAITING:
                        msg = "failure";
                        break;
                    default:
                        logger.Error($"Unknown outcome: {outcome}");
                        break;
                }
            }
            else
            {
                // A null outcome leaves msg null, and the event below is still built and sent with
                // that null message.
                logger.Error($"Unknown outcome: {outcome}");
            }
            evt = new com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent("agent_config_applied", new ConfigurationNotificationPayload(msg, debugCorrelationId));
            if (evt != null)
            {
                try
                {
                    com.alvirel.ee.agent.debug.AgentDebugEventSender.getInstance().onEvent(evt);
                }
                catch (Exception e)
                {
                }
            }
        }
    }

    internal static void handleDebugConfigurationRequest(IAppAgentConfigurationRequest configEntity)
    {
        logger.Debug("Begin processing config request");
        handleDebugConfigurationEvent(configEntity, "agent_config_request");
        logger.Debug("Finished processing config request");
    }

    internal static int handleDebugConfigurationResponse(IAppAgentConfigurationRequest configEntity)
    {
        logger.Debug("Begin processing config response");
        com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent configEvent = handleDebugConfigurationEvent(configEntity, "agent_config_response");
        logger.Debug("Finished processing config response");
        return extractCorrelationIdFromConfigEvent(configEvent);
    }

    internal static int extractCorrelationIdFromConfigEvent(com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent configEvent)
    {
        // Starting at -1 makes -1 the result when the event is null, has no event object or has no
        // payload.
        System.Nullable<int> debugCorrelationId = -1;
        if (configEvent != null && configEvent.getEventObject() != null && configEvent.hasPayload())
        {
            debugCorrelationId = (System.Nullable<int>)configEvent.getPayload().@get("agent_config_correlation_id");
            // A payload without the "agent_config_correlation_id" key yields null here, which is
            // turned back into -1.
            if (debugCorrelationId == null)
            {
                debugCorrelationId = -1;
            }
        }
        logger.Info($"Debug event correlation id: {debugCorrelationId}");
        return debugCorrelationId.Value;
    }

    internal static com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent handleDebugConfigurationEvent(IAppAgentConfigurationRequest configEntity, string eventType)
    {
        // Stays null when the debug client returns no event or when sending throws before the
        // assignment below. extractCorrelationIdFromConfigEvent then yields -1.
        com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent returnEvent = null;
        try
        {
            object payload = configEntity.getPayload();
            com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent configEvent = new com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent(eventType, (com.alvirel.ee.util.csspecific.collections.ADMap<string, object>)payload);
            com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent returnConfigEvent = (com.alvirel.ee.agent.debug.nonboot.events.AgentDebugConfigEvent)com.alvirel.ee.agent.debug.AgentDebugEventSender.getInstance().onEvent(configEvent);
            if (returnConfigEvent != null)
            {
                returnEvent = returnConfigEvent;
                com.alvirel.ee.util.csspecific.collections.ADHashMap<string, object> returnPayload = (com.alvirel.ee.util.csspecific.collections.ADHashMap<string, object>)returnConfigEvent.getEventObject();
                if (returnPayload != null)
                {
                    logger.Info($"Setting modified payload from debug client, eventType={eventType}");
                    logger.Info($"payloadSize={returnPayload.Count}");
                    // The entity is changed in place, so the caller carries on with the
                    // configuration as the debug client modified it.
                    configEntity.setPayload(returnPayload);
                }
            }
        }
        catch (Exception e)
        {
            logger.Error(e, "Error occurred in setting debug config event payload");
        }
        return returnEvent;
    }

    internal static bool isAgentStateFlushRequired(IAppAgentConfigurationRequest configResponse)
    {
        return configResponse.getPayload().containsKey("flush-agent-state");
    }
}
