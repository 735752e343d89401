/*
 * Gives out a single shared ObjectMonitor through getInstance, created lazily with double-checked
 * locking over a volatile field. register, startMonitoring and stopMonitoring are synchronized on
 * the instance. These three and sample all have empty bodies.
 */
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.util {

    public class ObjectMonitor {

        private readonly com.alvirel.util.org.apache.log4j.Logger logger = com.alvirel.util.org.apache.log4j.Logger.getLogger("com.alvirel.agent.objectmonitor");

        private static volatile ObjectMonitor instance;


        private ObjectMonitor() {
        }

        internal virtual void sample() {
        }


        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void register(IMonitoredObject monitoredObject) {
        }

        public static ObjectMonitor getInstance() {
            // This fast path skips the lock once the instance exists. Because the field is
            // volatile, the published reference is visible to other threads.
            if (instance == null) {
                makeInstance();
            }
            return instance;
        }

        private static ObjectMonitor makeInstance() {
            // lazily initialized
            lock (typeof(ObjectMonitor)) {
                // Checked again inside the lock, so two threads that both saw null still create
                // only one instance.
                if (instance == null) {
                    instance = new ObjectMonitor();
                }
            }
            return instance;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void startMonitoring() {
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void stopMonitoring() {
        }
    }

}
