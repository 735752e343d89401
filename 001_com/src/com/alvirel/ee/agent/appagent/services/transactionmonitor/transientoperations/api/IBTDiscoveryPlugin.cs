/*
 * Lifecycle contract for a BT discovery plugin. start takes a session id, and stop and reset take
 * nothing. reportEvent accepts any number of untyped objects through params, and getData builds
 * TransientEventData from a TransientBTDiscoveryConfig.
 */
using AlviRel.Utils;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.api;
using com.alvirel.ee.controller.api.dto.transientoperations;
using com.alvirel.ee.events;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.api
{
    public interface IBTDiscoveryPlugin
    {
        TransientEventData getData(TransientBTDiscoveryConfig config);
        void reportEvent(params object[] eventObject);
        void start(String sessionId);
        void stop();
        void reset();
    }
}
