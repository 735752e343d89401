/*
 * Interfaces modeled on framework types: those with RuntimeTarget name IReadOnlyDictionary`2, Task
 * and Task`1, and ITask<TResult> extends ITask with a typed Result.
 */
using System;
using System.Collections.Generic;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Reflectors
{
    [RuntimeTarget("System.Collections.Generic.IReadOnlyDictionary`2")]
    public interface IReadOnlyDictionary<TKey, TValue>
    {
        /// <summary>
        /// get_Item is the metadata name of the indexer getter, so this member stands for the
        /// dictionary's this[key].
        /// </summary>
        TValue get_Item(TKey key);

        bool ContainsKey(TKey key);
    }

    public interface IReflectedDictionary<TKey, TValue>
    {
        TValue this[TKey key] { get; }

        IEnumerable<TKey> Keys { get; }

        IEnumerable<TValue> Values { get; }

        int Count { get; }

        bool ContainsKey(TKey key);

        bool TryGetValue(TKey key, out TValue value);
    }

    [RuntimeTarget("System.Threading.Tasks.Task")]
    public interface ITask
    {
        bool IsCompleted { get; }

        Enum Status { get; }
    }

    [RuntimeTarget("System.Threading.Tasks.Task`1")]
    public interface ITask<TResult> : ITask
    {
        TResult Result { get; }
    }
}
