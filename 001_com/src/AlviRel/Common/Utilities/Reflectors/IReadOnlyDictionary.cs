/*
 * Mirrors the indexer getter, under its CLR name get_Item, and ContainsKey of the runtime
 * IReadOnlyDictionary`2.
 */
using System.Collections.Generic;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Reflectors
{
    [RuntimeTarget("System.Collections.Generic.IReadOnlyDictionary`2")]
    public interface IReadOnlyDictionary<TKey, TValue>
    {
        TValue get_Item(TKey key);

        bool ContainsKey(TKey key);
    }
}
