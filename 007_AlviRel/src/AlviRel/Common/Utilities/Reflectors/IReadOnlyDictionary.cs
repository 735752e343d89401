/*
 * Mirrors the runtime's System.Collections.Generic.IReadOnlyDictionary`2, which RuntimeTarget
 * names. get_Item is the compiled name of the indexer getter, so it binds to that member.
 */
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.Reflection;
using System.Collections.Generic;
using AlviRel.Common.Utilities.Reflection.Internal;

// ReSharper disable once CheckNamespace
namespace AlviRel.Common.Utilities.Reflectors
{
    [RuntimeTarget("System.Collections.Generic.IReadOnlyDictionary`2")]
    public interface IReadOnlyDictionary<TKey, TValue>
    {
        TValue get_Item(TKey key);
        bool ContainsKey(TKey key);
    }
}
