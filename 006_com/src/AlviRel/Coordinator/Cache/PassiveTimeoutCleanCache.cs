/*
 * Stores values with their creation time and drops entries older than the timeout, lazily: there
 * is no timer, and expiry is only checked when TryGet runs Cleanup. It holds no lock of its own.
 */
namespace AlviRel.Coordinator.Cache
{
    using AlviRel.Coordinator.CLRPerfCounters;
    using System;
    using System.Collections.Generic;

    internal class PassiveTimeoutCleanCache<Key, Value>
    {
        private readonly TimeSpan timeout;
        private Dictionary<Key, Item<Value>> cache = new Dictionary<Key, Item<Value>>();
        private DateTime lastCleanupTime = DateTime.Now;

        public PassiveTimeoutCleanCache(TimeSpan timeout)
        {
            this.timeout = timeout;
        }

        public void Put(Key key, Value value)
        {
            // Overwrites any entry for the key and restarts its age.
            cache[key] = new Item<Value>(value);
        }

        public bool TryGet(Key key, out Value value)
        {
            value = default(Value);
            Cleanup();
            if (cache.TryGetValue(key, out Item<Value> item))
            {
                value = item.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs at most once per timeout period, so with a 10 s timeout an entry put 1 s after a
        /// cleanup survives the next one (age 9 s) and can be returned until nearly 20 s. A zero
        /// timeout makes every TryGet miss.
        /// </summary>
        public void Cleanup()
        {
            DateTime now = DateTime.Now;
            if (now - lastCleanupTime < timeout)
            {
                return;
            }

            var expiredItems = new List<KeyValuePair<Key, Item<Value>>>();

            foreach (var pair in cache)
            {
                if (now - pair.Value.CreationTime >= timeout)
                {
                    expiredItems.Add(pair);
                }
            }

            foreach (var pair in expiredItems)
            {
                cache.Remove(pair.Key);
            }

            lastCleanupTime = DateTime.Now;
        }

        private class Item<Value1>
        {
            private Value1 value;
            private DateTime creationTime = DateTime.Now;

            public Item(Value1 value)
            {
                this.value = value;
            }

            public DateTime CreationTime => creationTime;

            public Value1 Value => value;
        }
    }
}
