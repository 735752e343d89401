/*
 * Holds one lazily created ObjectMonitor for the whole process, whose register, startMonitoring
 * and stopMonitoring calls do nothing, so they can be called in any order with no effect.
 */
using System.Runtime.CompilerServices;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.util
{
    public class ObjectMonitor
    {
        private static volatile ObjectMonitor instance;

        public static ObjectMonitor getInstance()
        {
            // This fast path skips the lock once the volatile instance is set, so only the first
            // callers enter getInstanceSync.
            if (instance == null)
            {
                getInstanceSync();
            }
            return instance;
        }

        /// <summary>
        /// Synchronized method to ensure only one instance of the ObjectMonitor is ever created.
        /// </summary>
        /// <returns> <seealso cref="ObjectMonitor"/> instance </returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static ObjectMonitor getInstanceSync()
        {
            // This is checked again under the type-wide lock because another thread may have
            // created the instance between the outer check and this one.
            if (instance == null)
            {
                instance = new ObjectMonitor();
            }
            return instance;
        }

        private ObjectMonitor()
        {
        }

        [JavaNotImplemented]
        public void register(IMonitoredObject monitoredObject)
        {
        }

        [JavaNotImplemented]
        public void startMonitoring()
        {
        }

        [JavaNotImplemented]
        public void stopMonitoring()
        {
        }
    }
}
