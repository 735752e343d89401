/*
 * Java-style collection contracts with lowercase method names: Iterable yields an Iterator,
 * Collection and Queue build on Iterable, and ConcurrentMap adds putIfAbsent to Map.
 */
using System.Collections.Generic;

namespace AlviRel.Utils.Collections
{
    public interface Collection<T> : Iterable<T>
    {
        int size();

        bool isEmpty();

        bool contains(object o);

        bool add(T t);

        void clear();

        /// <summary>
        /// The constraint T1 : T lets a collection of a derived element type be added, for example
        /// strings into a Collection&lt;object&gt;.
        /// </summary>
        bool addAll<T1>(ICollection<T1> c) where T1 : T;
    }

    public interface ConcurrentMap<K, V> : Map<K, V>
    {
        V putIfAbsent(K key, V value);
    }

    /// <summary>
    /// The non-generic Enumeration and Iterator return object and share their names with the
    /// generic forms.
    /// </summary>
    internal interface Enumeration
    {
        bool hasMoreElements();

        object nextElement();
    }

    public interface Enumeration<T>
    {
        bool hasMoreElements();

        T nextElement();
    }

    public interface Iterable<T>
    {
        Iterator<T> iterator();
    }

    internal interface Iterator
    {
        bool hasNext();

        object next();
    }

    public interface Iterator<T>
    {
        bool hasNext();

        T next();
    }

    internal interface MapEntry<K, V>
    {
        K getKey();

        V getValue();
    }

    public interface Queue<E> : Collection<E>, Iterable<E>
    {
        bool offer(E e);

        E remove();

        E poll();

        E element();

        E peek();
    }
}
