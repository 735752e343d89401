/*
 * Adds an extension that returns a shallow copy of a typed array through Array.Clone.
 */
namespace com.alvirel
{
    internal static class ArrayExtensions
    {
		public static T[] CloneArray<T>(this T[] array)
		{
			return (T[])array.Clone();
		}
	}
}
