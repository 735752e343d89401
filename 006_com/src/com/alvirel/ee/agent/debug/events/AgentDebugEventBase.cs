/*
 * Represents one agent debug event: a type string and payload object, a serial number and creation
 * timestamp fixed by the constructor, tier, app and node names and ids filled in later through
 * setters, an optional response event, and an attribute map created on first write. Every instance
 * carries the same source GUID, drawn once when the type is initialized. Setting a response stores
 * it and then hands this event to AgentDebugEventBaseHelper.notifyAll. Events report themselves as
 * asynchronous with no sync wait.
 */
using AlviRel.Utils.Wrappers;
using System;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.uuid;

namespace com.alvirel.ee.agent.debug.events
{
    public class AgentDebugEventBase : AgentDebugEvent, Serializable, com.alvirel.ee.controller.api.dto.RalbevelSerializable
    {
        private const long serialVersionUID = 7887134200824815804L;
        /// <summary>
        /// Generated once when the type is initialized and copied into each instance's sourceGuid,
        /// so all events from the same loaded type share one GUID.
        /// </summary>
        private static readonly string SRC_GUID = UUIDUtils.getRandomUUID();
        /// <summary>
        /// Counter shared by every event; its value is the serial of the most recently constructed
        /// one, 0 before any.
        /// </summary>
        private static int SERIAL_ID;

        private readonly string sourceGuid = SRC_GUID;
        private string eventType;
        private object eventObject;

        private int serialId;
        private long timestamp;
        /// <summary>
        /// Stays null until the first setAttribute call, so events that never use attributes
        /// allocate no map.
        /// </summary>
        private ADHashMap<string, object> attributes;

        /// <summary>
        /// Location fields start null; callers fill them through the setters, and subclasses may
        /// assign them directly since they are protected internal.
        /// </summary>
        protected internal string tierName;
        protected internal string appName;
        protected internal string nodeName;
        protected internal string tierId;
        protected internal string appId;
        protected internal string nodeId;
        protected internal AgentDebugEvent response;

        protected internal AgentDebugEventBase(string type, object eventObject)
        {
            this.eventObject = eventObject;
            this.eventType = type;
            // The assignment chain writes SERIAL_ID + 1 to the static first and then to this
            // event, so with the counter at 4 this event gets 5 and the counter is left at 5.
            this.serialId = SERIAL_ID = SERIAL_ID + 1;
            timestamp = ClockUtils.getCurrentTime();
        }

        public virtual string getEventType()
        {
            return eventType;
        }

        public virtual object getEventObject()
        {
            return eventObject;
        }

        public virtual void setEventObject(object eventObject)
        {
            this.eventObject = eventObject;
        }

        public virtual bool isSync()
        {
            // for now, all events are asynchronous
            return false;
        }

        public virtual long getSyncWaitTimeMillis()
        {
            return 0;
        }

        /// <summary>
        /// The response is assigned before the helper call, so whatever notifyAll reaches can
        /// already read it through getResponse.
        /// </summary>
        public virtual void setResponse(AgentDebugEvent response)
        {
            this.response = response;
            AgentDebugEventBaseHelper.notifyAll(this);
        }

        public virtual AgentDebugEvent getResponse()
        {
            return response;
        }

        public virtual string getTierName()
        {
            return tierName;
        }

        public virtual string getAppName()
        {
            return appName;
        }

        public virtual string getNodeName()
        {
            return nodeName;
        }

        public virtual string getTierId()
        {
            return tierId;
        }

        public virtual string getAppId()
        {
            return appId;
        }

        public virtual string getNodeId()
        {
            return nodeId;
        }

        public virtual void setTierName(string tierName)
        {
            this.tierName = tierName;
        }

        public virtual void setAppName(string appName)
        {
            this.appName = appName;
        }

        public virtual void setNodeName(string nodeName)
        {
            this.nodeName = nodeName;
        }

        public virtual void setTierId(string tierId)
        {
            this.tierId = tierId;
        }

        public virtual void setAppId(string appId)
        {
            this.appId = appId;
        }

        public virtual void setNodeId(string nodeId)
        {
            this.nodeId = nodeId;
        }

        public virtual int getSerialId()
        {
            return serialId;
        }

        public virtual long getTimestamp()
        {
            return timestamp;
        }

        /// <summary>
        /// Returns null without allocating the map when no attribute has been set yet.
        /// </summary>
        public virtual object getAttribute(string key)
        {
            if (attributes == null)
            {
                return null;
            }
            return attributes.get(key);
        }

        public virtual void setAttribute(string key, object o)
        {
            if (attributes == null)
            {
                attributes = new ADHashMap<string, object>();
            }
            attributes.put(key, o);
        }

        public virtual string getSourceGuid()
        {
            return sourceGuid;
        }

        public override string ToString()
        {
            // Lists every field; attributes prints as null when no attribute was ever set, and
            // response is rendered by that event's own ToString.
            return "AgentDebugEventBase{" + "eventType='" + eventType + '\'' + ", eventObject=" + eventObject + ", tierName='" + tierName + '\'' + ", appName='" + appName + '\'' + ", nodeName='" + nodeName + '\'' + ", tierId='" + tierId + '\'' + ", appId='" + appId + '\'' + ", nodeId='" + nodeId + '\'' + ", response=" + response + ", serialId=" + serialId + ", timestamp=" + timestamp + ", sourceGuid='" + sourceGuid + '\'' + ", attributes=" + attributes + '}';
        }
    }
}
