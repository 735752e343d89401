/*
 * Hashes an object array so that equal elements in the same order give the same code, and a null
 * array gives 0.
 */
namespace com.alvirel
{
    internal static class Arrays
    {
		public static int GetHashCode(object[] array)
		{
			if (array == null)
			{
				return 0;
			}
			int prime = 31;
			int result = 1;
			foreach (object element in array)
			{
				// Each step multiplies the running value by 31 before adding the element's hash,
				// so [a, b] gives 31 * (31 + h(a)) + h(b) and swapping the elements changes the
				// result.
				result = prime * result + Objects.GetHashCode(element);
			}
			return result;
		}
	}
}
