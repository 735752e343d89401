/*
 * Serializable debug event. It carries a type string, an untyped payload that can be replaced, a
 * sync flag with a wait time in milliseconds, and a response event. It also holds app, tier and
 * node names and ids as strings, a serial id, a timestamp, a source GUID and a string-keyed
 * attribute store.
 */
using AlviRel.Utils.Wrappers;
using System;
namespace com.alvirel.ee.agent.debug.events
{
    public interface AgentDebugEvent : Serializable
    {
        string getEventType();

        System.Object getEventObject();

        bool isSync();

        long getSyncWaitTimeMillis();

        /// <summary>
        /// The response is itself an AgentDebugEvent, so it carries the same fields as the request.
        /// </summary>
        void setResponse(AgentDebugEvent response);

        AgentDebugEvent getResponse();

        void setAppName(string applicationName);

        void setTierName(string componentName);

        void setNodeName(string componentNodeName);

        void setAppId(string applicationID);

        void setTierId(string componentIDString);

        void setNodeId(string nodeIDString);

        string getAppName();

        string getTierName();

        string getNodeName();

        string getAppId();

        string getTierId();

        string getNodeId();

        int getSerialId();

        long getTimestamp();

        System.Object getAttribute(string key);

        void setAttribute(string key, System.Object o);

        void setEventObject(System.Object payload);

        string getSourceGuid();
    }
}
