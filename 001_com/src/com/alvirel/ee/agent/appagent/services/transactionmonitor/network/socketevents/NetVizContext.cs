/*
 * Pairs a collection of socket events with the endpoints and classification of the call they
 * belong to, and offers no setters. The four constructors each fill a different subset of fields.
 * Anything a constructor leaves out keeps its default: null strings, false for crossApp and a null
 * callType. The getters and ToString only read the stored fields, so callers must expect nulls
 * depending on which constructor built the instance.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    using System.Collections.Generic;
    using CallType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CrossAppBreadCrumb.CallType;

    public class NetVizContext
    {
        private string fromComponentId;
        private string toComponentId;
        private bool crossApp;
        private string foreignAppId;
        private string exitType;
        private CallType? callType;
        /// <summary>
        /// The collection reference is stored as given, so later changes the caller makes to it
        /// show through getEvents.
        /// </summary>
        private ICollection<SocketEvent> events;

        /// <summary>
        /// Only events is set here. Both component ids, the exit type and the foreign app id stay
        /// null, and crossApp stays false.
        /// </summary>
        public NetVizContext(ICollection<SocketEvent> events)
        {
            this.events = events;
        }

        public NetVizContext(bool isCrossApp, string foreignAppId, string fromComponentId, string toComponentId, CallType? callType, ICollection<SocketEvent> events, string exitType)
        {
            crossApp = isCrossApp;
            this.foreignAppId = foreignAppId;
            this.fromComponentId = fromComponentId;
            this.toComponentId = toComponentId;
            this.callType = callType;
            this.events = events;
            this.exitType = exitType;
        }

        public NetVizContext(string fromComponentId, string toComponentId, string exitType, ICollection<SocketEvent> events)
        {
            this.fromComponentId = fromComponentId;
            this.toComponentId = toComponentId;
            this.exitType = exitType;
            this.events = events;
        }

        /// <summary>
        /// Sets crossApp but leaves foreignAppId and callType null, so a cross-app context built
        /// here reports no foreign app id.
        /// </summary>
        public NetVizContext(string fromComponentId, string toComponentId, bool isCrossApp, ICollection<SocketEvent> events)
        {
            this.fromComponentId = fromComponentId;
            this.toComponentId = toComponentId;
            crossApp = isCrossApp;
            this.events = events;
        }

        public virtual string getFromComponentId()
        {
            return fromComponentId;
        }

        public virtual string getToComponentId()
        {
            return toComponentId;
        }

        public virtual bool isCrossApp()
        {
            return crossApp;
        }

        public virtual string getForeignAppId()
        {
            return foreignAppId;
        }

        public virtual string getExitType()
        {
            return exitType;
        }

        /// <summary>
        /// Null unless the seven-argument constructor was given a non-null call type.
        /// </summary>
        public virtual CallType? getCallType()
        {
            return callType;
        }

        public virtual ICollection<SocketEvent> getEvents()
        {
            return events;
        }

        /// <summary>
        /// exitType is printed without quotes, unlike the other strings. events relies on the
        /// collection's own ToString.
        /// </summary>
        public override string ToString()
        {
            return "NetVizContext{" + "fromComponentId='" + fromComponentId + "', toComponentId='" + toComponentId + "', crossApp=" + crossApp + ", foreignAppId='" + foreignAppId + "', exitType=" + exitType + ", callType=" + callType + ", events=" + events + "}";
        }
    }
}
