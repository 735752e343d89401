/*
 * Adds extension methods for case-insensitive ordinal string equality and for
 * ICollection.AddRange, which passes its work to CollectionHelper.addAll.
 */
using com.alvirel.ee.util.collections;

namespace System {
	static class ExtensionMethods {
		/// <summary>
		/// Two nulls compare equal; one null against a string does not.
		/// </summary>
		public static bool equalsIgnoreCaseFail(this string str, string other) => string.Equals(str, other, StringComparison.OrdinalIgnoreCase);
	}
}

namespace System.Collections.Generic {
	static class ExtensionMethods {
		public static void AddRange<T>(this ICollection<T> collection, ICollection<T> toBeAdded) => CollectionHelper.addAll<T>(collection, toBeAdded);
	}
}
