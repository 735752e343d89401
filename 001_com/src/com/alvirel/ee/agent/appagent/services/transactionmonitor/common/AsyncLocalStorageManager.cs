/*
 * Tracks the current exit call for each async flow. An async-local long holds the id of the
 * current exit call, and a bounded map from that id to a weak reference resolves the id back to
 * the object. setCurrentExitCall writes both the id and the map entry. getCurrentExitCall reads
 * the id and looks it up, and removeExitCall drops only the map entry. If construction throws,
 * cecId is left null, and every method then returns early or returns null.
 */
using com.alvirel.ee.agent.util.bounded.collections;
using System;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.collections;
using System.Runtime.Remoting.Messaging;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using LazyLogger = AlviRel.Log.LazyLogger;

    public class AsyncLocalStorageManager
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AsyncLocalStorageManager");
        private AsyncLocalStorage<long> cecId;
        /// <summary>
        /// Keyed by exit call id. The weak references mean this map alone does not keep an exit
        /// call alive.
        /// </summary>
        private BoundedConcurrentReferenceHashMap<object, AlviRel.Utils.Wrappers.WeakReference<CurrentExitCall>> currentExitCalls;

        public AsyncLocalStorageManager()
        {
            try
            {
                BoundedConcurrentReferenceHashMapBuilder<object, AlviRel.Utils.Wrappers.WeakReference<CurrentExitCall>> builder = new BoundedConcurrentReferenceHashMapBuilder<object, AlviRel.Utils.Wrappers.WeakReference<CurrentExitCall>>();
                // Caps the map at 10000 entries and turns off the capacity check.
                builder.withUpperLimit(10000).withNoCapacityCheck();
                this.currentExitCalls = builder.build();
                // Created last, so cecId is non-null only when the map was also built, and the
                // null checks on cecId cover both fields.
                this.cecId = new AsyncLocalStorage<long>(-1L);
            }
            catch (Exception e)
            {
                Log.Info(e, "Failed to initialize Async Local Storage for CurrentExitCall IDs. Will fallback to old method.");
                this.cecId = null;
            }
        }

        public CurrentExitCall getCurrentExitCall()
        {
            if (cecId == null)
            {
                Log.Warn("Async local storage for cecId not initialized. Use TransactionMonitor.getCurrentExitCall()");
                return null;
            }

            // Returns null when the entry was removed, or when the weak target was collected.
            return this.currentExitCalls.get(cecId.get())?.get();
        }

        public void removeExitCall(CurrentExitCall cec)
        {
            if (cec == null || cecId == null)
            {
                return;
            }

            // Only the map entry goes. The flow's async-local id stays set, so a later
            // getCurrentExitCall on that flow finds nothing and returns null.
            this.currentExitCalls.remove(cec.getCecId());
        }

        public void setCurrentExitCall(CurrentExitCall cec)
        {
            if (cecId == null)
            {
                Log.Debug("Async local storage for cecId not initialized, won't set CEC");
                return;
            }

            // The same id is used as the async-local value and as the map key, which is what lets
            // getCurrentExitCall find this exit call again.
            cecId.set(cec.getCecId());
            currentExitCalls.put(cec.getCecId(), new AlviRel.Utils.Wrappers.WeakReference<CurrentExitCall>(cec));
        }

        public void updateContextWithCec(LogicalCallContext callContext, CurrentExitCall cec)
        {
            if (cecId == null)
            {
                Log.Debug("Async local storage for cecId not initialized, won't set CEC");
                return;
            }

            if (callContext == null)
            {
                Log.Debug("Logical Call Context is not passed, won't set CEC");
                return;
            }

            // Writes the id into the supplied call context rather than the current flow, and does
            // not add a map entry.
            cecId.updateContextWithValue(callContext, cec.getCecId());
        }

        public void setCurrentExitCallToNull()
        {
            if (cecId == null)
            {
                Log.Debug("Async local storage for cecId not initialized, won't set CEC");
                return;
            }

            cecId.SetToNull();
        }
    }
}
