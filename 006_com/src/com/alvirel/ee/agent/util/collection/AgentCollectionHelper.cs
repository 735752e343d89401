/*
 * Generic wrappers that return CollectionHelper's empty serializable list, set and map, plus a
 * helper that reads one element through a collection's enumerator.
 */
namespace com.alvirel.ee.agent.util.collection
{

	using global::com.alvirel.ee.util.csspecific.collections;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using global::System;
	using global::System.Collections.Generic;


	internal class AgentCollectionHelper
	{
		public static IList<T> emptyList<T>()
		{
			return CollectionHelper.emptySerializableList<T>();
		}

		public static ADHashSet<T> emptySet<T>()
		{
			return CollectionHelper.emptySerializableSet<T>();
		}

		public static ADMap<K, V> emptyMap<K, V>()
		{
			return CollectionHelper.emptySerializableMap<K, V>();
		}

		/// <summary>
		/// Returns the enumerator's first element; the collection must be non-empty, because the
		/// result of MoveNext is not checked.
		/// </summary>
		public static T getFirstItem<T>(ICollection<T> collection)
		{
			IEnumerator<T> enumerator = collection.GetEnumerator();
			enumerator.MoveNext();
			return enumerator.Current;
		}
	}
}
