/*
 * Keeps a bounded map from a remote host and port to the component ID that an exit call reported
 * for that endpoint, so that later socket events to the endpoint can be turned into NetViz
 * contexts. registerExit adds or refreshes entries. createNetVizContextWithSocketEvents looks up
 * an entry and pairs its target ID and cross-app flag with this agent's own ID from the
 * configuration channel. Each entry also records the local hosts of socket events already
 * registered against it, and registerSocketEvent adds each host only once. reset empties the map.
 */
using System;
using System.Collections.Generic;

using AlviRel.Log;

using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz
{
    public class NetVizExitInfoRegistry : INetVizExitRegistry
    {
        private readonly ILogger logger = new LazyLogger("com.alvirel.tm.network.NetVizExitInfoRegistry");
        private readonly BoundedConcurrentHashMap<RegistryKey, RegistryValue> map;
        private readonly IConfigurationChannel configChannel;
        private const int MAX_ENTRIES = 100;
        private const string SERVICE_NAME = "NetVizExitInfoRegistry";
        private const string OVERRIDE_PROPERTY_NAME = "NetVizExitInfoRegistry-upperlimit";

        public NetVizExitInfoRegistry(IConfigurationChannel configChannel)
        {
            this.configChannel = configChannel;
            // The map is created with MAX_ENTRIES as its bound and a policy that throws once the
            // bound is exceeded; registerExit catches that failure and logs it instead of passing
            // it on.
            map = new BoundedConcurrentHashMap<RegistryKey, RegistryValue>(MAX_ENTRIES,
                    BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED,
                    SERVICE_NAME, OVERRIDE_PROPERTY_NAME);
        }

        public virtual void registerExit(ISocketInfoExitCall exitCall)
        {
            string host = exitCall.getHost();
            // An exit with no host cannot be keyed, so it is dropped without logging.
            if (StringOperations.isEmpty(host))
            {
                return;
            }
            try
            {
                // The port is parsed before the component ID is checked, so an unparsable port is
                // logged even when the ID is missing.
                int port = Convert.ToInt32(exitCall.getPort());
                // Without a component ID there is nothing for the endpoint to map to, so the exit
                // is skipped.
                if (exitCall.getComponentID() == null)
                {
                    return;
                }
                RegistryKey registryKey = new RegistryKey(host, port);
                RegistryValue registryValue = map.get(registryKey);
                if (registryValue != null)
                {
                    // An existing entry is replaced only when the component ID differs. The
                    // replacement is a fresh value, so the source hosts recorded so far are
                    // discarded and the cross-app flag comes from the new call.
                    if (registryValue.needsUpdate(exitCall.getComponentID()))
                    {
                        registryValue = new RegistryValue(exitCall.getComponentID(), exitCall.isComponentIsAForeignAppId());
                        map.put(registryKey, registryValue);
                    }
                }
                else
                {
                    // This put adds a new key, so it is the step that can hit the bound once 100
                    // entries exist.
                    map.put(registryKey, new RegistryValue(exitCall.getComponentID(), exitCall.isComponentIsAForeignAppId()));
                }
            }
            catch (FormatException nfe)
            {
                logger.Error(nfe, "improper port value, will not register exit");
            }
            catch (Exception e)
            {
                // A bound failure arrives wrapped as the inner exception, so it is logged
                // separately from other errors.
                if (e.InnerException is BoundsExceededException)
                {
                    logger.Error(e.InnerException, "Maximum Exits Registered.");
                }
                else
                {
                    logger.Error(e, "Some exception occurred while registering exit.");
                }
            }
        }

        public virtual NetVizContext createNetVizContextWithSocketEvents(string host, int port, ICollection<SocketEvent> events)
        {
            // Returns null when no exit was registered for this host and port.
            RegistryValue exit = map.get(new RegistryKey(host, port));
            if (exit != null)
            {
                return new NetVizContext(configChannel.getComponentIDString(),
                        exit.getComponentId(), exit.getIsCrossApp(), events);
            }
            return null;
        }

        /// <summary>
        /// Test if an exit at target host and ports registered w/ NetViz.
        /// </summary>
        public virtual bool isExitRegistered(string host, int port)
        {
            return map.containsKey(new RegistryKey(host, port));
        }

        /// <summary>
        /// Check if source of Socket Event has already registered.
        /// E.g. if agent A > < B > < C, we want to prevent infinite parading of events from A on B up to C.
        /// </summary>
        public virtual bool isSocketEventRegistrationRequired(string host, int port, SocketEvent @event)
        {
            RegistryValue registryValue = map.get(new RegistryKey(host, port));
            if (registryValue == null)
            {
                return false;
            }
            // Returns true only when the endpoint is registered and the event's local host is not
            // yet among its sources. An unregistered endpoint yields false, so its events are
            // never recorded.
            return !registryValue.containsSource(@event.getLocalHost());
        }

        public virtual void registerSocketEvent(string host, int port, SocketEvent @event)
        {
            if (isSocketEventRegistrationRequired(host, port, @event))
            {
                // The entry is fetched again and null-checked because reset may have cleared the
                // map after the check above.
                RegistryValue registryValue = map.get(new RegistryKey(host, port));
                if (registryValue != null)
                {
                    registryValue.addSource(@event.getLocalHost());
                }
            }
        }

        public virtual void reset()
        {
            map.clear();
        }
		
		/// <summary>
		/// Key equality uses both port and host; a null host equals only another null host.
		/// </summary>
		public class RegistryKey
        {
            private readonly string host;

            private readonly int port;

            internal RegistryKey(string host, int port)
            {
                this.host = host;
                this.port = port;
            }

            public override bool Equals(object o)
            {
                if (this == o)
                {
                    return true;
                }
                if (o == null || GetType() != o.GetType())
                {
                    return false;
                }

                RegistryKey that = (RegistryKey)o;

                if (port != that.port)
                {
                    return false;
                }
                if (host == null)
                {
                    return that.host == null;
                }
                return host.Equals(that.host);
            }

            public override int GetHashCode()
            {
                int result = host != null ? host.GetHashCode() : 0;
                // This combines the host hash with the port. For example, a null host with port 80
                // hashes to 31 * 0 + 80 = 80.
                result = 31 * result + port;
                return result;
            }
        }

        /// <summary>
        /// Holds the target component ID, the cross-app flag and the set of source hosts seen for
        /// one endpoint. Only the source set changes after construction.
        /// </summary>
        public class RegistryValue
        {
            private string toComponentId;

            private bool isCrossApp;

            private ADHashSet<string> sourceIp;

            internal RegistryValue(string toComponentId, bool isCrossApp)
            {
                this.toComponentId = toComponentId;
                this.isCrossApp = isCrossApp;
                sourceIp = new ADHashSet<string>();
            }

            public virtual bool containsSource(string source)
            {
                return sourceIp.contains(source);
            }

            public virtual void addSource(string source)
            {
                sourceIp.add(source);
            }

            public virtual bool needsUpdate(string newComponentId)
            {
                // toComponentId is never null when built by registerExit, because it skips exits
                // without an ID.
                return !toComponentId.Equals(newComponentId);
            }

            public virtual string getComponentId()
            {
                return toComponentId;
            }

            public virtual bool getIsCrossApp()
            {
                return isCrossApp;
            }
        }
    }
}
