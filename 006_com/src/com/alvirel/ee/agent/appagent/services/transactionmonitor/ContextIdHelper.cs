namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    using System.Collections.Generic;

    using com.alvirel.ee.util.csspecific.collections;

    public class ContextIdHelper
    {
        /// <summary>
        /// Keeps only the low 16 bits, for example 65537 becomes 1, so distinct ids can share a
        /// slot.
        /// </summary>
        public static int GetLongIdAsUInt16(long exitPointId)
        {
            // it's okay to just cast 16-bit value because currently context id are kept as 16-bit unsigned values
            return (ushort)exitPointId;
        }

        /// <summary>
        /// Returns true when the slot already held a different id; the earlier id is put back, so
        /// the first id to claim a slot keeps it.
        /// </summary>
        public static bool AddIntIdToDefIdMapping(Dictionary<int, long?> dict, long entityId)
        {
            var arrayIdIdx = GetLongIdAsUInt16(entityId);
            var old = DictionaryUtils.Put(dict, arrayIdIdx, entityId);
            var conflict = old.HasValue && old.GetValueOrDefault() != entityId;
            if (conflict)
            {
                DictionaryUtils.Put(dict, arrayIdIdx, old);
            }
            return conflict;
        }
    }
}
