/*
 * Stores the socket event recorded for an entry, keyed by any correlation object, so that it can
 * be looked up or removed later. Storage is a BoundedConcurrentHashMap sized at 100 with the
 * WARN_IF_BOUND_EXCEEDED policy.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz
{

    public class NetvizSocketEntryRegistry
    {
        private readonly BoundedConcurrentHashMap<object, SocketEvent> correlationObjectToSocketEventMap;

        private const int MAX_ENTRIES = 100;
        /// <summary>
        /// The service name and the override property name are passed to the bounded map together
        /// with the 100-entry bound and the policy.
        /// </summary>
        private const string SERVICE_NAME = "NetVizEntrySocketEventRegistry";
        private const string OVERRIDE_PROPERTY_NAME = "NetVizEntrySocketEventRegistry-upperlimit";

        public NetvizSocketEntryRegistry()
        {
            correlationObjectToSocketEventMap = new BoundedConcurrentHashMap<object, SocketEvent>(MAX_ENTRIES, BoundsPolicy.WARN_IF_BOUND_EXCEEDED, SERVICE_NAME, OVERRIDE_PROPERTY_NAME);
        }

        public virtual void addSocketEventForEntry(object key, SocketEvent socketEvent)
        {
            correlationObjectToSocketEventMap.put(key, socketEvent);
        }

        public virtual SocketEvent lookUpSocketEventForEntry(object key)
        {
            return correlationObjectToSocketEventMap.get(key);
        }

        public virtual SocketEvent removeSocketEventForEntry(object key)
        {
            // Returns the event that was stored for the key, so a caller can take it and clear it
            // in one step.
            return correlationObjectToSocketEventMap.remove(key);
        }

        public virtual void removeAllSocketEntries()
        {
            correlationObjectToSocketEventMap.clear();
        }
    }

    /// <summary>
    /// Each Get creates a separate, empty registry, so callers that need to share entries must
    /// share one instance.
    /// </summary>
    public sealed class NetvizSocketEntryRegistry_Factory : dagger.@internal.Factory<NetvizSocketEntryRegistry>, AlviRel.Common.IServiceProvider<NetvizSocketEntryRegistry>
    {
        public NetvizSocketEntryRegistry_Factory()
        {
        }

        public NetvizSocketEntryRegistry Get()
        {
            return new NetvizSocketEntryRegistry();
        }

        public static dagger.@internal.Factory<NetvizSocketEntryRegistry> create()
        {
            return new NetvizSocketEntryRegistry_Factory();
        }
    }
}
