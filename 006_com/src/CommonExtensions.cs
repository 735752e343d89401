/*
 * Extension methods that give .NET types lowercase member names such as name, contains, compare,
 * getName, readLine and close, each forwarding to the matching .NET member. Six of them carry an
 * Obsolete warning, so the compiler flags uses outside translated code.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.collections;

// ReSharper disable once CheckNamespace

internal static class EnumExtensions
{
    public static string name(this System.Enum enumVal) {
        return enumVal.ToString();
    }
}

internal static class GenericsExtensionMethods {
    [System.Obsolete("Method may only be used in translated code", false)]
    public static void AddRange<T>(this ICollection<T> collection, ICollection<T> toBeAdded) => CollectionHelper.addAll<T>(collection, toBeAdded);
    [System.Obsolete("Method may only be used in translated code", false)]
    public static bool IsEmpty<T>(this ICollection<T> collection) => collection.Count == 0;
    [System.Obsolete("Method may only be used in translated code", false)]
    public static bool contains<T>(this ICollection<T> collection, T item) => collection.Contains(item);
    [System.Obsolete("Method may only be used in translated code", false)]
    public static int compare<T>(this IComparer<T> comparer, T x, T y) => comparer.Compare(x, y);
}

internal static class StringExtensionMethods {
    [System.Obsolete("Method may only be used in translated code", false)]
    public static bool equalsIgnoreCaseFail(this string str, string other) => string.Equals(str, other, System.StringComparison.OrdinalIgnoreCase);
    [System.Obsolete("Method may only be used in translated code", false)]
    public static bool contains(this string str, string other) => str.Contains(other);
}

internal static class ThreadExtensions {
    /// <summary>
    /// A null thread yields a null name instead of throwing.
    /// </summary>
    public static string getName(this System.Threading.Thread thread) => thread?.Name;
}

internal static class StreamReaderExtensions {
    public static string readLine(this System.IO.StreamReader reader) => reader.ReadLine();
    public static void close(this System.IO.StreamReader reader) => reader.Close();
}
